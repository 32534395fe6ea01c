/*
 * Settings dialog behaviour: Start applies the saved mute setting to the sound manager, the sound
 * button toggles and saves it, and the other buttons close the dialog, swap it for another dialog
 * under the shared dialog canvas, or open external pages in the system browser. Start finds the
 * title manager and the dialog canvas by name, so those objects must exist and Start must have run
 * before any button handler uses them. The badge counter is redrawn on every frame.
 */
using DG.Tweening;
using UnityEngine;

public class SettingDialogScript : MonoBehaviour {
	public TMPro.TextMeshProUGUI SoundLabel;
	public GameObject PreKaisouDialogObj;

	public TMPro.TextMeshProUGUI BadgeLabel;
	public GameObject BadeObj;
	private int		BadgeNum;


	private TitleManagerScript	TMSc;
	GameObject	DialogCanvasObj;
	
	void Start ()
	{
		// -99 cannot match any count, so the first BadgeDraw call enters the redraw branch.
		BadgeNum = -99;

		SetSoundData(SingletonMonoBehaviour<PlayerDataManagerScript>.Instance.GameData.SoundMute);

		TMSc = GameObject.Find("TitleManager").GetComponent<TitleManagerScript>();
		DialogCanvasObj = GameObject.Find("DialogCanvas");

		BadgeDraw();
	}
	
	void Update()
	{
		BadgeDraw();
	}

	/// <summary>
	/// Counts above 9 are shown as 9, so the badge stays one digit; zero or less hides both the
	/// label and the badge object. Nothing happens when no badge object is assigned.
	/// </summary>
	void BadgeDraw()
	{
		if(BadeObj != null) {
			int num = 0;

			if(num != BadgeNum) {
				if(num > 0) {
					if(num > 9) {
						num = 9;
					}
					BadgeLabel.text = num.ToString();
					BadgeLabel.enabled = true;
					BadeObj.SetActive(true);
				}
				else {
					BadgeLabel.enabled = false;
					BadeObj.SetActive(false);
				}
			}
		}
	}

	public void CloseButton()
	{
		// Releases the title manager's button lock, so title buttons respond again once this
		// dialog is gone.
		TMSc.ButtonLock = false;
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK);
		Destroy(gameObject);
	}

	public void KaisouButtonOn()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK);

		// The next dialog is created under the shared canvas before this one is destroyed, so it
		// takes this dialog's place.
		Instantiate(PreKaisouDialogObj, DialogCanvasObj.transform);
		Destroy(gameObject);
	}

	public void SoundButtonOn()
	{
		// Toggles from the sound manager's live mute state rather than the saved value, and saves
		// the new state.
		if(SingletonMonoBehaviour<SoundManager>.Instance.volume.Mute) {
			SetSoundData(false, true);
		}
		else {
			SetSoundData(true, true);
		}
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK);
	}

	/// <summary>
	/// Applies mute to the sound manager and labels the button with the opposite action, so a muted
	/// state shows the label for turning sound on. Saving is opt-in: Start passes only the loaded
	/// value and so does not rewrite the save, while the sound button passes true.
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

		// Opens an external profile page in the system browser.
		Application.OpenURL("https://twitter.com/example_dev");
	}

	public void HttpJumpButtonOn()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK);
		Application.OpenURL ("http://studio.example/privacy_policy.html");
	}

	/// <summary>
	/// Only the confirm sound is played; no other action is taken.
	/// </summary>
	public void RakutenButtonOn()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK);
	}
}
