/*
 * Carries a bit control's settings between the properties tool, the saved diagram and the live
 * view, and writes user values to the target. Each property getter fills its nullable field from
 * the BitControl view on first read, while setters only stage a value. ApplyChanges compares the
 * staged values with the view and replaces the view when they differ. It then sets the value,
 * disabled bits, layout and range. GetXMLStructure saves what BitControlModel reads back on load,
 * Update pushes incoming values to the view on its dispatcher, and SendSymbolsToDataSupervisor
 * writes raw bytes for the first assigned symbol.
 */
using Caltalix.Ucprobe.Controls.CustomControls.Writable.BitControl.Views;
using Caltalix.Ucprobe.Controls.CustomControls.Writable.BitControl.Model;
using Caltalix.Ucprobe.Infrastructure.ViewModel.Diagram;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Writable;
using Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser;
using Caltalix.Ucprobe.Common.Definitions;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using Caltalix.Ucprobe.Infrastructure.Model.Common;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Media;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using System.Timers;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;

namespace Caltalix.Ucprobe.Controls.CustomControls.Writable.BitControl.ViewModel
{
    using BitControl = Caltalix.Ucprobe.Controls.CustomControls.Writable.BitControl.Views.BitControl;

    public class BitControlViewModel : IControlViewModel, IBitControlProperties
    {
        /// <summary>
        /// A null field means the value has not been staged or read yet, so the getter reads the
        /// view's current value instead.
        /// </summary>
        private int? sizeInBytes;
        private bool? isSigned;
        private bool[] disableBits;
        private int? decimalValue;
        private string hexValue;
        private bool? showHexDisplay;
        private bool? showDecDisplay;
        private long? minValue;
        private long? maxValue;

        #region IControlViewModel Members
        /// <summary>
        /// Adds the symbols to control.
        /// </summary>
        /// <param name="symbols">The symbols.</param>
        public override void AddSymbolsToControl(IEnumerable<ProbeSymbol> symbols)
        {
            // Only the first symbol is used; an empty sequence returns with nothing changed.
            ProbeSymbol symbol = symbols.FirstOrDefault();
            if (symbol == null) { return; }
            // Sizes outside 1 to 7 bytes are ignored, which keeps the range formulas in
            // ApplyChanges within a long; 7 bytes gives an unsigned maximum of 2^56 - 1.
            if (symbol.SizeInBytes <= 0 || symbol.SizeInBytes > 7) { return; }
            this.SizeInBytes = symbol.SizeInBytes;
            string type = (symbol.DataType ?? "").ToLower();
            // "unsigned" is tested first because it also contains "signed"; a type containing
            // neither keeps the current signedness.
            if (type.Contains("unsigned")) { this.isSigned = false; }
            else if (type.Contains("signed")) { this.isSigned = true; }

            // Uses the defaults, so the view is copied if needed and the node width is scaled by
            // the size change.
            this.ApplyChanges();
        }

        /// <summary>
        /// Builds an xml element containing all properties of this control.
        /// </summary>
        /// <param name="fileName">The file name.</param>
        /// <param name="isSaveAsCall">Whether this is a save-as call.</param>
        public override XElement GetXMLStructure(string fileName, bool isSaveAsCall)
        {
            XElement content = new XElement("content");
            XElement definitions = new XElement("definitions");

            content.SetAttributeValue("ControlType", base.ControlModel.ControlType);
            content.SetAttributeValue("Type", base.ControlModel.SpecifigControlType);

            definitions.SetAttributeValue("Width", this.ControlView.Width);
            definitions.SetAttributeValue("Height", this.ControlView.Height);

            BitControl bitControl = (BitControl)this.ControlView;
            definitions.SetAttributeValue("ValueDecimal", bitControl.ValueDecimal);
            definitions.SetAttributeValue("NumberOfBytes", bitControl.NumberOfBytes);
            definitions.SetAttributeValue("IsSigned", bitControl.IsSigned);
            definitions.SetAttributeValue("IsHexDisplayVisible", bitControl.IsHexDisplayVisible);
            definitions.SetAttributeValue("IsDecimalDisplayVisible", bitControl.IsDecimalDisplayVisible);
            // Bools are written as "True" or "False" joined by '-', the form BitControlModel
            // splits and parses on load. The array is read through the view's ViewModelReference.
            definitions.SetAttributeValue("DisabledBits",
                string.Join<bool>("-", ((BitControlViewModel)bitControl.ViewModelReference).DisabledBits));
            // These getters fall back to the view's range, so the saved limits are the view's
            // unless limits were staged.
            definitions.SetAttributeValue("MinValue", this.MinValue);
            definitions.SetAttributeValue("MaxValue", this.MaxValue);

            content.Add(definitions);

            return content;
        }

        /// <summary>
        /// Sends the symbols to data supervisor.
        /// </summary>
        /// <param name="newValue">The new value.</param>
        public void SendSymbolsToDataSupervisor(byte[] newValue)
        {
            // Only the first assigned symbol is written; with no symbols assigned, nothing is
            // sent.
            var symbols = this.ControlModel.GetAssignedSymbols();
            if (!symbols.Any()) 
            { 
                return; 
            }
            ProbeSymbol symbolToWrite = symbols.First();

            if (symbolToWrite != null)
            {
                this.SendSymbolsToDataSupervisor(symbolToWrite, newValue);
            }
        }

        /// <summary>
        /// Sends the symbols to data supervisor.
        /// </summary>
        /// <param name="assignedSymbol">The assigned symbol.</param>
        /// <param name="valueToWrite">The value to write.</param>
        private void SendSymbolsToDataSupervisor(ProbeSymbol assignedSymbol, byte[] valueToWrite)
        {
            // Queues a write of the raw bytes for the node's screen through the shared dispatcher
            // instance.
            SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications
                (assignedSymbol, this, ControlModel.GetNode().ScreenId,
                 TargetTaskType.TaskType.Write, 0, valueToWrite, false,false, true);
        }

        public override void Update(ControlUpdate update)
        {
            var control = this.ControlView as BitControl;
            // The view is changed through its dispatcher without blocking the caller.
            control.Dispatcher.BeginInvoke(new Action(() =>
                {
                    long newValue;
                    // Text that does not parse as a long is ignored, and a value equal to the
                    // shown one skips SetValueDec.
                    if(long.TryParse(update.FormattedValue.ToString(), out newValue) &&
                        control != null &&
                        newValue != control.ValueDecimal) control.SetValueDec(newValue);
                })); 
        }
        #endregion

        #region IBitControlProperties Members

        /// <summary>
        /// Gets or sets the size in bytes.
        /// </summary>
        /// <value>The size in bytes.</value>
        public int SizeInBytes
        {
            // Like the other getters below, this reads the view once, caches the result, and
            // returns its fallback only while the field is still null.
            get
            {
                if (!this.sizeInBytes.HasValue) { this.sizeInBytes = ((BitControl)this.ControlView).NumberOfBytes; }
                return sizeInBytes ?? 1;
            }
            set { this.sizeInBytes = value; }
        }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is signed.
        /// </summary>
        /// <value><c>true</c> if this instance is signed; otherwise, <c>false</c>.</value>
        public bool IsSigned 
        {
            get { if (!this.isSigned.HasValue) { this.isSigned = ((BitControl)this.ControlView).IsSigned; } return isSigned ?? false; }
            set { this.isSigned = value; } 
        }
        /// <summary>
        /// Gets or sets the disable bits.
        /// </summary>
        /// <value>The disable bits.</value>
        public bool[] DisabledBits
        {
            // Cached from the view's bytes control on first read; BitControlModel sets it directly
            // on load.
            get { if (this.disableBits == null) { this.disableBits = ((BitControl)this.ControlView).bytesContrl.GetDisabledBits(); } return this.disableBits; }
            set { this.disableBits = value; }
        }
        /// <summary>
        /// Gets or sets the decimal value.
        /// </summary>
        /// <value>The decimal value.</value>
        public int DecimalValue
        {
            get { if (!this.decimalValue.HasValue) { this.decimalValue = ((BitControl)this.ControlView).ValueDecimal; } return decimalValue ?? 0; }
            set { this.decimalValue = value; }
        }
        /// <summary>
        /// Gets or sets the hex value.
        /// </summary>
        /// <value>The hex value.</value>
        public string HexValue
        {
            get { if (this.hexValue == null) { this.hexValue = ((BitControl)this.ControlView).ValueHex; } return hexValue ?? "0"; }
            set { this.hexValue = value; }
        }
        /// <summary>
        /// Gets or sets a value indicating whether [show hex display].
        /// </summary>
        /// <value><c>true</c> if [show hex display]; otherwise, <c>false</c>.</value>
        public bool ShowHexDisplay
        {
            get { if (!this.showHexDisplay.HasValue) { this.showHexDisplay = ((BitControl)this.ControlView).IsHexDisplayVisible; } return showHexDisplay ?? true; }
            set { this.showHexDisplay = value; }
        }
        /// <summary>
        /// Gets or sets a value indicating whether [show dec display].
        /// </summary>
        /// <value><c>true</c> if [show dec display]; otherwise, <c>false</c>.</value>
        public bool ShowDecDisplay
        {
            get { if (!this.showDecDisplay.HasValue) { this.showDecDisplay = ((BitControl)this.ControlView).IsDecimalDisplayVisible; } return showDecDisplay ?? true; }
            set { this.showDecDisplay = value; }
        }

        public long MinValue
        {
            get { if (!this.minValue.HasValue) { this.minValue = ((BitControl)this.ControlView).MinValue; } return minValue ?? long.MinValue; }
            set { this.minValue = value; }
        }

        public long MaxValue
        {
            get { if (!this.maxValue.HasValue) { this.maxValue = ((BitControl)this.ControlView).MaxValue; } return maxValue ?? long.MaxValue; }
            set { this.maxValue = value; }
        }

        #endregion

        #region IBitControlProperties Methods

        /// <summary>
        /// Resets the min and max.
        /// </summary>
        public void ResetMinAndMax()
        {
            // Clearing the fields makes the next reads come from the view and lets ApplyChanges
            // compute default limits again.
            this.minValue = null;
            this.maxValue = null;
        }

        public void SetMinAndMax()
        {
            // Only staged limits are pushed to the view; unset ones leave its range as it is.
            if (this.minValue.HasValue) { ((BitControl)this.ControlView).MinValue = minValue.Value; }
            if (this.maxValue.HasValue) { ((BitControl)this.ControlView).MaxValue = maxValue.Value; }
        }

        
        /// <summary>
        /// Applies the changes.
        /// </summary>
        public void ApplyChanges(bool clone = true, bool incrementSize = true)
        {
            // clone chooses between replacing the view with a modified copy and changing the view
            // in place. incrementSize controls width scaling and the deferred layout update.
            BitControl control = (BitControl)this.ControlView;

            // wait stays 0 unless the view was replaced. In that case the deferred work waits 500
            // ms for the new node control to be built.
            int wait = 0;

            double multiple = 1.0;

            // if some property is new, create a copy 
            // replace the old one with it
            if (SizeInBytes != control.NumberOfBytes ||
                IsSigned != control.IsSigned ||
                ShowHexDisplay != control.IsHexDisplayVisible ||
                ShowDecDisplay != control.IsDecimalDisplayVisible)
            {

                // The comparison uses the getters, so a property that was never staged reads from
                // the view and cannot by itself cause a rebuild.
                BitControl cloned = null;

                if (clone)
                {
                    cloned = (BitControl)control.Clone();
                }
                else
                {
                    cloned = control;
                }

                // The width factor is the new size over the old; staging 4 bytes on a 2-byte view
                // gives 2.0, which doubles the node width below.
                multiple = (sizeInBytes ?? 1.0 - control.NumberOfBytes) / control.NumberOfBytes;
                cloned.NumberOfBytes = SizeInBytes;
                cloned.IsSigned = IsSigned;
                cloned.IsHexDisplayVisible = ShowHexDisplay;
                cloned.IsDecimalDisplayVisible = ShowDecDisplay;

                control.ReplaceControl(cloned);
                wait = 500;

                // Later steps work on the copy that now sits in the diagram.
                control = cloned;
            }

            if (clone)
            {
                // The node width is scaled only when clone and incrementSize are both true;
                // multiple stays 1.0 when nothing changed.
                if (((BitControlModel)ControlModel).GetNode != null)
                {
                    if (incrementSize)
                    {
                        CustomDiagramNode node = ((BitControlModel)this.ControlModel).GetNode();

                        node.UnitWidth *= multiple;
                    }
                }
            }

            // The value is copied before the task starts because the non-clone branch below clears
            // decimalValue, normally before the deferred work runs; a null copy sets 0.
            int? cache_decimalValue = this.decimalValue;
            //wait for the creation of the new diagram node control,
            //because it will take some time to generate the new one
            //so there is no right order of building the control
            Task.Factory.StartNew(() => { System.Threading.Thread.Sleep(wait); })
                .ContinueWith(x => control.Dispatcher.Invoke(new Action(() =>
                    {
                        control.SetValueDec(cache_decimalValue ?? 0);
                        // DisabledBits goes through the getter at this point, so it may be filled
                        // from the new control.
                        control.bytesContrl.DisableBits(this.DisabledBits);
                        // Layout errors are swallowed, so the value and disabled bits still apply.
                        try
                        {
                            if (incrementSize)
                            {
                                this.UpdateControlLayout(ref control,
                                    ((BitControlModel)this.ControlModel).GetNode().UnitWidth,
                                    ((BitControlModel)this.ControlModel).GetNode().UnitHeight);
                            }
                        }
                        catch { }
                    })));

            if (clone)
            {
                BitControl bitControl = this.ControlView as BitControl;
                // Unstaged limits get defaults from the byte count: signed 2 bytes gives -32768 to
                // 32767, and unsigned 1 byte gives 0 to 255.
                if (IsSigned)
                {
                    if (!maxValue.HasValue) { bitControl.MaxValue = ((long)(Math.Pow(2.0, (double)SizeInBytes * 8.0) / 2.0)) - 1; }
                    if (!minValue.HasValue) { bitControl.MinValue = (long)(Math.Pow(2.0, (double)SizeInBytes * 8.0) / -2.0); }
                }
                else
                {
                    if (!maxValue.HasValue) { bitControl.MaxValue = ((long)Math.Pow(2.0, (double)SizeInBytes * 8.0)) - 1; }
                    if (!minValue.HasValue) { bitControl.MinValue = 0; }
                }

                // If both limits end up 0, the defaults are forced even over staged limits, and
                // the method returns.
                if (bitControl.MaxValue == 0 && bitControl.MinValue == 0)
                {
                    if (IsSigned)
                    {
                        bitControl.MaxValue = ((long)(Math.Pow(2.0, (double)SizeInBytes * 8.0) / 2.0)) - 1;
                        bitControl.MinValue = (long)(Math.Pow(2.0, (double)SizeInBytes * 8.0) / -2.0);
                        return;
                    }
                    else
                    {
                        bitControl.MaxValue = ((long)Math.Pow(2.0, (double)SizeInBytes * 8.0)) - 1;
                        bitControl.MinValue = 0;
                        return;
                    }
                }
            }
            else
            {
                // Without clone, these staged values are dropped so later reads come from the
                // view; the display flags and disabled bits stay cached.
                this.minValue = null;
                this.maxValue = null;

                this.isSigned = null;
                this.sizeInBytes = null;
                this.decimalValue = null; 
                this.hexValue = null;
            }

        }

        public void UpdateControlLayout(ref BitControl control, double width, double height)
        {
            // Any exception leaves the layout as far as it got. This includes reaching the tree
            // root without finding the node view, where GetParent is given null.
            try
            {
                // The control takes the node's unit size. The walk then climbs to the first
                // NodeView ancestor, which gets the width and height passed in.
                CustomDiagramNode node = ((BitControlModel)this.ControlModel).GetNode();
                control.HorizontalAlignment = HorizontalAlignment.Stretch;
                control.Width = node.UnitWidth;
                control.Height = node.UnitHeight;
                DependencyObject parent = control;
                while (parent != node.NodeView)
                {
                    parent = VisualTreeHelper.GetParent(parent);
                    var iControl = parent as NodeView;
                    if (iControl != null)
                    {
                        iControl.Width = width;
                        iControl.Height = height;
                        break;
                    }
                }
            }
            catch (Exception)
            {

            }
        }
        #endregion
    }
}
