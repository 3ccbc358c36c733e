/*
 * Carries updated admin selector users; the List passed in is stored as is, so later edits to that
 * list show through.
 */
using System.Collections.Generic;
using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.Messaging.Messages
{
    public class UpdateAdminSelectorUserMessage
    {
        public UpdateAdminSelectorUserMessage(List<AdminSelectorUser> adminSelectorUser)
        {
            UpdatedAdminSelectorUsers = adminSelectorUser;
        }

        public List<AdminSelectorUser> UpdatedAdminSelectorUsers { get; }
    }
}
