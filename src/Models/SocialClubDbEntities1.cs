/*
 * EF Core context over PostgreSQL that the shown repositories and controllers each create with
 * new. It has one DbSet per table, reads its connection from configuration and defines the
 * relations between the tables. Each relation is bound to its navigation pair through an explicit
 * foreign key and set to cascade, so deleting a student, group or post removes the rows that hang
 * from it.
 */
using System.Configuration;
using Microsoft.EntityFrameworkCore;

namespace DralaTec.Models
{
    // The site's data context: EF Core on PostgreSQL, with the connection string of the same name.
    public partial class SocialClubDbEntities1 : DbContext
    {
        public virtual DbSet<Student> Students { get; set; }
        public virtual DbSet<Group> Groups { get; set; }
        public virtual DbSet<Group_Members> Group_Members { get; set; }
        public virtual DbSet<Post> Posts { get; set; }
        public virtual DbSet<Comment> Comments { get; set; }
        public virtual DbSet<Like> Likes { get; set; }
        public virtual DbSet<Message> Messages { get; set; }
        public virtual DbSet<AdminMessage> AdminMessages { get; set; }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // Throws NullReferenceException when the configuration has no connection string named
            // SocialClubDbEntities1.
            string connection = ConfigurationManager.ConnectionStrings["SocialClubDbEntities1"].ConnectionString;
            // EnableRetryOnFailure makes Npgsql retry transient errors; transactions started by
            // the user must then run through the execution strategy.
            optionsBuilder.UseNpgsql(connection, o => o.EnableRetryOnFailure());
        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            // Deleting a student removes the groups they created, and deleting a group removes its
            // memberships and, below, its posts.
            modelBuilder.Entity<Group>().HasOne(x => x.Student).WithMany(x => x.Groups).HasForeignKey(x => x.creator).OnDelete(DeleteBehavior.Cascade);
            modelBuilder.Entity<Group_Members>().HasOne(x => x.Group).WithMany(x => x.Group_Members).HasForeignKey(x => x.group_id).OnDelete(DeleteBehavior.Cascade);
            modelBuilder.Entity<Group_Members>().HasOne(x => x.Student).WithMany(x => x.Group_Members).HasForeignKey(x => x.user_id).OnDelete(DeleteBehavior.Cascade);
            modelBuilder.Entity<Post>().HasOne(x => x.Group).WithMany(x => x.Posts).HasForeignKey(x => x.groupid).OnDelete(DeleteBehavior.Cascade);
            modelBuilder.Entity<Post>().HasOne(x => x.Student).WithMany(x => x.Posts).HasForeignKey(x => x.creatorid).OnDelete(DeleteBehavior.Cascade);
            modelBuilder.Entity<Comment>().HasOne(x => x.Post).WithMany(x => x.Comments).HasForeignKey(x => x.postid).OnDelete(DeleteBehavior.Cascade);
            modelBuilder.Entity<Comment>().HasOne(x => x.Student).WithMany(x => x.Comments).HasForeignKey(x => x.userid).OnDelete(DeleteBehavior.Cascade);
            // Likes and comments go with their post, which the tests rely on when a post or group
            // is deleted.
            modelBuilder.Entity<Like>().HasOne(x => x.Post).WithMany(x => x.Likes).HasForeignKey(x => x.postId).OnDelete(DeleteBehavior.Cascade);
            modelBuilder.Entity<Like>().HasOne(x => x.Student).WithMany(x => x.Likes).HasForeignKey(x => x.userId).OnDelete(DeleteBehavior.Cascade);
            // Message points at Student twice, sentto through Student/Messages and sentfrom
            // through Student1/Messages1, both cascading; PostgreSQL accepts the several cascade
            // paths this makes.
            modelBuilder.Entity<Message>().HasOne(x => x.Student).WithMany(x => x.Messages).HasForeignKey(x => x.sentto).OnDelete(DeleteBehavior.Cascade);
            modelBuilder.Entity<Message>().HasOne(x => x.Student1).WithMany(x => x.Messages1).HasForeignKey(x => x.sentfrom).OnDelete(DeleteBehavior.Cascade);
        }
    }
}
