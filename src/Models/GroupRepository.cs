/*
 * Stores groups and their memberships through one Entity Framework context that lasts as long as
 * the repository. Creating a group also makes its creator a member, and joining adds a membership
 * row only when none exists yet. Removal deletes comments, posts, memberships and the group
 * together. Title lookups report whether a group exists by catching the exception First throws
 * when nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace DralaTec.Models
{
    public class GroupRepository:IGroupRepository
    {

        /// <summary>
        /// All methods share this context, so changes that one call leaves tracked are still
        /// pending in the next.
        /// </summary>
        private SocialClubDbEntities1 de = new SocialClubDbEntities1();

        public bool AddGroup(Group group)
        {
            try
            {
                // Titles act as unique keys; a duplicate title returns false and nothing is saved.
                if (!DoesGroupExist(group.title))
                {
                    group.time = System.DateTime.Now.ToString();
                    de.Groups.Add(group);
                    // This save must run before the membership is built, because group.Id is only
                    // set once the database has inserted the row.
                    de.SaveChanges();

                    Group_Members gmm = new Group_Members();
                    gmm.user_id = group.creator;
                    gmm.group_id = group.Id;
                    de.Group_Members.Add(gmm);
                    de.SaveChanges();

                    
                    return true;
                }
                else return false;
                
            }
            catch(Exception )
            {
                return false;
            }
        }

        public bool JoinGroup(Group group, Student std)
        {
            // Both checks must pass; if the same student joins again, the method returns false and
            // writes nothing.
            if (IsGroup(group.title) && !de.Group_Members.Any(x => x.group_id == group.Id && x.user_id == std.Id))
            {
                Group_Members gm = new Group_Members();
                gm.user_id = std.Id;
                gm.group_id = group.Id;
                de.Group_Members.Add(gm);
                de.SaveChanges();

                return true;
            }
            return false;
        }
        public bool RemoveGroup(Group group)
        {
            try
            {
                // An unknown Id makes First throw, so the method returns false before anything is
                // removed.
                Group sgroup = (from x in de.Groups where x.Id == @group.Id select x).First();

                // Each post's comments are removed before the post, then the memberships; one
                // final SaveChanges commits all of it.
                foreach (Post p in from z in de.Posts where z.groupid == sgroup.Id select z)
                {
                    var query1 = from y in de.Comments
                                 where y.postid == p.Id
                                 select y;

                    foreach (var item in query1)
                    {
                        de.Comments.Remove(item);
                    }
                    de.Posts.Remove(p);
                }

                IEnumerable<Group_Members> gm = from x in de.Group_Members
                                                where x.group_id == sgroup.Id
                                                select x;
                foreach (Group_Members members in gm)
                {
                    de.Group_Members.Remove(members);

                }

                de.Groups.Remove(sgroup);
                de.SaveChanges();
                return true;
            }
            catch (Exception )
            {
                return false;
            }
        }
        public bool DoesGroupExist(string title)
        {
            try
            {
                var query = from x in de.Groups
                            where x.title == title
                            select x;

                // First throws when no row matches, and the catch turns that into false.
                Group group = query.First();

                return true;
            }
            catch (Exception )
            {
                return false;
            }
        }
        public bool IsGroup(string title)
        {
            try
            {
                var query = from x in de.Groups
                            where x.title == title
                            select x;

                Group s = query.First();

                return true;
            }
            catch (Exception)
            {

                return false;
            }
        }
    }
}
