using System;
using System.Linq;
using System.Web;

namespace DralaTec.Models
{
    public class StudentRepository:IStudentRepository
    {
        private SocialClubDbEntities1 de = new SocialClubDbEntities1();
        public Student userlog {get;  set;}
        public Student search_student { get; set; }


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

                student.type = "user";
                de.Students.Add(student);
                de.SaveChanges();
                return true;
            }
           
          
        }

        public bool LoginVerify(String username, String passwd)
        {

            try
            {
                var query = from x in de.Students
                            where x.username == username && x.password == passwd
                            select x;

                Student s = query.First();
                userlog = new Student();
                userlog = s;
                return true;
            }
            catch (Exception)
            {

                return false;
            }
        }

        public bool UpdateUserProfile(Student std, String oldname, String oldpasswd)
        {
            try
            {
                var query = from x in de.Students
                            where x.username == oldname && x.password == oldpasswd
                            select x;

                Student s = query.First();
                s.username = std.username;
                s.password = std.password;
                s.address = std.address;
                s.contact = std.contact;
                s.email = std.email;
                s.currsemester = std.currsemester;
                s.fullname = std.fullname;
                s.img = std.img;
                

                de.Entry(s).State = Microsoft.EntityFrameworkCore.EntityState.Modified;
                de.SaveChanges();
                userlog = s;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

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

        public bool DoesUserExist(String username, String passwd)
        {
            try
            {
                var query = from x in de.Students
                             where x.username == username && x.password == passwd
                             select x;

                Student s = query.First();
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

        public void AddAdmin()
        {
            Boolean flag = false;
            try
            {
                var q = from x in de.Students
                        where x.type.Equals("admin")
                        select x;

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
                    s.password = "CHANGE_ME";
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

    }
}
