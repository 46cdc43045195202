/*
 * Keeps one ad controller alive across scene loads, driving an appnext rewarded video and an
 * appnext interstitial. Start creates the rewarded video and asks it to load every ten seconds
 * until it reports loaded, and that loop restarts whenever a video closes. The interstitial is
 * requested at start and requested again after each close or click. The static show methods use
 * the singleton's loaded video or answer false at once, and the video-end handler passes success
 * to whichever callback the last show stored. Interstitials are triggered by two counters, one for
 * returns to scene 0 and one for finished builds, and a show from either resets both.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using appnext;

public class AdsManager : MonoBehaviour
{
	public static AdsManager instance {get; private set;}

	[SerializeField] private string rewardedId;
	[SerializeField] private string adCoreInterstitialId;


    appnext.RewardedVideo rewardedVideo;

    Action<bool> callBack;

    Action<bool> callBackMainActivity;

    static bool FirstStart = false;

    private Interstitial interstitial;

    public bool initialized { get; private set;}

    bool isInit = false;

    /// <summary>
    /// Counts loads of the scene with build index 0; at 2 an interstitial is shown and the count
    /// drops to -1.
    /// </summary>
    int adCounterAdCore;

    /// <summary>
    /// Starts at 3, so the first ShowOnBuildFinish call shows an interstitial.
    /// </summary>
    int onBuildFinishCounter = 3;
	
	private void Awake () 
    {
		if(instance == null)
		{
			instance = this;
            // Only the instance that survives subscribes, so each scene load is counted once.
            SceneManager.sceneLoaded += OnLevelFinishedLoading; 
			DontDestroyOnLoad(gameObject);
		}
		else if(instance != this)
		{
			Destroy(gameObject); 
		}
	}

    void Start()
    {
        Init();

    }

	// Use this for initialization
	void Init () 
    {
		if(initialized)
			return;
		
		initialized = true;
        rewardedVideo = new appnext.RewardedVideo(rewardedId);
        rewardedVideo.setShowClose(true);
        rewardedVideo.onVideoEndedDelegate += onVideoEnded;
        rewardedVideo.onAdClosedDelegate += OnAdsClosed;
        rewardedVideo.setOrientation("landscape");

        StartCoroutine(LoadVideoAds());
        RequestAdcoreAd();
    }

    void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
    {
        if(scene.buildIndex == 0)
        {
            adCounterAdCore ++;
            ShowAdCoreSecondStart();
        }
        else
        {
        }
    }

    public void ShowAdCoreSecondStart()
    {
        // After a show the counter is -1, so three more loads of scene 0 (-1 to 0, 1, 2) are
        // needed before the next one.
        if(adCounterAdCore == 2)
        {
            ShowInterstitial();
            adCounterAdCore = -1;
            onBuildFinishCounter = -1;
        }
    }

    public void ShowOnBuildFinish()
    {
        // Trace: a show sets the counter to -1 and the increment below makes it 0. The next three
        // calls raise it to 3, and the fourth call shows again.
        if(onBuildFinishCounter == 3)
        {
            ShowInterstitial();
            adCounterAdCore = -1;
            onBuildFinishCounter = -1;
            Shot.instance.counterAd = -1;
        }
        onBuildFinishCounter ++;
    }

	void OnAdsClosed(appnext.Ad ads)
    {
        StartCoroutine(LoadVideoAds());
    }

	IEnumerator LoadVideoAds()
    {
        // Retries every ten seconds; the coroutine ends as soon as the ad reports loaded.
        while(!rewardedVideo.isAdLoaded())
        {
            rewardedVideo.loadAd();
            yield return new WaitForSeconds(10f);
        }
    }

	public static void ShowVideoAds(Action<bool> OnResult = null)
    {
        // When no video is ready the caller gets false at once and no callback is stored.
        if(instance.rewardedVideo.isAdLoaded())
        {
            instance.callBack = OnResult;
            instance.callBackMainActivity = null;
            instance.rewardedVideo.showAd();
        }
        else
        {
            if (OnResult != null)
                OnResult(false);
        }
    }

    /// <summary>
    /// Each show sets its own callback and clears the other one, so a video end calls only the
    /// callback of the show that started it.
    /// </summary>
    void onVideoEnded(appnext.Video ad)
    {
        if(callBack != null) 
        {
            callBack(true);
            Shot.instance.Test();
            AndroidPlugins.instance.makeToast("Item Successfully Unlocked");
        }
        if(callBackMainActivity != null)
            callBackMainActivity(true);
    }


	public static void ShowVideoAdsMainActivity(string name, Action<bool> OnResult = null)
	{
		if(instance.rewardedVideo.isAdLoaded())
        {
            instance.callBackMainActivity = OnResult;
            instance.callBack = null;
            instance.rewardedVideo.showAd();
        }
        else
        {
			
            if (OnResult != null)
                OnResult(false);
        }
	}

	public bool CheckIfAdIsLoaded()
	{
		// Reads the singleton's video, not this component's own field.
		return instance.rewardedVideo.isAdLoaded();
	}

    
    //appnext ad core part

    static int myCount = 0;

    void RequestAdcoreAd()
    {
        interstitial = new Interstitial(adCoreInterstitialId);
        interstitial.loadAd();
        interstitial.onAdLoadedDelegate += onAdLoaded;
        interstitial.onAdClickedDelegate += onAdClicked;
        interstitial.onAdClosedDelegate += onAdClosed;
        interstitial.onAdErrorDelegate += onAdError;
        interstitial.setOrientation("landscape");
    }

    void onAdClosed(Ad ad) 
    {
        // A closed interstitial is replaced by a fresh request so the next ShowInterstitial has
        // one to show.
        RequestAdcoreAd();
    }
    
    void onAdLoaded(Ad ad) 
    {
    }

    void onAdClicked(Ad ad) 
    {
        RequestAdcoreAd();
    }
    
    void onAdError(Ad ad, string error) 
    {
    }

    public void ShowInterstitial()
    {
        // Never shows in the editor. If the interstitial has not loaded nothing happens, and no
        // later show is queued.
        if(!Application.isEditor && interstitial.isAdLoaded())
        {
            interstitial.showAd();
        }
    }
}
