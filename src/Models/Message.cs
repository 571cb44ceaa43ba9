/*
 * Entity for a direct message between two students, linked to both by id and navigation
 * properties.
 */
namespace DralaTec.Models
{
    using System;
    
    public partial class Message
    {
        public int Id { get; set; }
        public Nullable<int> sentto { get; set; }
        public Nullable<int> sentfrom { get; set; }
        public string message1 { get; set; }
        public string time { get; set; }
        /// <summary>
        /// Set to "yes" by SendMessage and switched to "no" by ReadMsg.
        /// </summary>
        public string newmsg { get; set; }
    
        public virtual Student Student { get; set; }
        public virtual Student Student1 { get; set; }
    }
}
