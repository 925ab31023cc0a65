/*
 * Binds a 4-byte symbol to a color picker. Values from the target are unpacked into a Color, while
 * colors picked during a run are packed into 4 bytes and queued. A background task started by
 * Start takes values from the queue and sends each write until Stop clears the running flag. When
 * the queue grows past five entries, the task discards the oldest values without writing them.
 * GetXMLStructure saves the color as a string attribute.
 */
using System;
using System.Windows;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.RgbPalette;
using System.Collections.Generic;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using System.Linq;
using Caltalix.Ucprobe.Infrastructure.ViewModel.Diagram;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using System.Windows.Media;
using System.Xml.Linq;
using Caltalix.Ucprobe.Common.Settings;
using System.Threading.Tasks;
using System.Threading;
using System.Collections.Concurrent;
using static Caltalix.Ucprobe.Common.Definitions.TargetTaskType;
using Caltalix.Ucprobe.Common.Definitions;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser;
using Caltalix.Ucprobe.Infrastructure.ViewModel;

namespace Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.RgbPalette.ViewModel
{
    public class RgbPaletteViewModel : IControlViewModel, IRgbPaletteProperties
    {
        #region Fields

        private const string EventAggregatorRequesterId = "RgbPaletteViewModel";

        private const string ValueIndicator = "Indicator";

        /// <summary>
        /// Filled by the Color setter and emptied by the task from Start on another thread, hence a
        /// concurrent queue.
        /// </summary>
        private ConcurrentQueue<byte[]> ValuesToWrite = new ConcurrentQueue<byte[]>();

        /// <summary>
        /// Read by the background loop and written by Start and Stop; volatile makes sure the loop
        /// sees the change made by Stop.
        /// </summary>
        private volatile bool IsRunning = false;

        private ProbeSymbol Symbol = null;

        private Color color;
        #endregion

        #region Methods
        /// <summary>
        /// Each Start launches a new loop task, which keeps polling until the flag is false.
        /// </summary>
        public override void Start(SettingsType settingsType)
        {
            this.IsRunning = true;

            Task.Factory.StartNew(() =>
            {
                while (this.IsRunning)
                {
                    if (ValuesToWrite.Count > 0)
                    {
                        byte[] value;
                       
                        // With more than five entries queued, each pass discards the oldest entry
                        // without writing it. For example, eight queued values lose three, and the
                        // remaining five are written in order.
                        if (this.ValuesToWrite.Count > 5)
                        {
                            this.ValuesToWrite.TryDequeue(out value);
                        }
                        else if (this.ValuesToWrite.TryDequeue(out value))
                        { 
                            this.PerformWrite(this.Symbol, value);
                            // A short pause between writes; an empty queue is polled every 100 ms
                            // instead.
                            Thread.Sleep(1);
                        }
                    }
                    else
                    {
                        Thread.Sleep(100);
                    }
                }
            });
        }

        public override void Stop()
        {
            // The loop exits at its next check, and any values still queued stay in the queue.
            this.IsRunning = false;
        }

        public override void AddSymbolsToControl(IEnumerable<ProbeSymbol> symbols)
        {
            this.Symbol = symbols.FirstOrDefault();
            if (this.Symbol != null)
            {
                // Only 4-byte symbols fit the A, R, G, B layout. Any other size shows a message,
                // the symbols are removed from the node, and the control keeps no symbol.
                if (this.Symbol.SizeInBytes != 4)
                {
                    MessageBox.Show("Symbols must be of size 4 bytes");

                    var target = this.ControlModel.GetNode();

                    target.RemoveSymbols(symbols);
                    this.Symbol = null;
                }
            }
        }

        public override XElement GetXMLStructure(String fileName, Boolean isSaveAsCall)
        {
            var node = new XElement("content");
            var definitions = new XElement("definitions");

            node.SetAttributeValue("ControlType", this.ControlModel.ControlType);
            node.SetAttributeValue("Type", this.ControlModel.SpecifigControlType);

            definitions.SetAttributeValue("Width", this.ControlView.Width);
            definitions.SetAttributeValue("Height", this.ControlView.Height);
          
            var str = this.Color.ToString();
            definitions.SetAttributeValue("Color", str);

            node.Add(definitions);

            return node;
        }

        public override void Update(Caltalix.Ucprobe.Infrastructure.Model.Common.ControlUpdate update)
        {
            // While the mouse is pressed on the editor, target values are ignored so they do not
            // overwrite the color being picked.
            if (this.IsMouseDown)
            {
                return;
            }

            var value = update.Value;
            // Byte 0 is blue and byte 3 is alpha, so bytes {0x30, 0x20, 0x10, 0xFF} give A=FF,
            // R=10, G=20, B=30. Values of any other length are ignored.
            if (value.Length == 4)
            {
                var color = new Color()
                {
                    A = value[3], R = value[2], G = value[1], B = value[0]
                };

                this.color = color;
                // The field is set directly so that the Color setter does not queue the received
                // value as a write.
                this.OnPropertyChanged("Color");
            }
        }

        #endregion

        #region Properties
        public Color Color
        {
            get
            {
                return this.color;
            }
            set
            {
                // While running, a picked color is stored and queued in the byte order that Update
                // reads, and no change notice is raised. While stopped, the color is only stored
                // and announced.
                if (this.IsRunning)
                {
                    this.color = value;

                    var buffer = new byte[4];

                    buffer[3] = color.A;
                    buffer[2] = color.R;
                    buffer[1] = color.G;
                    buffer[0] = color.B;

                    this.ValuesToWrite.Enqueue(buffer);
                }
                else
                { 
                    this.color = value;
                    this.OnPropertyChanged("Color"); 
                }
            }
        }

        public bool IsMouseDown
        {
            get;
            set;
        }

        #endregion

        #region Internal Methods
        private void PerformWrite(ProbeSymbol assignedSymbol, byte[] valueToWrite)
        {

            // Writes the bytes to the symbol, with this view model as the update target and the
            // screen id of the node that holds the control.
            SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(assignedSymbol, this, this.ControlModel.GetNode().ScreenId, TargetTaskType.TaskType.Write, 0, valueToWrite, false, false, true);         
        }
        #endregion

    }
}
