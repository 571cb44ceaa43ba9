/*
 * A contact message sent to the site admins; AdminRepository sets status to "new" on save and to
 * "read" when ReadMessage runs.
 */
namespace DralaTec.Models
{
    using System;
    
    public partial class AdminMessage
    {
        public int Id { get; set; }
        public string name { get; set; }
        public string email { get; set; }
        public string phone { get; set; }
        public string status { get; set; }
        public string subject { get; set; }
        public string message { get; set; }
    }
}
