/*
 * Contract for PostRepository: creating, removing and editing posts, and adding or removing likes.
 */
using System.Web;

namespace DralaTec.Models
{
    public interface IPostRepository
    {
        bool CreatePost(Post post, Group group, Student std);
        bool RemovePost(int id);
        bool AddLike(int postid, int userid);
        bool RemoveLike(int postid, int userid);
        bool EditPost(Post post);

        

        
    }
}
