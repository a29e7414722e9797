using System.Windows.Media;

namespace PelviFen.WPF
{
    /// <summary>
    /// The brushes a chart draws with, which ChartOptions.RenderBrush lets a subscriber render.
    /// </summary>
    public enum ChartBrushes
    {
        Grid,
        Bar,
        GridLeft,
        GridShadow
    }

    /// <summary>
    /// Renders chart brush cb for item id of a series at the given pixel size; null declines.
    /// </summary>
    public delegate ImageSource RenderBrushHandler(ChartBrushes cb, int series, int id, int width, int height);
}
