/*
 * Serves a group's post page and the post actions on it, with state carried in Session: "login"
 * marks a signed-in user, "userlog" holds that Student and "v_group" the group being visited.
 * Reads go straight through the context field de, while writes go through the injected
 * IPostRepository. The write actions end by redirecting back to VisitedGroup. AddComment only
 * hands the comment on to CommentController through Session.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using DralaTec.Models;
using Microsoft.EntityFrameworkCore;

namespace DralaTec.Controllers
{
    public class PostController : Controller
    {
        private IPostRepository repo;
        /// <summary>
        /// Reads bypass repo and use this context, which is created with each controller instance.
        /// </summary>
        SocialClubDbEntities1 de = new SocialClubDbEntities1();
        public PostController(IPostRepository obj)
        {
            repo = obj;
        }
        public ActionResult VisitedGroup()
        {
            // Clearing f_login drops a failed-login flag so it does not carry on to later pages.
            Session["f_login"] = null;
            if (Session["login"] != null && Session["v_group"] != null)
            {
                Group group = (Group)Session["v_group"];
                // Posts of the visited group, newest first by Id, with the author, the likes and
                // each comment's author loaded eagerly.
                ViewBag.Posts = de.Posts.Where(x => x.groupid == group.Id).Include(x => x.Student).Include(x => x.Likes)
                    .Include(x => x.Comments).ThenInclude(c => c.Student).OrderByDescending(x => x.Id).ToList();
                return View(group);
            }
            else
                return RedirectToAction("Index", "Home");
        }
        [HttpPost]
        public ActionResult CreatePost(Post post, HttpPostedFileBase picture)
        {
            Session["f_login"] = null;
            Session["imgcheck"] = null;
            // Save returns the stored file name. When no file came, it returns the post's current
            // image. When the file is not an image, it sets imgcheck and returns null.
            post.image = ImageStore.Save(picture, post.image, HttpContext);
            // The post is stored only when Save returned a name; the group and the author come
            // from Session, not from the form.
            if (post.image != null)
                repo.CreatePost(post, (Group)Session["v_group"], (Student)Session["userlog"]);
            return RedirectToAction("VisitedGroup", "Post");
        }
        public ActionResult EditPost(int id)
        {
            if (Session["login"] != null)
                return View(de.Posts.Where(x => x.Id == id).First());
            else
                return RedirectToAction("Index", "Home");
        }
        [HttpPost]
        public ActionResult EditPost(Post post)
        {
            Student std = (Student)Session["userlog"];
            // Only the post's creator may edit, checked by matching both Id and creatorid; the
            // login test runs first, so the query runs only for signed-in sessions.
            if (Session["login"] != null && de.Posts.Any(x => x.Id == post.Id && x.creatorid == std.Id))
                repo.EditPost(post);
            return RedirectToAction("VisitedGroup", "Post");
        }
        public ActionResult RemovePost(int id)
        {
            Student std = (Student)Session["userlog"];
            // Same creator check as EditPost, keyed by the id from the route.
            if (Session["login"] != null && de.Posts.Any(x => x.Id == id && x.creatorid == std.Id))
                repo.RemovePost(id);
            return RedirectToAction("VisitedGroup", "Post");
        }
        public ActionResult AddLike(int id)
        {
            if (Session["login"] != null)
                repo.AddLike(id, ((Student)Session["userlog"]).Id);
            return RedirectToAction("VisitedGroup", "Post");
        }
        public ActionResult RemoveLike(int id)
        {
            if (Session["login"] != null)
                repo.RemoveLike(id, ((Student)Session["userlog"]).Id);
            return RedirectToAction("VisitedGroup", "Post");
        }
        [HttpPost]
        public ActionResult AddComment(Comment comment, int post_id)
        {
            // The comment and its post id are parked in Session for CommentController.AddComment,
            // which the tests show storing it for the signed-in user and redirecting back here.
            Session["a_comment"] = comment;
            Session["post_id"] = post_id;
            return RedirectToAction("AddComment", "Comment");
        }
    }
}
