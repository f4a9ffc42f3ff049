/*
 * Game server stand-in: the sign-in calendars. A sign-in is taken once a day per calendar; it
 * marks the next day of the calendar and gives that day's award.
 */
using System.Collections.Generic;
using Snake.GameData;
using Snake.SignIn;

namespace GameServer
{
    public partial class Handlers
    {
        // eItemShowType.signIn on the client: the award popup of a sign-in.
        public const byte kShowSignIn = 7;

        void OnRequsestSign(Session session, RequsestSign_CTS msg)
        {
            Player player = session.player;
            SignInfo info = player.signIns.Find(s => s.signType == msg.signType);
            if (info == null)
            {
                return;
            }
            if (info.isOpen && !info.signFlag && info.awards.Count > 0)
            {
                // A calendar that is through starts again from its first day.
                if (info.signDay >= info.awards.Count)
                {
                    info.signDay = 0;
                }
                SignAward award = info.awards[info.signDay];
                info.signDay++;
                info.signFlag = true;
                player.lastSignDay[info.signType] = World.Today;

                List<SingleItem> items = new List<SingleItem> { new SingleItem { id_ = award.goodsId, count = award.count, type_ = award.typeId } };
                AwardItems(session, items);
                session.Send(new emailItemShow_STC { type = kShowSignIn, items = items });
                AddActivityProgress(session.player, World.kSignInTask, 1);
            }
            session.Send(new UpdateSignInfo_STC { signType = info.signType, signDay = info.signDay, signFlag = info.signFlag });
        }
    }
}
