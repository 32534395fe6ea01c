/*
 * Tests the result screen by booting at TitleScene, setting PlayerDataManagerScript fields with
 * host "set" commands, then loading ResultScene and driving it with tap and wait commands. The
 * assertions read three things: the console lines the host prints with tags such as "[anime]",
 * "[sound]", "[banner]", "[ad]" and "[url]"; the active objects that SceneTest's Find and Text
 * return; and the savedata.xml written under the per-test data folder. Most tests follow the chain
 * of popups after a run. Each popup opens only once the one before it is closed, and "[banner]
 * shown" is printed only after the last one.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ResultTests : SceneTest
{
	// The result screen after a run with these PlayerDataManagerScript fields set (PlayCt 1: no present).
	void Result(params string[] sets)
	{
		// Start resets the engine and points persistentDataPath at this test's own temp folder, so
		// saved data never carries over from another test.
		Start("TitleScene");
		// PlayCt 1 is set first, so a "GameData.PlayCt" entry in sets, applied later, replaces it.
		foreach (string s in new[] { "GameData.PlayCt 1" }.Concat(sets)) Do("set PlayerDataManager PlayerDataManagerScript." + s);
		Do("scene ResultScene");
	}

	/// <summary>
	/// O holds everything printed since the test's constructor redirected the console, so Contains
	/// checks search the whole run so far.
	/// </summary>
	string O { get { return Out.ToString(); } }
	static ResultManagerScript RM { get { return GameObject.Find("ResultManager").GetComponent<ResultManagerScript>(); } }
	/// <summary>
	/// Saved reads from the per-test folder, and File.ReadAllText throws if nothing has been saved
	/// yet.
	/// </summary>
	static string Saved { get { return File.ReadAllText(Path.Combine(Application.persistentDataPath, "savedata.xml")); } }
	/// <summary>
	/// Searches the whole subtree of parent for an active child of that name, so nested marks such
	/// as an item's "New" are found.
	/// </summary>
	static bool On(string parent, string name) { return Engine.Tree(Find(parent)).Any(g => g.name == name && g.activeInHierarchy); }

	[Fact]
	public void StartShowsPointsBestRankingIconAreaBadgeBgmAndSaves()
	{
		Result("KonkaiPoint 12345", "GameData.MaxPoint 12345", "SelectArea 3", "GameData.NewItemFlg true");
		// The ranking is absent straight after loading and is checked only after the one-second
		// wait.
		Assert.Null(Find("Ranking"));
		Do("wait 1");
		// The score is shown with a thousands separator, so 12345 becomes "12,345".
		Assert.Equal("12,345", Text("NowScoreText"));
		Assert.Equal("12,345", Text("HiScoreText"));
		Assert.Equal("1", Text("RankingText"));
		Assert.NotNull(Find("NewHiScore"));
		Assert.NotNull(Find("NewItemBadge"));
		// SelectArea 3 picks the sprite "area_03", a zero-padded two-digit area number.
		Assert.Equal("area_03", Find("AreaBackImage").GetComponent<Image>().sprite.name);
		Assert.Contains("[anime] anime_Good", O);
		Assert.Contains("[sound] BGM_OPENING", O);
		Assert.Contains("[banner] shown", O);
		Assert.Contains("<MaxPoint>12345</MaxPoint>", Saved);
	}

	/// <summary>
	/// Points equal to the best score give the badge, even at 0 against 0, which still shows
	/// Normal. With the area cleared, 100 against 5000 still shows Good. 499 and 500 against 5000
	/// fall on either side of the Bad/Normal boundary.
	/// </summary>
	[Theory]
	[InlineData(5000, 5000, false, "Good", true)]
	[InlineData(100, 5000, true, "Good", false)]
	[InlineData(499, 5000, false, "Bad", false)]
	[InlineData(500, 5000, false, "Normal", false)]
	[InlineData(0, 0, false, "Normal", true)]
	public void EmotionIconAndNewBadgeFollowThePointsAgainstTheBest(int point, int best, bool clear, string icon, bool badge)
	{
		Result("KonkaiPoint " + point, "GameData.MaxPoint " + best, "AreaClearFlg " + clear);
		Assert.Contains("[anime] anime_" + icon, O);
		Assert.Equal(badge, Find("NewHiScore") != null);
	}

	/// <summary>
	/// The first item's position depends on the item count. One to three items stay at y 30, with x
	/// at 0, -75 or -140. Four and five items reuse the x of two and three items but move up to y
	/// 150.
	/// </summary>
	[Theory]
	[InlineData(1, 0, 30)]
	[InlineData(2, -75, 30)]
	[InlineData(3, -140, 30)]
	[InlineData(4, -75, 150)]
	[InlineData(5, -140, 150)]
	public void DropItemDialogLaysOutOneToFiveItemsWithTheirNewMarks(int n, float x, float y)
	{
		// The first key is EN_ATK_UP1, which is why Item0 shows the sprite "item_atk_up1" in every
		// case.
		string[] k = { "EN_ATK_UP1", "EN_SUIYOSE_UP2", "EN_ANIMA_ATK_UP1", "EN_ATK_UP1", "EN_ATK_UP1" };
		// Unused slots are padded with ITEM_NONE up to five. The alternating NewSkinFlg puts a New
		// mark on Item0 but not on Item1.
		Result("DropSkinData " + string.Join(",", k.Take(n).Concat(Enumerable.Repeat("ITEM_NONE", 5 - n))), "NewSkinFlg true,false,true,false,true");
		Do("wait 1");
		Assert.Equal(new Vector3(x, y, 0), Find("Item0").transform.localPosition);
		Assert.Equal("item_atk_up1", Find("Item0").GetComponent<Image>().sprite.name);
		Assert.True(On("Item0", "New"));
		Assert.NotNull(Find("Item" + (n - 1)));
		// ITEM_NONE slots create no object, so no Item object exists beyond the last real item.
		if (n < 5) Assert.Null(Find("Item" + n));
		if (n > 1) Assert.False(On("Item1", "New"));
		// The banner waits until the drop dialog is closed.
		Assert.DoesNotContain("[banner] shown", O);
		Do("tap CloseButton");
		Assert.Null(Find("DropItemDialog"));
		Assert.Contains("[banner] shown", O);
	}

	[Fact]
	public void NewAreaShowsItsPopupAndNextAreaButtonInsteadOfRetry()
	{
		Result("ResultNextAreaFlg true");
		Do("wait 1");
		Assert.Equal("エリア解放", Text("Title"));
		Assert.Null(Find("RetryButton"));
		// The flag is cleared as soon as the popup shows, so the popup appears only once.
		Assert.False(PData.ResultNextAreaFlg);
		Do("tap OKButton", "tap NextAreaButton", "wait 1");
		Assert.Equal("AreaSelectScene", Engine.SceneName);
	}

	/// <summary>
	/// Both the ReviewButton and NeverButton answers store -1, and only ReviewButton opens the
	/// market URL. LaterButton stores 10. Each answer is written to savedata.xml at once.
	/// </summary>
	[Theory]
	[InlineData("ReviewButton", -1, true)]
	[InlineData("NeverButton", -1, false)]
	[InlineData("LaterButton", 10, false)]
	public void ReviewAnswersSetReviewCtAndGoOnWithTheChain(string button, int ct, bool url)
	{
		Result("GameData.ReviewCt 0");
		Do("wait 1");
		Assert.Equal("レビュー", Text("Title"));
		Do("tap " + button);
		Assert.Equal(ct, PData.GameData.ReviewCt);
		Assert.Contains("<ReviewCt>" + ct + "</ReviewCt>", Saved);
		Assert.Equal(url, O.Contains("[url] market://details?id="));
		Assert.Contains("[banner] shown", O);
	}

	/// <summary>
	/// PlayCt 0 offers the present without the interstitial, and PlayCt 3 offers it with the
	/// interstitial. A story (KonkaiClearStageNo 1) on PlayCt 3 suppresses both, and PlayCt 1 shows
	/// neither.
	/// </summary>
	[Theory]
	[InlineData(0, true, false, false)]
	[InlineData(3, true, true, false)]
	[InlineData(3, false, false, true)]
	[InlineData(1, false, false, false)]
	public void PresentIsOfferedEveryThirdPlayWithTheInterstitialUnlessFirstOrAStory(int play, bool present, bool ad, bool story)
	{
		Result("GameData.PlayCt " + play, "KonkaiClearStageNo " + (story ? 1 : 0));
		Do("wait 1");
		Assert.Equal(present, Text("Title") == "プレゼント");
		Assert.Equal(ad, O.Contains("[ad] interstitial shown"));
		// This is skipped when a story is playing, since the story covers the screen.
		if (!present && !story) Assert.Null(Find("PrezentButton"));
	}

	[Fact]
	public void WatchingThePresentVideoGivesATicket()
	{
		Result("GameData.PlayCt 0");
		Do("wait 1");
		// The text carries the count 5 in a red color tag.
		Assert.Contains("あと<color=#FF0000> 5 </color>回", Text("Setumei"));
		Do("tap WatchButton");
		Assert.Contains("[ad] reward video played to the end", O);
		Assert.Equal(1, PData.GameData.Ticket);
		Assert.Equal(1, PData.GameData.MovieMitaCt);
		Assert.Equal(EN_DOUGAKOUKOKU_KIND.NORMAL, PData.GameData.NextBattleKoukokuKind);
		Assert.Equal("1", Text("TicketText"));
		Assert.Contains("<Ticket>1</Ticket>", Saved);
	}

	[Theory]
	[InlineData(4, 10, 1, EN_DOUGAKOUKOKU_KIND.NORMAL, 10)]
	[InlineData(5, 10, 2, EN_DOUGAKOUKOKU_KIND.TOKUSHU, 0)]
	[InlineData(5, -1, 2, EN_DOUGAKOUKOKU_KIND.TOKUSHU, -1)]
	[InlineData(10, 10, 2, EN_DOUGAKOUKOKU_KIND.TOKUSHU, 10)]
	public void EveryFifthViewGivesTwoTicketsAndTheFifthReArmsTheReview(int seen, int review, int tickets, EN_DOUGAKOUKOKU_KIND kind, int after)
	{
		Result("GameData.PlayCt 0", "GameData.MovieMitaCt " + seen, "GameData.ReviewCt " + review);
		Do("wait 1");
		// Seen counts divisible by five, here 5 and 10, get the special title, two tickets and
		// TOKUSHU, while 4 gets one ticket and NORMAL. Only seen 5 resets ReviewCt 10 to 0. A
		// ReviewCt of -1 stays -1, and at seen 10 the ReviewCt of 10 is kept.
		Assert.Equal(seen % 5 == 0 ? "スペシャルプレゼント" : "プレゼント", Text("Title"));
		Do("tap WatchButton");
		Assert.Equal(tickets, PData.GameData.Ticket);
		Assert.Equal(kind, PData.GameData.NextBattleKoukokuKind);
		Assert.Equal(after, PData.GameData.ReviewCt);
		// Every successful view adds exactly one to MovieMitaCt.
		Assert.Equal(seen + 1, PData.GameData.MovieMitaCt);
	}

	[Theory]
	[InlineData("network off")]
	[InlineData("set AdManager AdfurikunMovieRewardUtility.prepared false")]
	public void WatchingWithNoNetworkOrNoVideoShowsTheErrorPopup(string before)
	{
		Result("GameData.PlayCt 0");
		// The condition is applied after the wait, once the present popup is already open, and
		// only then is the watch button tapped.
		Do("wait 1", before, "tap WatchButton");
		Assert.Equal("通信異常", Text("Title"));
		Assert.Equal(0, PData.GameData.Ticket);
		Do("tap OKButton");
		// After OK, PrezentButton remains so the player can try the video again.
		Assert.NotNull(Find("PrezentButton"));
	}

	[Theory]
	[InlineData("SpAnimaGetFlg", "コンプリート報酬", "ホーリィバレット")]
	[InlineData("P3_4DialogFlg", "パワーアップ上限解放", " 4 ")]
	[InlineData("P4_5DialogFlg", "パワーアップ上限解放", " 5 ")]
	public void CompletionAndPowerUpCapDialogsShowOnce(string flag, string title, string text)
	{
		Result(flag + " true");
		Do("wait 1");
		Assert.Equal(title, Text("Title"));
		Assert.Contains(text, Text("Setumei"));
		Do("tap OKButton", "wait 1");
		// After OK no title is left and the banner shows, so each of these flags yields a single
		// dialog.
		Assert.Null(Find("Title"));
		Assert.Contains("[banner] shown", O);
	}

	[Fact]
	public void DialogsComeOneAtATimeInOrder()
	{
		Result("DropSkinData EN_ATK_UP1", "ResultNextAreaFlg true", "GameData.ReviewCt 0", "GameData.PlayCt 0", "SpAnimaGetFlg true", "P3_4DialogFlg true", "P4_5DialogFlg true");
		Do("wait 1");
		Assert.NotNull(Find("DropItemDialog"));
		// Steps come in pairs, a button to tap and then the title expected next. For the power-up
		// titles, the word after the space is text expected in the description.
		var steps = new[] { "CloseButton", "エリア解放", "OKButton", "レビュー", "LaterButton", "プレゼント", "NoButton", "コンプリート報酬", "OKButton", "パワーアップ上限解放 4", "OKButton", "パワーアップ上限解放 5" };
		// i takes 0, 2, 4, 6, 8 and 10, so the "i > 8" check runs only for the last pair, the "5"
		// cap dialog.
		for (int i = 0; i < steps.Length; i += 2)
		{
			Assert.DoesNotContain("[banner] shown", O);
			Do("tap " + steps[i]);
			// Exactly one active Title at every step shows that the popups never stack.
			Assert.Single(Engine.SceneObjects(), g => g.activeInHierarchy && g.name == "Title");
			Assert.StartsWith(steps[i + 1].Split(' ')[0], Text("Title"));
			if (i > 8) Assert.Contains(steps[i + 1].Split(' ')[1], Text("Setumei"));
		}
		Do("tap OKButton");
		Assert.Contains("[banner] shown", O);
	}

	[Fact]
	public void NewlyClearedStagesPlayTheirStoriesThenTheChainGoesOn()
	{
		// With a saved StageClearNo of 0, clearing stage 2 plays the stories for stages 1 and 2 in
		// turn, indexing Story_Text[1, 0] and then Story_Text[2, 0].
		Result("KonkaiClearStageNo 2", "ResultNextAreaFlg true", "GameData.ReviewCt 0");
		Do("wait 1");
		Assert.Contains("[sound] BGM_STORY", O);
		Assert.Contains(GTextDataScript.Instance.Story_Text[1, 0], Text("StoryText"));
		Assert.Null(Find("Title"));
		Do("tap SkipButton", "wait 1");
		Assert.Contains(GTextDataScript.Instance.Story_Text[2, 0], Text("StoryText"));
		Do("tap SkipButton", "wait 1");
		Assert.Null(Find("StageStartStory"));
		Assert.Equal("エリア解放", Text("Title"));
		Do("tap OKButton");
		Assert.Contains("[banner] shown", O);
		// ReviewCt stays 0 and the banner follows the area popup, so the ReviewCt prompt is left
		// out of the chain when stories played.
		Assert.Equal(0, PData.GameData.ReviewCt);
		Assert.Contains("<StageClearNo>2</StageClearNo>", Saved);
	}

	/// <summary>
	/// Start is saved + 1. End is cleared + 1, capped at 61. A story runs only when start &lt; end.
	/// For example, saved 59 and cleared 62 give 60 and min(63, 61) = 61, so a story runs, and
	/// StageClearNo becomes 62 with no cap. Area 20 leaves both at 0. In every case StageClearNo
	/// keeps the larger of saved and cleared, so 5 and 2 give 5.
	/// </summary>
	[Theory]
	[InlineData(0, 0, 2, 1, 3, true, 2)]
	[InlineData(0, 5, 5, 6, 6, false, 5)]
	[InlineData(0, 59, 62, 60, 61, true, 62)]
	[InlineData(0, 60, 62, 61, 61, false, 62)]
	[InlineData(20, 0, 2, 0, 0, false, 2)]
	[InlineData(20, 5, 2, 0, 0, false, 5)]
	public void StoriesRunFromTheSavedProgressToThisRunCappedAt61AndNoneInArea20(int area, int saved, int cleared, int start, int end, bool story, int after)
	{
		Result("SelectArea " + area, "GameData.StageClearNo " + saved, "KonkaiClearStageNo " + cleared);
		// These are read right after loading, with no wait.
		Assert.Equal(start, RM.StageClearStartNo);
		Assert.Equal(end, RM.StageClearEndNo);
		Assert.Equal(story, Find("StageStartStory") != null);
		Assert.Equal(after, PData.GameData.StageClearNo);
	}

	[Fact]
	public void Story3TeachesTheShopWithElevenTicketsAnUpgradeAndABuy()
	{
		Result("GameData.StageClearNo 2", "KonkaiClearStageNo 3");
		Do("wait 1", "tap SkipButton");
		// Each tap is preceded by a two-second wait so the tutorial's next step is ready.
		foreach (string b in new[] { "TapArea", "TutoItemButton", "TutoTab1", "TutoKakeraMask", "TutoKakeraMask", "TutoKyoukaButton", "TapArea", "TapArea", "TutoBuyButton", "TapArea", "TapArea", "TutoBackButton" })
		{
			Do("wait 2", "tap " + b);
			// After the upgrade tap 10 tickets remain. The later buy brings the count to 0,
			// leaving one EN_ATK_UP1 and one EN_ANIMA_ATK_UP1.
			if (b == "TutoKyoukaButton") Assert.Equal(10, PData.GameData.Ticket);
		}
		Do("wait 1");
		Assert.Null(Find("StageStartStory"));
		Assert.Equal(0, PData.GameData.Ticket);
		Assert.Equal(1, PData.GameData.ItemNum[(int)EN_ITEM_KIND.EN_ATK_UP1]);
		Assert.Equal(1, PData.GameData.ItemNum[(int)EN_ITEM_KIND.EN_ANIMA_ATK_UP1]);
		Assert.Contains("[banner] shown", O);
		Assert.Equal("0", Text("TicketText"));
	}

	[Theory]
	[InlineData("AreaButton", "AreaSelectScene")]
	[InlineData("RetryButton", "MainScene")]
	public void SceneButtonsChangeTheSceneOnceTheFadeEnds(string button, string scene)
	{
		// A tap made straight after loading, before any wait has passed, does not leave
		// ResultScene. The same tap after that wait does.
		Result();
		Do("tap " + button, "wait 1");
		Assert.Equal("ResultScene", Engine.SceneName);
		Do("tap " + button, "wait 1");
		Assert.Equal(scene, Engine.SceneName);
	}

	[Fact]
	public void ShopButtonOpensTheShopAndBackReturns()
	{
		Result();
		Do("wait 1", "tap ShopButton");
		Assert.NotNull(Find("TICKET_S"));
		// AreaButton is hidden while the shop is open and comes back after Back.
		Assert.Null(Find("AreaButton"));
		Do("tap BackButton");
		Assert.Null(Find("ShopDialog"));
		Assert.NotNull(Find("AreaButton"));
	}

	[Fact]
	public void ItemButtonOpensTheItemsAndClearsTheNewItemBadge()
	{
		Result("GameData.NewItemFlg true");
		Do("wait 1", "tap ItemButton");
		Assert.NotNull(Find("ItemList"));
		Do("tap BackButton");
		Assert.NotNull(Find("ItemButton"));
		Assert.Null(Find("NewItemBadge"));
		Assert.False(PData.GameData.NewItemFlg);
	}

	[Fact]
	public void PrezentButtonOffersTheVideoAgain()
	{
		Result("GameData.PlayCt 0");
		Do("wait 1", "tap NoButton");
		Assert.Null(Find("Title"));
		Do("tap PrezentButton");
		Assert.Equal("プレゼント", Text("Title"));
	}

	[Fact]
	public void HowToPlayPagesElevenPagesAndCloseReleasesTheButtons()
	{
		Result();
		// While the how-to dialog is open, SpecialButton beneath it prints no "[url]", and the
		// first page has no BackButton.
		Do("wait 1", "tap AsobikataButton", "tap SpecialButton");
		Assert.DoesNotContain("[url]", O);
		Assert.Null(Find("BackButton"));
		// Ten Next taps walk from page 0 to page 10, where NextButton disappears.
		for (int i = 0; i < 10; i++)
		{
			Assert.NotNull(Find("NextButton"));
			Do("tap NextButton");
		}
		Assert.Null(Find("NextButton"));
		Assert.Equal("tuto_10", Find("HowToDialog").GetComponent<Image>().sprite.name);
		Assert.Equal(GTextDataScript.Instance.TutoSetumeiString[10], Text("Setumei"));
		// After Close, SpecialButton works again and opens the developer page.
		Do("tap BackButton", "tap CloseButton", "tap SpecialButton");
		Assert.Null(Find("HowToDialog"));
		Assert.Contains("[url] https://play.google.com/store/apps/developer?id=", O);
	}
}
