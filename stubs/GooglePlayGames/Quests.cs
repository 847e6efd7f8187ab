// Stand-in for the Google Play Games quests API: the quest list is Play Games' own UI and this game has no quests on it; accepts and claims are recorded and answered done.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GooglePlayGames.BasicApi.Quests
{
    public interface IQuest
    {
        string Id { get; }
        string Name { get; }
    }

    public interface IQuestMilestone
    {
        string Id { get; }
        string QuestId { get; }
        MilestoneState State { get; }
        byte[] CompletionRewardData { get; }
    }

    public enum MilestoneState { NotStarted, NotCompleted, CompletedNotClaimed, Claimed }

    public enum QuestUiResult { UserRequestsQuestAcceptance, UserRequestsMilestoneClaiming, UserCanceled }

    public enum QuestAcceptStatus { Success }

    public enum QuestClaimMilestoneStatus { Success }
}

namespace GooglePlayGames.BasicApi
{
    using GooglePlayGames.BasicApi.Quests;

    public class QuestsClient
    {
        /// <summary>Accepted quests by id; a milestone claim answers with its quest.</summary>
        public readonly Dictionary<string, IQuest> Accepted = new Dictionary<string, IQuest>();
        /// <summary>Claimed milestone ids.</summary>
        public readonly List<string> Claimed = new List<string>();

        /// <summary>Prints a line for the quest list; with no quests the player can only close it.</summary>
        public void ShowAllQuestsUI(Action<QuestUiResult, IQuest, IQuestMilestone> callback)
        {
            Debug.Log("Google Play Games: quests (none)");
            callback?.Invoke(QuestUiResult.UserCanceled, null, null);
        }

        public void Accept(IQuest quest, Action<QuestAcceptStatus, IQuest> callback)
        {
            Accepted[quest.Id] = quest;
            callback?.Invoke(QuestAcceptStatus.Success, quest);
        }

        public void ClaimMilestone(IQuestMilestone milestone, Action<QuestClaimMilestoneStatus, IQuest, IQuestMilestone> callback)
        {
            Claimed.Add(milestone.Id);
            Accepted.TryGetValue(milestone.QuestId, out var quest);
            callback?.Invoke(QuestClaimMilestoneStatus.Success, quest, milestone);
        }
    }
}
