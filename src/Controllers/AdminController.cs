/*
 * Holds the admin-only pages for listing and deleting students and handling public messages. Every
 * action except SaveMessage first checks the "login" and "isAdmin" session keys set by
 * HomeController.Login, and sends other callers to Home/Index. The student list is read straight
 * from the data context. Deletes and message handling go through the injected IAdminRepository,
 * and only their boolean results decide where the request goes next.
 */
using System;
using System.Web;
using System.Web.Mvc;
using DralaTec.Models;

namespace DralaTec.Controllers
{
    public class AdminController : Controller
    {
        /// <summary>
        /// Supplied through the constructor and used for student deletes and all message
        /// operations.
        /// </summary>
        private IAdminRepository repo;
        /// <summary>
        /// Created with each controller instance, and used only to hand the Students set to the
        /// ViewUsers view.
        /// </summary>
        SocialClubDbEntities1 de = new SocialClubDbEntities1();
        public AdminController(IAdminRepository obj)
        {
            repo = obj;
        }
        public ActionResult AdminLogin()
        {
            Session["f_login"] = null;
            Session["imgcheck"] = null;
            // Both session keys must be non-null; a logged-in student without the admin flag is
            // redirected home.
            if (Session["login"] != null && Session["isAdmin"] != null)
            {
                Student st = (Student)Session["userlog"];
                return View(st);
            }
            else
                return RedirectToAction("Index", "Home");
        }
        public ActionResult ViewUsers()
        {
            Session["f_login"] = null;
            Session["imgcheck"] = null;
            if (Session["login"] != null && Session["isAdmin"] != null)
            {
                ViewBag.Students = de.Students;
                // The delete-failure flag is reset each time the student list is shown.
                Session["s_del"] = null;
                return View();
            }
            else
                return RedirectToAction("Index", "Home");
        }
        public ActionResult DeleteStudent(Student std)
        {
            Session["f_login"] = null;
            Session["imgcheck"] = null;
            if (Session["login"] == null || Session["isAdmin"] == null)
                return RedirectToAction("Index", "Home");
            // The model-bound Student is passed unchanged to the repository, which alone decides
            // whether the delete succeeds.
            if (repo.DeleteUser(std) == true)
            {
                Session["s_del"] = null;
                return RedirectToAction("ViewUsers", "Admin");
            }
            else
            {
                // A non-null marker records the failed delete, and both branches redirect to the
                // same list page.
                Session["s_del"] = "asd";
                return RedirectToAction("ViewUsers", "Admin");
            }
        }
        /// <summary>
        /// This action has no session check, so any caller can store a message; success goes to
        /// Home/Contact and failure to Home/Index.
        /// </summary>
        public ActionResult SaveMessage(AdminMessage msg)
        {
            if (repo.SaveMessage(msg) == true)
                return RedirectToAction("Contact", "Home");
            else
                return RedirectToAction("Index", "Home");
        }
        public ActionResult ViewMessages()
        {
            if (Session["login"] == null || Session["isAdmin"] == null)
                return RedirectToAction("Index", "Home");
            // Only the boolean result is used, and no model is passed to the view.
            if (repo.ReadMessage() == true)
            {
                return View();
            }
            else
                return RedirectToAction("Index", "Home");
        }
        /// <summary>
        /// All six strings are forwarded unchanged to DelPubMsg. Success returns the admin to
        /// ViewMessages.
        /// </summary>
        public ActionResult DelPublicMsg(string n, string e, string p, string s, string sb, string m)
        {
            if (Session["login"] == null || Session["isAdmin"] == null)
                return RedirectToAction("Index", "Home");
            if (repo.DelPubMsg(n, e, p, s, sb, m) == true)
                return RedirectToAction("ViewMessages", "Admin");
            else
                return RedirectToAction("Index", "Home");
        }
    }
}
