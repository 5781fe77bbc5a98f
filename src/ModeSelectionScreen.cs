/*
 * The mode selection panel, which launches the dress-up or dish washing screen or returns to the
 * main menu. Showing reactivates it, cancels any pending deactivation, and replays its position
 * tween and the scale tweens of two named child buttons. Hiding disables their Animators and
 * deactivates the object after timeToToggleScreenOnOff seconds, via a coroutine. lockTouch lets
 * one button act per showing and also blocks the Escape handling in Update until ShowMyself runs
 * again.
 */
using UnityEngine;
using System.Collections;

public class ModeSelectionScreen : MonoBehaviour 
{
    private bool lockTouch = false;
    public MainMenuScreen mainMenuScreen;
    public GameObject backbutton;
    public float timeToToggleScreenOnOff = 2;

    private Coroutine deactivateRoutine;

    void OnEnable()
    {
        // The on-screen back button is enabled everywhere except Android, where the hardware back
        // key arrives as KeyCode.Escape in Update.
        if (Application.platform != RuntimePlatform.Android)
        {
            backbutton.SetActive(true);
        }
        AdController.SharedInstance().HideAdmobBanner();
        AdController.SharedInstance().CacheInterstitials();
    }

    public void OnClickDressUp()
    {
        if(!lockTouch)
        {
            lockTouch = true;
            SoundController.PlayTapFX();
            // The new screen is created first and becomes the last sibling, so it draws over this
            // panel during the deactivation delay.
            DressupScreen.InstantiateMyself();
            HideMyself();
        }
    }

    public void OnClickDishWashing()
    {
        if (!lockTouch)
        {
            lockTouch = true;
            SoundController.PlayTapFX();
            DishWashingScreen.InstantiateMyself();
            HideMyself();
        }
    }

    public void OnClickBack()
    {
        if (!lockTouch)
        {
            lockTouch = true;
            SoundController.PlayTapFX();
            HideMyself();
            mainMenuScreen.ShowMySelf();
        }
    }

    void Update()
    {
        if (!lockTouch)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // Escape neither sets lockTouch nor hides this panel; it only brings the main menu
                // to the front.
                mainMenuScreen.ShowMySelf();
            }
        }
    }

    public void ShowMyself()
    {
        lockTouch = false;
        if (deactivateRoutine != null)
        {
            // Cancelling the pending deactivation stops a recent hide from switching the panel off
            // after it has been shown again.
            StopCoroutine(deactivateRoutine);
            deactivateRoutine = null;
        }
        gameObject.SetActive(true);
        transform.SetAsLastSibling();

        var tween = GetComponent<TweenPosition>();
        tween.ResetAndPlayForward();

        // The buttons are found by these exact child names, spelling included, so renaming them in
        // the scene breaks showing, hiding and the button animations.
        Transform child = transform.FindChild("DressUpButton");
        TweenScale t = child.GetComponent<TweenScale>();
        t.ResetAndPlayForward();

        child = transform.FindChild("DishWasingButton");
        t = child.GetComponent<TweenScale>();
        t.ResetAndPlayForward();
    }

    public void HideMyself()
    {
        TurnOffButtonAnimations();
        deactivateRoutine = StartCoroutine(deactivateGameObject());        
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so while Time.timeScale is 0 (as Dialogue.PauseScene sets)
    /// the panel stays active.
    /// </summary>
    private IEnumerator deactivateGameObject()
    {
        yield return new WaitForSeconds(timeToToggleScreenOnOff);
        gameObject.SetActive(false);
    }

    public void TurnOnButtonAnimations()
    {
        Transform child = transform.FindChild("DressUpButton");
        Animator anim = child.GetComponent<Animator>();
        anim.enabled = true;

        child = transform.FindChild("DishWasingButton");
        anim = child.GetComponent<Animator>();
        anim.enabled = true;
    }

    private void TurnOffButtonAnimations()
    {
        Transform child = transform.FindChild("DressUpButton");
        Animator anim = child.GetComponent<Animator>();
        anim.enabled = false;
        
        child = transform.FindChild("DishWasingButton");
        anim = child.GetComponent<Animator>();
        anim.enabled = false;
    }
}
