/*
 * Exercises the area select scene: arriving from the title, the shop and its purchases through
 * StandInStore, the level-cap and item-completion popups, the item screen, and leaving for the
 * title or a battle. Area starts the scene, waits 1.1 s, then runs commands. Shop also sets
 * whether the store delivers, so by default every buy is declined. Results are read from UI texts,
 * labels and positions, from PData, and from exact lines counted in Out. Several tests start the
 * scene again to check that values were kept, not just shown.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class AreaSelectTests : SceneTest
{
	void Area(params string[] cmds)
	{
		Start("AreaSelectScene");
		Do("wait 1.1");
		Do(cmds);
	}

	void Shop(bool deliver = false)
	{
		Area("tap ShopButton");
		// The store reads this flag only when a purchase is answered on a later frame, so setting
		// it after the shop opens still applies to the next tap.
		StandInStore.DeliverPurchases(deliver);
	}

	static string Label(string n) { return Host.Label(Find(n)); }
	/// <summary>
	/// Formats the local x and y as "x,y", for example "-152,300".
	/// </summary>
	static string Pos(string n) { Vector3 p = Find(n).transform.localPosition; return p.x + "," + p.y; }
	/// <summary>
	/// Lines are trimmed and must match whole, so "[banner] shown" is counted but a longer line
	/// containing it is not.
	/// </summary>
	int Count(string s) { return Out.ToString().Split('\n').Count(l => l.Trim() == s); }

	[Fact]
	public void FromTheTitleItFadesInThenButtonsRespondWithTicketsPricesAndBanner()
	{
		Start("TitleScene");
		PData.GameData.Ticket = 12345;
		Do("tap StartButton", "wait 0.8", "tap ShopButton");
		// The shop tap during the fade is expected to do nothing: no dialog and no banner yet.
		Assert.Null(Find("ShopDialog"));
		Assert.Equal(0, Count("[banner] shown"));
		Do("wait 0.3");
		Assert.Equal("12,345", Text("TicketText"));
		Assert.Equal(1, Count("[banner] shown"));
		Do("tap ShopButton");
		Assert.Equal("¥3,000", Label("TICKET_LL"));
	}

	[Fact]
	public void ShopPlacesTheShownBuyButtonsAndLeavesTheBoughtOneTimePackOut()
	{
		Shop();
		Assert.Equal(new[] { "-152,300", "152,300", "-152,-500" }, new[] { Pos("TICKET_ONE"), Pos("TICKET_S"), Pos("ANIMA_LV_L") });
		// A false OneTimeKakinFlg marks the one-time pack as bought. When the shop reopens, that
		// pack is left out and each later button moves back one slot; for example, ANIMA_LV_L goes
		// from -152,-500 to 152,-300.
		PData.GameData.OneTimeKakinFlg = false;
		Do("tap BackButton", "tap ShopButton");
		Assert.Null(Find("TICKET_ONE"));
		Assert.Equal(new[] { "-152,300", "152,-300" }, new[] { Pos("TICKET_S"), Pos("ANIMA_LV_L") });
	}

	[Fact]
	public void ABuyShowsTheWaitDialogThenTheUnpaidPopup()
	{
		Shop();
		// Tapped through Host rather than Do, so the wait dialog is checked before any time
		// passes.
		Host.Tap("TICKET_S");
		Assert.NotNull(Find("KakinWaitDialog"));
		Do("wait 0.1");
		Assert.Null(Find("KakinWaitDialog"));
		Assert.Equal("支払いに問題が発生しました。", Text("Setumei"));
		Assert.Equal(0, PData.GameData.Ticket);
	}

	[Fact]
	public void OfflineABuyShowsTheNetworkPopupAndStartsNoPurchase()
	{
		Shop(true);
		// No "[store]" line shows the purchase never reached the store while offline.
		Do("network off", "tap TICKET_M", "wait 0.1");
		Assert.Equal("通信異常", Text("Title"));
		Assert.DoesNotContain("[store]", Out.ToString());
		Assert.Equal(0, PData.GameData.Ticket);
	}

	[Theory]
	[InlineData("TICKET_ONE", "¥120", 240, 0, 0)]
	[InlineData("TICKET_S", "¥120", 50, 0, 0)]
	[InlineData("TICKET_M", "¥480", 240, 0, 0)]
	[InlineData("TICKET_L", "¥960", 550, 0, 0)]
	[InlineData("TICKET_LL", "¥3,000", 2000, 0, 0)]
	[InlineData("PLAYER_LV_S", "¥120", 0, 25, 0)]
	[InlineData("PLAYER_LV_L", "¥480", 0, 125, 0)]
	[InlineData("ANIMA_LV_S", "¥120", 0, 0, 3)]
	[InlineData("ANIMA_LV_L", "¥480", 0, 0, 15)]
	public void EachDeliveredProductShowsItsPriceGrantsSavesAndRedraws(string b, string price, int t, int p, int a)
	{
		Shop(true);
		Assert.Equal(price, Label(b));
		Do("tap " + b);
		Assert.Equal(t.ToString("#,##0"), Text("TicketText"));
		// Only the one-time pack disappears from the shop once bought; every other button stays.
		Assert.Equal(b != "TICKET_ONE", Find("TICKET_ONE") != null);
		Assert.Equal("課金", Text("Title"));
		Start("AreaSelectScene");
		GameData g = PData.GameData;
		Assert.Equal(new[] { t, 1 + p, 1 + a }, new[] { g.Ticket, g.PlayerLv, g.AnimaLv });
		Assert.Equal(b != "TICKET_ONE", g.OneTimeKakinFlg);
	}

	[Fact]
	public void AForgedReceiptGrantsNothing()
	{
		Shop();
		// The store prices by the id's part before the first '.', so this is the ¥3,000 pack. The
		// receipt "forged" was never issued, so the validator rejects it and no tickets are
		// granted.
		Purchaser.Instance.ProcessPurchase(StandInStore.Purchase("ticket_ll.com.elvirix", "forged"));
		Assert.Equal("処理に失敗しました。", Text("Setumei"));
		Assert.Equal(0, PData.GameData.Ticket);
	}

	[Fact]
	public void BackFromTheShopShowsTheCap4PopupThenCap5OnTheNextReturn()
	{
		Shop(true);
		// PLAYER_LV_L takes PlayerLv from 1 to 126, past both caps. Only one cap popup is shown
		// per return, and an open popup keeps the shop from opening.
		Do("tap PLAYER_LV_L", "tap OKButton", "tap BackButton", "tap ShopButton");
		Assert.Null(Find("ShopDialog"));
		Assert.Contains(" 4 ", Text("Setumei"));
		Do("tap OKButton", "tap ShopButton", "tap BackButton");
		Assert.Contains(" 5 ", Text("Setumei"));
		Do("tap OKButton", "tap ShopButton", "tap BackButton");
		Assert.Null(Find("Setumei"));
		Assert.Equal(4, Count("[banner] shown"));
	}

	[Theory]
	[InlineData(24, null)]
	[InlineData(25, " 4 ")]
	[InlineData(49, " 4 ")]
	[InlineData(50, null)]
	[InlineData(75, " 5 ")]
	[InlineData(100, null)]
	public void ThePowerUpPopupComesOnlyWhenALevelUpFirstReachesACap(int lv, string cap)
	{
		Shop(true);
		PData.GameData.PlayerLv = lv;
		Do("tap PLAYER_LV_S", "tap OKButton", "tap BackButton");
		if (cap == null) Assert.Null(Find("Setumei"));
		else Assert.Contains(cap, Text("Setumei"));
	}

	[Theory]
	[InlineData(false, 3)]
	[InlineData(true, 1)]
	public void ItemButtonSavesTheAnimaAndOpensTheRecommendedOrS5Tab(bool notOsusume, int items)
	{
		Area();
		PData.GameData.SelectAnima = 2;
		PData.GameData.NotOsusumeFlg = notOsusume;
		Do("tap ItemButton");
		// Counts newlines in ItemList as its row count: 3 rows on the recommended tab, 1 on the S5
		// tab.
		Assert.Equal(items, Text("ItemList").Count(c => c == '\n'));
		Assert.Contains("吸い寄せ範囲アップ ×0", Text("ItemList"));
		Start("AreaSelectScene");
		Assert.Equal(2, PData.GameData.SelectAnima);
	}

	[Fact]
	public void BackFromItemsRedrawsAndShowsTheCompletionPopupOnce()
	{
		Area("tap ItemButton");
		// Adding item kinds 0 to 2 completes the set; the completion popup must appear on the
		// first return only.
		for (int i = 0; i < 3; i++) PData.AddItemData((EN_ITEM_KIND)i, false);
		PData.GameData.AnimaLv = 7;
		Do("tap BackButton");
		Assert.Equal("Lv 7", Text("AnimaLv"));
		Assert.Equal("コンプリート報酬", Text("Title"));
		Do("tap OKButton", "tap ItemButton", "tap BackButton");
		Assert.Null(Find("Title"));
		Assert.Equal(3, Count("[banner] shown"));
	}

	[Fact]
	public void BackButtonSavesLoadsTheTitleAndItShowsTheInterstitialOnce()
	{
		Area();
		PData.GameData.SelectAnima = 2;
		// The 0.5 s wait covers the scene load; exactly one interstitial must be shown on arrival.
		Do("tap BackButton", "wait 0.5");
		Assert.Equal("TitleScene", Engine.SceneName);
		Assert.Equal(1, Count("[ad] interstitial shown"));
		Start("TitleScene");
		Assert.Equal(2, PData.GameData.SelectAnima);
	}

	[Theory]
	[InlineData(RuntimePlatform.IPhonePlayer, "RestorePurchases continuing: True")]
	[InlineData(RuntimePlatform.Android, "RestorePurchases FAIL. Not supported on this platform. Current = Android")]
	public void RestoreRunsOnAnIPhoneAndIsNotSupportedElsewhere(RuntimePlatform platform, string log)
	{
		Shop();
		// The stub platform is settable, so one test covers both the iPhone path and the
		// unsupported path.
		Application.platform = platform;
		Do("tap RestoreButton");
		Assert.Contains(log, Out.ToString());
	}

	[Fact]
	public void AnAreaButtonSavesTheAreaAndLoadsTheBattleOnce()
	{
		// Area5 is tapped after Area3 but before the load; only the first tap counts, so area 3 is
		// selected and saved.
		Area("tap Area3", "tap Area5", "wait 0.2");
		Assert.Equal("MainScene", Engine.SceneName);
		Assert.Equal(3, PData.SelectArea);
		Start("TitleScene");
		Assert.Equal(3, PData.GameData.ZenkaiSelectAreaNo);
	}
}
