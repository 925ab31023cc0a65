/*
 * Common chart settings contract: update style, sample limit, chart type, axis ranges, update
 * rate, axis legends, and X-label and legend visibility, plus ReloadProperties to refresh them.
 */
using Caltalix.Ucprobe.Common.Definitions;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.Model.Common;

namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Graphs
{   
    /// <summary>
    /// CLSCompliant(false) marks the interface as outside the CLS, so languages limited to the CLS
    /// are not guaranteed to consume it.
    /// </summary>
    [System.CLSCompliant(false)]
    public interface IGraphUIBehavior
    {
        UpdateStyle TypeOfUpdateStyle { get; set; }
        int MaxNumSamples { get; set; }
        Model.Definitions.ChartType ChartType { get; set; }
        bool EraseTrace { get; set; }
        int XAxisFrom { get; set; }
        double XAxisTo { get; set; }
        double PrimaryYAxisFrom { get; set; }
        double PrimaryYAxisTo { get; set; }
        UpdateFrequency UpdateRateInMs { get; set; }
        string XAxis_Legend { get; set; }
        string YAxis_Legend { get; set; }
        bool Show_XAxisLabels { get; set; }
        bool ShowLegend { get; set; }

        void ReloadProperties();

    }
}
