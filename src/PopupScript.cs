using UnityEngine;
using TMPro;

/// <summary>
/// Popup dialog. Each button calls ButtonOn with its kind (review: 0 review, 1 never, 2 later;
/// video: 1 watch, 0 no; one button: 0); the callback, where set, gets the kind and the popup
/// closes.
/// </summary>
public class PopupScript : MonoBehaviour
{
	public TextMeshProUGUI TitleText;

	public TextMeshProUGUI SetumeiText;

	// コールバック
	private System.Action<int> ParentCallBack;

	public void SetTitle(string title)
	{
		TitleText.text = title;
	}

	public void SetSetumei(string text, float size)
	{
		SetumeiText.text = text;
		SetumeiText.fontSize = size;
	}

	public void SetButtonCallBack(System.Action<int> callBack)
	{
		ParentCallBack = callBack;
	}

	public void ButtonOn(int kind)
	{
		// The callers' callbacks play their own sound where they want one.
		if (ParentCallBack != null)
		{
			ParentCallBack(kind);
		}
		Destroy(gameObject);
	}
}
