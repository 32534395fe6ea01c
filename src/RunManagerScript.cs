using UnityEngine;

/// <summary>
/// Run scene manager (tagged RunManagerTag). Opens the opening story (story 0, shown while the
/// tutorial is not done) and starts the run when it ends or when there is none. The battle itself
/// is not in this code.
/// </summary>
public class RunManagerScript : MonoBehaviour
{
	[SerializeField]
	private GameObject PreStoryObj;

	[SerializeField]
	private GameObject DialogCanvasObj;

	private bool RunFlg;

	private void Start()
	{
		RunFlg = false;
		GameObject storyObj = Instantiate(PreStoryObj, DialogCanvasObj.transform);
		// Battle mode: the story calls StoryEnd here when it finishes.
		if (!storyObj.GetComponent<StageStartStoryScript>().SetStoryData(0, 1, gameObject))
		{
			Destroy(storyObj);
			RunStart();
		}
	}

	public void StoryEnd()
	{
		RunStart();
	}

	private void RunStart()
	{
		Debug.Log("ラン開始");
		RunFlg = true;
	}

	// The background scrolls once the run has started.
	public bool ReqHaikeiMove()
	{
		return RunFlg;
	}
}
