using Xamarin.Forms;

namespace MobileApp.Ex
{
    /// <summary>A grid whose children share one cell, so a badge can lie over a tile.</summary>
    public class ExGrid : Grid
    {
    }
}
