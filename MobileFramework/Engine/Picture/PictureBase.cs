using System;
using MobileFramework.Config;
using Xamarin.Forms;

namespace MobileFramework.Engine.Picture
{
    /// <summary>
    /// A picture named by a menu or module: "md-"/"fa-" names are Iconize icons, http(s) names are
    /// URLs, any other name is an image of the app's Resources.Images.
    /// </summary>
    public abstract class PictureBase : IPicture
    {
        public abstract ResourceType ResourceType { get; }

        /// <summary>
        /// A blank name gives null.
        /// </summary>
        public static IPicture Parse(string name)
        {
            if (String.IsNullOrWhiteSpace(name)) return null;
            if (name.StartsWith("md-") || name.StartsWith("fa-")) return new PictureIconize(name);
            if (name.StartsWith("http://") || name.StartsWith("https://")) return new PictureFromUrl(name);
            return new PictureFromAppResource(name);
        }
    }

    public class PictureIconize : PictureBase
    {
        public PictureIconize(string iconSource) { IconSource = iconSource; }

        public override ResourceType ResourceType => ResourceType.Iconize;

        public string IconSource { get; }
    }

    public class PictureSource : PictureBase, IImageSource
    {
        public PictureSource(ImageSource source) { GetImageSource = source; }

        public override ResourceType ResourceType => ResourceType.Source;

        public ImageSource GetImageSource { get; }
    }

    public class PictureFromFile : PictureBase, IImageSource
    {
        private readonly string fileName;

        public PictureFromFile(string fileName) { this.fileName = fileName; }

        public override ResourceType ResourceType => ResourceType.FromFile;

        public ImageSource GetImageSource => ImageSource.FromFile(fileName);
    }

    /// <summary>
    /// An image of a module: resource "{type namespace}.Resources.Images.{name}" of the type's assembly.
    /// </summary>
    public class PictureFromLocalResource : PictureBase, IImageSource
    {
        private readonly string resourceName;
        private readonly Type type;

        public PictureFromLocalResource(string resourceName, Type type) { this.resourceName = resourceName; this.type = type; }

        public override ResourceType ResourceType => ResourceType.FromLocalResource;

        public ImageSource GetImageSource => StaticDesigner.Support.GetImageFromModuleResource(resourceName, type, true);
    }

    /// <summary>
    /// An image of the app: resource "{app namespace}.Resources.Images.{name}"; a missing one shows
    /// the error placeholder.
    /// </summary>
    public class PictureFromAppResource : PictureBase, IImageSource
    {
        private readonly string resourceName;

        public PictureFromAppResource(string resourceName) { this.resourceName = resourceName; }

        public override ResourceType ResourceType => ResourceType.FromAppResource;

        public ImageSource GetImageSource => StaticDesigner.Support.GetImageFromAppResource(resourceName, true);
    }

    public class PictureFromUrl : PictureBase, IImageSource
    {
        private readonly string url;

        public PictureFromUrl(string url) { this.url = url; }

        public override ResourceType ResourceType => ResourceType.FromUrl;

        public ImageSource GetImageSource => ImageSource.FromUri(new Uri(url));
    }

    /// <summary>
    /// Stands in for a missing picture: the error placeholder.
    /// </summary>
    public class DummyPicture : PictureSource
    {
        public DummyPicture() : base(DefaultResourceCatalogue.Instance.ErrorPlaceholder) { }
    }
}
