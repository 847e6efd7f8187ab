// Stand-in for the Google Play Games quests API: the quests offered are those a test or the player's `quest` line adds; their milestones complete as their events are incremented; accepts and claims answer as Play Games would.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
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

    public enum QuestAcceptStatus { Success, BadInput }

    public enum QuestClaimMilestoneStatus { Success, MilestoneClaimFailed }

    /// <summary>A quest of one milestone: accepted, it completes once its event has counted Target steps.</summary>
    public class Quest : IQuest, IQuestMilestone
    {
        public Quest(string id, string name, string eventId, ulong target, string rewardJson)
        {
            Id = id;
            Name = name;
            EventId = eventId;
            Target = target;
            CompletionRewardData = Encoding.UTF8.GetBytes(rewardJson);
        }

        public string Id { get; }
        public string Name { get; }
        public string EventId { get; }
        public ulong Target { get; }
        public ulong Progress { get; internal set; }
        public MilestoneState State { get; internal set; }
        public byte[] CompletionRewardData { get; }
        string IQuestMilestone.Id => Id + "/milestone";
        string IQuestMilestone.QuestId => Id;
    }
}

namespace GooglePlayGames.BasicApi
{
    using GooglePlayGames.BasicApi.Quests;

    public class QuestsClient
    {
        /// <summary>The quests Play Games offers this game (tests and the player's `quest` line add them).</summary>
        public readonly List<Quest> Offered = new List<Quest>();

        /// <summary>Play Games' quest list: the player picks the first quest with something to do (a milestone to claim, else a quest to accept), or closes it.</summary>
        public void ShowAllQuestsUI(Action<QuestUiResult, IQuest, IQuestMilestone> callback)
        {
            Debug.Log("Google Play Games: quests (" + string.Join(", ", Offered.Select(q => q.Name + " " + q.State)) + ")");
            var claim = Offered.FirstOrDefault(q => q.State == MilestoneState.CompletedNotClaimed);
            var accept = Offered.FirstOrDefault(q => q.State == MilestoneState.NotStarted);
            if (claim != null) callback?.Invoke(QuestUiResult.UserRequestsMilestoneClaiming, null, claim);
            else if (accept != null) callback?.Invoke(QuestUiResult.UserRequestsQuestAcceptance, accept, null);
            else callback?.Invoke(QuestUiResult.UserCanceled, null, null);
        }

        public void Accept(IQuest quest, Action<QuestAcceptStatus, IQuest> callback)
        {
            var offered = Offered.FirstOrDefault(q => q.Id == quest.Id && q.State == MilestoneState.NotStarted);
            if (offered != null) offered.State = MilestoneState.NotCompleted;
            callback?.Invoke(offered != null ? QuestAcceptStatus.Success : QuestAcceptStatus.BadInput, quest);
        }

        public void ClaimMilestone(IQuestMilestone milestone, Action<QuestClaimMilestoneStatus, IQuest, IQuestMilestone> callback)
        {
            var quest = Offered.FirstOrDefault(q => q.Id == milestone.QuestId && q.State == MilestoneState.CompletedNotClaimed);
            if (quest == null) { callback?.Invoke(QuestClaimMilestoneStatus.MilestoneClaimFailed, null, null); return; }
            quest.State = MilestoneState.Claimed;
            callback?.Invoke(QuestClaimMilestoneStatus.Success, quest, quest);
        }

        /// <summary>An event's steps count for the accepted quests that follow it.</summary>
        internal void Count(string eventId, uint steps)
        {
            foreach (var quest in Offered.Where(q => q.EventId == eventId && q.State == MilestoneState.NotCompleted))
            {
                quest.Progress += steps;
                if (quest.Progress >= quest.Target) quest.State = MilestoneState.CompletedNotClaimed;
            }
        }
    }
}
