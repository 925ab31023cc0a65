/*
 * Settings contract for an X-Y chart that plots one probe symbol against another. Implementers
 * expose both symbols together with their paths and configured flags, the sampling choices
 * (PlotMode, PlotModeType, BufferSize, EraseTrace), series styling, per-axis range, scale, title
 * and grid options, and the chart colour, along with operations to reload settings, swap the axes
 * and apply the colour.
 */
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using System.Windows.Media;

namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Graphs.Custom
{
    public interface ICustomXYGraphProperties
    {
        /// <summary>
        /// These flags are read-only, so the editor can query whether Burst and Plot modes are
        /// allowed but cannot set them.
        /// </summary>
        bool IsBurstModeAllowed { get; }
        bool IsPlotModeAllowed { get; }
        bool SymbolForXAxisConfigured { get; }
        bool SymbolForYAxisConfigured { get; }
        ProbeSymbol SymbolForXAxis { get; }
        ProbeSymbol SymbolForYAxis { get; }
        bool UseIndexTable { get; set; }
        bool UseIndexOfXSymbol_ForYValue { get; set; }
        bool UseIndexOfYSymbol_ForXValue { get; set; }
        string SymbolPathForXAxis { get; }
        string SymbolPathForYAxis { get; }

        /// <summary>
        /// PlotMode and PlotModeType use the Model enums, whose NotApplied members let a chart
        /// report that neither mode applies.
        /// </summary>
        PlotMode PlotMode { get; set; }
        int BufferSize { get; set; }
        PlotModeType PlotModeType { get; set; }
        bool EraseTrace { get; set; }

        bool ShowTooltip { get; set; }
        bool ShowArea { get; set; }
        bool ShowPoints { get; set; }
        bool ShowLine { get; set; }

        /// <summary>
        /// Each axis gets the same set of range (From, To, Step), log-scale, title, tick, gridline
        /// and stripe settings, so the X and Y options mirror each other.
        /// </summary>
        double XAxisFrom { get; set; }
        double XAxisTo { get; set; }
        double XAxisStep { get; set; }
        bool UseLogarithmicScaleForXAxis { get; set; }
        string XAxisTitle { get; set; }
        bool ShowMinorTicksForXAxis { get; set; }
        bool ShowMajorTicksForXAxis { get; set; }
        bool ShowMinorGridlinesForXAxis { get; set; }
        bool ShowMajorGridlinesForXAxis { get; set; }
        bool ShowGridStripesForXAxis { get; set; }

        double YAxisFrom { get; set; }
        double YAxisTo { get; set; }
        double YAxisStep { get; set; }
        bool UseLogarithmicScaleForYAxis { get; set; }
        string YAxisTitle { get; set; }
        bool ShowMinorTicksForYAxis { get; set; }
        bool ShowMajorTicksForYAxis { get; set; }
        bool ShowMinorGridlinesForYAxis { get; set; }
        bool ShowMajorGridlinesForYAxis { get; set; }
        bool ShowGridStripesForYAxis { get; set; }

        Color Color { get; set; }
        SolidColorBrush ColorBrush { get; set; }

        string ChartTitle { get; set; }
       
        void ReloadProperties();
        void SwapSymbolsBetweenAxis();
        void SetColor();
    }
}
