/*
 * Builds the story list from saved progress, opens the chosen story over the dialog canvas while
 * hiding this list, and on close replaces itself with one of two settings dialog prefabs.
 */
using UnityEngine;

public class StorySelectScript : MonoBehaviour
{
	public GameObject PreStoryBar;
	public GameObject SViewObj;

	private PlayerDataManagerScript PDataMSc;

	public GameObject PreSettingDialog;
	public GameObject PreSettingDialog2Obj;
	GameObject DialogCanvasObj;

	public GameObject PreStoryObj;
	public GameObject NonStoryTextObj;

	void Start ()
	{		
		DialogCanvasObj = GameObject.Find("DialogCanvas");
		
		PDataMSc = SingletonMonoBehaviour<PlayerDataManagerScript>.Instance;
		int clear_no = PDataMSc.GameData.StageClearNo;

		// StageClearNo 0 shows the no-story text and creates no bars. Otherwise stories 0 to
		// StageClearNo are listed, capped at 61 bars: StageClearNo 5 gives 6 bars, and 70 gives 61
		// bars (stories 0 to 60).
		if(clear_no == 0) {
			NonStoryTextObj.SetActive(true);
		}
		else{
			clear_no++;
			NonStoryTextObj.SetActive(false);
		}

		if(clear_no > 61){
			clear_no = 61;
		}
		
		for(int i=0; i<clear_no; i++) {
			GameObject s_gameObject = Instantiate (PreStoryBar, SViewObj.transform);
			s_gameObject.GetComponent<StorySelectBarScript>().SetStoryBar(i, BarButtonOn);
		}
	}

	public void BarButtonOn(int sno)
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK);

		GameObject	so = Instantiate(PreStoryObj, DialogCanvasObj.transform);
		so.GetComponent<YomikaesiStoryScript>().SetStoryData(sno, gameObject);
		// The list is deactivated rather than destroyed, and its object is handed to the story
		// view.
		gameObject.SetActive(false);
	}


	public void CloseButton()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK);
		// Uses PreSettingDialog when the GameManagerScript flag is false and PreSettingDialog2Obj
		// otherwise.
		if(!SingletonMonoBehaviour<GameManagerScript>.Instance.RakutenErrFlg) {
			Instantiate(PreSettingDialog, DialogCanvasObj.transform);
		}
		else {
			Instantiate(PreSettingDialog2Obj, DialogCanvasObj.transform);
		}
		Destroy(gameObject);
	}
}
