// Stands in for the FFImageLoading.Forms package: an image view with the loading options the app
// sets (retries, cache kind, downsampling, transformations). The device stand-in loads its Source.
using System.Collections.Generic;
using FFImageLoading.Cache;
using FFImageLoading.Work;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
        /// <summary>How many times a failed load is tried again.</summary>
        public int RetryCount { get; set; }
        /// <summary>Milliseconds between tries.</summary>
        public int RetryDelay { get; set; }
        public CacheType? CacheType { get; set; }
        public bool DownsampleToViewSize { get; set; }
        public List<ITransformation> Transformations { get; set; } = new List<ITransformation>();
    }
}

namespace FFImageLoading.Cache
{
    public enum CacheType
    {
        /// <summary>Memory and disk.</summary>
        All
    }
}

namespace FFImageLoading.Work
{
    /// <summary>A change applied to the loaded picture before it is shown.</summary>
    public interface ITransformation
    {
    }
}
