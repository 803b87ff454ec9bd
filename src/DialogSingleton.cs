using UnityEngine;

/// <summary>
/// The scene's one T, made on a new GameObject at first use and again after a scene load.
/// </summary>
public class DialogSingleton<T> : MonoBehaviour where T : DialogSingleton<T>
{
    private static T instance;

    public static T Instance
    {
        get {
            if (instance == null) {
                instance = new GameObject(typeof(T).Name).AddComponent<T>();
            }
            return instance;
        }
    }
}
