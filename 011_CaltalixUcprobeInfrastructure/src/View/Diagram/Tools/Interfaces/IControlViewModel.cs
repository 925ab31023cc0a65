using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.Linq;
using ComponentArt.Win.DataVisualization.Gauges;
using Caltalix.Ucprobe.Common.Settings;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using SciChart.Charting.Visuals;
using System.Collections.Generic;
using SciChart.Charting.Visuals.Axes;
using System.Collections.ObjectModel;
using System.Linq;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using SciChartView = SciChart.Charting.Visuals.SciChartSurface;
using System.Windows.Controls;
using Caltalix.Ucprobe.Licensing.Shared;
using SciChart.Charting.Visuals.RenderableSeries;
using Mouse = System.Windows.Input.Mouse;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Graphs.Common;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using Caltalix.Ucprobe.Common.Definitions;
using Caltalix.Ucprobe.Infrastructure.Model;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Microsoft.Practices.Prism.Commands;
using System.Windows.Input;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using System.Collections.ObjectModel;
using System.Windows;
using Caltalix.Ucprobe.Common.Settings;

namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces
{
    /// <summary>
    /// Provides access to methods and behaviors within Custom Controls by providing a INotifyPropertyChanged class
    /// </summary>
    public abstract class IControlViewModel : ViewModelBase, IUpdate
    {
        /// <summary>
        /// The CustomControl model this class is acting as the view for
        /// </summary>
        public CustomControl ControlModel
        {
            // This class never assigns ControlModel. It stays null until it is set from outside or
            // by a derived class.
            get;
            set;
        }

        /// <summary>
        /// The UserControl that the diagram will load when this control is being displayed on the diagram
        /// </summary>
        public UserControl ControlView
        {
            // This class never assigns ControlView. It is null until set, so the diagram has
            // nothing to load before then.
            get;
            set;
        }

        /// <summary>
        /// Enables updates while hidden
        /// </summary>
        public virtual bool UpdateWhenVisible
        {
            // This defaults to false. It is virtual so a derived control can compute it instead of
            // storing it.
            get;
            set;
        }

        /// <summary>
        /// A collection of colors and ranges used for a Gauge
        /// </summary>
        public virtual ObservableCollection<ColorStop> ColorStopsCollection
        {
            // The base class never fills this collection. It stays null unless a derived class
            // assigns it, for example in InitColorStopsCollection.
            get;
            set;
        }

        /// <summary>
        /// A object mainting the user's selected stop
        /// </summary>
        public virtual ColorStopDataObject SelectedStop
        {
            get;
            set;
        }

        /// <summary>
        /// A object maintaining the user's selected stop before they start adding items which will reload the control
        /// </summary>
        public virtual ColorStop SelectedOriginalStop
        {
            // This holds a ColorStop, unlike SelectedStop, which holds a ColorStopDataObject
            // wrapper.
            get;
            set;
        }

        /// <summary>
        ///     The user's selected stop group setting
        /// </summary>
        public virtual ObservableCollection<ColorStopDataObject> StopsConfiguration
        {
            get;
            set;
        }

        /// <summary>
        /// The number of color stops
        /// </summary>
        public virtual int NumberOfRanges
        {
            // Nothing in this class ties this count to ColorStopsCollection.Count. A derived class
            // that uses both has to keep them in step.
            get;
            set;
        }

        /// <summary>
        /// The type of stop applied to a Gauge
        /// </summary>
        public virtual ColorStopMappingMode MappingMode
        {
            // Until a derived class sets it, this holds the enum's default value.
            get;
            set;
        }

        /// <summary>
        /// The transition gradient
        /// </summary>
        public virtual ColorStopTransition Transition
        {
            get;
            set;
        }

        /// <summary>
        /// Pass through that must be set in the child class
        /// </summary>
        public virtual void InitColorStopsCollection()
        {
        }

        /// <summary>
        /// Pass through that must be set in the child class
        /// </summary>
        public virtual void ReloadColorStopsCollection()
        {
        }

        /// <summary>
        /// Pass through that is required to be set in child class
        /// </summary>
        public virtual void InitDefaultGraphicalLayout()
        {
        }

        /// <summary>
        /// Pass through that is required to be set in child class
        /// </summary>
        /// <param name="settingsType"></param>
        public virtual void Start(SettingsType settingsType)
        {
        }

        /// <summary>
        /// Pass through that is required to be set in child class
        /// </summary>
        public virtual void Stop()
        {
        }

        /// <summary>
        /// Called when symbols can be added by the child class if required
        /// </summary>
        /// <param name="symbols"></param>
        public virtual void AddSymbolsToControl(IEnumerable<ProbeSymbol> symbols)
        {
        }

        /// <summary>
        /// Called when symbols can be removed by the child class if required
        /// </summary>
        /// <param name="symbols"></param>
        public virtual void RemoveSymbolsToControl(IEnumerable<ProbeSymbol> symbols)
        {
        }

        /// <summary>
        /// Called when symbols require updates by the child class if required
        /// </summary>
        /// <param name="symbols"></param>
        public virtual void UpdateSymbolsInControl(IEnumerable<ProbeSymbol> symbols)
        {
        }

        /// <summary>
        /// Private pass through for the child class to retrieve an XML element used to save this control
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="isSaveAsCall">If true, this indicates the save is happening due to a 'saveas' being called where IO might need to be packaged</param>
        /// <returns></returns>
        public virtual XElement GetXMLStructure(string fileName, bool isSaveAsCall)
        {
            // The base has nothing to save and returns null. A control that persists state
            // overrides this to build its own element.
            return null;
        }

        /// <summary>
        /// Pass through for the child class to set this class with zero-to-many properties and a format
        /// </summary>
        /// <param name="node">The node containing the properties and format for this class to be set with</param>
        /// <param name="workspacePath">The local workspace directory</param>
        public virtual CustomControl SetXMLStructure(XElement node, string workspacePath)
        {
            // This returns null unless overridden, so the base yields no CustomControl from a
            // saved node.
            return null;
        }

        /// <summary>
        /// Pass through to be implemented in child class to handle cleanup when diagram and control are being closed
        /// </summary>
        public virtual void Close()
        {
        }

        /// <summary>
        /// Pass through to be implemented in child class to handle updates from a generic update provider
        /// </summary>
        /// <param name="update"></param>
        public virtual void Update(ControlUpdate update)
        {
        }       
    }
}
