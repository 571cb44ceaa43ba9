/*
 * Handles sign-up, profile viewing and editing, and roll-number search, with the session keys
 * login and userlog marking the signed-in student. Most actions clear f_login and imgcheck first,
 * so those flags last only until the next of these pages. Pictures go through ImageStore.Save, and
 * writes and searches go through the injected IStudentRepository. ViewProfile reads the context
 * field de directly to find the author of a post or comment picked through p_id or c_id.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using DralaTec.Models;

namespace DralaTec.Controllers
{
    public class StudentController : Controller
    {
        private IStudentRepository repo;
        SocialClubDbEntities1 de = new SocialClubDbEntities1();
        public StudentController(IStudentRepository obj)
        {
            repo = obj;
        }
        public ActionResult UserLogin()
        {
            Session["f_login"] = null;
            Session["imgcheck"] = null;
            if (Session["login"] != null)
                return View((Student)Session["userlog"]);
            else
                return RedirectToAction("Index", "Home");
        }
        public ActionResult SignUp()
        {
            Session["f_login"] = null;
            Session["imgcheck"] = null;
            return View();
        }
        [HttpPost]
        public ActionResult SignUp(Student std, HttpPostedFileBase picture)
        {
            Session["f_login"] = null;
            Session["imgcheck"] = null;
            // For sign-up the fallback is whatever img the form posted; null means the file was
            // not an image and imgcheck is now "no".
            std.img = ImageStore.Save(picture, std.img, HttpContext);
            // AddUser runs only after the picture is accepted; a false result leads to the error
            // text below.
            if (std.img != null && repo.AddUser(std) == true)
                return RedirectToAction("Index", "Home");
            // No error text is set when the picture was refused; the imgcheck flag covers that
            // case.
            if (std.img != null)
                ViewBag.Error = "The user name, roll number or e-mail is taken, or the user name or password is empty.";
            return View(std);
        }
        public ActionResult EditProfile()
        {
            Session["f_login"] = null;
            Session["imgcheck"] = null;
            if (Session["login"] != null)
                return View((Student)Session["userlog"]);
            else
                return RedirectToAction("Index", "Home");
        }
        [HttpPost]
        public ActionResult EditProfile(Student std, HttpPostedFileBase picture)
        {
            Session["f_login"] = null;
            Session["imgcheck"] = null;
            if (Session["login"] == null)
                return RedirectToAction("Index", "Home");
            Student old = (Student)Session["userlog"];
            // The fallback is the stored old.img, not the form's value, so an edit without a new
            // file keeps the current picture.
            std.img = ImageStore.Save(picture, old.img, HttpContext);
            // UpdateUserProfile receives the old username and password along with the edited
            // fields.
            if (std.img != null && repo.UpdateUserProfile(std, old.username, old.password) == true)
            {
                // userlog is replaced with what repo.GetStudent returns after the update, so later
                // pages read the refreshed student.
                Session["userlog"] = repo.GetStudent();
                return RedirectToAction("UserLogin", "Student");
            }
            if (std.img != null)
                ViewBag.Error = "The profile was not saved.";
            return View(std);
        }
        public ActionResult Search(string rollnumber)
        {
            Session["f_login"] = null;
            Session["imgcheck"] = null;
            if (Session["login"] == null)
                return RedirectToAction("Index", "Home");
            // A null rollnumber means the page was opened without a search, so neither a result
            // nor an error is shown.
            if (rollnumber != null && repo.SearchStudent(rollnumber) == true)
                return View(repo.GetFoundStudent());
            if (rollnumber != null)
                ViewBag.Error = "No student has that roll number.";
            return View();
        }
        public ActionResult ViewProfile()
        {
            Session["f_login"] = null;
            if (Session["login"] == null)
                return RedirectToAction("Index", "Home");
            Student std = (Student)Session["userlog"];
            // p_id wins over c_id when both are set; with neither, the signed-in student's own
            // profile is shown.
            if (Session["p_id"] != null)
            {
                int id = (int)Session["p_id"];
                // First throws when the id matches no post.
                std = de.Posts.Where(x => x.Id == id).Select(x => x.Student).First();
            }
            else if (Session["c_id"] != null)
            {
                int id = (int)Session["c_id"];
                std = de.Comments.Where(x => x.Id == id).Select(x => x.Student).First();
            }
            // Both ids are cleared after use, so the next visit falls back to the user's own
            // profile.
            Session["p_id"] = null;
            Session["c_id"] = null;
            return View(std);
        }
    }
}
