/*
 * Entity that links a group to a student by their ids, with navigation properties to both.
 */
namespace DralaTec.Models
{
    using System;
    
    public partial class Group_Members
    {
        public Nullable<int> group_id { get; set; }
        public Nullable<int> user_id { get; set; }
        public int Id { get; set; }
    
        public virtual Group Group { get; set; }
        public virtual Student Student { get; set; }
    }
}
