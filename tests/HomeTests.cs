/*
 * Tests for HomeController's admin seeding, login routing and log-out, and for storing a contact
 * message, all against the real database. Home builds the controller with name and passwd as
 * request values, which Login then reads.
 */
using System.Collections.Specialized;
using System.Linq;
using System.Web.Mvc;
using DralaTec.Controllers;
using DralaTec.Models;
using Xunit;

namespace DralaTec.Tests
{
    public class HomeTests
    {
        private static HomeController Home(Site.Session session, string name = null, string passwd = null)
        {
            return Site.Join(new HomeController(), session, new NameValueCollection { { "name", name }, { "passwd", passwd } });
        }

        [Fact]
        public void IndexSeedsTheAdminOnce()
        {
            // Index runs twice on fresh sessions, and exactly one admin student must exist
            // afterwards.
            Assert.IsType<ViewResult>(Home(new Site.Session()).Index());
            Assert.IsType<ViewResult>(Home(new Site.Session()).Index());
            Assert.Equal(1, new SocialClubDbEntities1().Students.Count(x => x.type == "admin"));
        }

        [Fact]
        public void UserAndAdminLogInToTheirPagesAndAWrongPasswordIsFlagged()
        {
            // Index runs first so the admin account exists before the admin login below.
            Home(new Site.Session()).Index();
            var user = Site.SignUp();
            var session = new Site.Session();
            // The student made by Site.SignUp logs in with "pw" and lands on Student/UserLogin
            // without isAdmin being set.
            Site.AssertRedirect(Home(session, user.username, "pw").Login(), "UserLogin", "Student");
            Assert.Null(session["isAdmin"]);

            session = new Site.Session();
            // The seeded admin lands on Admin/AdminLogin, whose view model is the admin student.
            Site.AssertRedirect(Home(session, "siteadmin", "CHANGE_ME").Login(), "AdminLogin", "Admin");
            var page = Site.Join(new AdminController(new AdminRepository()), session).AdminLogin();
            Assert.Equal("admin", ((Student)Assert.IsType<ViewResult>(page).Model).type);

            session = new Site.Session();
            // A wrong password returns to Home/Index with f_login set and login left null.
            Site.AssertRedirect(Home(session, user.username, "wrong").Login(), "Index", "Home");
            Assert.NotNull(session["f_login"]);
            Assert.Null(session["login"]);
        }

        [Fact]
        public void LogOutClearsTheSession()
        {
            var session = new Site.Session();
            Site.SignUp(session);
            Site.AssertRedirect(Home(session).LogOut(), "Index", "Home");
            // LogOut must leave the session with no keys at all.
            Assert.Equal(0, session.Count);
        }

        [Fact]
        public void ContactMessageIsStoredAsNew()
        {
            var msg = new AdminMessage { name = "Ann", email = "ann@club.example", subject = "Hi", message = System.Guid.NewGuid().ToString() };
            var admin = Site.Join(new AdminController(new AdminRepository()), new Site.Session());
            // SaveMessage redirects to Home/Contact, and the row, found by its Guid message text,
            // has status "new".
            Site.AssertRedirect(admin.SaveMessage(msg), "Contact", "Home");
            Assert.Equal("new", new SocialClubDbEntities1().AdminMessages.Single(x => x.message == msg.message).status);
        }
    }
}
