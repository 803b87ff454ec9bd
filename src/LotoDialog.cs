using System;
using UnityEngine;

/// <summary>
/// The chest's lottery. Draw and Close stand for its two buttons; both hide it and let time run again.
/// </summary>
public class LotoDialog : DialogSingleton<LotoDialog>
{
    private float winPropability;
    private Action onOpen;

    public void Show(float winPropability, bool firstOpen, Action onOpen)
    {
        this.winPropability = winPropability;
        this.onOpen = onOpen;
        gameObject.SetActive(true);
    }

    /// <summary>
    /// A win gives the player one of the free skins. Either way the chest opens.
    /// </summary>
    public void Draw()
    {
        if (UnityEngine.Random.value < winPropability) {
            GameManager.FreeSkins--;
        }
        onOpen();
        Close();
    }

    public void Close()
    {
        gameObject.SetActive(false);
        Time.timeScale = 1;
    }
}
