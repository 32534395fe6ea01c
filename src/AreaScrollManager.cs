using System.Collections.Generic;
using UnityEngine;
using TMPro;

/// <summary>
/// Area list: one cell per area of ExAreaData (areas 0-20); TitleText holds each cell's title
/// label, indexed by the area number.
/// </summary>
public class AreaScrollManager : MonoBehaviour
{
	public TextMeshProUGUI[] TitleText;

	private List<AreaCellData> CellData;

	private void Start()
	{
		ReDraw();
	}

	public void ReDraw()
	{
		CellData = new List<AreaCellData>();
		int no = 0;
		foreach (var area in SingletonMonoBehaviour<PlayerDataManagerScript>.Instance.ExAreaData.param)
		{
			AreaCellData cell = new AreaCellData();
			cell.Title = area.Title;
			cell.AreaNo = no;
			CellData.Add(cell);
			TitleText[no].text = cell.Title;
			no++;
		}
	}
}
