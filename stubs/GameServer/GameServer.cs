// Stand-in for the game's own server behind ServerInterface (the code names no address): it keeps what is sent to it and
// answers from what it holds or what the host or a test gives it. A null answer means it has nothing to answer.
using System;
using System.Collections.Generic;

public static class GameServer
{
	/// <summary>The sponsor configuration served ("ad_type", "skip_count", "sponsor_type", "ad_order"); none until given.</summary>
	public static Dictionary<string, object> SponsorConfiguration;
	/// <summary>Leaderboard rows: "id", "name" (Base64, as the game sends it), "score" (long), "date" (yyyy-MM-dd, UTC).</summary>
	public static readonly List<Dictionary<string, object>> Scores = new List<Dictionary<string, object>>();
	public static readonly List<Dictionary<string, object>> Records = new List<Dictionary<string, object>>();

	/// <summary>Keeps the player's score (a better one replaces it, dated today), then answers the top 50 of today or of
	/// all time as {"rank", "score", "name"} rows under "leaderboard", and the player's own row under "me".</summary>
	public static Dictionary<string, object> Leaderboard(bool today, string id, string name, long score)
	{
		string date = DateTime.UtcNow.ToString("yyyy-MM-dd");
		Dictionary<string, object> mine = Scores.Find(r => (string)r["id"] == id);
		if (mine == null)
		{
			mine = new Dictionary<string, object> { { "id", id }, { "score", score }, { "date", date } };
			Scores.Add(mine);
		}
		else if (score > Convert.ToInt64(mine["score"]))
		{
			mine["score"] = score;
			mine["date"] = date;
		}
		mine["name"] = name;

		List<Dictionary<string, object>> rows = Scores.FindAll(r => !today || (r.ContainsKey("date") && (string)r["date"] == date));
		rows.Sort((a, b) => Convert.ToInt64(b["score"]).CompareTo(Convert.ToInt64(a["score"])));
		List<object> list = new List<object>();
		Dictionary<string, object> me = null;
		for (int i = 0; i < rows.Count; i++)
		{
			Dictionary<string, object> row = new Dictionary<string, object> { { "rank", i + 1 }, { "score", rows[i]["score"] }, { "name", rows[i]["name"] } };
			if (i < 50) list.Add(row);
			if (rows[i] == mine) me = row;
		}
		return new Dictionary<string, object> { { "leaderboard", list }, { "me", me } };
	}

	/// <summary>Keeps a copy of the record under a new "_id" and answers the copy.</summary>
	public static Dictionary<string, object> CreateRecord(Dictionary<string, object> record)
	{
		Dictionary<string, object> kept = new Dictionary<string, object>(record);
		kept["_id"] = (Records.Count + 1).ToString();
		Records.Add(kept);
		return kept;
	}

	/// <summary>The records whose field has the value.</summary>
	public static List<object> QueryRecords(string fieldName, string value)
	{
		List<object> found = new List<object>();
		foreach (Dictionary<string, object> record in Records)
		{
			if (record.ContainsKey(fieldName) && Convert.ToString(record[fieldName]) == value) found.Add(record);
		}
		return found;
	}
}
