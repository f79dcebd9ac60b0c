using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A dialog view: a Text with its message and a child Button per choice, named after the choice.
/// </summary>
public class Dialog : MonoBehaviour
{
    readonly Subject<Unit> onHide = new Subject<Unit>();

    /// <summary>
    /// Adds a choice; unless close is false, choosing it also closes the dialog.
    /// </summary>
    public Button AddButton(string name, Action onClick, bool close = true)
    {
        var obj = new GameObject(name);
        obj.transform.SetParent(transform);
        var button = obj.AddComponent<Button>();
        button.onClick.AddListener(() =>
        {
            if (onClick != null)
            {
                onClick();
            }
            if (close)
            {
                Close();
            }
        });
        return button;
    }

    /// <summary>
    /// Locks or unlocks every choice.
    /// </summary>
    public void Interactable(bool interactable)
    {
        foreach (var button in GetComponentsInChildren<Button>())
        {
            button.interactable = interactable;
        }
    }

    /// <summary>
    /// Destroys the dialog (at the end of the frame) and raises the hide event now.
    /// </summary>
    public void Close()
    {
        Destroy(gameObject);
        onHide.OnNext(Unit.Default);
    }

    public IObservable<Unit> OnHideAsObservable()
    {
        return onHide;
    }
}
