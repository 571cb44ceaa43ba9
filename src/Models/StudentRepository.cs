/*
 * Handles student registration, login, profile updates, roll-number search and seeding the first
 * admin, all through one Entity Framework context. Passwords are stored as PBKDF2 "salt:hash"
 * strings. They are checked in memory by recomputing the hash from the stored salt. The repository
 * keeps state between calls: LoginVerify and UpdateUserProfile set userlog, and SearchStudent sets
 * search_student, which GetStudent and GetFoundStudent return. Callers must therefore reuse the
 * same instance across these calls. Most methods catch every exception and report false.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Security.Cryptography;
using System.Web;

namespace DralaTec.Models
{
    public class StudentRepository:IStudentRepository
    {
        private SocialClubDbEntities1 de = new SocialClubDbEntities1();
        /// <summary>
        /// Null until a LoginVerify or UpdateUserProfile call succeeds on this instance.
        /// </summary>
        public Student userlog {get;  set;}
        public Student search_student { get; set; }


        /// <summary>
        /// The success path runs through the exception. If any student already shares the username,
        /// roll number or email, First succeeds and the method returns false. If none does, First
        /// throws and the catch block performs the insert. An exception from SaveChanges there is
        /// not caught and reaches the caller.
        /// </summary>
        public bool AddUser(Student student)
        {
            try
            {
                var query = from x in de.Students
                            where (x.username == student.username || x.rollnumber == student.rollnumber || x.email == student.email)
                            select x;

                Student std = query.First();
                return false;
            }
            catch (Exception)
            {
                if (String.IsNullOrEmpty(student.username) || String.IsNullOrEmpty(student.password) || student.username.Equals("empty") || student.password.Equals("empty"))
                {
                    return false;
                }

                // Any type set by the caller is overwritten, so this path always creates an
                // ordinary user.
                student.type = "user";
                student.password = HashPassword(student.password);
                de.Students.Add(student);
                de.SaveChanges();
                return true;
            }
           
          
        }

        /// <summary>
        /// The username is filtered in the database, but the password is checked after
        /// AsEnumerable. CheckPassword cannot be translated to SQL. If several rows share the
        /// username, the first whose hash matches is used. If none matches, First throws and the
        /// method returns false.
        /// </summary>
        public bool LoginVerify(String username, String passwd)
        {

            try
            {
                var query = from x in de.Students
                            where x.username == username
                            select x;

                Student s = query.AsEnumerable().First(x => CheckPassword(passwd, x.password));
                userlog = new Student();
                // userlog now refers to the tracked entity from this context, so later changes to
                // it are saved by this repository.
                userlog = s;
                return true;
            }
            catch (Exception)
            {

                return false;
            }
        }

        /// <summary>
        /// oldpasswd is compared directly with the stored column, so the caller must pass the
        /// stored "salt:hash" value, such as GetStudent().password, not the plain password.
        /// </summary>
        public bool UpdateUserProfile(Student std, String oldname, String oldpasswd)
        {
            try
            {
                var query = from x in de.Students
                            where x.username == oldname && x.password == oldpasswd
                            select x;

                Student s = query.First();
                // Rejects the update if another student already uses the new username or email;
                // the student being edited is excluded by Id.
                if (de.Students.Any(x => x.Id != s.Id && (x.username == std.username || x.email == std.email)))
                    return false;
                s.username = std.username;
                // If std.password equals the stored hash, the password is kept; otherwise it is
                // treated as new plain text and hashed. Passing back the loaded value therefore
                // leaves the password unchanged. rollnumber and type are never copied from std.
                s.password = std.password == s.password ? s.password : HashPassword(std.password);
                s.address = std.address;
                s.contact = std.contact;
                s.email = std.email;
                s.currsemester = std.currsemester;
                s.fullname = std.fullname;
                s.img = std.img;
                

                de.Entry(s).State = Microsoft.EntityFrameworkCore.EntityState.Modified;
                de.SaveChanges();
                // Refreshes the logged-in copy so GetStudent reflects the new values.
                userlog = s;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Runs two queries: the existence check, then the load. If several students share the roll
        /// number, the first returned is stored.
        /// </summary>
        public bool SearchStudent(String rollnumber)
        {
            if (DoesUserExist(rollnumber))
            {
                var query = from x in de.Students
                            where x.rollnumber == rollnumber
                            select x;

                Student s = query.First();
                search_student = new Student();
                search_student = s;

                return true;
            }
            return false;
        }

        public Student GetStudent()
        {
            return userlog;
        }

        public Student GetFoundStudent()
        {
            return search_student;
        }

        /// <summary>
        /// Applies the same check as LoginVerify but stores nothing in userlog.
        /// </summary>
        public bool DoesUserExist(String username, String passwd)
        {
            try
            {
                var query = from x in de.Students
                             where x.username == username
                             select x;

                Student s = query.AsEnumerable().First(x => CheckPassword(passwd, x.password));
                return true;
            }
            catch (Exception )
            {
                return false;
            }
        }
        public bool DoesUserExist(String rollnum)
        {
            try
            {
                var query = from x in de.Students
                            where x.rollnumber == rollnum
                            select x;

                Student s = query.First();
                return true;
            }
            catch (Exception )
            {
                return false;
            }
        }

        /// <summary>
        /// Seeds one admin only when no student has type "admin", so repeated calls add nothing
        /// once one exists. If the AdminPassword app setting is missing, HashPassword receives null
        /// and Rfc2898DeriveBytes throws. The empty catch then swallows it and no admin is created.
        /// </summary>
        public void AddAdmin()
        {
            Boolean flag = false;
            try
            {
                var q = from x in de.Students
                        where x.type.Equals("admin")
                        select x;

                // Any returned row sets flag; the loop only tests whether the query is non-empty.
                foreach (var student in q)
                {
                    flag = true;
                    
                }

                if (!flag)
                {
                    Student s = new Student();
                    s.username = "siteadmin";
                    s.address = "Sample Town";
                    s.contact = "0000000000";
                    s.currsemester = 6;
                    s.email = "admin@club.example";
                    s.fullname = "Site Administrator";
                    s.img = "admin.jpg";
                    s.password = HashPassword(ConfigurationManager.AppSettings["AdminPassword"]);
                    s.rollnumber = "admin001";
                    s.type = "admin";
                    de.Students.Add(s);
                    de.SaveChanges();

                }
            }
            catch (Exception)
            {
            }

         
        }

        // A password is stored as its PBKDF2 hash with a random salt: "salt:hash", both in Base64.
        private static string HashPassword(String password)
        {
            // Uses a 16-byte random salt, 10000 SHA-256 iterations and a 32-byte key. These encode
            // to 24 and 44 Base64 characters, so the stored value is 69 characters including the
            // colon.
            using (var kdf = new Rfc2898DeriveBytes(password, 16, 10000, HashAlgorithmName.SHA256))
                return Convert.ToBase64String(kdf.Salt) + ":" + Convert.ToBase64String(kdf.GetBytes(32));
        }

        /// <summary>
        /// Recomputes the hash with the stored salt and compares the whole string. For a stored
        /// value without a colon, the whole string becomes the salt, so either FromBase64String
        /// throws or the comparison fails. The callers' catch blocks turn a throw into false.
        /// </summary>
        private static bool CheckPassword(String password, String stored)
        {
            String salt = stored.Split(':')[0];
            using (var kdf = new Rfc2898DeriveBytes(password, Convert.FromBase64String(salt), 10000, HashAlgorithmName.SHA256))
                return stored == salt + ":" + Convert.ToBase64String(kdf.GetBytes(32));
        }
    }
}
