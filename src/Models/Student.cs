/*
 * Entity for a registered student or admin, with every related collection StudentRepository and
 * the other repositories reach through it.
 */
namespace DralaTec.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class Student
    {
        /// <summary>
        /// Every string field starts as "empty" rather than null. AddUser rejects a username or
        /// password left at "empty", so a Student whose credentials were never set cannot register.
        /// </summary>
        public Student()
        {
            this.Comments = new HashSet<Comment>();
            this.Groups = new HashSet<Group>();
            this.Posts = new HashSet<Post>();
            this.Group_Members = new HashSet<Group_Members>();
            this.Likes = new HashSet<Like>();
            this.Messages = new HashSet<Message>();
            this.Messages1 = new HashSet<Message>();
            username = "empty";
            password = "empty";
            fullname = "empty";
            email = "empty";
            address = "empty";
            contact = "empty";
            // AddUser treats roll numbers as unique. Two registrations that both leave rollnumber
            // at "empty" collide, and the second is rejected.
            rollnumber = "empty";
            currsemester = 0;
            img = "empty";
            type = "empty";

        }
    
        public int Id { get; set; }
        public string username { get; set; }
        /// <summary>
        /// After AddUser this holds "salt:hash" from HashPassword, not the plain password.
        /// </summary>
        public string password { get; set; }
        public string fullname { get; set; }
        public string email { get; set; }
        public string address { get; set; }
        public string contact { get; set; }
        /// <summary>
        /// This is the lookup key for SendMessage, SearchStudent and DoesUserExist(String).
        /// </summary>
        public string rollnumber { get; set; }
        public Nullable<int> currsemester { get; set; }
        public string img { get; set; }
        /// <summary>
        /// AddUser always sets "user" and AddAdmin sets "admin"; AddAdmin checks this value to
        /// decide whether to seed.
        /// </summary>
        public string type { get; set; }
    
        public virtual ICollection<Comment> Comments { get; set; }
        public virtual ICollection<Group> Groups { get; set; }
        public virtual ICollection<Post> Posts { get; set; }
        public virtual ICollection<Group_Members> Group_Members { get; set; }
        public virtual ICollection<Like> Likes { get; set; }
        public virtual ICollection<Message> Messages { get; set; }
        public virtual ICollection<Message> Messages1 { get; set; }
    }
}
