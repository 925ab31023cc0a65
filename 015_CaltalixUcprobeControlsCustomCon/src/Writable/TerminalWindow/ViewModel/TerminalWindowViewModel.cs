/*
 * Runs a terminal control that exchanges ASCII text with a target over two handshake channels
 * built from probe symbols. The trace channel carries messages from the target, and the command
 * channel sends a typed line and collects the replies. Start resolves the symbols and registers
 * the target-side ones of each channel whose symbols all have usable addresses. After that, every
 * non-empty Update steps two independent state machines (cmdState and trcState), which write
 * probe-side symbols and hand decoded text to the view through Dispatcher.BeginInvoke. The layout
 * properties read and write grid rows of the view directly, so ControlView must already be a
 * TerminalWindowView when they are used.
 */
using Caltalix.Ucprobe.Controls.CustomControls.Writable.TerminalWindow.Model;
using Caltalix.Ucprobe.Controls.CustomControls.Writable.TerminalWindow.Views;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Writable;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Media;
using System.Xml.Linq;
using Color = System.Drawing.Color;
using Caltalix.Ucprobe.Controls.CustomControls.Writable.TerminalWindow.ViewModel;

namespace Caltalix.Ucprobe.Controls.CustomControls.Writable.TerminalWindow.ViewModel
{
    class TerminalWindowViewModel : IControlViewModel, ITerminalWindowProperties
    {        
        #region Properties
        /// <summary>
        /// Backing count for BytesSent; SendCmd adds the command's character count, taken before
        /// any ASCII encoding.
        /// </summary>
        long bytesSent = 0;
        public long BytesSent
        {
            get
            {
                return bytesSent;
            }
            set
            {
                bytesSent = value;

                OnPropertyChanged("BytesSent");
            }
        }

        /// <summary>
        /// Grows by the length of each decoded trace or command response string, so both channels
        /// share this one total.
        /// </summary>
        long bytesReceived = 0;
        public long BytesReceived
        {
            get
            {
                return bytesReceived;
            }
            set
            {
                bytesReceived = value;

                OnPropertyChanged("BytesReceived");
            }
        }

        /// <summary>
        /// Command history; GetXMLStructure saves it as one attribute with entries joined by a
        /// backtick.
        /// </summary>
        List<String> history = new List<String>();

        public List<String> History
        {
            get { return history; }
            set { history = value; OnPropertyChanged("History"); }
        }

        /// <summary>
        /// Reads the trace list's double FontSize through its string form, where the regex keeps
        /// only the first run of digits; for example 12.5 becomes "12.5", then "12", then 12.
        /// </summary>
        public int FontSizeTrace
        {
            get
            {
                return Int32.Parse(Regex.Match((ControlView as TerminalWindowView).MainView.SubCtrlTrcList.listView1.FontSize.ToString(), @"\d+").Value);
            }
            set
            {
                (ControlView as TerminalWindowView).MainView.SubCtrlTrcList.listView1.FontSize = value;
                OnPropertyChanged("FontSizeTrace");
            }
        }

        /// <summary>
        /// Same digit-extraction read as FontSizeTrace, applied to the command list's font size.
        /// </summary>
        public int FontSizeCmd
        {
            get
            {
                return Int32.Parse(Regex.Match((ControlView as TerminalWindowView).MainView.SubCtrlCmdList.listView1.FontSize.ToString(), @"\d+").Value);
            }
            set
            {
                (ControlView as TerminalWindowView).MainView.SubCtrlCmdList.listView1.FontSize = value;
                OnPropertyChanged("FontSizeCmd");
            }
        }

        /// <summary>
        /// A hidden trace row is set to an absolute height of 0 and a shown one to 10 star, so an
        /// absolute height is read as hidden.
        /// </summary>
        public bool DisplayTrace
        {
            get
            {
                if ((ControlView as TerminalWindowView).MainView.rowTrc.Height.IsAbsolute)
                {
                    return false;
                }
                return true;
            }
            set
            {
                OnPropertyChanged("DisplayTrace");

                GridLength gl = new GridLength(0);

                // The splitter is enabled only while the row is visible, so a zero-height row
                // cannot be dragged open.
                if (value)
                {
                    (ControlView as TerminalWindowView).MainView.GrSplit1.IsEnabled = true;
                    gl = new GridLength(10, GridUnitType.Star);
                }
                else
                {
                    (ControlView as TerminalWindowView).MainView.GrSplit1.IsEnabled = false;
                }

                (ControlView as TerminalWindowView).MainView.rowTrc.Height = gl;
            }
        }

        /// <summary>
        /// Shows or hides the command list together with the input row below it: shown gives the
        /// list 10 star and the input Auto, hidden gives both an absolute 0.
        /// </summary>
        public bool DisplayCmd
        {
            get
            {
                if ((ControlView as TerminalWindowView).MainView.rowCmd.Height.IsAbsolute)
                {
                    return false;
                }
                return true;
            }
            set
            {
                OnPropertyChanged("DisplayCmd");

                GridLength gl = new GridLength(0);
                GridLength gl2 = new GridLength(0);

                if (value)
                {
                    gl = new GridLength(10, GridUnitType.Star);
                    gl2 = GridLength.Auto;
                    (ControlView as TerminalWindowView).MainView.GrSplit2.IsEnabled = true;
                }
                else
                {
                    (ControlView as TerminalWindowView).MainView.GrSplit2.IsEnabled = false;
                }

                (ControlView as TerminalWindowView).MainView.rowCmd.Height = gl;
                (ControlView as TerminalWindowView).MainView.rowInput.Height = gl2;
            }
        }

        /// <summary>
        /// Visible exactly when the status row is Auto-sized; hiding sets it to an absolute 0
        /// rather than removing it.
        /// </summary>
        public bool DisplayStatusBar
        {
            get
            {
                if ((ControlView as TerminalWindowView).MainView.rowStatus.Height.IsAuto)
                {
                    return true;
                }
                return false;
            }
            set
            {
                OnPropertyChanged("DisplayStatusBar");

                GridLength gl = new GridLength(0);

                if (value)
                {
                    gl = GridLength.Auto;
                }

                (ControlView as TerminalWindowView).MainView.rowStatus.Height = gl;
            }
        }

        /// <summary>
        /// Keyword-to-icon rules for the trace list; the constructor fills it with Clone results of
        /// the command rules, not the same instances.
        /// </summary>
        ObservableCollection<IconLogicItem> iconsLogicTrace = new ObservableCollection<IconLogicItem>();

        public ObservableCollection<IconLogicItem> IconsLogicTrace
        {
            get { return iconsLogicTrace; }
            set { iconsLogicTrace = value; OnPropertyChanged("IconsLogicTrace"); }
        }

        /// <summary>
        /// Exposed to the property interface as a read-only sequence; assigning through the
        /// interface throws NotSupportedException, so replacing the collection has to go through
        /// the typed property.
        /// </summary>
        IEnumerable<object> ITerminalWindowProperties.IconsLogicTrace { get { return IconsLogicTrace; } set { throw new NotSupportedException(); } }

        ObservableCollection<IconLogicItem> iconsLogicCmd = new ObservableCollection<IconLogicItem>();

        public ObservableCollection<IconLogicItem> IconsLogicCmd
        {
            get { return iconsLogicCmd; }
            set { iconsLogicCmd = value; OnPropertyChanged("IconsLogicCmd"); }
        }

        IEnumerable<object> ITerminalWindowProperties.IconsLogicCmd { get { return IconsLogicCmd; } set { throw new NotSupportedException(); } }

        public String Theme
        {
            get { return (ControlView as TerminalWindowView).MainView.Theme; }
            set { (ControlView as TerminalWindowView).MainView.Theme = value; }
        }
        #endregion

        /// <summary>
        /// Handshake symbols, all resolved in InitSymbols and null until Start runs. Update reads
        /// their Path, so an update that arrives before Start would throw. Target-side symbols are
        /// watched through Update, and probe-side ones are only written.
        /// </summary>
        ProbeSymbol ProbeTerm_Trc_Target_RTS;
        ProbeSymbol ProbeTerm_Trc_Probe_CTS;
        ProbeSymbol ProbeTerm_Trc_Target_DS;
        ProbeSymbol ProbeTerm_Trc_Target_BufLen;
        ProbeSymbol ProbeTerm_Trc_Target_Buf;
        ProbeSymbol ProbeTerm_Cmd_Probe_DS;
        ProbeSymbol ProbeTerm_Cmd_Probe_RTS;
        ProbeSymbol ProbeTerm_Cmd_Target_CTS;
        ProbeSymbol ProbeTerm_Cmd_Probe_Buf;
        ProbeSymbol ProbeTerm_Cmd_Probe_BufLen;
        ProbeSymbol ProbeTerm_Cmd_Target_RTS;
        ProbeSymbol ProbeTerm_Cmd_Probe_CTS;
        ProbeSymbol ProbeTerm_Cmd_Target_DS;
        ProbeSymbol ProbeTerm_Cmd_Target_BufLen;
        ProbeSymbol ProbeTerm_Cmd_Target_Buf;

        /// <summary>
        /// Called on the dispatcher thread with each decoded trace or command response string.
        /// </summary>
        public Action<String> ResponseTrace;
        public Action<String> ResponseCmd;

        /// <summary>
        /// cmdState: 0 idle (no case matches), -1 send armed, 1 waiting for target CTS, 2 waiting
        /// for target RTS, 3 waiting for target DS, 4 waiting for the length, 5 waiting for the
        /// buffer. trcState cycles 0 to 3 and then back to 0.
        /// </summary>
        int trcState = 0;
        int cmdState = 0;

        /// <summary>
        /// Lengths are taken from the first byte of the length symbol's update, so a message is at
        /// most 255 bytes.
        /// </summary>
        byte trcBufLen = 0;
        byte cmdBufLen = 0;

        /// <summary>
        /// Seeds five default rules pairing a bracketed icon path with a keyword, first for
        /// commands and then copied for the trace.
        /// </summary>
        public TerminalWindowViewModel()
        {
            IconsLogicCmd.Add(new IconLogicItem()
            {
                Path = "[Error]",
                Keyword = "Error"
            });
            IconsLogicCmd.Add(new IconLogicItem()
            {
                Path = "[Alert]",
                Keyword = "Alert"
            });
            IconsLogicCmd.Add(new IconLogicItem()
            {
                Path = "[Ok]",
                Keyword = "Ok"
            });
            IconsLogicCmd.Add(new IconLogicItem()
            {
                Path = "[Info]",
                Keyword = "Info"
            });
            IconsLogicCmd.Add(new IconLogicItem()
            {
                Path = "[Log]",
                Keyword = "Log"
            });

            foreach (IconLogicItem item in IconsLogicCmd)
            {
                IconsLogicTrace.Add((IconLogicItem) item.Clone());
            }
        }

        /// <summary>
        /// Writes both lists to output.csv in the current working directory, replacing any earlier
        /// file. The file is then opened with its associated application through Process.Start.
        /// </summary>
        public void ExportToExcel()
        {
            using (var writer = new StreamWriter("output.csv"))
            {
                writer.WriteLine("Trace:");
                // Each list item is cast to TargetResponse, and each field is passed through ToCsv
                // before the comma join.
                foreach (TargetResponse item in (ControlView as TerminalWindowView).MainView.SubCtrlTrcList.listView1.Items)
                {
                    var line = string.Format("{0},{1},{2}", item.IconLogicUsed.Path.ToCsv(), item.Message.ToCsv(), item.Time.ToCsv());
                    writer.WriteLine(line);
                }
                writer.WriteLine("Command:");
                foreach (TargetResponse item in (ControlView as TerminalWindowView).MainView.SubCtrlCmdList.listView1.Items)
                {
                    var line = string.Format("{0},{1},{2}", item.IconLogicUsed.Path.ToCsv(), item.Message.ToCsv(), item.Time.ToCsv());
                    writer.WriteLine(line);
                }
            }
            Process.Start("output.csv");
        }

        /// <summary>
        /// Raised once at the start of each trace message, so the first message gets id 0.
        /// </summary>
        public int ResponseId = -1;
        string cmdLine = "";

        /// <summary>
        /// Writes nothing itself; it arms the command machine, which starts the handshake on the
        /// next non-empty Update for any symbol. Calling it again mid-exchange replaces the line
        /// and restarts from -1.
        /// </summary>
        public void SendCmd(string cmd)
        {
            cmdLine = cmd;
            BytesSent += cmd.Length;
            cmdState = -1;
        }

        /// <summary>
        /// Queues a write task of the raw bytes to one symbol, tagged with this control and its
        /// node's screen id.
        /// </summary>
        private void SendSymbolsToDataSupervisor(ProbeSymbol assignedSymbol, byte[] valueToWrite)
        {
            SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(assignedSymbol, this, ControlModel.GetNode().ScreenId, Caltalix.Ucprobe.Common.Definitions.TargetTaskType.TaskType.Write, 0, valueToWrite);
        }        

        /// <summary>
        /// Both switches run on every non-empty update, so one update can move each channel forward
        /// independently. The first data byte serves as the flag value in each comparison.
        /// </summary>
        public override void Update(ControlUpdate update)
        {
            byte[] data = update.Value;

            if (data == null || data.Length == 0) return;
            
            switch (cmdState)
            {
                // Armed by SendCmd: clear the probe data-ready flag and raise the probe
                // request-to-send flag, whichever symbol caused this update.
                case -1:
                    cmdState = 1;
                    SendSymbolsToDataSupervisor(ProbeTerm_Cmd_Probe_DS, new byte[] { 0 });
                    SendSymbolsToDataSupervisor(ProbeTerm_Cmd_Probe_RTS, new byte[] { 1 });

                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        (ControlView as TerminalWindowView).MainView.imgCmdPrg1.Animate();
                    }));
                    break;
                // Once the target grants clear-to-send, drop RTS, then write the buffer, its
                // length and finally DS=1, in that order, marking the command data as ready.
                case 1:
                    if (update.Symbol.Path == ProbeTerm_Cmd_Target_CTS.Path)
                    {
                        if (data[0] == 1)
                        {
                            cmdState = 2;
                            SendSymbolsToDataSupervisor(ProbeTerm_Cmd_Probe_RTS, new byte[] { 0 });

                            var cmd = Encoding.ASCII.GetBytes(cmdLine);

                            // A command longer than 255 bytes cannot fit the one-byte length. This
                            // returns after RTS is lowered and cmdState is set to 2, without
                            // writing the buffer, and the trace switch is skipped for this update.
                            if (cmd.Length > 255) return;

                            SendSymbolsToDataSupervisor(ProbeTerm_Cmd_Probe_Buf, cmd);
                            SendSymbolsToDataSupervisor(ProbeTerm_Cmd_Probe_BufLen, new byte[] { (byte)cmd.Length });
                            SendSymbolsToDataSupervisor(ProbeTerm_Cmd_Probe_DS, new byte[] { 1 });

                            Dispatcher.BeginInvoke(new Action(() =>
                            {
                                (ControlView as TerminalWindowView).MainView.imgCmdPrg2.Animate();
                            }));
                        }                            
                    }
                    break;
                // Target RTS=1 means it has a response to send; the probe answers with CTS=1.
                case 2:
                    if (update.Symbol.Path == ProbeTerm_Cmd_Target_RTS.Path)
                    {
                        if (data[0] == 1)
                        {
                            cmdState = 3;
                            SendSymbolsToDataSupervisor(ProbeTerm_Cmd_Probe_CTS, new byte[] { 1 });

                            Dispatcher.BeginInvoke(new Action(() =>
                            {
                                (ControlView as TerminalWindowView).MainView.imgCmdPrg3.Animate();
                            }));
                        }                            
                    }
                    break;
                // Target DS=1 means the response data is in place; lowering CTS ends the grant
                // before the length and buffer are read.
                case 3:
                    if (update.Symbol.Path == ProbeTerm_Cmd_Target_DS.Path)
                    {
                        if (data[0] == 1)
                        {
                            cmdState = 4;

                            SendSymbolsToDataSupervisor(ProbeTerm_Cmd_Probe_CTS, new byte[] { 0 });

                            Dispatcher.BeginInvoke(new Action(() =>
                            {
                                (ControlView as TerminalWindowView).MainView.imgCmdPrg4.Animate();
                            }));
                        }                            
                    }
                    break;
                // Stores the response length without checking it; case 5 checks it against the
                // buffer.
                case 4:
                    if (update.Symbol.Path == ProbeTerm_Cmd_Target_BufLen.Path)
                    {
                        cmdState = 5;
                        cmdBufLen = data[0];
                    }
                    break;
                // After a buffer is read the machine goes back to 2, not 0, so the target can send
                // more responses for the same command.
                case 5:
                    if (update.Symbol.Path == ProbeTerm_Cmd_Target_Buf.Path)
                    {
                        cmdState = 2;

                        // For example, a length of 5 with an 8-byte buffer decodes the first 5
                        // bytes. A length greater than the data delivers nothing, but the state
                        // still moves on.
                        if (cmdBufLen <= data.Length)
                        {
                            var s = Encoding.ASCII.GetString(data, 0, cmdBufLen);
                            Dispatcher.BeginInvoke(new Action(() =>
                            {
                                (ControlView as TerminalWindowView).MainView.imgCmdPrg5.Animate();

                                // With no handler set, a response is dropped, or an exception is
                                // thrown when a debugger is attached.
                                if (ResponseCmd != null) ResponseCmd(s);
                                else if (Debugger.IsAttached) throw new Exception("ResponseCmd should be initialized by the view");
                            }));
                            // Counted on the calling thread, ahead of the dispatcher callback that
                            // delivers the text.
                            BytesReceived += s.Length;
                        }
                    }
                    break;
            }

            switch (trcState)
            {
                // Any nonzero target RTS starts a trace message; the probe grants it by writing
                // CTS=1.
                case 0:
                    if (update.Symbol.Path == ProbeTerm_Trc_Target_RTS.Path)
                    {
                        if (data[0] != 0)
                        {
                            trcState = 1;
                            Dispatcher.BeginInvoke(new Action(() =>
                            {
                                (ControlView as TerminalWindowView).MainView.imgTrcPrg1.Animate();
                            }));
                            ResponseId++;
                            SendSymbolsToDataSupervisor(ProbeTerm_Trc_Probe_CTS, new byte[] { 1 });
                        }
                    }
                    break;
                // Target DS=1 means the trace data is ready; CTS is lowered before the length is
                // read.
                case 1:
                    if (update.Symbol.Path == ProbeTerm_Trc_Target_DS.Path)
                    {
                        if (data[0] == 1)
                        {
                            trcState = 2;

                            SendSymbolsToDataSupervisor(ProbeTerm_Trc_Probe_CTS, new byte[] { 0 });

                            Dispatcher.BeginInvoke(new Action(() =>
                            {
                                (ControlView as TerminalWindowView).MainView.imgTrcPrg2.Animate();
                            }));
                        }                            
                    }
                    break;
                case 2:
                    // Stores the trace length for the buffer read in case 3.
                    if (update.Symbol.Path == ProbeTerm_Trc_Target_BufLen.Path)
                    {
                        trcState = 3;
                        trcBufLen = data[0];

                        Dispatcher.BeginInvoke(new Action(() =>
                        {
                            (ControlView as TerminalWindowView).MainView.imgTrcPrg3.Animate();
                        }));
                    }
                    break;
                // Returns to idle after the buffer update even when the stored length is greater
                // than the data and nothing is delivered.
                case 3:
                    if (update.Symbol.Path == ProbeTerm_Trc_Target_Buf.Path)
                    {
                        trcState = 0;
                        
                        if (trcBufLen <= data.Length)
                        {
                            var s = Encoding.ASCII.GetString(data, 0, trcBufLen);

                            BytesReceived += s.Length;
                            Dispatcher.BeginInvoke(new Action(() =>
                            {
                                (ControlView as TerminalWindowView).MainView.imgTrcPrg4.Animate();

                                if (ResponseTrace != null) ResponseTrace(s);
                            }));
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Clears the node's symbols, resolves the handshake symbols, then checks only the
        /// target-side ones for each channel.
        /// </summary>
        public override void Start(Caltalix.Ucprobe.Common.Settings.SettingsType settingsType)
        {
            var diagramNode = (ControlModel as TerminalWindowModel).GetNode();
            
            diagramNode.RemoveSymbols(diagramNode.GetSymbols());
            
            var symbols = InitSymbols(diagramNode);
            
            var symbolsTrc = symbols[0];
            var symbolsCmd = symbols[1];

            bool isTrcReady = true;
            bool isCmdReady = true;

            foreach (var s in symbolsTrc)
            {
                // A symbol is unusable if it is null, if its hex address contains an N in either
                // case, or if the address is blank; one unusable symbol disables its whole
                // channel.
                if (s == null || s.MemoryAddressInHex.ToUpper().Contains("N") || string.IsNullOrWhiteSpace(s.MemoryAddressInHex))
                {
                    isTrcReady = false;
                    break;
                }
            }

            foreach (var s in symbolsCmd)
            {
                if (s == null || s.MemoryAddressInHex.ToUpper().Contains("N") || string.IsNullOrWhiteSpace(s.MemoryAddressInHex))
                {
                    isCmdReady = false;
                    break;
                }
            }

            // With neither channel usable, the error column is shown and no symbols are
            // registered; the row visibility is left as it was.
            if (!isTrcReady && !isCmdReady)
            {
                // display an error 
                DisplayErrorInvalidElfFile();

                return;
            }
            
            // Only the target-side symbols of ready channels are registered; a channel that is not
            // ready has its rows hidden instead.
            var symbolsToAddToD = new List<ProbeSymbol>();
            if (isTrcReady)
            {
                foreach (var s in symbolsTrc)
                {
                    symbolsToAddToD.Add(s);
                }
            }
            else
            {
                DisplayTrace = false;
            }

            if (isCmdReady)
            {
                foreach (var s in symbolsCmd) 
                {
                    symbolsToAddToD.Add(s);
                }
            }
            else
            {
                DisplayCmd = false;
            }

            // Empties the node's symbol list again before adding the chosen symbols.
            diagramNode.GetSymbols().Clear();
            diagramNode.AddSymbolsToDiagramNode(symbolsToAddToD, false);
        }

        /// <summary>
        /// Only collapses the error column; the channel states, lengths and counters are left as
        /// they are.
        /// </summary>
        public override void Stop()
        {
            ClearElfFileError();
        }

        /// <summary>
        /// Builds a content element carrying the control types, with a definitions child that holds
        /// the size, history, font sizes, visibility flags and theme.
        /// </summary>
        public override XElement GetXMLStructure(string fileName, bool isSaveAsCall)
        {
            XElement xelementControl = new XElement("content");
            XElement xelementData = new XElement("definitions");

            xelementControl.SetAttributeValue("ControlType", ControlModel.ControlType);
            xelementControl.SetAttributeValue("Type", ControlModel.SpecifigControlType);
            xelementData.SetAttributeValue("Width", ControlView.Width);
            xelementData.SetAttributeValue("Height", ControlView.Height);
            xelementData.SetAttributeValue("History", String.Join("`", History));
            xelementData.SetAttributeValue("FontSizeTrace", FontSizeTrace);
            xelementData.SetAttributeValue("FontSizeCmd", FontSizeCmd);
            xelementData.SetAttributeValue("DisplayTrace", DisplayTrace);
            xelementData.SetAttributeValue("DisplayStatusBar", DisplayStatusBar);
            xelementData.SetAttributeValue("Theme", Theme);
            
            xelementControl.Add(xelementData);

            return xelementControl;
        }

        #region Helper Methods

        /// <summary>
        /// Looks up every handshake symbol by its dotted name and returns two arrays, the
        /// target-side trace symbols and the target-side command symbols, which Start checks and
        /// registers.
        /// </summary>
        private ProbeSymbol[][] InitSymbols(CustomDiagramNode diagramNode)
        {
            ProbeTerm_Trc_Target_Buf = diagramNode.GetSymbolInformationCommand("ProbeTerm.Trc.Target.Buf", true, false);
            ProbeTerm_Trc_Probe_CTS = diagramNode.GetSymbolInformationCommand("ProbeTerm.Trc.Probe.CTS", true, false);
            ProbeTerm_Trc_Target_BufLen = diagramNode.GetSymbolInformationCommand("ProbeTerm.Trc.Target.BufLen", true, false);
            ProbeTerm_Trc_Target_DS = diagramNode.GetSymbolInformationCommand("ProbeTerm.Trc.Target.DS", true, false);
            ProbeTerm_Trc_Target_RTS = diagramNode.GetSymbolInformationCommand("ProbeTerm.Trc.Target.RTS", true, false);
            ProbeTerm_Cmd_Probe_DS = diagramNode.GetSymbolInformationCommand("ProbeTerm.Cmd.Probe.DS", true, false);
            ProbeTerm_Cmd_Probe_RTS = diagramNode.GetSymbolInformationCommand("ProbeTerm.Cmd.Probe.RTS", true, false);
            ProbeTerm_Cmd_Target_CTS = diagramNode.GetSymbolInformationCommand("ProbeTerm.Cmd.Target.CTS", true, false);
            ProbeTerm_Cmd_Probe_Buf = diagramNode.GetSymbolInformationCommand("ProbeTerm.Cmd.Probe.Buf", true, false);
            ProbeTerm_Cmd_Probe_BufLen = diagramNode.GetSymbolInformationCommand("ProbeTerm.Cmd.Probe.BufLen", true, false);
            ProbeTerm_Cmd_Target_RTS = diagramNode.GetSymbolInformationCommand("ProbeTerm.Cmd.Target.RTS", true, false);
            ProbeTerm_Cmd_Probe_CTS = diagramNode.GetSymbolInformationCommand("ProbeTerm.Cmd.Probe.CTS", true, false);
            ProbeTerm_Cmd_Target_DS = diagramNode.GetSymbolInformationCommand("ProbeTerm.Cmd.Target.DS", true, false);
            ProbeTerm_Cmd_Target_BufLen = diagramNode.GetSymbolInformationCommand("ProbeTerm.Cmd.Target.BufLen", true, false);
            ProbeTerm_Cmd_Target_Buf = diagramNode.GetSymbolInformationCommand("ProbeTerm.Cmd.Target.Buf", true, false);

            return new ProbeSymbol[][] {
                new ProbeSymbol[] { ProbeTerm_Trc_Target_RTS , ProbeTerm_Trc_Target_DS , ProbeTerm_Trc_Target_BufLen, ProbeTerm_Trc_Target_Buf },
                new ProbeSymbol[] { ProbeTerm_Cmd_Target_CTS, ProbeTerm_Cmd_Target_RTS, ProbeTerm_Cmd_Target_DS , ProbeTerm_Cmd_Target_BufLen, ProbeTerm_Cmd_Target_Buf}
            };
        }

        /// <summary>
        /// A 2000-star width lets the error column take nearly all the space shared with the other
        /// star columns; ClearElfFileError sets it back to 0 star.
        /// </summary>
        private void DisplayErrorInvalidElfFile()
        {
            (ControlView as TerminalWindowView).MainView.colError.Width = new GridLength(2000, GridUnitType.Star);
        }

        private void ClearElfFileError()
        {
            (ControlView as TerminalWindowView).MainView.colError.Width = new GridLength(0, GridUnitType.Star);
        }
        #endregion
    }
}
