// Stand-in for FFImageLoading.Forms: CachedImage is a plain Xamarin.Forms Image that also takes
// the cache type and the transformations the XAML sets.
using System.Collections.Generic;
using FFImageLoading.Cache;
using FFImageLoading.Work;
using Xamarin.Forms;

namespace FFImageLoading.Cache
{
    public enum CacheType { Memory, Disk, All, None }
}

namespace FFImageLoading.Work
{
    public interface ITransformation
    {
        string Key { get; }
    }
}

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
        public CacheType CacheType { get; set; } = CacheType.All;

        public List<ITransformation> Transformations { get; set; } = new List<ITransformation>();
    }
}
