/*
 * Builds Xamarin.Forms image sources for embedded placeholder images, reached through one shared
 * instance. Each resource name is the class's namespace plus a Resources.Images path, looked up in
 * the assembly that defines the runtime type.
 */
using System.Reflection;
using System.Runtime.CompilerServices;

using Xamarin.Forms;

namespace MobileFramework
{
    public class DefaultResourceCatalogue
    {
        internal static readonly DefaultResourceCatalogue _instance = new DefaultResourceCatalogue();

        public static DefaultResourceCatalogue Instance
        {
            get
            {
                return _instance;
            }
        }

        /// <summary>
        /// GetType() makes a subclass resolve its own assembly and namespace, so the images must be
        /// embedded alongside that subclass.
        /// </summary>
        public Assembly Assembly => GetType().GetTypeInfo().Assembly;

        /// <summary>
        /// Default namespace of this assembly
        /// </summary>
        public string DefaultNamespace => GetType().GetTypeInfo().Namespace;

        public ImageSource ErrorPlaceholder
        {
            get
            {
                return ImageSource.FromResource($"{DefaultNamespace}.Resources.Images.systemFailure.png", Assembly);
            }
        }

        public ImageSource ProfilePlaceholderMale
        {
            get
            {
                return ImageSource.FromResource($"{DefaultNamespace}.Resources.Images.placeholderMale.png", Assembly);
            }
        }

        public ImageSource ProfilePlaceholderFemale
        {
            get
            {
                return ImageSource.FromResource($"{DefaultNamespace}.Resources.Images.placeholderFemale.png", Assembly);
            }
        }

        public ImageSource ProfilePlaceholder(string sex)
        {
            // Matching ignores case, so "Female" or "FEMALE" picks the female image; any other
            // text, including empty, falls back to male, and a null sex throws from
            // ToLowerInvariant.
            if ("female" == sex.ToLowerInvariant())
            {
                return ProfilePlaceholderFemale;
            }
            else
            {
                return ProfilePlaceholderMale;
            }
        }
    }
}
