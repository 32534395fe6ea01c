/*
 * Keeps story and tutorial text tables on a component that survives scene loads; Awake destroys
 * the GameObject of any copy that is not Instance.
 */
using UnityEngine;

public partial class GTextDataScript : SingletonMonoBehaviour <GTextDataScript>
{

    [HideInInspector]    //非表示
    public string[,] Story_Text;
    [HideInInspector]
    public string[] StoryTitle;
    [HideInInspector]
    public int[]     TutoStoryStageNo;
    [HideInInspector]
    public int[,]    TutoStoryNo;
    [HideInInspector]
    public string[]  TutoSetumeiString;
    [HideInInspector]
    public string[]  TutoSpriteName;
    void Awake()
    {
        if (this != Instance)
        {
            Destroy(this.gameObject);
            // Returning here keeps the discarded copy from being marked persistent.
            return;
        }

        DontDestroyOnLoad(this);
    }
}
