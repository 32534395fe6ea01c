// Stand-in for the SpriteStudio player (Script_SpriteStudio_Root): holds the animation names the scene
// gives it; AnimationPlay keeps what plays and prints `[anime] NAME`. Nothing is drawn.
using System;
using UnityEngine;

public class Script_SpriteStudio_Root : MonoBehaviour
{
	public string[] AnimationNames = new string[0];

	public string Playing;

	public int IndexGetAnimation(string name)
	{
		return AnimationNames == null ? -1 : Array.IndexOf(AnimationNames, name);
	}

	// times: 0 = loop forever; frame: -1 = from the start. False for an unknown index.
	public bool AnimationPlay(int index, int times, int frame)
	{
		if (AnimationNames == null || index < 0 || index >= AnimationNames.Length) return false;
		Playing = AnimationNames[index];
		Engine.Say("[anime] " + Playing);
		return true;
	}
}
