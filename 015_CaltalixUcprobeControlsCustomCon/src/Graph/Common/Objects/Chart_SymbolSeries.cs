/*
 * Groups a symbol path with the SciChart series view, the symbol series model and the chart view
 * model drawn for it. Path starts as an empty string, not null.
 */
using Caltalix.Ucprobe.Controls.CustomControls.Graph.Common.Interfaces;
using SciChart.Charting.Model.ChartSeries;
using SciChart.Charting.Visuals.RenderableSeries;

namespace Caltalix.Ucprobe.Controls.CustomControls.Graph.Common.Objects {
    [System.CLSCompliant(false)]
    public class Chart_SymbolSeries {
        public Chart_SymbolSeries() {
            Path = string.Empty;
        }

        public string Path { get; set; }
        public IRenderableSeries SeriesView { get; set; }
        public ISymbolSeries SeriesModel { get; set; }
        public IChartSeriesViewModel VisualSeriesViewModel { get; set; }
    }
}
