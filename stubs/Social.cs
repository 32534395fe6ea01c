// Stand-in for UnityEngine.Social (leaderboards): an in-memory board per board id that keeps each
// user's best score and ranks them (1 = highest, equal scores share a rank). Answers come on the
// next frame; with no network a report fails (false) and a load gives no scores.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser { string id { get; } }

	public interface IScore
	{
		string userID { get; }
		long value { get; }
		int rank { get; }
	}
}

namespace UnityEngine
{
	public static class Social
	{
		private class LocalUser : ILocalUser { public string id { get { return "local_player"; } } }

		private class Score : IScore
		{
			public string userID { get; set; }
			public long value { get; set; }
			public int rank { get; set; }
		}

		private static readonly Dictionary<string, Dictionary<string, long>> boards = new Dictionary<string, Dictionary<string, long>>();
		private static readonly ILocalUser user = new LocalUser();

		public static ILocalUser localUser { get { return user; } }

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Engine.Later(() =>
			{
				bool ok = Application.internetReachability != NetworkReachability.NotReachable;
				if (ok)
				{
					Dictionary<string, long> b;
					if (!boards.TryGetValue(board, out b)) boards[board] = b = new Dictionary<string, long>();
					long best;
					if (!b.TryGetValue(user.id, out best) || score > best) b[user.id] = score;
				}
				if (callback != null) callback(ok);
			});
		}

		public static void LoadScores(string board, Action<IScore[]> callback)
		{
			Engine.Later(() =>
			{
				Dictionary<string, long> b;
				IScore[] scores = new IScore[0];
				if (Application.internetReachability != NetworkReachability.NotReachable && boards.TryGetValue(board, out b))
				{
					scores = b.OrderByDescending(e => e.Value)
						.Select(e => (IScore)new Score { userID = e.Key, value = e.Value, rank = 1 + b.Values.Count(v => v > e.Value) })
						.ToArray();
				}
				if (callback != null) callback(scores);
			});
		}

		internal static void ResetState() { boards.Clear(); }
	}
}
