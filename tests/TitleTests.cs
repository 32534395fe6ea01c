/*
 * Tests TitleScene through host commands: "show" prints the object tree, and taps drive the
 * settings dialogs, mute, story replay, share and the Twitter present. Calling Start again
 * restarts the game on the same per-test save folder, so these tests can check which settings
 * survive a restart. TitleManagerScript.ButtonLock is checked as dialogs open and close.
 * GameManagerScript.RakutenErrFlg decides which settings dialog appears.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class TitleTests : SceneTest
{
	[Fact]
	public void ShowPrintsTheTitleAndTheSettingButtonOpensTheSettingDialog()
	{
		Start("TitleScene");
		Do("show");
		Assert.Contains("== TitleScene", Out.ToString());
		Assert.Contains("[SettingButton]", Out.ToString());
		Do("tap SettingButton", "show");
		Assert.Contains("[SoundButton] \"音を消す\"", Out.ToString());
		// Opening the settings dialog sets ButtonLock.
		Assert.True(GameObject.Find("TitleManager").GetComponent<TitleManagerScript>().ButtonLock);
	}

	static TitleManagerScript TM { get { return Find("TitleManager").GetComponent<TitleManagerScript>(); } }
	/// <summary>
	/// Counts active objects of one name, which exposes duplicate dialogs or the number of story
	/// bars.
	/// </summary>
	static int Count(string name) { return Engine.SceneObjects().Count(g => g.activeInHierarchy && g.name == name); }
	/// <summary>
	/// The label is the first TextMeshProUGUI found in SoundButton's subtree.
	/// </summary>
	static string Sound { get { return Engine.Tree(Find("SoundButton")).Select(g => g.GetComponent<TMPro.TextMeshProUGUI>()).First(t => t != null).text; } }

	[Fact]
	public void SettingDialog2MutesSavesOpensUrlsAndCloses()
	{
		Start("TitleScene");
		Do("set GameManager GameManagerScript.RakutenErrFlg true", "tap SettingButton", "tap SoundButton");
		Assert.NotNull(Find("SettingDialog2"));
		Assert.Equal("音を出す", Sound);
		Do("tap TwitterButton", "tap PrivacyButton", "tap CloseButton");
		Assert.Contains("[url] https://twitter.com/example_dev", Out.ToString());
		Assert.Contains("[url] http://studio.example/privacy_policy.html", Out.ToString());
		Assert.False(TM.ButtonLock);
		// Restarting keeps the save folder, so the muted label must come back.
		Start("TitleScene");
		Do("tap SettingButton");
		Assert.Equal("音を出す", Sound);
	}

	// Mute applies from launch (no SE heard); unmuting after the restart is saved as well.
	[Fact]
	public void SavedMuteAppliesAtLaunchAndUnmuteIsSaved()
	{
		Start("TitleScene");
		Do("tap SettingButton", "tap SoundButton");
		Start("TitleScene");
		Assert.True(SoundManager.Instance.volume.Mute);
		// n marks the output length, so the next check sees only what opening the dialog printed.
		int n = Out.ToString().Length;
		Do("tap SettingButton");
		Assert.DoesNotContain("[sound]", Out.ToString().Substring(n));
		Do("tap SoundButton");
		Assert.Equal("音を消す", Sound);
		Start("TitleScene");
		Assert.False(PData.GameData.SoundMute);
		Assert.False(SoundManager.Instance.volume.Mute);
	}

	// The flag picks the dialog for the title's button and the story list's close alike; the lock holds it single.
	[Theory]
	[InlineData(false, "SettingDialog")]
	[InlineData(true, "SettingDialog2")]
	public void RakutenFlagChoosesTheDialogAndTheLockBlocksTheTitleButtons(bool flg, string dialog)
	{
		Start("TitleScene");
		// The second SettingButton tap and StartButton are ignored while the lock holds: one
		// dialog is shown and the scene does not change.
		Do("set GameManager GameManagerScript.RakutenErrFlg " + flg, "tap SettingButton", "tap SettingButton", "tap StartButton", "wait 0.5");
		Assert.Equal(1, Count(dialog));
		Assert.Equal("TitleScene", Engine.SceneName);
		// Closing the story list returns to the same dialog rather than opening another.
		Do("tap KaisouButton", "tap CloseButton");
		Assert.Equal(1, Count(dialog));
		Assert.Null(Find("StorySelectDialog"));
		Assert.True(TM.ButtonLock);
		Do("tap CloseButton", "tap SettingButton");
		Assert.Equal(1, Count(dialog));
	}

	[Fact]
	public void StoryBarReplaysItsStoryLineByLineAndTheListReturns()
	{
		Start("TitleScene");
		// StageClearNo 2 gives three bars, the prologue plus stories 1 and 2. Each TapArea tap
		// advances one line until the story closes.
		Do("set PlayerDataManager PlayerDataManagerScript.GameData.StageClearNo 2", "tap SettingButton", "tap KaisouButton", "tap 第1話");
		Assert.Null(Find("StorySelectDialog"));
		Assert.Equal("第1話", Text("StoryText"));
		Do("tap TapArea");
		Assert.Equal("少女とニャーバルは塔を駆け上がる。", Text("StoryText"));
		Do("tap TapArea", "tap TapArea");
		Assert.Null(Find("StoryText"));
		Assert.Equal(3, Count("StoryBar"));
	}

	/// <summary>
	/// StageClearNo 0 gives no bars and shows NonStoryText. Otherwise there are StageClearNo + 1
	/// bars, capped at 61, so 70 gives 61 bars ending at story 60.
	/// </summary>
	[Theory]
	[InlineData(0, 0, "プロローグ")]
	[InlineData(5, 6, "第5話")]
	[InlineData(70, 61, "第60話")]
	public void StoryListHoldsStoriesUpToTheClearedOne(int clear, int bars, string last)
	{
		Start("TitleScene");
		Do("set PlayerDataManager PlayerDataManagerScript.GameData.StageClearNo " + clear, "tap SettingButton", "tap KaisouButton");
		Assert.Equal(bars, Count("StoryBar"));
		Assert.Equal(clear == 0, Find("NonStoryText") != null);
		Do("tap " + last);
		Assert.Equal(bars > 0, Find("YomikaesiStory") != null);
	}

	// Story 60 runs 34 lines before its end; Skip returns at once.
	[Fact]
	public void ReplayReadsToTheFirstEmptyLineAndSkipEndsIt()
	{
		Start("TitleScene");
		Do("set PlayerDataManager PlayerDataManagerScript.GameData.StageClearNo 60", "tap SettingButton", "tap KaisouButton", "tap 第60話");
		// 33 taps reach the last line, and one more tap closes the story.
		for (int i = 0; i < 33; i++) Do("tap TapArea");
		Assert.Equal("おわり", Text("StoryText"));
		Do("tap TapArea", "tap 第2話", "tap SkipButton");
		Assert.Null(Find("YomikaesiStory"));
		Assert.Equal(61, Count("StoryBar"));
	}

	[Fact]
	public void ShareSharesTheImageAndTheTwitterShareGivesThePresent()
	{
		Start("TitleScene");
		Do("tap ShareButton", "wait 0.2");
		// The share line's third " | " field is the path of the shared image, compared byte for
		// byte with shimage.png from streamingAssets.
		string share = Out.ToString().Split('\n').Single(l => l.StartsWith("[share] "));
		Assert.Contains("これおもしろい", share);
		Assert.Equal(File.ReadAllBytes(Path.Combine(Application.streamingAssetsPath, "shimage.png")), File.ReadAllBytes(share.Split(" | ")[2].Trim()));
		// A plain share neither sets the flag nor opens a popup.
		Assert.False(PData.GameData.TwitterPresentFlg);
		Assert.Null(Find("Popup"));
		Do("tap TwitterPresentButton", "wait 0.2");
		Assert.Equal(1, PData.GameData.ItemNum[(int)EN_ITEM_KIND.EN_SUIYOSE_UP2]);
		Assert.Null(Find("TwitterPresentButton"));
		Assert.Equal("プレゼント", Text("Title"));
	}

	// A later plain share gives nothing more; the present stays given after a restart.
	[Fact]
	public void ThePresentIsGivenOnceAndKeptOverARestart()
	{
		Start("TitleScene");
		// Closing the present popup releases the lock.
		Do("tap TwitterPresentButton", "wait 0.2", "tap OKButton");
		Assert.False(TM.ButtonLock);
		Do("tap ShareButton", "wait 0.2");
		Assert.Null(Find("Popup"));
		Start("TitleScene");
		Assert.True(PData.GameData.TwitterPresentFlg);
		Assert.Equal(1, PData.GameData.ItemNum[(int)EN_ITEM_KIND.EN_SUIYOSE_UP2]);
		Assert.Null(Find("TwitterPresentButton"));
	}
}
