/*
 * Kind of media to pick: photo (0) or video (1).
 */
namespace PrivoDex.Core.ApiLib.Utilities.Platform
{
	public enum MediaPickerMediaType
	{
		Photo = 0,

        Video = 1,

		Image = Photo,
	}
}
