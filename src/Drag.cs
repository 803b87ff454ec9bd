using UnityEngine;
using UnityEngine.EventSystems;

public class Drag : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    public GameObject prefab;
    GameObject temp;
    bool touch, destroy;

    void Start()
    {
        
    }

    void Update()
    {
        if(touch) {
            Move();
       }

    }

    /// <summary>
    /// Each press spawns a copy of the prefab. Release destroys it, unless the pointer left this
    /// element first and is not over a Garbage.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        touch = true;
        destroy = true;
        temp = Instantiate(prefab);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        touch = false;
        if(destroy || Garbage.destroy) { Destroy(temp); }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // Leaving the element keeps the spawned object alive after release.
        destroy = false;
    }

    public void Move()
    {
        Vector3 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        temp.transform.position = new Vector3(point.x, point.y, 0f);
    }
}
