using UnityEngine;
using TMPro;

/// <summary>
/// Story replay from the story list: one line a tap up to the story's first empty line; at the
/// end, or on skip, the list comes back and this closes.
/// </summary>
public class YomikaesiStoryScript : MonoBehaviour
{
	public TextMeshProUGUI TextMesh;

	private int StoryNo;

	private int LineNo;

	private GameObject ListObj;

	public void SetStoryData(int sno, GameObject list)
	{
		StoryNo = sno;
		ListObj = list;
		LineNo = 0;
		TextMesh.text = SingletonMonoBehaviour<GTextDataScript>.Instance.Story_Text[StoryNo, LineNo];
	}

	public void OnTap()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK, false);
		string[,] story = SingletonMonoBehaviour<GTextDataScript>.Instance.Story_Text;
		LineNo++;
		if (LineNo >= story.GetLength(1) || string.IsNullOrEmpty(story[StoryNo, LineNo]))
		{
			StoryEnd();
		}
		else
		{
			TextMesh.text = story[StoryNo, LineNo];
		}
	}

	public void SkipButtonOn()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK, false);
		StoryEnd();
	}

	private void StoryEnd()
	{
		ListObj.SetActive(true);
		Destroy(gameObject);
	}
}
