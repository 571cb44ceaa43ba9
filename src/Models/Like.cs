/*
 * Entity for one student's like of one post; PostRepository.AddLike fills all of its fields.
 */
namespace DralaTec.Models
{
    using System;
    
    public partial class Like
    {
        public int Id { get; set; }
        public Nullable<int> postId { get; set; }
        public Nullable<int> userId { get; set; }
        /// <summary>
        /// Stored as DateTime.Now.ToString(), so its format follows the server's current culture.
        /// </summary>
        public string time { get; set; }
    
        public virtual Student Student { get; set; }
        public virtual Post Post { get; set; }
    }
}
