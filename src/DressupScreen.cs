/*
 * The dress-up screen panel, loaded from the "DressUpScreen" resource under the Canvas-tagged
 * object. It staggers in its tweens and enables the button Animators once the last one has
 * started. While enabled it shows the AdMob banner, and hides it again on disable. On Start it
 * caches rewarded videos, tries a fullscreen ad, finds the sibling ModeSelectionScreen and reveals
 * the painting button after ten seconds. Its buttons schedule the panel's destruction in 2 s and
 * then return to mode selection, open the dish washing screen, rebuild this screen, or load scene
 * index 2.
 */
using UnityEngine;

public class DressupScreen : MonoBehaviour 
{
    public UITweener[] tweenAnimations;

    private ModeSelectionScreen modeSelectionScreen;
    public GameObject paintingButton;

    // Use this for initialization
    void Start()
    {
        Transform trans = transform.parent.FindChild("ModeSelectionScreen");
        if (trans)
        {
            modeSelectionScreen = trans.GetComponent<ModeSelectionScreen>();
        }
        else
        {
            print("Can't find Main Menu");
        }

        AdController.SharedInstance().CacheRewardedVideos();
        if (AdController.SharedInstance().admobInterstitialAd.IsLoaded())
        {
            AdController.SharedInstance().ShowBestFullscreenAd();
        }
        else
        {
            AdController.SharedInstance().RequestAdmobInterstitial();
            if (AdController.SharedInstance().admobInterstitialAd.IsLoaded())
            {
                AdController.SharedInstance().admobInterstitialAd.Show();
            }
        }

        // The painting button is switched on 10 s after Start. If the panel is destroyed before
        // then, the call never runs.
        Invoke("ShowPaintingButton", 10);
    }

    void OnEnable() 
    {
        AdController.SharedInstance().ShowAdmobBanner();
	}

    void OnDisable()
    {
        AdController.SharedInstance().HideAdmobBanner();
    }

    private void ShowPaintingButton()
    {
        paintingButton.SetActive(true);
    }

    public void OnClickPainting()
    {
        // Loads the scene at build index 2 in place of the current scene, removing this panel with
        // it.
        Application.LoadLevel(2);
    }

    public static DressupScreen InstantiateMyself()
    {
        var prefab = Resources.Load<DressupScreen>("DressUpScreen");
        var gObj = Instantiate<DressupScreen>(prefab);
        
        RectTransform rt = gObj.GetComponent<RectTransform>();
        rt.SetParent(GameObject.FindGameObjectWithTag("Canvas").transform, false);
        rt.localScale = Vector3.one;
        rt.anchoredPosition = new Vector2(1500, 0);
        gObj.ShowMyself();

        return gObj;
    }

    public void ShowMyself()
    {
        transform.SetAsLastSibling();

        float delay = 1;
        float delayBetween = 0.3f;

        for (int i = 0; i < tweenAnimations.Length; i++)
        {
            UITweener uiTween = tweenAnimations[i];
            uiTween.delay = delay;
            uiTween.duration = 0.35f;
            uiTween.ResetAndPlayForward();
            delay += delayBetween;
        }

        // Animators are enabled only after the start delay of the last tween. With three tweens,
        // delay ends at 1.9 s, while the last tween starts at 1.6 s.
        Invoke("TurnOnButtonAnimations", delay);
    }

    public void HideMyself()
    {
        // This only schedules destruction 2 s out and plays no hide tween itself; OnClickReplay
        // starts its own reverse tweens before calling it.
        Destroy(gameObject, 2f);
    }

    public void OnClickHome()
    {
        HideMyself();

        // Mode selection is shown immediately while this panel lingers for 2 s.
        // ModeSelectionScreen.ShowMyself moves itself to the last sibling, so it draws on top.
        modeSelectionScreen.ShowMyself();
    }

    public void OnClickMoveForward()
    {
        HideMyself();

        DishWashingScreen.InstantiateMyself();
    }

    public void OnClickReplay()
    {
        TurnOffButtonAnimations();
        float delay = 1;
        float delayBetween = 0.3f;
        // Runs in reverse order so the last tween closes first: with three tweens, index 2 at 1 s,
        // index 1 at 1.3 s and index 0 at 1.6 s.
        for (int i = tweenAnimations.Length - 1; i >= 0; i--)
        {
            UITweener uiTween = tweenAnimations[i];
            uiTween.delay = delay;
            uiTween.duration = 0.35f;
            uiTween.PlayReverse();
            delay += delayBetween;
        }

        // The old panel lives 2 more seconds while the new one is created at once. The new copy
        // becomes the last sibling and so draws over the closing one.
        HideMyself();

        InstantiateMyself();
    }

    public void TurnOnButtonAnimations()
    {
        // Tweened objects without an Animator are skipped.
        foreach (var uiTween in tweenAnimations)
        {
            Animator anim = uiTween.GetComponent<Animator>();
            if (anim)
            {
                anim.enabled = true;
            }
        }
    }

    private void TurnOffButtonAnimations()
    {
        foreach (var uiTween in tweenAnimations)
        {
            Animator anim = uiTween.GetComponent<Animator>();
            if (anim)
            {
                anim.enabled = false;
            }
        }
    }
}
