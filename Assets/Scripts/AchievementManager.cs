using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Achievements (missions) declared in enterAchievements: a count per id toward its target, saved
/// in the gCodec table "achval". At most maxActive uncompleted ones are active at a time, in list
/// order; reInit moves the next ones up after a completion. Counting is off while the manager is
/// deactivated (the tutorial). A completion gives the award and broadcasts
/// AchievementManager_AchievementCompleted with the cAchievement.
/// </summary>
public class AchievementManager : Singleton<AchievementManager>
{
	[System.Serializable]
	public class AchievementEntry
	{
		public string identifier;
		public int endValue = 1;
		// Counts start again with each game (values of one run).
		public bool resetOnStart;
		public bool allowCompletionIfNotActive;
		// AwardManager award given on completion; empty for none.
		public string awardId;
	}

	public AchievementEntry[] enterAchievements = new AchievementEntry[0];
	// How many uncompleted achievements are active at once; 0 makes all of them active.
	public int maxActive;

	Dictionary<string, cAchievement> achievements = new Dictionary<string, cAchievement>();
	Dictionary<string, string> awardIds = new Dictionary<string, string>();
	bool activated = true;

	void Awake()
	{
		Init();
	}

	public override void Init()
	{
		if (initialized)
			return;
		initialized = true;
		DontDestroyOnLoad(this);

		Hashtable saved = gCodec.load("achval");
		foreach (AchievementEntry entry in enterAchievements)
		{
			cAchievement a = new cAchievement();
			a.identifier = entry.identifier;
			a.endValue = entry.endValue;
			a.resetOnStart = entry.resetOnStart;
			a.allowCompletionIfNotActive = entry.allowCompletionIfNotActive;
			if (saved != null && saved.ContainsKey(a.identifier))
				a.curValue = (int)saved[a.identifier];
			a.completed = a.curValue >= a.endValue;
			achievements.Add(a.identifier, a);
			awardIds.Add(a.identifier, entry.awardId);
		}
		reInit();
	}

	public void activateAchievementManager()
	{
		activated = true;
	}

	public void deactivateAchievementManager()
	{
		activated = false;
	}

	public bool isAchievementActive(string achievementId)
	{
		cAchievement a;
		return activated && achievements.TryGetValue(achievementId, out a) && !a.completed && (a.active || a.allowCompletionIfNotActive);
	}

	public void addCount(string achievementId)
	{
		if (!isAchievementActive(achievementId))
			return;
		cAchievement a = achievements[achievementId];
		a.curValue++;
		if (a.curValue >= a.endValue)
		{
			completeAchievement(achievementId);
			reInit();
		}
		else
		{
			save();
		}
	}

	public void setCurrentValue(string achievementId, int value)
	{
		if (!isAchievementActive(achievementId))
			return;
		achievements[achievementId].curValue = value;
		save();
	}

	public void completeAchievement(string achievementId)
	{
		cAchievement a;
		if (!achievements.TryGetValue(achievementId, out a) || a.completed)
			return;
		a.curValue = a.endValue;
		a.completed = true;
		a.active = false;
		save();
		DebugManager.cBug(this, "Achievement completed: " + achievementId);
		if (!string.IsNullOrEmpty(awardIds[achievementId]))
			Singleton<AwardManager>.instance.awardById(awardIds[achievementId]);
		Messenger.Broadcast<object>(EventName.AchievementManager.AchievementCompleted, a);
	}

	/// <summary>
	/// Makes the first maxActive uncompleted achievements of the list active.
	/// </summary>
	public void reInit()
	{
		int count = 0;
		foreach (AchievementEntry entry in enterAchievements)
		{
			cAchievement a = achievements[entry.identifier];
			a.active = !a.completed && (maxActive == 0 || count < maxActive);
			if (a.active)
				count++;
		}
	}

	/// <summary>
	/// At the start of a game: the counts of the uncompleted per-run achievements go back to 0.
	/// </summary>
	public void resetAchievementValues()
	{
		foreach (cAchievement a in achievements.Values)
		{
			if (a.resetOnStart && !a.completed)
				a.curValue = 0;
		}
		save();
	}

	void save()
	{
		gCodec.createNewTable();
		foreach (cAchievement a in achievements.Values)
			gCodec.addValue(a.identifier, a.curValue);
		gCodec.save("achval");
	}
}
