/*
 * Controls the area select screen. On start it initialises purchasing, shows the ticket count and
 * fades in, and when the fade ends it unlocks the buttons and shows the custom banner. ButtonLock
 * gates the button handlers, and each one locks it. Leaving the main UI hides the banner.
 * Returning from the item view or the shop unlocks and shows the banner again, unless a reward
 * dialog must appear first; in that case the dialog's button callback does the unlocking. Battle
 * and back save the current selection and load a scene asynchronously behind a black fade.
 */
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AreaSelectManagerScript : MonoBehaviour
{
	private AsyncOperation Async;

	public FadeCanvasScript FadeSc;

	private bool ButtonLock;

	public TextMeshProUGUI TicketText;

	private AdManager AdMSc;

	private PlayerDataManagerScript PDataMSc;

	public AnimaScrollManager AnimaSMSc;

	public AreaScrollManager AreaSMSc;

	public GameObject MainUIObj;

	public ItemViewScript ItemVSc;

	public ShopManagerScript ShopMSc;

	[SerializeField]
	private GameObject PreMini1ButtonDialog;

	[SerializeField]
	private GameObject DialogCanvasObj;

	private void Awake()
	{
		PDataMSc = SingletonMonoBehaviour<PlayerDataManagerScript>.Instance;
		// The screen starts locked until FadeOutEnd runs.
		ButtonLock = true;
		AdMSc = SingletonMonoBehaviour<AdManager>.Instance;
	}

	private void Start()
	{
		SingletonMonoBehaviour<Purchaser>.Instance.PurchaserInit();
		ItemVSc.gameObject.SetActive(false);
		DrawTicket();
		FadeSc.gameObject.SetActive(true);
		StartCoroutine(WaitFadeOut());
	}

	private IEnumerator WaitFadeOut()
	{
		yield return new WaitForSeconds(0.5f);
		FadeSc.FadeOut(FadeOutEnd);
	}

	public void DrawTicket()
	{
		// Formats with thousands separators, for example 12345 as "12,345" and 0 as "0".
		TicketText.text = string.Format("{0:#,##0}", PDataMSc.GameData.Ticket);
	}

	/// <summary>
	/// Returns true while locked, so handlers act only when it returns false.
	/// </summary>
	private bool CheckButton()
	{
		return ButtonLock;
	}

	public void ShopButtonOn()
	{
		if (!CheckButton())
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK, false);
			ShopMSc.gameObject.SetActive(true);
			ShopMSc.ReDrawBuyObj();
			MainUIObj.SetActive(false);
			ButtonLock = true;
			AdMSc.HideCustomBanner();
		}
	}

	public void ItemButtonOn()
	{
		if (!CheckButton())
		{
			ButtonLock = true;
			// The selected anima is saved before leaving the main UI.
			PDataMSc.GameData.SelectAnima = AnimaSMSc.GetSelectAnima();
			PDataMSc.SaveData();
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK, false);
			MainUIObj.SetActive(false);
			ItemVSc.gameObject.SetActive(true);
			if (PDataMSc.GameData.NotOsusumeFlg)
			{
				ItemVSc.ChangeTab(EN_ITEM_TAB.S5);
			}
			else
			{
				ItemVSc.ChangeTab(EN_ITEM_TAB.OSUSUME);
			}
			AdMSc.HideCustomBanner();
		}
	}

	public void BackButtonOn()
	{
		if (!CheckButton())
		{
			ButtonLock = true;
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK, false);
			PDataMSc.GameData.SelectAnima = AnimaSMSc.GetSelectAnima();
			PDataMSc.SaveData();
			PDataMSc.ZenmenKoukouFlg = true;
			StartCoroutine(ChangeGameGamen("TitleScene"));
		}
	}

	private void CompDialogDraw()
	{
		GameObject dialogObj = Instantiate(PreMini1ButtonDialog, DialogCanvasObj.transform);
		PopupScript popup = dialogObj.GetComponent<PopupScript>();
		popup.SetButtonCallBack(CompDialogCallBack);
		popup.SetTitle("コンプリート報酬");
		popup.SetSetumei("アイテムを全て手に入れました。\n\nコンプリート報酬として\n<color=#FF0000>ホーリィバレット</color>を\nプレゼントします", 32f);
	}

	private void PowerupDialogDraw(int kind)
	{
		GameObject dialogObj = Instantiate(PreMini1ButtonDialog, DialogCanvasObj.transform);
		PopupScript popup = dialogObj.GetComponent<PopupScript>();
		popup.SetButtonCallBack(PowerupDialogCallBack);
		popup.SetTitle("パワーアップ上限解放");
		if (kind == 0)
		{
			popup.SetSetumei("少女がレベルアップして\nパワーアップ上限が\n<color=#FF0000> 4 </color>になりました。", 32f);
		}
		else
		{
			popup.SetSetumei("少女がレベルアップして\nパワーアップ上限が\n<color=#FF0000> 5 </color>になりました。", 32f);
		}
	}

	private void PowerupDialogCallBack(int kind)
	{
		AdMSc.ShowCustomBanner();
		ButtonLock = false;
	}

	private void CompDialogCallBack(int kind)
	{
		AdMSc.ShowCustomBanner();
		ButtonLock = false;
	}

	public void ItemViewBackButtonOn()
	{
		MainUIObj.SetActive(true);
		ItemVSc.gameObject.SetActive(false);
		AnimaSMSc.ReDrawAnimaScroll();
		AreaSMSc.ReDraw();
		// The lock set by ItemButtonOn stays in place while the completion dialog is open;
		// CompDialogCallBack releases it.
		if (PDataMSc.SpAnimaGetFlg)
		{
			CompDialogDraw();
			PDataMSc.SpAnimaGetFlg = false;
		}
		else
		{
			AdMSc.ShowCustomBanner();
			ButtonLock = false;
		}
	}

	public void ShopBackButtonOn()
	{
		MainUIObj.SetActive(true);
		ShopMSc.gameObject.SetActive(false);
		AnimaSMSc.ReDrawAnimaScroll();
		AreaSMSc.ReDraw();
		// P3_4DialogFlg is checked before P4_5DialogFlg, so one return shows at most one dialog
		// and the other flag waits for the next return. The lock and the hidden banner last until
		// the dialog's callback.
		if (PDataMSc.P3_4DialogFlg)
		{
			ButtonLock = true;
			PowerupDialogDraw(0);
			PDataMSc.P3_4DialogFlg = false;
			AdMSc.HideCustomBanner();
		}
		else if (PDataMSc.P4_5DialogFlg)
		{
			ButtonLock = true;
			PowerupDialogDraw(1);
			PDataMSc.P4_5DialogFlg = false;
			AdMSc.HideCustomBanner();
		}
		else
		{
			AdMSc.ShowCustomBanner();
			ButtonLock = false;
		}
	}

	public void BattleStart(int area_no)
	{
		if (!CheckButton())
		{
			ButtonLock = true;
			PDataMSc.SelectArea = area_no;
			// The area is stored both as the current selection and in the saved game data.
			PDataMSc.GameData.ZenkaiSelectAreaNo = area_no;
			PDataMSc.GameData.SelectAnima = AnimaSMSc.GetSelectAnima();
			PDataMSc.SaveData();
			StartCoroutine(ChangeGameGamen("MainScene"));
		}
	}

	private void FadeOutEnd(int ti)
	{
		ButtonLock = false;
		FadeSc.gameObject.SetActive(false);
		AdMSc.ShowCustomBanner();
	}

	private IEnumerator ChangeGameGamen(string scene_name)
	{
		AdMSc.HideCustomBanner();
		FadeSc.gameObject.SetActive(true);
		FadeSc.FadeBlack(FadeBlackCallBack);
		// Assets are unloaded and the GC runs twice, with finalizers drained in between, before
		// the next scene loads.
		Resources.UnloadUnusedAssets();
		GC.Collect();
		GC.WaitForPendingFinalizers();
		GC.Collect();
		Async = SceneManager.LoadSceneAsync(scene_name);
		// Activation is held back. Unity stops loading at 0.9 progress while activation is off, so
		// the loop polls about once a frame until then.
		Async.allowSceneActivation = false;
		while (Async.progress < 0.899f)
		{
			yield return new WaitForSeconds(0f);
		}
		Async.allowSceneActivation = true;
	}

	private void FadeBlackCallBack(int fout)
	{
	}
}
