/*
 * Integration tests for groups, posts, likes and comments that run the controllers against the
 * real database. Each controller is bound by Site.Join to a Site.Session object, and
 * Site.SignUp(session) leaves that session treated as signed in by the actions. Outcomes are read
 * back through fresh contexts, so they reflect what was saved rather than tracked objects. Guids
 * in titles and messages keep rows from different runs apart.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using DralaTec.Controllers;
using DralaTec.Models;
using Xunit;

namespace DralaTec.Tests
{
    public class GroupTests
    {
        /// <summary>
        /// Builds a controller with a new repository and binds it to the given session through
        /// Site.Join.
        /// </summary>
        private static GroupController Groups(Site.Session session)
        {
            return Site.Join(new GroupController(new GroupRepository()), session);
        }

        private static PostController Posts(Site.Session session)
        {
            return Site.Join(new PostController(new PostRepository()), session);
        }

        [Fact]
        public void GroupIsCreatedAndATakenTitleIsRefused()
        {
            var session = new Site.Session();
            Site.SignUp(session);
            // A Guid in the title keeps the group unique when runs share one database.
            string title = "Chess " + System.Guid.NewGuid();
            // A session with no sign-up is sent to Home/Index and creates nothing.
            Site.AssertRedirect(Groups(new Site.Session()).AddGroup(new Group { title = title }), "Index", "Home");
            Groups(session).AddGroup(new Group { title = title });
            Assert.NotNull(session["group_created"]);
            // The second AddGroup with the same title must set group_error, and the count check
            // below shows only one row exists.
            Groups(session).AddGroup(new Group { title = title });
            Assert.NotNull(session["group_error"]);
            Assert.Equal(1, new SocialClubDbEntities1().Groups.Count(x => x.title == title));
        }

        [Fact]
        public void JoiningAddsAMembership()
        {
            var group = Site.NewGroup(Site.SignUp());
            var session = new Site.Session();
            var std = Site.SignUp(session);
            // Joining without a sign-up redirects; a signed-in student gets the JoinGroup view and
            // a Group_Members row.
            Site.AssertRedirect(Groups(new Site.Session()).JoinIt(new Group { Id = group.Id, title = group.title }), "Index", "Home");
            Assert.Equal("JoinGroup", ((ViewResult)Groups(session).JoinIt(new Group { Id = group.Id, title = group.title })).ViewName);
            Assert.NotNull(session["join"]);
            Assert.True(new SocialClubDbEntities1().Group_Members.Any(x => x.group_id == group.Id && x.user_id == std.Id));
        }

        [Fact]
        public void VisitedGroupKeepsTheGroupAndListsANewPost()
        {
            var session = new Site.Session();
            var group = Site.NewGroup(Site.SignUp(session));
            // VisitGroup puts the group in the shared session, where PostController's CreatePost
            // and VisitedGroup read it as v_group.
            Site.AssertRedirect(Groups(session).VisitGroup(new Group { Id = group.Id, title = group.title }), "VisitedGroup", "Post");
            Site.AssertRedirect(Posts(session).CreatePost(new Post { postcontent = "first" }, null), "VisitedGroup", "Post");
            var page = (ViewResult)Posts(session).VisitedGroup();
            Assert.Equal(group.Id, ((Group)page.Model).Id);
            // Exactly one post must be listed for the new group.
            var post = Assert.Single((List<Post>)page.ViewBag.Posts);
            Assert.Equal(new[] { "first", "empyt" }, new[] { post.postcontent, post.image });
        }

        [Fact]
        public void DeletedGroupTakesItsPostsCommentsAndMembers()
        {
            var std = Site.SignUp();
            var group = Site.NewGroup(std);
            var post = new Post();
            // post.Id is read right after CreatePost, so the test relies on the repository setting
            // it before the comment is added.
            new PostRepository().CreatePost(post, group, std);
            new CommentRepository().AddComment(new Comment(), post.Id, std.Id);
            var session = new Site.Session();
            Site.SignUp(session);
            // A signed-in non-admin is sent to Home/Index; setting isAdmin to "ad" lets the delete
            // through to Group/ViewGroups.
            Site.AssertRedirect(Groups(session).DeleteGroup(new Group { Id = group.Id }), "Index", "Home");
            session["isAdmin"] = "ad";
            Site.AssertRedirect(Groups(session).DeleteGroup(new Group { Id = group.Id }), "ViewGroups", "Group");
            var de = new SocialClubDbEntities1();
            // One assertion covers all four tables, resting on the cascade rules from Group down
            // to posts, comments and memberships.
            Assert.False(de.Groups.Any(x => x.Id == group.Id) || de.Posts.Any(x => x.Id == post.Id) || de.Comments.Any(x => x.postid == post.Id) || de.Group_Members.Any(x => x.group_id == group.Id));
        }

        [Fact]
        public void PostIsEditedLikedUnlikedAndDeletedWithItsLikesAndComments()
        {
            var session = new Site.Session();
            var std = Site.SignUp(session);
            var post = new Post { postcontent = "before" };
            new PostRepository().CreatePost(post, Site.NewGroup(std), std);
            // The owner's edit applies. The other student's edit and delete fail the creator
            // check, and a like without a session is ignored, so the content stays "after".
            Posts(session).EditPost(new Post { Id = post.Id, postcontent = "after" });
            var other = new Site.Session();
            Site.SignUp(other);
            Posts(other).EditPost(new Post { Id = post.Id, postcontent = "other" });
            Posts(other).RemovePost(post.Id);
            Posts(new Site.Session()).AddLike(post.Id);
            Assert.Equal("after", new SocialClubDbEntities1().Posts.Single(x => x.Id == post.Id).postcontent);

            Posts(session).AddLike(post.Id);
            Assert.True(new SocialClubDbEntities1().Likes.Any(x => x.postId == post.Id && x.userId == std.Id));
            Posts(session).RemoveLike(post.Id);
            // Checked by post alone, since only this student liked it.
            Assert.False(new SocialClubDbEntities1().Likes.Any(x => x.postId == post.Id));

            Posts(session).AddLike(post.Id);
            new CommentRepository().AddComment(new Comment(), post.Id, std.Id);
            // Removing the post while it has a like and a comment must take both, through the
            // cascade from Post.
            Posts(session).RemovePost(post.Id);
            var de = new SocialClubDbEntities1();
            Assert.False(de.Posts.Any(x => x.Id == post.Id) || de.Likes.Any(x => x.postId == post.Id) || de.Comments.Any(x => x.postid == post.Id));
        }

        [Fact]
        public void CommentGoesThroughSessionAndIsEditedAndRemoved()
        {
            var session = new Site.Session();
            var std = Site.SignUp(session);
            var post = new Post();
            new PostRepository().CreatePost(post, Site.NewGroup(std), std);
            // AddComment only parks the comment in session and redirects to CommentController.
            Site.AssertRedirect(Posts(session).AddComment(new Comment { comment1 = "nice" }, post.Id), "AddComment", "Comment");
            // A fresh session with no sign-up and no parked comment is sent to Group/ShowGroups.
            Site.AssertRedirect(Site.Join(new CommentController(new CommentRepository()), new Site.Session()).AddComment(), "ShowGroups", "Group");
            var comments = Site.Join(new CommentController(new CommentRepository()), session);
            Site.AssertRedirect(comments.AddComment(), "VisitedGroup", "Post");
            var stored = new SocialClubDbEntities1().Comments.Single(x => x.postid == post.Id);
            // The stored comment carries the parked text and the signed-in student's Id as userid.
            Assert.Equal(new object[] { "nice", std.Id }, new object[] { stored.comment1, stored.userid });

            Assert.Equal(stored.Id, ((Comment)((ViewResult)comments.EditComment(stored.Id)).Model).Id);
            comments.UpdateComment(new Comment { Id = stored.Id, comment1 = "edited" });
            var other = new Site.Session();
            Site.SignUp(other);
            // The other student's update and remove are refused, so the text stays "edited".
            Site.Join(new CommentController(new CommentRepository()), other).UpdateComment(new Comment { Id = stored.Id, comment1 = "other" });
            Site.Join(new CommentController(new CommentRepository()), other).RemoveComment(stored.Id);
            Assert.Equal("edited", new SocialClubDbEntities1().Comments.Single(x => x.Id == stored.Id).comment1);
            // The author's RemoveComment deletes the row and returns to VisitedGroup.
            Site.AssertRedirect(comments.RemoveComment(stored.Id), "VisitedGroup", "Post");
            Assert.False(new SocialClubDbEntities1().Comments.Any(x => x.Id == stored.Id));
        }
    }
}
