/*
 * Entity for a post in a group, with its comments, likes, group and creating student.
 */
namespace DralaTec.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class Post
    {
        /// <summary>
        /// Creating the collections here lets comments and likes be added to a new post before it
        /// is saved. It also gives image a non-null default.
        /// </summary>
        public Post()
        {
            this.Comments = new HashSet<Comment>();
            this.Likes = new HashSet<Like>();
            image = "empyt";
        }
    
        public int Id { get; set; }
        /// <summary>
        /// Set from the group passed to CreatePost. RemovePost does not read it.
        /// </summary>
        public Nullable<int> groupid { get; set; }
        public Nullable<int> creatorid { get; set; }
        public string postcontent { get; set; }
        public string time { get; set; }
        public string image { get; set; }
    
        public virtual ICollection<Comment> Comments { get; set; }
        public virtual Group Group { get; set; }
        public virtual Student Student { get; set; }
        public virtual ICollection<Like> Likes { get; set; }
    }
}
