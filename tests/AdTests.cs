/*
 * Drives AdManager through real scenes and checks ad behaviour as it shows up in the printed
 * output and game state. It covers the interstitial pausing and resuming the background music, the
 * custom banner appearing only a frame after its first show, the banner being held back while a
 * purchase popup is open, and the reward video's readiness and callback flags. Each test starts a
 * scene with Start, moves time or the network on with Do, and reads lines from Out.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;
using St = AdfurikunMovieRewardUtility.ADF_MovieStatus;

public class AdTests : SceneTest
{
	static AdManager Ad { get { return AdManager.Instance; } }

	/// <summary>
	/// Joins, in order, the text after the first 9 characters of every output line starting with
	/// "[banner]", trimmed. For example, lines "[banner] shown" and "[banner] hidden" give
	/// "shown,hidden", and no banner lines give "".
	/// </summary>
	string Banner() { return string.Join(",", Out.ToString().Split('\n').Where(l => l.StartsWith("[banner]")).Select(l => l.Substring(9).Trim())); }

	[Fact]
	public void InterstitialShowsOnceLoadedPausesTheBgmAndLoadsTheNextOnClose()
	{
		Start("TitleScene");
		// Right after the scene starts the interstitial is not yet ready, so the show is refused;
		// the 0.04 s wait lets it load.
		Assert.False(Ad.ShowInterstitial());
		Do("wait 0.04");
		AudioSource bgm = SoundManager.Instance.GetComponent<AudioSource>();
		SoundManager.Instance.PlayBGM(EN_BGM_KIND.BGM_OPENING);
		Assert.True(Ad.ShowInterstitial());
		Assert.Contains("[ad] interstitial shown", Out.ToString());
		// The music must stop while the interstitial is on screen and play again once it is
		// closed.
		Assert.False(bgm.isPlaying);
		Do("wait 0.04");
		Assert.Contains("[ad] interstitial closed", Out.ToString());
		Assert.True(bgm.isPlaying);
		Do("wait 0.04");
		// A second successful show proves another interstitial was loaded after the close.
		Assert.True(Ad.ShowInterstitial());
	}

	[Fact]
	public void CustomBannerIsMadeAFrameAfterItsFirstShowThenHiddenAndShownAgain()
	{
		Start("TitleScene");
		Ad.ShowCustomBanner();
		// The first show only schedules the banner; nothing is printed until a frame has passed.
		Assert.Equal("", Banner());
		Do("wait 0.04");
		Ad.HideCustomBanner();
		Ad.ShowCustomBanner();
		Assert.Equal("shown,hidden,shown", Banner());
	}

	[Fact]
	public void ABannerHiddenBeforeItsFrameIsNotMadeUntilTheNextShow()
	{
		Start("TitleScene");
		Ad.ShowCustomBanner();
		Ad.HideCustomBanner();
		Do("wait 0.1");
		// The hide before that frame cancels the scheduled banner, so it never appears, even after
		// 0.1 s.
		Assert.Equal("", Banner());
		Ad.ShowCustomBanner();
		Do("wait 0.04");
		Assert.Equal("shown", Banner());
	}

	[Fact]
	public void NoBannerWhileAPurchasePopupIsOpenUntilItsOkButton()
	{
		Start("AreaSelectScene");
		Do("wait 1.1", "tap ShopButton", "tap TICKET_S");
		Ad.ShowCustomBanner();
		// The open purchase popup hides the banner right after it is shown; it comes back only
		// after OK and leaving the shop.
		Assert.Equal("shown,hidden", Banner());
		Do("tap OKButton", "tap BackButton");
		Assert.Equal("shown,hidden,shown", Banner());
	}

	[Fact]
	public void RewardVideoIsReadyOnceLoadedPlaysToTheRewardAndReloadsOnlyOnline()
	{
		Start("TitleScene");
		Assert.True(Ad.CheckMoviewJyunbi());
		Ad.MovieRewardPlay();
		Assert.Contains("[ad] reward video played to the end", Out.ToString());
		Assert.True(PData.DougaOK && PData.DougaClose);
		Do("network off");
		Assert.False(Ad.CheckMoviewJyunbi());
		Assert.False(Ad.CheckMoviewJyunbi());
		// Going offline makes both checks report not ready and logs the reload attempt.
		Assert.Contains("アドフリの動画準備し直し", Out.ToString());
		Do("network on");
		Ad.CheckMoviewJyunbi();
		// The first check after reconnecting is not asserted; only the second must report ready.
		Assert.True(Ad.CheckMoviewJyunbi());
	}

	[Theory]
	[InlineData(St.PLAY_FINISH, true, true, true)]
	[InlineData(St.NOT_PREPARED, true, false, true)]
	[InlineData(St.PLAY_FAILED, true, false, true)]
	[InlineData(St.MOVIE_CLOSE, true, false, true)]
	[InlineData(St.PLAY_START, true, false, false)]
	[InlineData(St.PLAY_FINISH, false, false, false)]
	public void MovieRewardCallbackSetsTheFlagsOnlyForAStartedPlay(St status, bool play, bool ok, bool close)
	{
		Start("TitleScene");
		if (play)
		{
			Ad.MovieRewardPlay();
			Do("network off");
			Ad.MovieRewardPlay();
		}
		// The callback takes an ArrayList of the status as an int, a key and an empty string. Only
		// PLAY_FINISH after a started play sets DougaOK; PLAY_START sets neither flag, and without
		// a play no status sets either.
		Ad.MovieRewardCallback(new ArrayList { (int)status, "key", "" });
		Assert.Equal(new[] { ok, close }, new[] { PData.DougaOK, PData.DougaClose });
		Assert.Contains("state2 = " + status, Out.ToString());
	}
}
