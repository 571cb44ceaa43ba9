/*
 * Declares registration, login, profile update, roll-number search, existence checks and admin
 * seeding for students.
 */
using System;
using System.Web;

namespace DralaTec.Models
{
    public interface IStudentRepository
    {
        bool AddUser(Student student);
        bool LoginVerify(String username, String passwd);
        bool UpdateUserProfile(Student std, String oldname, String oldpasswd);
        bool SearchStudent(String rollnumber);
        /// <summary>
        /// In StudentRepository, GetStudent returns the student stored by the last successful
        /// LoginVerify or UpdateUserProfile, and GetFoundStudent returns the one stored by
        /// SearchStudent.
        /// </summary>
        Student GetStudent();
        Student GetFoundStudent();

        bool DoesUserExist(String username, String passwd);
        bool DoesUserExist(String rollnum);
        void AddAdmin();


     
    }
}
