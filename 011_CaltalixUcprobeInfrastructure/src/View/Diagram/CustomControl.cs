/*
 * Defines the abstract base for controls placed on the diagram. It holds shared default values for
 * scaling, ranges, numeric display, buttons and gauge colour stops. Each control forwards live
 * updates to its view model and reads settings from XML attributes. The hosting code supplies
 * delegates for the assigned symbols, the runtime-mode check and the owning diagram node.
 * Subclasses override empty virtual hooks for loading, layout, selection, activation and resizing,
 * and they must provide an object prefix.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Caltalix.Ucprobe.Common;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using Caltalix.Ucprobe.Symbols.Common;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using System.Xml.Linq;
using System.Xml.XPath;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools;
using ComponentArt.Win.DataVisualization.Gauges;
using System.Windows;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using System.Windows.Controls;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Infrastructure.License;
namespace Caltalix.Ucprobe.Infrastructure.View.Diagram
{
    /// <summary>
    /// The control is registered under its runtime type name and its RegisteredName, and it reports
    /// one license object that every instance shares.
    /// </summary>
    public abstract class CustomControl : IUpdate, IRegistrable, ILicenseableObject
    {
        #region Constants

        /// <summary>
        /// These static readonly defaults are fixed for the process, so subclasses can read them
        /// but never assign them.
        /// </summary>
        public static readonly double DefaultScaleFactor = 1;
        public static readonly double DefaultOffsetValue = 0;
        public static readonly string DefaultScaleFormat = String.Empty;

        /// <summary>
        /// The default range runs from 0 to 100. Controls that take these defaults start with that
        /// span until they are configured otherwise.
        /// </summary>
        public static readonly double DefaultRangeMinValue = 0;
        public static readonly double DefaultRangeMaxValue = 100;

        public static readonly double DefaultValue = 0;
        public static readonly double DefaultMinOffset = 0.01;

        public static readonly String DefaultValueNumerics = "0";
        public static readonly double PushButtonDefaultValue = 1;
        public static readonly double PushButtonOffDefaultValue = 0;
        public static readonly String ButtonLabelOnDefaultValue = String.Empty;
        public static readonly String ButtonLabelOffDefaultValue = String.Empty;
        public static readonly int PushButtonDefaultIntervalValue = 500;

        public static readonly bool DefaultIsRangeLogarithmic = false;
        public static readonly bool DefaultIsRangeReversed = false;
        public static readonly int DefaultDecimalPlaces = 0;
        /// <summary>
        /// Gauges default to 3 decimal places, while other controls use DefaultDecimalPlaces, which
        /// is 0.
        /// </summary>
        public static readonly int DefaultDecimalPlaces_Gauges = 3;
        public static readonly int DefaultLeadingZeroes = 0;

        /// <summary>
        /// The fields from here down are plain mutable statics rather than readonly. Assigning one
        /// at runtime changes the default for every control that reads it afterwards.
        /// </summary>
        public static int DefaultFontSizeNumerics = 50;
        public static string DefaultFontFamilyNumerics = "Arial Black";
        public static string DefaultFontFamilyButtons = "Segoe UI";

        public static double DefaultFontSizeButtons = 12.0;
        public static double DefaultFontSizeTextTool = 16.0;

        /// <summary>
        /// These are default counts of colour ranges for each kind of control. For example, LEDs
        /// start with 2 ranges and cylinders with 1.
        /// </summary>
        public static int DefaultNumberOfRangesWith = 3;
        public static int DefaultNumberOfRangesWithout = 0;
        public static int DefaultNumberOfRangesCylinders = 1;
        public static int DefaultNumberOfRangesThermometers = 1;
        public static int DefaultNumberOfRangesLEDS = 2;
        /// <summary>
        /// The field is marked non-CLS-compliant because its type comes from the gauge library.
        /// </summary>
        [CLSCompliant(false)]
        public static ColorStopMappingMode DefaultMappingMode = ColorStopMappingMode.Center;
        [CLSCompliant(false)]
        public static ColorStopTransition DefaultStopTransition = ColorStopTransition.Gradient;

        #endregion

        #region Properties

        public LicenseObjects LicenseObject
        {
            // This does not depend on the instance: every control returns the same static value
            // from LicenseDefinitions.
            get { return LicenseDefinitions.LicenseObjects; }
        }
        public bool IsEnabledWithCurrentLicense { get; set; }
        public bool UpdateWhenVisible { get; set; }
        public ControlType ControlType { get; set; }
        public string RegisteredName { get; set; }
        public IControlViewModel ControlViewModel { get; set; }

        #region delegates

        /// <summary>
        /// Delegate for getting all the assigned symbols from the topologies
        /// </summary>
        public delegate ObservableCollection<ProbeSymbol> GetAssignedSymbolsDelegate();
        /// <summary>
        /// The owner must assign these delegates before the control invokes them. They stay null
        /// until then, and calling a null delegate throws.
        /// </summary>
        public delegate CustomDiagramNode GetCustomDiagramNodeDelegate();
        public delegate bool IsInRuntimeModeDelegate();

        public GetAssignedSymbolsDelegate GetAssignedSymbols { get; set; }
        public IsInRuntimeModeDelegate IsInRuntimeMode { get; set; }
        public GetCustomDiagramNodeDelegate GetNode { get; set; }
        #endregion

        public string SpecifigControlType { get; set; }

        #endregion

        #region Common Methods

        /// <summary>
        /// Initializes the control.
        /// </summary>
        /// <param name="initColors">Specifies if the default colors should be set.</param>
        public virtual void InitControl(bool initColors)
        {

        }

        #endregion


        #region IRegistrable Members

        /// <summary>
        /// This returns the namespace-qualified name of the concrete subclass, not of
        /// CustomControl.
        /// </summary>
        public string GetRegistrableType()
        {
            return this.GetType().ToString();
        }

        public string GetRegisteredName()
        {
            return RegisteredName;
        }

        #endregion

        #region layout
        /// <summary>
        /// The base implementation does nothing. Subclasses override it to arrange their own
        /// content.
        /// </summary>
        public virtual void SetLayout()
        {

        }
        #endregion

        #region Browse nodes

        /// <summary>
        /// This receives the XML element the control was loaded from. The base ignores it, and
        /// subclasses can read their settings with TryGetAttributeFromXmlElement.
        /// </summary>
        public virtual void OnControlLoaded(XElement node)
        {

        }
        #endregion

        #region Selection

        /// <summary>
        /// The selection and deletion hooks are no-ops here, so a subclass that does not override
        /// them does not react to these events.
        /// </summary>
        public virtual void OnControlDeleted()
        {

        }

        public virtual void OnControlSelected()
        {
        }

        public virtual void OnControlUnSelected()
        {
        }
        #endregion

        #region Activate/Deactivate Control

        public virtual void ActivateControl()
        {
        }

        public virtual void DeactivateControl()
        {
        }

        #endregion

        #region OnSizeChanged

        /// <summary>
        /// Called when the size of the corresponding node changes
        /// </summary>
        public virtual void OnSizeChanged(Size newSize)
        {
        }

        #endregion

        #region Update

        /// <summary>
        /// The update is passed on only when ControlViewModel also implements IUpdate. If the view
        /// model is null or lacks IUpdate, the update is silently dropped.
        /// </summary>
        public virtual void Update(ControlUpdate update)
        {
            IControlViewModel viewModel = this.ControlViewModel;
            IUpdate updViewModel = viewModel as IUpdate;

            if (updViewModel != null)
            {
                updViewModel.Update(update);
            }           
        }

        #endregion

        #region Utilities methods

        /// <summary>
        /// Gets the value for the corresponding attribute from the XML node.
        /// </summary>
        /// <param name="node">The XML node.</param>
        /// <param name="property">The property.</param>
        /// <returns>True if the attribute was found, false if not found.</returns>
        public bool TryGetAttributeFromXmlElement(XElement node, String property, out String value)
        {
            // If the attribute is missing, XElement.Attribute returns null and reading Value
            // throws. The catch turns that, or a null node, into a false result.
            try
            {
                value = node.Attribute(property).Value;
                return true;
            }
            catch
            {
                // The out parameter must be assigned on every path, so a failed lookup yields
                // null.
                value = null;
                return false;
            }
        }

        #endregion

        /// <summary>
        /// Each concrete control must supply this prefix.
        /// </summary>
        public abstract string GetObjectPrefix();        
    }
}
