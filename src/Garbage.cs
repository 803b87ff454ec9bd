/*
 * A static flag, shared by every Garbage, is true while a pointer hovers one. Drag checks it on
 * release.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Garbage : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public static bool destroy;

    public void OnPointerEnter(PointerEventData eventData)
    {
        destroy = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        destroy = false;
    }
}
