/*
 * Re-encodes a video file with the TranscoderLib transcoder and awaits the result. Transcode
 * configures audio and video strategies and starts the transcoder with a TranscoderListener. It
 * then awaits a TaskCompletionSource that the listener completes, cancels or faults from the
 * transcoder's callbacks, and forwards progress as a percentage out of 100. After the run, whether
 * it succeeded or not, it compares input and output sizes and logs them with the elapsed time. A
 * reported success that leaves an empty output becomes an exception.
 */
using System;
using System.Threading.Tasks;
using Android.OS;
using PrivoDex.Core.ApiLib.Logging;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using MvvmCross;
using OtaliaStudios.TranscoderLib;
using OtaliaStudios.TranscoderLib.Strategy;
using OtaliaStudios.TranscoderLib.Strategy.Size;
using System.Diagnostics;
using System.IO;
using Java.Lang;
using Console = System.Console;
using Exception = System.Exception;

namespace PrivoDex.Droid.Utilities
{
    public static class VideoCompressionUtility
	{
		/// <summary>
		/// Connects the Java listener callbacks to the awaited task. The TrySet calls mean only the
		/// first completion, cancel or failure takes effect, and later ones are ignored.
		/// </summary>
		private class TranscoderListener : Java.Lang.Object, ITranscoderListener
		{
			private readonly TaskCompletionSource<int> _taskCompletionSource;
			private readonly Action<int,int> _progressCallback;

			public TranscoderListener(TaskCompletionSource<int> taskCompletionSource,Action<int,int> progressCallback)
			{
				_taskCompletionSource = taskCompletionSource;
				_progressCallback = progressCallback;
			}

            public void OnTranscodeCanceled()
			{
				_taskCompletionSource?.TrySetCanceled();
			}

            public void OnTranscodeCompleted(int successCode)
			{
				_taskCompletionSource?.TrySetResult(successCode);
			}

            /// <summary>
            /// Only the Java exception's message is kept, in a new managed exception; its type and
            /// stack are not carried over.
            /// </summary>
            public void OnTranscodeFailed(Throwable exception)
			{
				_taskCompletionSource?.TrySetException(new Exception(exception.Message));
			}

            /// <summary>
            /// Progress arrives as a fraction. For example, 0.376 is reported as (37, 100), because
            /// the int cast truncates.
            /// </summary>
            public void OnTranscodeProgress(double progress)
			{
				_progressCallback?.Invoke((int)(progress * 100), 100);
			}
		}

		public static async Task Transcode(string sourcePath, string targetPath, VideoCompressionLevel compressionLevel, Action<int,int> progressCallback = null)
		{
			var logger = Mvx.IoCProvider.Resolve<ILogManager>().GetLog();
			var stopWatch = Stopwatch.StartNew();
			var taskCompletionSource = new TaskCompletionSource<int>();
			var listener = new TranscoderListener(taskCompletionSource, progressCallback);
			var audioStrategyBuilder = new DefaultAudioStrategy.Builder();
			// Three resizers are registered on the video strategy: a 16/9 aspect ratio, a 0.5
			// fraction and an upper bound of 1280.
			var videoStrategyBuilder = new DefaultVideoStrategy.Builder()
				.AddResizer(new AspectRatioResizer(16 / 9f))
				.AddResizer(new FractionResizer(0.5f))
				.AddResizer(new AtMostResizer(1280));

			// Higher compression maps to a lower bitrate: High uses 1,000,000, Low uses 4,000,000
			// and any other level uses 2,000,000. The value is set on the same builder that is
			// built again when the transcoder starts.
			switch (compressionLevel)
			{
				case VideoCompressionLevel.High:
					videoStrategyBuilder.BitRate(1000000).Build();
					break;
				case VideoCompressionLevel.Low:
					videoStrategyBuilder.BitRate(4000000).Build();
					break;
				default:
					videoStrategyBuilder.BitRate(2000000).Build();
					break;
			}

			try
			{
				// Start the transcoder
				Transcoder.Into(targetPath)
					.AddDataSource(sourcePath)
					.SetAudioTrackStrategy(audioStrategyBuilder.Build())
					.SetVideoTrackStrategy(videoStrategyBuilder.Build())
					.SetListener(listener)
					.Transcode();
				// Waits until the listener settles the task. A cancel surfaces as
				// TaskCanceledException and a failure as the wrapped exception.
				await taskCompletionSource.Task;
			}
			catch (Exception e)
			{
				throw e;
			}
			finally
			{
				stopWatch.Stop();

				// Runs even after a failure or cancel; a missing output file counts as size 0.
				var fileInfo = new FileInfo(sourcePath);
				var compressedFileInfo = new FileInfo(targetPath);
				var uncompressedFileSize = fileInfo.Length;
				var compressedFileSize = compressedFileInfo.Exists ? compressedFileInfo.Length : 0;
				// Integer percentage saved. For example, 10,000,000 bytes in and 2,500,000 out
				// gives 100 - 25 = 75.
				var compressionReduction = 100 - (compressedFileSize * 100 / uncompressedFileSize);

				// Only a run that reported success with an empty or missing output is turned into
				// an error here. After a failure, the original exception propagates instead.
				if (compressedFileSize <= 0 && taskCompletionSource.Task.Status == TaskStatus.RanToCompletion)
				{
					throw new Exception("Video compression failed: empty output file");
				}

				logger.Debug($"Uncompressed file size: {uncompressedFileSize} bytes");
				logger.Debug($"Compressed file size: {compressedFileSize} bytes");
				logger.Debug($"Reduced in size: {compressionReduction} %");
				logger.Debug($"Total compression time : {stopWatch.Elapsed} seconds");
			}
		}
	}
}
