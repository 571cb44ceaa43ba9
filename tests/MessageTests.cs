/*
 * These tests drive MessageController and AdminController through Site.Join against the tests'
 * database and then read the rows back with a fresh SocialClubDbEntities1 to check what was
 * stored. Each test first checks that a session without the needed keys is sent to Home/Index. It
 * then covers sending, reading and deleting student messages, an admin deleting a student with the
 * rows that refer to it, and the public messages that admins mark read and delete.
 */
using System.Collections.Specialized;
using System.Linq;
using DralaTec.Controllers;
using DralaTec.Models;
using Xunit;

namespace DralaTec.Tests
{
    public class MessageTests
    {
        /// <summary>
        /// The roll number goes in the request form under "rollNumb", and a null value leaves that
        /// form entry null.
        /// </summary>
        private static MessageController Messages(Site.Session session, string rollNumb = null)
        {
            return Site.Join(new MessageController(new MessageRepository()), session, new NameValueCollection { { "rollNumb", rollNumb } });
        }

        /// <summary>
        /// The session is logged in, and isAdmin holds the given value, so passing null gives a
        /// logged-in user who is not an admin.
        /// </summary>
        private static AdminController Admin(string isAdmin = "ad")
        {
            var session = new Site.Session();
            session["login"] = "abc";
            session["isAdmin"] = isAdmin;
            return Site.Join(new AdminController(new AdminRepository()), session);
        }

        [Fact]
        public void MessageByRollNumberReachesTheInboxIsReadAndDeleted()
        {
            var sender = new Site.Session();
            var from = Site.SignUp(sender);
            var inbox = new Site.Session();
            var to = Site.SignUp(inbox);
            Site.AssertRedirect(Messages(new Site.Session(), to.rollnumber).SendMsg(new Message()), "Index", "Home");
            // The posted sentfrom is the recipient's Id, but the stored row must hold from.Id, so
            // this checks that the sender is taken from the session.
            Site.AssertRedirect(Messages(sender, to.rollnumber).SendMsg(new Message { sentfrom = to.Id, message1 = "hello" }), "SentMessages", "Message");
            Site.AssertRedirect(Messages(sender, "unknown roll number").SendMsg(new Message { sentfrom = from.Id }), "SendMessage", "Message");
            // Single also proves that the anonymous send and the unknown roll number stored
            // nothing for this recipient.
            var msg = new SocialClubDbEntities1().Messages.Single(x => x.sentto == to.Id);
            Assert.Equal(new object[] { "hello", "yes", from.Id }, new object[] { msg.message1, msg.newmsg, msg.sentfrom });

            // The sender deletes first, and the row must still be there afterwards, because the
            // next lines read it by Id.
            Messages(sender).DelMessage(msg.Id);
            Messages(inbox).ViewInbox();
            Assert.Equal("no", new SocialClubDbEntities1().Messages.Single(x => x.Id == msg.Id).newmsg);
            Messages(inbox).DelMessage(msg.Id);
            Assert.False(new SocialClubDbEntities1().Messages.Any(x => x.Id == msg.Id));
        }

        [Fact]
        public void StudentDeletedByTheAdminIsGoneWithItsRows()
        {
            var std = Site.SignUp();
            var other = Site.SignUp();
            var post = new Post();
            // The post belongs to std but sits in a group created by other, so only std's own rows
            // should go.
            new PostRepository().CreatePost(post, Site.NewGroup(other), std);
            new PostRepository().AddLike(post.Id, std.Id);
            new MessageRepository().SendMessage(new Message { sentfrom = std.Id }, other.rollnumber);
            Site.AssertRedirect(Admin(null).DeleteStudent(new Student { Id = std.Id }), "Index", "Home");
            Site.AssertRedirect(Admin().DeleteStudent(new Student { Id = std.Id }), "ViewUsers", "Admin");
            var de = new SocialClubDbEntities1();
            Assert.False(de.Students.Any(x => x.Id == std.Id) || de.Posts.Any(x => x.Id == post.Id) || de.Likes.Any(x => x.userId == std.Id) || de.Messages.Any(x => x.sentfrom == std.Id));
        }

        [Fact]
        public void PublicMessagesAreMarkedReadAndOneIsDeletedByItsSixFields()
        {
            // A new GUID as the message makes the six-field match in DelPublicMsg hit only this
            // row.
            var msg = new AdminMessage { name = "Ann", email = "ann@club.example", subject = "Hi", message = System.Guid.NewGuid().ToString() };
            new AdminRepository().SaveMessage(msg);
            Site.AssertRedirect(Admin(null).ViewMessages(), "Index", "Home");
            Admin().ViewMessages();
            Assert.Equal("read", new SocialClubDbEntities1().AdminMessages.Single(x => x.Id == msg.Id).status);
            // The six arguments repeat the stored fields, with status now "read".
            Site.AssertRedirect(Admin(null).DelPublicMsg("Ann", "ann@club.example", null, "read", "Hi", msg.message), "Index", "Home");
            Site.AssertRedirect(Admin().DelPublicMsg("Ann", "ann@club.example", null, "read", "Hi", msg.message), "ViewMessages", "Admin");
            Assert.False(new SocialClubDbEntities1().AdminMessages.Any(x => x.Id == msg.Id));
        }
    }
}
