/*
 * A content block for a post's heading and author line. Text raises a change notification while
 * the author fields are plain properties. Whether the author counts as available combines a stored
 * flag with the presence of an author id.
 */
using System;

namespace PrivoDex.Core.Models.ValueObjects
{
    public class ChannelFeedItemTitleBlock : ChannelFeedItemContentBlock
    {
        private string _text;
        private bool _isSimplePostBlock;

        public ChannelFeedItemTitleBlock(Guid blockId, int orderIndex) : this(blockId, orderIndex, false)
        {

        }
        private bool _isAuthorAvailable = true;

        public ChannelFeedItemTitleBlock(Guid blockId, int orderIndex, bool isAdvancedPostBlock) : base(blockId, orderIndex)
        {
            _isSimplePostBlock = isAdvancedPostBlock;
        }

        public string Text
        {
            get { return _text; }
            set
            {
                if (_text == value)
                {
                    return;
                }

                _text = value;
                RaisePropertyChanged();
            }
        }

        public string TextAlignment { get; set; }

        public  System.Windows.Input.ICommand ShowAuthorProfileCommand { get; set; }

        /// <summary>
        /// True only when an author id is set and the flag has not been cleared, for instance by
        /// HideUserAvatar. Setting true while AuthorUserId is still Guid.Empty still reads false,
        /// and the setter stores only the flag and raises no notification.
        /// </summary>
        public bool IsAuthorAvailable { get => AuthorUserId != Guid.Empty && _isAuthorAvailable; set => _isAuthorAvailable = value; }

        public Guid AuthorUserId { get; set; }

        public string AuthorName { get; set; }

        public string AuthorAvatarUrl { get; set; }

        /// <summary>
        /// Returns the same stored text as Text, with no notification of its own.
        /// </summary>
        public string UnwrappedText { get { return _text; } }
    }
}
