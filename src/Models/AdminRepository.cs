/*
 * Admin-side writes on one shared context: deleting a student, and storing, marking and deleting
 * contact messages. Each method catches every exception and reports it as false, so callers learn
 * whether it worked but not why.
 */
using System;
using System.Linq;
using System.Web;

namespace DralaTec.Models
{
    public class AdminRepository:IAdminRepository
    {
        private SocialClubDbEntities1 de = new SocialClubDbEntities1();

        public bool DeleteUser(Student std)
        {
            try
            {
                // Only std.Id is used, and First throws when no student has it, which gives false.
                // The model's cascade rules take the student's groups, posts, comments, likes,
                // memberships and messages with it.
                Student s = (from x in de.Students where x.Id == std.Id select x).First();
                de.Students.Remove(s);
                de.SaveChanges();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool SaveMessage(AdminMessage msg)
        {
            try
            {
                msg.status = "new";
                de.AdminMessages.Add(msg);
                de.SaveChanges();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool ReadMessage()
        {
            try
            {
                // All new messages become "read" in one SaveChanges; with none new it still
                // returns true.
                foreach (var item in de.AdminMessages.Where(x => x.status == "new"))
                {
                    item.status = "read";
                }
                de.SaveChanges();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool DelPubMsg(String n, String e, String p, String s, String sb, String m)
        {
            try
            {
                // All six fields must match, so every identical copy is removed; no match still
                // returns true.
                var query = from x in de.AdminMessages
                            where x.name == n && x.email == e && x.phone == p && x.status == s && x.subject == sb && x.message == m
                            select x;

                foreach (var item in query)
                {
                    de.AdminMessages.Remove(item);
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
