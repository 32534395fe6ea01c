/*
 * Shows one tutorial illustration: index no picks both the sprite name in TutoSpriteName, looked
 * up in the atlas, and the caption in TutoSetumeiString, so both arrays must line up.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoryTutoImageScript : MonoBehaviour
{
	[SerializeField] private TMPro.TextMeshProUGUI SetumeiLabel;
	[SerializeField] private UnityEngine.U2D.SpriteAtlas TutoSpAtlas;
	[SerializeField] private Image ImageView;
	
	public void SetTutoImage(int no)
	{
		GTextDataScript GTextDataSc = SingletonMonoBehaviour<GTextDataScript>.Instance;

		ImageView.sprite = TutoSpAtlas.GetSprite(GTextDataSc.TutoSpriteName[no]);

		SetumeiLabel.text = GTextDataSc.TutoSetumeiString[no];
	}
}
