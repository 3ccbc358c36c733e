/*
 * Turns an image string into an FFImageLoading load task through a string extension.
 * GetImageSourceBinding classifies the string as a URL, file, embedded or compiled resource and
 * extracts the path, then GetImageLoader picks the matching ImageService loader. A null or empty
 * string gives null.
 */
using System;
using System.IO;
using FFImageLoading;
using FFImageLoading.Work;

namespace PrivoDex.Core.ApiLib.Utilities
{
    public static class FFImageLoadingUtility
    {
		public static TaskParameter GetImageLoader(this string imagePath, TimeSpan? cacheDuration = null)
		{
			var imageSourceBinding = GetImageSourceBinding(imagePath);

			if (imageSourceBinding == null)
			{
				return null;
			}
			
			switch (imageSourceBinding.ImageSource)
			{
				case ImageSource.Url:
					// Only URL loads use cacheDuration; it is ignored for every other source.
					return ImageService.Instance.LoadUrl(imageSourceBinding.Path, cacheDuration);
				case ImageSource.CompiledResource:
					return ImageService.Instance.LoadCompiledResource(imageSourceBinding.Path);
				case ImageSource.Filepath:
					return ImageService.Instance.LoadFile(imageSourceBinding.Path);
				case ImageSource.EmbeddedResource:
					return ImageService.Instance.LoadEmbeddedResource(imageSourceBinding.Path);
                default:
                    return null;
			}
		}
        
        private static ImageSourceBinding GetImageSourceBinding(string imagePath)
        {
            if (string.IsNullOrEmpty(imagePath))
            {
                return null;
            }

            // This is only really needed for the UI builders (so that they don't have to be specific about things like "file://").
            if (imagePath.StartsWith("res:", StringComparison.OrdinalIgnoreCase))
            {
                // Keeps the text after the prefix up to any further res:, so res:logo.png gives
                // logo.png and res:a.pngres:b gives a.png; the prefix match ignores case.
                var resourceName = imagePath.Substring("res:".Length).Split(new[] {"res:"}, StringSplitOptions.None)[0];
                
                return new ImageSourceBinding(ImageSource.CompiledResource, resourceName);
            }
            
            // Only strings that parse as absolute URIs take this branch, and their scheme decides
            // the source.
            if (Uri.TryCreate(imagePath, UriKind.Absolute, out var uri))
            {
                if (uri.Scheme == "file")
                {
                    return new ImageSourceBinding(ImageSource.Filepath, uri.LocalPath);
                }
                
                if (uri.Scheme == "resource")
                {
                    // Embedded resources keep the whole original string, scheme included.
                    return new ImageSourceBinding(ImageSource.EmbeddedResource, imagePath);
                }
                
                if (uri.Scheme == "app")
                {
                    return new ImageSourceBinding(ImageSource.CompiledResource, uri.LocalPath);
                }
                
                // Handle any other scheme such as "http".
                return new ImageSourceBinding(ImageSource.Url, imagePath);
            }
            
            // A path with a directory part, e.g. images/a.png, counts as a file only if it exists
            // right now; a bare name such as logo.png has an empty directory name and falls
            // through.
            if (!string.IsNullOrEmpty(Path.GetDirectoryName(imagePath)) && File.Exists(imagePath))
            {
                // Handle a file path without the "file://" part.
                return new ImageSourceBinding(ImageSource.Filepath, imagePath);
            }
            
            // Handle unknown image so as to default to a compiled resource.
            return new ImageSourceBinding(ImageSource.CompiledResource, imagePath);
        }

        private class ImageSourceBinding
        {
            public ImageSourceBinding(ImageSource imageSource, string path)
            {
                ImageSource = imageSource;
                Path = path;
            }
            
            public ImageSource ImageSource { get; }
            
            public string Path { get; }
        }
    }
}
