/*
 * Hands a document to another app for viewing. StartDocumentPreview looks up the MIME type and
 * shows a cancelable busy dialog. It then lets PreviewDocumentResolver produce a file URI under
 * the temp folder and renames that file after the title. Finally it turns the file into a
 * FileProvider content URI and launches an ACTION_VIEW intent. IsBusy is shared state that rejects
 * overlapping calls until the current call finishes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

using Android.Content;

using AndroidX.Core.Content;

using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using PrivoDex.Core.Controllers;
using PrivoDex.Core.Utilities;
using PrivoDex.Droid.Controls;
using PrivoDex.Droid.Exceptions;
using PrivoDex.Droid.Utilities;

namespace PrivoDex.Droid.Controllers
{
    public class DocumentPreviewController : IDocumentPreviewController
    {
        /// <summary>
        /// Folder under the app's Personal directory, handed to each new PreviewDocumentResolver as
        /// its working location.
        /// </summary>
        private readonly string _tempDocumentsPath;
        private IPlatformServices _platformServices;

        public DocumentPreviewController(IPlatformServices platformServices)
        {
            _platformServices = platformServices;

            var documentsPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            _tempDocumentsPath = Path.Combine(documentsPath, "TempDownloads");
        }

        public bool IsBusy { get; private set; }

        /// <summary>
        /// Returns true only when the viewer intent was started; every failure or cancellation
        /// returns false. A call made while another is running returns false at once and leaves the
        /// flag untouched.
        /// </summary>
        public async Task<bool> StartDocumentPreview(string title, string path)
        {
            if (IsBusy)
            {
                return false;
            }
            IsBusy = true;

            // An unknown type ends the call here with an error alert, before any dialog exists, so
            // IsBusy must be reset on this path as well.
            var mimeType = MimeTypeUtility.GetMimeType(path);
            if (string.IsNullOrEmpty(mimeType))
            {
                await OnError(LocalizationResources.DocumentPreviewControllerLoadError);
                IsBusy = false;
                return false;
            }

            var success = false;
            var cancellationTokenSource = new CancellationTokenSource();
            var alertDialog = _platformServices.DialogProvider.CreateBusyAlert(LocalizationResources.DocumentPreviewControllerDialogText) as BusyAlertDialog;
            var documentResolver = new PreviewDocumentResolver(_tempDocumentsPath);

            // Closing the busy dialog cancels the token passed to the resolver.
            EventHandler cancellationHandler = (sender, e) =>
            {
                cancellationTokenSource.Cancel();
            };

            try
            {
                await alertDialog.Display();
                // Cancellation becomes possible only after the dialog is displayed; the handler is
                // detached again in finally.
                alertDialog.Cancelable = true;
                alertDialog.Dialog.CancelEvent += cancellationHandler;
                var resolvedUri = await documentResolver.ResolveForPreview(path, cancellationTokenSource.Token);
                var renamedUri = RenameDocument(resolvedUri, title);
                InitDocumentPreview(renamedUri, mimeType);
                success = true;
            }
            catch (TaskCanceledException)
            {
                // Task was canceled, do nothing
            }
            catch (DocumentPreviewControllerException ex)
            {
                // Controller-specific failures show their own message; any other exception gets
                // the generic load-error text below.
                await OnError(ex.Message);
            }
            catch (Exception ex)
            {
                await OnError(LocalizationResources.DocumentPreviewControllerLoadError);
            }
            finally
            {
                // Runs on every way out of the try, including success, error and cancellation,
                // detaching the handler before the dialog is closed.
                alertDialog.Dialog.CancelEvent -= cancellationHandler;
                await alertDialog.Cancel();
            }

            // Reset only after the dialog is closed, so a new preview can start only once this one
            // is fully done.
            IsBusy = false;
            return success;
        }

        private Task OnError(string message)
        {
            return _platformServices.DialogProvider.DisplayAlert("Error", message, "OK");
        }

        /// <summary>
        /// The read-grant flag lets the receiving app open a URI served by the non-exported
        /// provider.
        /// </summary>
        private void InitDocumentPreview(Uri documentUri, string mimeType)
        {
            var nativeUri = ResolveDocumentNativeUri(documentUri);

            var intent = new Intent(Intent.ActionView);
            intent.SetDataAndType(nativeUri, mimeType);
            intent.SetFlags(ActivityFlags.GrantReadUriPermission);

            var activityHelper = StartActivityForResultHelper.Current;

            activityHelper.CanStartActivity(intent);

            activityHelper.StartActivity(intent);
        }

        private Android.Net.Uri ResolveDocumentNativeUri(Uri uri)
        {
            var activity = StartActivityForResultHelper.Current.EventSourceActivity;
            var file = new Java.IO.File(uri.AbsolutePath).AbsoluteFile;
            var photoURI = FileProvider.GetUriForFile(activity, activity.PackageName + ".fileprovider", file);

            var components = new List<string>
            {
                photoURI.Scheme + "://" + photoURI.Authority
            };
            components.AddRange(photoURI.PathSegments);
            components.Remove(photoURI.LastPathSegment);
            components.Add(photoURI.LastPathSegment);

            return Android.Net.Uri.Parse(string.Join("/", components));
        }

        /// <summary>
        /// Renames the resolved file after the title, keeping the old extension, so "x1.pdf" with
        /// title "Q1 report" becomes "Q1_report.pdf". Spaces, '/', '#' and '?' become '_' so the
        /// new name stays one path segment. File.Move throws if the target already exists, and
        /// StartDocumentPreview reports that as a load error.
        /// </summary>
        private Uri RenameDocument(Uri uri, string title)
        {
            var oldFileName = Path.GetFileNameWithoutExtension(uri.AbsoluteUri);
            var extension = Path.GetExtension(uri.AbsoluteUri);

            var uriFixed = new Uri(uri.AbsoluteUri.Replace(oldFileName + extension, title.Replace(" ", "_").Replace("/", "_").Replace("#", "_").Replace("?", "_") + extension));
            File.Move(uri.AbsolutePath, uriFixed.AbsolutePath);

            return uriFixed;
        }
    }
}
