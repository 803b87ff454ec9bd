/*
 * Caches the attached LineRenderer on Start. Its OnMouseDrag handler has an empty body.
 */
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class DraggablePointer : MonoBehaviour
{
    LineRenderer line;

    void Start()
    {
        line = GetComponent<LineRenderer>();
    }

    void OnMouseDrag()
    {
    }
}
