/*
 * Builds each scene's objects in code. Register maps four scene names to builder methods, and each
 * builder calls Managers first, then creates named objects, adds scripts and wires their fields:
 * public fields directly, private ones through Set. Helpers build the shared parts (shop, item
 * view, fade, anima panel). Popups, dialogs and story screens are built as objects, then passed to
 * Engine.MakePrefab, and callers store what it returns. A button is an object with a Button
 * holding a target component, a method name and an optional int argument; Btn adds a "Label" text
 * child, which Host's Tap and Show read.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

/// <summary>
/// The four scenes as their scene files would hold them: named objects, references and serialized
/// fields set as Unity's loader sets them, prefabs as templates, buttons on their handlers.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		// These are the names Host.Start and the "scene" command accept. MainScene is built by
		// Battle.
		Engine.RegisterScene("TitleScene", Title);
		Engine.RegisterScene("AreaSelectScene", AreaSelect);
		Engine.RegisterScene("MainScene", Battle);
		Engine.RegisterScene("ResultScene", Result);
	}

	// Every scene holds the managers kept across scenes; the later copies destroy themselves.
	static void Managers()
	{
		Obj("PlayerDataManager").AddComponent<PlayerDataManagerScript>();
		Obj("GameManager").AddComponent<GameManagerScript>();
		Obj("SoundManager").AddComponent<SoundManager>();
		Obj("GTextData").AddComponent<GTextDataScript>();
		// The ad manager gets fixed identifier strings, an empty test-device list and three helper
		// components on its own object.
		GameObject ad = Obj("AdManager");
		AdManager adm = ad.AddComponent<AdManager>();
		adm.Android_Interstitial = "interstitial";
		adm.Android_CustomBanner_Adfuri = "custom_banner";
		adm.TestDeviceID = new string[0];
		adm.AdfurikunSc = ad.AddComponent<AdfurikunUtility>();
		adm.AdfuriMovieU = ad.AddComponent<AdfurikunMovieRewardUtility>();
		adm.AdfuriCustomMovieU = ad.AddComponent<AdfurikunMovieNativeAdViewUtility>();
		Purchaser pu = Obj("Purchaser").AddComponent<Purchaser>();
		// Purchaser holds a popup prefab and a wait-dialog prefab. The wait object gets its label
		// child before it becomes a prefab, so the template carries that text.
		pu.PreKakinOKObj = Popup("KakinPopup", "課金", "");
		GameObject wait = Obj("KakinWaitDialog");
		Text("Label", wait, "通信中…");
		pu.PreKakinWaitObj = Prefab(wait);
		Obj("ShareManager").AddComponent<ShareManagerScript>();
	}

	static void Title()
	{
		Managers();
		GameObject ui = Obj("TitleCanvas");
		Obj("DialogCanvas");
		TitleManagerScript tm = Obj("TitleManager").AddComponent<TitleManagerScript>();
		// Taken from the singleton, not from a local object, so the share buttons target whatever
		// Instance returns. Managers above must already have created a ShareManagerScript.
		ShareManagerScript share = SingletonMonoBehaviour<ShareManagerScript>.Instance;
		Btn("StartButton", ui, tm, "StartButtonOn", "スタート");
		Btn("SettingButton", ui, tm, "SettingButtonOn", "設定");
		Btn("ShareButton", ui, share, "ShareTitle", "シェア");
		tm.TwitterPresentObj = Btn("TwitterPresentButton", ui, share, "iOSTwitter", "プレゼント");
		Set(tm, "PreMini1ButtonDialog", Popup("Popup", "", ""));
		// One story-select prefab serves as the recall dialog of both settings dialogs, so it is
		// built before them.
		GameObject kaisou = StorySelect();
		// The false and true builds differ in script type, close method and badge (see
		// SettingDialog).
		GameObject s1 = SettingDialog(kaisou, false), s2 = SettingDialog(kaisou, true);
		Set(tm, "PreSettingDialog", s1);
		Set(tm, "PreSettingDialog2Obj", s2);
		// The story-select script gets the same two dialogs as the title manager. This is set
		// after both exist, since each dialog already holds the story-select prefab.
		StorySelectScript ss = kaisou.GetComponent<StorySelectScript>();
		ss.PreSettingDialog = s1;
		ss.PreSettingDialog2Obj = s2;
	}

	static void AreaSelect()
	{
		Managers();
		GameObject main = Obj("MainUI");
		AreaSelectManagerScript am = Obj("AreaSelectManager").AddComponent<AreaSelectManagerScript>();
		am.MainUIObj = main;
		// One ticket label in the header serves the screen, the shop and the item view.
		am.TicketText = Text("TicketText", Obj("Header"));
		Btn("BackButton", main, am, "BackButtonOn", "戻る");
		Btn("ShopButton", main, am, "ShopButtonOn", "ショップ");
		Btn("ItemButton", main, am, "ItemButtonOn", "アイテム");
		am.AnimaSMSc = Anima(main);
		am.AreaSMSc = Obj("AreaScroll", main).AddComponent<AreaScrollManager>();
		// Holds 21 labels because AreaScrollManager.ReDraw writes TitleText[n] for each of
		// AreaData's 21 entries. A shorter array would fail there.
		am.AreaSMSc.TitleText = new TextMeshProUGUI[21];
		for (int i = 0; i < 21; i++)
		{
			// Area i calls BattleStart with i as its argument. The label is null so Btn adds none,
			// and Text adds the "Label" child here so it can be stored.
			am.AreaSMSc.TitleText[i] = Text("Label", Btn("Area" + i, am.AreaSMSc.gameObject, am, "BattleStart", null, i));
		}
		am.ShopMSc = Shop(am, "ShopBackButtonOn", am.TicketText);
		// No argument, so the back handler is called without one. Result passes 2 instead.
		am.ItemVSc = ItemView(am, "ItemViewBackButtonOn", null, am.TicketText);
		Set(am, "DialogCanvasObj", Obj("DialogCanvas"));
		Set(am, "PreMini1ButtonDialog", Popup("Popup", "", ""));
		am.FadeSc = Fade();
	}

	static void Battle()
	{
		Managers();
		GameObject dialogs = Obj("DialogCanvas");
		GameObject run = Obj("RunManager");
		run.tag = "RunManagerTag";
		RunManagerScript rm = run.AddComponent<RunManagerScript>();
		Set(rm, "PreStoryObj", StageStory());
		Set(rm, "DialogCanvasObj", dialogs);
		GameObject bg = Obj("Background");
		// A scroller with speed -1 and the "haikei" sprite from a new, empty atlas.
		bg.AddComponent<Done_BGScroller>().scrollSpeed = -1f;
		bg.AddComponent<Image>().sprite = new SpriteAtlas().GetSprite("haikei");
	}

	static void Result()
	{
		Managers();
		GameObject main = Obj("MainUI");
		ResultManagerScript rm = Obj("ResultManager").AddComponent<ResultManagerScript>();
		Set(rm, "MainUIObj", main);
		rm.TicketText = Text("TicketText", Obj("Header"));
		rm.NowScoreText = Text("NowScoreText", main);
		rm.HiScoreText = Text("HiScoreText", main);
		// The field takes the object, not the text component. Its text is "NEW".
		rm.NewHiScoreObj = Text("NewHiScore", main, "NEW").gameObject;
		rm.RankingObj = Obj("Ranking", main);
		rm.RankingText = Text("RankingText", rm.RankingObj);
		Btn("AreaButton", main, rm, "AreaButtonOn", "エリア選択");
		Btn("ShopButton", main, rm, "ShopButtonOn", "ショップ");
		// The badge is a child of the item button, and the field takes the badge object.
		Set(rm, "NewItemImageObj", Text("NewItemBadge", Btn("ItemButton", main, rm, "ItemButtonOn", "アイテム"), "NEW").gameObject);
		rm.PrezentObj = Btn("PrezentButton", main, rm, "PrezentButtonOn", "プレゼント");
		rm.PrezentAnimeObj = Obj("PrezentAnime", main);
		Btn("AsobikataButton", main, rm, "AsobikataButtonOn", "あそびかた");
		Btn("SpecialButton", main, rm, "SpecialButtonOn", "スペシャル");
		rm.RetryButtonObj = Btn("RetryButton", main, rm, "RetryButtonOn", "リトライ");
		// The retry image is added to the retry button's own object.
		rm.RetryImage = rm.RetryButtonObj.AddComponent<Image>();
		rm.AreaNextButtonObj = Btn("NextAreaButton", main, rm, "NewAreaButtonOn", "次のエリアへ");
		rm.AnimaSMSc = Anima(main);
		GameObject anime = Obj("MainAnime");
		Set(rm, "MainAnimeObj", anime);
		rm.PAnimeSS_Root = anime.AddComponent<Script_SpriteStudio_Root>();
		// Listed in the same order as EN_KANJYOU_ICON: GOOD, BAD, NORMAL.
		rm.PAnimeSS_Root.AnimationNames = new[] { "anime_Good", "anime_Bad", "anime_Normal" };
		rm.AreaBackImage1 = Obj("AreaBackImage").AddComponent<Image>();
		Set(rm, "AreaAtlas", new SpriteAtlas());
		rm.ShopMSc = Shop(rm, "ShopBackButtonOn", rm.TicketText);
		rm.ItemVSc = ItemView(rm, "ItemViewBackButtonOn", 2, rm.TicketText);
		Set(rm, "DialogCanvasObj", Obj("DialogCanvas"));
		rm.FadeSc = Fade();
		Set(rm, "PreMini1ButtonDialog", Popup("Popup", "", ""));
		// Each button is a triple of name, kind and label. The kind becomes the argument of
		// PopupScript.ButtonOn, so here review is 0, never 1 and later 2.
		Set(rm, "PreReviewDialogObj", Popup("ReviewDialog", "レビュー", "いつも遊んでいただきありがとうございます。\nレビューをお願いします。",
			"ReviewButton", 0, "レビューする", "NeverButton", 1, "今後表示しない", "LaterButton", 2, "あとで"));
		Set(rm, "PreDougaDialogObj", Popup("DougaDialog", "プレゼント", "", "WatchButton", 1, "動画を見る", "NoButton", 0, "見ない"));
		Set(rm, "PreSpDougaDialogObj", Popup("SpDougaDialog", "スペシャルプレゼント", "動画を見ると\nチカラの欠片が 2 個もらえます。", "WatchButton", 1, "動画を見る", "NoButton", 0, "見ない"));
		Set(rm, "PreHowToDialog", HowTo());
		Set(rm, "PrePointUpParticle", Prefab(Obj("PointUpParticle")));
		Set(rm, "PreDropItemDialogObj", DropItemDialog());
		// Each StageStory call builds a new prefab, so Battle and Result each hold their own.
		Set(rm, "PreStoryObj", StageStory());
	}

	// ---- parts shared by the scenes ----

	static AnimaScrollManager Anima(GameObject parent)
	{
		AnimaScrollManager a = Obj("AnimaScroll", parent).AddComponent<AnimaScrollManager>();
		a.AnimaLvText = Text("AnimaLv", a.gameObject);
		return a;
	}

	static ShopManagerScript Shop(MonoBehaviour manager, string back, TextMeshProUGUI ticket)
	{
		// The shop starts inactive and has no parent, unlike the item view, which is created
		// active.
		GameObject g = Obj("ShopDialog", null, false);
		ShopManagerScript s = g.AddComponent<ShopManagerScript>();
		s.TicketText = ticket;
		s.BuySc = new BuyScript[9];
		// Builds one buy button per EN_KAKIN_KIND value, 0 to 8, each named after its enum member.
		for (int i = 0; i < 9; i++)
		{
			var kind = (EN_KAKIN_KIND)i;
			GameObject b = Obj(kind.ToString(), g);
			BuyScript bs = s.BuySc[i] = b.AddComponent<BuyScript>();
			Set(bs, "KakinKind", kind);
			Set(bs, "KakakuText", Text("Label", b));
			Set(bs, "ShopMSc", s);
			// Click, not Btn, because the "Label" child already exists as the price text. Btn
			// would add a second one.
			Click(b, bs, "BuyButtonOn", null);
		}
		// Restore targets the Purchaser singleton that Managers created.
		Btn("RestoreButton", g, SingletonMonoBehaviour<Purchaser>.Instance, "RestorePurchases", "購入の復元");
		Btn("BackButton", g, manager, back, "戻る");
		return s;
	}

	static ItemViewScript ItemView(MonoBehaviour manager, string back, int? arg, TextMeshProUGUI ticket)
	{
		GameObject g = Obj("ItemView");
		ItemViewScript iv = g.AddComponent<ItemViewScript>();
		iv.TicketText = ticket;
		iv.ItemListText = Text("ItemList", g);
		// Cast to int because a button argument is an int.
		Btn("TabOsusume", g, iv, "ChangeTab", "おすすめ", (int)EN_ITEM_TAB.OSUSUME);
		Btn("Tab1", g, iv, "ChangeTab", "タブ1", (int)EN_ITEM_TAB.S1);
		Btn("Tab5", g, iv, "ChangeTab", "タブ5", (int)EN_ITEM_TAB.S5);
		// Passing a null arg makes HasArg false, so the back method is called with no argument.
		Btn("BackButton", g, manager, back, "戻る", arg);
		return iv;
	}

	static FadeCanvasScript Fade()
	{
		GameObject g = Obj("FadeCanvas");
		FadeCanvasScript f = g.AddComponent<FadeCanvasScript>();
		f.FadeImage = g.AddComponent<Image>();
		// Starts fully opaque black, so the scene begins covered until FadeOut clears it.
		f.FadeImage.color = new Color(0f, 0f, 0f, 1f);
		return f;
	}

	// ---- prefabs ----

	// A popup with its buttons given as name, kind, label; one OK button (kind 0) by default.
	static GameObject Popup(string name, string title, string text, params object[] buttons)
	{
		GameObject g = Obj(name);
		PopupScript p = g.AddComponent<PopupScript>();
		p.TitleText = Text("Title", g, title);
		p.SetumeiText = Text("Setumei", g, text);
		// With no buttons given, one OK button of kind 0 is used.
		if (buttons.Length == 0) buttons = new object[] { "OKButton", 0, "OK" };
		// buttons must hold complete triples (name, kind, label), with the kind as an int.
		// Otherwise the casts or the index fail.
		for (int i = 0; i < buttons.Length; i += 3)
		{
			Btn((string)buttons[i], g, p, "ButtonOn", (string)buttons[i + 2], (int)buttons[i + 1]);
		}
		return Prefab(g);
	}

	static GameObject SettingDialog(GameObject kaisou, bool second)
	{
		GameObject g = Obj(second ? "SettingDialog2" : "SettingDialog");
		// Two different script types. The cast gives both branches the common type MonoBehaviour.
		MonoBehaviour s = second ? (MonoBehaviour)g.AddComponent<SettingDialogScript2>() : g.AddComponent<SettingDialogScript>();
		Text("Title", g, "設定");
		Set(s, "SoundLabel", Text("Label", Btn("SoundButton", g, s, "SoundButtonOn", null)));
		Btn("TwitterButton", g, s, "TwitterButtonOn", "Twitter");
		Btn("PrivacyButton", g, s, "HttpJumpButtonOn", "プライバシーポリシー");
		Btn("KaisouButton", g, s, "KaisouButtonOn", "回想");
		// The two script types use different close method names.
		Btn("CloseButton", g, s, second ? "CloseDialog" : "CloseButton", "閉じる");
		Set(s, "PreKaisouDialogObj", kaisou);
		// Only the first dialog type gets the badge object and its label.
		if (!second)
		{
			GameObject badge = Obj("Badge", g);
			Set(s, "BadeObj", badge);
			Set(s, "BadgeLabel", Text("BadgeLabel", badge));
		}
		return Prefab(g);
	}

	static GameObject StorySelect()
	{
		GameObject g = Obj("StorySelectDialog");
		StorySelectScript s = g.AddComponent<StorySelectScript>();
		Text("Title", g, "回想");
		s.SViewObj = Obj("StoryList", g);
		s.NonStoryTextObj = Text("NonStoryText", g, "まだ見られるストーリーはありません").gameObject;
		Btn("CloseButton", g, s, "CloseButton", "閉じる");
		// The bar template is built without a parent and gets its Label before Click, so Click
		// adds no second label.
		GameObject bar = Obj("StoryBar");
		StorySelectBarScript bs = bar.AddComponent<StorySelectBarScript>();
		bs.StoryText = Text("Label", bar);
		Click(bar, bs, "Button0", null);
		s.PreStoryBar = Prefab(bar);
		GameObject y = Obj("YomikaesiStory");
		YomikaesiStoryScript ys = y.AddComponent<YomikaesiStoryScript>();
		ys.TextMesh = Text("StoryText", y);
		// The tap area has no label, so it adds no text child.
		Btn("TapArea", y, ys, "OnTap", null);
		Btn("SkipButton", y, ys, "SkipButtonOn", "スキップ");
		s.PreStoryObj = Prefab(y);
		return Prefab(g);
	}

	static GameObject StageStory()
	{
		GameObject g = Obj("StageStartStory");
		StageStartStoryScript s = g.AddComponent<StageStartStoryScript>();
		GameObject back = Btn("TapArea", g, s, "OnTap", null);
		s.BackImageObj = back;
		Set(s, "BackImage", back.AddComponent<Image>());
		Set(s, "OyaObj", Obj("ImageParent", g));
		s.TextMesh = Text("StoryText", g);
		s.TouchLabelObj = Text("TouchLabel", g, "TAP").gameObject;
		s.SkipObj = Btn("SkipButton", g, s, "SkipButtonOn", "スキップ");
		// Story 3's shop tutorial: the buttons that its lines ask for.
		Set(s, "ItemObj", Btn("TutoItemButton", g, s, "ItemButtonOn", "アイテム", null, false));
		Set(s, "Tab1MaskObj", Btn("TutoTab1", g, s, "Tab1ButtonOn", "タブ1", null, false));
		Set(s, "KakeraMaskObj", Btn("TutoKakeraMask", g, s, "KakeraMaskButtonOn", "チカラの欠片", null, false));
		Set(s, "KyoukaItemObj", Btn("TutoKyoukaButton", g, s, "TutoKyoukaButtonOn", "強化", null, false));
		Set(s, "BuyItemObj", Btn("TutoBuyButton", g, s, "TutoBuyButtonOn", "購入", null, false));
		Set(s, "BackMaskObj", Btn("TutoBackButton", g, s, "TutoModoruButtonOn", "戻る", null, false));
		GameObject up = Obj("KakeraUp");
		Text("Label", up, "チカラの欠片 +11");
		Set(s, "PreKakeraUpObj", Prefab(up));
		GameObject img = Obj("StoryImage");
		StoryTutoImageScript si = img.AddComponent<StoryTutoImageScript>();
		Set(si, "SetumeiLabel", Text("Setumei", img));
		Set(si, "TutoSpAtlas", new SpriteAtlas());
		Set(si, "ImageView", img.AddComponent<Image>());
		Set(s, "PreStoryImageObj", Prefab(img));
		return Prefab(g);
	}

	static GameObject HowTo()
	{
		GameObject g = Obj("HowToDialog");
		AsobikataScript a = g.AddComponent<AsobikataScript>();
		a.ImageView = g.AddComponent<Image>();
		a.TutoSpAtlas = new SpriteAtlas();
		a.SetumeiLabel = Text("Setumei", g);
		a.BackButtonObj = Btn("BackButton", g, a, "ModoruButtonOn", "戻る");
		a.NextButtonObj = Btn("NextButton", g, a, "NextButtonOn", "次へ");
		Btn("CloseButton", g, a, "CloseButtonOn", "閉じる");
		return Prefab(g);
	}

	static GameObject DropItemDialog()
	{
		GameObject g = Obj("DropItemDialog");
		DropItemDialogScript d = g.AddComponent<DropItemDialogScript>();
		// Five slots, matching the five entries of DropSkinData and NewSkinFlg. Each holds an icon
		// image, a text and a "NEW" marker.
		var items = new GameObject[5];
		var icons = new Image[5];
		var news = new GameObject[5];
		var texts = new TextMeshProUGUI[5];
		for (int i = 0; i < 5; i++)
		{
			items[i] = Obj("Item" + i, g);
			icons[i] = items[i].AddComponent<Image>();
			texts[i] = Text("Setumei", items[i]);
			news[i] = Text("New", items[i], "NEW").gameObject;
		}
		Set(d, "ItemIconAtlas", new SpriteAtlas());
		// Set assigns the whole arrays through reflection, because the dialog keeps these fields
		// private.
		Set(d, "ItemObj", items);
		Set(d, "IconImage", icons);
		Set(d, "NewObj", news);
		Set(d, "SetumeiText", texts);
		Btn("CloseButton", g, d, "CloseButtonOn", "閉じる");
		return Prefab(g);
	}

	// ---- building blocks ----

	static GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		var g = new GameObject(name);
		if (parent != null) g.transform.parent = parent.transform;
		// A new object is active, so this only matters when active is false. The children keep
		// their own flags.
		g.SetActive(active);
		return g;
	}

	static GameObject Prefab(GameObject g)
	{
		return Engine.MakePrefab(g);
	}

	static TextMeshProUGUI Text(string name, GameObject parent, string text = "")
	{
		// The text defaults to "", not null.
		TextMeshProUGUI t = Obj(name, parent).AddComponent<TextMeshProUGUI>();
		t.text = text;
		return t;
	}

	static GameObject Btn(string name, GameObject parent, Component target, string method, string label, int? arg = null, bool active = true)
	{
		// The "Label" child is added only when label is not null. Tap and Show find the button
		// text through it.
		GameObject g = Click(Obj(name, parent, active), target, method, arg);
		if (label != null) Text("Label", g, label);
		return g;
	}

	static GameObject Click(GameObject g, Component target, string method, int? arg)
	{
		Button b = g.AddComponent<Button>();
		b.Target = target;
		b.Method = method;
		// HasArg tells "no argument" apart from an argument of 0. Arg is 0 in both cases.
		b.HasArg = arg.HasValue;
		b.Arg = arg ?? 0;
		return g;
	}

	// Serialized fields that the scripts keep private, set as Unity's loader sets them.
	static void Set(object o, string field, object value)
	{
		// Uses Host.Field, so a private field on a base class is found too. A wrong name throws
		// MissingFieldException.
		Host.Field(o.GetType(), field).SetValue(o, value);
	}
}
