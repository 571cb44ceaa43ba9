/*
 * Lets students send, read and delete private messages. The sender and the inbox owner come from
 * the "userlog" session Student, while the recipient is picked by roll number from the request.
 * Sending and deleting go through IMessageRepository, and DelMessage first checks in the data
 * context that the message was sent to the current student. CheckRollNum is a JSON lookup against
 * the Students table.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using DralaTec.Models;

namespace DralaTec.Controllers
{
    public class MessageController : Controller
    {
        private IMessageRepository repo;
        SocialClubDbEntities1 de = new SocialClubDbEntities1();
        public MessageController(IMessageRepository obj)
        {
            repo = obj;
        }
        public ActionResult ViewInbox()
        {
            Session["f_login"] = null;
            Session["imgcheck"] = null;
            if (Session["login"] != null)
            {
                Student std = (Student)Session["userlog"];
                // Only the boolean is used, and a false result sends the user home.
                if (repo.ReadMsg(std.Id) == true)
                    return View();
                else
                    return RedirectToAction("Index", "Home");
            }
            else
                return RedirectToAction("Index", "Home");
        }
        public ActionResult SendMessage()
        {
            if (Session["login"] != null)
            {
                return View();
            }
            else
                return RedirectToAction("Index", "Home");
        }
        public ActionResult SendMsg(Message msg)
        {
            if (Session["login"] == null)
                return RedirectToAction("Index", "Home");
            // sentfrom always comes from the session, overriding any posted value.
            msg.sentfrom = ((Student)Session["userlog"]).Id;
            // The rollNumb field names the recipient; if SendMessage returns false, the user goes
            // back to the compose page.
            string rollnum = Request["rollNumb"];
            if (repo.SendMessage(msg, rollnum) == true)
            {
                return RedirectToAction("SentMessages", "Message");
            }
            else
                return RedirectToAction("SendMessage", "Message");
        }
        public ActionResult SentMessages()
        {
            if (Session["login"] != null)
            {
                return View();
            }
            else
                return RedirectToAction("Index", "Home");
        }
        public ActionResult DelMessage(int id)
        {
            Session["f_login"] = null;
            Session["imgcheck"] = null;
            Student std = (Student)Session["userlog"];
            // Only the recipient (sentto) may delete, and every outcome redirects to the inbox.
            if (Session["login"] != null && de.Messages.Any(x => x.Id == id && x.sentto == std.Id) && repo.DeleteMsg(id) == true)
            {
                return RedirectToAction("ViewInbox", "Message");
            }
            else
                return RedirectToAction("ViewInbox", "Message");
        }
        public JsonResult CheckRollNum()
        {
            string name = Request["rollnumb"];
            // SingleOrDefault throws if more than one student has this roll number.
            var nameexists = de.Students.Where(x => x.rollnumber == name).SingleOrDefault();
            if (nameexists == null)
            {
                // Returns true when no student has the roll number: an unused roll number gives
                // true and a taken one gives false. GET requests are allowed.
                return Json(true, JsonRequestBehavior.AllowGet);
            }
            return Json(false, JsonRequestBehavior.AllowGet);
        }
    }
}
