/*
 * Tracks the player's death through Messenger events. When pressed while the player is dead, it
 * broadcasts OnPlayerRespawned; presses while alive do nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class RespawnButton : MonoBehaviour, IPointerDownHandler
{
    public bool isDead;

    private void Awake()
    {
        Messenger.RegisterAll(this);
    }

    [Messenger.Handler("OnPlayerDied", false)]
    public void OnPlayerDead()
    {
        isDead = true;
    }

    [Messenger.Handler("OnPlayerRespawned", false)]
    public void OnPlayerRespawned()
    {
        isDead = false;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if(isDead) {
            Messenger.Invoke("OnPlayerRespawned");
        }
    }
}
