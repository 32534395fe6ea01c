/*
 * Shows one purchasable shop entry. Its price text comes from Purchaser's KakakuText, indexed by
 * KakinKind, once purchasing is initialised. SetPosition places the entry in a two-column grid,
 * and its button passes KakinKind to ShopMSc.
 */
using UnityEngine;
using TMPro;

public class BuyScript : MonoBehaviour
{
	[SerializeField]
	private EN_KAKIN_KIND KakinKind;

	[SerializeField]
	private TextMeshProUGUI KakakuText;

	[SerializeField]
	private ShopManagerScript ShopMSc;

    void Start()
    {
		ReDrawData();
    }

    //リスト順管理
    public void SetPosition(int ct)
    {
        // Even ct goes to the left column and odd ct to the right, with each pair forming a row
        // 200 units lower; e.g. ct 3 gives x 152 and y -200+300 = 100.
        int RetsuNo = ct % 2;
        int GyouNo = ct / 2;
        float x;
        if (RetsuNo == 0)
        {
            x = -152.0f;
        }
        else
        {
            x = 152.0f;
        }
        float y = (-GyouNo * 200) + 300;

        gameObject.transform.localPosition = new Vector3(x, y, 0);
    }

	public void BuyButtonOn()
	{
		ShopMSc.BuyButtonOn(KakinKind);
	}

	public void ReDrawData()
	{
		if(Purchaser.Instance.KakinInitOKFlg)
		{
			KakakuText.text = Purchaser.Instance.KakakuText[(int)KakinKind];
		}
	}
}
