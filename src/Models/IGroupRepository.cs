/*
 * Declares group operations: creating, joining and removing groups, plus two title-based lookups
 * that return bools.
 */
using System;
using System.Web;

namespace DralaTec.Models
{
    public interface IGroupRepository
    {
        bool AddGroup(Group group);

        bool JoinGroup(Group group, Student std);

        bool RemoveGroup(Group group);
        bool DoesGroupExist(String title);
        bool IsGroup(String title);
       

        
    }
}
