/*
 * Compiles the configured script into an assembly, connects its write, read, sleep, pause and
 * abort callbacks to methods here, and runs its entry method in one of two modes. A dry run only
 * builds a preview tree. A confirmed run works on a background task and sends writes and reads to
 * the target. Each callback files an entry under a group node that SetCurChild finds or creates
 * beneath a hidden root, and the children of the first group are what the tree view and
 * Prop_SymbolsInFiles show. During a real run, Update decodes read results and releases a
 * semaphore that the blocked script thread waits on. Stop, abortProgram and a named pause
 * semaphore let the UI halt or resume the script between callbacks.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Diagnostics;
using System.IO;
using System.Windows.Threading;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.TargetConfig.View;
using System.Xml.Linq;
using Caltalix.Ucprobe.Common.Definitions;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using System.Windows;
using Caltalix.Ucprobe.Common.Settings;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Regions;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.TargetConfig.Models;
using System.Threading.Tasks;
using System.Threading;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.TargetConfig;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.CodeDom.Compiler;
using Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.TargetConfig.Model;

namespace Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.TargetConfig.ViewModel
{
    public class TargetConfigViewModel : IControlViewModel, ITargetConfigProperties
    {

        /// <summary>
        /// Counts script callbacks during a dry run; the 1001st callback throws "Infinite Loop",
        /// which ends the dry run. InitializeSymbols resets it to zero before each dry run.
        /// </summary>
        private int preRunCounter = 0;

        private string prop_ConfigurationFiles;
        /// <summary>
        /// Path of the script file; Start enables the control only when this is non-empty, and
        /// GetXMLStructure saves it.
        /// </summary>
        public string Prop_ConfigurationFIles
        {
            get
            {
                return prop_ConfigurationFiles;
            }
            set
            {
                prop_ConfigurationFiles = value;
                OnPropertyChanged("Prop_ConfigurationFIles");
                if (File.Exists(value))
                {
                    Path.GetFileName(value);
                }
            }
        }

        /// <summary>
        /// Top-level entries shown after a run; filled from the children of root's first group, and
        /// walked by TraverseTree.
        /// </summary>
        public ObservableCollection<SymbolToSendToTarget> Prop_SymbolsInFiles { get; set; }

        /// <summary>
        /// Shows the ScriptSchanged dialog on the UI thread and blocks the caller until it closes.
        /// Returns its DialogResult: true or false from the dialog buttons, null if it closed
        /// without one.
        /// </summary>
        public bool? ReloadScript()
        {
            var result = default(bool?);
            // Starts at count zero, so WaitOne below cannot pass until the dialog code has stored
            // the result and released it.
            var sem = new Semaphore(0, 1);
            Dispatcher.Invoke(new Action(() =>
            {
                var changeSFV = new ScriptSchanged() {
                    Owner = MainWindow
                };
                changeSFV.ShowDialog();
                result = changeSFV.DialogResult;

                sem.Release();
            }));

            sem.WaitOne();

            return result;
        }


        /// <summary>
        /// Released by Update when an update named "curSym" arrives. SendSymbolsToTarget waits on
        /// it for at most one millisecond.
        /// </summary>
        private Semaphore semRead = new Semaphore(0, 1);
        /// <summary>
        /// Hidden root of the tree that the script callbacks build. SetCurChild hangs group nodes
        /// under it, and only the children of its first child are surfaced.
        /// </summary>
        readonly SymbolToSendToTarget root = new SymbolToSendToTarget() { Children = new ObservableCollection<SymbolToSendToTarget>() };
        SymbolToSendToTarget curSym;
        /// <summary>
        /// Kept so that InitializeSymbols can call Start again with the same settings after a new
        /// file is loaded.
        /// </summary>
        SettingsType setType;

        /// <summary>
        /// Released by Update for "wait_wait" updates, or by its catch block. OnRead blocks on it
        /// until the read value has been stored in onReadValue.
        /// </summary>
        private Semaphore semOnRead = new Semaphore(0, 1);
        /// <summary>
        /// Diagram node taken from the model in Start; ExtractInfo uses it to resolve script paths
        /// to target symbols.
        /// </summary>
        private CustomDiagramNode diagramNode;

        public TargetConfigViewModel()
        {
            Prop_SymbolsInFiles = new ObservableCollection<SymbolToSendToTarget>();
        }

        /// <summary>
        /// Writes the entry's data to its target symbol and queues a counted read of the same
        /// address on the UI thread. It acts only while the entry is still WaitingForSymbol, so an
        /// entry already written or marked otherwise by ExtractInfo is left alone.
        /// </summary>
        public void SendSymbolsToTarget(SymbolToSendToTarget a)
        {
            curSym = a;
            if (curSym.Status == ParsedSymbolStatus.WaitingForSymbol)
            {
                PerformWrite(curSym.TargetSymbol, curSym.DataToWrite);
                curSym.Status = ParsedSymbolStatus.Write;

                var symToRead = curSym.TargetSymbol;
                // The read uses a fresh ProbeSymbol with the target's size, address and array flag
                // but type "int", rather than the resolved symbol itself.
                Dispatcher.BeginInvoke(new Action(() => {
                    var newSymToRead = new ProbeSymbol(symToRead.SizeInBytes, symToRead.MemoryAddressInHex, "int", SymbolsDefinitions.SymbolType.Value, symToRead.IsArray);
                    PerformReadWithCounter(newSymToRead);
                }));

                try
                {
                    // Waits at most one millisecond, so the script thread does not block on the
                    // read's result here.
                    semRead.WaitOne(1);
                }
                catch
                {
                    if (Debugger.IsAttached)
                    {
                        Debugger.Break();
                    }
                    semRead = new Semaphore(0, 1);
                }
            }
        }

        /// <summary>
        /// Flattens Prop_SymbolsInFiles depth first, with each parent placed before its children
        /// and group nodes included. An item with null Children is treated as a leaf.
        /// </summary>
        List<SymbolToSendToTarget> TraverseTree()
        {
            var SymbolsToSend = new List<SymbolToSendToTarget>();
            {
                Action<SymbolToSendToTarget> traverseTree = null;
                // The delegate is declared as null first so the lambda can call itself
                // recursively.
                traverseTree = item =>
                {
                    SymbolsToSend.Add(item);
                    if (item.Children != null)
                    {
                        foreach (var subItem in item.Children)
                        {
                            traverseTree(subItem);
                        }

                    }
                };
                foreach (var item in Prop_SymbolsInFiles)
                {
                    traverseTree(item);
                }
            }
            return SymbolsToSend;
        }

        public bool IsRunning;

        /// <summary>
        /// Clears any pending abort, records the settings and running state, and fetches the
        /// diagram node that later symbol lookups need. ControlModel must be a TargetConfigModel
        /// for this to work.
        /// </summary>
        public override void Start(SettingsType settingsType)
        {
            abortProgram = false;
            setType = settingsType;
            IsRunning = true;
            var tcM = ControlModel as TargetConfigModel;
            diagramNode = tcM.GetNode();
            // Without a script file there is nothing to run, so the control is disabled.
            if (string.IsNullOrEmpty(prop_ConfigurationFiles))
            {
                ControlView.IsEnabled = false;
            }
            else
            {
                ControlView.IsEnabled = true;
            }
        }

        const string ValueIndicator = "TargetConfig";
        const string EventAggregatorRequesterId = "TargetConfigViewModel";

        /// <summary>
        /// Queues a Write task for the symbol with the given bytes, tagged with this view model and
        /// the node's screen id so replies come back through Update.
        /// </summary>
        private void PerformWrite(ProbeSymbol assignedSymbol, byte[] valueToWrite)
        {
            SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(assignedSymbol, this, ControlModel.GetNode().ScreenId, TargetTaskType.TaskType.Write, 0, valueToWrite, false, false, true);

        }
        /// <summary>
        /// Queues a ReadWithCounter task with no data; the reply comes back through Update.
        /// </summary>
        private void PerformReadWithCounter(ProbeSymbol assignedSymbol)
        {
            SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(assignedSymbol, this, ControlModel.GetNode().ScreenId, TargetTaskType.TaskType.ReadWithCounter, 1, null, false, false, true);
        }


        /// <summary>
        /// During a real run it sets abortProgram so the next callback throws "Abort". If the
        /// script is blocked in OnPause, it also releases the named pause semaphore so the script
        /// can reach that check. Any failure to open or release the semaphore is ignored. Finally
        /// every non-group entry is reset to WaitingForSymbol.
        /// </summary>
        public override void Stop()
        {
            if (isProgramExecuting)
            {
                abortProgram = true;
                if (isInPause)
                {
                    try
                    {
                        Semaphore.OpenExisting("SemPause").Release();
                    }
                    catch { }
                }
            }
            IsRunning = false;
            // Group nodes are skipped because only leaf entries carry a write or read status.
            foreach (var item in TraverseTree().Where(x => x.IsNode == false))
            {
                item.Status = ParsedSymbolStatus.WaitingForSymbol;
            }
        }

        private SymbolToSendToTarget symbolToSendToTarget = null;

        /// <summary>
        /// Builds a "content" element with the control type attributes and a "definitions" child
        /// holding size and script path. The fileName and isSaveAsCall arguments do not affect the
        /// result.
        /// </summary>
        public override XElement GetXMLStructure(string fileName, bool isSaveAsCall)
        {
            var ret = new XElement("content");
            var internalContent = new XElement("definitions");

            ret.SetAttributeValue("ControlType", ControlModel.ControlType);
            ret.SetAttributeValue("Type", ControlModel.SpecifigControlType);
            internalContent.SetAttributeValue("Width", ControlView.Width);
            internalContent.SetAttributeValue("Height", ControlView.Height);
            // A null path is saved as an empty string so the attribute is always written.
            internalContent.SetAttributeValue("Prop_ConfigurationFIles", Prop_ConfigurationFIles ?? string.Empty);

            ret.Add(internalContent);
            return ret;
        }


        /// <summary>
        /// Receives target replies. An update named "curSym" stores its raw bytes on curSym and
        /// releases semRead. An update named "wait_wait" decodes its bytes for OnRead. Updates with
        /// any other name are ignored.
        /// </summary>
        public override void Update(ControlUpdate update)
        {
            try
            {
                // curSym is the entry last passed to SendSymbolsToTarget; if it is null, the catch
                // below handles the exception.
                if (update.Symbol.Name == "curSym")
                {
                    curSym.DataRead = update.Value;
                    semRead.Release();
                }
                else if (update.Symbol.Name == "wait_wait")
                {
                    object onReadValue = null;
                    // The value is decoded by byte count. 1 gives a byte, 2 a 16-bit integer, 4 a
                    // float or 32-bit integer, and 8 a double or 64-bit integer. Any other length
                    // leaves it null.
                    if (update.Value.Length == 1)
                    {
                        onReadValue = update.Value[0];
                    }
                    else if (update.Value.Length == 2)
                    {
                        // BitConverter reads in the machine's byte order, so on a little-endian PC
                        // the bytes {0x10, 0x00} give 16 for a signed type.
                        if (update.Symbol.DataType.Contains("unsigned"))
                        {
                            onReadValue = BitConverter.ToUInt16(update.Value, 0);
                        }
                        else
                        {
                            onReadValue = BitConverter.ToInt16(update.Value, 0);
                        }
                    }
                    else if (update.Value.Length == 4)
                    {
                        if (update.Symbol.DataType.Contains("float"))
                        {
                            onReadValue = BitConverter.ToSingle(update.Value, 0);
                        }
                        else if (update.Symbol.DataType.Contains("unsigned"))
                        {
                            onReadValue = BitConverter.ToUInt32(update.Value, 0);
                        }
                        else
                        {
                            onReadValue = BitConverter.ToInt32(update.Value, 0);
                        }
                    }
                    else if (update.Value.Length == 8)
                    {
                        if (update.Symbol.DataType.Contains("double"))
                        {
                            onReadValue = BitConverter.ToDouble(update.Value, 0);
                        }
                        else if (update.Symbol.DataType.Contains("unsigned"))
                        {
                            onReadValue = BitConverter.ToUInt64(update.Value, 0);
                        }
                        else
                        {
                            onReadValue = BitConverter.ToInt64(update.Value, 0);
                        }
                    }
                    // The raw bytes go on the entry created by the waiting OnRead, and the decoded
                    // value goes into the field that OnRead returns.
                    symbolToSendToTarget.DataRead = update.Value;
                    this.onReadValue = onReadValue;
                    semOnRead.Release();
                }
            }
            catch
            {
                // If decoding fails on a "wait_wait" update, OnRead must still be woken, so the
                // value is cleared and semOnRead released. The inner try absorbs the exception
                // Release throws when the count is already at its maximum of one.
                if (Debugger.IsAttached)
                {
                    Debugger.Break();
                }
                if (update != null && update.Symbol != null && update.Symbol.Name == "wait_wait")
                {
                    this.onReadValue = null;
                    try { semOnRead.Release(); } catch { }
                }
            }
        }

        /// <summary>
        /// Loads a new script path and runs a dry run to rebuild the preview. If the control was
        /// already started, Start is called again so the enabled state follows the new path.
        /// </summary>
        public void InitializeSymbols(string filePath)
        {
            Prop_SymbolsInFiles.Clear();
            Prop_ConfigurationFIles = filePath;
            InitializeSymbols();

            if (IsRunning)
            {
                Start(setType);
            }
        }

        /// <summary>
        /// Last value read from the target, written by Update and returned by OnRead; null in dry
        /// runs and when a symbol is not found.
        /// </summary>
        private object onReadValue;

        MethodInfo mainMethod;

        /// <summary>
        /// Compiles the script file and, on success, connects this class's callbacks to the
        /// generated assembly and stores its entry method. Returns the compiler error, which is
        /// null when none was reported; on failure mainMethod is left for the caller to clear.
        /// </summary>
        CompilerError ResetMethodInfo()
        {
            CompilerError compilerError;
            var ass = GenerateAssembly.Generate(prop_ConfigurationFiles, out compilerError);
            if (compilerError == null && ass != null)
            {
                // The last argument handles errors raised inside the script at run time; e is the
                // message and groups is the group path.
                mainMethod = GenerateAssembly.SubscribeEventsToAssembly(ass, OnWrite, OnRead, OnSleep, OnPause, OnAbort, (e, groups) =>
                {
                    // "Abort" and "Infinite Loop" are the messages this class's own callbacks
                    // throw, so they end the script without a dialog. Any other error is shown
                    // with the last group name as its path and the line as "Unknown".
                    if (e != "Abort" && e != "Infinite Loop")
                    {
                        var tempSemaphore = new Semaphore(0, 1);
                        Dispatcher.Invoke(new Action(() =>
                        {
                            new CompilationError {
                                Owner = MainWindow,
                                txtPath =
                            {
                                Content = groups.LastOrDefault()
                            },
                                txtLine =
                            {
                                Content = "Unknown"
                            },
                                txtDescription =
                            {
                                Text = e
                            }
                            }.ShowDialog();
                            tempSemaphore.Release();
                        }));
                        // Blocks the script thread until the user closes the error dialog.
                        tempSemaphore.WaitOne();
                    }
                });
            }
            return compilerError;
        }

        private SymbolToSendToTarget curChild;

        /// <summary>
        /// Compiles the script and, if that succeeds, runs it as a dry run. Because
        /// isProgramExecuting is false, callbacks only record entries and never touch the target.
        /// The result is a preview tree in Prop_SymbolsInFiles. On a compile error it shows the
        /// error and leaves no runnable method.
        /// </summary>
        void InitializeSymbols()
        {
            var compilerResult = ResetMethodInfo();
            if (compilerResult == null)
            {
                // The old tree and the view's binding are cleared, so SetCurChild rebinds the view
                // to the new first group on the first callback.
                root.Children.Clear();
                Dispatcher.Invoke(new Action(() =>
                {
                    ((TargetConfigView)ControlView).TreeListView1.ItemsSource = null;
                }));
                Prop_SymbolsInFiles.Clear();
                try
                {
                    abortProgram = false;
                    // Each dry run gets a fresh budget of 1000 callbacks before "Infinite Loop" is
                    // thrown.
                    preRunCounter = 0;
                    // Exceptions from the script, including "Abort" and "Infinite Loop", end the
                    // dry run silently and keep whatever tree was built up to that point.
                    mainMethod.Invoke(null, null);

                }
                catch (Exception)
                {
                }

                // A script that made no callbacks leaves root empty, and the preview stays empty.
                if (root.Children.FirstOrDefault() == null || root.Children.First().Children == null)
                {
                    return;
                }

                foreach (var subItem in root.Children.First().Children)
                {
                    Prop_SymbolsInFiles.Add(subItem);
                }
                // root is emptied once its content has been moved, so the next run starts from an
                // empty tree.
                root.Children.Clear();
            }
            else
            {
                // A null mainMethod makes ExecuteProgram skip running the script.
                mainMethod = null;

                // The shown line is one less than the reported one, but never below 1: a reported
                // 5 shows 4, while 1 or 0 show 1.
                var line = compilerResult.Line > 1 ? compilerResult.Line - 1 : 1;

                new CompilationError
                {
                    Owner = MainWindow,
                    txtDescription =
                    {
                        Text = compilerResult.ErrorText
                    },
                    txtLine =
                    {
                        Content = line
                    },
                    txtPath =
                    {
                        Content = compilerResult.FileName
                    }
                }.ShowDialog();
            }
        }

        /// <summary>
        /// Script callback for a write. It records an entry under the current group path. In a real
        /// run it also resolves the path to a target symbol and writes the value, blocking until
        /// the UI has added the entry.
        /// </summary>
        public void OnWrite(string symFullPath, object valueToWrite, IEnumerable<string> groupNames, string comment)
        {
            // In a dry run every callback counts toward the limit, so a script that loops forever
            // is stopped after 1000 callbacks.
            if (!isProgramExecuting)
            {
                preRunCounter++;
                if (preRunCounter > 1000)
                {
                    throw new Exception("Infinite Loop");
                }
            }

            // OnAbort always throws, so the return below is not reached; the "Abort" exception
            // unwinds the script.
            if (isProgramExecuting && abortProgram)
            {
                OnAbort("Execution Aborted", groupNames);
                return;
            }

            SetCurChild(groupNames);
            // The value is turned into display text: null becomes "?", a char 'a' becomes "'a'", a
            // string x becomes "\"x\"", and anything else uses invariant formatting, so 1.5 gives
            // "1.5" in any locale.
            if (valueToWrite == null)
            {
                valueToWrite = "?";
            }
            else if (valueToWrite is char)
            {
                valueToWrite = "'" + valueToWrite + "'";
            }
            else if (valueToWrite is string)
            {
                valueToWrite = "\"" + valueToWrite + "\"";
            }
            else
                valueToWrite = Convert.ToString(valueToWrite, System.Globalization.CultureInfo.InvariantCulture);

            symbolToSendToTarget = new SymbolToSendToTarget() { Status = ParsedSymbolStatus.WaitingForSymbol, DataToWriteType = CfgDataType.Undefined, Group = curChild.Group, IsRead = false };

            // Every '$' in the path is removed and surrounding spaces trimmed, so " $a.b " becomes
            // "a.b".
            symbolToSendToTarget.ParsedSymbol = new TargetConfigLine() { SymFullPath = symFullPath.ToString().Trim().Replace("$", ""), ValueToWrite = valueToWrite.ToString(), Comment = comment };

            // The data type is first inferred from the value text; it is inferred from the
            // target's type below only if this leaves it Undefined.
            symbolToSendToTarget.DataToWriteType = ExtractInfoFromSymbol.GetValueToWriteDataType(symbolToSendToTarget.ParsedSymbol.ValueToWrite);


            if (isProgramExecuting)
            {
                // ExtractInfo takes the entry by ref, so symbolToSendToTarget may refer to a
                // different object afterwards.
                ExtractInfoFromSymbol.ExtractInfo(diagramNode, ref symbolToSendToTarget);
                SendSymbolsToTarget(symbolToSendToTarget);

                // When no target symbol was found, a blank ProbeSymbol with a null DataType stands
                // in, which matches no pattern below and keeps the type Undefined.
                var data = symbolToSendToTarget.TargetSymbol ?? new ProbeSymbol(SymbolsDefinitions.SymbolType.Value);

                if (symbolToSendToTarget.DataToWriteType == CfgDataType.Undefined)
                {
                    var dataType = (data.DataType ?? "").ToLower();

                    // Order matters: any type name containing int, byte, short or double maps to
                    // Integer first, so "unsigned int" is Integer while "unsigned char" falls
                    // through to Char.
                    if (Regex.Match(dataType, "int|byte|short|double").Success)
                    {
                        symbolToSendToTarget.DataToWriteType = CfgDataType.Integer;
                    }
                    else if (Regex.Match(dataType, "bool").Success)
                    {
                        symbolToSendToTarget.DataToWriteType = CfgDataType.Boolean;
                    }
                    else if (Regex.Match(dataType, "char").Success)
                    {
                        symbolToSendToTarget.DataToWriteType = CfgDataType.Char;
                    }
                    else if (Regex.Match(dataType, "float").Success)
                    {
                        symbolToSendToTarget.DataToWriteType = CfgDataType.Float;
                    }
                    else if (Regex.Match(dataType, "string").Success)
                    {
                        symbolToSendToTarget.DataToWriteType = CfgDataType.String;
                    }
                }
            }
            var s = new Semaphore(0, 1);
            // The entry is added on the UI thread because the collection is bound to the tree
            // view. The call waits until it has been added, so later callbacks see it in place.
            Dispatcher.Invoke(new Action(() =>
            {
                curChild.Children.Add(symbolToSendToTarget);
                if (isProgramExecuting)
                {
                    ((TargetConfigView)ControlView).TreeListView1.ScrollIntoView(symbolToSendToTarget);
                }
                s.Release();
            }));
            s.WaitOne();

        }

        /// <summary>
        /// Points curChild at the node for the given group path, creating missing group nodes on
        /// the UI thread. The names come innermost first and are reversed: {"Inner", "Outer"} walks
        /// root → Outer → Inner.
        /// </summary>
        private void SetCurChild(IEnumerable<string> groupNames)
        {
            var hierarchy = groupNames.Reverse().ToArray();
            curChild = root;

            var s = new Semaphore(0, 1);

            Dispatcher.Invoke(new Action(() =>
            {
                for (int i = 0; i < hierarchy.Length; i++)
                {
                    // A group is reused only when its node is a group and its name matches, so
                    // repeated calls with the same path add to the same node.
                    var temp = curChild.Children.Where(x => x.IsNode && x.Group == hierarchy[i]).FirstOrDefault();
                    if (temp == null)
                    {
                        temp = new SymbolToSendToTarget() { Group = hierarchy[i], Children = new ObservableCollection<SymbolToSendToTarget>() };
                        curChild.Children.Add(temp);
                    }
                    curChild = temp;
                }
                // On the first callback after the binding was cleared, the view is bound to the
                // children of the first top group. The outermost group itself is never shown.
                if (((TargetConfigView)ControlView).TreeListView1.ItemsSource == null)
                {
                    ((TargetConfigView)ControlView).TreeListView1.ItemsSource = root.Children.First().Children;
                }
                s.Release();
            }));

            s.WaitOne();
        }

        /// <summary>
        /// Script callback for a read, returning the value to the script. In a real run it issues a
        /// counted read and blocks on semOnRead until Update supplies the decoded value. Unresolved
        /// symbols are marked Symbol_NF and return null, and dry runs also return null.
        /// </summary>
        public object OnRead(string symFullPath, IEnumerable<string> groupNames)
        {
            if (!isProgramExecuting)
            {
                preRunCounter++;
                if (preRunCounter > 1000)
                {
                    throw new Exception("Infinite Loop");
                }
            }

            if (isProgramExecuting && abortProgram)
            {
                OnAbort("Execution Aborted", groupNames);
                return null;
            }

            SetCurChild(groupNames);

            symbolToSendToTarget = new SymbolToSendToTarget() { Status = ParsedSymbolStatus.WaitingForSymbol, DataToWriteType = CfgDataType.Undefined, Group = curChild.Group, IsRead = true };

            // Unlike OnWrite, only leading and trailing '$' characters are trimmed, and spaces are
            // kept.
            symbolToSendToTarget.ParsedSymbol = new TargetConfigLine() { SymFullPath = symFullPath.ToString().Trim('$'), ValueToWrite = string.Empty, Comment = string.Empty };

            if (isProgramExecuting)
            {
                ExtractInfoFromSymbol.ExtractInfo(diagramNode, ref symbolToSendToTarget);
                if (symbolToSendToTarget != null && symbolToSendToTarget.TargetSymbol != null)
                {
                    var sym = symbolToSendToTarget.TargetSymbol;
                    PerformReadWithCounter(sym);

                    // Blocks the script thread until Update releases semOnRead for a "wait_wait"
                    // reply.
                    semOnRead.WaitOne();
                    symbolToSendToTarget.Status = ParsedSymbolStatus.Write;

                    if (symbolToSendToTarget.DataToWriteType == CfgDataType.Undefined)
                    {
                        var dataType = (sym.DataType ?? "").ToLower();

                        // Same order as in OnWrite: int, byte, short or double maps to Integer
                        // before bool, char, float and string are tried.
                        if (Regex.Match(dataType, "int|byte|short|double").Success)
                        {
                            symbolToSendToTarget.DataToWriteType = CfgDataType.Integer;
                        }
                        else if (Regex.Match(dataType, "bool").Success)
                        {
                            symbolToSendToTarget.DataToWriteType = CfgDataType.Boolean;
                        }
                        else if (Regex.Match(dataType, "char").Success)
                        {
                            symbolToSendToTarget.DataToWriteType = CfgDataType.Char;
                        }
                        else if (Regex.Match(dataType, "float").Success)
                        {
                            symbolToSendToTarget.DataToWriteType = CfgDataType.Float;
                        }
                        else if (Regex.Match(dataType, "string").Success)
                        {
                            symbolToSendToTarget.DataToWriteType = CfgDataType.String;
                        }
                    }

                }
                else
                {
                    // A stale value from an earlier read must not be handed back for a symbol that
                    // was not found.
                    onReadValue = null;
                    symbolToSendToTarget.Status = ParsedSymbolStatus.Symbol_NF;
                }
            }
            else
            {
                onReadValue = null;
            }
            var s = new Semaphore(0, 1);
            Dispatcher.Invoke(new Action(() =>
            {
                curChild.Children.Add(symbolToSendToTarget);
                if (isProgramExecuting)
                {
                    ((TargetConfigView)ControlView).TreeListView1.ScrollIntoView(symbolToSendToTarget);
                }
                s.Release();
            }));
            s.WaitOne();
            // Returns the field that Update set, not a local, so the value belongs to the reply
            // that released semOnRead.
            return onReadValue;
        }

        /// <summary>
        /// Records an "Abort" entry under the current group and then throws "Abort" to unwind the
        /// script. The error callback skips its dialog for that message. The entry is marked
        /// written only in a real run.
        /// </summary>
        void OnAbort(string msg, IEnumerable<string> groupNames)
        {
            SetCurChild(groupNames);

            var temp = new SymbolToSendToTarget() { ParsedSymbol = new TargetConfigLine() { SymFullPath = "Abort", Comment = msg }, Group = curChild.Group, Status = ParsedSymbolStatus.WaitingForSymbol };
            if (isProgramExecuting)
            {
                temp.Status = ParsedSymbolStatus.Write;
            }
            Dispatcher.Invoke(new Action(() =>
            {
                curChild.Children.Add(temp);
                if (isProgramExecuting)
                {
                    ((TargetConfigView)ControlView).TreeListView1.ScrollIntoView(temp);
                }
            }));
            Thread.Sleep(1);
            throw new Exception("Abort");
        }

        /// <summary>
        /// Script callback for a delay. A dry run only records the entry. A real run counts down in
        /// 10 ms steps, showing the remaining time: 25 ms shows 25, 15 and 5, sleeping about 30 ms
        /// in all, then shows 0.
        /// </summary>
        void OnSleep(string msg, int milliseconds, IEnumerable<string> groupNames)
        {
            if (!isProgramExecuting)
            {
                preRunCounter++;
                if (preRunCounter > 1000)
                {
                    throw new Exception("Infinite Loop");
                }
            }

            if (isProgramExecuting && abortProgram)
            {
                OnAbort("Execution Aborted", groupNames);
                return;
            }

            SetCurChild(groupNames);
            var temp = new SymbolToSendToTarget() { ParsedSymbol = new TargetConfigLine() { SymFullPath = "Sleep", Comment = msg.ToString(), ValueToWrite = milliseconds.ToString() }, Group = curChild.Group, Status = ParsedSymbolStatus.WaitingForSymbol };
            Dispatcher.Invoke(new Action(() =>
            {
                curChild.Children.Add(temp);
                if (isProgramExecuting)
                {
                    ((TargetConfigView)ControlView).TreeListView1.ScrollIntoView(temp);
                }
            }));
            if (isProgramExecuting)
            {
                // IsRunning is checked before abortProgram, so after Stop the loop breaks and
                // marks the entry done. The abort then happens at the script's next callback.
                for (int i = milliseconds; i >= 0; i -= 10)
                {
                    temp.ParsedSymbol.ValueToWrite = i.ToString();
                    Thread.Sleep(10);
                    if (!IsRunning)
                    {
                        break;
                    }
                    if (isProgramExecuting && abortProgram)
                    {
                        OnAbort("Execution Aborted", groupNames);
                        return;
                    }
                }
                temp.ParsedSymbol.ValueToWrite = "0";
                temp.Status = ParsedSymbolStatus.Write;
            }
        }

        /// <summary>
        /// True only while ExecuteProgram's task runs the script; it switches every callback from
        /// preview-only to real target access.
        /// </summary>
        public bool isProgramExecuting = false;
        public bool isInPause = false;


        /// <summary>
        /// Script callback for a pause. In a dry run it records nothing. In a real run it adds a
        /// Pause entry and blocks the script thread on the system-wide semaphore "SemPause" until
        /// something releases it; Stop does this.
        /// </summary>
        void OnPause(string msg, IEnumerable<string> groupNames)
        {
            if (!isProgramExecuting)
            {
                preRunCounter++;
                if (preRunCounter > 1000)
                {
                    throw new Exception("Infinite Loop");
                }
            }

            if (isProgramExecuting && abortProgram)
            {
                OnAbort("Execution Aborted", groupNames);
                return;
            }

            SetCurChild(groupNames);
            if (isProgramExecuting)
            {
                var temp = new SymbolToSendToTarget() { ParsedSymbol = new TargetConfigLine() { SymFullPath = "Pause", Comment = msg }, Group = curChild.Group, isPause = true, Status = ParsedSymbolStatus.WaitingForSymbol };
                Dispatcher.Invoke(new Action(() =>
                {
                    curChild.Children.Add(temp);
                    if (isProgramExecuting)
                    {
                        ((TargetConfigView)ControlView).TreeListView1.ScrollIntoView(temp);
                    }
                }));
                isInPause = true;
                // If a semaphore named "SemPause" already exists, it is opened and its current
                // count is used instead of zero.
                new Semaphore(0, 1, "SemPause").WaitOne();
                isInPause = false;
            }
        }


        /// <summary>
        /// Set by Stop during a real run; the next write, read, sleep or pause callback then calls
        /// OnAbort.
        /// </summary>
        public bool abortProgram;

        /// <summary>
        /// Asks the user to confirm, then runs the compiled script for real on a background task.
        /// The callbacks then write to and read from the target while the tree fills in.
        /// </summary>
        internal void ExecuteProgram()
        {
            Window confirmWindow = new ConfirmExecution();
            confirmWindow.Owner = MainWindow;
            confirmWindow.ShowDialog();
            var result = confirmWindow.DialogResult;
            // A closed or cancelled dialog gives false or null, and nothing runs.
            if (result != true)
            {
                return;
            }
            Prop_SymbolsInFiles.Clear();
            root.Children.Clear();
            isProgramExecuting = true;
            // The stop button is shown by giving it a height, and hidden again by setting the
            // height back to zero when the run ends.
            Dispatcher.Invoke(new Action(() =>
            {
                ((TargetConfigView)ControlView).TreeListView1.ItemsSource = null;
                ((TargetConfigView)ControlView).btnStopExecution.Height = 27;
                ((TargetConfigView)ControlView).btnStopExecution.Focus();
            }));

            // The script blocks in semaphores and sleeps, so it runs off the UI thread, while each
            // callback marshals its own UI work back.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    abortProgram = false;
                    if (mainMethod != null)
                    {
                        mainMethod.Invoke(null, null);
                    }
                }
                finally
                {
                    // The finally block ensures the run is marked finished and the stop button
                    // hidden even when the script throws, as it does on abort.
                    Dispatcher.Invoke(new Action(() =>
                    {
                        isProgramExecuting = false;
                        ((TargetConfigView)ControlView).btnStopExecution.Height = 0;
                    }));
                }
                // Reached only when the script returns without throwing. The collected entries are
                // then copied into Prop_SymbolsInFiles, while root keeps them for the view
                // binding.
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (root.Children.FirstOrDefault() == null || root.Children.First().Children == null)
                    {
                        return;
                    }

                    foreach (var subItem in root.Children.First().Children)
                    {
                        Prop_SymbolsInFiles.Add(subItem);
                    }
                }));
            });
        }
    }
}
