/*
 * Shows, hides or toggles its GameObject through the active flag. IsShow reads activeSelf, so it
 * can return true while a parent object is inactive.
 */
using UnityEngine;

// A group of widgets shown and hidden together
public class DlgContainer : MonoBehaviour
{
    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Show(bool isShow)
    {
        gameObject.SetActive(isShow);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void ToggleShow()
    {
        // Flips this object's own flag, whatever its parents' state.
        gameObject.SetActive(!gameObject.activeSelf);
    }

    public bool IsShow()
    {
        return gameObject.activeSelf;
    }
}
