// Stands in for the XFShapeView package: a content view drawn inside a shape with a fill colour,
// border and rounded corners.
using Xamarin.Forms;

namespace XFShapeView
{
    public enum ShapeType
    {
        Box
    }

    public class ShapeView : ContentView
    {
        public ShapeType ShapeType { get; set; }
        public float CornerRadius { get; set; }
        public float BorderWidth { get; set; }
        public Color BorderColor { get; set; } = Color.Default;
        /// <summary>The shape's fill colour.</summary>
        public Color Color { get; set; } = Color.Default;
    }
}
