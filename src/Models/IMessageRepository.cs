/*
 * Contract for MessageRepository; each method reports success or failure as a bool.
 */
using System;
using System.Web;

namespace DralaTec.Models
{
    public interface IMessageRepository
    {
         bool SendMessage(Message msg, String rollnum);
         bool CheckNewMsg();
         bool ReadMsg(int id);
         bool DeleteMsg(int id);
    }
}
