/*
 * Carries the profile edits to save for the current user: name, description and an avatar path,
 * all as plain strings.
 */
namespace PrivoDex.Core.Messaging.Messages
{
    public class SaveCurrentUserProfileMessage
    {
        public SaveCurrentUserProfileMessage(string name, string description, string avatarPath)
        {
            Name = name;
            Description = description;
            AvatarPath = avatarPath;
        }
        public string Name { get; }
        public string Description { get; }
        public string AvatarPath { get; }
    }
}
