/*
 * Holds the string keys for bold, italic, underline, list types, alignments and links, used as
 * formatting attributes in the rich-text editor contracts.
 */
namespace PrivoDex.Core.ApiLib.Controls
{
    public static class QuilljsFormattingAttribute
    {
        public static readonly string Bold = "bold";

	    public static readonly string Italic = "italic";

	    public static readonly string Underline = "underline";

		public static readonly string BulletList = "bullet";

		public static readonly string NumberList = "ordered";

		public static readonly string LeftAlignment = string.Empty;

		/// <summary>
		/// These are static readonly fields rather than const, so they cannot be used as switch
		/// case labels.
		/// </summary>
		public static readonly string CenterAlignment = "center";

		public static readonly string RightAlignment = "right";

		public static readonly string Link = "";
    }
}
