using System.IO;
using UnityEngine;
using Xunit;

public class TitleTests : SceneTest
{
	[Fact]
	public void ShowPrintsTheTitleAndTheSettingButtonOpensTheSettingDialog()
	{
		Start("TitleScene");
		Do("show");
		Assert.Contains("== TitleScene", Out.ToString());
		Assert.Contains("[SettingButton]", Out.ToString());
		Do("tap SettingButton", "show");
		Assert.Contains("[SoundButton] \"音を消す\"", Out.ToString());
		Assert.True(GameObject.Find("TitleManager").GetComponent<TitleManagerScript>().ButtonLock);
	}
}
