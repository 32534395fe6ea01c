using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Full-screen black cover. FadeOut clears it and FadeBlack darkens the screen, each over FadeTime
/// seconds, then the callback is called once with 0.
/// </summary>
public class FadeCanvasScript : MonoBehaviour
{
	public Image FadeImage;

	[SerializeField]
	private float FadeTime = 0.5f;

	private bool FadeFlg;

	private float FadeCt;

	private float StartAlpha;

	private float EndAlpha;

	private System.Action<int> FadeCallBack;

	public void FadeOut(System.Action<int> cb)
	{
		StartFade(1f, 0f, cb);
	}

	public void FadeBlack(System.Action<int> cb)
	{
		StartFade(0f, 1f, cb);
	}

	private void StartFade(float from, float to, System.Action<int> cb)
	{
		StartAlpha = from;
		EndAlpha = to;
		FadeCt = 0f;
		FadeCallBack = cb;
		FadeFlg = true;
		SetAlpha(from);
	}

	private void Update()
	{
		if (!FadeFlg)
		{
			return;
		}
		FadeCt += Time.deltaTime;
		float rate = System.Math.Min(FadeCt / FadeTime, 1f);
		SetAlpha(StartAlpha + (EndAlpha - StartAlpha) * rate);
		if (rate >= 1f)
		{
			// Cleared before the call, so a callback may start the next fade.
			FadeFlg = false;
			FadeCallBack(0);
		}
	}

	private void SetAlpha(float a)
	{
		Color c = FadeImage.color;
		c.a = a;
		FadeImage.color = c;
	}
}
