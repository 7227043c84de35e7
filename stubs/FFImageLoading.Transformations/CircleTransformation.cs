// Stands in for the FFImageLoading.Transformations package: crops a CachedImage's picture to a circle.
using FFImageLoading.Work;

namespace FFImageLoading.Transformations
{
    public class CircleTransformation : ITransformation
    {
    }
}
