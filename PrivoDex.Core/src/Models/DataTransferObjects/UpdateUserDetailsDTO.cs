/*
 * Changes to a user's details: name, description, admin flag and file upload data.
 */
using PrivoDex.Core.ApiLib.Models.ValueObjects;

namespace PrivoDex.Core.Models.DataTransferObjects
{
    public class UpdateUserDetailsDTO
    {
        public string UserName { get; set; }
        public string Description { get; set; }
        public bool IsAdmin { get; set; }

        public FileUploadData FileSourceModel { get; set; }
    }
}
