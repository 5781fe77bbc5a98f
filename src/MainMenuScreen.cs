/*
 * The main menu panel, with store links, play and quit buttons, and a staggered scale-in of its
 * child buttons. Hiding only moves it to the first sibling so other screens draw over it, and
 * disables the button Animators; it stays active. Showing clears the touch lock, moves it last,
 * replays its position tween and restarts the child scale tweens.
 */
using UnityEngine;

public class MainMenuScreen : MonoBehaviour 
{
    public const string RATE_APP_URL_IOS = "https://itunes.apple.com/app/id0000000000";
    public const string RATE_APP_URL_ANDROID = "https://play.google.com/store/apps/details?id=com.example.kidsgame";
    public const string MORE_BY_DEVELOPER = "https://play.google.com/store/apps/developer?id=Example+Studio";

    public Transform[] childs;
    /// <summary>
    /// Set by the first play or quit tap and cleared only in ShowMySelf, so further taps are
    /// ignored until the menu is shown again.
    /// </summary>
    private bool lockTouch = false;

	// Use this for initialization
    void Start()
    {
        TweenChildren();
	}

    void OnEnable()
    {
        //if admob banner is showing, then hide it
        if (AdController.SharedInstance() != null)
        {
            AdController.SharedInstance().HideAdmobBanner();
        }
    }

    public void OnClickPlay()
    {
        if (!lockTouch)
        {
            lockTouch = true;
            SoundController.PlayTapFX();
            HideMyself();
        }
        // This sits outside the lock, so every tap on play requests an interstitial, including
        // taps the lock ignores.
        AdController.SharedInstance().RequestAdmobInterstitial();
    }

    public void OnClickMoreGames()
    {
        SoundController.PlayFX(SoundController.SharedController().MoreFunSound);
        // On platforms other than Android and iOS, such as the editor, nothing is opened.
        if (Application.platform == RuntimePlatform.Android)
        {
            Application.OpenURL(MORE_BY_DEVELOPER);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Application.OpenURL(RATE_APP_URL_IOS);
        }
    }

    public void OnClickFeedback()
    {
        SoundController.PlayFX(SoundController.SharedController().LoveYouSound);
        if (Application.platform == RuntimePlatform.Android)
        {
            Application.OpenURL(RATE_APP_URL_ANDROID);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Application.OpenURL(RATE_APP_URL_IOS);
        }
    }

    public void OnClickQuit()
    {
        if (!lockTouch)
        {
            lockTouch = true;
            SoundController.PlayTapFX();
            Application.Quit();
        }
    }

	public void ShowMySelf()
	{
        lockTouch = false;
        TurnOffButtonAnimations();
		transform.SetAsLastSibling();

		var tween = GetComponent<TweenPosition>();
		tween.ResetAndPlayForward();

        // Restarting the child tweens gives the same 1 s, 1.3 s, 1.6 s… stagger as on Start.
        TweenChildren();
	}

	public void TweenChildren()
	{
		float delay = 1;
		float delayBetween = 0.3f;

		foreach (var child in childs) 
		{
            // Every entry in childs is expected to carry a TweenScale. The children start 0.3 s
            // apart, beginning at 1 s.
            TweenScale t = child.GetComponent<TweenScale>();
            t.delay = delay;
            t.duration = 0.35f;
			t.ResetAndPlayForward ();
			delay += delayBetween;
		}
	}

    public void TurnOnButtonAnimations()
    {
        foreach (var child in childs)
        {
            Animator anim = child.GetComponent<Animator>();
            if (anim)
            {
                anim.enabled = true;
            }
        }
    }

    private void TurnOffButtonAnimations()
    {
        foreach (var child in childs)
        {
            Animator anim = child.GetComponent<Animator>();
            if (anim)
            {
                anim.enabled = false;
            }
        }
    }
	
	public void HideMyself()
	{
        // The first sibling draws beneath the other screens under the Canvas. The panel is neither
        // deactivated nor destroyed.
        transform.SetAsFirstSibling();

        TurnOffButtonAnimations();
	}
}
