/*
 * A group created by a student (creator), with its posts and memberships; the constructor starts
 * both collections empty so a new group can take children before it is saved.
 */
namespace DralaTec.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class Group
    {
        public Group()
        {
            this.Posts = new HashSet<Post>();
            this.Group_Members = new HashSet<Group_Members>();
        }
    
        public int Id { get; set; }
        public string title { get; set; }
        public Nullable<int> creator { get; set; }
        public string time { get; set; }
    
        public virtual Student Student { get; set; }
        public virtual ICollection<Post> Posts { get; set; }
        public virtual ICollection<Group_Members> Group_Members { get; set; }
    }
}
