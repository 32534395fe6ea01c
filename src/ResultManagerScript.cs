/*
 * Runs the result screen after a play. Start fades in, shows the score, high score, ranking and
 * ticket count, may open a stage story, and queues up to four startup dialogs as bool flags.
 * ShowDialog shows one pending dialog at a time in a fixed priority. Each dialog's callback clears
 * ButtonLock and calls ShowDialog again, so the chain ends by showing the custom banner. Update
 * polls PlayerDataManagerScript flags to credit tickets after a rewarded video. ButtonLock is the
 * shared gate for every button, and scene changes go through the ChangeGameGamen coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.U2D;
using TMPro;
using DG.Tweening;

//いろいろ
public class ResultManagerScript : MonoBehaviour
{

	/// <summary>
	/// Kept as a field so the coroutine can turn on allowSceneActivation once loading reaches 0.9.
	/// </summary>
	private AsyncOperation Async;   //非同期読み込みの宣言

    public FadeCanvasScript FadeSc;  //フェードスクリプト
    /// <summary>
    /// While true, every button handler returns at once through CheckButton. It is set during the
    /// fade-in, open dialogs and scene changes, and cleared by FadeOutEnd and the dialog callbacks.
    /// </summary>
    private bool ButtonLock;        //ボタンロック

    private PlayerDataManagerScript PDataMSc;
    private AdManager AdMSc;
    public AnimaScrollManager AnimaSMSc;
    public TextMeshProUGUI TicketText;

    public GameObject RankingObj;
    public TextMeshProUGUI RankingText;

    public GameObject NewHiScoreObj;
    public TextMeshProUGUI HiScoreText;
    public TextMeshProUGUI NowScoreText;

    public GameObject PrezentObj;
    public GameObject PrezentAnimeObj;
    public Image RetryImage;

    [SerializeField]
    private GameObject PreMini1ButtonDialog;    //プレハブ格納

    [SerializeField]
    private GameObject PreReviewDialogObj;    //プレハブ格納

    [SerializeField]
    private GameObject PreDougaDialogObj;    //プレハブ格納

    [SerializeField]
    private GameObject PreSpDougaDialogObj;    //プレハブ格納

    [SerializeField]
    private GameObject PreHowToDialog;    //プレハブ格納

    [SerializeField]
    private GameObject PrePointUpParticle;    //プレハブ格納

    [SerializeField]
    private GameObject PreDropItemDialogObj;    //プレハブ格納
    /// <summary>
    /// Set only when a rewarded video starts after sound was muted, so Update restores the player's
    /// mute setting once when the video closes.
    /// </summary>
    bool DougaOn_Flg;
    [HideInInspector]
    public int StageClearStartNo;
    [HideInInspector]
    public int StageClearEndNo;

    [SerializeField]
    GameObject PreStoryObj;

    [SerializeField]
    GameObject DialogCanvasObj;

    [SerializeField]
    GameObject NewItemImageObj;

	public Script_SpriteStudio_Root PAnimeSS_Root;

    public GameObject RetryButtonObj;
    public GameObject AreaNextButtonObj;
    /// <summary>
    /// Pending-dialog flags set in Start and cleared by ShowDialog as it opens each dialog, which
    /// keeps each dialog to a single showing.
    /// </summary>
    bool PresentDialogFlg;
    bool ReviewDialogFlg;

    bool NewAreaDialogFlg;
    bool DropItemDialogFlg;

    [SerializeField]
    GameObject MainUIObj;

    [SerializeField]
    GameObject MainAnimeObj;

    public ItemViewScript ItemVSc;
    public ShopManagerScript ShopMSc;

    [SerializeField]
    private SpriteAtlas AreaAtlas;
    public Image AreaBackImage1;

    

    /// <summary>
    /// Caches the singletons here so Start and Update can use them without looking them up again.
    /// </summary>
    void Awake()
    {
	//ターゲットFPS設定
	Application.targetFrameRate = 30;	//これで適切な処理が行われる
    PDataMSc = PlayerDataManagerScript.Instance;
    AdMSc = AdManager.Instance;
    }

    // Use this for initialization
    void Start()
    {
        ItemVSc.gameObject.SetActive(false);
        ShopMSc.gameObject.SetActive(false);
        // Buttons stay locked until the fade-in finishes and FadeOutEnd unlocks them.
        ButtonLock = true;
        PresentDialogFlg = false;
        ReviewDialogFlg = false;
        NewAreaDialogFlg = false;
        DropItemDialogFlg = false;

        // Shop entries show prices only after Purchaser reports KakinInitOKFlg, so initialisation
        // starts before the shop can be opened.
        Purchaser.Instance.PurchaserInit();

        DrawTicket();

            StageClearStartNo = 0;
            StageClearEndNo = 0;

            FadeSc.gameObject.SetActive(true);
            FadeSc.FadeOut(FadeOutEnd);

        NowScoreText.text = string.Format("{0:#,##0}", PDataMSc.KonkaiPoint);
        HiScoreText.text = string.Format("{0:#,##0}", PDataMSc.GameData.MaxPoint);
        RankingView();

        bool StoryAriFlg = false;
        bool PresentFlg = false;

        // Besides possibly opening a story, this call also raises the saved StageClearNo. Its
        // result decides whether the BGM, interstitial, review request and dialog chain run now or
        // wait for StoryEnd.
        StoryAriFlg = StageClearTextView();

        if (StoryAriFlg == false) SoundManager.Instance.PlayBGM(EN_BGM_KIND.BGM_OPENING);

        //★★★プレゼントチェック
        //３プレイ毎に動画再生可能
        if (PDataMSc.GameData.PlayCt % 3 == 0)
        {
            //動画広告読み込み中の場合はプレゼントOFF
            if (AdMSc.CheckMoviewJyunbi() == true)
            {
                PresentDialogFlg = true;
                PresentFlg = true;
            }
        }
        else
        {
            PrezentObj.SetActive(false);
            PrezentAnimeObj.SetActive(false);
        }
        //表示するものがない場合は、通常広告
        if (PresentFlg == true && StoryAriFlg == false)
        {
            if(PDataMSc.GameData.PlayCt != 0)AdMSc.ShowInterstitial();
        }

        //★★★新エリア解放解放チェック処理(強制エリアNo1のみ、強制リトライ)
        if (PDataMSc.ResultNextAreaFlg == true)
        {
            NewAreaDialogFlg = true;
            AreaNextButtonObj.SetActive(true);
            RetryButtonObj.SetActive(false);
            PDataMSc.ResultNextAreaFlg = false;
        }
        else
        {
            AreaNextButtonObj.SetActive(false);
            RetryButtonObj.SetActive(true);
        }

        //★★★スキンドロップダイアログチェック
        if (PDataMSc.DropSkinData[0] != EN_ITEM_KIND.ITEM_NONE)
        {
            DropItemDialogFlg = true;
        }

        //★★★レビューチェック
        if (PDataMSc.GameData.ReviewCt == 0 && StoryAriFlg == false)
        {
            AdMSc.HideCustomBanner();
            Debug.Log("レビュー依頼");
            ReviewDialogFlg = true;
        }

        // With a story on screen, the dialog chain is held until StoryEnd calls ShowDialog.
        if (StoryAriFlg == true)
        {
            AdMSc.HideCustomBanner();
        }
        else
        {
            ShowDialog();
        }


        // GOOD needs a nonzero high score and either a score equal to it or a cleared area. BAD is
        // below 10% of the high score, e.g. high 5000 and score 400 (400 < 500). With a high score
        // of 0 the first two tests fail for non-negative scores, so NORMAL is chosen.
        if ((PDataMSc.KonkaiPoint == PDataMSc.GameData.MaxPoint || PDataMSc.AreaClearFlg == true) && PDataMSc.GameData.MaxPoint != 0)
        {
                SetKanjyouIcon(EN_KANJYOU_ICON.GOOD);
        }
        else if (PDataMSc.GameData.MaxPoint * 0.1f > PDataMSc.KonkaiPoint)
        {
            SetKanjyouIcon(EN_KANJYOU_ICON.BAD);
        }
        else
        {
            SetKanjyouIcon(EN_KANJYOU_ICON.NORMAL);
        }

        // セーブ
        // お知らせダイアログが出るときはセーブしない（その前のプレゼントダイアログとかのときは保存する）
        if (StoryAriFlg == false || PDataMSc.GameData.ZenkaiSelectAreaNo == 20)
        {
            PDataMSc.SaveData();
        }

        // Equality also holds when the score only ties an earlier high score.
        if (PDataMSc.KonkaiPoint == PDataMSc.GameData.MaxPoint)
        {
            NewHiScoreObj.SetActive(true);
        }
        else
        {
            NewHiScoreObj.SetActive(false);
        }

        PDataMSc.CheckNewBadge(NewItemImageObj);

        // The background uses the thumbnail of the selected area's ExAreaData entry.
        AreaBackImage1.sprite = AreaAtlas.GetSprite(PDataMSc.ExAreaData.param[PDataMSc.SelectArea].AreaThumnail);

        GameManagerScript.Instance.SendRank(PDataMSc.KonkaiPoint);
    }

    // Update is called once per frame
    void Update()
    {
        // Video results arrive as PlayerDataManagerScript flags, so each frame checks DougaClose.
        // Both flags are reset in each branch so a result is handled once.
        if (PDataMSc.DougaClose == true)
        {
            if (DougaOn_Flg == true)
            {
                DougaOn_Flg = false;
                SoundManager.Instance.SoundMute(PlayerDataManagerScript.Instance.GameData.SoundMute);
            }
            // 成功
            if (PDataMSc.DougaOK == true)
            {
                // チケット追加
                if (((PDataMSc.GameData.MovieMitaCt) % 5 == 0) && (PDataMSc.GameData.MovieMitaCt != 0))
                {
                    PDataMSc.ChTicket(2);
                    PDataMSc.GameData.NextBattleKoukokuKind = EN_DOUGAKOUKOKU_KIND.TOKUSHU;
                }
                else
                {
                    PDataMSc.ChTicket(1);
                    PDataMSc.GameData.NextBattleKoukokuKind = EN_DOUGAKOUKOKU_KIND.NORMAL;
                }
                // Re-arms the review request for the next result screen unless the player already
                // answered with -1.
                if(PDataMSc.GameData.MovieMitaCt == 5 && PDataMSc.GameData.ReviewCt != -1)
                {
                    PDataMSc.GameData.ReviewCt = 0;
                }
                PDataMSc.GameData.MovieMitaCt++;
                DrawTicket();
                PDataMSc.SaveData();

                // A particle and a sound mark the ticket gain, then the lock is released and the
                // dialog chain continues.
                Instantiate(PrePointUpParticle, DialogCanvasObj.transform);

                SoundManager.Instance.PlaySE(EN_SE_SYSTEM.SE_CHIRIN);

                PDataMSc.DougaOK = false;
                PDataMSc.DougaClose = false;
                ButtonLock = false;

                ShowDialog();
            }
            // 動画のチケット受け取りより早くダイアログ閉じたよ。
            else
            {
                Debug.LogError("なんか動画広告が変だよ");
                PDataMSc.DougaOK = false;
                PDataMSc.DougaClose = false;
                DougaNGDialog();
            }
        }
        // Ranking data can arrive after Start, so the display is redrawn whenever RankingKousin is
        // raised.
        if (PDataMSc.RankingKousin == true)
        {
            RankingView();
            PDataMSc.RankingKousin = false;
        }
    }

    bool CheckButton()
    {
        return ButtonLock;
    }

    /// <summary>
    /// Carries out what Start held back while a story played: BGM with volume 0.5, the save and the
    /// dialog chain.
    /// </summary>
    public void StoryEnd()
    {
        Debug.Log("StoryEnd()");
        ButtonLock = false;
        // BGM再生##############################################
        SoundManager.Instance.PlayBGM(EN_BGM_KIND.BGM_OPENING);
        SoundManager.Instance.BGMVolumeChange(0.5f);
        PDataMSc.SaveData();
        ShowDialog();
    }

    /// <summary>
    /// Priority order: dropped skins, area unlock, review, video present, completion reward, then
    /// the two power-up notices. Each branch clears its flag and locks buttons, and its dialog
    /// callback calls back here. The banner appears only when nothing is left.
    /// </summary>
    void ShowDialog()
    {
        if (DropItemDialogFlg == true)
        {
            ButtonLock = true;
            GameObject obj = Instantiate(PreDropItemDialogObj, DialogCanvasObj.transform);
            DropItemDialogScript dDsc = obj.GetComponent<DropItemDialogScript>();

            dDsc.SetSkinDialog(PDataMSc.DropSkinData, PDataMSc.NewSkinFlg);
            dDsc.SetButtonCallBack(DropItemDialogCallBack);
            AdMSc.HideCustomBanner();
            DropItemDialogFlg = false;
        }
        else if (NewAreaDialogFlg == true)
        {
            ButtonLock = true;
            GameObject obj = Instantiate(PreMini1ButtonDialog, DialogCanvasObj.transform);
            PopupScript Pdsc = obj.GetComponent<PopupScript>();
            Pdsc.SetButtonCallBack(NewAreaDialogCallBack);
            Pdsc.SetTitle("エリア解放");
            Pdsc.SetSetumei("新しいエリアが\n解放されました。", 34);
            NewAreaDialogFlg = false;
            AdMSc.HideCustomBanner();
        }
        else if (ReviewDialogFlg == true)
        {
            ButtonLock = true;
            GameObject obj = Instantiate(PreReviewDialogObj, DialogCanvasObj.transform);
            PopupScript Pdsc = obj.GetComponent<PopupScript>();
            Pdsc.SetButtonCallBack(ReviewCallBack);
            ReviewDialogFlg = false;
            AdMSc.HideCustomBanner();
        }
        else if (PresentDialogFlg == true)
        {
            ButtonLock = true;
            StartPresentDialogDraw();
            PresentDialogFlg = false;
        }

        else if (PDataMSc.SpAnimaGetFlg == true)
        {
            ButtonLock = true;
            CompDialogDraw();
            PDataMSc.SpAnimaGetFlg = false;
            AdMSc.HideCustomBanner();
        }
        else if (PDataMSc.P3_4DialogFlg == true)
        {
            ButtonLock = true;
            PowerupDialogDraw(0);
            PDataMSc.P3_4DialogFlg = false;
            AdMSc.HideCustomBanner();
        }
        else if (PDataMSc.P4_5DialogFlg == true)
        {
            ButtonLock = true;
            PowerupDialogDraw(1);
            PDataMSc.P4_5DialogFlg = false;
            AdMSc.HideCustomBanner();
        }
        else
        {
            Debug.Log("起動時のダイアログが終わった。カスタムバナーだすよ");
            AdMSc.ShowCustomBanner();
        }
    }


    /////////////////////////////////////
    /// パワーアップダイアログ
    /////////////////////////////////////
    private void PowerupDialogDraw(int kind)
    {
        GameObject obj = Instantiate(PreMini1ButtonDialog, DialogCanvasObj.transform);
        PopupScript Pdsc = obj.GetComponent<PopupScript>();

        Pdsc.SetButtonCallBack(PowerupDialogCallBack);
        Pdsc.SetTitle("パワーアップ上限解放");

        if (kind == 0)
        {
            Pdsc.SetSetumei("少女がレベルアップして\nパワーアップ上限が\n<color=#FF0000> 4 </color>になりました。", 32);
        }
        else
        {
            Pdsc.SetSetumei("少女がレベルアップして\nパワーアップ上限が\n<color=#FF0000> 5 </color>になりました。", 32);
        }
    }

    private void PowerupDialogCallBack(int kind)
    {
        ButtonLock = false;
        ShowDialog();
    }
    /////////////////////////////////////
    /// コンプダイアログ
    /////////////////////////////////////
    private void CompDialogDraw()
    {
        // Shown once per SpAnimaGetFlg, which ShowDialog clears after calling this.
        GameObject obj = Instantiate(PreMini1ButtonDialog, DialogCanvasObj.transform);
        PopupScript Pdsc = obj.GetComponent<PopupScript>();

        Pdsc.SetButtonCallBack(CompDialogCallBack);
        Pdsc.SetTitle("コンプリート報酬");
        Pdsc.SetSetumei("アイテムを全て手に入れました。\n\nコンプリート報酬として\n<color=#FF0000>ホーリィバレット</color>を\nプレゼントします", 32);
    }

    private void CompDialogCallBack(int kind)
    {
        ButtonLock = false;
        ShowDialog();
    }

    /////////////////////////////////////
    /// プレゼントダイアログ
    /////////////////////////////////////

    //プレゼントダイアログ起動
    private void StartPresentDialogDraw()
    {
        AdMSc.HideCustomBanner();
        ButtonLock = true;

        GameObject obj;

        // ct is how far the player is through the current block of five videos; e.g. MovieMitaCt 7
        // gives ct 2, and the text asks for 3 more videos.
        int ct = PDataMSc.GameData.MovieMitaCt % 5;

        if (ct == 0 && PDataMSc.GameData.MovieMitaCt != 0)
        {
            obj = Instantiate(PreSpDougaDialogObj, DialogCanvasObj.transform);
            PopupScript Pdsc = obj.GetComponent<PopupScript>();
            Pdsc.SetButtonCallBack(DougaDialogCallBack);
        }
        else
        {
            string text = "さらに、あと<color=#FF0000> " + (5 - ct) + " </color>回動画を見ると\nもっといいものが貰えるらしい\nですよ。";
            obj = Instantiate(PreDougaDialogObj, DialogCanvasObj.transform);
            PopupScript Pdsc = obj.GetComponent<PopupScript>();

            Pdsc.SetButtonCallBack(DougaDialogCallBack);
            Pdsc.SetSetumei(text, 32);
        }
        // The present button is hidden while the dialog is open and shown again on decline or on
        // the error callback.
        PrezentAnimeObj.SetActive(false);
        PrezentObj.SetActive(false);
    }

    //プレゼントダイアログコールバック
    private void DougaDialogCallBack(int kind)
    {
        SoundManager.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK);
        //広告
        if (kind == 1)
        {
            if (GameManagerScript.Instance.DebugDougaFlg == true)
            {
                PDataMSc.DougaClose = true;
                PDataMSc.DougaOK = true;
            }
            // ネットワーク接続中
            else if (GameManagerScript.Instance.CheckNetwork() == true)
            {
                if (AdMSc.CheckMoviewJyunbi() == true)
                {
                    SoundManager.Instance.SoundMute(true);
                    DougaOn_Flg = true;
                    AdMSc.MovieRewardPlay();
                }
                else
                {
                    DougaNGDialog();
                }
            }
            // ネットワーク未接続
            else
            {
                DougaNGDialog();
            }
        }
        else
        {
            ButtonLock = false;
            PrezentAnimeObj.SetActive(true);
            PrezentObj.SetActive(true);
            ShowDialog();
        }
    }

    //レビューダイアログコールバック
    private void ReviewCallBack(int kind)
    {
        SoundManager.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK);
        ButtonLock = false;
        if (kind == 0)
        {
            string url;

            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                if(GameManagerScript.Instance.Deb_KoukokuFlg)
                {
                url = "itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id=YOUR_DEBUG_IOS_APP_ID&pageNumber=0&sortOrdering=2&mt=8";
                }
                else
                {
                url = "itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id=YOUR_IOS_APP_ID&pageNumber=0&sortOrdering=2&mt=8";
            }
        
                Application.OpenURL(url);
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                if(GameManagerScript.Instance.Deb_KoukokuFlg)
                {
                    Application.OpenURL("market://details?id=YOUR_DEBUG_ANDROID_PACKAGE");
                }
                else
                {
                Application.OpenURL("market://details?id=YOUR_ANDROID_PACKAGE");
                }
            }
            PDataMSc.GameData.ReviewCt = -1;
        }
        // まだ機会は得ている
        else if (kind == 1)
        {
            PDataMSc.GameData.ReviewCt = -1;
        }
        // 次回は 10 回まで
        else
        {
            PDataMSc.GameData.ReviewCt = 10;
        }
        PDataMSc.SaveData();
        ShowDialog();
    }

    //ドロップアイテムダイアログコールバック
    public void DropItemDialogCallBack(int kind)
    {
        ButtonLock = false;
        ShowDialog();
    }

    //ルール解放ダイアログコールバック
    public void NewAreaDialogCallBack(int kind)
    {
        ButtonLock = false;
        ShowDialog();
    }

    //あそびかたコールバック
    public void AsobikataCallBack(bool flg)
    {
        ButtonLock = false;
        AdMSc.ShowCustomBanner();
    }

    public void DrawTicket()
    {
        TicketText.text = string.Format("{0:#,##0}", PDataMSc.GameData.Ticket);
    }

    /// <summary>
    /// A Ranking of 0 is treated as no ranking, so the ranking display is hidden.
    /// </summary>
    private void RankingView()
    {
        if (PDataMSc.GameData.Ranking == 0)
        {
            RankingObj.SetActive(false);
        }
        else
        {
            RankingObj.SetActive(true);
            RankingText.text = string.Format("{0:#,##0}", PDataMSc.GameData.Ranking);
        }
    }


    //未再生のステージをドラやシナリオ表示
    private bool StageClearTextView()
    {
        bool StoryAriFlg = false;
        //チュートリアルは無処理
        if (PDataMSc.SelectArea == 20)
        {
            //クリアしたのはノーマルステージだけ
            if (PDataMSc.GameData.StageClearNo < (PDataMSc.KonkaiClearStageNo+1))
            {
                PDataMSc.GameData.StageClearNo = PDataMSc.KonkaiClearStageNo;
            }
            return false;
        }

        StageClearStartNo = PDataMSc.GameData.StageClearNo+1;
        StageClearEndNo = PDataMSc.KonkaiClearStageNo+1;
        Debug.Log("ストーリーチェック StageClearStartNo = " + StageClearStartNo + ", StageClearEndNo = " + StageClearEndNo);

        // Both ends are capped at 61 for a non-empty range; e.g. saved 58 and cleared 65 give 59
        // to 61.
        if (StageClearEndNo - StageClearStartNo > 0)
        {
            if(StageClearEndNo >= 61)
            {
                StageClearEndNo = 61;
            }
            if(StageClearStartNo >= 61)
            {
                StageClearStartNo = 61;
            }
        }

        if (StageClearEndNo > StageClearStartNo)
        {
            Debug.Log("ストーリー表示 StageClearNo = " + StageClearStartNo+", EndNo = " + StageClearEndNo);
            GameObject obj = Instantiate(PreStoryObj, DialogCanvasObj.transform);
            StageStartStoryScript Pdsc = obj.GetComponent<StageStartStoryScript>();

            Pdsc.SetStoryData(StageClearStartNo, StageClearEndNo , this.gameObject ,false);
            AdMSc.HideCustomBanner();
            StoryAriFlg = true;
        }
        
        if (PDataMSc.GameData.StageClearNo < StageClearEndNo)
        {
            PDataMSc.GameData.StageClearNo = PDataMSc.KonkaiClearStageNo;
        }

        return StoryAriFlg;
    }

    /// <summary>
    /// Looks up the animation index by name and then plays that index.
    /// </summary>
    private void SetKanjyouIcon(EN_KANJYOU_ICON kind)
    {
        int no;
        if(kind == EN_KANJYOU_ICON.GOOD)
        {
            no = PAnimeSS_Root.IndexGetAnimation("anime_Good");
        }
        else if(kind == EN_KANJYOU_ICON.BAD)
        {
            no = PAnimeSS_Root.IndexGetAnimation("anime_Bad");
        }
        else
        {
            no = PAnimeSS_Root.IndexGetAnimation("anime_Normal"); 
        }

        PAnimeSS_Root.AnimationPlay(no,0,-1);
    }

    /// <summary>
    /// Restores the main view hidden by ItemButtonOn; only tuto 2 resumes the dialog chain.
    /// </summary>
    public void ItemViewBackButtonOn(int tuto)
    {
        AreaBackImage1.gameObject.SetActive(true);
        MainUIObj.SetActive(true);
        MainAnimeObj.SetActive(true);
        ItemVSc.gameObject.SetActive(false);
        AnimaSMSc.ReDrawAnimaScroll();

        

        if (tuto == 2) ShowDialog();
    }

    /// <summary>
    /// Resumes the chain, which shows the banner again when no dialog is pending.
    /// </summary>
    public void ShopBackButtonOn()
    {
        AreaBackImage1.gameObject.SetActive(true);
        MainUIObj.SetActive(true);
        MainAnimeObj.SetActive(true);
        ShopMSc.gameObject.SetActive(false);
        AnimaSMSc.ReDrawAnimaScroll();

        ShowDialog();
    }

    //ネット状態NGのダイアログ

    void DougaNGDialog()
    {
        ButtonLock = true;
        Debug.Log("動画NGダイアログ表示");
        AdMSc.HideCustomBanner();
        GameObject obj = Instantiate(PreMini1ButtonDialog, DialogCanvasObj.transform);
        PopupScript Pdsc = obj.GetComponent<PopupScript>();
        Pdsc.SetButtonCallBack(DougaNGDialogCallBack);
        Pdsc.SetTitle("通信異常");
        Pdsc.SetSetumei("通信に異常がありました。\n通信状態を確認して下さい。", 32);
    }

    //NGダイアログのコールバック

    void DougaNGDialogCallBack(int kind)
    {
        SoundManager.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK);
        PrezentAnimeObj.SetActive(true);
        PrezentObj.SetActive(true);
        ButtonLock = false;
        ShowDialog();
    }

    //ボタンイベント////////////////////////////////////////////////////////////////////////////
    public void AreaButtonOn()
    {
        if (CheckButton() == true)
        {
            return;
        }
        SoundManager.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK);
        ButtonLock = true;
        PDataMSc.GameData.SelectAnima = AnimaSMSc.GetSelectAnima();
        PDataMSc.SaveData();
        Debug.Log("エリアボタン");
        StartCoroutine(ChangeGameGamen("AreaSelectScene"));
    }

    /// <summary>
    /// The shop overlay replaces the main UI without locking the buttons; ShopBackButtonOn restores
    /// the main view.
    /// </summary>
    public void ShopButtonOn()
    {
        if (CheckButton() == true)
        {
            return;
        }
        SoundManager.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK);
        AdMSc.HideCustomBanner();
        AreaBackImage1.gameObject.SetActive(false);
        MainUIObj.SetActive(false);
        MainAnimeObj.SetActive(false);
        ShopMSc.gameObject.SetActive(true);
        ShopMSc.ReDrawBuyObj();
    }

    public void ItemButtonOn()
    {
        if (CheckButton() == true)
        {
            return;
        }

        SoundManager.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK);
        AdMSc.HideCustomBanner();
        PDataMSc.ClearNewBade(NewItemImageObj);
        AreaBackImage1.gameObject.SetActive(false);
        MainUIObj.SetActive(false);
        MainAnimeObj.SetActive(false);
        ItemVSc.gameObject.SetActive(true);
        // The recommended tab opens unless NotOsusumeFlg is true.
        if (PDataMSc.GameData.NotOsusumeFlg != true)
        {
            ItemVSc.ChangeTab(EN_ITEM_TAB.OSUSUME);
        }
        else
        {
            ItemVSc.ChangeTab(EN_ITEM_TAB.S5);
        }
    }

    /// <summary>
    /// Lets the player reopen the video present offer after declining it.
    /// </summary>
    public void PrezentButtonOn()
    {
        if (CheckButton() == true)
        {
            return;
        }
        SoundManager.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK);
        StartPresentDialogDraw();
    }

    public void AsobikataButtonOn()
    {
        if (CheckButton() == true)
        {
            return;
        }
        ButtonLock = true;
        SoundManager.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK);
        AdMSc.HideCustomBanner();
        GameObject obj = Instantiate(PreHowToDialog, DialogCanvasObj.transform);
        AsobikataScript Wsc = obj.GetComponent<AsobikataScript>();
        Wsc.SetCallBackFunc(AsobikataCallBack);
    }

    public void SpecialButtonOn()
    {
        if (CheckButton() == true)
        {
            return;
        }

        SoundManager.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK);
        // Opens the developer's store page on iOS or Android; on other platforms the tap only
        // plays the sound.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Application.OpenURL("https://itunes.apple.com/jp/developer/sample-studio/idYOUR_DEVELOPER_ID");
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            Application.OpenURL("https://play.google.com/store/apps/developer?id=Sample Studio&hl=ja");
        }
    }

    public void RetryButtonOn()
    {
        if (CheckButton() == true)
        {
            return;
        }
        SoundManager.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK);
        
        ButtonLock = true;
        PDataMSc.GameData.SelectAnima = AnimaSMSc.GetSelectAnima();
        PDataMSc.SaveData();
        StartCoroutine(ChangeGameGamen("MainScene"));
    }

    public void NewAreaButtonOn()
    {
        if (CheckButton() == true)
        {
            return;
        }

        SoundManager.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK);
        ButtonLock = true;
        PDataMSc.GameData.SelectAnima = AnimaSMSc.GetSelectAnima();
        PDataMSc.SaveData();
        StartCoroutine(ChangeGameGamen("AreaSelectScene"));
    }

    /// <summary>
    /// This is the first unlock after Start locked the buttons; the fade object is then hidden.
    /// </summary>
    private  void FadeOutEnd(int ti)
    {
        ButtonLock = false;
        FadeSc.gameObject.SetActive(false);
    }

    /// <summary>
    /// Scene changes start the fade to black and then load without waiting for it, since
    /// FadeBlackCallBack is empty. Unity holds progress at 0.9 while activation is off, so the loop
    /// waits for that value before allowing the switch.
    /// </summary>
    IEnumerator ChangeGameGamen(string scene_name)
    {
        AdMSc.HideCustomBanner();
        Debug.Log("カスタムバナー消したよ");
        FadeSc.gameObject.SetActive(true);
        FadeSc.FadeBlack(FadeBlackCallBack);
        // The first collection and the wait for finalizers release finalizable objects, and the
        // second collection frees what they released.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        System.GC.WaitForPendingFinalizers();
        System.GC.Collect();

        Async = SceneManager.LoadSceneAsync(scene_name);           //非同期読み込み開始
        Async.allowSceneActivation = false;        //読み込み完了後にシーンに変更しない

  
        while (Async.progress < 0.899f)
        {    //プログレスが0.9の状態が読み込み完了
            // A zero-second wait yields about once per frame while the scene loads.
            yield return new WaitForSeconds(0.0f);
        }

        Async.allowSceneActivation = true;         //遷移許可
    }

    void FadeBlackCallBack(int fout)
    {

    }
}
