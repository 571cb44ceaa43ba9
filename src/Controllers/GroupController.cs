/*
 * Creates, lists, joins, visits and, for admins only, deletes groups. Every action except Click
 * and ImgClick requires the "login" session key. Outcomes reach the views through session flags:
 * "group_created"/"group_error" for AddGroup, "join"/"not_join" for JoinIt, and "n_del" for
 * DeleteGroup, each set to a non-null marker or cleared. VisitGroup, Click and ImgClick store the
 * chosen group or id in the session and then redirect, so Post/VisitedGroup and
 * Student/ViewProfile read their input from the session.
 */
using System;
using System.Web;
using System.Web.Mvc;
using DralaTec.Models;

namespace DralaTec.Controllers
{
    public class GroupController : Controller
    {
        private IGroupRepository repo;
        /// <summary>
        /// Used only for read-only listing: ViewGroups, JoinGroup and ShowGroups each pass its
        /// Groups set through ViewBag.Groups.
        /// </summary>
        SocialClubDbEntities1 de = new SocialClubDbEntities1();
        public GroupController(IGroupRepository obj)
        {
            repo = obj;
        }
        public ActionResult CreateGroup()
        {
            Session["f_login"] = null;
            Session["imgcheck"] = null;
            if (Session["login"] != null)
            {
                // Opening the form clears both outcome flags, so it starts with neither set.
                Session["group_created"] = null;
                Session["group_error"] = null;
                return View();
            }
            else
                return RedirectToAction("Index", "Home");
        }
        public ActionResult AddGroup(Group group)
        {
            Session["f_login"] = null;
            Session["imgcheck"] = null;
            if (Session["login"] == null)
                return RedirectToAction("Index", "Home");
            Student std = ( Student)Session["userlog"];
            // creator is overwritten with the logged-in student's id, whatever the posted form
            // carried.
            group.creator = std.Id;
            if (repo.AddGroup(group) == true)
            {
                
                // After AddGroup exactly one of the two flags is non-null. The CreateGroup view is
                // rendered directly instead of redirecting.
                Session["group_created"] = "asd";
                Session["group_error"] = null;
                return View("CreateGroup");
            }
            else
            {
                Session["group_created"] = null;
                Session["group_error"] = "asd"; 
                return View("CreateGroup");
            }
         
        }
        //
        // GET: /Group/DeleteGroup
        public ActionResult DeleteGroup(Group group)
        {
            Session["f_login"] = null;
            Session["imgcheck"] = null;
            // Deletion needs the admin flag as well as login.
            if (Session["login"] == null || Session["isAdmin"] == null)
                return RedirectToAction("Index", "Home");
            if (repo.RemoveGroup(group) == true)
            {
                Session["n_del"] = null;
                return RedirectToAction("ViewGroups", "Group");
            }
            else
            {
                // As with DeleteStudent, a non-null marker records failure, and both branches
                // redirect to ViewGroups.
                Session["n_del"] = "aasf";
                return RedirectToAction("ViewGroups", "Group");
            }
        }

        //
        // GET: /Group/ViewGroups

        public ActionResult ViewGroups()
        {
            Session["f_login"] = null;
            Session["imgcheck"] = null;
            if (Session["login"] != null)
            {
                ViewBag.Groups = de.Groups;
                // The delete-failure flag is reset each time the list is shown.
                Session["n_del"] = null;
                return View();
            }
            else
                return RedirectToAction("Index","Home");
        }
        //
        // GET: /Group/JoinGroup

        public ActionResult JoinGroup()
        {
            Session["f_login"] = null;
            Session["imgcheck"] = null;
            if (Session["login"] != null)
            {
                ViewBag.Groups = de.Groups;
                // Both join outcome flags are cleared before the join page is shown.
                Session["join"] = null;
                Session["not_join"] = null;
                return View();
            }
            else
                return RedirectToAction("Index", "Home");
        }

        public ActionResult JoinIt(Group group)
        {
            Session["f_login"] = null;
            Session["imgcheck"] = null;
            if (Session["login"] == null)
                return RedirectToAction("Index", "Home");
            Student std = (Student)Session["userlog"];
            // The repository decides membership from the bound group and the session student, and
            // the two flags mirror its result.
            if (repo.JoinGroup(group,std) == true)
            {
                Session["join"] = "as";
                Session["not_join"] = null;
                return View("JoinGroup");

            }
            else
            {
                Session["join"] = null;
                Session["not_join"] = "s";
                return View("JoinGroup");
            }

        }
        
        //
        // GET: /Group/ShowGroups


        public ActionResult ShowGroups()
        {
            Session["f_login"] = null;
            Session["imgcheck"] = null;
            if (Session["login"] != null)
            {
                ViewBag.Groups = de.Groups;
                return View();
            }
            else
                return RedirectToAction("Index", "Home");
        }

        public ActionResult VisitGroup(Group group)
        {
            Session["f_login"] = null;
            Session["imgcheck"] = null;
            if (Session["login"] != null)
            {
                // The whole model-bound group is stored in the session for Post/VisitedGroup to
                // read.
                Session["v_group"] = group;
                return RedirectToAction("VisitedGroup", "Post");
            }
            else
                return RedirectToAction("Index", "Home");
        }
        public ActionResult Click(int id)
        {
            // Neither Click nor ImgClick checks login. Each sets one key and nulls the other (p_id
            // here, c_id in ImgClick), so after either one ViewProfile finds exactly one of them
            // set.
            Session["p_id"] = id;
            Session["c_id"] = null;
            Session["imgcheck"] = null;
            return RedirectToAction("ViewProfile","Student");
        }
        public ActionResult ImgClick(int id)
        {
            Session["c_id"] = id;
            Session["p_id"] = null;
            Session["imgcheck"] = null;
            return RedirectToAction("ViewProfile", "Student");
        }

    }
}
