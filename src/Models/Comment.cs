/*
 * A comment row: postid and userid are the foreign keys behind Post and Student, both cascading on
 * delete; time holds DateTime.Now as text.
 */
namespace DralaTec.Models
{
    using System;
    
    public partial class Comment
    {
        public int Id { get; set; }
        public Nullable<int> postid { get; set; }
        public Nullable<int> userid { get; set; }
        public string comment1 { get; set; }
        public string time { get; set; }
    
        public virtual Post Post { get; set; }
        public virtual Student Student { get; set; }
    }
}
