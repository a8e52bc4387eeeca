// Stand-in for FFImageLoading.Transformations: the circle crop the flyout header asks for.
using FFImageLoading.Work;

namespace FFImageLoading.Transformations
{
    public class CircleTransformation : ITransformation
    {
        public double BorderSize { get; set; }

        public string BorderHexColor { get; set; }

        public string Key => $"CircleTransformation,{BorderSize},{BorderHexColor}";
    }
}
