using UnityEngine;

/// <summary>
/// Held by AnimationController; nothing calls it yet.
/// </summary>
public class Controller2D : MonoBehaviour
{
}
