/*
 * One row of the story list: it shows StoryTitle[StoryNo] and, when pressed, reports StoryNo to
 * the callback given by SetStoryBar.
 */
using UnityEngine;

public class StorySelectBarScript : MonoBehaviour
{
	public TMPro.TextMeshProUGUI StoryText;
	private int StoryNo;
	private System.Action<int> ParentCallBack;

	private bool TouchFlg;
	private float TouchCt;
	
	
	void Start ()
	{
		TouchFlg = false;
		TouchCt = 0.0f;
	}

	void Update ()
	{
		if(TouchFlg){
			TouchCt -= Time.deltaTime;
			if(TouchCt <= 0.0f){
				TouchFlg = false;
			}
		}
	}

	public void SetStoryBar(int sno, System.Action<int> callBack)
	{
		StoryNo = sno;
		ParentCallBack = callBack;
		StoryText.text = SingletonMonoBehaviour<GTextDataScript>.Instance.StoryTitle[StoryNo];
	}

	public void Button0()
	{
		if(TouchFlg){
			return;
		}
		// Presses within 0.5 s of an accepted press are ignored; Update counts the lock down using
		// scaled time.
		TouchFlg = true;
		TouchCt = 0.5f;

		
		if(ParentCallBack != null){
			ParentCallBack(StoryNo);
		}
	}


}
