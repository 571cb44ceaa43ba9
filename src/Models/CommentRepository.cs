/*
 * Stores, edits and removes comments on its own context, turning any exception into a false
 * result; CheckComment is the one method that lets errors through.
 */
using System;
using System.Linq;
using System.Web;

namespace DralaTec.Models
{
    public class CommentRepository:ICommentRepository
    {
        private SocialClubDbEntities1 de = new SocialClubDbEntities1();

        public bool AddComment(Comment cmt, int postId, int userId)
        {
            try
            {
                // Post, author and time are set here, replacing whatever the caller put in them;
                // the time string follows the server's current culture.
                cmt.postid = postId;
                cmt.userid = userId;
                cmt.time = System.DateTime.Now.ToString();
                de.Comments.Add(cmt);
                de.SaveChanges();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool RemoveComment(int id)
        {
            try
            {
                // First throws for an unknown id, which becomes false.
                Comment cmt = (from x in de.Comments where x.Id == id select x).First();
                de.Comments.Remove(cmt);
                de.SaveChanges();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool EditComment(Comment comment)
        {
            try
            {
                Comment cmt = (from x in de.Comments where x.Id == comment.Id select x).First();
                // Only the text changes; post, author and time stay as stored.
                cmt.comment1 = comment.comment1;
                de.SaveChanges();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool CheckComment(int id)
        {
            return de.Comments.Any(x => x.Id == id);
        }
    }
}
