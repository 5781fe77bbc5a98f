/*
 * A screen panel loaded from Resources, placed under the Canvas-tagged object and revealed by
 * staggered UI tweens. On Start it shows a fullscreen ad if an AdMob interstitial is loaded;
 * otherwise it requests one. It also looks up the sibling ModeSelectionScreen. Home and replay
 * both play the tweens in reverse and schedule the panel's destruction. A 2.5 s Invoke then either
 * shows the mode selection screen or builds a fresh copy of this panel.
 */
using UnityEngine;

public class DishWashingScreen : MonoBehaviour
{
    public UITweener[] tweenAnimations;
    
    private ModeSelectionScreen modeSelectionScreen;

	// Use this for initialization
	void Start ()
    {
        if (AdController.SharedInstance().admobInterstitialAd.IsLoaded())
        {
            AdController.SharedInstance().ShowBestFullscreenAd();
        }
        else
        {
            Debug.Log("iklan tidak terload");
            AdController.SharedInstance().RequestAdmobInterstitial();
            if (AdController.SharedInstance().admobInterstitialAd.IsLoaded())
            {
                AdController.SharedInstance().admobInterstitialAd.Show();
            }
        }

        // The lookup is by name among the parent's children, so the panel must already be
        // parented, as InstantiateMyself does, before Start runs.
        Transform trans = transform.parent.FindChild("ModeSelectionScreen");
        if (trans)
        {
            modeSelectionScreen = trans.GetComponent<ModeSelectionScreen>();
        }
        else
        {
            print("Can't find Main Menu");
        }
	}
	
    public static DishWashingScreen InstantiateMyself()
    {
        var prefab = Resources.Load<DishWashingScreen>("DishWashingScreen");
        var gObj = Instantiate<DishWashingScreen>(prefab);
        
        RectTransform rt = gObj.GetComponent<RectTransform>();
        rt.SetParent(GameObject.FindGameObjectWithTag("Canvas").transform, false);
        rt.localScale = Vector3.one;
        rt.anchoredPosition = new Vector2(1000, 0);
        gObj.ShowMyself();

        return gObj;
    }

    public void ShowMyself()
    {
        // Moving to the last sibling makes the panel draw above the other screens under the same
        // parent.
        transform.SetAsLastSibling();

        float delay = 1;
        float delayBetween = 0.3f;

        // Each tween starts 0.3 s after the previous one and runs for 0.35 s, so three tweens
        // start at 1, 1.3 and 1.6 s.
        for (int i = 0; i < tweenAnimations.Length; i++)
        {
            UITweener uiTween = tweenAnimations[i];
            uiTween.delay = delay;
            uiTween.duration = 0.35f;
            uiTween.ResetAndPlayForward();
            delay += delayBetween;
        }
    }

    public void HideMyself()
    {
        float delay = 1;
        float delayBetween = 0.3f;

        for (int i = 0; i < tweenAnimations.Length; i++)
        {
            UITweener uiTween = tweenAnimations[i];
            uiTween.delay = delay;
            uiTween.duration = 0.35f;
            uiTween.PlayReverse();
            delay += delayBetween;
        }

        // By now delay has been advanced once per tween. With three tweens it ends at 1.9, so the
        // object is destroyed 2.9 s from now, after the last reverse tween (1.6 s to 1.95 s) has
        // finished.
        Destroy(gameObject, delay + 1f);
    }

    public void OnClickHome()
    {
        HideMyself();

        // Invoke runs on this component, so it only fires if the object still exists. HideMyself
        // destroys at 2 + 0.3 × tween count seconds, so two or more tweens (at least 2.6 s) keep
        // it alive past 2.5 s.
        Invoke("ShowMainMenu", 2.5f);
    }

    private void ShowMainMenu()
    {
        modeSelectionScreen.ShowMyself();
    }

    public void OnClickReplay()
    {
        HideMyself();

        Invoke("CreateNewObject", 2.5f);
    }

    private void CreateNewObject()
    {
        // This builds a brand-new panel, which runs its own ad handling and lookup in Start.
        InstantiateMyself();
    }

    /// <summary>
    /// Starts an endless ping-pong alpha tween on the given object, easing between 0.2 and full
    /// opacity every 1.2 s.
    /// </summary>
    public void BlinkTapToPlay(GameObject go)
    {
        TweenAlpha tween = TweenAlpha.Begin(go, 1.2f, 1f);
        tween.from = 0.2f;
        tween.method = UITweener.Method.EaseOut;
        tween.style = UITweener.Style.PingPong;
    }
}
