/*
 * Shows a dialog of dropped items. SetSkinDialog fills one slot per entry, taking the icon name
 * and description from PlayerDataManagerScript's ExItemData by item kind. It hides slots whose
 * kind is ITEM_NONE and then lays out the slots by how many were shown. CloseButtonOn plays a
 * sound, reports 0 to the callback from SetButtonCallBack if one was set, and destroys the dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;
using TMPro;

public class DropItemDialogScript : MonoBehaviour
{
	[SerializeField]
	private SpriteAtlas ItemIconAtlas;

	[SerializeField]
	private GameObject[] ItemObj;

	[SerializeField]
	private Image[] IconImage;

	[SerializeField]
	private GameObject[] NewObj;

	[SerializeField]
	private TextMeshProUGUI[] SetumeiText;

	// コールバック
	private System.Action<int> ParentCallBack;

	/// <summary>
	/// Entry i of vskins and new_flg drives slot i of every serialized array, so each of those
	/// arrays needs at least vskins.Length elements.
	/// </summary>
	public void SetSkinDialog(EN_ITEM_KIND[] vskins, bool[] new_flg)
	{
		int count = 0;
		for (int i=0; i<vskins.Length; i++){
        	if (vskins[i]!=EN_ITEM_KIND.ITEM_NONE){
	            // The item kind is cast to an int and used as the index into ExItemData.param, for
	            // both the icon name and the description.
	            IconImage[i].sprite = ItemIconAtlas.GetSprite(SingletonMonoBehaviour<PlayerDataManagerScript>.Instance.ExItemData.param[(int)vskins[i]].IconName);
            	SetumeiText[i].text = SingletonMonoBehaviour<PlayerDataManagerScript>.Instance.ExItemData.param[(int)vskins[i]].Setumei;
            	NewObj[i].SetActive(new_flg[i]);
            	ItemObj[i].SetActive(true);
            	count++;
        	}else{
        		ItemObj[i].SetActive(false);
        	}
		}
        // The layout moves slots 0 to count-1 by index, not by which slots were filled. For
        // example, 3 items sit at x -140, 0 and 140 on y 30; 4 items form a 2x2 grid at x -75 and
        // 75 on rows y 150 and -80; 5 items put three on the top row and two below.
        if (count==2){
        	ItemObj[0].transform.localPosition = new Vector3(-75f,30f,0f);
        	ItemObj[1].transform.localPosition = new Vector3(75f,30f,0f);
        }else if (count==3){
        	ItemObj[0].transform.localPosition = new Vector3(-140f,30f,0f);
        	ItemObj[1].transform.localPosition = new Vector3(0f,30f,0f);
        	ItemObj[2].transform.localPosition = new Vector3(140f,30f,0f);
        }else if (count==4){
        	ItemObj[0].transform.localPosition = new Vector3(-75f,150f,0f);
        	ItemObj[1].transform.localPosition = new Vector3(75f,150f,0f);
        	ItemObj[2].transform.localPosition = new Vector3(-75f,-80f,0f);
        	ItemObj[3].transform.localPosition = new Vector3(75f,-80f,0f);
        }else if (count==5){
        	ItemObj[0].transform.localPosition = new Vector3(-140f,150f,0f);
        	ItemObj[1].transform.localPosition = new Vector3(0f,150f,0f);
        	ItemObj[2].transform.localPosition = new Vector3(140f,150f,0f);
        	ItemObj[3].transform.localPosition = new Vector3(-75f,-80f,0f);
        	ItemObj[4].transform.localPosition = new Vector3(75f,-80f,0f);
        }else{
        	ItemObj[0].transform.localPosition = new Vector3(0f,30f,0f);
        }

	}
	
   	public void SetButtonCallBack(System.Action<int> callBack)
   	{
       	ParentCallBack = callBack;
   	}

	public void CloseButtonOn () {
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK);
        if (ParentCallBack!=null){
            ParentCallBack(0);
        }
        Destroy(this.gameObject);
	}
}
