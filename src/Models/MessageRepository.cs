/*
 * Sends, marks read and deletes direct messages through one Entity Framework context per
 * repository instance. SendMessage resolves the recipient by roll number and stores the message as
 * unread. ReadMsg later marks every unread message for that recipient as read. Each method catches
 * any exception and returns false instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace DralaTec.Models
{
    public class MessageRepository:IMessageRepository
    {
        SocialClubDbEntities1 de = new SocialClubDbEntities1();

        /// <summary>
        /// The caller sets sentfrom and message1; this method fills in sentto, newmsg and time. An
        /// unknown roll number makes First throw, so nothing is saved and the method returns false.
        /// </summary>
        public bool SendMessage(Message msg, String rollnum)
        {
            try
            {
                var query = from x in de.Students
                            where x.rollnumber == rollnum
                            select x;

                Student std = query.First();
                msg.sentto = std.Id;
                msg.newmsg = "yes";
                msg.time = System.DateTime.Now.ToString();
                de.Messages.Add(msg);
                de.SaveChanges();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// id is the recipient's student Id, not a message Id. All of that student's unread
        /// messages are marked read in a single SaveChanges.
        /// </summary>
        public bool ReadMsg(int id)
        {
            try
            {
                var query = from x in de.Messages
                            where x.sentto == id && x.newmsg.Equals("yes")
                            select x;

                foreach (var item in query)
                {
                    item.newmsg = "no";
                }

                de.SaveChanges();

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        public bool CheckNewMsg()
        {
            try
            {
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// If no message has this Id, nothing is removed and the method still returns true.
        /// </summary>
        public bool DeleteMsg(int id)
        {
            try
            {
                var query = from x in de.Messages
                            where x.Id == id
                            select x;

                foreach (var item in query)
                {

                    de.Messages.Remove(item);
                }
                de.SaveChanges();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
