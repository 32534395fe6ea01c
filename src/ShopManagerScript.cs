using UnityEngine;
using TMPro;

/// <summary>
/// Shop dialog (the object named ShopDialog, which Purchaser finds to redraw after a purchase).
/// BuySc holds one BuyScript per EN_KAKIN_KIND, indexed by the kind.
/// </summary>
public class ShopManagerScript : MonoBehaviour
{
	public TextMeshProUGUI TicketText;

	public BuyScript[] BuySc;

	public void ReDrawBuyObj()
	{
		PlayerDataManagerScript PDataMSc = SingletonMonoBehaviour<PlayerDataManagerScript>.Instance;
		TicketText.text = string.Format("{0:#,##0}", PDataMSc.GameData.Ticket);
		// Only the shown items take a place, so the list closes up once the one-time pack is gone.
		int ct = 0;
		for (int i = 0; i < BuySc.Length; i++)
		{
			bool viewflg = i != (int)EN_KAKIN_KIND.TICKET_ONE || PDataMSc.GameData.OneTimeKakinFlg;
			BuySc[i].gameObject.SetActive(viewflg);
			if (viewflg)
			{
				BuySc[i].SetPosition(ct);
				BuySc[i].ReDrawData();
				ct++;
			}
		}
	}

	public void BuyButtonOn(EN_KAKIN_KIND kind)
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK, false);
		Purchaser purchaser = SingletonMonoBehaviour<Purchaser>.Instance;
		switch (kind)
		{
		case EN_KAKIN_KIND.TICKET_ONE:
			purchaser.Buy_Ticket_ONE_Consumable();
			break;
		case EN_KAKIN_KIND.TICKET_S:
			purchaser.Buy_Ticket_S_Consumable();
			break;
		case EN_KAKIN_KIND.TICKET_M:
			purchaser.Buy_Ticket_M_Consumable();
			break;
		case EN_KAKIN_KIND.TICKET_L:
			purchaser.Buy_Ticket_L_Consumable();
			break;
		case EN_KAKIN_KIND.TICKET_LL:
			purchaser.Buy_Ticket_LL_Consumable();
			break;
		case EN_KAKIN_KIND.PLAYER_LV_S:
			purchaser.Buy_PlayerLv_S_Consumable();
			break;
		case EN_KAKIN_KIND.PLAYER_LV_L:
			purchaser.Buy_PlayerLv_L_Consumable();
			break;
		case EN_KAKIN_KIND.ANIMA_LV_S:
			purchaser.Buy_AnimaLv_S_Consumable();
			break;
		case EN_KAKIN_KIND.ANIMA_LV_L:
			purchaser.Buy_AnimaLv_L_Consumable();
			break;
		}
	}
}
