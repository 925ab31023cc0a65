/*
 * Builds chart controls from a control-type string as a linked model, view model and view, and
 * records whether the current license enables each one. The charts are XY line, scatter and step
 * graphs, a custom XY graph, an oscilloscope and a time-based chart. GetGraphControl runs four
 * parallel switches on the same string, one each for the model, view model, view and ControlType.
 * A new type string therefore has to be added to every switch, or it falls into the default
 * XY-graph branch of each. The symbol-information delegate given to the constructor is kept for
 * the dispatcher's lifetime and handed only to oscilloscope view models.
 */
using System.Windows.Controls;
using System.Xml.Linq;
using Caltalix.Ucprobe.Controls.CustomControls.Graph.CommonCharts.Model;
using Caltalix.Ucprobe.Controls.CustomControls.Graph.CommonCharts.ViewModel;
using Caltalix.Ucprobe.Controls.CustomControls.Graph.CommonCharts.Views;
using Caltalix.Ucprobe.Controls.CustomControls.Graph.CustomXYGraph.Model;
using Caltalix.Ucprobe.Controls.CustomControls.Graph.CustomXYGraph.View;
using Caltalix.Ucprobe.Controls.CustomControls.Graph.CustomXYGraph.ViewModel;
using Caltalix.Ucprobe.Controls.CustomControls.Graph.Oscilloscope.Model;
using Caltalix.Ucprobe.Controls.CustomControls.Graph.Oscilloscope.View;
using Caltalix.Ucprobe.Controls.CustomControls.Graph.Oscilloscope.ViewModel;
using Caltalix.Ucprobe.Controls.CustomControls.Graph.TimeBased.Model;
using Caltalix.Ucprobe.Controls.CustomControls.Graph.TimeBased.ViewModel;
using Caltalix.Ucprobe.Controls.CustomControls.Graph.TimeBased.Views;
using Caltalix.Ucprobe.Infrastructure.License;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Infrastructure.ViewModel;

namespace Caltalix.Ucprobe.Controls.Common.Controls
{
    public sealed class GraphControlDispatcher
    {
        /// <summary>
        /// The delegate is stored, not called; GetControlViewModel later passes it to each
        /// OscilloscopeViewModel it creates.
        /// </summary>
        public GraphControlDispatcher(GetSymbolInformationDelegate getSymbolInformationDelegate)
        {
            GetSymbolInformationCommand = getSymbolInformationDelegate;
        }

        private GetSymbolInformationDelegate GetSymbolInformationCommand { get; set; }

        /// <summary>
        /// Here the view reaches its view model through IView.ViewModelReference rather than
        /// DataContext. The casts require every view from GetControlView to be a UserControl and
        /// every view model to be a ViewModelBase; any other type would throw InvalidCastException.
        /// </summary>
        public CustomControl GetGraphControl(string controlType, XElement node)
        {
             bool status;
             var model = GetControlModel(controlType);
             var viewModel = GetControlViewModel(controlType);
             // GetControlView assigns status on every branch, so it is always set when copied to
             // the model.
             var view = GetControlView(controlType, out status);
             view.ViewModelReference = (ViewModelBase) viewModel;
             viewModel.ControlView = (UserControl) view;
             viewModel.ControlModel = model;
             model.ControlViewModel = viewModel;
             // The control type is derived from the string again, not from the model's class, so
             // Graph2, Graph3 and Graph4 all become ControlType.Graph.
             model.ControlType = GetControlType(controlType);
             model.IsEnabledWithCurrentLicense = status;
             return model;
        }

        /// <summary>
        /// Unknown strings map to Graph, which keeps them consistent with the XyGraph defaults in
        /// the other switches.
        /// </summary>
        private ControlType GetControlType(string controlType)
        {
            ControlType type;
            switch (controlType)
            {
                case "Graph2":
                case "Graph3":
                case "Graph4":
                    type = ControlType.Graph;
                    break;
                case "CustomXYGraph":
                    type = ControlType.CustomXyGraph;
                    break;
                case "Oscilloscope":
                    type = ControlType.Oscilloscope;
                    break;
                case "TBGraph":
                    type = ControlType.TbGraph;
                    break;
                default:
                    type = ControlType.Graph;
                    break;
            }

            return type;
        }

        /// <summary>
        /// Graph2, Graph3 and Graph4 share the XyGraph model; only the view model's ChartType tells
        /// them apart.
        /// </summary>
        private CustomControl GetControlModel(string controlType)
        {
            CustomControl model;
            switch (controlType)
            {
                case "Graph2":
                case "Graph3":
                case "Graph4":
                    model = new XyGraph();
                    break;
                case "CustomXYGraph":
                    model = new CustomXYGraph();
                    break;
                case "Oscilloscope":
                    model = new OscilloscopeModel();
                    break;
                case "TBGraph":
                    model = new TBChart_Model();
                    break;
                default:
                    model = new XyGraph();
                    break;
            }

            return model;
        }
        /// <summary>
        /// Only the XY graph cases set ChartType, and only the oscilloscope receives the stored
        /// symbol delegate. The default branch leaves ChartType at whatever XyGraphViewModel starts
        /// with.
        /// </summary>
        private IControlViewModel GetControlViewModel(string controlType)
        {
            IControlViewModel viewModel;
            switch (controlType)
            {
                case "Graph2":
                case "Graph3":
                case "Graph4":
                    viewModel = new XyGraphViewModel
                    {
                        ChartType = GetChartType(controlType)
                    };
                    break;
                case "CustomXYGraph":
                    viewModel = new CustomXYGraphViewModel();
                    break;
                case "Oscilloscope":
                    viewModel = new OscilloscopeViewModel(GetSymbolInformationCommand);
                    break;
                case "TBGraph":
                    viewModel = new TBChart_ViewModel();
                    break;
                default:
                    viewModel = new XyGraphViewModel();
                    break;
            }

            return viewModel;
        }

        /// <summary>
        /// Worked example: "Graph3" gives Scatter and "Graph4" gives Steps. Any other string,
        /// "Graph2" included, keeps the initial Lines value.
        /// </summary>
        private ChartType GetChartType(string controlType)
        {
            var chartType = ChartType.Lines;
            switch (controlType)
            {
                case "Graph2":
                    chartType = ChartType.Lines;
                    break;
                case "Graph3":
                    chartType = ChartType.Scatter;
                    break;
                case "Graph4":
                    chartType = ChartType.Steps;
                    break;
            }
            return chartType;
        }
        /// <summary>
        /// The license flag decides the constructor argument and the reported status, never the
        /// view class. Graph2, Graph3 and Graph4 all build a GraphView and differ only in the chart
        /// flag they test. For example, "Graph3" with the Marker flag set yields GraphView(true)
        /// and status true.
        /// </summary>
        private IView GetControlView(string controlType, out bool status)
        {
            IView view;
            switch (controlType)
            {
                case "Graph2":
                    if (!LicenseDefinitions.LicenseObjects.Charts.HasFlag(LicenseDefinitions.Charts.Line))
                    {
                        view = new GraphView(status=false);
                    }
                    else
                    {
                        view = new GraphView(status = true);
                    }
                    break;
                case "Graph3":
                    if (LicenseDefinitions.LicenseObjects.Charts.HasFlag(LicenseDefinitions.Charts.Marker))
                    {
                        view = new GraphView(status = true);
                    }
                    else
                    {
                        view = new GraphView(status=false);
                    }
                    break;
                case "Graph4":
                    if (LicenseDefinitions.LicenseObjects.Charts.HasFlag(LicenseDefinitions.Charts.Area))
                    {
                        view = new GraphView(status = true);
                    }
                    else
                    {
                        view = new GraphView(status=false);
                    }
                    break;
                case "CustomXYGraph":
                    if (LicenseDefinitions.LicenseObjects.Charts.HasFlag(
                        LicenseDefinitions.Charts.XYChart))
                    {
                        view = new CustomXYGraphView(status = true);
                    }
                    else
                    {
                        view = new CustomXYGraphView(status=false);
                    }
                    break;
                case "Oscilloscope":
                    if (LicenseDefinitions.LicenseObjects.Charts.HasFlag(LicenseDefinitions.Charts.Oscilloscope))
                    {
                        view = new OscilloscopeView(status = true);
                    }
                    else
                    {
                        view = new OscilloscopeView(status=false);
                    }
                    break;
                // TBGraph tests the same XYChart flag as CustomXYGraph, so that one flag enables
                // or disables both.
                case "TBGraph":
                    if (LicenseDefinitions.LicenseObjects.Charts.HasFlag(LicenseDefinitions.Charts.XYChart))
                    {
                        view = new TBChart_View(status = true);
                    }
                    else
                    {
                        view = new TBChart_View(status = false);
                    }
                    break;
                // Unknown strings get a GraphView that is enabled without any license check,
                // matching the XyGraph model and view model defaults.
                default:
                    view = new GraphView(status = true);
                    break;
            }

            return view;
        }
    }
}
