/*
 * Settings contract for time-based charts: update style, sample count, trace erasing, axis ranges
 * and legends, update rate, and read-only access to the SciChartSurface that draws the chart.
 */
using Caltalix.Ucprobe.Common.Definitions;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using SciChart.Charting.Visuals;

namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Graphs.TimeBased
{
    /// <summary>
    /// Declared non-CLS-compliant, like the other chart contracts.
    /// </summary>
    [System.CLSCompliant(false)]
    public interface ITimeBasedChartProperties
    {
        UpdateStyle TypeOfUpdateStyle { get; set; }
        int MaxNumSamples { get;set; }
        bool EraseTrace { get;set; }
    
        double XAxisFrom { get; set; }
        double XAxisTo { get; set; }
        double PrimaryYAxisFrom { get; set; }
        double PrimaryYAxisTo { get; set; }
        string XAxis_Legend { get; set; }

        string YAxis_Legend { get; set; }

        UpdateFrequency UpdateRateInMs { get; set; } 
        SciChartSurface ChartMainObject { get; }
       
        void ReloadProperties();
      
    }
}
