/*
 * Handles the home page, login and logout. Login checks the posted "name" and "passwd" fields
 * through StudentRepository, stores the returned Student under "userlog" and sets "login". It sets
 * "isAdmin" only when the student's type is "admin", and the other controllers gate their actions
 * on these keys. LogOut empties the whole session.
 */
using System;
using System.Web;
using System.Web.Mvc;
using DralaTec.Models;

namespace DralaTec.Controllers
{
    public class HomeController : Controller
    {
        /// <summary>
        /// Created directly instead of injected. GetStudent takes no arguments and is called only
        /// right after LoginVerify succeeds.
        /// </summary>
        StudentRepository repo = new StudentRepository();
        //
        // GET: /Home/
        public ActionResult Index()
        {
            Session["imgcheck"] = null;
            Session["i_img"] = null;
            // AddAdmin runs on every visit to the home page.
            repo.AddAdmin();
            return View();
        }

        [HttpPost]
        public ActionResult Login()
        {
            Session["f_login"] = null;
            Session["imgcheck"] = null;
            string rollNum = Request["name"];
            string passwd = Request["passwd"];
            if (repo.LoginVerify(rollNum, passwd) == true)
            {
                Session["login"] = "abc";
                Student std = repo.GetStudent();
                Session["userlog"] = std;
                // An admin goes to AdminLogin, and every other student to UserLogin.
                if (std.type.Equals("admin"))
                {
                    Session["isAdmin"] = "ad";
                    return RedirectToAction("AdminLogin", "Admin");
                }
                // Clears any admin flag left by an earlier login in the same session.
                Session["isAdmin"] = null;
                return RedirectToAction("UserLogin", "Student");
            }
            else
            {
                Session["login"] = null;
                Session["userlog"] = null;
                // This is the only place f_login is set non-null; most other actions reset it.
                Session["f_login"] = "fail";
                return RedirectToAction("Index","Home");
            }
            
        }

        //
        // GET: /Home/LogOut
       
        public ActionResult LogOut()
        {
            Session["login"] =  null ;
            Session["userlog"] = null;
            Session["f_login"] = null;
            Session["imgcheck"] = null;
            // Clear also removes isAdmin and every other key not nulled above.
            Session.Clear();
            return RedirectToAction("Index", "Home");
        }
        public ActionResult Contact()
        {
            Session["f_login"] = null;
            Session["imgcheck"] = null;
            Session["i_img"] = null;
            return View();
        }

    }
}
