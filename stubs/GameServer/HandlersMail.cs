/*
 * Game server stand-in: the mail box. Reading a mail gives its body; a mail without attachment is
 * then read, one with an attachment stays until it is claimed, which gives the items and removes
 * it. Deleting removes the read mails; claiming all claims every mail with an attachment.
 */
using System.Collections.Generic;
using Snake.BasicTypes;
using Snake.Email;
using Snake.GameData;

namespace GameServer
{
    public partial class Handlers
    {
        // ErrorCode_STC code of a mail id the player doesn't have (IDS_MAIL_IDWRONGTIPS on the client).
        public const ushort kErrorMailId = 20;

        void OnEmailRead(Session session, EmailRead_CTS msg)
        {
            Mail mail = MailOf(session.player, msg.emailId);
            if (mail == null)
            {
                session.Send(new ErrorCode_STC { code = kErrorMailId });
                return;
            }
            if (mail.head.isAttach == 0)
            {
                mail.head.emailState = 1;
            }
            session.Send(World.Copy(mail.body));
        }

        void OnEmailAttachGet(Session session, EmailAttachGet_CTS msg)
        {
            Mail mail = MailOf(session.player, msg.emailId);
            if (mail == null || mail.head.isAttach == 0)
            {
                session.Send(new ErrorCode_STC { code = kErrorMailId });
                return;
            }
            session.player.mails.Remove(mail);
            AwardItems(session, MailItems(mail));
            session.Send(new AttachGetResult_STC { emailId = mail.head.emailId, result = 0 });
        }

        void OnDeleteReaded(Session session, DeleteReaded_CTS msg)
        {
            session.player.mails.RemoveAll(m => m.head.emailState == 1);
            session.Send(new DeleteReaded_STC { result = 0 });
        }

        void OnOneKeyAttachGet(Session session, OneKeyAttachGet_CTS msg)
        {
            OneKeyAttachGet_STC reply = new OneKeyAttachGet_STC { result = 0 };
            List<SingleItem> items = new List<SingleItem>();
            foreach (Mail mail in session.player.mails.FindAll(m => m.head.isAttach != 0))
            {
                session.player.mails.Remove(mail);
                items.AddRange(MailItems(mail));
                OneEmailItems one = new OneEmailItems();
                foreach (EmailItem item in mail.body.attachment)
                {
                    one.emailItem.Add(World.Copy(item));
                }
                reply.items.Add(one);
            }
            AwardItems(session, items);
            session.Send(reply);
        }

        private static Mail MailOf(Player player, uint emailId)
        {
            return player == null ? null : player.mails.Find(m => m.head.emailId == emailId);
        }

        private static List<SingleItem> MailItems(Mail mail)
        {
            List<SingleItem> items = new List<SingleItem>();
            foreach (EmailItem item in mail.body.attachment)
            {
                items.Add(new SingleItem { id_ = item.itemId, count = item.num });
            }
            return items;
        }

        /// <summary>
        /// Gives the player the items (the two currencies: their balance grows) and tells the
        /// client, which adds them to what it shows (AddItems_STC).
        /// </summary>
        private void AwardItems(Session session, List<SingleItem> items)
        {
            UserData_STC data = session.player.data;
            foreach (SingleItem item in items)
            {
                byte currency = item.id_ == World.kDiamondItem ? World.kDiamond : item.id_ == World.kCoinItem ? World.kCoin : (byte)0;
                if (currency != 0)
                {
                    uint old;
                    data.currencys.TryGetValue(currency, out old);
                    data.currencys[currency] = old + item.count;
                }
            }
            session.Send(new AddItems_STC { items = items });
        }
    }
}
