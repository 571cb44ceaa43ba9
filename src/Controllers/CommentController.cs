/*
 * Adds, removes and edits comments on group posts. AddComment takes the comment, the post id and
 * the author from session keys ("a_comment", "post_id", "userlog") rather than from the request.
 * RemoveComment and UpdateComment first query the data context to confirm the comment belongs to
 * the logged-in student, and only then call the injected ICommentRepository. On success the user
 * goes back to Post/VisitedGroup.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using DralaTec.Models;

namespace DralaTec.Controllers
{
    public class CommentController : Controller
    {
        private ICommentRepository repo;
        SocialClubDbEntities1 de = new SocialClubDbEntities1();
        public CommentController(ICommentRepository obj)
        {
            repo = obj;
        }
        public ActionResult AddComment()
        {
            Session["f_login"] = null;
            Session["imgcheck"] = null;
            // Both keys must be set before the casts below; without post_id, the int unbox on the
            // next lines would fail.
            if (Session["login"] == null || Session["post_id"] == null)
                return RedirectToAction("ShowGroups", "Group");
            Comment cmn = (Comment)Session["a_comment"];
            int id = (int)Session["post_id"];
            Student std_log = (Student)Session["userlog"];
            // The author id always comes from the session Student, never from the posted data.
            int uid = std_log.Id;
            if (repo.AddComment(cmn, id, uid)==true)
            {
                return RedirectToAction("VisitedGroup","Post");
            }
            else
                return RedirectToAction("ShowGroups", "Group");
        }
        public ActionResult RemoveComment(int id)
        {
            Session["f_login"] = null;
            Session["imgcheck"] = null;
            Student std = (Student)Session["userlog"];
            // The && chain short-circuits, so the repository call runs only when a comment with
            // this id belongs to the current user. For example, comment 7 written by user 3 is
            // removed only when userlog.Id is 3.
            if (Session["login"] != null && de.Comments.Any(x => x.Id == id && x.userid == std.Id) && repo.RemoveComment(id) == true)
                return RedirectToAction("VisitedGroup", "Post");
            else
                return RedirectToAction("ShowGroups", "Group");
        }
        public ActionResult DeleteComment()
        {
            return View();
        }
        public ActionResult EditComment(int id)
        {
            if (Session["login"] != null)
            {
                try
                {
                    // First throws when no comment has this id, and the catch turns that into a
                    // redirect.
                    Comment cmt = de.Comments.Where(x => x.Id == id).First<Comment>();
                    return View(cmt);
                }
                catch (Exception)
                {
                    return RedirectToAction("VisitedGroup", "Post");
                }
            }
            else
                return RedirectToAction("Index", "Home");
        }
        public ActionResult UpdateComment(Comment comm)
        {
            if (Session["login"] != null)
            {
                Student std = (Student)Session["userlog"];
                // The same ownership check as RemoveComment, using the posted comm.Id. On failure
                // the EditComment view is rendered with no model.
                if (de.Comments.Any(x => x.Id == comm.Id && x.userid == std.Id) && repo.EditComment(comm) == true)
                {
                    return RedirectToAction("VisitedGroup", "Post");
                }
                else
                    return View("EditComment");
            }
            else
                return RedirectToAction("Index", "Home");
        }
    }
}
