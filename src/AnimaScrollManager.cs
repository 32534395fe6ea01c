using UnityEngine;
using TMPro;

/// <summary>
/// Anima (companion) panel: the selected anima and its level.
/// </summary>
public class AnimaScrollManager : MonoBehaviour
{
	public TextMeshProUGUI AnimaLvText;

	private void Start()
	{
		ReDrawAnimaScroll();
	}

	public int GetSelectAnima()
	{
		return SingletonMonoBehaviour<PlayerDataManagerScript>.Instance.GameData.SelectAnima;
	}

	public void ReDrawAnimaScroll()
	{
		AnimaLvText.text = "Lv " + SingletonMonoBehaviour<PlayerDataManagerScript>.Instance.GameData.AnimaLv;
	}
}
