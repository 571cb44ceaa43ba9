/*
 * Site connects controllers to an in-memory session and a form-backed request, standing in for the
 * web server. It also creates unique students and groups through the repositories and checks
 * redirect results. The static constructor makes sure the database exists before any helper runs.
 * The tests share that one database, so parallel test runs are turned off for the assembly.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using DralaTec.Models;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DralaTec.Tests
{
    // Joins a controller to a session and a request as the site does, against the tests' database.
    public static class Site
    {
        /// <summary>
        /// This runs once, on the first use of Site, before any repository call the helpers make.
        /// </summary>
        static Site()
        {
            using (var de = new SocialClubDbEntities1())
                de.Database.EnsureCreated();
        }

        public static T Join<T>(T controller, Session session, NameValueCollection form = null) where T : Controller
        {
            // A null form becomes an empty collection, so reading any request key gives null
            // instead of failing.
            controller.ControllerContext = new ControllerContext(new Context(session, form ?? new NameValueCollection()), new RouteData(), controller);
            return controller;
        }

        // A new student stored by StudentRepository.AddUser, and a session that has logged it in.
        public static Student SignUp(Session session = null)
        {
            // The twelve hex characters of a GUID make the username, roll number and email unique
            // across runs. For example, key "3f2a9c01b7de" gives username "u3f2a9c01b7de".
            string key = Guid.NewGuid().ToString("N").Substring(0, 12);
            var std = new Student { username = "u" + key, password = "pw", rollnumber = "r" + key, email = key + "@club.example", fullname = "Student " + key };
            Assert.True(new StudentRepository().AddUser(std));
            if (session != null)
            {
                session["login"] = "abc";
                // The session holds this same instance, so tests can check reference identity
                // against it.
                session["userlog"] = std;
            }
            return std;
        }

        // A new group created by a student through GroupRepository.AddGroup.
        public static Group NewGroup(Student creator)
        {
            var group = new Group { title = "g" + Guid.NewGuid().ToString("N"), creator = creator.Id };
            Assert.True(new GroupRepository().AddGroup(group));
            return group;
        }

        public static void AssertRedirect(ActionResult result, string action, string controller)
        {
            // IsType fails the test when the action returned a view or any other result instead of
            // a route redirect.
            var redirect = Assert.IsType<RedirectToRouteResult>(result);
            Assert.Equal(action, redirect.RouteValues["action"]);
            Assert.Equal(controller, redirect.RouteValues["controller"]);
        }

        /// <summary>
        /// A missing key reads as null, as with a real session. The other session members keep the
        /// base class behaviour, which throws NotImplementedException.
        /// </summary>
        public class Session : HttpSessionStateBase
        {
            private readonly Dictionary<string, object> values = new Dictionary<string, object>();
            public override object this[string name]
            {
                get { object value; return values.TryGetValue(name, out value) ? value : null; }
                set { values[name] = value; }
            }
            public override void Clear() { values.Clear(); }
            public override int Count { get { return values.Count; } }
        }

        private class Request : HttpRequestBase
        {
            private readonly NameValueCollection form;
            public Request(NameValueCollection form) { this.form = form; }
            /// <summary>
            /// The indexer reads only the form, so a controller sees only the values passed to
            /// Join.
            /// </summary>
            public override string this[string key] { get { return form[key]; } }
            public override NameValueCollection Form { get { return form; } }
        }

        private class Context : HttpContextBase
        {
            private readonly Session session;
            private readonly Request request;
            public Context(Session session, NameValueCollection form) { this.session = session; request = new Request(form); }
            public override HttpSessionStateBase Session { get { return session; } }
            public override HttpRequestBase Request { get { return request; } }
        }
    }
}
