/*
 * These tests call StudentController actions with in-memory sessions and check the results against
 * the stored rows. They cover sign-up with its refusals, the login-guarded home page, profile
 * editing, roll-number search and profile viewing. Every student is made unique with Site.SignUp,
 * or by prefixing a letter to an existing student's fields, so the tests do not collide in the
 * shared database.
 */
using System.Linq;
using System.Web;
using System.Web.Mvc;
using DralaTec.Controllers;
using DralaTec.Models;
using Xunit;

namespace DralaTec.Tests
{
    public class StudentTests
    {
        private static StudentController Students(Site.Session session)
        {
            return Site.Join(new StudentController(new StudentRepository()), session);
        }

        /// <summary>
        /// The file has a .txt name and a non-zero length, which makes it a posted upload that is
        /// not an image.
        /// </summary>
        private class TextFile : HttpPostedFileBase
        {
            public override string FileName { get { return "notes.txt"; } }
            public override int ContentLength { get { return 5; } }
        }

        [Fact]
        public void SignUpStoresAUserAndRefusesTakenEmptyOrNonImage()
        {
            var taken = Site.SignUp();
            // The "n" prefix makes each field differ from taken, so this sign-up should succeed.
            var std = new Student { username = "n" + taken.username, password = "pw", rollnumber = "n" + taken.rollnumber, email = "n" + taken.email };
            Site.AssertRedirect(Students(new Site.Session()).SignUp(std, null), "Index", "Home");
            // The stored row gets type "user", although the posted student never set a type.
            Assert.Equal("user", new SocialClubDbEntities1().Students.Single(x => x.username == std.username).type);

            // This reuses taken's username with a fresh roll number, so only the username clash
            // can cause the error.
            var again = new Student { username = taken.username, password = "pw", rollnumber = "x" + taken.rollnumber };
            Assert.NotNull(((ViewResult)Students(new Site.Session()).SignUp(again, null)).ViewBag.Error);
            var empty = new Student { username = null, password = "pw", rollnumber = "y" + taken.rollnumber };
            Assert.NotNull(((ViewResult)Students(new Site.Session()).SignUp(empty, null)).ViewBag.Error);

            var session = new Site.Session();
            var text = new Student { username = "t" + taken.username, password = "pw", rollnumber = "t" + taken.rollnumber };
            Assert.IsType<ViewResult>(Students(session).SignUp(text, new TextFile()));
            // The refusal is reported through the session key "imgcheck" rather than through
            // ViewBag, and no row is stored.
            Assert.NotNull(session["imgcheck"]);
            Assert.False(new SocialClubDbEntities1().Students.Any(x => x.username == text.username));
        }

        [Fact]
        public void UserHomeNeedsALogin()
        {
            Site.AssertRedirect(Students(new Site.Session()).UserLogin(), "Index", "Home");
            var session = new Site.Session();
            var std = Site.SignUp(session);
            Assert.Same(std, ((ViewResult)Students(session).UserLogin()).Model);
        }

        [Fact]
        public void EditedProfileIsSavedAndIsTheSessionsStudent()
        {
            var session = new Site.Session();
            var std = Site.SignUp(session);
            // Saving unchanged values must keep the old password working, as the next login check
            // shows.
            var same = new Student { username = std.username, password = std.password, email = std.email };
            Site.AssertRedirect(Students(session).EditProfile(same, null), "UserLogin", "Student");
            Assert.True(new StudentRepository().LoginVerify(std.username, "pw"));
            // The posted student has no Id, yet the row with std.Id changes, so the edit must
            // target the session's student.
            var edited = new Student { username = "e" + std.username, password = "new", fullname = "Edited", email = std.email, currsemester = 5 };
            Site.AssertRedirect(Students(session).EditProfile(edited, null), "UserLogin", "Student");
            var saved = new SocialClubDbEntities1().Students.Single(x => x.Id == std.Id);
            Assert.Equal(new[] { edited.username, "Edited" }, new[] { saved.username, saved.fullname });
            Assert.True(new StudentRepository().LoginVerify(edited.username, "new"));
            // The session's student is refreshed as well as the database row.
            Assert.Equal("Edited", ((Student)session["userlog"]).fullname);
        }

        [Fact]
        public void SearchFindsARollNumberAndNotAnUnknownOne()
        {
            var session = new Site.Session();
            Site.SignUp(session);
            var other = Site.SignUp();
            Assert.Equal(other.Id, ((Student)((ViewResult)Students(session).Search(other.rollnumber)).Model).Id);
            var none = (ViewResult)Students(session).Search("unknown roll number");
            // An unknown roll number gives a view with a null model and an error message, not a
            // redirect.
            Assert.Null(none.Model);
            Assert.NotNull(none.ViewBag.Error);
        }

        [Fact]
        public void ViewProfileShowsThePostsOrTheCommentsAuthor()
        {
            var session = new Site.Session();
            var me = Site.SignUp(session);
            var author = Site.SignUp();
            var commenter = Site.SignUp();
            var post = new Post { postcontent = "hello" };
            new PostRepository().CreatePost(post, Site.NewGroup(author), author);
            var comment = new Comment { comment1 = "hi" };
            new CommentRepository().AddComment(comment, post.Id, commenter.Id);

            // Click records the post in the session, so the next ViewProfile shows the post's
            // author.
            Site.Join(new GroupController(new GroupRepository()), session).Click(post.Id);
            Assert.Equal(author.Id, ((Student)((ViewResult)Students(session).ViewProfile()).Model).Id);
            Site.Join(new GroupController(new GroupRepository()), session).ImgClick(comment.Id);
            Assert.Equal(commenter.Id, ((Student)((ViewResult)Students(session).ViewProfile()).Model).Id);
            // After one view, the choice is used up and the profile falls back to the logged-in
            // student.
            Assert.Equal(me.Id, ((Student)((ViewResult)Students(session).ViewProfile()).Model).Id);
        }
    }
}
