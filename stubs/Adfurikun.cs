// Stand-in for Adfurikun (ad service): custom-size banners print `[banner] shown` / `[banner] hidden`
// as their state changes; a reward video, once loaded, is watched to its end
// (`[ad] reward video played to the end`) and reported to the source object by MovieRewardCallback;
// the native video view prints `[ad] native video shown` / `[ad] native video hidden`.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AdfurikunBannerAd
{
	public enum AndroidTransition
	{
		ADF_TRANSITION_NONE,
	}
}

public class AdfurikunUtility : MonoBehaviour
{
	// Shown state of each custom-size banner, by index in the order added.
	private readonly List<bool> customShown = new List<bool>();

	public void addCustomSizeAd(string appId, float x, float y, float w, float h, AdfurikunBannerAd.AndroidTransition transition, bool viewflg)
	{
		customShown.Add(false);
		if (viewflg) showCustomSizeAd(customShown.Count - 1);
	}

	public void showCustomSizeAd(int index) { SetShown(index, true); }

	public void hideCustomSizeAd(int index) { SetShown(index, false); }

	private void SetShown(int index, bool on)
	{
		if (index < 0 || index >= customShown.Count || customShown[index] == on) return;
		customShown[index] = on;
		Engine.Say(on ? "[banner] shown" : "[banner] hidden");
	}
}

public class AdfurikunMovieRewardUtility : MonoBehaviour
{
	public enum ADF_MovieStatus
	{
		NOT_PREPARED,
		IS_PREPARED,
		PLAY_START,
		PLAY_FINISH,
		PLAY_FAILED,
		MOVIE_CLOSE,
	}

	private const string NetworkKey = "standin";
	private bool prepared;
	private GameObject srcObject;

	// Loads a video at once while the network is reachable (Unity also calls this once itself).
	public void Start()
	{
		if (Application.internetReachability != NetworkReachability.NotReachable) prepared = true;
	}

	public bool isPreparedMovieReward() { return prepared; }

	public void setMovieRewardSrcObject(GameObject obj) { srcObject = obj; }

	// The person watches the video to its end; the next one needs loading.
	public void playMovieReward()
	{
		if (!prepared) return;
		prepared = false;
		Engine.Say("[ad] reward video played to the end");
		Send(ADF_MovieStatus.PLAY_START);
		Send(ADF_MovieStatus.PLAY_FINISH);
		Send(ADF_MovieStatus.MOVIE_CLOSE);
	}

	private void Send(ADF_MovieStatus status)
	{
		if (srcObject != null) srcObject.SendMessage("MovieRewardCallback", new ArrayList { (int)status, NetworkKey, "" });
	}
}

public class AdfurikunMovieNativeAdViewUtility : MonoBehaviour
{
	public enum ADF_MovieStatus
	{
		PREPARE_SUCCESS,
		PREPARE_FAILED,
		START_PLAYING,
		FINISH_PLAYING,
		FAILED_PLAYING,
	}

	private GameObject srcObject;
	private bool loaded, shown;

	public void setMovieNativeAdViewSrcObject(GameObject obj) { srcObject = obj; }

	// Answers MovieNativeAdViewCallback on the next frame: loaded while the network is reachable.
	public void loadMovieNativeAdView()
	{
		Engine.Later(() =>
		{
			loaded = Application.internetReachability != NetworkReachability.NotReachable;
			ADF_MovieStatus st = loaded ? ADF_MovieStatus.PREPARE_SUCCESS : ADF_MovieStatus.PREPARE_FAILED;
			if (srcObject != null) srcObject.SendMessage("MovieNativeAdViewCallback", new ArrayList { (int)st, "standin", loaded ? "" : "network" });
		});
	}

	public void setMovieNativeAdView(float x, float y, float w, float h) { }

	public void playMovieNativeAdView()
	{
		if (!loaded || shown) return;
		shown = true;
		Engine.Say("[ad] native video shown");
	}

	public void hideMovieNativeAdView()
	{
		if (!shown) return;
		shown = false;
		Engine.Say("[ad] native video hidden");
	}
}
