/*
 * Same settings dialog behaviour as SettingDialogScript, without the badge counter or the extra
 * sound-only button: Start reapplies the saved mute setting, the sound button toggles and saves
 * it, and the other buttons close the dialog, replace it with another dialog under the shared
 * canvas, or open external pages.
 */
using DG.Tweening;
using UnityEngine;

public class SettingDialogScript2 : MonoBehaviour {
	public TMPro.TextMeshProUGUI SoundLabel;
	public GameObject PreKaisouDialogObj;

	private TitleManagerScript	TMSc;
	GameObject	DialogCanvasObj;

	void Start ()
	{
		TMSc = GameObject.Find("TitleManager").GetComponent<TitleManagerScript>();

		SetSoundData(SingletonMonoBehaviour<PlayerDataManagerScript>.Instance.GameData.SoundMute);
		DialogCanvasObj = GameObject.Find("DialogCanvas");
	}

	public void CloseDialog()
	{
		// Unlocks the title manager's buttons before this dialog is destroyed; TMSc is set in
		// Start, so this must not run earlier.
		TMSc.ButtonLock = false;
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK);
		Destroy(gameObject);
	}

	public void KaisouButtonOn()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK);
		
		Instantiate(PreKaisouDialogObj, DialogCanvasObj.transform);
		Destroy(gameObject);
	}
	
	public void SoundButtonOn()
	{
		if(SingletonMonoBehaviour<SoundManager>.Instance.volume.Mute) {
			SetSoundData(false, true);
		}
		else {
			SetSoundData(true, true);
		}
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK);
	}
	
	/// <summary>
	/// mflg true mutes and shows the label for turning sound back on. saveflg writes the value into
	/// the player data and saves; Start leaves it false because it only reapplies the loaded value.
	/// </summary>
	private void SetSoundData(bool mflg, bool saveflg = false)
	{
		SingletonMonoBehaviour<SoundManager>.Instance.SoundMute(mflg);
		
		if(mflg) {
			SoundLabel.text = "音を出す";
		}
		else {
			SoundLabel.text = "音を消す";
		}
		
		if(saveflg) {
			SingletonMonoBehaviour<PlayerDataManagerScript>.Instance.GameData.SoundMute = mflg;
			SingletonMonoBehaviour<PlayerDataManagerScript>.Instance.SaveData();
		}
	}

	public void TwitterButtonOn()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK);

		Application.OpenURL("https://twitter.com/example_dev");
	}

	public void HttpJumpButtonOn()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK);
		Application.OpenURL ("http://studio.example/privacy_policy.html");
	}
}
