/*
 * Compression levels for picked media: low, medium, high or none (no compression).
 */
namespace PrivoDex.Core.ApiLib.Utilities.Platform
{
	public enum MediaPickerCompressionLevel
	{
		     Low,
    Medium,
    High,
		None,
	}
}
