/*
 * Compression levels for picked media: low, medium or high.
 */
namespace PrivoDex.Core.ApiLib.Utilities.Platform
{
	public enum MediaPickerCompressionLevel
	{
		     Low,
    Medium,
    High,
	}
}
