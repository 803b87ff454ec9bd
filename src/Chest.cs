/*
 * Spawns or hides a chest on Awake and bobs it with a looping squash tween. When the player
 * touches it, time is paused and a LotoDialog opens with Open as its callback. Open records and
 * saves the chest, stops the tween and shows the opened state.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class Chest : MonoBehaviour
{
    public int id;
    public ParticleSystem locked;
    public ParticleSystem opened;
    public GameObject top;
    public Transform root;
    [Range(0, 1)]
    public float spawnPropability = 0.5f;
    [Range(0, 1)]
    public float winPropability = 0.5f;

    private Sequence anim;
    private bool firstOpen = true;

    void Awake()
    {
        if(SceneManager.GetActiveScene().name != "Generator") {
            // Outside the Generator scene, the chest needs free skins, an id with no saved chest
            // data, and a roll within spawnPropability.
            gameObject.SetActive(GameManager.FreeSkins > 0 && !GameManager.FindChestDataById(id) && Random.value <= spawnPropability);
        } else {
            gameObject.SetActive(GameManager.FreeSkins > 0);
        }
    }

    void Start()
    {
        root.localScale = new Vector3(1, 1.05f, 1);
        anim = DOTween.Sequence().Append(root.DOScale(new Vector3(1.05f, 0.95f, 1), 0.25f).SetEase(Ease.InOutSine)).Append(root.DOScale(new Vector3(1, 1.05f, 1), 0.25f).SetEase(Ease.InOutSine)).SetLoops(-1);

        if(SceneManager.GetActiveScene().name == "Generator") {
            winPropability = 0.4f;
        }
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if(coll.tag != "Player") {
            return;
        }
        Time.timeScale = 0;
        DialogSingleton<LotoDialog>.Instance.Show(winPropability, firstOpen, Open);
        // Later touches pass false as the first-open flag.
        firstOpen = false;
    }

    public void Open() {
        if(SceneManager.GetActiveScene().name != "Generator") {
            GameManager.OpenChest(id);
        }
        GameManager.Save();
        anim.Kill();
        // Disabling the collider keeps the player from triggering the dialog again.
        GetComponent<BoxCollider2D>().enabled = false;
        root.localScale = Vector3.one;
        top.SetActive(false);
        locked.Stop(); locked.Clear();
        opened.Play();
    }
}
