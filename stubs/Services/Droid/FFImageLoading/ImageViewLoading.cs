// Stand-in for FFImageLoading on Android: TaskParameter.Into/IntoAsync(ImageView) (FFImageLoading),
// ImageViewAsync (FFImageLoading.Views) and the bindable MvxCachedImageView (FFImageLoading.Cross). A loaded picture is shown as a
// BitmapDrawable of the loaded (down-sampled) size; the view is changed on the UI thread.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using FFImageLoading.Args;
using FFImageLoading.Work;

namespace FFImageLoading
{
    public static class TaskParameterExtensions
    {
        /// <summary>Starts the load in the background; the image goes into the view when loaded.</summary>
        public static IScheduledWork Into(this TaskParameter parameters, ImageView imageView)
            => parameters.Schedule(image => ImageViewDrawables.Show(imageView, image));

        /// <summary>Loads, shows the image in the view, then completes; a failed load throws.</summary>
        public static async Task IntoAsync(this TaskParameter parameters, ImageView imageView)
        {
            LoadedImage loaded = null;
            await parameters.RunAsync(image => loaded = image, new ScheduledWork(), true).ConfigureAwait(false);
            if (loaded != null) await ImageViewDrawables.OnUiThread(() => imageView.SetImageDrawable(ImageViewDrawables.ToDrawable(loaded))).ConfigureAwait(false);
        }
    }

    internal static class ImageViewDrawables
    {
        public static void Show(ImageView view, LoadedImage image) => OnUiThread(() => view.SetImageDrawable(ToDrawable(image)));

        /// <summary>The decoded picture scaled to the loaded size, or a blank one (resource id kept) for resources.</summary>
        public static Drawable ToDrawable(LoadedImage image)
        {
            var info = image.Information;
            int width = Math.Max(1, info.CurrentWidth), height = Math.Max(1, info.CurrentHeight);
            Bitmap bitmap = null;
            if (image.Data != null)
            {
                // A picture Android cannot decode becomes a blank bitmap of the header size, with
                // no error raised, where FFImageLoading would report a failed load.
                try { bitmap = BitmapFactory.DecodeStream(new System.IO.MemoryStream(image.Data)); }
                catch (Exception) { bitmap = null; }
            }
            bitmap = bitmap == null ? Bitmap.CreateBitmap(width, height, Bitmap.Config.Argb8888) : Bitmap.CreateScaledBitmap(bitmap, width, height, true);
            return new BitmapDrawable(bitmap) { ResourceId = ResourceIdOf(info.Path) };
        }

        /// <summary>"res:name.png" or "name.png" names a drawable resource by file name.</summary>
        public static int ResourceIdOf(string path)
        {
            if (string.IsNullOrEmpty(path) || path.Contains("://") || System.IO.Path.IsPathRooted(path)) return 0;
            var name = System.IO.Path.GetFileNameWithoutExtension(path.StartsWith("res:") ? path.Substring(4) : path);
            return ResourceIdRegistry.GetId("drawable", name);
        }

        public static Task OnUiThread(Action action)
        {
            var looper = Looper.MainLooper;
            if (looper.IsCurrentThread || looper.LoopThread == null)
            {
                action();
                return Task.CompletedTask;
            }
            var done = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            new Handler(looper).Post(() =>
            {
                try { action(); done.SetResult(true); }
                catch (Exception e) { done.SetException(e); }
            });
            return done.Task;
        }
    }
}

namespace FFImageLoading.Views
{
    /// <summary>The ImageView that image loads go into.</summary>
    [Register("ffimageloading.views.ImageViewAsync")]
    public class ImageViewAsync : ImageView
    {
        public ImageViewAsync(Context context) : base(context) { }
        public ImageViewAsync(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ImageViewAsync(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected ImageViewAsync(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }
}

namespace FFImageLoading.Cross
{
    /// <summary>
    /// An ImageView that loads ImagePath (http(s) address, file path or "res:" compiled resource)
    /// whenever it is set, showing LoadingPlaceholderImagePath meanwhile and ErrorPlaceholderImagePath
    /// on failure, and raises OnSuccess/OnError/OnFinish (off the UI thread).
    /// </summary>
    [Register("ffimageloading.cross.MvxCachedImageView")]
    public class MvxCachedImageView : FFImageLoading.Views.ImageViewAsync
    {
        string _imagePath;
        IScheduledWork _work;

        public MvxCachedImageView(Context context) : base(context) { }
        public MvxCachedImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public MvxCachedImageView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected MvxCachedImageView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public event EventHandler<SuccessEventArgs> OnSuccess;
        public event EventHandler<ErrorEventArgs> OnError;
        public event EventHandler<FinishEventArgs> OnFinish;

        public double DownsampleWidth { get; set; }
        public double DownsampleHeight { get; set; }
        public string LoadingPlaceholderImagePath { get; set; }
        public string ErrorPlaceholderImagePath { get; set; }
        public List<ITransformation> Transformations { get; set; } = new List<ITransformation>();

        public string ImagePath
        {
            get => _imagePath;
            set
            {
                if (_imagePath == value) return;
                _imagePath = value;
                ReloadImage();
            }
        }

        /// <summary>Cancels a running load and starts one for ImagePath (none when it is empty).</summary>
        public virtual void ReloadImage()
        {
            _work?.Cancel();
            _work = null;
            ShowPlaceholder(LoadingPlaceholderImagePath);
            var parameters = Load(_imagePath);
            if (parameters == null) return;
            // The down-sample size here only sets the drawable's size, and the transformations
            // never alter the picture, unlike FFImageLoading, which decodes at the smaller size
            // and applies each transformation to the bitmap.
            parameters.DownSample((int)DownsampleWidth, (int)DownsampleHeight)
                .Transform(Transformations ?? new List<ITransformation>())
                .Success((information, result) => OnSuccess?.Invoke(this, new SuccessEventArgs(information, result)))
                .Error(exception =>
                {
                    ShowPlaceholder(ErrorPlaceholderImagePath);
                    OnError?.Invoke(this, new ErrorEventArgs(exception));
                })
                .Finish(work => OnFinish?.Invoke(this, new FinishEventArgs(work)));
            _work = parameters.Into(this);
        }

        static TaskParameter Load(string path)
        {
            if (string.IsNullOrWhiteSpace(path)) return null;
            if (path.StartsWith("res:")) return ImageService.Instance.LoadCompiledResource(path.Substring(4));
            if (path.Contains("://")) return ImageService.Instance.LoadUrl(path);
            if (System.IO.Path.IsPathRooted(path)) return ImageService.Instance.LoadFile(path);
            return ImageService.Instance.LoadCompiledResource(path);
        }

        /// <summary>
        /// Only a resource id is attached to a blank drawable. A file or http(s) placeholder gives
        /// id 0 through ResourceIdOf, unlike FFImageLoading, which loads placeholders from any
        /// source.
        /// </summary>
        void ShowPlaceholder(string path)
        {
            if (string.IsNullOrEmpty(path)) return;
            var id = ImageViewDrawables.ResourceIdOf(path);
            ImageViewDrawables.OnUiThread(() => SetImageDrawable(new Drawable { ResourceId = id }));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _work?.Cancel();
                _work = null;
            }
            base.Dispose(disposing);
        }
    }
}
