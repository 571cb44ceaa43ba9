using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace DralaTec.Models
{
    public class PostRepository:IPostRepository
    {
        /// <summary>
        /// Entities loaded through this context stay tracked for its lifetime, so edits made in one
        /// call are saved by SaveChanges on this same context.
        /// </summary>
        private SocialClubDbEntities1 de = new SocialClubDbEntities1();

        /// <summary>
        /// Only the Ids of group and std are used. If either is null, the NullReferenceException is
        /// caught and the method returns false before anything is added.
        /// </summary>
        public bool CreatePost(Post post, Group group, Student std)
        {
            try
            {
                post.groupid = group.Id;
                post.creatorid = std.Id;
                post.time = System.DateTime.Now.ToString();
                de.Posts.Add(post);
                de.SaveChanges();
                return true;
            }
            catch (Exception )
            {
                return false;
            }
        }

        /// <summary>
        /// Deletes the post's comments and then the post, all in one SaveChanges. If no post has
        /// this id, First throws and the method returns false with nothing removed.
        /// </summary>
        public bool RemovePost(int id)
        {
            try
            {
                Post post = (from x in de.Posts where x.Id == id select x).First();

                var query = from x in de.Comments
                            where x.postid == post.Id
                            select x;

                foreach (var item in query)
                {
                    de.Comments.Remove(item);
                }

                
                de.Posts.Remove(post);
                
                de.SaveChanges();
                return true;
            }
            catch (Exception )
            {
                return false;
            }
        }

        /// <summary>
        /// Both lookups must succeed before a Like is built, so a like for a missing student or
        /// post is never inserted. The method does not check for an existing like, so two calls
        /// with the same pair insert two rows.
        /// </summary>
        public bool AddLike(int postid, int userid)
        {
            try
            {
                Student std = (from x in de.Students where x.Id == userid select x).First();
                Post post = (from x in de.Posts where x.Id == postid select x).First();

                Like like = new Like();
                like.userId = std.Id;
                like.postId = post.Id;
                like.time = System.DateTime.Now.ToString();
                de.Likes.Add(like);
                de.SaveChanges();
                return true;
            }
            catch (Exception )
            {
                return false;
            }
        }

        /// <summary>
        /// The student and post lookups only confirm that both exist. Only the first like matching
        /// the pair is removed; if none matches, First throws and the method returns false.
        /// </summary>
        public bool RemoveLike(int postid, int userid)
        {
            try
            {

                Student std = (from x in de.Students where x.Id == userid select x).First();
                Post post = (from x in de.Posts where x.Id == postid select x).First();
                Like like = (from z in de.Likes where (z.postId == postid && z.userId == userid) select z).First();
                de.Likes.Remove(like);
                de.SaveChanges();
                return true;
            }
            catch (Exception )
            {
                return false;
            }
        }

        /// <summary>
        /// Only postcontent is copied from the argument. Its other fields, such as image or
        /// groupid, are ignored.
        /// </summary>
        public bool EditPost(Post post)
        {
            try
            {
                Post p = (from x in de.Posts where x.Id == post.Id select x).First();
                p.postcontent = post.postcontent;
                // Marks the whole entity as modified, so SaveChanges writes every column of p, not
                // just postcontent.
                de.Entry(p).State = Microsoft.EntityFrameworkCore.EntityState.Modified;
                de.SaveChanges();
               
                return true;
            }
            catch (Exception )
            {
                return false;
            }
        }


            

    }
}
