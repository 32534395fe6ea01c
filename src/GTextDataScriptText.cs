/// <summary>
/// The text tables of GTextDataScript, filled when the object is created. The lines are short
/// placeholders: the story itself is not in this code.
/// </summary>
public partial class GTextDataScript
{
	public GTextDataScript()
	{
		// Stories 0 to 60, each up to 100 lines; a story ends at its first empty line.
		Story_Text = new string[61, 100];
		StoryTitle = new string[61];
		for (int s = 0; s < 61; s++)
		{
			StoryTitle[s] = (s == 0) ? "プロローグ" : "第" + s + "話";
			Story_Text[s, 0] = StoryTitle[s];
			Story_Text[s, 1] = "少女とニャーバルは塔を駆け上がる。";
			Story_Text[s, 2] = "「まだ上があるみたいだね」";
		}

		// Story 3: lines 0-11 are read on, lines 12-23 guide the player through the item screen
		// (the taps of StageStartStoryScript.TouchKind).
		for (int l = 0; l < 12; l++)
		{
			Story_Text[3, l] = "塔の三階。（" + (l + 1) + "/12）";
		}
		Story_Text[3, 12] = "ここでアイテムの使い方を教えるね。";
		Story_Text[3, 13] = "アイテムボタンを押してね。";
		Story_Text[3, 14] = "1番目のタブを押してね。";
		Story_Text[3, 15] = "これがチカラの欠片。欠片をタップしてね。";
		Story_Text[3, 16] = "欠片を11個プレゼント！もう一度タップしてね。";
		Story_Text[3, 17] = "欠片1個で強化できるよ。強化ボタンを押してね。";
		Story_Text[3, 18] = "アイテムが強くなったよ。";
		Story_Text[3, 19] = "欠片10個で新しいアイテムも買えるよ。";
		Story_Text[3, 20] = "購入ボタンを押してね。";
		Story_Text[3, 21] = "新しいアイテムを手に入れたよ。";
		Story_Text[3, 22] = "アイテムは次の戦いから効くよ。";
		Story_Text[3, 23] = "戻るボタンを押して戻ってね。";

		// Story 60: the boss music fades out at line 30 and the opening comes in at line 32.
		for (int l = 0; l < 30; l++)
		{
			Story_Text[60, l] = "最後の戦い。（" + (l + 1) + "/30）";
		}
		Story_Text[60, 30] = "静けさが戻った。";
		Story_Text[60, 31] = "……";
		Story_Text[60, 32] = "塔の上に朝日が昇る。";
		Story_Text[60, 33] = "おわり";

		// How-to pages 0 to 10: text and sprite name of each.
		TutoSetumeiString = new string[]
		{
			"画面をタッチして少女を動かそう。",
			"ニャーバルが敵を攻撃するよ。",
			"敵を倒すとポイントが入るよ。",
			"アイテムで強くなれるよ。",
			"チカラの欠片でアイテムを強化しよう。",
			"エリアをクリアすると次のエリアが開くよ。",
			"ステージをクリアするとストーリーが進むよ。",
			"少女のレベルでパワーアップ上限が上がるよ。",
			"動画を見ると欠片がもらえるよ。",
			"ランキングで腕を競おう。",
			"さあ、塔を駆け上がろう！"
		};
		TutoSpriteName = new string[11];
		for (int i = 0; i < TutoSpriteName.Length; i++)
		{
			TutoSpriteName[i] = string.Format("tuto_{0:00}", i);
		}

		// Story 0 is followed by how-to pages 0, 1 and 2; each row ends in -1.
		TutoStoryStageNo = new int[] { 0 };
		TutoStoryNo = new int[,] { { 0, 1, 2, -1 } };
	}
}
