/*
 * Display metrics: pixel size, dpi per axis, scale and drawable grid size, plus helpers that turn
 * inches into a size request.
 */
namespace MobileFramework.OnPlatform.DeviceInfo
{
    public interface IDisplay
    {
        int Height { get; }
        int Width { get; }
        double Xdpi { get; }
        double Ydpi { get; }
        double Scale { get; }
        double WidthRequestInInches(double inches);
        double HeightRequestInInches(double inches);
        int DrawableGridHeight { get;  }
        int DrawableGridWidth { get;  }
    }
}
