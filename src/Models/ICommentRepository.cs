/*
 * Declares adding, removing, editing and checking comments, each reporting success as a bool.
 */
using System.Web;

namespace DralaTec.Models
{
    public interface ICommentRepository
    {
        bool AddComment(Comment cmt,int postId, int userId);
        bool RemoveComment(int id);
        bool EditComment(Comment comment);
        bool CheckComment(int id);
    }
}
