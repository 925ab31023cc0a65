/*
 * One row of a trace trigger table. Its ID, name, status, armed flag and maximum file count are
 * each held in a TriggerSymbol that pairs a probe symbol with its last read value. Archives lists
 * recording file paths. Two commands act on a path: one opens the recording in the trace
 * executable, the other shows it in Windows Explorer. RecordingsCtr counts recordings taken, and
 * the remaining count is derived from it.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows.Input;
using Caltalix.Ucprobe.Controls.CustomControls.Writable.uCTrace.Trigger.View;
using Caltalix.Ucprobe.Controls.CustomControls.Writable.uCTrace.Trigger.ViewModel;
using Caltalix.Ucprobe.Common;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Practices.Prism.Commands;

namespace Caltalix.Ucprobe.Controls.CustomControls.Writable.uCTrace.Trigger.Models
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    [DebuggerDisplay("ID={TraceTrigs_Trig_ID.Value}, Name={TraceTrigs_Trig_NamePtr.Value}, Status={TraceTrigs_Trig_Status.Value}, Armed={TraceTrigs_Trig_Armed.Value}, MaxNbrFiles={TraceTrigs_Trig_MaxNbrFiles.Value}")]
    internal class TraceTrigger : INotifyPropertyChanged
    {
        /// <summary>
        /// Every symbol holder and the archive list are created here, so none of them start out
        /// null.
        /// </summary>
        public TraceTrigger()
        {
            TraceTrigs_Trig_ID = new TriggerSymbol<int>();
            TraceTrigs_Trig_NamePtr = new TriggerSymbol<string>();
            TraceTrigs_Trig_Status = new TriggerSymbol<TriggerStatus>();
            TraceTrigs_Trig_Armed = new TriggerSymbol<bool>();
            TraceTrigs_Trig_MaxNbrFiles = new TriggerSymbol<int>();
            Archives = new ObservableCollection<string>();
            OpenRecordingCommand = new DelegateCommand<string>(OpenRecording);
            ShowRecordingInWindowsExplorerCommand = new DelegateCommand<string>(ShowFileInWindowsExplorer);
        }

        public TriggerSymbol<int> TraceTrigs_Trig_ID { get; set; }
        public TriggerSymbol<string> TraceTrigs_Trig_NamePtr { get; set; }
        public TriggerSymbol<TriggerStatus> TraceTrigs_Trig_Status { get; set; }
        public TriggerSymbol<bool> TraceTrigs_Trig_Armed { get; set; }
        public TriggerSymbol<int> TraceTrigs_Trig_MaxNbrFiles { get; set; }
        public ObservableCollection<string> Archives { get; set; }

        public ICommand OpenRecordingCommand { get; set; }
        public ICommand ShowRecordingInWindowsExplorerCommand { get; set; }

        private int recordingsCtr;
        /// <summary>
        /// Setting the counter also notifies RemeiningRecordings, because that value is computed
        /// from it.
        /// </summary>
        public int RecordingsCtr
        {
            get { return recordingsCtr; }
            set
            {
                recordingsCtr = value;
                OnPropertyChanged("RecordingsCtr");
                OnPropertyChanged("RemeiningRecordings");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The maximum minus the counter, floored at 0: a maximum of 10 with 3 recordings gives 7,
        /// and with 12 recordings gives 0. A change to MaxNbrFiles.Valor alone raises no
        /// notification for this property.
        /// </summary>
        public int RemeiningRecordings
        {
            get
            {
                var t = TraceTrigs_Trig_MaxNbrFiles.Valor - RecordingsCtr;
                return t < 0 ? 0 : t;
            }
        }

        /// <summary>
        /// The /select switch opens the containing folder with the file highlighted; a missing file
        /// does nothing.
        /// </summary>
        private void ShowFileInWindowsExplorer(string recording)
        {
            var file = recording;
            if (!File.Exists(file)) return;
            var argument = "/select, " + file;

            Process.Start("explorer.exe", argument);
        }

        /// <summary>
        /// The path is wrapped in quotes so a path with spaces reaches the executable as one
        /// argument. A missing recording shows an alert; a missing executable or a failed start
        /// shows the not-installed message.
        /// </summary>
        private void OpenRecording(string recording)
        {
            if (File.Exists(recording))
            {
                var fileToOpen = '\"' + recording + '\"';

                if (File.Exists(TriggerViewModel.UcTraceExe))
                {
                    try
                    {
                        Process.Start(TriggerViewModel.UcTraceExe, fileToOpen);
                    }
                    catch
                    {
                        SelectFile.ShowUcTraceNotInsalledErrorMessage();
                    }
                }
                else
                {
                    SelectFile.ShowUcTraceNotInsalledErrorMessage();
                    return;
                }
            }
            else
            {
                new AlertWindow() {Topmost = true, Message = "Recording not found!"}.Show();
            }
        }
    }
}
