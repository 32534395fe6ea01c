using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Game-wide services kept across scenes: debug flags, the network check and the leaderboard.
/// </summary>
public class GameManagerScript : SingletonMonoBehaviour<GameManagerScript>
{
	// Debug: a reward video counts as watched without an ad.
	public bool DebugDougaFlg;

	// Debug: review links go to the debug store pages.
	public bool Deb_KoukokuFlg;

	// Chooses the second settings dialog.
	public bool RakutenErrFlg;

	public string LeaderboardID = "YOUR_LEADERBOARD_ID";

	private void Awake()
	{
		if (this != SingletonMonoBehaviour<GameManagerScript>.Instance)
		{
			Destroy(gameObject);
		}
		else
		{
			DontDestroyOnLoad(this);
		}
	}

	public bool CheckNetwork()
	{
		return Application.internetReachability != NetworkReachability.NotReachable;
	}

	/// <summary>
	/// Reports point, then reads the board back: the player's rank goes to GameData.Ranking and
	/// RankingKousin tells the result screen to redraw it.
	/// </summary>
	public void SendRank(int point)
	{
		Social.ReportScore(point, LeaderboardID, ok =>
		{
			Debug.Log("ReportScore " + ok);
			if (!ok)
			{
				return;
			}
			Social.LoadScores(LeaderboardID, scores =>
			{
				foreach (IScore score in scores)
				{
					if (score.userID == Social.localUser.id)
					{
						PlayerDataManagerScript PDataMSc = SingletonMonoBehaviour<PlayerDataManagerScript>.Instance;
						PDataMSc.GameData.Ranking = score.rank;
						PDataMSc.RankingKousin = true;
					}
				}
			});
		});
	}
}
