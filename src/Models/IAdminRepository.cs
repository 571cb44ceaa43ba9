/*
 * Declares the admin operations: deleting a student, saving and reading admin messages, and
 * DelPubMsg with six string arguments.
 */
using System;
using System.Web;

namespace DralaTec.Models
{
    public interface IAdminRepository
    {
        bool DeleteUser(Student std);
       bool SaveMessage(AdminMessage msg);
        bool ReadMessage();
        bool DelPubMsg(String n,String e ,String p ,String s ,String sb,String m);
    }
}
