/*
 * Displays a panel showing one of three credit sprites and hides the panel when its close button
 * is clicked. Each public Show method activates its own sprite, deactivates the other two, and
 * then activates the panel's GameObject.
 */
using UnityEngine;

public class ExtraCreditsPanel : MonoBehaviour {

    public tk2dSprite Credits10;
    public tk2dSprite Credits100;
    public tk2dSprite Credits250;
    public tk2dUIItem CloseButton;

    // Use this for initialization
    void Start () {
        // Start runs only once per component, so the click handler is subscribed only once.
        CloseButton.OnClick += OnCloseButtonClick;
    }

    public void OnCloseButtonClick() {
        // Hiding the panel leaves the sprite states as they are; the next Show call sets them
        // again.
        gameObject.SetActive(false);
    }

    public void Show10() {
        Credits10.gameObject.SetActive(true);
        Credits100.gameObject.SetActive(false);
        Credits250.gameObject.SetActive(false);
        Show();
    }

    public void Show100() {
        Credits10.gameObject.SetActive(false);
        Credits100.gameObject.SetActive(true);
        Credits250.gameObject.SetActive(false);
        Show();
    }

    public void Show250() {
        Credits10.gameObject.SetActive(false);
        Credits100.gameObject.SetActive(false);
        Credits250.gameObject.SetActive(true);
        Show();
    }

    private void Show() {
        gameObject.SetActive(true);
    }
}
