using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Player data kept across scenes: the saved GameData (loaded in Awake, written by SaveData), the
/// item and area tables, and the state of the current run, which is not saved.
/// </summary>
public class PlayerDataManagerScript : SingletonMonoBehaviour<PlayerDataManagerScript>
{
	// Player levels at which the power-up cap rises to 4 and to 5.
	public const int POWERUP4_LV = 50;

	public const int POWERUP5_LV = 100;

	private const string SAVE_FILE = "savedata.xml";

	public GameData GameData;

	public ItemData ExItemData = new ItemData();

	public AreaData ExAreaData = new AreaData();

	// Run state, not saved.
	public int KonkaiPoint;
	public int KonkaiClearStageNo;
	public bool AreaClearFlg;
	public int SelectArea;
	public bool ResultNextAreaFlg;

	// Items dropped in this run (ITEM_NONE = empty slot) and whether each was new.
	public EN_ITEM_KIND[] DropSkinData = new EN_ITEM_KIND[] { EN_ITEM_KIND.ITEM_NONE, EN_ITEM_KIND.ITEM_NONE, EN_ITEM_KIND.ITEM_NONE, EN_ITEM_KIND.ITEM_NONE, EN_ITEM_KIND.ITEM_NONE };
	public bool[] NewSkinFlg = new bool[5];
	public bool DougaOK;
	public bool DougaClose;
	public bool RankingKousin;
	public bool SpAnimaGetFlg;
	public bool P3_4DialogFlg;
	public bool P4_5DialogFlg;
	public bool ZenmenKoukouFlg;

	private void Awake()
	{
		if (this != SingletonMonoBehaviour<PlayerDataManagerScript>.Instance)
		{
			Destroy(gameObject);
		}
		else
		{
			DontDestroyOnLoad(this);
			LoadData();
		}
	}

	private static string SavePath()
	{
		return Path.Combine(Application.persistentDataPath, SAVE_FILE);
	}

	private void LoadData()
	{
		if (!File.Exists(SavePath()))
		{
			GameData = new GameData();
			return;
		}
		using (FileStream fs = new FileStream(SavePath(), FileMode.Open))
		{
			GameData = (GameData)new XmlSerializer(typeof(GameData)).Deserialize(fs);
		}
	}

	public void SaveData()
	{
		using (FileStream fs = new FileStream(SavePath(), FileMode.Create))
		{
			new XmlSerializer(typeof(GameData)).Serialize(fs, GameData);
		}
	}

	public void ChTicket(int num, bool saveflg = true)
	{
		GameData.Ticket += num;
		if (saveflg)
		{
			SaveData();
		}
	}

	public void AddPlayerLv(int num)
	{
		int before = GameData.PlayerLv;
		GameData.PlayerLv += num;
		// Each dialog flag is raised only by the step that first reaches its level.
		if (before < POWERUP4_LV && POWERUP4_LV <= GameData.PlayerLv)
		{
			P3_4DialogFlg = true;
		}
		if (before < POWERUP5_LV && POWERUP5_LV <= GameData.PlayerLv)
		{
			P4_5DialogFlg = true;
		}
	}

	public void AddAnimaLv(int num)
	{
		GameData.AnimaLv += num;
	}

	/// <summary>
	/// Adds one of the item. A drop also goes into slot dropno of the drop list, marked new when
	/// it was not owned before.
	/// </summary>
	public void AddItemData(EN_ITEM_KIND kind, bool dropflg, int dropno = 0)
	{
		bool newflg = GameData.ItemNum[(int)kind] == 0;
		GameData.ItemNum[(int)kind]++;
		if (newflg)
		{
			GameData.NewItemFlg = true;
			// Counts never go down, so only the item that completes the set finds every count
			// above 0 while being new.
			if (System.Array.IndexOf(GameData.ItemNum, 0) < 0)
			{
				SpAnimaGetFlg = true;
			}
		}
		if (dropflg)
		{
			DropSkinData[dropno] = kind;
			NewSkinFlg[dropno] = newflg;
		}
	}

	public void CheckNewBadge(GameObject badge)
	{
		badge.SetActive(GameData.NewItemFlg);
	}

	public void ClearNewBade(GameObject badge)
	{
		GameData.NewItemFlg = false;
		badge.SetActive(false);
	}
}
