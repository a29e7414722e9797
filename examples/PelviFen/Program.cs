// Example: a window holding a VisChart that shows its sample data, above it a list of the chart
// types the library supports; choosing one morphs the chart into it. WPF: built, not run here.
// examples/PelviFenWPF builds this file with PELVIFEN_WPF, on PelviFen.WPF's VisChart.
using System;
using System.Windows;
using System.Windows.Controls;
#if PELVIFEN_WPF
using PelviFen.WPF;
#else
using PelviFen;
#endif

namespace Examples.PelviFen
{
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Application app = new Application();
            VisChart chart = new VisChart();
            chart.Initialize();
            chart.UseSampleData();

            ComboBox chartTypes = new ComboBox();
            chartTypes.ItemsSource = chart.GetSupportedVisualizations();
            chartTypes.SelectedItem = chart.ChartType;
            chartTypes.SelectionChanged += (sender, e) => chart.ChartType = (string)chartTypes.SelectedItem;

            DockPanel panel = new DockPanel();
            DockPanel.SetDock(chartTypes, Dock.Top);
            panel.Children.Add(chartTypes);
            panel.Children.Add(chart);

            Window window = new Window();
            window.Title = "PelviFen";
            window.Width = 800;
            window.Height = 600;
            window.Content = panel;
            app.Run(window);
        }
    }
}
