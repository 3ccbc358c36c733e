/*
 * Lets the user take or choose an image or video with the device's camera or gallery apps. Each
 * result is copied into a temporary folder, where images are downsampled and recompressed as JPEG
 * and videos are transcoded, and the file URIs of those copies are returned. OpenMediaPicker
 * checks that the needed activities exist, prepares the folder, and starts CaptureMediaAsync or
 * PickMediaAsync without awaiting it. That method completes the shared TaskCompletionSource once
 * the user and the compression steps are done. Errors come back as a MediaPickerResult holding a
 * MediaPickerError rather than as a faulted task, and when more than one media type is allowed an
 * alert asks which one to use.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Provider;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.Exceptions;
using PrivoDex.Core.ApiLib.Logging;
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using PrivoDex.Droid.Controls;
using PrivoDex.Droid.Extensions;
using MvvmCross;

namespace PrivoDex.Droid.Utilities.Platform
{
    public class MediaPicker : IMediaPicker
    {
        /// <summary>
        /// Resolved from the MvvmCross container when the type is first initialized, so ILogManager
        /// must be registered before MediaPicker is first used.
        /// </summary>
        private static readonly ILogger Logger = Mvx.IoCProvider.Resolve<ILogManager>().GetLog();

        private readonly IDialogProvider _dialogProvider;
        /// <summary>
        /// Holds every file this class writes. Returned URIs point into it, and
        /// ClearMediaPickerTempFolder may delete it with all its contents.
        /// </summary>
        private readonly string _temporaryMediaPickerFolder;

        /// <summary>
        /// Resolved on each access, so it refers to whichever activity is on top at that moment.
        /// </summary>
        private Activity CurrentActivity => MvvmCross.Mvx.IoCProvider.Resolve<MvvmCross.Platforms.Android.IMvxAndroidCurrentTopActivity>().Activity;
        /// <summary>
        /// An 18-character local time stamp, down to ten-thousandths of a second, used to keep
        /// temporary file names apart. If two names built with the same prefix get the same stamp,
        /// the FileMode.CreateNew streams below throw.
        /// </summary>
        private string CurrentTimeStamp => DateTime.Now.ToString("yyyyMMddHHmmssffff");

        public MediaPicker(IDialogProvider dialogProvider)
        {
            _dialogProvider = dialogProvider;
            var externalFilesFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures);
            // Only the path is computed here; the folder itself is created by
            // ClearMediaPickerTempFolder.
            _temporaryMediaPickerFolder = Path.Combine(externalFilesFolder, "MediaPickerTempFiles");
        }

        /// <summary>
        /// Both the video and the image intent must resolve to an installed activity. A device that
        /// handles only one of them reports false even when the caller asks for that type alone.
        /// </summary>
        public bool CanOpenMediaPicker(MediaPickerSource source)
        {
            switch (source)
            {
                case MediaPickerSource.Camera:
                    return ResolveActivity(CreateCaptureVideoIntent()) != null &&
                           ResolveActivity(CreateCaptureImageIntent()) != null;
                case MediaPickerSource.Gallery:
                    return ResolveActivity(CreatePickVideoIntent()) != null &&
                           ResolveActivity(CreatePickImageIntent()) != null;
                default:
                    // Any other enum value throws instead of returning false.
                    throw new ArgumentOutOfRangeException(nameof(source), source, null);
            }
        }

        public Task<MediaPickerResult> OpenMediaPicker(MediaPickerOptions options)
        {
            // The returned task is completed either in the catch block below or later by
            // CaptureMediaAsync or PickMediaAsync.
            var taskCompletionSource = new TaskCompletionSource<MediaPickerResult>();

            try
            {
                // An empty MediaTypes list is rejected here, which also keeps
                // ResolveSelectedMediaPickerType from indexing into an empty list.
                if (!CanOpenMediaPicker(options.Source) || !options.MediaTypes.Any())
                {
                    // This message is only logged; the caller receives the generic localized error
                    // set in the catch block.
                    throw new Exception($"Cannot open MediaPicker for source: {options.Source}");
                }

                // Runs before any capture or pick so the folder exists when the copy methods
                // create files in it.
                ClearMediaPickerTempFolder(options.ClearIntermediateFiles);

                switch (options.Source)
                {
                    case MediaPickerSource.Camera:
                        // Not awaited, so OpenMediaPicker returns the pending task at once.
                        // Exceptions in the started method are caught and turned into results
                        // inside that method, not here.
                        CaptureMediaAsync(options, taskCompletionSource);
                        break;
                    case MediaPickerSource.Gallery:
                        PickMediaAsync(options, taskCompletionSource);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(options.Source), options.Source, null);
                }
            }
            catch (Exception exception)
            {
                Logger.Error(exception.Message);

                var error = new MediaPickerError(LocalizationResources.MediaPickerUnexpectedError);
                var result = new MediaPickerResult(options, error);

                // Errors are delivered as a result, so the caller's task completes normally
                // instead of faulting.
                taskCompletionSource.SetResult(result);
            }

            return taskCompletionSource.Task;
        }

        private static ComponentName ResolveActivity(Intent intent)
        {
            // Uses the package manager of the activity from the CurrentActivity plugin, whereas
            // the rest of the class uses the MvvmCross top activity. A null ComponentName means no
            // installed app handles the intent.
            return intent.ResolveActivity(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.PackageManager);
        }

        private static Intent CreateCaptureVideoIntent()
        {
            return new Intent(MediaStore.ActionVideoCapture);
        }

        private static Intent CreateCaptureImageIntent()
        {
            return new Intent(MediaStore.ActionImageCapture);
        }

        private static Intent CreatePickVideoIntent()
        {
            return new Intent(Intent.ActionPick, MediaStore.Video.Media.ExternalContentUri);
        }

        private static Intent CreatePickImageIntent()
        {
            return new Intent(Intent.ActionPick, MediaStore.Images.Media.ExternalContentUri);
        }

        private async Task CaptureMediaAsync(MediaPickerOptions options,
            TaskCompletionSource<MediaPickerResult> taskCompletionSource)
        {
            try
            {
                // When more than one media type is allowed, an alert is shown first.
                var mediaType = await ResolveSelectedMediaPickerType(options.MediaTypes);

                switch (mediaType)
                {
                    case MediaPickerMediaType.Image:
                        var imageUri = await CaptureImageAsync(options);
                        // A null URI means the camera did not return Ok; the result then carries
                        // no file.
                        var imageFile = imageUri == null ? null : new MediaPickerFile(imageUri, MediaPickerMediaType.Image);
                        var imageResult = new MediaPickerResult(options, imageFile);
                        taskCompletionSource.SetResult(imageResult);
                        break;
                    case MediaPickerMediaType.Video:
                        var videoUri = await CaptureVideoAsync(options);
                        var videoFile = videoUri == null ? null : new MediaPickerFile(videoUri, MediaPickerMediaType.Video);
                        var videoResult = new MediaPickerResult(options, videoFile);
                        taskCompletionSource.SetResult(videoResult);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(mediaType), mediaType, null);
                }
            }
            catch (MediaPickerException exception)
            {
                // Messages from MediaPickerException are passed to the user unchanged. Other
                // exceptions are logged and replaced by the generic localized message.
                var error = new MediaPickerError(exception.Message);
                var result = new MediaPickerResult(options, error);
                taskCompletionSource.SetResult(result);
            }
            catch (Exception exception)
            {
                Logger.Error(exception.Message);

                var error = new MediaPickerError(LocalizationResources.MediaPickerUnexpectedError);
                var result = new MediaPickerResult(options, error);

                taskCompletionSource.SetResult(result);
            }
        }

        private async Task PickMediaAsync(MediaPickerOptions options, TaskCompletionSource<MediaPickerResult> taskCompletionSource)
        {
            try
            {
                var mediaPickerMediaType = await ResolveSelectedMediaPickerType(options.MediaTypes);

                switch (mediaPickerMediaType)
                {
                    case MediaPickerMediaType.Image:
                        var imageUris = await PickImageAsync(options);
                        // A cancelled pick arrives as an empty list, giving a result with zero
                        // files.
                        var imageFiles = imageUris.Select(uri => new MediaPickerFile(uri, MediaPickerMediaType.Image)).ToList();
                        var imageResult = new MediaPickerResult(options, imageFiles);
                        taskCompletionSource.SetResult(imageResult);
                        break;
                    case MediaPickerMediaType.Video:
                        var videoUris = await PickVideoAsync(options);
                        var videoFiles = videoUris.Select(uri => new MediaPickerFile(uri, MediaPickerMediaType.Video)).ToList();
                        var videoResult = new MediaPickerResult(options, videoFiles);
                        taskCompletionSource.SetResult(videoResult);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("mediaType", mediaPickerMediaType, null);
                }
            }
            catch (MediaPickerException exception)
            {
                var error = new MediaPickerError(exception.Message);
                var result = new MediaPickerResult(options, error);
                taskCompletionSource.SetResult(result);
            }
            catch (Exception exception)
            {
                Logger.Error(exception.Message);

                var error = new MediaPickerError(LocalizationResources.MediaPickerUnexpectedError);
                var result = new MediaPickerResult(options, error);

                taskCompletionSource.SetResult(result);
            }
        }

        private async Task<MediaPickerMediaType> ResolveSelectedMediaPickerType(IEnumerable<MediaPickerMediaType> mediaTypes)
        {
            var mediaTypeList = mediaTypes.ToList();

            // Any list of two or more entries shows the alert: a true answer selects Video and
            // false selects Image. For example, [Image, Video] asks the user, while [Video]
            // returns Video without a prompt.
            if (mediaTypeList.Count > 1)
            {
                var resultChoice = await _dialogProvider.DisplayAlert(LocalizationResources.AttachMediaPromptTitle,
                    LocalizationResources.AttachMediaPromptMessage,
                    LocalizationResources.AttachMediaVideo, LocalizationResources.AttachMediaImage);
                return resultChoice ? MediaPickerMediaType.Video : MediaPickerMediaType.Image;
            }
            else
            {
                return mediaTypeList[0];
            }
        }

        private async Task<Uri> CaptureImageAsync(MediaPickerOptions options)
        {
            // Builds the values for a new MediaStore image entry, with date taken and date
            // modified both set to the current time in milliseconds.
            var values = new ContentValues();

            var javaTime = Java.Lang.JavaSystem.CurrentTimeMillis();
            values.Put(MediaStore.Images.ImageColumns.DateTaken, javaTime);
            values.Put(MediaStore.Images.ImageColumns.DateModified, javaTime);

            // Insert creates the entry and returns its content URI. The camera app writes the
            // photo there, and CompressImageAsync reads it back from there.
            var capturedImageUri = CurrentActivity.ContentResolver.Insert(MediaStore.Images.Media.ExternalContentUri, values);

            var intent = CreateCaptureImageIntent();
            // With ExtraOutput, the camera app stores the photo in the entry above rather than
            // returning it in the result.
            intent.PutExtra(MediaStore.ExtraOutput, capturedImageUri);

            var result = await StartActivityForResultHelper.Current.StartActivityForResult(intent, RequestCodes.CaptureImage);

            // Any result other than Ok, such as the user backing out of the camera, gives null.
            if (result.ResultCode != Result.Ok)
            {
                return null;
            }

            // The as cast is not checked for null, so CreateBusyAlert must return a
            // BusyAlertDialog or the Display call throws.
            var dialog = _dialogProvider.CreateBusyAlert(LocalizationResources.MediaPickerOptimisingSelectedMediaMessage) as BusyAlertDialog;

            await dialog.Display();

            try
            {
                // Reads the photo from the MediaStore entry created above; result.Data is not used
                // on this path.
                return await CompressImageAsync(capturedImageUri, options);
            }
            finally
            {
                // Closes the busy dialog even if compression throws; the exception still reaches
                // CaptureMediaAsync.
                await dialog.Cancel();
            }
        }

        private async Task<Uri> CaptureVideoAsync(MediaPickerOptions options)
        {
            var intent = CreateCaptureVideoIntent();
            // The camera app receives a quality extra derived from the compression level, and the
            // recording is still transcoded afterwards.
            intent.PutExtra(MediaStore.ExtraVideoQuality, options.CompressionLevel.ToCaptureVideoCompressionLevel());

            var result = await StartActivityForResultHelper.Current.StartActivityForResult(intent, RequestCodes.CaptureVideo);

            if (result.ResultCode != Result.Ok)
            {
                return null;
            }

            var dialog = _dialogProvider.CreateBusyAlert(LocalizationResources.MediaPickerOptimisingSelectedMediaMessage) as BusyAlertDialog;

            Action<int, int> progressAction = (current, total) =>
            {
                // Integer percentage: for example, current 37 of total 200 gives 3700 / 200 = 18.
                // A total of 0 would throw DivideByZeroException inside the callback.
                var progress = current * 100 / total;

                dialog.Message =
                    LocalizationResources.VideoCompressionProgressDialogMessage.Replace("{0}", progress.ToString());
            };

            // The placeholder is filled by plain text replacement rather than string.Format,
            // starting at 0 before the dialog appears.
            dialog.Message = LocalizationResources.VideoCompressionProgressDialogMessage.Replace("{0}", "0");

            await dialog.Display();

            try
            {
                // Unlike image capture, the recorded video is read from the URI the camera app
                // returns in result.Data.
                return await CompressVideoAsync(result.Data.Data, options, progressAction);
            }
            finally
            {
                await dialog.Cancel();
            }
        }

        private async Task<IList<Uri>> PickImageAsync(MediaPickerOptions options)
        {
            var intent = CreatePickImageIntent();

            // Multiple selection is only requested, which is why both ClipData and Data are
            // handled below.
            if (options.AllowMultipleSelection)
            {
                intent.PutExtra(Intent.ExtraAllowMultiple, true);
            }

            var result = await StartActivityForResultHelper.Current.StartActivityForResult(intent, RequestCodes.PickImage);

            var resultUris = new List<Uri>();

            // A cancelled pick returns the empty list without showing the busy dialog.
            if (result.ResultCode != Result.Ok)
            {
                return resultUris;
            }

            var dialog = _dialogProvider.CreateBusyAlert(LocalizationResources.MediaPickerOptimisingSelectedMediaMessage) as BusyAlertDialog;

            await dialog.Display();

            try
            {
                // Several picked items arrive in ClipData; a single pick comes back as Data.
                if (result.Data.ClipData != null)
                {
                    // Items are compressed one at a time in selection order. The first exception
                    // ends the loop, the finally block closes the dialog, and no URIs from this
                    // batch reach the caller.
                    for (var i = 0; i < result.Data.ClipData.ItemCount; i++)
                    {
                        var clipDataItem = result.Data.ClipData.GetItemAt(i);
                        var compressedImageUri = await CompressImageAsync(clipDataItem.Uri, options);

                        if (compressedImageUri != null)
                        {
                            resultUris.Add(compressedImageUri);
                        }
                    }
                }
                else
                {
                    var compressedImageUri = await CompressImageAsync(result.Data.Data, options);

                    if (compressedImageUri != null)
                    {
                        resultUris.Add(compressedImageUri);
                    }
                }
            }
            finally
            {
                await dialog.Cancel();
            }

            return resultUris;
        }

        private async Task<IList<Uri>> PickVideoAsync(MediaPickerOptions options)
        {
            var intent = CreatePickVideoIntent();

            if (options.AllowMultipleSelection)
            {
                intent.PutExtra(Intent.ExtraAllowMultiple, true);
            }

            var result = await StartActivityForResultHelper.Current.StartActivityForResult(intent, RequestCodes.PickVideo);

            // Source URIs are all collected before the busy dialog opens and are then transcoded
            // one by one.
            var sourceUris = new List<Android.Net.Uri>();
            var resultUris = new List<Uri>();

            if (result.ResultCode != Result.Ok)
            {
                return resultUris;
            }

            if (result.Data.ClipData != null)
            {
                for (var i = 0; i < result.Data.ClipData.ItemCount; i++)
                {
                    var clipDataItem = result.Data.ClipData.GetItemAt(i);
                    sourceUris.Add(clipDataItem.Uri);
                }
            }
            else
            {
                sourceUris.Add(result.Data.Data);
            }

            var dialog = _dialogProvider.CreateBusyAlert(LocalizationResources.MediaPickerOptimisingSelectedMediaMessage) as BusyAlertDialog;

            // One callback serves every video in the batch, and nothing in it tracks which file is
            // being processed.
            Action<int, int> progressAction = (current, total) =>
            {
                var progress = current * 100 / total;

                dialog.Message = LocalizationResources.VideoCompressionProgressDialogMessage.Replace("{0}", progress.ToString());
            };

            dialog.Message = LocalizationResources.VideoCompressionProgressDialogMessage.Replace("{0}", "0");

            await dialog.Display();

            try
            {
                foreach (var sourceUri in sourceUris)
                {
                    var compressedVideoUri = await CompressVideoAsync(sourceUri, options, progressAction);

                    if (compressedVideoUri != null)
                    {
                        resultUris.Add(compressedVideoUri);
                    }
                }
            }
            finally
            {
                // Runs whether all videos finished or one threw. After a throw, the exception
                // reaches PickMediaAsync and none of the batch's URIs are returned.
                await dialog.Cancel();
            }

            return resultUris;
        }

        private async Task<Uri> CompressImageAsync(Android.Net.Uri imageUri, MediaPickerOptions options)
        {
            // Two files are used: a raw copy of the source, deleted in the finally block, and the
            // compressed output, whose path is returned.
            var inputImageFilePath = Path.Combine(_temporaryMediaPickerFolder, $"tempmediapickerimage{CurrentTimeStamp}.jpg");
            var inputImageFile = new Java.IO.File(inputImageFilePath);

            var outputImageFilePath = Path.Combine(_temporaryMediaPickerFolder, $"tempmediapickercompressedimage{CurrentTimeStamp}.jpg");
            var outputImageFile = new Java.IO.File(outputImageFilePath);
            // Marks the output for deletion when the Java VM exits normally; until then it stays
            // at the returned path.
            outputImageFile.DeleteOnExit();

            try
            {
                // Save image stream to inputImageFilePath
                using (var outputStream = new FileStream(inputImageFilePath, FileMode.CreateNew, FileAccess.ReadWrite))
                {
                    // The content resolver opens the content URI from the camera or gallery.
                    // Copying it first gives BitmapUtility a plain file to decode.
                    using (var inputStream = CurrentActivity.ContentResolver.OpenInputStream(imageUri))
                    {
                        await inputStream.CopyToAsync(outputStream);
                    }
                }

                // Downsample the image stored at inputImageFilePath and save the result to outputImageFilePath
                var downsampleSize = options.DownsampleImageSize == Size.Empty ? new Size(1000, 1000) : options.DownsampleImageSize;
                // Decodes from the local copy through a file URI, not from the original content
                // URI.
                var bitmap = await BitmapUtility.GetBitmapSample(CurrentActivity, Android.Net.Uri.FromFile(inputImageFile), downsampleSize.Width, downsampleSize.Height);
                var compressQuality = options.CompressionLevel.ToImageCompressionLevel();

                // CreateNew throws if a file with this name already exists, rather than
                // overwriting it.
                using (var outputStream = new FileStream(outputImageFilePath, FileMode.CreateNew, FileAccess.ReadWrite))
                using (var memoryStream = new MemoryStream())
                {
                    bitmap.Compress(Android.Graphics.Bitmap.CompressFormat.Jpeg, compressQuality, memoryStream);
                    // Rewinds to the start; otherwise CopyToAsync would begin at the end of the
                    // written JPEG and copy nothing.
                    memoryStream.Seek(0, SeekOrigin.Begin);
                    await memoryStream.CopyToAsync(outputStream);
                }

                // Check the orientation stored in the input image and restore it in the output image (downsampled and compressed)
                BitmapUtility.RestoreBitmapOrientationExifTag(inputImageFilePath, outputImageFilePath);
            }
            finally
            {
                // Only the raw copy is removed here. If an earlier step threw, a partly written
                // output may remain and the exception goes to the caller.
                inputImageFile.Delete();
            }

            return new Uri(outputImageFilePath);
        }

        /// <summary>
        /// If transcoding fails, the uncompressed copy is returned instead, so callers get a file
        /// that may not be compressed. The output file is deleted so only one of the two remains.
        /// If the source cannot be copied, the error goes to the caller.
        /// </summary>
        private async Task<Uri> CompressVideoAsync(Android.Net.Uri videoUri, MediaPickerOptions options, Action<int, int> progressCallback)
        {
            var inputVideoFilePath = Path.Combine(_temporaryMediaPickerFolder, $"tempmediapickervideo{CurrentTimeStamp}.mp4");
            var outputVideoFilePath = Path.Combine(_temporaryMediaPickerFolder, $"tempmediapickercompressedvideo{CurrentTimeStamp}.mp4");
            // Records whether a complete copy of the source exists, which decides in the catch
            // block between returning that copy and rethrowing.
            var inputVideoSaved = false;

            try
            {
                // Save video stream to inputVideoFilePath
                using (var outputStream = new FileStream(inputVideoFilePath, FileMode.CreateNew, FileAccess.ReadWrite))
                {
                    using (var inputStream = CurrentActivity.ContentResolver.OpenInputStream(videoUri))
                    {
                        await inputStream.CopyToAsync(outputStream);
                    }
                }
                // Set only after both streams are closed, so true means the whole copy is on disk.
                inputVideoSaved = true;

                // Save compressed video to outputVideoFilePath
                await VideoCompressionUtility.Transcode(inputVideoFilePath, outputVideoFilePath, options.CompressionLevel.ToTranscodeVideoCompressionLevel(), progressCallback);

                // Delete original video as we just needed the compressed one. 
                if (System.IO.File.Exists(inputVideoFilePath))
                {
                    System.IO.File.Delete(inputVideoFilePath);
                }

                // On success the transcoded file is returned and the raw copy is gone.
                return new Uri(outputVideoFilePath);
            }
            catch
            {
                // Delete the compressed video as something went wrong.
                if (System.IO.File.Exists(outputVideoFilePath))
                {
                    System.IO.File.Delete(outputVideoFilePath);
                }

                // Without a whole copy of the source there is no video to return.
                if (!inputVideoSaved)
                    throw;

                // Return the original video as we don't have a valid compressed file.
                return new Uri(inputVideoFilePath);
            }                       
        }

        /// <summary>
        /// The folder is recreated empty when clearIntermediateFiles is true. When the flag is
        /// false, an existing folder is left alone and a missing one is created.
        /// </summary>
        private void ClearMediaPickerTempFolder(bool clearIntermediateFiles)
        {
            if(!clearIntermediateFiles && System.IO.Directory.Exists(_temporaryMediaPickerFolder))
            {
                return;
            }

            if (System.IO.Directory.Exists(_temporaryMediaPickerFolder))
            {
                // The recursive delete also removes files whose URIs earlier calls returned.
                System.IO.Directory.Delete(_temporaryMediaPickerFolder, true);
            }

            // CreateDirectory does nothing if the folder already exists and creates any missing
            // parent folders.
            System.IO.Directory.CreateDirectory(_temporaryMediaPickerFolder);
        }
    }
}
