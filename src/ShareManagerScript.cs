/*
 * Shares a text and a bundled image through SocialConnector from one object that persists across
 * scenes. Both share methods copy the image from StreamingAssets into the temporary cache, then
 * pass it to SocialConnector. WaitFlg blocks a second share until that copy is handed off. Only
 * iOSTwitter sets MaturiFlg, which lets the callback registered in Start grant a reward on a
 * completed Twitter share.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class ShareManagerScript : SingletonMonoBehaviour<ShareManagerScript>
{
	bool MaturiFlg;
	bool WaitFlg;
	
	/// <summary>
	/// Any later copy of this object destroys itself, so one instance survives scene loads.
	/// </summary>
	void Awake()
	{
		//シングルトン
		if(this != SingletonMonoBehaviour<ShareManagerScript>.Instance)		//インスタンスが各々違っていたら既に存在してるので自分を削除
		{													//普通はAwakeの最初にこの処理を挟んで入れば自動で消えてくれる
			Destroy(this.gameObject);
			return;
		}
		DontDestroyOnLoad(this);
	}

    // Use this for initialization

    void Start ()
	{
		MaturiFlg = false;
		WaitFlg = false;
		// Registered once in Start. A reward requires MaturiFlg, the Twitter activity type and
		// completion; it is saved, then the TitleManager object must be in the scene to update its
		// UI.
		SocialConnector.Callback += (bool completed, SocialConnector.ActivityType activityType, string stringActivityType) =>
		{
			Debug.LogFormat("SocialConnector.Callback activityType={0}, completed={1}, String = {2}", activityType, completed, stringActivityType);
			if(MaturiFlg == true)
			{
				if(activityType == SocialConnector.ActivityType.Twitter)
				{
					if(completed == true)
					{
						SoundManager.Instance.PlaySE(EN_SE_SYSTEM.SE_CHIRIN);


            PlayerDataManagerScript.Instance.GameData.TwitterPresentFlg = true;
            PlayerDataManagerScript.Instance.AddItemData(EN_ITEM_KIND.EN_SUIYOSE_UP2,false,0);

            PlayerDataManagerScript.Instance.SaveData();

                        TitleManagerScript TMSc = GameObject.Find("TitleManager").GetComponent<TitleManagerScript>();

                TMSc.TwitterPresentObj.SetActive(false);
                        TMSc.TwitterPresentDialog();
					}
				}
			}
		};

    }
	
	public void ShareTitle()
	{
		if(WaitFlg == true) return;

		SoundManager.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK);

		MaturiFlg = false;
		WaitFlg = true;

		string path = System.IO.Path.Combine (Application.streamingAssetsPath, "shimage.png");
		StartCoroutine(Share("『塔をかける少女』 猫と少女の駆け上がり殲滅アクション #塔かけ\nhttps://game.example/share\n\nこれおもしろい", null, path));
	}

	public void iOSTwitter()
	{
		if(WaitFlg == true) return;

		SoundManager.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK);

		MaturiFlg = true;
		WaitFlg = true;

		string path = System.IO.Path.Combine (Application.streamingAssetsPath, "shimage.png");
		StartCoroutine(Share("『塔をかける少女』 猫と少女の駆け上がり殲滅アクション #塔かけ\nhttps://game.example/share\n\nくせになる", null, path));
	}

	private IEnumerator Share(string text, string url, string path)
	{
		// The streaming asset is read through WWW and then written into the temporary cache, so
		// SocialConnector gets a path it can use as a plain file.
		yield return new WaitForEndOfFrame();
		WWW www = new WWW (path);
		yield return www;
		string imagePath = Application.temporaryCachePath + "/shimage.png";
		System.IO.File.WriteAllBytes(imagePath, www.bytes);
		www.Dispose();

		SocialConnector.Share(text, url, imagePath);
		// Cleared once the share is handed off, not when the callback reports the result.
		WaitFlg = false;
	}
}
