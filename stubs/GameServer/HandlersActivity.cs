/*
 * Game server stand-in: the activities' tasks. A task's paramList is target, progress, reward
 * taken; its reward can be claimed once the progress reaches the target.
 */
using System.Collections.Generic;
using Snake.Activity;
using Snake.GameData;

namespace GameServer
{
    public partial class World
    {
        // SubActivity.subActivityType of a task that counts games played, and of one that counts sign-ins.
        public const uint kGamesTask = 1;
        public const uint kSignInTask = 2;
    }

    public partial class Handlers
    {
        // eItemShowType.activity on the client: the award popup of an activity.
        public const byte kShowActivity = 6;

        void OnGetActivityReward(Session session, GetActivityReward_CTS msg)
        {
            ActivityData activity = session.player.activities.Find(a => a.activityId == msg.activityId);
            SubActivity task = activity == null ? null : activity.subActivities.Find(s => s.subActivityId == msg.subActivityId);
            if (task == null)
            {
                return;
            }
            if (activity.state == World.kActivityOpen && task.paramList[1] >= task.paramList[0] && task.paramList[2] == 0)
            {
                task.paramList[2] = 1;
                List<SingleItem> items = new List<SingleItem>();
                foreach (ActivityAward award in task.awards)
                {
                    items.Add(new SingleItem { id_ = award.goodsId, count = award.count, type_ = award.typeId });
                }
                AwardItems(session, items);
                session.Send(new emailItemShow_STC { type = kShowActivity, items = items });
            }
            SendTask(session, activity, task);
        }

        /// <summary>
        /// Counts what the player did toward the tasks of that type whose reward is still to take;
        /// a player online is told.
        /// </summary>
        public static void AddActivityProgress(Player player, uint taskType, uint amount)
        {
            foreach (ActivityData activity in player.activities)
            {
                foreach (SubActivity task in activity.subActivities)
                {
                    if (task.subActivityType == taskType && task.paramList[2] == 0 && task.paramList[1] < task.paramList[0])
                    {
                        task.paramList[1] = System.Math.Min(task.paramList[1] + amount, task.paramList[0]);
                        if (player.session != null)
                        {
                            SendTask(player.session, activity, task);
                        }
                    }
                }
            }
        }

        private static void SendTask(Session session, ActivityData activity, SubActivity task)
        {
            UpdateSubActivity_STC update = new UpdateSubActivity_STC { activityId = activity.activityId, subActivityId = task.subActivityId };
            update.paramList.AddRange(task.paramList);
            session.Send(update);
        }
    }
}
