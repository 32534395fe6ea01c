/*
 * Shows a paged how-to-play dialog. Start resets PageNo to 0 and draws that page, and the back and
 * next handlers step PageNo by one and redraw. DrawAsobikata uses that same index into the
 * GTextDataScript singleton's TutoSpriteName and TutoSetumeiString lists to pick the atlas sprite
 * and the explanation text. Closing plays a sound, passes false to the callback given through
 * SetCallBackFunc and destroys the dialog, so that callback has to be set before close is pressed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;
using TMPro;

public class AsobikataScript : MonoBehaviour
{
	public GameObject BackButtonObj;
	public GameObject NextButtonObj;
	public TextMeshProUGUI SetumeiLabel;
	public SpriteAtlas TutoSpAtlas;
	public Image ImageView;

	// 閉じるボタン押下時のコールバック
   	private System.Action<bool> CloseButtonCallBack;

    private int PageNo;

    void Start ()
    {
        PageNo = 0;
        DrawAsobikata();
    }

    public void SetCallBackFunc(System.Action<bool> callBack)
    {
        CloseButtonCallBack = callBack;
    }

    private void DrawAsobikata()
    {
        // Page 0 hides the back button and page 10 hides the next button, so the two buttons only
        // step PageNo within 0 to 10.
        if (PageNo == 0){
            BackButtonObj.SetActive(false);
            NextButtonObj.SetActive(true);
        }else if (PageNo == 10){
            BackButtonObj.SetActive(true);
            NextButtonObj.SetActive(false);
        }else{
            BackButtonObj.SetActive(true);
            NextButtonObj.SetActive(true);
        }
        ImageView.sprite = TutoSpAtlas.GetSprite(SingletonMonoBehaviour<GTextDataScript>.Instance.TutoSpriteName[PageNo]);
        SetumeiLabel.text = SingletonMonoBehaviour<GTextDataScript>.Instance.TutoSetumeiString[PageNo];
    }

    public void ModoruButtonOn() {
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK);
        PageNo--;
        DrawAsobikata();
    }
    public void NextButtonOn() {
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK);
        PageNo++;
        DrawAsobikata();
    }

    public void CloseButtonOn () {
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK);
        CloseButtonCallBack(false);
        Destroy(this.gameObject);
	}

}
