/*
 * Lifecycle states of an asset download, from not started through complete, failed or pending
 * removal.
 */
namespace PrivoDex.Core.ApiLib.Models.ValueObjects
{
	public enum DownloadStatus
	{
		NotStarted,
		InProgress,
		Complete,
		PendingRemove,
		Failed,
		Unknown,
		New = NotStarted,
		Start = NotStarted,
		Downloading = InProgress,
		Downloaded = Complete,
		Removing = PendingRemove
	}
}
