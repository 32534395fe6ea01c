// Every enum of the game, in one file.

public enum EN_SE_SYSTEM
{
	SE_PIKO_OK,
	SE_CHIRIN,
	SE_ITEM_LEVELUP
}

public enum EN_BGM_KIND
{
	BGM_OPENING,
	BGM_STORY,
	BGM_BOSS
}

public enum EN_ITEM_TAB
{
	OSUSUME,
	S1,
	S5
}

/// <summary>
/// Real items first, from 0: (int)kind indexes ExItemData.param and GameData.ItemNum. ITEM_NONE
/// (an empty slot) is also the number of items.
/// </summary>
public enum EN_ITEM_KIND
{
	EN_ATK_UP1 = 0,
	EN_ANIMA_ATK_UP1,
	EN_SUIYOSE_UP2,
	ITEM_NONE
}

public enum EN_KANJYOU_ICON
{
	GOOD,
	BAD,
	NORMAL
}

public enum EN_DOUGAKOUKOKU_KIND
{
	NORMAL,
	TOKUSHU
}

/// <summary>
/// What a line of the story 3 tutorial waits for.
/// </summary>
public enum EN_RESULT_TUTORIAL_KIND
{
	TAP_NEXT,
	TAP_TUTO_START,
	TAP_ITEMBUTTON,
	TAP_TAB1,
	TAP_KAKERA_MASK,
	TAP_KAKERA_UP,
	TAP_KYOUKA,
	TAP_BUY,
	TAP_MODORU
}

/// <summary>
/// In the order Purchaser.InitializePurchasing adds the products: it indexes Purchaser.KakakuText.
/// </summary>
public enum EN_KAKIN_KIND
{
	TICKET_ONE,
	TICKET_S,
	TICKET_M,
	TICKET_L,
	TICKET_LL,
	PLAYER_LV_S,
	PLAYER_LV_L,
	ANIMA_LV_S,
	ANIMA_LV_L
}
