/// <summary>
/// Item table: param[(int)EN_ITEM_KIND] is that item's icon, text and shop tab.
/// </summary>
public class ItemData
{
	public class Param
	{
		public string IconName;
		public string Setumei;
		public EN_ITEM_TAB Tab;
	}

	public Param[] param;

	public ItemData()
	{
		param = new Param[]
		{
			new Param { IconName = "item_atk_up1", Setumei = "少女の攻撃力アップ", Tab = EN_ITEM_TAB.S1 },
			new Param { IconName = "item_anima_atk_up1", Setumei = "ニャーバルの攻撃力アップ", Tab = EN_ITEM_TAB.S1 },
			new Param { IconName = "item_suiyose_up2", Setumei = "吸い寄せ範囲アップ", Tab = EN_ITEM_TAB.S5 }
		};
	}
}
