/*
 * Plays story pages as typed-out text: each page is a row of GTextDataScript.Story_Text chosen by
 * ViewClearNo, and SetumeiNo picks the sentence within it, which Update reveals one character
 * every 0.05 s. SetStoryData must run before Start so that the first page and end page are known.
 * TachFunc then drives all advancing: it shows a page's illustrations after its text, moves to the
 * next page, and once ViewClearNo reaches EndClearNo, reports to the parent's RunManagerScript or
 * ResultManagerScript and destroys itself. Page 3 is an interactive tutorial in which TouchKind
 * decides, per sentence, which button must be pressed to continue.
 */
using DG.Tweening;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class StageStartStoryScript : MonoBehaviour
{
	public TMPro.TextMeshProUGUI TextMesh;

	public GameObject TouchLabelObj;

	/// <summary>
	/// TouchOnFlg is true once the current sentence is fully shown or an image is waiting; the next
	/// tap then advances instead of finishing the typing.
	/// </summary>
	private bool TouchOnFlg;
	private bool EndFlg;

	/// <summary>
	/// Sentence index within the current page, the second index of Story_Text.
	/// </summary>
	private int SetumeiNo;

	/// <summary>
	/// Current page, the first index of Story_Text. EndClearNo is exclusive, so pages ViewClearNo
	/// to EndClearNo-1 are played.
	/// </summary>
	private int ViewClearNo;

	private int EndClearNo;

	private GameObject OyaManagerObj;
	private bool BattleSceneFlg;

	private GTextDataScript GTextDataSc;

	private bool TypeEffectFlg;

	/// <summary>
	/// Column in TutoStoryNo of the next illustration to show after the page ends; it is reset to 0
	/// on each new page.
	/// </summary>
	private int ImageNo;

	/// <summary>
	/// FinishMojiNum is the sentence length, TypeMojiCt the count of revealed characters, and
	/// TypeMojiTimeCt the time left until the next reveal.
	/// </summary>
	private int FinishMojiNum;
	private int TypeMojiCt;
	private float TypeMojiTimeCt;
	private StringBuilder SB_Typed;
	private StringBuilder SB_Rest;
	private StringBuilder SB_Hidden;
	public GameObject SkipObj;

	/// <summary>
	/// One tap kind per sentence of page 3, indexed by SetumeiNo, so page 3 must not have more than
	/// these 24 sentences.
	/// </summary>
	private EN_RESULT_TUTORIAL_KIND[]	TouchKind;
	[SerializeField] private Image BackImage;
	public GameObject BackImageObj;
	[SerializeField] private GameObject ItemObj;
	[SerializeField] private GameObject Tab1MaskObj;
	[SerializeField] private GameObject KakeraMaskObj;
	[SerializeField] private GameObject PreKakeraUpObj;
	[SerializeField] private GameObject KyoukaItemObj;
	[SerializeField] private GameObject BuyItemObj;
	[SerializeField] private GameObject BackMaskObj;

	[SerializeField]
	private GameObject OyaObj;

	[SerializeField]
	private GameObject PreStoryImageObj;

	private GameObject ViewTutoImageObj;
	/// <summary>
	/// Row in TutoStoryNo for the current page, or -1 when the page has no illustrations.
	/// </summary>
	private int	ImageViewNo;

	private int[]		BossBGMNo;
	
	void Awake ()
	{
		GTextDataSc = SingletonMonoBehaviour<GTextDataScript>.Instance;
		BattleSceneFlg = false;

		// Pages that use the boss BGM; pages 57 and 60 are handled separately in StartStoryBGM.
		BossBGMNo = new int[] {
			29,
			30,
			45,
			55,
			56,
			59
		};

		// Entries 0 to 11 are plain text, so SkipButtonOn jumps to 11 and the next advance lands
		// on the first interactive step at index 12.
		TouchKind = new EN_RESULT_TUTORIAL_KIND[] {
			EN_RESULT_TUTORIAL_KIND.TAP_NEXT,
			EN_RESULT_TUTORIAL_KIND.TAP_NEXT,
			EN_RESULT_TUTORIAL_KIND.TAP_NEXT,
			EN_RESULT_TUTORIAL_KIND.TAP_NEXT,
			EN_RESULT_TUTORIAL_KIND.TAP_NEXT,
			EN_RESULT_TUTORIAL_KIND.TAP_NEXT,
			EN_RESULT_TUTORIAL_KIND.TAP_NEXT,
			EN_RESULT_TUTORIAL_KIND.TAP_NEXT,
			EN_RESULT_TUTORIAL_KIND.TAP_NEXT,
			EN_RESULT_TUTORIAL_KIND.TAP_NEXT,
			EN_RESULT_TUTORIAL_KIND.TAP_NEXT,
			EN_RESULT_TUTORIAL_KIND.TAP_NEXT,

			EN_RESULT_TUTORIAL_KIND.TAP_TUTO_START,			//13
			EN_RESULT_TUTORIAL_KIND.TAP_ITEMBUTTON,			//14
			EN_RESULT_TUTORIAL_KIND.TAP_TAB1,				//15
			EN_RESULT_TUTORIAL_KIND.TAP_KAKERA_MASK,		//16
			EN_RESULT_TUTORIAL_KIND.TAP_KAKERA_UP,			//17
			EN_RESULT_TUTORIAL_KIND.TAP_KYOUKA,				//18
			EN_RESULT_TUTORIAL_KIND.TAP_NEXT,
			EN_RESULT_TUTORIAL_KIND.TAP_NEXT,
			EN_RESULT_TUTORIAL_KIND.TAP_BUY,				//21
			EN_RESULT_TUTORIAL_KIND.TAP_NEXT,
			EN_RESULT_TUTORIAL_KIND.TAP_NEXT,
			EN_RESULT_TUTORIAL_KIND.TAP_MODORU,				//24
		};
	}

	void Start ()
	{
		SB_Typed = new StringBuilder();
		SB_Rest = new StringBuilder();
		SB_Hidden = new StringBuilder();

		SetumeiNo = 0;
		ImageNo = 0;
		
		EndFlg = false;

		TouchOnFlg = false;

		TypeEffectFlg = false;

		// SetTutorialData reads ViewClearNo, so SetStoryData must already have been called, in the
		// same frame as Instantiate.
		SetTutorialData();
	}
	
	void Update ()
	{

		// Unscaled time keeps the typing going while Time.timeScale is 0.
		if(TypeEffectFlg) {
			//文字表示エフェクト
			TypeMojiTimeCt -= Time.unscaledDeltaTime;
			if(TypeMojiTimeCt <= 0){

				//文字飛ばし処理
				if(GTextDataSc.Story_Text[ViewClearNo, SetumeiNo][TypeMojiCt] == '<') {
					// A rich-text tag is revealed in one step: TypeMojiCt moves onto the closing
					// '>' and the increment below steps past it. For "<b>Hi" one tick goes from 0
					// to 3, revealing "<b>" with no visible character, and the next tick reveals
					// "H".
					for(int i=TypeMojiCt + 1; i<FinishMojiNum; i++){
						TypeMojiCt ++;
						if(GTextDataSc.Story_Text[ViewClearNo, SetumeiNo][i] == '>') {
							break;
						}
					}
				}
				
				TypeMojiCt ++;

				//テキストの描画
				SB_Typed.Length = 0;
				SB_Typed.Append(GTextDataSc.Story_Text[ViewClearNo, SetumeiNo].Substring(0, TypeMojiCt));

				SB_Rest.Length = 0;
				SB_Rest.Append(GTextDataSc.Story_Text[ViewClearNo, SetumeiNo].Substring(TypeMojiCt));

				// An empty remainder means the whole sentence is shown, so the full text is set
				// and TypeEffectEnd arms the next tap.
				if(SB_Rest.ToString() == string.Empty){
					//最後
					TextMesh.text = "<alpha=#FF>" + SB_Typed;
					TypeEffectEnd();
				} 
				else {
					SB_Hidden.Length = 0;
					// The remainder is still drawn, but transparent, so the layout does not shift
					// as characters appear. <alpha=#00> is reinserted after each tag end so that a
					// tag inside the remainder cannot restore visible alpha.
					for(int i=0; i<SB_Rest.Length; i++){
						
						SB_Hidden.Append(SB_Rest[i]);

						if(SB_Rest[i] == '>') {
							SB_Hidden.Append("<alpha=#00>");
						}
					}
					TextMesh.text = "<alpha=#FF>" + SB_Typed + "<alpha=#00>" + SB_Hidden;
					// Adding rather than resetting keeps any overshoot. Only one character is
					// revealed per frame, so frames longer than 0.05 s type slower than 20
					// characters a second.
					TypeMojiTimeCt += 0.05f;
				}
			}
		}
	}

	/// <summary>
	/// Finds sno in TutoStoryStageNo; if it appears more than once the last match wins, and -1
	/// means the page has no illustrations.
	/// </summary>
	void SetImageViewNo(int sno)
	{
		ImageViewNo = -1;
		for(int i=0; i<GTextDataSc.TutoStoryStageNo.Length; i++){
			if(GTextDataSc.TutoStoryStageNo[i] == sno) {
				ImageViewNo = i;
			}
		}
	}

	//クリア状態から、誰のストーリーかを指定決定する
	public bool SetStoryData(int sno, int eno, GameObject oya_obj, bool bflg = true)
	{
		// Chooses whether StoryEnd goes to the parent's RunManagerScript (true) or
		// ResultManagerScript (false); the tutorial buttons use ResultManagerScript either way.
		BattleSceneFlg = bflg;

		SetImageViewNo(sno);

		Debug.Log("SetStoryData = " + sno + " , eno = " + eno);
		// The story plays only for a stage not yet cleared (sno above StageClearNo) or while
		// TutorialSt is 0. On false, ViewClearNo and EndClearNo are left unset. Example:
		// StageClearNo 4 with sno 5 and eno 6 plays page 5 only.
		if(sno > SingletonMonoBehaviour<PlayerDataManagerScript>.Instance.GameData.StageClearNo || SingletonMonoBehaviour<PlayerDataManagerScript>.Instance.GameData.TutorialSt == 0) {
			Debug.Log("ストーリーあるよ");
			OyaManagerObj = oya_obj;
			ViewClearNo = sno;
			EndClearNo = eno;
			SkipObj.SetActive(true);
			StartStoryBGM();
			return true;
		}
		else {
			Debug.Log("ストーリーない");
		}
		return false;
	}

	void StartStoryBGM()
	{

		// Page 57 gets the opening BGM, and page 60 and the BossBGMNo pages get the boss BGM, each
		// at volume 0.25. Other pages play the story BGM with no volume change.
		if(ViewClearNo == 57) {
			SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM(EN_BGM_KIND.BGM_OPENING);
			SingletonMonoBehaviour<SoundManager>.Instance.BGMVolumeChange(0.25f);
		}
		else if(ViewClearNo == 60) {
			SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM(EN_BGM_KIND.BGM_BOSS);
			SingletonMonoBehaviour<SoundManager>.Instance.BGMVolumeChange(0.25f);
		}
		else {
			for(int i=0; i<BossBGMNo.Length; i++){
				if(ViewClearNo == BossBGMNo[i]) {
					Debug.Log("BGM Boss ViewClearNo = " + ViewClearNo);
					SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM(EN_BGM_KIND.BGM_BOSS);
					SingletonMonoBehaviour<SoundManager>.Instance.BGMVolumeChange(0.25f);
					return;
				}
			}

			Debug.Log("普通のBGM");			
			SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM(EN_BGM_KIND.BGM_STORY);
		}
	}

	private void SetTutorialData()
	{
		// Prepares the current sentence: it clears the text, hides the tap label and restarts the
		// typewriter, so the first character appears 0.05 s later.
		TextMesh.text = string.Empty;
		TouchLabelObj.SetActive(false);

		TypeEffectFlg = true;
		TypeMojiCt = 0;
		TypeMojiTimeCt = 0.05f;
		FinishMojiNum = GTextDataSc.Story_Text[ViewClearNo, SetumeiNo].Length;

		// Page 3 only: shows the highlight or mask for the button that this sentence waits on.
		if(ViewClearNo == 3) {
			if(TouchKind[SetumeiNo] == EN_RESULT_TUTORIAL_KIND.TAP_TUTO_START) {
				// The tutorial start darkens the background and hides skip, so the interactive
				// part cannot be skipped.
				BackImage.color = new Color(0,0,0,0.78f);
				SkipObj.SetActive(false);
			}
			else
			if(TouchKind[SetumeiNo] == EN_RESULT_TUTORIAL_KIND.TAP_ITEMBUTTON) {
				ItemObj.SetActive(true);
			}
			else
			if(TouchKind[SetumeiNo] == EN_RESULT_TUTORIAL_KIND.TAP_TAB1) {
				Tab1MaskObj.SetActive(true);
				BackImageObj.SetActive(false);
			}
			else
			if(TouchKind[SetumeiNo] == EN_RESULT_TUTORIAL_KIND.TAP_KAKERA_MASK) {
				KakeraMaskObj.SetActive(true);
				BackImageObj.SetActive(false);
			}
			else
			if(TouchKind[SetumeiNo] == EN_RESULT_TUTORIAL_KIND.TAP_KAKERA_UP) {
				Instantiate(PreKakeraUpObj, gameObject.transform);
				// Over the tutorial, ChTicket receives +11 here, then -1 for the upgrade and -10
				// for the purchase, which sums to 0.
				SingletonMonoBehaviour<PlayerDataManagerScript>.Instance.ChTicket(11, false);
				OyaManagerObj.GetComponent<ResultManagerScript>().DrawTicket();

				SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_CHIRIN);
			}
			else
			if(TouchKind[SetumeiNo] == EN_RESULT_TUTORIAL_KIND.TAP_KYOUKA) {
				BackImageObj.SetActive(true);
				KyoukaItemObj.SetActive(true);
				// The text is lowered to y -400 while this button waits; TutoKyoukaButtonOn and
				// TutoBuyButtonOn put it back at 0.
				TextMesh.gameObject.transform.localPosition = new Vector3(0, -400.0f, 0);
			}
			else
			if(TouchKind[SetumeiNo] == EN_RESULT_TUTORIAL_KIND.TAP_BUY) {
				BackImageObj.SetActive(true);
				BuyItemObj.SetActive(true);
				TextMesh.gameObject.transform.localPosition = new Vector3(0, -400.0f, 0);
			}
			else
			if(TouchKind[SetumeiNo] == EN_RESULT_TUTORIAL_KIND.TAP_MODORU) {
				BackMaskObj.SetActive(true);
				BackImageObj.SetActive(false);
			}
		}
	}

	//チュートリアル用
	public void ItemButtonOn()
	{
		// Tutorial buttons act only after the sentence is fully shown. They forward the press to
		// ResultManagerScript, then TachFunc advances to the next sentence.
		if(TouchOnFlg) {
			OyaManagerObj.GetComponent<ResultManagerScript>().ItemButtonOn();
			TachFunc();
			ItemObj.SetActive(false);
		}
	}

	//チュートリアル用
	public void Tab1ButtonOn()
	{
		if(TouchOnFlg) {
			OyaManagerObj.GetComponent<ResultManagerScript>().ItemVSc.ChangeTab(EN_ITEM_TAB.S1);
			TachFunc();
			Tab1MaskObj.SetActive(false);
		}
	}


	//チュートリアル用
	public void KakeraMaskButtonOn()
	{
		if(TouchOnFlg) {
			// The mask appears at the TAP_KAKERA_MASK sentence and stays through the next one.
			// Only the press during TAP_KAKERA_UP hides it, so the mask covers two sentences.
			if(TouchKind[SetumeiNo] == EN_RESULT_TUTORIAL_KIND.TAP_KAKERA_UP) {
				KakeraMaskObj.SetActive(false);
			}

			TachFunc();
		}
	}

	//チュートリアル用強化ボタン
	public void TutoKyoukaButtonOn()
	{
		if(TouchOnFlg) {
			ItemViewScript itemViewScript = OyaManagerObj.GetComponent<ResultManagerScript>().ItemVSc;
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_ITEM_LEVELUP);
			itemViewScript.DrawUpgrade(KyoukaItemObj.transform.position);
			// Grants EN_ATK_UP1 and passes -1 to ChTicket, then redraws the items and the ticket
			// count before the button is hidden.
			SingletonMonoBehaviour<PlayerDataManagerScript>.Instance.AddItemData(EN_ITEM_KIND.EN_ATK_UP1, false);
			SingletonMonoBehaviour<PlayerDataManagerScript>.Instance.ChTicket(-1, false);
			itemViewScript.DrawItems();
			itemViewScript.DrawTicketNum();
			KyoukaItemObj.SetActive(false);

			BackImageObj.SetActive(true);
			TachFunc();
			TextMesh.gameObject.transform.localPosition = new Vector3(0, 0, 0);
		}
	}

	//チュートリアル用購入ボタン
	public void TutoBuyButtonOn()
	{

		if(TouchOnFlg) {
			ItemViewScript itemViewScript = OyaManagerObj.GetComponent<ResultManagerScript>().ItemVSc;
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_ITEM_LEVELUP);
			itemViewScript.DrawBuyAnime();
			// Same steps as the upgrade button, with EN_ANIMA_ATK_UP1 and -10.
			SingletonMonoBehaviour<PlayerDataManagerScript>.Instance.AddItemData(EN_ITEM_KIND.EN_ANIMA_ATK_UP1, false);
			SingletonMonoBehaviour<PlayerDataManagerScript>.Instance.ChTicket(-10, false);
			itemViewScript.DrawItems();
			itemViewScript.DrawTicketNum();
			TextMesh.gameObject.transform.localPosition = new Vector3(0, 0, 0);
			BuyItemObj.SetActive(false);
			BackImageObj.SetActive(true);
			TachFunc();
		}
	}

	public void TutoModoruButtonOn()
	{

		if(TouchOnFlg) {
			OyaManagerObj.GetComponent<ResultManagerScript>().ItemViewBackButtonOn(1);
			TachFunc();
		}
	}

	bool CheckTutorialTokushu()
	{
		// True when page 3's current sentence needs a specific button. Callers then keep the tap
		// label hidden, since a plain tap will not advance.
		if(ViewClearNo == 3) {
			if(TouchKind[SetumeiNo] != EN_RESULT_TUTORIAL_KIND.TAP_NEXT
			   && TouchKind[SetumeiNo] != EN_RESULT_TUTORIAL_KIND.TAP_TUTO_START) {
				return true;
			}
		}
		return false;
	}

	public void OnTap()
	{
		// Taps after the story has ended are ignored while the object waits for its delayed
		// Destroy.
		if(EndFlg){
			return;
		}

		// On page 3, a tap on a sentence that needs a button only finishes its typing; advancing
		// needs the button handler. All other sentences and pages go through TachFunc: the first
		// tap finishes the typing and the second advances.
		if(ViewClearNo == 3) {
			if(TouchKind[SetumeiNo] == EN_RESULT_TUTORIAL_KIND.TAP_NEXT 
			|| TouchKind[SetumeiNo] == EN_RESULT_TUTORIAL_KIND.TAP_TUTO_START) {
				TachFunc();
			}
			else {
				if(TypeEffectFlg) {
					TouchOnFlg = true;
					TextMesh.text = GTextDataSc.Story_Text[ViewClearNo, SetumeiNo];
					TypeEffectFlg = false;
					if(CheckTutorialTokushu() == false){
						TouchLabelObj.SetActive(true);
					}
				}
			}
		}
		else {
			TachFunc();
		}
	}

	//タップされた時の処理
	private void TachFunc()
	{
		// Advance mode: TouchOnFlg means the sentence or image is complete.
		if(TouchOnFlg) {			
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK);

			//次の文があるか
			bool nextflg = false;

			// nextflg true means there is no next sentence, so the page ends. SkipButtonOn sets
			// SetumeiNo to 99 to end the page without reading another entry.
			if(SetumeiNo < 99) {
				if(string.IsNullOrEmpty(GTextDataSc.Story_Text[ViewClearNo, SetumeiNo+1])) {
					nextflg = true;
				}
			}
			else {
				nextflg = true;
			}


			if(nextflg) {
				//ページ終了
				TouchOnFlg = false;

				TextMesh.enabled = false;

				bool viewflg = false;
				SkipObj.SetActive(false);

				// After a page, its illustrations from TutoStoryNo[ImageViewNo, ...] are shown one
				// per tap until a -1 is reached. For example, a row of 4, 7, -1 shows images 4 and
				// 7, and the third tap moves on.
				if(ImageViewNo >= 0
				 && GTextDataSc.TutoStoryNo[ImageViewNo, ImageNo] != -1
				  ) {
					//ページのストーリー女体画像
					
					Debug.Log("絵の表示");
					if(ViewTutoImageObj != null) {
						Destroy(ViewTutoImageObj);
					}
					// Each image replaces the previous one and is parented to OyaObj rather than
					// to the text.
					ViewTutoImageObj = Instantiate(PreStoryImageObj, OyaObj.transform);
					ViewTutoImageObj.GetComponent<StoryTutoImageScript>().SetTutoImage(GTextDataSc.TutoStoryNo[ImageViewNo, ImageNo]);

					TouchOnFlg = true;
					TouchLabelObj.SetActive(true);
					ImageNo++;
					viewflg = true;
				}

				if(viewflg == false) {					
					//次のページ

					ViewClearNo++;

					// EndClearNo is exclusive: with sno 5 and eno 6, ViewClearNo becomes 6 after
					// page 5 and the story ends.
					if(ViewClearNo >= EndClearNo) {
						//ストーリー終了

						EndFlg = true;
						if(BattleSceneFlg) {
							OyaManagerObj.GetComponent<RunManagerScript>().StoryEnd();
						}
						else {
							OyaManagerObj.GetComponent<ResultManagerScript>().StoryEnd();
						}

						// A short delay before destroying; EndFlg, set above, blocks OnTap and
						// TypeEffectEnd in the meantime.
						Destroy(gameObject, 0.05f);
					}
					else {

						if(ViewTutoImageObj != null) {
							Destroy(ViewTutoImageObj);
						}

						SkipObj.SetActive(true);
						TextMesh.enabled = true;
						// A new page restarts at sentence 0 and its first image, with its own
						// image row and BGM.
						ImageNo = 0;
						TouchOnFlg = false;
						SetumeiNo = 0;
						SetImageViewNo(ViewClearNo);
						StartStoryBGM();
						SetTutorialData();
					}
				}
			}
			else {
				//次の文へ

				TouchOnFlg = false;

				SetumeiNo ++;

				// Page 60 has BGM cues: a 1 s fade-out on entering sentence 30, and the opening
				// BGM with a 3 s fade-in on sentence 32.
				if(ViewClearNo == 60) {	
					if(SetumeiNo == 30) {
						SingletonMonoBehaviour<SoundManager>.Instance.BGMFadeOut(1.0f);
					}
					else
					if(SetumeiNo == 32) {
						SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM(EN_BGM_KIND.BGM_OPENING);
						SingletonMonoBehaviour<SoundManager>.Instance.BGMFadeIn(3.0f);
					}
				}

				SetTutorialData();
			}
		}
		else {
			//文章描画の途中　タップされた時の処理

			if(TypeEffectFlg) {
				// A tap during typing finishes the sentence at once and arms the next tap to
				// advance.
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK);

				TouchOnFlg = true;
				TextMesh.text = GTextDataSc.Story_Text[ViewClearNo, SetumeiNo];
				TypeEffectFlg = false;
				if(CheckTutorialTokushu() == false){
					TouchLabelObj.SetActive(true);
				}
			}
		}
	}
		
	//タイプエフェクト終了
	public void TypeEffectEnd()
	{
		// Called by Update when the last character is revealed; the EndFlg guard avoids re-arming
		// taps after the story has ended.
		if(!EndFlg)
		{
			TouchOnFlg = true;
			if(CheckTutorialTokushu() == false){
				TouchLabelObj.SetActive(true);
			}
			TypeEffectFlg = false;
		}
	}

	public void SkipButtonOn()
	{
		// Finishes the typing first so that TachFunc below runs in advance mode.
		if(TypeEffectFlg) {
			TouchOnFlg = true;
			TextMesh.text = GTextDataSc.Story_Text[ViewClearNo, SetumeiNo];
			TypeEffectFlg = false;
			if(CheckTutorialTokushu() == false){
				TouchLabelObj.SetActive(true);
			}
		}

		// Page 3 jumps to 11, the last plain sentence, so TachFunc moves into the interactive part
		// at 12. Other pages jump to 99, which ends only the current page; the next page shows the
		// skip button again.
		if(ViewClearNo == 3) {
			SetumeiNo = 11;
		}
		else {
			SetumeiNo = 99;
		}

		SkipObj.SetActive(false);
		TachFunc();
	}
}
