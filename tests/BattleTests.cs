/*
 * Checks the battle scene's opening: story 0 typing its lines with alpha tags, taps and the skip
 * button leading to the tutorial pictures, and the background then scrolling down from 5 to -5. It
 * also checks that a finished tutorial removes the story. Y reads the Background's world y, and
 * Picture reads the StoryImage sprite name.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BattleTests : SceneTest
{
	static float Y { get { return Find("Background").transform.position.y; } }
	static string Picture { get { return Find("StoryImage").GetComponent<Image>().sprite.name; } }

	[Fact]
	public void Story0TypesSkipsToItsPicturesThenTheBackgroundScrollsToMinus5()
	{
		Start("MainScene");
		Do("wait 0.1");
		// Characters not yet typed are present but hidden with "<alpha=#00>".
		Assert.Contains("<alpha=#00>", Text("StoryText"));
		Do("tap TapArea");
		Assert.Equal("プロローグ", Text("StoryText"));
		Do("tap TapArea", "wait 0.1");
		// While a line types, its shown part follows "<alpha=#FF>" and the rest stays hidden.
		Assert.StartsWith("<alpha=#FF>少女<alpha=#00>", Text("StoryText"));
		Do("tap SkipButton");
		Assert.Null(Find("SkipButton"));
		Assert.Equal("tuto_00", Picture);
		Assert.Contains("[sound] BGM_STORY", Out.ToString());
		Do("tap TapArea", "tap TapArea", "wait 1");
		Assert.Equal("tuto_02", Picture);
		Assert.Equal(5f, Y);
		Do("tap TapArea", "wait 1");
		Assert.Null(Find("StageStartStory"));
		// After the story ends the background moves down about 1 per second, and it then stops at
		// -5.
		Assert.InRange(Y, 3.9f, 4.1f);
		Do("wait 10");
		Assert.Equal(-5f, Y);
		Do("wait 1");
		Assert.Equal(-5f, Y);
	}

	// Story 0 follows TutorialSt alone, not the cleared stages.
	[Theory]
	[InlineData(1, 0)]
	[InlineData(0, 5)]
	public void WithTheTutorialDoneThereIsNoStoryAndTheBackgroundMovesAtOnce(int tuto, int clear)
	{
		Start("TitleScene");
		// The set commands change the saved tutorial and stage values before the battle scene
		// loads.
		Do("set PlayerDataManager PlayerDataManagerScript.GameData.TutorialSt " + tuto, "set PlayerDataManager PlayerDataManagerScript.GameData.StageClearNo " + clear, "scene MainScene", "wait 1");
		Assert.Equal(tuto == 0, Find("StageStartStory") != null);
		Assert.Equal(tuto == 0, Out.ToString().Contains("BGM_STORY"));
		// Precision 0 compares rounded values, so only the 5 or 4 position matters.
		Assert.Equal(tuto == 0 ? 5 : 4, Y, 0);
	}

	// A line typed out by itself waits for a tap; the tap on the last line opens the pictures.
	[Fact]
	public void TappingThroughEveryLineLeadsToThePictures()
	{
		Start("MainScene");
		Do("wait 1");
		Assert.Equal("<alpha=#FF>プロローグ", Text("StoryText"));
		Assert.NotNull(Find("TouchLabel"));
		Do("wait 1");
		// A line fully typed by itself stays as it is until tapped.
		Assert.Equal("<alpha=#FF>プロローグ", Text("StoryText"));
		Do("tap TapArea", "tap TapArea", "tap TapArea", "tap TapArea");
		Assert.Equal("「まだ上があるみたいだね」", Text("StoryText"));
		Assert.Null(Find("StoryImage"));
		Do("tap TapArea");
		Assert.Equal("tuto_00", Picture);
		Assert.Equal(5f, Y);
	}
}
