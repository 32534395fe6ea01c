/// <summary>
/// The saved play data. PlayerDataManagerScript writes it as XML, so every field is public.
/// </summary>
public class GameData
{
	public int Ticket;
	public int SelectAnima;
	public bool NotOsusumeFlg;
	public int ZenkaiSelectAreaNo;
	// True until the one-time ticket pack is bought.
	public bool OneTimeKakinFlg = true;
	public int PlayCt;
	// The review prompt shows at 0; -1 never asks again.
	public int ReviewCt = 10;
	public int MaxPoint;
	public int MovieMitaCt;
	public EN_DOUGAKOUKOKU_KIND NextBattleKoukokuKind;
	public bool SoundMute;
	// 0 while no rank came back from the leaderboard.
	public int Ranking;
	public int StageClearNo;
	public int TutorialSt;
	public bool TwitterPresentFlg;
	public int PlayerLv = 1;
	public int AnimaLv = 1;
	// Count owned of each real item, indexed by (int)EN_ITEM_KIND.
	public int[] ItemNum = new int[(int)EN_ITEM_KIND.ITEM_NONE];
	// The "new" mark of the item button.
	public bool NewItemFlg;
}
