// Stand-in for SciChart.Charting.Visuals.RenderableSeries.SeriesBinding.
using System;
using System.Collections.ObjectModel;
using System.Windows.Markup;

namespace SciChart.Charting.Visuals.RenderableSeries
{
    /// <summary>
    /// Binds a surface's RenderableSeries to a collection of series view models at Path; the
    /// stand-in keeps the path and gives an empty series collection, as it draws nothing.
    /// </summary>
    public class SeriesBinding : MarkupExtension
    {
        public SeriesBinding()
        {
        }

        public SeriesBinding(string path)
        {
            Path = path;
        }

        public string Path { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return new ObservableCollection<IRenderableSeries>();
        }
    }
}
