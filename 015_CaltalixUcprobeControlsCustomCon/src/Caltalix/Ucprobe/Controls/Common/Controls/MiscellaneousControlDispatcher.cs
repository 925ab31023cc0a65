/*
 * Builds on-screen controls from a type name and an optional saved XML element:
 * GetMiscellaneousControl matches the name against a fixed set of strings and hands off to one
 * builder per kind. Each builder creates a model, a view model and a view, links them in both
 * directions, and returns the model, through which the caller reaches the other two. A license
 * flag bit decides the value passed to the view's constructor and copied to the model's
 * IsEnabledWithCurrentLicense. Some builders then read saved settings from a definitions element.
 * When one of these fails, they either rebuild a default control or skip just that attribute.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.Bitmap;
using ControlType = Caltalix.Ucprobe.Infrastructure.Model.Definitions.ControlType;
using GetSymbolInformationDelegate = Caltalix.Ucprobe.Infrastructure.Model.Definitions.GetSymbolInformationDelegate;

namespace Caltalix.Ucprobe.Controls.Common.Controls
{
    /// <summary>
    /// Its only state is the symbol lookup delegate given at construction, so one instance can
    /// build any number of controls. Each call creates new model, view model and view objects, and
    /// the calls share nothing with each other beyond that delegate and the statically reached
    /// license flags and trigger table.
    /// </summary>
    public sealed class MiscellaneousControlDispatcher
    {
        /// <summary>
        /// The delegate is stored as given, with no null check. It is handed on unchanged to the
        /// tree view, data logger, spreadsheet and cube builders.
        /// </summary>
        public MiscellaneousControlDispatcher(GetSymbolInformationDelegate getSymbolInformationDelegate)
        {
            GetSymbolInformationCommand = getSymbolInformationDelegate;
        }

        /// <summary>
        /// Set only by the constructor. It is read by the tree view, data logger, spreadsheet and
        /// cube builders, which pass it into their view model or model.
        /// </summary>
        private GetSymbolInformationDelegate GetSymbolInformationCommand { get; set; }

        /// <summary>
        /// Maps a saved control type name to its builder and returns the built model. Matching uses
        /// string.Equals, which is ordinal and case-sensitive: "slider" matches nothing, while
        /// "Slider" and "HSlider" both reach the slider builder. A null controlType throws on the
        /// first comparison. screenID reaches only the spreadsheet builder, and workspacePath
        /// reaches the bitmap, custom slider, spreadsheet and data logger builders.
        /// </summary>
        internal CustomControl GetMiscellaneousControl(string controlType, XElement node, string screenID,
                                                       string workspacePath)
        {
            // Stays null when no name matches and no debugger is attached, so callers must be
            // ready for a null result on unknown type names.
            CustomControl control = null;

           // The names are tested top to bottom and the first match wins. All the strings differ,
           // so reordering changes only how many comparisons a name costs.
           if (controlType.Equals("TLEDsControl"))
                control = GetLEDsControlObject(node);
            else if (controlType.Equals("TextTool"))
                control = GetTextToolControl(node);
            else if (controlType.Equals("Bitmap"))
                control = GetBitmapControl(node, workspacePath);
            else if (controlType.Equals("Slider") || controlType.Equals("HSlider"))
                control = GetSliderControl(node, controlType);
            else if (controlType.Equals("PushButton"))
                control = GetPushButtonControl(node);
            else if (controlType.Equals("RepeatButton"))
                control = GetRepeatButtonControl(node);
            else if (controlType.Equals("ToggleButton"))
                control = GetToggleButtonControl(node);
            else if (controlType.Equals("iPhoneSlider"))
                control = GetIPhoneSliderControl(node, workspacePath);
            else if (controlType.Equals("iPhoneSwitch"))
                control = GetIPhoneSwitchControl(node);
            else if (controlType.Equals("CustomCheckbox"))
                control = GetCustomCheckboxControl(node);
            else if (controlType.Equals("Spreadsheet"))
                control = GetSpreadSheetControl(node, screenID, workspacePath);
            else if (controlType.Equals("BitControl"))
                control = GetBitControlObject(node);
            else if (controlType.Equals("TerminalWindow"))
                control = GetTerminalWindowObject(node);
            else if (controlType.Equals("Trigger"))
                control = GetTriggerWindowObject(node);
            else if (controlType.Equals("DataLogger"))
                control = GetDataLoggerControlObject(node, workspacePath);
            else if (controlType.Equals("NumericUpDown"))
                control = GetNumericUpDownObject(node);
            else if (controlType.Equals("TextboxControl"))
                control = GetTextboxControlObject(node);
            else if (controlType.Equals("HidControl"))
                control = GetHidControlObject(node);
            else if (controlType.Equals("RgbPalette"))
                control = GetRgbPaletteObject(node);
            else if (controlType.Equals("RadioButtonsControl"))
                control = GetRadioButtonsControlObject(node);
            else if (controlType.Equals("CompassControl"))
                control = GetCompassControlObject(node);
            else if (controlType.Equals("TreeViewControl"))
                control = GetTreeViewControl(node);
            else if (controlType.Equals("TargetConfig"))
                control = GetTargetConfigObject(node);
            else if (controlType.Equals("Cube3DControl"))
                control = GetCube3DControl(node);
            else if (System.Diagnostics.Debugger.IsAttached)
            {
                // With a debugger attached, an unknown name pauses execution here, and resuming
                // throws NotImplementedException instead of returning null. Without a debugger the
                // same input just yields null.
                System.Diagnostics.Debugger.Break();
                throw new NotImplementedException();
            }

            return control;
        }

        /// <summary>
        /// Builds the text tool, gated by the TextTool bit of the advanced-feature license flags.
        /// The node argument is not read, so a text tool starts from the defaults of its model,
        /// view model and view.
        /// </summary>
        private CustomControl GetTextToolControl(XElement node)
        {
            // Assigned inside the constructor argument of whichever branch runs. It therefore
            // holds the same value that was passed to the view by the time it is copied to the
            // model.
            bool toggleEnabled;
            var model = new CustomControls.Miscellaneous.TextTool.Model.TextTool();
            var viewModel = new CustomControls.Miscellaneous.TextTool.ViewModel.TextToolViewModel();
            // HasFlag tests whether every bit of the given flag is set. For example, if
            // AdvancedFeatures contains the TextTool bit, the first branch runs, toggleEnabled
            // becomes true, and the view is constructed with true.
            var control = LicenseDefinitions.LicenseObjects.AdvancedFeatures.
                    HasFlag(LicenseDefinitions.AdvancedFeatures.TextTool) ?
                     new CustomControls.Miscellaneous.TextTool.View.TextToolView(toggleEnabled = true) :
                     new CustomControls.Miscellaneous.TextTool.View.TextToolView(toggleEnabled = false);
            // These four assignments link the view to its view model, the view model to both view
            // and model, and the model back to the view model. The caller only gets the model, so
            // it reaches the view through model.ControlViewModel and then the view model's
            // ControlView.
            control.ViewModelReference = viewModel;

            viewModel.ControlView = control;
            viewModel.ControlModel = model;
            model.ControlViewModel = viewModel;
            // TextButtonCtrl is the ControlType this builder records on the model for a text tool.
            model.ControlType = ControlType.TextButtonCtrl;

            // Mirrors the value the view was built with, so model and view agree on the license
            // result.
            model.IsEnabledWithCurrentLicense = toggleEnabled;
            return model;
        }

        /// <summary>
        /// Serves both "Slider" and "HSlider". controlType picks either the vertical SliderView
        /// with SliderCtrl, or SliderView_Horizontal with SliderHCtrl. Both orientations share one
        /// model and view model type and are gated by the same Slider bit of the writable-control
        /// flags. The node is not read.
        /// </summary>
        private CustomControl GetSliderControl(XElement node, string controlType)
        {
            bool toggleEnabled;
            var model = new CustomControls.Writable.Slider.Model.SliderModel();
            var viewModel = new CustomControls.Writable.Slider.ViewModel.SliderViewModel();
            // Any name other than exactly "Slider" takes the horizontal branch; through the
            // dispatcher that can only be "HSlider".
            if (controlType.Equals("Slider"))
            {
                var control = LicenseDefinitions.LicenseObjects.WritableControl.
                    HasFlag(LicenseDefinitions.WritableControl.Slider) ?
                    new CustomControls.Writable.Slider.View.SliderView(toggleEnabled = true) :
                    new CustomControls.Writable.Slider.View.SliderView(toggleEnabled = false);
                control.ViewModelReference = viewModel;
                viewModel.ControlView = control;
                viewModel.ControlModel = model;
                model.ControlViewModel = viewModel;
                model.ControlType = ControlType.SliderCtrl;
                model.IsEnabledWithCurrentLicense = toggleEnabled;
            }
            else
            {
                var control = LicenseDefinitions.LicenseObjects.WritableControl.
                    HasFlag(LicenseDefinitions.WritableControl.Slider) ?
                    new CustomControls.Writable.Slider.View.SliderView_Horizontal(toggleEnabled = true) :
                    new CustomControls.Writable.Slider.View.SliderView_Horizontal(toggleEnabled = false);
                control.ViewModelReference = viewModel;
                viewModel.ControlView = control;
                viewModel.ControlModel = model;
                model.ControlViewModel = viewModel;
                // SliderHCtrl on the model is what tells a horizontal slider apart from a vertical
                // one, since both share the same model class.
                model.ControlType = ControlType.SliderHCtrl;
                model.IsEnabledWithCurrentLicense = toggleEnabled;
            }
            return model;
        }

        /// <summary>
        /// Builds a push button, gated by the PushButton bit of the writable-control flags and
        /// tagged PushButtonCtrl. The node is not read.
        /// </summary>
        private CustomControl GetPushButtonControl(XElement node)
        {
            bool toggleEnabled;
            var model = new CustomControls.Writable.PushButton.Model.PushButtonModel();
            var viewModel = new CustomControls.Writable.PushButton.ViewModel.PushButtonViewModel();
            var control = LicenseDefinitions.LicenseObjects.WritableControl.
                    HasFlag(LicenseDefinitions.WritableControl.PushButton) ?
                    new CustomControls.Writable.PushButton.View.PushButtonView(toggleEnabled = true) :
                    new CustomControls.Writable.PushButton.View.PushButtonView(toggleEnabled = false);
            control.ViewModelReference = viewModel;
            viewModel.ControlView = control;
            viewModel.ControlModel = model;
            model.ControlViewModel = viewModel;
            model.ControlType = ControlType.PushButtonCtrl;

            model.IsEnabledWithCurrentLicense = toggleEnabled;
            return model;
        }

        /// <summary>
        /// Builds a toggle button, gated by the ToggleButton writable-control bit and tagged
        /// ToggleButtonCtrl. The node is not read.
        /// </summary>
        private CustomControl GetToggleButtonControl(XElement node)
        {
            bool toggleEnabled;
            var model = new CustomControls.Writable.ToggleButton.Model.ToggleButtonModel();
            var viewModel = new CustomControls.Writable.ToggleButton.ViewModel.ToggleButtonViewModel();
            var control = LicenseDefinitions.LicenseObjects.WritableControl.
                    HasFlag(LicenseDefinitions.WritableControl.ToggleButton) ?
                    new CustomControls.Writable.ToggleButton.View.ToggleButtonView(toggleEnabled = true) :
                    new CustomControls.Writable.ToggleButton.View.ToggleButtonView(toggleEnabled = false);
            control.ViewModelReference = viewModel;
            viewModel.ControlView = control;
            viewModel.ControlModel = model;
            model.ControlViewModel = viewModel;
            model.ControlType = ControlType.ToggleButtonCtrl;

            model.IsEnabledWithCurrentLicense = toggleEnabled;
            return model;
        }

        /// <summary>
        /// Builds a repeat button, gated by the RepeatButton writable-control bit and tagged
        /// RepeatButtonCtrl. The node is not read.
        /// </summary>
        private CustomControl GetRepeatButtonControl(XElement node)
        {
            bool toggleEnabled;
            var model = new CustomControls.Writable.RepeatButton.Model.RepeatButtonModel();
            var viewModel = new CustomControls.Writable.RepeatButton.ViewModel.RepeatButtonViewModel();
            var control = LicenseDefinitions.LicenseObjects.WritableControl.
                    HasFlag(LicenseDefinitions.WritableControl.RepeatButton) ?
                    new CustomControls.Writable.RepeatButton.View.RepeatButtonView(toggleEnabled = true) :
                    new CustomControls.Writable.RepeatButton.View.RepeatButtonView(toggleEnabled = false);
            control.ViewModelReference = viewModel;
            viewModel.ControlView = control;
            viewModel.ControlModel = model;
            model.ControlViewModel = viewModel;
            model.ControlType = ControlType.RepeatButtonCtrl;

            model.IsEnabledWithCurrentLicense = toggleEnabled;
            return model;
        }

        /// <summary>
        /// Builds the image control, gated by the BitmapAnimation advanced-feature bit. When a node
        /// is given, it then loads the saved transition flag and image list through the overload
        /// that takes a BitmapViewModel.
        /// </summary>
        private CustomControl GetBitmapControl(XElement node, string workspacePath)
        {
            var model = new CustomControls.Miscellaneous.Bitmap.Model.BitmapModel();
            var viewModel = new CustomControls.Miscellaneous.Bitmap.ViewModel.BitmapViewModel();
            bool toggleEnabled;
            var control = LicenseDefinitions.LicenseObjects.AdvancedFeatures.HasFlag(LicenseDefinitions.AdvancedFeatures.BitmapAnimation) ?
                new CustomControls.Miscellaneous.Bitmap.View.BitmapView(toggleEnabled = true) :
                    new CustomControls.Miscellaneous.Bitmap.View.BitmapView(toggleEnabled = false);
            control.ViewModelReference = viewModel;
            viewModel.ControlView = control;
            viewModel.ControlModel = model;
            model.ControlViewModel = viewModel;
            model.ControlType = ControlType.BitmapCtrl;

            // Runs before SetNodeProperties, so the saved IsTransitionEffectEnabled value is
            // assigned after whatever this call sets up.
            viewModel.InitTransitionProperties();
            // A null node means a new control, which keeps the view model's initial state.
            if (node != null)
            {
                SetNodeProperties(node, viewModel, workspacePath);
            }
            model.IsEnabledWithCurrentLicense = toggleEnabled;
            return model;
        }

        /// <summary>
        /// Walks node, innercontent and content, and makes no changes if any of these three levels
        /// is missing. Under content, definitions carries the transition flag and a sibling images
        /// element lists the image entries. Each entry becomes a BitmapDataObject whose picture
        /// comes from a file on disk, from an embedded string representation, or from the built-in
        /// default image, and which then gets its size and comparison settings. Only entries that
        /// are not default images are kept in Images.
        /// </summary>
        private void SetNodeProperties(XElement node, CustomControls.Miscellaneous.Bitmap.ViewModel.BitmapViewModel viewModel,
                                       string workspacePath)
        {
            var innercontentNode = node.Element("innercontent");
            if (innercontentNode != null)
            {
                var contentNode = innercontentNode.Element("content");
                if (contentNode != null)
                {
                    var definitionsNode = contentNode.Element("definitions");
                    if (definitionsNode != null)
                    {
                        // Read with no null guard and parsed with bool.Parse, which accepts "True"
                        // or "false" in any letter case. A missing attribute or any other text
                        // raises out of this method before any image is loaded.
                        var isTransitionEffectEnabled = definitionsNode.Attribute("IsTransitionEffectEnabled").Value;
                        viewModel.IsTransitionEffectEnabled = bool.Parse(isTransitionEffectEnabled);
                        // images is looked up under content, not under definitions, yet it is only
                        // reached when definitions exists.
                        var imagesNode = contentNode.Element("images");
                        if (imagesNode != null)
                        {
                            var imageNodes = imagesNode.Elements("image");
                            // Elements never returns null, so the Any check alone decides. With no
                            // image elements, the view model's Images collection is left as it
                            // was.
                            if (imageNodes != null && imageNodes.Any())
                            {
                                // A new collection replaces any existing one, so loading a node
                                // discards the images the view model held before.
                                viewModel.Images = new System.Collections.ObjectModel.ObservableCollection<Infrastructure.View.Diagram.Tools.
                                                                                                               Properties.
                                                                                                               Miscellaneous
                                                                                                               .Bitmap.
                                                                                                               BitmapDataObject>();
                                foreach (var imageNode in imageNodes)
                                {
                                    var bitmapDataObject = new Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.Bitmap.BitmapDataObject();
                                    // SelectedImage follows each entry as it is built, including
                                    // default entries that are later dropped. The final selection
                                    // is set after the loop.
                                    viewModel.SelectedImage = bitmapDataObject;
                                    XAttribute imageComparisonAttribute = imageNode.Attribute("Comparison");
                                    XAttribute imageComparisonValueAttribute = imageNode.Attribute("ComparisonValue");
                                    XAttribute imagePath = imageNode.Attribute("Path");
                                    if (imagePath != null)
                                    {
                                        var path = imagePath.Value;
                                        // An empty Path attribute skips the file lookup and the
                                        // tooltip entirely.
                                        if (!string.IsNullOrEmpty(path))
                                        {
                                            // ToAbsolutePath combines the stored path with
                                            // workspacePath. The result is what is checked on disk
                                            // and kept on the entry.
                                            var absolutePath = Definitions.ToAbsolutePath(workspacePath, path);
                                            // The tooltip is copied only on this non-empty-path
                                            // branch, so entries without a file path never get
                                            // one.
                                            if (imageNode.Attribute("Tooltip") != null)
                                            {
                                                var tooltip = imageNode.Attribute("Tooltip").Value;
                                                bitmapDataObject.Tooltip = tooltip;
                                            }
                                            // When the file exists, the image comes from disk. Its
                                            // extension, such as ".png", is kept next to a string
                                            // form built by GetImageRepresentation, the same kind
                                            // of value the fallback below decodes with
                                            // GetImageFromString.
                                            if (System.IO.File.Exists(absolutePath))
                                            {
                                                // The file is read into a System.Drawing.Bitmap, and
                                                // ResourceLocator converts that into the Source
                                                // value stored on the entry.
                                                var bitmap = new System.Drawing.Bitmap(absolutePath);
                                                bitmapDataObject.Source =
                                                    Infrastructure.Resources.ResourceLocator.GetBitmapSource(bitmap);
                                                bitmapDataObject.Path = absolutePath;
                                                bitmapDataObject.FileExtension = System.IO.Path.GetExtension(absolutePath);
                                                bitmapDataObject.ImageRepresentation =
                                                    BitmapDefinitions.GetImageRepresentation(bitmapDataObject.Source,
                                                                                             bitmapDataObject.FileExtension);
                                            }
                                            else
                                                bitmapDataObject.Path = string.Empty;
                                        }
                                    }
                                    // Reached with an empty Path when the file was not found on
                                    // disk. The entry then falls back to the embedded
                                    // ImageRepresentation and FileExtension attributes, and to the
                                    // default image when those are absent or empty.
                                    if (bitmapDataObject.Path.Equals(string.Empty))
                                    {
                                        if (imageNode.Attribute("ImageRepresentation") != null)
                                        {
                                            var imageRepresentation =
                                                imageNode.Attribute("ImageRepresentation").Value;
                                            // FileExtension is read without a null check once
                                            // ImageRepresentation exists, so an entry that carries
                                            // one without the other throws out of the method.
                                            var fileExtension = imageNode.Attribute("FileExtension").Value;
                                            if (string.IsNullOrEmpty(imageRepresentation))
                                            {
                                                // Both arms assign the same default image, so the
                                                // result does not depend on how many images were
                                                // already collected.
                                                if (viewModel.Images.Count == 0)
                                                {
                                                    bitmapDataObject.Source =
                                                        Infrastructure.Resources.ResourceLocator.GetBitmapSource(
                                                            Infrastructure.Resources.Language.Infrastructure.Default_Image_Ctrl);
                                                }
                                                else
                                                    bitmapDataObject.Source =
                                                        Infrastructure.Resources.ResourceLocator.GetBitmapSource(
                                                            Infrastructure.Resources.Language.Infrastructure.Default_Image_Ctrl);
                                                bitmapDataObject.ImageRepresentation = string.Empty;
                                                bitmapDataObject.FileExtension = string.Empty;
                                                // IsDefaultImage marks the entry so the check at the
                                                // end of the loop leaves it out of Images.
                                                bitmapDataObject.IsDefaultImage = true;
                                            }
                                            else
                                            {
                                                // A non-empty representation is decoded together
                                                // with its extension, and both strings are stored on
                                                // the entry.
                                                bitmapDataObject.Source =
                                                    BitmapDefinitions.GetImageFromString(imageRepresentation,
                                                                                         fileExtension);
                                                bitmapDataObject.ImageRepresentation = imageRepresentation;
                                                bitmapDataObject.FileExtension = fileExtension;
                                            }
                                        }
                                        else
                                        {
                                            // With no embedded representation at all, the entry
                                            // gets the default image and is marked default, just
                                            // as in the empty-representation case above.
                                            if (viewModel.Images.Count == 0)
                                            {
                                                bitmapDataObject.Source =
                                                    Infrastructure.Resources.ResourceLocator.GetBitmapSource(
                                                        Infrastructure.Resources.Language.Infrastructure.Default_Image_Ctrl);
                                            }
                                            else
                                                bitmapDataObject.Source =
                                                    Infrastructure.Resources.ResourceLocator.GetBitmapSource(
                                                        Infrastructure.Resources.Language.Infrastructure.Default_Image_Ctrl);
                                            bitmapDataObject.IsDefaultImage = true;
                                            bitmapDataObject.ImageRepresentation = string.Empty;
                                            bitmapDataObject.FileExtension = string.Empty;
                                        }
                                    }
                                    // Width and Height are optional and parsed with the invariant
                                    // culture, so "120.5" reads as 120.5 on any machine. Malformed
                                    // text throws out of the method.
                                    if (imageNode.Attribute("Width") != null)
                                    {
                                        var imageWidth = imageNode.Attribute("Width").Value;
                                        bitmapDataObject.ImageWidth = double.Parse(imageWidth,
                                                                                   System.Globalization.
                                                                                       CultureInfo.
                                                                                       InvariantCulture);
                                    }
                                    if (imageNode.Attribute("Height") != null)
                                    {
                                        var imageHeight = imageNode.Attribute("Height").Value;
                                        bitmapDataObject.ImageHeight = double.Parse(imageHeight,
                                                                                    System.Globalization.
                                                                                        CultureInfo.
                                                                                        InvariantCulture);
                                    }
                                    // ComparisonValue and Comparison are applied independently, so
                                    // an entry may carry one without the other. GetComparison
                                    // converts the stored text into the comparison value.
                                    if (imageComparisonValueAttribute != null)
                                    {
                                        bitmapDataObject.ComparisonValue = double.Parse(imageComparisonValueAttribute.Value,
                                                                                    System.Globalization.
                                                                                        CultureInfo.
                                                                                        InvariantCulture);
                                    }
                                    if (imageComparisonAttribute != null)
                                    {
                                        bitmapDataObject.Comparison =
                                            Definitions.GetComparison(imageComparisonAttribute.Value);
                                    }

                                    // Default entries are built and configured but never added.
                                    // For example, three image elements where the second has
                                    // neither a file nor a representation yield an Images list of
                                    // two.
                                    if (!bitmapDataObject.IsDefaultImage)
                                    {
                                        viewModel.SelectedImage = bitmapDataObject;
                                        viewModel.Images.Add(bitmapDataObject);
                                    }
                                }
                                // After the loop, the first kept image becomes the selection and
                                // the container is shown. With nothing kept, SelectedImage stays
                                // on the last entry created in the loop.
                                if (viewModel.Images.Any())
                                {
                                    viewModel.ShowImageContainer();
                                    viewModel.SelectedImage = viewModel.Images.First();
                                }
                            }
                        }
                    }
                }
            }
        }



        /// <summary>
        /// Builds the custom slider, gated by the CustomSlider writable-control bit and tagged
        /// iPhoneSliderCtrl. Saved settings are applied through the overload that takes its view
        /// model; nothing is initialised before the node is read.
        /// </summary>
        private CustomControl GetIPhoneSliderControl(XElement node, string workspacePath)
        {
            var model = new CustomControls.Writable.iPhoneSlider.Model.IPhoneSliderModel();
            var viewModel = new CustomControls.Writable.iPhoneSlider.ViewModel.IPhoneSliderViewModel();
            bool toggleEnabled;
            var control = LicenseDefinitions.LicenseObjects.WritableControl.
                HasFlag(LicenseDefinitions.WritableControl.CustomSlider) ?
                new CustomControls.Writable.iPhoneSlider.View.IPhoneSliderView(toggleEnabled = true) :
                new CustomControls.Writable.iPhoneSlider.View.IPhoneSliderView(toggleEnabled = false);
            control.ViewModelReference = viewModel;
            viewModel.ControlView = control;
            viewModel.ControlModel = model;
            model.ControlViewModel = viewModel;
            model.ControlType = ControlType.iPhoneSliderCtrl;

            if (node != null)
            {
                SetNodeProperties(node, viewModel, workspacePath);
            }
            model.IsEnabledWithCurrentLicense = toggleEnabled;
            return model;
        }

        /// <summary>
        /// Reads the custom slider's saved settings from node/innercontent/content/definitions.
        /// Each setting sits in its own try block with an empty catch. A missing attribute (a null
        /// reference on .Value) or unparsable text therefore leaves only that property unchanged,
        /// and reading continues with the next one. Numbers use the invariant culture and booleans
        /// use bool.Parse.
        /// </summary>
        private void SetNodeProperties(XElement node,
                                       CustomControls.Writable.iPhoneSlider.ViewModel.IPhoneSliderViewModel
                                           viewModel, string workspacePath)
        {
            var innercontentNode = node.Element("innercontent");
            if (innercontentNode != null)
            {
                var contentNode = innercontentNode.Element("content");
                if (contentNode != null)
                {
                    var definitionsNode = contentNode.Element("definitions");
                    if (definitionsNode != null)
                    {
                        try
                        {
                            // RangeMax and RangeMin are parsed in separate blocks. For example,
                            // RangeMax="100" with a missing RangeMin sets the maximum to 100 and
                            // keeps the minimum's current value.
                            var rangeMax = definitionsNode.Attribute("RangeMax").Value;
                            viewModel.RangeMax = double.Parse(rangeMax,
                                System.Globalization.
                                    CultureInfo.
                                    InvariantCulture);
                        }
                        catch
                        {
                        }
                        try
                        {
                            var rangeMin = definitionsNode.Attribute("RangeMin").Value;
                            viewModel.RangeMin = double.Parse(rangeMin,
                                System.Globalization.
                                    CultureInfo.
                                    InvariantCulture);
                        }
                        catch
                        {
                        }
                        try
                        {
                            var rangeIsLogarithmic = definitionsNode.Attribute("RangeIsLogarithmic").Value;
                            viewModel.RangeIsLogarithmic = bool.Parse(rangeIsLogarithmic);
                        }
                        catch
                        {
                        }
                        try
                        {
                            var rangeIsReversed = definitionsNode.Attribute("RangeIsReversed").Value;
                            viewModel.RangeIsReversed = bool.Parse(rangeIsReversed);
                        }
                        catch
                        {
                        }
                        try
                        {
                            var numberOfRanges = definitionsNode.Attribute("NumberOfRanges").Value;
                            viewModel.NumberOfRanges = int.Parse(numberOfRanges,
                                System.Globalization.
                                    CultureInfo.
                                    InvariantCulture);
                        }
                        catch
                        {
                        }
                        try
                        {
                            var mappingMode = definitionsNode.Attribute("MappingMode").Value;
                            // MappingMode and Transition are stored as text and converted through
                            // Definitions. If a converter throws, the catch leaves the property
                            // unchanged.
                            viewModel.MappingMode = Definitions.GetMappingMode(mappingMode);
                        }
                        catch
                        {
                        }
                        try
                        {
                            var transition = definitionsNode.Attribute("Transition").Value;
                            viewModel.Transition = Definitions.GetTransitionMode(transition);
                        }
                        catch
                        {
                        }
                        try
                        {
                            var scalingFactor = definitionsNode.Attribute("ScalingFactor").Value;
                            viewModel.ScalingFactor = double.Parse(scalingFactor,
                                System.Globalization.
                                    CultureInfo.
                                    InvariantCulture);
                        }
                        catch
                        {
                        }
                        try
                        {
                            var scalingOffset = definitionsNode.Attribute("ScalingOffset").Value;
                            viewModel.ScalingOffset = double.Parse(scalingOffset,
                                System.Globalization.
                                    CultureInfo.
                                    InvariantCulture);
                        }
                        catch
                        {
                        }
                        try
                        {
                            var scalingFormat = definitionsNode.Attribute("ScalingFormat").Value;
                            // ScalingFormat is copied as raw text without parsing, so only a
                            // missing attribute skips it.
                            viewModel.ScalingFormat = scalingFormat;
                        }
                        catch
                        {
                        }
                        try
                        {
                            var leadingZeroes = definitionsNode.Attribute("LeadingZeroes").Value;
                            viewModel.LeadingZeroes = int.Parse(leadingZeroes,
                                System.Globalization.
                                    CultureInfo.
                                    InvariantCulture);
                        }
                        catch
                        {
                        }
                        try
                        {
                            var decimalPlaces = definitionsNode.Attribute("DecimalPlaces").Value;
                            viewModel.DecimalPlaces = int.Parse(decimalPlaces,
                                System.Globalization.
                                    CultureInfo.
                                    InvariantCulture);
                        }
                        catch
                        {
                        }
                        try
                        {
                            // SliderValue and ShowImages share one try block. If SliderValue is
                            // missing or malformed, ShowImages is not read either, even when it is
                            // present.
                            var sliderValue = definitionsNode.Attribute("SliderValue").Value;
                            viewModel.SliderValue = double.Parse(sliderValue,
                                System.Globalization.
                                    CultureInfo.
                                    InvariantCulture);
                            var showImages = definitionsNode.Attribute("ShowImages").Value;
                            viewModel.ShowImages = bool.Parse(showImages);
                            
                        }
                        catch
                        {
                        }
                        try
                        {
                            // TickFrequency
                            var tickFrequency = definitionsNode.Attribute("TickFrequency").Value;
                            viewModel.TickFrequency = double.Parse(tickFrequency,
                                System.Globalization.
                                    CultureInfo.
                                    InvariantCulture);
                        }
                        catch
                        {
                        }
                        try
                        {
                            var image1Path = definitionsNode.Attribute("Image1Path").Value;
                            // An empty Image1Path leaves Image1 untouched through this if. A
                            // missing attribute leaves it untouched through the catch.
                            if (!string.IsNullOrEmpty(image1Path))
                            {
                                var absolutePath = Definitions.ToAbsolutePath(workspacePath, image1Path);
                                // A file found at the resolved path is loaded and its absolute
                                // path stored. Otherwise the image comes from ImageRepresentation1
                                // and FileExtension1, or else the built-in first default image,
                                // and Image1Path is cleared.
                                if (System.IO.File.Exists(absolutePath))
                                {
                                    var bitmap = new System.Drawing.Bitmap(absolutePath);
                                    viewModel.Image1 = Infrastructure.Resources.ResourceLocator.GetBitmapSource(bitmap);
                                    viewModel.Image1Path = absolutePath;
                                }
                                else
                                {
                                    if (definitionsNode.Attribute("ImageRepresentation1") != null)
                                    {
                                        var imageRepresentation =
                                            definitionsNode.Attribute("ImageRepresentation1").Value;
                                        // FileExtension1 is read without a null check. If it is
                                        // missing, the catch skips the rest of this block, so
                                        // Image1 and Image1Path keep their earlier values.
                                        var fileExtension = definitionsNode.Attribute("FileExtension1").Value;
                                        if (string.IsNullOrEmpty(imageRepresentation))
                                        {
                                            viewModel.Image1 =
                                                Infrastructure.Resources.ResourceLocator.GetBitmapSource(
                                                    Infrastructure.Resources.Language.Infrastructure.Controls_DefaultImage1);
                                            viewModel.ImageRepresentation1 = string.Empty;
                                            viewModel.FileExtension1 = string.Empty;
                                        }
                                        else
                                        {
                                            viewModel.Image1 =
                                                BitmapDefinitions.GetImageFromString(
                                                    imageRepresentation, fileExtension);
                                            viewModel.ImageRepresentation1 = imageRepresentation;
                                            viewModel.FileExtension1 = fileExtension;
                                        }
                                    }
                                    else
                                    {
                                        viewModel.Image1 =
                                            Infrastructure.Resources.ResourceLocator.GetBitmapSource(
                                                Infrastructure.Resources.Language.Infrastructure.Controls_DefaultImage1);
                                        viewModel.ImageRepresentation1 = string.Empty;
                                        viewModel.FileExtension1 = string.Empty;
                                    }
                                    // Cleared in both fallback cases, so Image1Path is left
                                    // non-empty only when the image was actually loaded from a
                                    // file.
                                    viewModel.Image1Path = string.Empty;
                                }
                            }
                        }
                        catch
                        {
                        }
                        try
                        {
                            // Image2 follows the same steps as Image1 with its own attributes and
                            // the second default image. It has a separate try, so a failure on one
                            // image does not stop the other from loading.
                            var image2Path = definitionsNode.Attribute("Image2Path").Value;
                            if (!string.IsNullOrEmpty(image2Path))
                            {
                                var absolutePath = Definitions.ToAbsolutePath(workspacePath, image2Path);
                                if (System.IO.File.Exists(absolutePath))
                                {
                                    var bitmap = new System.Drawing.Bitmap(absolutePath);
                                    viewModel.Image2 = Infrastructure.Resources.ResourceLocator.GetBitmapSource(bitmap);
                                    viewModel.Image2Path = absolutePath;
                                }
                                else
                                {
                                    if (definitionsNode.Attribute("ImageRepresentation2") != null)
                                    {
                                        var imageRepresentation =
                                            definitionsNode.Attribute("ImageRepresentation2").Value;
                                        var fileExtension = definitionsNode.Attribute("FileExtension2").Value;
                                        if (string.IsNullOrEmpty(imageRepresentation))
                                        {
                                            viewModel.Image2 =
                                                Infrastructure.Resources.ResourceLocator.GetBitmapSource(
                                                    Infrastructure.Resources.Language.Infrastructure.Controls_DefaultImage2);
                                            viewModel.ImageRepresentation2 = string.Empty;
                                            viewModel.FileExtension2 = string.Empty;
                                        }
                                        else
                                        {
                                            viewModel.Image2 =
                                                BitmapDefinitions.GetImageFromString(
                                                    imageRepresentation, fileExtension);
                                            viewModel.ImageRepresentation2 = imageRepresentation;
                                            viewModel.FileExtension2 = fileExtension;
                                        }
                                    }
                                    else
                                    {
                                        viewModel.Image2 =
                                            Infrastructure.Resources.ResourceLocator.GetBitmapSource(Infrastructure.Resources.Language.Infrastructure.Controls_DefaultImage2);
                                        viewModel.ImageRepresentation2 = string.Empty;
                                        viewModel.FileExtension2 = string.Empty;
                                    }
                                    viewModel.Image2Path = string.Empty;
                                }
                            }
                        }
                        catch
                        {
                        }
                        // Both color stop collections are replaced with empty ones whenever
                        // definitions exists, outside any try. A node with definitions therefore
                        // always yields a custom slider with no color stops, whatever its
                        // attributes say.
                        viewModel.StopsConfiguration =
                            new System.Collections.ObjectModel.ObservableCollection<
                                Infrastructure.View.ColorStopDataObject>();
                        viewModel.ColorStopsCollection =
                            new ComponentArt.Win.DataVisualization.Gauges.ColorStopCollection();
                    }
                }
            }
        }

        /// <summary>
        /// Builds the custom switch, gated by the CustomSwitch writable-control bit and tagged
        /// iPhoneSwitchCtrl. No saved settings are read from the node.
        /// </summary>
        private CustomControl GetIPhoneSwitchControl(XElement node)
        {
            var model = new CustomControls.Writable.iPhoneSwitch.Model.IPhoneSwitchModel();
            var viewModel = new CustomControls.Writable.iPhoneSwitch.ViewModel.IPhoneSwitchViewModel();
            bool toggleEnabled;
            var control = LicenseDefinitions.LicenseObjects.WritableControl.
               HasFlag(LicenseDefinitions.WritableControl.CustomSwitch) ?
               new CustomControls.Writable.iPhoneSwitch.View.IPhoneSwitchView(toggleEnabled = true) :
               new CustomControls.Writable.iPhoneSwitch.View.IPhoneSwitchView(toggleEnabled = false);
            control.ViewModelReference = viewModel;
            viewModel.ControlView = control;
            viewModel.ControlModel = model;
            model.ControlViewModel = viewModel;
            model.ControlType = ControlType.iPhoneSwitchCtrl;
            model.IsEnabledWithCurrentLicense = toggleEnabled;
            return model;
        }

        /// <summary>
        /// Builds the checkbox for the "CustomCheckbox" name, gated by the Checkbox
        /// writable-control bit and tagged CheckboxCtrl. The node is not read.
        /// </summary>
        private CustomControl GetCustomCheckboxControl(XElement node)
        {
            var model = new CustomControls.Writable.Checkbox.Model.CheckboxModel();
            var viewModel = new CustomControls.Writable.Checkbox.ViewModel.CheckboxViewModel();
            bool toggleEnabled;
            var control = LicenseDefinitions.LicenseObjects.WritableControl.
               HasFlag(LicenseDefinitions.WritableControl.Checkbox) ?
               new CustomControls.Writable.Checkbox.View.CheckboxView(toggleEnabled = true) :
               new CustomControls.Writable.Checkbox.View.CheckboxView(toggleEnabled = false);
            control.ViewModelReference = viewModel;
            viewModel.ControlView = control;
            viewModel.ControlModel = model;
            model.ControlViewModel = viewModel;
            model.ControlType = ControlType.CheckboxCtrl;
            model.IsEnabledWithCurrentLicense = toggleEnabled;
            return model;
        }

        /// <summary>
        /// Builds the tree view, gated by the TreeViewControl advanced-feature bit. Its view model
        /// receives the symbol lookup delegate at construction, and the node is not read.
        /// </summary>
        private CustomControl GetTreeViewControl(XElement node)
        {
            var model = new CustomControls.Miscellaneous.TreeView.Model.TreeModel();
            var viewModel = new CustomControls.Miscellaneous.TreeView.ViewModel.TreeViewModel(GetSymbolInformationCommand);
            bool toggleEnabled;
            var control = LicenseDefinitions.LicenseObjects.AdvancedFeatures.
                    HasFlag(LicenseDefinitions.AdvancedFeatures.TreeViewControl) ?
                    new CustomControls.Miscellaneous.TreeView.View.TreeView(toggleEnabled = true) :
                    new CustomControls.Miscellaneous.TreeView.View.TreeView(toggleEnabled = false);
            control.ViewModelReference = viewModel;
            viewModel.ControlView = control;
            viewModel.ControlModel = model;
            model.ControlViewModel = viewModel;
            model.ControlType = ControlType.TreeViewCtrl;

            model.IsEnabledWithCurrentLicense = toggleEnabled;
            return model;
        }

        /// <summary>
        /// Builds the data logger, whose view model gets both the symbol lookup delegate and
        /// workspacePath. The DataLogger advanced-feature bit decides the license value, and the
        /// node is not read.
        /// </summary>
        private CustomControl GetDataLoggerControlObject(XElement node, string workspacePath)
        {
            var model = new CustomControls.Miscellaneous.DataLogger.Model.DataLogger();
            var viewModel = new CustomControls.Miscellaneous.DataLogger.ViewModel.DataLoggerViewModel(GetSymbolInformationCommand, workspacePath);
            bool toggleEnabled;
            var control = LicenseDefinitions.LicenseObjects.AdvancedFeatures.
                    HasFlag(LicenseDefinitions.AdvancedFeatures.DataLogger) ?
                    new CustomControls.Miscellaneous.DataLogger.View.DataLoggerView(toggleEnabled = true) :
                    new CustomControls.Miscellaneous.DataLogger.View.DataLoggerView(toggleEnabled = false);
            control.ViewModelReference = viewModel;
            viewModel.ControlView = control;
            viewModel.ControlModel = model;
            model.ControlViewModel = viewModel;
            model.ControlType = ControlType.DataLoggerCtrl;
            model.IsEnabledWithCurrentLicense = toggleEnabled;
            return model;
        }

        /// <summary>
        /// Builds the numeric up-down control, gated by the NumericUpDown writable-control bit. The
        /// node is not read.
        /// </summary>
        private CustomControl GetNumericUpDownObject(XElement node)
        {
            var model = new CustomControls.Writable.NumericUpDown.Model.NumericUpDownModel();
            var viewModel = new CustomControls.Writable.NumericUpDown.ViewModel.NumericUpDownViewModel();
            // The initial true is always overwritten by the assignment in whichever constructor
            // branch runs, so the model receives the license result, not this starting value.
            var toggleEnabled = true;
            var control = LicenseDefinitions.LicenseObjects.WritableControl.
                    HasFlag(LicenseDefinitions.WritableControl.NumericUpDown) ?
                    new CustomControls.Writable.NumericUpDown.View.NumericUpDownView(toggleEnabled = true) :
                    new CustomControls.Writable.NumericUpDown.View.NumericUpDownView(toggleEnabled = false);
            control.ViewModelReference = viewModel;
            viewModel.ControlView = control;
            viewModel.ControlModel = model;
            model.ControlViewModel = viewModel;
            model.ControlType = ControlType.NumericUpDownCtrl;

            model.IsEnabledWithCurrentLicense = toggleEnabled;
            return model;
        }

        /// <summary>
        /// Builds the text box control, gated by the TextboxControl writable-control bit and tagged
        /// TextboxControl. The node is not read.
        /// </summary>
        private CustomControl GetTextboxControlObject(XElement node)
        {
            var model = new CustomControls.Writable.TextboxControl.Model.TextboxControlModel();
            var viewModel = new CustomControls.Writable.TextboxControl.ViewModel.TextboxControlViewModel();
            var toggleEnabled = true;
            var control = LicenseDefinitions.LicenseObjects.WritableControl.
                    HasFlag(LicenseDefinitions.WritableControl.TextboxControl) ?
                    new CustomControls.Writable.TextboxControl.View.TextboxControlView(toggleEnabled = true) :
                    new CustomControls.Writable.TextboxControl.View.TextboxControlView(toggleEnabled = false);
            control.ViewModelReference = viewModel;
            viewModel.ControlView = control;
            viewModel.ControlModel = model;
            model.ControlViewModel = viewModel;
            model.ControlType = ControlType.TextboxControl;

            model.IsEnabledWithCurrentLicense = toggleEnabled;
            return model;
        }

        /// <summary>
        /// Builds the HID control, gated by the HidControl advanced-feature bit. The node is not
        /// read.
        /// </summary>
        private CustomControl GetHidControlObject(XElement node)
        {
            var model = new CustomControls.Miscellaneous.HidControl.Model.HidControlModel();
            var viewModel = new CustomControls.Miscellaneous.HidControl.ViewModel.HidControlViewModel();
            var toggleEnabled = true;
            var control = LicenseDefinitions.LicenseObjects.AdvancedFeatures.
                    HasFlag(LicenseDefinitions.AdvancedFeatures.HidControl) ?
                    new CustomControls.Miscellaneous.HidControl.View.HidControlView(toggleEnabled = true) :
                    new CustomControls.Miscellaneous.HidControl.View.HidControlView(toggleEnabled = false);
            control.ViewModelReference = viewModel;
            viewModel.ControlView = control;
            viewModel.ControlModel = model;
            model.ControlViewModel = viewModel;
            model.ControlType = ControlType.HidControl;

            model.IsEnabledWithCurrentLicense = toggleEnabled;
            return model;
        }

        /// <summary>
        /// Builds the RGB palette, gated by the RgbPalette advanced-feature bit. The node is not
        /// read.
        /// </summary>
        private CustomControl GetRgbPaletteObject(XElement node)
        {
            var model = new CustomControls.Miscellaneous.RgbPalette.Model.RgbPaletteModel();
            var viewModel = new CustomControls.Miscellaneous.RgbPalette.ViewModel.RgbPaletteViewModel();
            var toggleEnabled = true;
            var control = LicenseDefinitions.LicenseObjects.AdvancedFeatures.
                    HasFlag(LicenseDefinitions.AdvancedFeatures.RgbPalette) ?
                    new CustomControls.Miscellaneous.RgbPalette.View.RgbPaletteView(toggleEnabled = true) :
                    new CustomControls.Miscellaneous.RgbPalette.View.RgbPaletteView(toggleEnabled = false);
            control.ViewModelReference = viewModel;
            viewModel.ControlView = control;
            viewModel.ControlModel = model;
            model.ControlViewModel = viewModel;
            model.ControlType = ControlType.RgbPalette;

            model.IsEnabledWithCurrentLicense = toggleEnabled;
            return model;
        }

        /// <summary>
        /// Builds the radio buttons control. Although its types live under Miscellaneous, it is
        /// gated by the RadioButtons bit of the writable-control flags rather than the
        /// advanced-feature flags. The node is not read.
        /// </summary>
        private CustomControl GetRadioButtonsControlObject(XElement node)
        {
            var model = new CustomControls.Miscellaneous.RadioButtonsControl.Model.RadioButtonsControlModel();
            var viewModel = new CustomControls.Miscellaneous.RadioButtonsControl.ViewModel.RadioButtonsControlViewModel();
            var toggleEnabled = true;
            var control = LicenseDefinitions.LicenseObjects.WritableControl.
                    HasFlag(LicenseDefinitions.WritableControl.RadioButtons) ?
                    new CustomControls.Miscellaneous.RadioButtonsControl.View.RadioButtonsControlView(toggleEnabled = true) :
                    new CustomControls.Miscellaneous.RadioButtonsControl.View.RadioButtonsControlView(toggleEnabled = false);
            control.ViewModelReference = viewModel;
            viewModel.ControlView = control;
            viewModel.ControlModel = model;
            model.ControlViewModel = viewModel;
            model.ControlType = ControlType.RadioButtonsControl;

            model.IsEnabledWithCurrentLicense = toggleEnabled;
            return model;
        }

        /// <summary>
        /// Builds the compass control, gated by the CompassControl advanced-feature bit. The node
        /// is not read.
        /// </summary>
        private CustomControl GetCompassControlObject(XElement node)
        {
            var model = new CustomControls.Miscellaneous.CompassControl.Model.CompassControlModel();
            var viewModel = new CustomControls.Miscellaneous.CompassControl.ViewModel.CompassControlViewModel();
            var toggleEnabled = true;
            var control = LicenseDefinitions.LicenseObjects.AdvancedFeatures.
                    HasFlag(LicenseDefinitions.AdvancedFeatures.CompassControl) ?
                    new CustomControls.Miscellaneous.CompassControl.View.CompassControlView(toggleEnabled = true) :
                    new CustomControls.Miscellaneous.CompassControl.View.CompassControlView(toggleEnabled = false);
            control.ViewModelReference = viewModel;
            viewModel.ControlView = control;
            viewModel.ControlModel = model;
            model.ControlViewModel = viewModel;
            model.ControlType = ControlType.CompassControl;

            model.IsEnabledWithCurrentLicense = toggleEnabled;
            return model;
        }

        /// <summary>
        /// Reached through the "TLEDsControl" name and gated by the TLEDsControl advanced-feature
        /// bit, but tagged with ControlType.LEDsControl. The node is not read.
        /// </summary>
        private CustomControl GetLEDsControlObject(XElement node)
        {
            var model = new CustomControls.Miscellaneous.LEDsControl.Model.LEDsControlModel();
            var viewModel = new CustomControls.Miscellaneous.LEDsControl.ViewModel.LEDsControlViewModel();
            var toggleEnabled = true;
            var control = LicenseDefinitions.LicenseObjects.AdvancedFeatures.
                    HasFlag(LicenseDefinitions.AdvancedFeatures.TLEDsControl) ?
                    new CustomControls.Miscellaneous.LEDsControl.View.LEDsControlView(toggleEnabled = true) :
                    new CustomControls.Miscellaneous.LEDsControl.View.LEDsControlView(toggleEnabled = false);
            control.ViewModelReference = viewModel;
            viewModel.ControlView = control;
            viewModel.ControlModel = model;
            model.ControlViewModel = viewModel;
            model.ControlType = ControlType.LEDsControl;

            model.IsEnabledWithCurrentLicense = toggleEnabled;
            return model;
        }

        /// <summary>
        /// Builds the spreadsheet: the model gets the symbol lookup delegate and screenID, and the
        /// view model gets false and screenID. InitControl(false) runs last, after the view, view
        /// model, type and license value are all in place. Neither node nor workspacePath is read.
        /// </summary>
        private CustomControl GetSpreadSheetControl(XElement node, string screenID, string workspacePath)
        {
            var model = new Spreadsheet.Model.SpreadsheetModel(GetSymbolInformationCommand, screenID);
            var viewModel = new Spreadsheet.ViewModel.SpreadsheetViewModel(false, screenID);
            bool toggleEnabled;
            var control = LicenseDefinitions.LicenseObjects.AdvancedFeatures.
                    HasFlag(LicenseDefinitions.AdvancedFeatures.Spreadsheets) ?
                   new Spreadsheet.View.SpreadsheetView(toggleEnabled = true) :
                   new Spreadsheet.View.SpreadsheetView(toggleEnabled = false);
            // The casts set the same links the other builders set directly, through the
            // IControlViewModel interface and the CustomControl base type. By the time InitControl
            // is called, each of the three objects can reach the others.
            control.ViewModelReference = viewModel;
            ((IControlViewModel)viewModel).ControlView = control;
            ((IControlViewModel)viewModel).ControlModel = model;
            ((CustomControl)model).ControlViewModel = viewModel;
            ((CustomControl)model).ControlType = ControlType.SpreadsheetCtrl;
            ((CustomControl)model).IsEnabledWithCurrentLicense = toggleEnabled;

            ((CustomControl)model).InitControl(false);
            return model;
        }

        /// <summary>
        /// Builds the bit control, gated by the BitControl writable-control bit. When a node is
        /// given, it restores size and value settings from the first definitions element found
        /// beneath it. If definitions is missing or any attribute fails, the method calls itself
        /// with null and returns that default control, dropping the one it had started to
        /// configure.
        /// </summary>
        private CustomControl GetBitControlObject(XElement node)
        {
            var model = new CustomControls.Writable.BitControl.Model.BitControlModel();
            var viewModel = new CustomControls.Writable.BitControl.ViewModel.BitControlViewModel();
            bool toggleEnabled;
            var control = LicenseDefinitions.LicenseObjects.WritableControl.
                HasFlag(LicenseDefinitions.WritableControl.BitControl) ?
                new CustomControls.Writable.BitControl.Views.BitControl(toggleEnabled = true) :
                new CustomControls.Writable.BitControl.Views.BitControl(toggleEnabled = false);
            control.ViewModelReference = viewModel;
            viewModel.ControlView = control;
            viewModel.ControlModel = model;
            model.ControlViewModel = viewModel;
            model.ControlType = ControlType.BitControl;
            model.IsEnabledWithCurrentLicense = toggleEnabled;

            if (node != null)
            {
                // Descendants searches the whole subtree, not just direct children, and
                // FirstOrDefault takes the first match in document order.
                var node2 = node.Descendants("definitions").FirstOrDefault();
                if (node2 == null)
                    return GetBitControlObject(null);
                try
                {
                    // Width and Height go through double.Parse with the current culture, unlike
                    // the invariant-culture reads in the bitmap and custom slider code. The text
                    // must therefore follow the running machine's number format.
                    control.Width = double.Parse(node2.Attribute("Width").Value);
                    control.Height = double.Parse(node2.Attribute("Height").Value);
                    viewModel.SizeInBytes = int.Parse(node2.Attribute("NumberOfBytes").Value);
                    viewModel.IsSigned = bool.Parse(node2.Attribute("IsSigned").Value);
                    viewModel.ShowHexDisplay = bool.Parse(node2.Attribute("IsHexDisplayVisible").Value);
                    viewModel.ShowDecDisplay = bool.Parse(node2.Attribute("IsDecimalDisplayVisible").Value);
                    viewModel.DecimalValue = int.Parse(node2.Attribute("ValueDecimal").Value);
                    // DisabledBits is a dash-separated list of booleans. For example,
                    // "False-True-False" becomes [false, true, false]. One bad element throws and
                    // triggers the default fallback.
                    viewModel.DisabledBits =
                        node2.Attribute("DisabledBits").Value.Split('-').Select((x) => bool.Parse(x)).ToArray();
                    // ApplyChanges runs only after every attribute has parsed. A failure anywhere
                    // earlier skips it together with the rest of the settings.
                    viewModel.ApplyChanges(false, true);
                }
                catch
                {
                    // The fallback passes no node, so it cannot recurse again. The caller gets a
                    // default bit control instead of an exception.
                    return GetBitControlObject(null);
                }
            }

            return model;
        }

        /// <summary>
        /// Builds the trigger control, gated by the uCTraceTrigger advanced-feature bit, and
        /// reloads its rows from the node. The rows live in TriggerViewModel.Table, which is
        /// reached through the type rather than the view model built here, so it is shared state
        /// that this builder rewrites.
        /// </summary>
        private CustomControl GetTriggerWindowObject(XElement node)
        {
            var model = new CustomControls.Writable.uCTrace.Trigger.Models.TriggerModel();
            var viewModel = new CustomControls.Writable.uCTrace.Trigger.ViewModel.TriggerViewModel();
            bool toggleEnabled;
            var control = LicenseDefinitions.LicenseObjects.AdvancedFeatures.
                HasFlag(LicenseDefinitions.AdvancedFeatures.uCTraceTrigger) ?
                new CustomControls.Writable.uCTrace.Trigger.View.TriggerView(toggleEnabled = true) :
                new CustomControls.Writable.uCTrace.Trigger.View.TriggerView(toggleEnabled = false);
            control.ViewModelReference = viewModel;
            viewModel.ControlView = control;
            viewModel.ControlModel = model;
            model.ControlViewModel = viewModel;
            model.ControlType = ControlType.TriggerCtrl;
            model.IsEnabledWithCurrentLicense = toggleEnabled;

            if (node != null)
            {
                // Only the first definitions element anywhere under the node is used. A node
                // without one yields a default trigger control.
                var node2 = node.Descendants("definitions").FirstOrDefault();
                if (node2 == null)
                    return GetTriggerWindowObject(null);
                try
                {
                    control.Width = double.Parse(node2.Attribute("Width").Value);
                    control.Height = double.Parse(node2.Attribute("Height").Value);
                    // NumberOfRows decides how many indexed attribute groups are read. For
                    // example, 2 reads the five attributes ending in _0 and then the same five
                    // ending in _1.
                    var numberOfRows = int.Parse(node2.Attribute("NumberOfRows").Value);
                    var table = CustomControls.Writable.uCTrace.Trigger.ViewModel.TriggerViewModel.Table;
                    // Clearing first makes the saved rows replace the current ones instead of
                    // being appended after them.
                    table.Rows.Clear();
                    for (var i = 0; i < numberOfRows; i++)
                    {
                        var currentRow = new CustomControls.Writable.uCTrace.Trigger.Models.TraceTrigger();
                        // Enum.Parse matches the stored text to a TriggerStatus member name
                        // case-sensitively, and also accepts a numeric string. An unknown name
                        // throws and sends the method to the default fallback.
                        currentRow.TraceTrigs_Trig_Status.Valor = (CustomControls.Writable.uCTrace.Trigger.Models.TriggerStatus)Enum.Parse(
                            typeof (CustomControls.Writable.uCTrace.Trigger.Models.TriggerStatus),
                            node2.Attribute("TraceTrigs_Trig_Status_" + i.ToString()).Value);
                        currentRow.TraceTrigs_Trig_NamePtr.Valor =
                            node2.Attribute("TraceTrigs_Trig_NamePtr_" + i.ToString()).Value;
                        currentRow.TraceTrigs_Trig_MaxNbrFiles.Valor =
                            int.Parse(node2.Attribute("TraceTrigs_Trig_MaxNbrFiles_" + i.ToString()).Value);
                        currentRow.TraceTrigs_Trig_ID.Valor =
                            int.Parse(node2.Attribute("TraceTrigs_Trig_ID_" + i.ToString()).Value);
                        currentRow.TraceTrigs_Trig_Armed.Valor =
                            bool.Parse(node2.Attribute("TraceTrigs_Trig_Armed_" + i.ToString()).Value);
                        table.Rows.Add(currentRow);
                    }
                }
                catch
                {
                    // Returns a newly built trigger control; the instance configured so far is
                    // dropped.
                    return GetTriggerWindowObject(null);
                }
            }

            return model;
        }

        /// <summary>
        /// Builds the terminal window, gated by the TerminalWindow advanced-feature bit. It
        /// restores size, command history, font sizes, display toggles and theme from the first
        /// definitions element below the node, and falls back to a default control on any failure.
        /// </summary>
        private CustomControl GetTerminalWindowObject(XElement node)
        {
            var model = new CustomControls.Writable.TerminalWindow.Model.TerminalWindowModel();
            var viewModel = new CustomControls.Writable.TerminalWindow.ViewModel.TerminalWindowViewModel();
            bool toggleEnabled;
            var control = LicenseDefinitions.LicenseObjects.AdvancedFeatures.
                HasFlag(LicenseDefinitions.AdvancedFeatures.TerminalWindow) ?
                new CustomControls.Writable.TerminalWindow.Views.TerminalWindowView(toggleEnabled = true) :
                new CustomControls.Writable.TerminalWindow.Views.TerminalWindowView(toggleEnabled = false);
            control.ViewModelReference = viewModel;
            viewModel.ControlView = control;
            viewModel.ControlModel = model;
            model.ControlViewModel = viewModel;
            model.ControlType = ControlType.TerminalWindowCtrl;
            model.IsEnabledWithCurrentLicense = toggleEnabled;

            if (node != null)
            {
                var node2 = node.Descendants("definitions").FirstOrDefault();
                if (node2 == null)
                    return GetTerminalWindowObject(null);
                try
                {
                    // As in the bit control, size is parsed with the current culture.
                    control.Width = double.Parse(node2.Attribute("Width").Value);
                    control.Height = double.Parse(node2.Attribute("Height").Value);
                    // History is stored as one string joined by backticks. For example,
                    // "help`reset" becomes ["help", "reset"], while an empty attribute becomes a
                    // list holding one empty string.
                    viewModel.History = node2.Attribute("History").Value.Split('`').ToList();
                    // Font sizes must be whole numbers: "12.5" fails Int32.Parse and sends the
                    // method to the default fallback.
                    viewModel.FontSizeTrace = Int32.Parse(node2.Attribute("FontSizeTrace").Value);
                    viewModel.FontSizeCmd = Int32.Parse(node2.Attribute("FontSizeCmd").Value);
                    viewModel.DisplayTrace = bool.Parse(node2.Attribute("DisplayTrace").Value);
                    viewModel.DisplayStatusBar = bool.Parse(node2.Attribute("DisplayStatusBar").Value);
                    // Theme is copied as raw text with no check here.
                    viewModel.Theme = node2.Attribute("Theme").Value;
                }
                catch
                {
                    return GetTerminalWindowObject(null);
                }
            }

            return model;
        }

        /// <summary>
        /// Builds the target configuration control, gated by the TargetCfg advanced-feature bit.
        /// From a node, it restores the size and the configuration file path, then loads symbols
        /// from that file when the file exists.
        /// </summary>
        private CustomControl GetTargetConfigObject(XElement node)
        {
            var model = new CustomControls.Miscellaneous.TargetConfig.Model.TargetConfigModel();
            var viewModel = new CustomControls.Miscellaneous.TargetConfig.ViewModel.TargetConfigViewModel();
            bool toggleEnabled;
            var control = LicenseDefinitions.LicenseObjects.AdvancedFeatures.
                HasFlag(LicenseDefinitions.AdvancedFeatures.TargetCfg) ?
                new CustomControls.Miscellaneous.TargetConfig.View.TargetConfigView(toggleEnabled = true) :
                new CustomControls.Miscellaneous.TargetConfig.View.TargetConfigView(toggleEnabled = false);
            control.ViewModelReference = viewModel;
            viewModel.ControlView = control;
            viewModel.ControlModel = model;
            model.ControlViewModel = viewModel;
            model.ControlType = ControlType.TargetConfig;
            model.IsEnabledWithCurrentLicense = toggleEnabled;

            if (node != null)
            {
                var node2 = node.Descendants("definitions").FirstOrDefault();
                if (node2 == null)
                    return GetTargetConfigObject(null);
                try
                {
                    // Size is parsed with the current culture. A failure here, or a missing
                    // Prop_ConfigurationFIles attribute, returns a default control.
                    control.Width = double.Parse(node2.Attribute("Width").Value);
                    control.Height = double.Parse(node2.Attribute("Height").Value);
                    var configurationPath = node2.Attribute("Prop_ConfigurationFIles").Value;
                    // A blank path is not assigned, so the view model keeps its own value. The
                    // existence check below still runs on the raw text.
                    if (!String.IsNullOrWhiteSpace(configurationPath))
                    {
                        viewModel.Prop_ConfigurationFIles = configurationPath;
                    }
                    // This inner try has its own empty catch. A file that exists but fails in
                    // InitializeSymbols therefore leaves the control with its restored size and
                    // path, rather than triggering the default fallback.
                    try
                    {
                        // File.Exists checks the value as stored, without ToAbsolutePath. A
                        // relative path resolves against the process's current directory, and an
                        // empty value yields false.
                        if (System.IO.File.Exists(configurationPath))
                        {
                            viewModel.InitializeSymbols(configurationPath);
                        }
                    }
                    catch { }
                }
                catch
                {
                    return GetTargetConfigObject(null);
                }
            }

            return model;
        }

        /// <summary>
        /// Builds the 3D cube view, gated by the BitmapAnimation advanced-feature bit, the same bit
        /// that gates the bitmap control. Its view model receives the symbol lookup delegate, and
        /// the node is not read.
        /// </summary>
        private CustomControl GetCube3DControl(XElement node)
        {
            var model = new CustomControls.Miscellaneous.Cube3D.Model.Cube3DModel();
            var viewModel = new CustomControls.Miscellaneous.Cube3D.ViewModel.Cube3DViewModel(GetSymbolInformationCommand);
            bool toggleEnabled;
            var control = LicenseDefinitions.LicenseObjects.AdvancedFeatures.
                HasFlag(LicenseDefinitions.AdvancedFeatures.BitmapAnimation) ?
                new CustomControls.Miscellaneous.Cube3D.View.Cube3DView(toggleEnabled = true) :
                new CustomControls.Miscellaneous.Cube3D.View.Cube3DView(toggleEnabled = false);
            control.ViewModelReference = viewModel;
            viewModel.ControlView = control;
            viewModel.ControlModel = model;
            model.ControlViewModel = viewModel;
            model.ControlType = ControlType.Cube3DControl;
            model.IsEnabledWithCurrentLicense = toggleEnabled;

            return model;
        }

        /// <summary>
        /// Builds the command trigger, gated by the ExecuteCommands advanced-feature bit. With a
        /// node, it restores width and height from the first definitions element and passes that
        /// element to the view model's SetControlProperties. Without a node, it sets a 100 by 100
        /// size.
        /// </summary>
        private CustomControl GetCommandTriggerObject(XElement node)
        {
            var model = new CustomControls.Miscellaneous.CommandTrigger.Model.CommandTriggerModel();
            var viewModel = new CustomControls.Miscellaneous.CommandTrigger.ViewModel.CommandTriggerViewModel();
            bool toggleEnabled;
            var control = LicenseDefinitions.LicenseObjects.AdvancedFeatures.
                HasFlag(LicenseDefinitions.AdvancedFeatures.ExecuteCommands) ?
                new CustomControls.Miscellaneous.CommandTrigger.View.CommandTriggerView(toggleEnabled = true) :
                new CustomControls.Miscellaneous.CommandTrigger.View.CommandTriggerView(toggleEnabled = false);
            control.ViewModelReference = viewModel;
            viewModel.ControlView = control;
            viewModel.ControlModel = model;
            model.ControlViewModel = viewModel;
            model.ControlType = ControlType.CommandTriggerCtrl;
            model.IsEnabledWithCurrentLicense = toggleEnabled;

            if (node != null)
            {
                var node2 = node.Descendants("definitions").FirstOrDefault();
                // A node lacking definitions takes the null-node path, so it also ends up 100 by
                // 100.
                if (node2 == null)
                    return GetCommandTriggerObject(null);
                try
                {

                    control.Width = double.Parse(node2.Attribute("Width").Value);
                    control.Height = double.Parse(node2.Attribute("Height").Value);
                    // SetControlProperties receives the whole definitions element. If it throws,
                    // the fallback discards this instance along with the size already set.
                    viewModel.SetControlProperties(node2);
                }
                catch
                {
                    return GetCommandTriggerObject(null);
                }
            }
            else
            {
                // The 100 by 100 default applies both to a call made with no node and to every
                // fallback after a failed load.
                control.Width = 100;
                control.Height = 100;
            }
            return model;
        }
    }
}
