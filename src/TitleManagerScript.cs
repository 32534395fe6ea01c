using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Title screen (the object named TitleManager): start and setting buttons, the Twitter present
/// button and its popup, and the interstitial owed on return from the area select.
/// </summary>
public class TitleManagerScript : MonoBehaviour
{
	// Set while a dialog is open or the scene is changing; the setting dialogs clear it on close.
	[HideInInspector]
	public bool ButtonLock;

	public GameObject TwitterPresentObj;

	[SerializeField]
	private GameObject PreMini1ButtonDialog;

	[SerializeField]
	private GameObject PreSettingDialog;

	[SerializeField]
	private GameObject PreSettingDialog2Obj;

	private GameObject DialogCanvasObj;

	private PlayerDataManagerScript PDataMSc;

	private void Start()
	{
		ButtonLock = false;
		PDataMSc = SingletonMonoBehaviour<PlayerDataManagerScript>.Instance;
		DialogCanvasObj = GameObject.Find("DialogCanvas");
		// The present is given once, so its button goes away for good.
		if (PDataMSc.GameData.TwitterPresentFlg)
		{
			TwitterPresentObj.SetActive(false);
		}
		// Raised by the area select's back button: one interstitial per return.
		if (PDataMSc.ZenmenKoukouFlg)
		{
			PDataMSc.ZenmenKoukouFlg = false;
			SingletonMonoBehaviour<AdManager>.Instance.ShowInterstitial();
		}
	}

	public void StartButtonOn()
	{
		if (!ButtonLock)
		{
			ButtonLock = true;
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK, false);
			SceneManager.LoadSceneAsync("AreaSelectScene");
		}
	}

	public void SettingButtonOn()
	{
		if (!ButtonLock)
		{
			ButtonLock = true;
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK, false);
			// The same choice as StorySelectScript.CloseButton.
			if (!SingletonMonoBehaviour<GameManagerScript>.Instance.RakutenErrFlg)
			{
				Instantiate(PreSettingDialog, DialogCanvasObj.transform);
			}
			else
			{
				Instantiate(PreSettingDialog2Obj, DialogCanvasObj.transform);
			}
		}
	}

	// ShareManagerScript calls this once the Twitter share has earned the present.
	public void TwitterPresentDialog()
	{
		ButtonLock = true;
		GameObject dialogObj = Instantiate(PreMini1ButtonDialog, DialogCanvasObj.transform);
		PopupScript popup = dialogObj.GetComponent<PopupScript>();
		popup.SetButtonCallBack(TwitterPresentDialogCallBack);
		popup.SetTitle("プレゼント");
		popup.SetSetumei("シェアありがとうございます。\n\nプレゼントアイテムを\n<color=#FF0000>受け取りました。</color>", 32f);
	}

	private void TwitterPresentDialogCallBack(int kind)
	{
		ButtonLock = false;
	}
}
