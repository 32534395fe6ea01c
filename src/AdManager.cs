/*
 * A scene-persistent singleton that runs three kinds of ads: a Google Mobile Ads interstitial that
 * requests a replacement after it closes or fails, a custom-size banner (or a movie native view
 * when MovieNativeFlg is set) toggled by ShowCustomBanner and HideCustomBanner, and a rewarded
 * movie whose outcome reaches PlayerDataManagerScript through DougaOK and DougaClose. Start
 * requests the first interstitial, and Update registers this object as the reward callback target
 * on the first frame and again whenever AdfuriMoviewJyunbi clears InitMovieFlg. Opening an
 * interstitial pauses BGM through SoundManager, and closing it resumes the music.
 */
using GoogleMobileAds.Api;
using System;
using UnityEngine;

public class AdManager : SingletonMonoBehaviour<AdManager>
{
	public string Android_Banner;

	public string Android_Interstitial;

	public string Android_CustomBanner;

	public string Android_CustomBanner_Adfuri;

	public string ios_Banner;

	public string ios_Interstitial;

	public string ios_CustomBanner;

	public string ios_CustomBanner_Adfuri;

	private InterstitialAd interstitial;

	private AdRequest request;

	private BannerView bannerView;

	/// <summary>
	/// Set by the close, fail and leave handlers so the next RequestInterstitial destroys the old
	/// ad before replacing it; each request clears it again.
	/// </summary>
	private bool is_close_interstitial;

	private BannerView custom_bannerView;

	public string[] TestDeviceID;

	public AdfurikunUtility AdfurikunSc;

	public AdfurikunMovieRewardUtility AdfuriMovieU;

	public AdfurikunMovieNativeAdViewUtility AdfuriCustomMovieU;

	private bool InitMovieFlg;

	private PlayerDataManagerScript PDataMSc;

	/// <summary>
	/// True only between an interstitial opening and its close, so BGM is resumed only if this
	/// class paused it.
	/// </summary>
	private bool BGMPauseFlg;

	/// <summary>
	/// Set when a reward movie is requested; reward callbacks are ignored while it is false.
	/// </summary>
	private bool DougaStartFlg;

	private GameObject AdfuriResultObj;

	private bool CustomBannerFlg;

	/// <summary>
	/// Whether the custom-size banner has been created; the first show builds it, and later shows
	/// only redisplay slot 0.
	/// </summary>
	private bool CustomBannerFirstFlg;

	private bool MovieNativeFlg;

	[HideInInspector]
	public bool InitAdmobZenmenFlg;

	[HideInInspector]
	public bool KakinDialogFlg;

	private void Awake()
	{
		// Any later copy is destroyed, so only the registered instance survives scene loads.
		if (this != SingletonMonoBehaviour<AdManager>.Instance)
		{
			Destroy(gameObject);
		}
		else
		{
			DontDestroyOnLoad(this);
			CustomBannerFlg = false;
			KakinDialogFlg = false;
		}
	}

	private void Start()
	{
		InitAdmobZenmenFlg = false;
		MovieNativeFlg = CheckAdfuriMovieNative();
		MovieNativeFlg = false;
		DougaStartFlg = false;
		BGMPauseFlg = false;
		is_close_interstitial = false;
		InitMovieFlg = false;
		CustomBannerFirstFlg = false;
		PDataMSc = SingletonMonoBehaviour<PlayerDataManagerScript>.Instance;
		RequestInterstitial();
	}

	private void Update()
	{
		if (!InitMovieFlg)
		{
			AdfuriMovieU.setMovieRewardSrcObject(gameObject);
			InitMovieFlg = true;
			Debug.Log("setMovieRewardSrcObject を　設定したよ");
			if (MovieNativeFlg)
			{
				AdfuriCustomMovieU.setMovieNativeAdViewSrcObject(gameObject);
				AdfuriCustomMovieU.loadMovieNativeAdView();
			}
		}
	}

	private void AddTestDevice(AdRequest request)
	{
		request.TestDevices.Add("SIMULATOR");
		for (int i = 0; i < TestDeviceID.Length; i++)
		{
			request.TestDevices.Add(TestDeviceID[i]);
		}
	}

	private void ReadCustomBanner(bool viewflg)
	{
		Debug.Log("ReadCustomBanner");
		string estimateId = Android_CustomBanner_Adfuri;
		// Converts pixels to dp at 160 dpi per dp. For example, dpi 480 and width 1080 give scale
		// 3 and 360 dp, so the height is 300; a narrower screen is clamped to 300 by 250, since
		// 300 * 0.8333 is 250.
		float scale = Screen.dpi / 160f;
		float screenWidthDp = Screen.width / scale;
		float width = screenWidthDp;
		if (width < 300f)
		{
			width = 300f;
		}
		float height = width * 0.8333333f;
		if (height < 250f)
		{
			height = 250f;
		}
		float viewX = 0f;
		float viewY = Screen.height * 0.57f;
		AdfurikunSc.addCustomSizeAd(estimateId, viewX, viewY, width, height, AdfurikunBannerAd.AndroidTransition.ADF_TRANSITION_NONE, viewflg);
		Debug.Log("アドフリのカスタムバナー設定");
	}

	private void SetMovienative()
	{
		// The view is 90% of a base size taken from the screen height, at 16:9, centred
		// horizontally with a 5% margin. For a 1080x1920 screen: base 1081.7, size 973.5 x 547.6,
		// x about 53.2, y 1152.
		float baseSize = Screen.height * 0.56338f;
		float width = baseSize * 0.9f;
		float height = width * 0.5625f;
		float viewX = baseSize * 0.05f + (Screen.width - baseSize) * 0.5f;
		float viewY = Screen.height * 0.6f;
		AdfuriCustomMovieU.setMovieNativeAdView(viewX, viewY, width, height);
	}

	public void ShowCustomBanner()
	{
		if (!CustomBannerFlg && !KakinDialogFlg)
		{
			// The flag is set before the coroutine starts, so a HideCustomBanner during its
			// one-frame wait clears it and the banner is not created.
			CustomBannerFlg = true;
			if (MovieNativeFlg)
			{
				SetMovienative();
				AdfuriCustomMovieU.playMovieNativeAdView();
			}
			else if (!CustomBannerFirstFlg)
			{
				StartCoroutine(StartCoroutineCustomBanner());
			}
			else
			{
				AdfurikunSc.showCustomSizeAd(0);
			}
		}
	}

	private System.Collections.IEnumerator StartCoroutineCustomBanner()
	{
		// Waits one frame, then checks again whether the banner is still wanted before creating
		// it.
		yield return null;
		if (!CustomBannerFlg)
		{
			CustomBannerFirstFlg = false;
			yield break;
		}
		ReadCustomBanner(true);
		CustomBannerFirstFlg = true;
	}

	public void HideCustomBanner()
	{
		if (CustomBannerFlg)
		{
			if (MovieNativeFlg)
			{
				AdfuriCustomMovieU.hideMovieNativeAdView();
			}
			else
			{
				AdfurikunSc.hideCustomSizeAd(0);
			}
			CustomBannerFlg = false;
		}
	}

	/// <summary>
	/// Every new InterstitialAd gets its own handler subscriptions. On the first call from Start
	/// there is no previous ad to destroy.
	/// </summary>
	public void RequestInterstitial()
	{
		string adUnitId = Android_Interstitial;
		if (is_close_interstitial && interstitial != null)
		{
			interstitial.Destroy();
		}
		interstitial = new InterstitialAd(adUnitId);
		request = new AdRequest.Builder().Build();
		interstitial.LoadAd(request);
		interstitial.OnAdClosed += HandleOnAdClosed;
		interstitial.OnAdFailedToLoad += HandleOnAdFailedToLoad;
		interstitial.OnAdLeavingApplication += HandleOnAdLeavingApplication;
		interstitial.OnAdLoaded += HandleOnAdLoaded;
		interstitial.OnAdOpening += HandleOnAdOpening;
		is_close_interstitial = false;
	}

	/// <summary>
	/// Returns false when no ad has finished loading, so the caller can go on without showing one.
	/// </summary>
	public bool ShowInterstitial()
	{
		bool result = false;
		if (interstitial != null && interstitial.IsLoaded())
		{
			Debug.Log("全画面表示");
			interstitial.Show();
			result = true;
		}
		return result;
	}

	private void HandleOnAdClosed(object sender, EventArgs e)
	{
		Debug.Log("全面広告 閉じたよ HandleOnAdClosed");
		is_close_interstitial = true;
		// A replacement is requested at once. The music is resumed only if HandleOnAdOpening
		// paused it.
		RequestInterstitial();
		if (BGMPauseFlg)
		{
			SingletonMonoBehaviour<SoundManager>.Instance.UnPauseBGM();
			BGMPauseFlg = false;
		}
	}

	private void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
	{
		Debug.Log("全面広告 動画読み込み失敗 HandleOnAdFailedToLoad");
		is_close_interstitial = true;
		// A retry happens only when the network is reachable; otherwise this handler requests no
		// new ad.
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			RequestInterstitial();
		}
	}

	private void HandleOnAdLeavingApplication(object sender, EventArgs e)
	{
		Debug.Log("全面広告  HandleOnAdLeavingApplication");
		is_close_interstitial = true;
		// A showing ad (BGMPauseFlg) is kept for its close event, which reloads and resumes music.
		if (!BGMPauseFlg && Application.internetReachability != NetworkReachability.NotReachable)
		{
			RequestInterstitial();
		}
	}

	private void HandleOnAdLoaded(object sender, EventArgs e)
	{
		Debug.Log("全面広告 動画読み込み完了 HandleOnAdLoaded");
	}

	private void HandleOnAdOpening(object sender, EventArgs e)
	{
		Debug.Log("全面広告  HandleOnAdOpening");
		BGMPauseFlg = true;
		SingletonMonoBehaviour<SoundManager>.Instance.PauseBGM();
	}

	public bool CheckMoviewJyunbi()
	{
		bool ready = AdfuriMoviewJyunbi();
		Debug.Log("アドフリの動画状態 ret = " + ready);
		return ready;
	}

	/// <summary>
	/// The result flags are cleared before playing. If the movie is not prepared, nothing plays,
	/// the flags stay cleared and DougaStartFlg stays set.
	/// </summary>
	public void MovieRewardPlay()
	{
		DougaStartFlg = true;
		PDataMSc.DougaOK = false;
		PDataMSc.DougaClose = false;
		if (AdfuriMoviewJyunbi())
		{
			Debug.Log("アドフリの動画開始");
			AdfuriMovieU.playMovieReward();
		}
	}

	/// <summary>
	/// When the movie is not ready, the utility is restarted and InitMovieFlg is cleared so the
	/// next Update registers this object as its callback target again.
	/// </summary>
	public bool AdfuriMoviewJyunbi()
	{
		bool prepared = AdfuriMovieU.isPreparedMovieReward();
		if (!prepared)
		{
			Debug.Log("アドフリの動画準備し直し");
			AdfuriMovieU.Start();
			InitMovieFlg = false;
		}
		else
		{
			Debug.Log("アドフリ動画準備 OK");
		}
		return prepared;
	}

	public void MovieRewardCallback(System.Collections.ArrayList vars)
	{
		Debug.Log("アドフリ 動画リワードCallBack 受けたよ");
		// vars holds the status as an int, then the ad network key, then a message.
		int state = (int)vars[0];
		string adnetworkKey = (string)vars[1];
		string message = (string)vars[2];
		AdfurikunMovieRewardUtility.ADF_MovieStatus status = (AdfurikunMovieRewardUtility.ADF_MovieStatus)state;
		Debug.Log("state2 = " + status);
		if (!DougaStartFlg)
		{
			return;
		}
		// Only PLAY_FINISH sets DougaOK. The other terminal states (NOT_PREPARED, PLAY_FAILED,
		// MOVIE_CLOSE) set only DougaClose, and every terminal state also clears DougaStartFlg.
		// IS_PREPARED and PLAY_START change nothing.
		switch (status)
		{
		case AdfurikunMovieRewardUtility.ADF_MovieStatus.NOT_PREPARED:
			Debug.Log(adnetworkKey + ":準備が未完了");
			PDataMSc.DougaClose = true;
			DougaStartFlg = false;
			break;
		case AdfurikunMovieRewardUtility.ADF_MovieStatus.IS_PREPARED:
			Debug.Log(adnetworkKey + ":準備完了");
			break;
		case AdfurikunMovieRewardUtility.ADF_MovieStatus.PLAY_START:
			break;
		case AdfurikunMovieRewardUtility.ADF_MovieStatus.PLAY_FINISH:
			Debug.Log(adnetworkKey + ":再生完了");
			PDataMSc.DougaOK = true;
			PDataMSc.DougaClose = true;
			DougaStartFlg = false;
			break;
		case AdfurikunMovieRewardUtility.ADF_MovieStatus.PLAY_FAILED:
			Debug.Log(adnetworkKey + ":再生失敗");
			PDataMSc.DougaClose = true;
			DougaStartFlg = false;
			break;
		case AdfurikunMovieRewardUtility.ADF_MovieStatus.MOVIE_CLOSE:
			Debug.Log(adnetworkKey + ":動画を閉じた");
			PDataMSc.DougaClose = true;
			DougaStartFlg = false;
			break;
		}
	}

	private bool CheckAdfuriMovieNative()
	{
		Debug.Log("CheckAdfuriMovieNative");
		return false;
	}

	public static int GetiOSVersion()
	{
		return -1;
	}

	private void MovieNativeAdViewCallback(System.Collections.ArrayList vars)
	{
		int state = (int)vars[0];
		string adnetworkKey = (string)vars[1];
		string errorCode = (string)vars[2];
		if (!MovieNativeFlg)
		{
			return;
		}
		switch ((AdfurikunMovieNativeAdViewUtility.ADF_MovieStatus)state)
		{
		case AdfurikunMovieNativeAdViewUtility.ADF_MovieStatus.PREPARE_SUCCESS:
			Debug.Log("ネイティブ広告の読み込み成功");
			break;
		// On any status but PREPARE_SUCCESS the native view is turned off for good, so later
		// ShowCustomBanner calls use the custom-size banner. CustomBannerFlg is cleared so that
		// banner can be shown.
		case AdfurikunMovieNativeAdViewUtility.ADF_MovieStatus.PREPARE_FAILED:
			Debug.LogError(" =========!!! ネイティブ広告の読み込み失敗  !!!============== error Code = " + errorCode);
			MovieNativeFlg = false;
			CustomBannerFlg = false;
			AdfuriCustomMovieU.hideMovieNativeAdView();
			break;
		default:
			Debug.Log("ネイティブ広告の読み込み そのた");
			MovieNativeFlg = false;
			CustomBannerFlg = false;
			AdfuriCustomMovieU.hideMovieNativeAdView();
			break;
		}
	}
}
