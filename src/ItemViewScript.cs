using UnityEngine;
using TMPro;

/// <summary>
/// Item screen: lists the current tab's items with the owned count, one line each (OSUSUME lists
/// every item), and the ticket count.
/// </summary>
public class ItemViewScript : MonoBehaviour
{
	public TextMeshProUGUI ItemListText;

	public TextMeshProUGUI TicketText;

	private EN_ITEM_TAB NowTab;

	public void ChangeTab(EN_ITEM_TAB tab)
	{
		NowTab = tab;
		DrawItems();
		DrawTicketNum();
	}

	public void DrawItems()
	{
		PlayerDataManagerScript PDataMSc = SingletonMonoBehaviour<PlayerDataManagerScript>.Instance;
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		// The position in ExItemData.param is the item kind, which also indexes ItemNum.
		int kind = 0;
		foreach (var item in PDataMSc.ExItemData.param)
		{
			if (NowTab == EN_ITEM_TAB.OSUSUME || item.Tab == NowTab)
			{
				sb.Append(item.Setumei).Append(" ×").Append(PDataMSc.GameData.ItemNum[kind]).Append('\n');
			}
			kind++;
		}
		ItemListText.text = sb.ToString();
	}

	public void DrawTicketNum()
	{
		TicketText.text = string.Format("{0:#,##0}", SingletonMonoBehaviour<PlayerDataManagerScript>.Instance.GameData.Ticket);
	}

	// 強化エフェクト (placeholder)
	public void DrawUpgrade(Vector3 pos)
	{
		Debug.Log("強化エフェクト x = " + pos.x + ", y = " + pos.y);
	}

	// 購入エフェクト (placeholder)
	public void DrawBuyAnime()
	{
		Debug.Log("購入エフェクト");
	}
}
