/*
 * Builds the toolbox's list of control categories from an embedded XML control list, and decides
 * for each control whether the current licence enables it and which icon or vector shape it shows.
 * Init calls GetDocument, which parses the control list only for the Full application version;
 * GetCategories then reads each category element and its control children. For each control,
 * GetControl sends the type string through GetControlStatus and then through either
 * GetControlImage or GetControlPath. Types are routed first by substring tests in a fixed order,
 * then by exact name in per-family helpers, with fallback images for unknown members of some
 * families. GetControlPath looks up resources on the view, so AddViewsToTheModule must create the
 * view before Init if drawing controls are to get shapes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using System.Diagnostics;
using System.Drawing;
using Microsoft.Practices.Prism.Commands;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using Caltalix.Ucprobe.Modules.Docking.Toolbox.Model;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using Caltalix.Ucprobe.Infrastructure.Resources;
using Caltalix.Ucprobe.Modules.Docking.Toolbox.View;

using Language = Caltalix.Ucprobe.Infrastructure.Resources.Language.Infrastructure;

namespace Caltalix.Ucprobe.Modules.Docking.Toolbox.ViewModel
{
    /// <summary>
    /// View model behind the toolbox view. It holds the parsed Categories for binding and reaches
    /// back to its view through ToolboxView, both to switch the view on and off and to look up
    /// shape resources.
    /// </summary>
    public class ToolboxViewModel : ViewModelBase
    {
        #region Methods
        #region Events
        #endregion

        #region Private methods

        /// <summary>
        /// Entry point for parsing: fetches the control-list document and reads its root controls
        /// element. The overload below handles a missing root, so this method never returns null.
        /// </summary>
        private List<ControlCategory> GetCategories()
        {
            // For any application version other than Full this document is empty, so
            // Element("controls") below is null and the toolbox ends up with zero categories.
            var xdoc = GetDocument();

            return GetCategories(xdoc.Element("controls"));
        }

        /// <summary>
        /// Turns each direct category child into a ControlCategory, in document order; nested or
        /// differently named elements are ignored.
        /// </summary>
        private List<ControlCategory> GetCategories(XElement xElement)
        {
            // A null root, as from an empty document, yields an empty list rather than null, so
            // after Init Categories is a list and CategoriesCount reads 0.
            if (xElement == null)
            {
                return new List<ControlCategory>();
            }
            // ToList runs the projection at once, so every category, its controls, images and
            // licence checks are built during this call, and any parse or lookup exception
            // surfaces here and aborts Init.
            return xElement.Elements("category").Select(cat => GetCategory(cat)).ToList();
        }

        /// <summary>
        /// Reads one category element. Absent attributes fall back to empty strings, and the header
        /// icon is looked up only when a type attribute exists.
        /// </summary>
        private ControlCategory GetCategory(XElement element)
        {
            var category = new ControlCategory();

            var nameAttrib = element.Attribute("name");
            // A missing name attribute becomes an empty string, never null.
            category.Name = nameAttrib != null ? nameAttrib.Value : string.Empty;

            var typeAttrib = element.Attribute("type");
            category.Type = typeAttrib != null ? typeAttrib.Value : string.Empty;

            // Controls are built before the image and the collapse state; each control's licence
            // check and icon or shape lookup happen inside this call.
            category.Controls = GetControls(element);

            // A missing type attribute gives a null Image without calling GetCategoryImage. An
            // empty or unrecognised type goes through that switch's default branch and also yields
            // null.
            category.Image = typeAttrib != null ? GetCategoryImage(typeAttrib.Value) : null;

            var collapsedAttrib = element.Attribute("isCollapsed");
            // Categories start collapsed unless the attribute says otherwise: a missing attribute
            // gives true and "false" gives false. bool.Parse accepts only true or false, in any
            // letter case and with surrounding whitespace, and throws FormatException otherwise,
            // which aborts the whole Init.
            category.IsCollapsed = collapsedAttrib == null || bool.Parse(collapsedAttrib.Value);

            return category;
        }

        /// <summary>
        /// Maps a category type to its header icon by exact, case-sensitive match. Several families
        /// reuse the icon of their first control; for example, "Linear" shows the Linear1 image and
        /// "HalfDonut" the HalfDonut1 image.
        /// </summary>
        private BitmapSource GetCategoryImage(string type)
        {
            BitmapSource categoryImg = null;

            switch (type)
            {
                case "Linear":
                    categoryImg = ResourceLocator.GetBitmapSource(Language.Controls_Linear1_Image);
                    break;
                case "HLinear":
                    categoryImg = ResourceLocator.GetBitmapSource(Language.Controls_HLinear1_Image);
                    break;
                case "Radial":
                    categoryImg = ResourceLocator.GetBitmapSource(Language.Controls_Radial1_Image);
                    break;
                case "Semicircle":
                    categoryImg = ResourceLocator.GetBitmapSource(Language.Controls_Semicircle1_Image);
                    break;
                case "Quadrant":
                    categoryImg = ResourceLocator.GetBitmapSource(Language.Controls_Quadrant1_Image);
                    break;
                case "Thermometer":
                    categoryImg = ResourceLocator.GetBitmapSource(Language.Controls_Thermometer1_Image);
                    break;
                case "Numeric":
                    categoryImg = ResourceLocator.GetBitmapSource(Language.Controls_Numeric1_Image);
                    break;
                case "Miscellaneous":
                    // The Miscellaneous category icon comes from its own resource rather than from
                    // one of its controls' images.
                    categoryImg = ResourceLocator.GetBitmapSource(Language.MiscellaneousCategory);
                    break;
                case "HalfDonut":
                    categoryImg = ResourceLocator.GetBitmapSource(Language.Controls_HalfDonut1_Image);
                    break;
                case "Cylinder":
                    categoryImg = ResourceLocator.GetBitmapSource(Language.Controls_Cylinder1_Image);
                    break;
                case "Writable":
                    categoryImg = ResourceLocator.GetBitmapSource(Language.writable);
                    break;
                case "Graph":
                    categoryImg = ResourceLocator.GetBitmapSource(Language.Toolbox_imgGraphsCategory);
                    break;
                case "UcTrace":
                    categoryImg = ResourceLocator.GetBitmapSource(Language.uCTraceIconForProbe);
                    break;
                case "Advanced":
                    categoryImg = ResourceLocator.GetBitmapSource(Language.ProTools);
                    break;
                case "Drawing":
                    categoryImg = ResourceLocator.GetBitmapSource(Language.Toolbar_imgShapes);
                    break;
                default:
                    {
                        // An unmatched type stops in an attached debugger and then carries on;
                        // without a debugger it quietly returns null and the category has no icon.
                        if (Debugger.IsAttached)
                        {
                            Debugger.Break();
                        }
                        break;
                    }
            }

            return categoryImg;
        }

        /// <summary>
        /// Builds every control child of the category in document order; a category without control
        /// elements gets an empty list, not null.
        /// </summary>
        private List<ProbeControl> GetControls(XElement cat)
        {
            return cat.Elements("control").Select(control => GetControl(control)).ToList();
        }

        /// <summary>
        /// Reads one control element. The licence flag is always computed, even for an empty type,
        /// while an icon or a shape is assigned only when an isDrawing attribute is present.
        /// </summary>
        private ProbeControl GetControl(XElement element)
        {
            var control = new ProbeControl();

            var nameAttrib = element.Attribute("name");
            // A missing name attribute becomes an empty string.
            control.Name = nameAttrib != null ? nameAttrib.Value : string.Empty;

            var typeAttrib = element.Attribute("type");
            control.Type = typeAttrib != null ? typeAttrib.Value : string.Empty;
            // Called with the resolved Type, so a missing type attribute passes an empty string.
            // That string contains none of the family substrings, so it falls through to the
            // drawing-tool check and the control is reported as enabled.
            control.IsEnabledWithCurrentLicense = GetControlStatus(control.Type);

            // Without isDrawing the control gets neither Image nor Shape_Path here, and IsDrawing
            // keeps whatever default the model gives it.
            var isDrawingAttrib = element.Attribute("isDrawing");
            if (isDrawingAttrib != null)
            {
                // Same parsing rule as isCollapsed: any value other than true or false throws
                // FormatException out of Init.
                var isDrawing = bool.Parse(isDrawingAttrib.Value);

                if (isDrawing)
                {
                    // Drawing controls get a vector Geometry, resolved from the view's resources
                    // using the type name as the key. This needs the view to exist already;
                    // otherwise GetControlPath returns null.
                    control.Shape_Path = typeAttrib != null ? GetControlPath(typeAttrib.Value) : null;
                }
                else
                {
                    // Non-drawing controls get a bitmap icon, chosen by substring routing that
                    // mirrors the licence check.
                    control.Image = typeAttrib != null ? GetControlImage(typeAttrib.Value) : null;
                }

                control.IsDrawing = isDrawing;
            }
            return control;
        }

        /// <summary>
        /// Decides licence availability in two steps: a chain of substring tests picks a family,
        /// then the family helper compares the full type name. The first matching test wins, so the
        /// order matters. For example, "HLinear2" contains "Linear" and is answered by
        /// GetLinearControlStatus, "HSlider" contains "Slider", and "NumericUpDown" contains
        /// "Numeric", so GetNumericControlStatus answers it.
        /// </summary>
        private bool GetControlStatus(string type)
        {
            bool enabled;
            // TLEDsControl is the first test in the chain and goes to the miscellaneous helper.
            if (type.Contains("TLEDsControl"))
            {
                enabled = GetMiscellaneousControlStatus(type);
            }
            else if (type.Contains("Linear"))
            {
                // Covers vertical and horizontal linear gauges alike, since both names contain
                // "Linear".
                enabled = GetLinearControlStatus(type);
            }
            else if (type.Contains("Radial"))
            {
                enabled = GetRadialControlStatus(type);
            }
            else if (type.Contains("Semicircle"))
            {
                enabled = GetSemicircleControlStatus(type);
            }
            else if (type.Contains("Quadrant"))
            {
                enabled = GetQuadrantControlStatus(type);
            }
            else if (type.Contains("Thermometer"))
            {
                // The thermometer helper ignores the exact name, so every type containing
                // "Thermometer" gets the same answer.
                enabled = GetThermometerControlStatus(type);
            }
            else if (type.Contains("Numeric"))
            {
                // Also receives "NumericUpDown", because this test comes before the
                // writable-control tests further down.
                enabled = GetNumericControlStatus(type);
            }
            else if (type.Contains("Graph"))
            {
                // Receives "CustomXYGraph" and "TBGraph" as well as the numbered graphs, since all
                // of them contain "Graph".
                enabled = GetGraphControlStatus(type);
            }
            else if (type.Contains("TextTool"))
            {
                // The miscellaneous helper needs the exact name: a type such as "TextTool2" would
                // contain "TextTool", reach that helper's default branch and throw
                // NotImplementedException.
                enabled = GetMiscellaneousControlStatus(type);
            }
            else if (type.Contains("Bitmap"))
            {
                enabled = GetMiscellaneousControlStatus(type);
            }
            else if (type.Contains("Cylinder"))
            {
                // In the cylinder helper only "Cylinder1" and plain "Cylinder" map to a licence
                // bit; other cylinder names report false.
                enabled = GetCylindersControlStatus(type);
            }
            else if (type.Contains("HalfDonut"))
            {
                enabled = GetHalfDonutsControlStatus(type);
            }
            else if (type.Contains("Slider"))
            {
                // Every name containing "Slider", including "HSlider" and the custom slider, stops
                // here; GetWritableControlStatus then tells them apart by exact name.
                enabled = GetWritableControlStatus(type);
            }
            else if (type.Contains("HSlider"))
            {
                enabled = GetWritableControlStatus(type);
            }
            else if (type.Contains("PushButton"))
            {
                enabled = GetWritableControlStatus(type);
            }
            else if (type.Contains("ToggleButton"))
            {
                enabled = GetWritableControlStatus(type);
            }
            else if (type.Contains("RepeatButton"))
            {
                enabled = GetWritableControlStatus(type);
            }
            else if (type.Contains("iPhoneSlider"))
            {
                enabled = GetWritableControlStatus(type);
            }
            else if (type.Contains("iPhoneSwitch"))
            {
                enabled = GetWritableControlStatus(type);
            }
            else if (type.Contains("CustomCheckbox"))
            {
                enabled = GetWritableControlStatus(type);
            }
            else if (type.Contains("BitControl"))
            {
                enabled = GetWritableControlStatus(type);
            }
            else if (type.Contains("Spreadsheet"))
            {
                enabled = GetMiscellaneousControlStatus(type);
            }
            else if (type.Contains("TerminalWindow"))
            {
                enabled = GetMiscellaneousControlStatus(type);
            }
            else if (type.Contains("Trigger"))
            {
                enabled = GetMiscellaneousControlStatus(type);
            }
            else if (type.Contains("TargetConfig"))
            {
                enabled = GetMiscellaneousControlStatus(type);
            }
            else if (type.Contains("DataLogger"))
            {
                // Passes the literal "DataLogger" instead of the type, so any type containing that
                // word, such as "DataLogger2", is judged by the DataLogger licence bit instead of
                // reaching the helper's throwing default.
                enabled = GetMiscellaneousControlStatus("DataLogger");
            }
            else if (type.Contains("NumericUpDown"))
            {
                enabled = GetWritableControlStatus(type);
            }
            else if (type.Contains("TextboxControl"))
            {
                // For licensing TextboxControl counts as a writable control, although its icon
                // comes from the miscellaneous image helper.
                enabled = GetWritableControlStatus(type);
            }
            else if (type.Contains("HidControl"))
            {
                enabled = GetMiscellaneousControlStatus(type);
            }
            else if (type.Contains("RgbPalette"))
            {
                enabled = GetMiscellaneousControlStatus(type);
            }
            else if (type.Contains("RadioButtonsControl"))
            {
                enabled = GetMiscellaneousControlStatus(type);
            }
            // Added Enabled to Compass.
            else if (type.Contains("CompassControl"))
            {
                enabled = GetMiscellaneousControlStatus(type);
            }
            // Added Enabled to TreeView.
            else if (type.Contains("TreeViewControl"))
            {
                enabled = GetMiscellaneousControlStatus(type);
            }
            // Added Enabled to 3DCube.
            else if (type.Contains("Cube3DControl"))
            {
                enabled = GetMiscellaneousControlStatus(type);
            }
            else
            {
                // Any type matched by none of the substrings, including an empty type, is treated
                // as a drawing tool. Get_DrawingToolStatus returns true for every input, so such
                // controls are enabled.
                enabled = Get_DrawingToolStatus(type);

                // When the drawing-tool check denies a type, an attached debugger breaks and
                // NotImplementedException propagates out of Init; without a debugger the control
                // ends up disabled.
                if (!enabled)
                {
                    if (Debugger.IsAttached)
                    {
                        Debugger.Break();
                        throw new NotImplementedException();
                    }
                    enabled = false;
                }
            }

            return enabled;
        }

        /// <summary>
        /// Compares exact, case-sensitive names. Vertical names read the LinearGauges flags and
        /// "HLinear" names read the HorizontalLinearGauges flags. HasFlag is true only when every
        /// bit of the given value is set in the licence flags; any other name, such as "Linear4",
        /// gives false.
        /// </summary>
        private bool GetLinearControlStatus(string type)
        {
            bool enabled;
            if (type.Equals("Linear1"))
            {
                enabled = Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.LicenseObjects.LinearGauges.HasFlag(Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.LinearGauges.Linear1);
            }
            else if (type.Equals("Linear2"))
            {
                enabled = Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.LicenseObjects.LinearGauges.HasFlag(Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.LinearGauges.Linear2);
            }
            else if (type.Equals("Linear3"))
            {
                enabled = Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.LicenseObjects.LinearGauges.HasFlag(Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.LinearGauges.Linear3);
            }
            else if (type.Equals("HLinear1"))
            {
                enabled = Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.LicenseObjects.HorizontalLinearGauges.HasFlag(Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.HorizontalLinearGauges.HLinear1);
            }
            else if (type.Equals("HLinear2"))
            {
                enabled = Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.LicenseObjects.HorizontalLinearGauges.HasFlag(Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.HorizontalLinearGauges.HLinear2);
            }
            else if (type.Equals("HLinear3"))
            {
                enabled = Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.LicenseObjects.HorizontalLinearGauges.HasFlag(Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.HorizontalLinearGauges.HLinear3);
            }
            else
            {
                enabled = false;
            }
            return enabled;
        }

        /// <summary>
        /// Radial gauges 1 to 3 are checked against the CircularGauges licence flags; any other
        /// name containing "Radial" is disabled.
        /// </summary>
        private bool GetRadialControlStatus(string type)
        {
            bool enabled;
            if (type.Equals("Radial1"))
            {
                enabled = Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.LicenseObjects.CircularGauges.HasFlag(Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.CircularGauges.Radial1);
            }
            else if (type.Equals("Radial2"))
            {
                enabled = Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.LicenseObjects.CircularGauges.HasFlag(Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.CircularGauges.Radial2);
            }
            else if (type.Equals("Radial3"))
            {
                enabled = Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.LicenseObjects.CircularGauges.HasFlag(Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.CircularGauges.Radial3);
            }
            else
            {
                enabled = false;
            }

            return enabled;
        }

        /// <summary>
        /// Same pattern for semicircular gauges: three exact names, and false for everything else.
        /// </summary>
        private bool GetSemicircleControlStatus(string type)
        {
            bool enabled;
            if (type.Equals("Semicircle1"))
            {
                enabled = Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.LicenseObjects.SemicircularGauges.HasFlag(Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.SemicircularGauges.Semicircle1);
            }
            else if (type.Equals("Semicircle2"))
            {
                enabled = Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.LicenseObjects.SemicircularGauges.HasFlag(Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.SemicircularGauges.Semicircle2);
            }
            else if (type.Equals("Semicircle3"))
            {
                enabled = Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.LicenseObjects.SemicircularGauges.HasFlag(Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.SemicircularGauges.Semicircle3);
            }
            else
            {
                enabled = false;
            }

            return enabled;
        }

        /// <summary>
        /// Quadrant gauges 1 to 3; the initial false and the final else both leave unknown names
        /// disabled.
        /// </summary>
        private bool GetQuadrantControlStatus(string type)
        {
            var enabled = false;
            if (type.Equals("Quadrant1"))
            {
                enabled = Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.LicenseObjects.QuadrantGauges.HasFlag(Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.QuadrantGauges.Quadrant1);
            }
            else if (type.Equals("Quadrant2"))
            {
                enabled = Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.LicenseObjects.QuadrantGauges.HasFlag(Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.QuadrantGauges.Quadrant2);
            }
            else if (type.Equals("Quadrant3"))
            {
                enabled = Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.LicenseObjects.QuadrantGauges.HasFlag(Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.QuadrantGauges.Quadrant3);
            }
            else
            {
                enabled = false;
            }
            return enabled;
        }

        /// <summary>
        /// Ignores its argument and answers every thermometer type with the Cylinder2 bit of the
        /// Cylinders licence flags.
        /// </summary>
        private bool GetThermometerControlStatus(string type)
        {
            return Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.LicenseObjects.Cylinders.HasFlag(Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.Cylinders.Cylinder2);
        }

        /// <summary>
        /// Numbered numeric indicators read the NumericIndicators flags. "NumericUpDown", which
        /// reaches this method through the "Numeric" substring, reads the WritableControl flags
        /// instead.
        /// </summary>
        private bool GetNumericControlStatus(string type)
        {
            bool enabled;
            if (type.Equals("Numeric1"))
            {
                enabled = Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.LicenseObjects.NumericIndicators.HasFlag(Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.NumericIndicators.Numeric1);
            }
            else if (type.Equals("Numeric2"))
            {
                enabled = Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.LicenseObjects.NumericIndicators.HasFlag(Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.NumericIndicators.Numeric2);
            }
            else if (type.Equals("Numeric3"))
            {
                enabled = Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.LicenseObjects.NumericIndicators.HasFlag(Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.NumericIndicators.Numeric3);
            }
            else if (type.Equals("NumericUpDown"))
            {
                enabled = Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.LicenseObjects.WritableControl.HasFlag(Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.WritableControl.NumericUpDown);
            }
            else
            {
                enabled = false;
            }
            return enabled;
        }

        /// <summary>
        /// Graph types by exact name against the Charts flags. An unmatched name, such as "Graph1",
        /// keeps the initial false because the switch has no default.
        /// </summary>
        private bool GetGraphControlStatus(string type)
        {
            bool enabled = false;

            switch (type)
            {
                case "Graph2":
                    enabled = Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.LicenseObjects.Charts.HasFlag(Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.Charts.Line);
                    break;
                case "Graph3":
                    enabled = Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.LicenseObjects.Charts.HasFlag(Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.Charts.Marker);
                    break;
                case "Graph4":
                    enabled = Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.LicenseObjects.Charts.HasFlag(Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.Charts.Area);
                    break;
                case "CustomXYGraph":
                    enabled = Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.LicenseObjects.Charts.HasFlag(Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.Charts.XYChart);
                    break;
                // Added TB graph.
                case "TBGraph":
                    // TBGraph follows the custom XY graph's licence bit, XYChart.
                    enabled = Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.LicenseObjects.Charts.HasFlag(Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.Charts.XYChart);
                    break;
            }

            return enabled;
        }

        /// <summary>
        /// Handles miscellaneous and advanced tools by exact name. Unlike the other helpers, its
        /// default branch throws NotImplementedException whether or not a debugger is attached.
        /// GetControlStatus must therefore pass exactly one of the listed names; otherwise the
        /// exception aborts the whole Init.
        /// </summary>
        private bool GetMiscellaneousControlStatus(string type)
        {
            bool enabled = false;

            switch (type)
            {
                case "TextTool":
                    enabled = Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.LicenseObjects.AdvancedFeatures.HasFlag(Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.AdvancedFeatures.TextTool);
                    break;
                case "Bitmap":
                    enabled = Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.LicenseObjects.AdvancedFeatures.HasFlag(Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.AdvancedFeatures.BitmapAnimation);
                    break;
                case "Spreadsheet":
                    enabled = Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.LicenseObjects.AdvancedFeatures.HasFlag(Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.AdvancedFeatures.Spreadsheets);
                    break;
                case "TerminalWindow":
                    enabled = Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.LicenseObjects.AdvancedFeatures.HasFlag(Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.AdvancedFeatures.TerminalWindow);
                    break;
                case "Trigger":
                    enabled = Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.LicenseObjects.AdvancedFeatures.HasFlag(Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.AdvancedFeatures.uCTraceTrigger);
                    break;
                case "TargetConfig":
                    enabled = Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.LicenseObjects.AdvancedFeatures.HasFlag(Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.AdvancedFeatures.TargetCfg);
                    break;
                case "DataLogger":
                    enabled = Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.LicenseObjects.AdvancedFeatures.HasFlag(Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.AdvancedFeatures.DataLogger);
                    break;
                case "HidControl":
                    enabled = Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.LicenseObjects.AdvancedFeatures.HasFlag(Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.AdvancedFeatures.HidControl);
                    break;
                case "TLEDsControl":
                    enabled = Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.LicenseObjects.AdvancedFeatures.HasFlag(Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.AdvancedFeatures.TLEDsControl);
                    break;
                case "RgbPalette":
                    enabled = Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.LicenseObjects.AdvancedFeatures.HasFlag(Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.AdvancedFeatures.RgbPalette);
                    break;
                case "RadioButtonsControl":
                    // Radio buttons are grouped here but licensed through the WritableControl
                    // flags, while every other case in this switch reads AdvancedFeatures bits.
                    enabled = Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.LicenseObjects.WritableControl.HasFlag(Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.WritableControl.RadioButtons);
                    break;
                case "CompassControl":
                    enabled = Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.LicenseObjects.AdvancedFeatures.HasFlag(Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.AdvancedFeatures.CompassControl);
                    break;
                // Added TreeView.
                case "TreeViewControl":
                // TreeView and 3D cube share one case, so both follow the TreeView's licence flag
                // (the Cube3D bit has no licence id and is never granted).
                case "Cube3DControl":
                    enabled = Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.LicenseObjects.AdvancedFeatures.HasFlag(Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.AdvancedFeatures.TreeViewControl);
                    break;

                default:
                    // Reached by any type that contains one of the miscellaneous keywords tested
                    // in GetControlStatus but is not one of the exact names above.
                    throw new NotImplementedException();
            }
            return enabled;
        }

        /// <summary>
        /// Handles writable controls by exact name, mostly against the WritableControl flags.
        /// "HSlider" shares the Slider bit, and "TerminalWindow" reads the same AdvancedFeatures
        /// bit that GetMiscellaneousControlStatus uses.
        /// </summary>
        private bool GetWritableControlStatus(string type)
        {
            bool enabled = false;

            switch (type)
            {
                case "Slider":
                    enabled = Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.LicenseObjects.WritableControl.HasFlag(Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.WritableControl.Slider);
                    break;
                case "HSlider":
                    enabled = Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.LicenseObjects.WritableControl.HasFlag(Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.WritableControl.Slider);
                    break;
                case "PushButton":
                    enabled = Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.LicenseObjects.WritableControl.HasFlag(Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.WritableControl.PushButton);
                    break;
                case "ToggleButton":
                    enabled = Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.LicenseObjects.WritableControl.HasFlag(Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.WritableControl.ToggleButton);
                    break;
                case "RepeatButton":
                    enabled = Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.LicenseObjects.WritableControl.HasFlag(Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.WritableControl.RepeatButton);
                    break;
                case "iPhoneSlider":
                    enabled = Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.LicenseObjects.WritableControl.HasFlag(Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.WritableControl.CustomSlider);
                    break;
                case "iPhoneSwitch":
                    enabled = Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.LicenseObjects.WritableControl.HasFlag(Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.WritableControl.CustomSwitch);
                    break;
                case "CustomCheckbox":
                    enabled = Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.LicenseObjects.WritableControl.HasFlag(Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.WritableControl.Checkbox);
                    break;
                case "BitControl":
                    enabled = Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.LicenseObjects.WritableControl.HasFlag(Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.WritableControl.BitControl);
                    break;
                // Moved terminal window to miscellaneous category.
                case "TerminalWindow":
                    enabled = Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.LicenseObjects.AdvancedFeatures.HasFlag(Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.AdvancedFeatures.TerminalWindow);
                    break;
                case "NumericUpDown":
                    enabled = Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.LicenseObjects.WritableControl.HasFlag(Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.WritableControl.NumericUpDown);
                    break;
                // Added TextBox.
                case "TextboxControl":
                    enabled = Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.LicenseObjects.WritableControl.HasFlag(Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.WritableControl.TextboxControl);
                    break;

                default:
                    // Unknown names throw only while a debugger is attached; otherwise they return
                    // false and the control shows as disabled.
                    if (Debugger.IsAttached)
                    {
                        throw new NotImplementedException();
                    }
                    break;
            }
            return enabled;
        }


        /// <summary>
        /// Both "Cylinder1" and "Cylinder" check the Cylinder1 bit; every other name, "Cylinder2"
        /// included, returns false.
        /// </summary>
        private bool GetCylindersControlStatus(string type)
        {
            var enabled = false;

            if (type.Equals("Cylinder1") || type.Equals("Cylinder"))
            {
                enabled = Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.LicenseObjects.Cylinders.HasFlag(Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.Cylinders.Cylinder1);
            }

            return enabled;
        }

        /// <summary>
        /// Three exact half-donut names are checked against the HalfDonuts flags; anything else is
        /// disabled.
        /// </summary>
        private bool GetHalfDonutsControlStatus(string type)
        {
            bool enabled;
            if (type.Equals("HalfDonut1"))
            {
                enabled = Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.LicenseObjects.HalfDonuts.HasFlag(Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.HalfDonuts.HalfDonut1);
            }
            else if (type.Equals("HalfDonut2"))
            {
                enabled = Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.LicenseObjects.HalfDonuts.HasFlag(Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.HalfDonuts.HalfDonut2);
            }
            else if (type.Equals("HalfDonut3"))
            {
                enabled = Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.LicenseObjects.HalfDonuts.HasFlag(Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.HalfDonuts.HalfDonut3);
            }
            else
            {
                enabled = false;
            }

            return enabled;
        }

        /// <summary>
        /// Picks a control's bitmap through nearly the same ordered substring tests as
        /// GetControlStatus. For example, "HLinear3" reaches GetLinearControlImage and
        /// "NumericUpDown" reaches GetNumericControlImage, because the "Linear" and "Numeric" tests
        /// come first.
        /// </summary>
        private BitmapSource GetControlImage(string type)
        {
            BitmapSource image = null;

            if (type.Contains("TLEDsControl"))
            {
                image = GetMiscellaneousControlImage(type);
            }
            else if (type.Contains("Linear"))
            {
                image = GetLinearControlImage(type);
            }
            else if (type.Contains("Radial"))
            {
                image = GetRadialControlImage(type);
            }
            else if (type.Contains("Semicircle"))
            {
                image = GetSemicircleControlImage(type);
            }
            else if (type.Contains("Quadrant"))
            {
                image = GetQuadrantControlImage(type);
            }
            else if (type.Contains("Thermometer"))
            {
                // Every thermometer variant gets the same image, because the helper ignores the
                // name.
                image = GetThermometerControlImage(type);
            }
            else if (type.Contains("Numeric"))
            {
                image = GetNumericControlImage(type);
            }
            else if (type.Contains("Graph"))
            {
                image = GetGraphControlImage(type);
            }
            else if (type.Contains("TextTool"))
            {
                image = GetMiscellaneousControlImage(type);
            }
            else if (type.Contains("Bitmap"))
            {
                image = GetMiscellaneousControlImage(type);
            }
            else if (type.Contains("Cylinder"))
            {
                // Cylinder images exist only for "Cylinder1" and "Cylinder2"; the helper returns
                // null for any other name, plain "Cylinder" included.
                image = GetCylindersControlImage(type);
            }
            else if (type.Contains("HalfDonut"))
            {
                image = GetHalfDonutsControlImage(type);
            }
            else if (type.Contains("Slider"))
            {
                // All names containing "Slider" arrive here; GetWritableControlImage then picks
                // the image by exact name.
                image = GetWritableControlImage(type);
            }
            else if (type.Contains("HSlider"))
            {
                image = GetWritableControlImage(type);
            }
            else if (type.Contains("PushButton"))
            {
                image = GetWritableControlImage(type);
            }
            else if (type.Contains("ToggleButton"))
            {
                image = GetWritableControlImage(type);
            }
            else if (type.Contains("RepeatButton"))
            {
                image = GetWritableControlImage(type);
            }
            else if (type.Contains("iPhoneSlider"))
            {
                image = GetWritableControlImage(type);
            }
            else if (type.Contains("iPhoneSwitch"))
            {
                image = GetWritableControlImage(type);
            }
            else if (type.Contains("CustomCheckbox"))
            {
                image = GetWritableControlImage(type);
            }
            else if (type.Contains("BitControl"))
            {
                image = GetWritableControlImage(type);
            }
            else if (type.Contains("Spreadsheet"))
            {
                image = GetMiscellaneousControlImage(type);
            }
            else if (type.Contains("TerminalWindow"))
            {
                image = GetMiscellaneousControlImage(type);
            }
            else if (type.Contains("Trigger"))
            {
                image = GetMiscellaneousControlImage(type);
            }
            else if (type.Contains("TargetConfig"))
            {
                image = GetMiscellaneousControlImage(type);
            }
            else if (type.Contains("DataLogger"))
            {
                image = GetMiscellaneousControlImage(type);
            }
            else if (type.Contains("NumericUpDown"))
            {
                image = GetMiscellaneousControlImage(type);
            }
            else if (type.Contains("TextboxControl"))
            {
                // TextboxControl takes its icon from the miscellaneous helper, which maps it to
                // the Numeric2 image.
                image = GetMiscellaneousControlImage(type);
            }
            else if (type.Contains("HidControl"))
            {
                image = GetMiscellaneousControlImage(type);
            }
            else if (type.Contains("RgbPalette"))
            {
                image = GetMiscellaneousControlImage(type);
            }
            else if (type.Contains("RadioButtonsControl"))
            {
                image = GetMiscellaneousControlImage(type);
            }
            else if (type.Contains("CompassControl"))
            {
                image = GetMiscellaneousControlImage(type);
            }
            // Added TreeView.
            else if (type.Contains("TreeViewControl"))
            {
                image = GetMiscellaneousControlImage(type);
            }
            // Added 3D Cube.
            else if (type.Contains("Cube3DControl"))
            {
                image = GetMiscellaneousControlImage(type);
            }
            else
            {
                // A type matched by no family breaks into an attached debugger and throws;
                // otherwise image stays null and the control has no icon.
                if (Debugger.IsAttached)
                {
                    Debugger.Break();
                    throw new NotImplementedException();
                }
            }

            return image;
        }

        /// <summary>
        /// Exact names pick the matching linear or horizontal-linear image; any other name falls
        /// back to the Linear1 image rather than null.
        /// </summary>
        private BitmapSource GetLinearControlImage(string type)
        {
            BitmapSource image;
            if (type.Equals("Linear1"))
            {
                image = ResourceLocator.GetBitmapSource(Language.Controls_Linear1_Image);
            }
            else if (type.Equals("Linear2"))
            {
                image = ResourceLocator.GetBitmapSource(Language.Controls_Linear2_Image);
            }
            else if (type.Equals("Linear3"))
            {
                image = ResourceLocator.GetBitmapSource(Language.Controls_Linear3_Image);
            }
            else if (type.Equals("HLinear1"))
            {
                image = ResourceLocator.GetBitmapSource(Language.Controls_HLinear1_Image);
            }
            else if (type.Equals("HLinear2"))
            {
                image = ResourceLocator.GetBitmapSource(Language.Controls_HLinear2_Image);
            }
            else if (type.Equals("HLinear3"))
            {
                image = ResourceLocator.GetBitmapSource(Language.Controls_HLinear3_Image);
            }
            else
            {
                image = ResourceLocator.GetBitmapSource(Language.Controls_Linear1_Image);
            }

            return image;
        }

        /// <summary>
        /// Radial gauges 1 to 3 map to their own images; unknown radial names fall back to the
        /// Radial1 image.
        /// </summary>
        private BitmapSource GetRadialControlImage(string type)
        {
            BitmapSource image;
            if (type.Equals("Radial1"))
            {
                image = ResourceLocator.GetBitmapSource(Language.Controls_Radial1_Image);
            }
            else if (type.Equals("Radial2"))
            {
                image = ResourceLocator.GetBitmapSource(Language.Controls_Radial2_Image);
            }
            else if (type.Equals("Radial3"))
            {
                image = ResourceLocator.GetBitmapSource(Language.Controls_Radial3_Image);
            }
            else
            {
                image = ResourceLocator.GetBitmapSource(Language.Controls_Radial1_Image);
            }

            return image;
        }

        /// <summary>
        /// Semicircular gauges 1 to 3 map to their own images, with the Semicircle1 image as the
        /// fallback.
        /// </summary>
        private BitmapSource GetSemicircleControlImage(string type)
        {
            BitmapSource image;
            if (type.Equals("Semicircle1"))
            {
                image = ResourceLocator.GetBitmapSource(Language.Controls_Semicircle1_Image);
            }
            else if (type.Equals("Semicircle2"))
            {
                image = ResourceLocator.GetBitmapSource(Language.Controls_Semicircle2_Image);
            }
            else if (type.Equals("Semicircle3"))
            {
                image = ResourceLocator.GetBitmapSource(Language.Controls_Semicircle3_Image);
            }
            else
            {
                image = ResourceLocator.GetBitmapSource(Language.Controls_Semicircle1_Image);
            }

            return image;
        }

        /// <summary>
        /// Quadrant gauges 1 to 3 map to their own images, with the Quadrant1 image as the
        /// fallback.
        /// </summary>
        private BitmapSource GetQuadrantControlImage(string type)
        {
            BitmapSource image;
            if (type.Equals("Quadrant1"))
            {
                image = ResourceLocator.GetBitmapSource(Language.Controls_Quadrant1_Image);
            }
            else if (type.Equals("Quadrant2"))
            {
                image = ResourceLocator.GetBitmapSource(Language.Controls_Quadrant2_Image);
            }
            else if (type.Equals("Quadrant3"))
            {
                image = ResourceLocator.GetBitmapSource(Language.Controls_Quadrant3_Image);
            }
            else
            {
                image = ResourceLocator.GetBitmapSource(Language.Controls_Quadrant1_Image);
            }

            return image;
        }

        /// <summary>
        /// Returns the same thermometer image for every type; the argument is not used.
        /// </summary>
        private BitmapSource GetThermometerControlImage(string type)
        {
            return ResourceLocator.GetBitmapSource(Language.Controls_Thermometer1_Image);
        }

        /// <summary>
        /// Numbered indicators map to their own images and NumericUpDown to its own icon; unknown
        /// names fall back to the Numeric1 image.
        /// </summary>
        private BitmapSource GetNumericControlImage(string type)
        {
            BitmapSource image;
            if (type.Equals("Numeric1"))
            {
                image = ResourceLocator.GetBitmapSource(Language.Controls_Numeric1_Image);
            }
            else if (type.Equals("Numeric2"))
            {
                image = ResourceLocator.GetBitmapSource(Language.Controls_Numeric2_Image);
            }
            else if (type.Equals("Numeric3"))
            {
                image = ResourceLocator.GetBitmapSource(Language.Controls_Numeric3_Image);
            }
            else if (type.Equals("NumericUpDown"))
            {
                image = ResourceLocator.GetBitmapSource(Language.Control_NumericUpDown);
            }
            else
            {
                image = ResourceLocator.GetBitmapSource(Language.Controls_Numeric1_Image);
            }
            return image;
        }

        /// <summary>
        /// Maps exact graph names only; an unknown name returns null because the switch has no
        /// default.
        /// </summary>
        private BitmapSource GetGraphControlImage(string type)
        {
            BitmapSource image = null;

            switch (type)
            {
                case "Graph2":
                    image = ResourceLocator.GetBitmapSource(Language.Controls_Graph2_Image);
                    break;
                case "Graph3":
                    image = ResourceLocator.GetBitmapSource(Language.Controls_Graph3_Image);
                    break;
                case "Graph4":
                    image = ResourceLocator.GetBitmapSource(Language.Controls_Graph4_Image);
                    break;
                case "CustomXYGraph":
                    image = ResourceLocator.GetBitmapSource(Language.CustomXYChart);
                    break;
                // Added TB graph.
                case "TBGraph":
                    image = ResourceLocator.GetBitmapSource(Language.TimeBasedChart);
                    break;
            }
            return image;
        }

        /// <summary>
        /// Maps exact names to their icons, and some share images with other controls; for example,
        /// TextboxControl uses the Numeric2 image. An unknown name breaks and throws while a
        /// debugger is attached and returns null otherwise, unlike the status helper, which always
        /// throws.
        /// </summary>
        private BitmapSource GetMiscellaneousControlImage(string type)
        {
            BitmapSource image = null;

            switch (type)
            {
                case "TextTool":
                    image = ResourceLocator.GetBitmapSource(Language.Controls_TextTool_Image);
                    break;

                case "Bitmap":
                    image = ResourceLocator.GetBitmapSource(Language.DaynNightLeftAligned);
                    break;

                case "Spreadsheet":
                    image = ResourceLocator.GetBitmapSource(Language.Toolbox_imgMiscellaneousCategory);
                    break;

                case "TerminalWindow":
                    image = ResourceLocator.GetBitmapSource(Language.Controls_TerminalWindow_Image);
                    break;

                case "Trigger":
                    image = ResourceLocator.GetBitmapSource(Language.uCTraceIconForProbeTrigger);
                    break;

                case "TargetConfig":
                    image = ResourceLocator.GetBitmapSource(Language.Controls_TargetConfig_Icon);
                    break;

                case "DataLogger":
                    image = ResourceLocator.GetBitmapSource(Language.Control_DataLogging_Image);
                    break;

                // Added TextBox.
                case "TextboxControl":
                    image = ResourceLocator.GetBitmapSource(Language.Controls_Numeric2_Image);
                    break;

                case "HidControl":
                    image = ResourceLocator.GetBitmapSource(Language.HidControl);
                    break;

                case "TLEDsControl":
                    image = ResourceLocator.GetBitmapSource(Language.Menu_imgShapes);
                    break;

                case "RgbPalette":
                    image = ResourceLocator.GetBitmapSource(Language.RGB_Palette);
                    break;

                case "RadioButtonsControl":
                    image = ResourceLocator.GetBitmapSource(Language.RadioButtonsIcon);
                    break;

                // Added Compass.
                case "CompassControl":
                    image = ResourceLocator.GetBitmapSource(Language.CompassIcon);
                    break;

				// Added TreeView.
                case "TreeViewControl":
                    image = ResourceLocator.GetBitmapSource(Language.Control_TreeView_Image);
                    break;

                // Added 3D Cube.
                case "Cube3DControl":
                    image = ResourceLocator.GetBitmapSource(Language.Cube3D);
                    break;

                default:
                    if (Debugger.IsAttached)
                    {
                        Debugger.Break();
                        throw new NotImplementedException();
                    }
                    break;
            }

            return image;
        }



        /// <summary>
        /// Unknown names throw while a debugger is attached, without breaking first, and return
        /// null otherwise. "HSlider" gets its own image even though it shares the Slider licence
        /// bit.
        /// </summary>
        private BitmapSource GetWritableControlImage(string type)
        {
            BitmapSource image = null;

            switch (type)
            {
                case "Slider":
                    image = ResourceLocator.GetBitmapSource(Language.Controls_Slider_Image);
                    break;
                case "HSlider":
                    image = ResourceLocator.GetBitmapSource(Language.Controls_HSlider_Image);
                    break;
                case "PushButton":
                    image = ResourceLocator.GetBitmapSource(Language.Controls_PushButton_Image);
                    break;
                case "ToggleButton":
                    image = ResourceLocator.GetBitmapSource(Language.Controls_ToggleButton_Image);
                    break;
                case "RepeatButton":
                    image = ResourceLocator.GetBitmapSource(Language.Controls_RepeatButton_Image);
                    break;
                case "iPhoneSlider":
                    image = ResourceLocator.GetBitmapSource(Language.Controls_CustomSlider_Image);
                    break;
                case "iPhoneSwitch":
                    image = ResourceLocator.GetBitmapSource(Language.Controls_CustomSwitch_Image);
                    break;
                case "CustomCheckbox":
                    image = ResourceLocator.GetBitmapSource(Language.Controls_Checkbox_Image);
                    break;
                case "BitControl":
                    image = ResourceLocator.GetBitmapSource(Language.BitControl);
                    break;

                // Moved from misc project.
                case "TerminalWindow":
                    image = ResourceLocator.GetBitmapSource(Language.Controls_TerminalWindow_Image);
                    break;

                default:
                    if (Debugger.IsAttached)
                    {
                        throw new NotImplementedException();
                    }
                    break;
            }
            return image;
        }

        /// <summary>
        /// Only the two listed names get an image; any other name returns null.
        /// </summary>
        private BitmapSource GetCylindersControlImage(string type)
        {
            BitmapSource image = null;

            if (type.Equals("Cylinder1"))
            {
                image = ResourceLocator.GetBitmapSource(Language.Controls_Cylinder1_Image);
            }
            else if (type.Equals("Cylinder2"))
            {
                image = ResourceLocator.GetBitmapSource(Language.Controls_Cylinder2_Image);
            }

            return image;
        }

        /// <summary>
        /// Unknown names fall back to the Numeric1 image, not to a half-donut image.
        /// </summary>
        private BitmapSource GetHalfDonutsControlImage(string type)
        {
            BitmapSource image;
            if (type.Equals("HalfDonut1"))
            {
                image = ResourceLocator.GetBitmapSource(Language.Controls_HalfDonut1_Image);
            }
            else if (type.Equals("HalfDonut2"))
            {
                image = ResourceLocator.GetBitmapSource(Language.Controls_HalfDonut2_Image);
            }
            else if (type.Equals("HalfDonut3"))
            {
                image = ResourceLocator.GetBitmapSource(Language.Controls_HalfDonut3_Image);
            }
            else
            {
                image = ResourceLocator.GetBitmapSource(Language.Controls_Numeric1_Image);
            }

            return image;
        }

        /// <summary>
        /// Chooses the control list by application version: only Full parses the embedded XML
        /// string, and every other version gets an empty XDocument, which GetCategories turns into
        /// no categories.
        /// </summary>
        private XDocument GetDocument()
        {
            var xmlPath = ToolboxModel.GetApplicationVersion();

            var xdoc = new XDocument();
            // Any version other than Full keeps the empty document created above.
            if (xmlPath == ApplicationVersion.Full)
            {
                // XDocument.Parse throws XmlException on malformed content, and that exception
                // propagates out of Init.
                xdoc = XDocument.Parse(Language.uCProbe_Controls_FullVersion);
            }

            return xdoc;
        }

        /// <summary>
        /// Creates the toolbox view and gives it a back reference to this view model. Until this
        /// runs ToolboxView is null, so MainView is null, drawing shapes cannot be resolved and
        /// UpdateLayout has nothing to toggle.
        /// </summary>
        private void InitViews()
        {
            ToolboxView = new View.Toolbox
                              {
                                  ViewModelReference = this
                              };
        }

        /// <summary>
        /// Returns true for every type; GetControlStatus relies on it as the fallback for names
        /// that no family claims.
        /// </summary>
        private bool Get_DrawingToolStatus(string type)
        {
            return true;
        }

        /// <summary>
        /// Resolves a drawing control's shape. The type name is used as a resource key looked up
        /// from the view upward, the resource must be a path-markup string, and Geometry.Parse
        /// turns it into a Geometry. A missing key, a non-string resource, bad markup or a null
        /// MainView all raise exceptions that the catch swallows, so the result is then null.
        /// </summary>
        private System.Windows.Media.Geometry GetControlPath(string type)
        {
            try
            {
                var controlPath = string.Empty;
                // FindResource throws when the key is not found rather than returning null, and
                // the cast throws InvalidCastException for resources that are not strings.
                controlPath = (string) MainView.FindResource(type); 
                if (controlPath != null)
                {
                    return System.Windows.Media.Geometry.Parse(controlPath);
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        #endregion
        #endregion

        #region Properties

        /// <summary>
        /// Plain auto-property: assigning it raises no change notification by itself.
        /// </summary>
        public List<ControlCategory> Categories { get; set; }

        /// <summary>
        /// Reads zero before Init has run, while Categories is still null, and also when the
        /// document produced no categories.
        /// </summary>
        public int CategoriesCount
        {
            get
            {
                if (Categories != null)
                {
                    return Categories.Count;
                }
                return 0;
            }
        }

        /// <summary>
        /// Supplies the application version that GetDocument compares against Full.
        /// </summary>
        internal ToolboxModel ToolboxModel { get; set; }

        /// <summary>
        /// Holds the view created by InitViews; it stays null until AddViewsToTheModule runs.
        /// </summary>
        private IView ToolboxView { get; set; }

        /// <summary>
        /// The view as a FrameworkElement, used for resource lookup. It is null when no view exists
        /// yet or the view is not a FrameworkElement.
        /// </summary>
        internal FrameworkElement MainView
        {
            get { return ToolboxView as FrameworkElement; }
        }   

        #endregion
        #region Commands

        #region Test Bindings

        #endregion

        #endregion

        #region Delegate Implementation
        /// <summary>
        /// Builds the categories from the document and publishes them. Every control's licence,
        /// icon and shape are resolved during this call, so the view must already exist through
        /// AddViewsToTheModule if drawing controls are to receive shapes.
        /// </summary>
        internal void Init()
        {
            // GetCategories builds a new list on every call, so calling Init again rebuilds every
            // category and reruns all licence checks.
            Categories = GetCategories();
            // The view is bound before the categories are read, so it is told they are there.
            OnPropertyChanged("Categories");
        }

        /// <summary>
        /// Only the two connection states change anything; any other ApplicationState leaves
        /// IsEnabled as it was.
        /// </summary>
        internal void UpdateLayout(ApplicationState state)
        {
            switch (state)
            {
                case ApplicationState.ConnectedToTarget:
                
                    // The toolbox is only usable while no target is connected.
                    var tool1 = ToolboxView as View.Toolbox;
                    if (tool1 != null)
                    {
                        tool1.IsEnabled = false;
                    }
                     break;

                case ApplicationState.TargetNotConnected:
                    // The as-cast yields null before InitViews has run, or if the view is not the
                    // Toolbox type, and the state change is then ignored.
                    var tool = ToolboxView as View.Toolbox;
                    if (tool != null)
                    {
                        tool.IsEnabled = true;
                    }
                    break;
            }                               
        }
       
        // ReSharper disable UnusedParameter.Local
        // ReSharper disable UnusedMember.Local
        internal void InitCommands()
        {
            // Replaces any existing command list with an empty one; no commands are added here.
            Commands = new List<DelegateCommand<object>>();
        }

        // ReSharper restore UnusedParameter.Local
        // ReSharper restore UnusedMember.Local
        internal void AddViewsToTheModule()
        {
            // Only creates the view; the categories are filled in separately by Init.
            InitViews();
        }

        #endregion
    }


}
