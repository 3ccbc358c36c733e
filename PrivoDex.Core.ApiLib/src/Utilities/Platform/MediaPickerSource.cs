/*
 * Where picked media comes from: the camera or the library.
 */
namespace PrivoDex.Core.ApiLib.Utilities.Platform
{
	public enum MediaPickerSource
	{
		Camera,

		Library,

		Gallery = Library,

		PhotoLibrary = Library
	}
}
