/*
 * Property contract for gauge-style controls that adds range settings and ComponentArt colour-stop
 * configuration to the inherited custom and scaling properties. Every member is marked
 * Bindable(true), which flags it as meant for data binding.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using ComponentArt.Win.DataVisualization.Gauges;

namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Controls
{
    public interface IControlProperties : ICustomProperties,IScaleProperties
    {

      
        [Bindable(true)]
        double RangeMax {get; set;}
        [Bindable(true)]
        double RangeMin { get; set; }
        [Bindable(true)]
        bool RangeIsReversed { get; set; }
        [Bindable(true)]
        bool RangeIsLogarithmic { get; set; }

        /// <summary>
        /// Two stop collections sit side by side: ColorStop objects from the gauge library and
        /// ColorStopDataObject entries, each with its own selected item.
        /// </summary>
        [Bindable(true)]
        ObservableCollection<ColorStop> ColorStopsCollection { get; set; }
        [Bindable(true)]
        ColorStopDataObject SelectedStop { get; set; }
        [Bindable(true)]
        ColorStop SelectedOriginalStop { get; set; }
        [Bindable(true)]
        ObservableCollection<ColorStopDataObject> StopsConfiguration { get; set; } 

        [Bindable(true)]
        int NumberOfRanges { get; set; }
        [Bindable(true)]
        ColorStopMappingMode MappingMode { get; set; }
        [Bindable(true)]
        ColorStopTransition Transition { get; set; }
      
    }
}
