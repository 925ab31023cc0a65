/*
 * A WPF panel that edits one command trigger through working copies and writes them back to the
 * trigger only when SaveProperties runs. The constructor copies the name, the armed flag, the
 * event conditions and the tasks from the ICommandTriggerProperties into bindable collections, and
 * makes the control its own DataContext. Each task row has editor elements named C1R{n} and
 * C2R{n}, where n is chosen by task type. Item_Loaded registers every loaded element in the row's
 * ViewObjects, so that ComboBox_SelectionChanged can later show the pair for the selected type and
 * hide the others. The target-control combo boxes are filled from the static
 * CommandTriggerControls registry, and the sound combo box is filled from TaskRow.AllTraks.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.CommandTrigger.Models;
using System.Media;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.CommandTrigger.StaticControler;
using Caltalix.Ucprobe.Infrastructure.ErrorHandling;
using System.IO;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Threading.Tasks;
using System.Text.RegularExpressions;
using System.Windows.Media.Effects;

namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.CommandTrigger
{
    /// <summary>
    /// Interaction logic for CommadTriggerProperties.xaml
    /// </summary>
    public partial class CommandTriggerProperties : System.Windows.Controls.UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Header texts taken from the task row in use; they are refreshed on a task type change
        /// and whenever a task row's list item gets focus.
        /// </summary>
        private string col1;
        private string col2;

        /// <summary>
        /// These are working copies; changes made here reach the edited trigger only through
        /// SaveProperties.
        /// </summary>
        public ObservableCollection<EventRow> EventCriteria { get; set; }
        public ObservableCollection<TaskRow> TasksToBeExecutedCollection { get; set; }

        public string Col1
        {
            get { return col1; }
            set { col1 = value; OnPropertyChanged("Col1"); }
        }

        public string Col2
        {
            get { return col2; }
            set { col2 = value; OnPropertyChanged("Col2"); }
        }

        #region INotifyPropertyChanged Pattern

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        /// <summary>
        /// The collections are created before DataContext is assigned because these properties
        /// raise no change notification, so bindings must find them already in place.
        /// </summary>
        public CommandTriggerProperties(ICommandTriggerProperties properties)
        {
            EventCriteria = new ObservableCollection<EventRow>();
            TasksToBeExecutedCollection = new ObservableCollection<TaskRow>();

            InitializeComponent();

            this.DataContext = this;

            commandTriggerProperties = properties;

            ControlInstanceName = commandTriggerProperties.ControlInstanceName;

            IsArmed = commandTriggerProperties.IsArmed;

            foreach (var item in commandTriggerProperties.EventConditions)
            {
                EventCriteria.Add(new EventRow()
                {
                    IsAnd = item.IsAnd,
                    Operand = item.Operand,
                    Operator = item.Operator,
                    Val = item.Val,
                    CurOrLastValue = item.CurOrLastValue,
                    CurOrLastValue2 = item.CurOrLastValue2
                });
            }

            foreach (var item in commandTriggerProperties.TasksToExecute)
            {
                // TypeOfTaskIndex is derived here as the enum's integer value, so a combo box
                // bound to the index starts on the stored type.
                TasksToBeExecutedCollection.Add(new TaskRow()
                {
                    TypeOfTask = item.TypeOfTask,
                     TypeOfTaskIndex = (int)item.TypeOfTask,
                    Arguments = item.Arguments,
                    ArmDisarm = item.ArmDisarm,
                    Control = item.Control,
                    DelayTime = item.DelayTime,
                    Location = item.Location,
                    Volume = item.Volume,
                    MemoryAddress = item.MemoryAddress,
                    ValueToWrite = item.ValueToWrite,
                    TrackIndex = item.TrackIndex
                });                
            }

            // Guarantees at least one task row, so the index 0 access below cannot fail on a
            // trigger that has no tasks.
            if (commandTriggerProperties.TasksToExecute.Count == 0)
            {
                TasksToBeExecutedCollection.Add(new TaskRow());
            }

            //Set the first rows is and column to be invisible
            if (EventCriteria.Count > 0)
            {
                // Only applied at construction; the first-row rule is not re-applied when rows are
                // added or removed later.
                EventCriteria[0].IsAndColumnVisibility = Visibility.Hidden;
            }
            // The first task row loses its delete button, so the list can never be emptied from
            // the UI.
            TasksToBeExecutedCollection[0].IsDeleteButtonVisisble = Visibility.Hidden;
        }

        #region EVENT HANDLERS

        /// <summary>
        /// The new row's combine column is visible, because the EventRow constructor defaults it to
        /// Visible.
        /// </summary>
        private void AddEventButtonClicked(object sender, RoutedEventArgs e)
        {
            EventRow eventRow = new EventRow() { Val = 0};

            EventCriteria.Add(eventRow);
        }

        /// <summary>
        /// Each delete button carries its row in Tag; a Tag that is not an EventRow ends the
        /// handler without change.
        /// </summary>
        private void DeleteEventRowClick(object sender, RoutedEventArgs e)
        {
            var eventRow = (sender as System.Windows.Controls.Button).Tag as EventRow;

            if (eventRow == null)
            {
                return;
            }

            EventCriteria.Remove(eventRow);
        }

        /// <summary>
        /// Depends on the elements that Item_Loaded registered in the row's ViewObjects. For task
        /// type n it shows exactly the two elements keyed C1R{n} and C2R{n} and hides every other
        /// registered element; for example, PlayAudio shows C1R2 and C2R2. A type outside the five
        /// cases leaves all visibility untouched.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var taskRow = (sender as System.Windows.Controls.ComboBox).Tag as TaskRow;

            Col1 = taskRow.Column1;
            Col2 = taskRow.Column2;

            var controlsToShow = taskRow.ViewObjects.Where(x => x.Value is FrameworkElement);

            switch (taskRow.TypeOfTask)
            {
                case TaskType.StartExe:

                    foreach (var item in controlsToShow )
                    {
                        if (item.Key == "C1R1" || item.Key == "C2R1")
                        {
                            (item.Value as FrameworkElement).Visibility = Visibility.Visible;
                        }
                        else
                        {
                            (item.Value as FrameworkElement).Visibility = Visibility.Hidden;
                        }
                    }

                    break;

                case TaskType.PlayAudio:
                     
                    foreach (var item in controlsToShow)
                    {
                        if (item.Key == "C1R2" || item.Key == "C2R2")
                        {
                            (item.Value as FrameworkElement).Visibility = Visibility.Visible;
                        }
                        else
                        {
                            (item.Value as FrameworkElement).Visibility = Visibility.Hidden;
                        }
                    }

                    break;
                case TaskType.ArmOrDisarmControl:

                    foreach (var item in controlsToShow)
                    {
                        if (item.Key == "C1R3" || item.Key == "C2R3")
                        {
                            (item.Value as FrameworkElement).Visibility = Visibility.Visible;
                        }
                        else
                        {
                            (item.Value as FrameworkElement).Visibility = Visibility.Hidden;
                        }
                    }

                    break;
                case TaskType.TriggerControl:
                     
                    foreach (var item in controlsToShow)
                    {
                        if (item.Key == "C1R4" || item.Key == "C2R4")
                        {
                            (item.Value as FrameworkElement).Visibility = Visibility.Visible;
                        }
                        else
                        {
                            (item.Value as FrameworkElement).Visibility = Visibility.Hidden;
                        }
                    }
                    break;

                case TaskType.WriteValue:
 
                    foreach (var item in controlsToShow)
                    {
                        if (item.Key == "C1R5" || item.Key == "C2R5")
                        {
                            (item.Value as FrameworkElement).Visibility = Visibility.Visible;
                        }
                        else
                        {
                            (item.Value as FrameworkElement).Visibility = Visibility.Hidden;
                        }
                    }
                    break;
            }

        }

        /// <summary>
        /// Runs for each editor element of a task row as it loads. It sets the element's initial
        /// visibility from the row's type, records the element under its name for
        /// ComboBox_SelectionChanged, and fills the target-control and sound combo boxes.
        /// </summary>
        private void Item_Loaded(object sender, RoutedEventArgs e)
        {
            var ii = sender as FrameworkElement;

            if (ii == null)
            {
                return;
            }

            var taskRow = (TaskRow)(ii.Tag);
            var ename = ii.Name;

            // Stays 0 for any unlisted type, so the pattern becomes C1R0|C2R0 and any element not
            // named that way is hidden.
            int groupToBeMadeVisible = 0;

            switch (taskRow.TypeOfTask)
            {
                case TaskType.StartExe:
                    groupToBeMadeVisible = 1;
                    break;

                case TaskType.PlayAudio:
                    groupToBeMadeVisible = 2;
                    break;

                case TaskType.ArmOrDisarmControl:
                    groupToBeMadeVisible = 3;
                    break;

                case TaskType.TriggerControl:
                    groupToBeMadeVisible = 4;
                    break;

                case TaskType.WriteValue:
                    groupToBeMadeVisible = 5;
                    break;
            }

  
            // The pattern is case-insensitive and unanchored, unlike the exact key tests in
            // ComboBox_SelectionChanged. For example, WriteValue gives "(?i)C1R5|C2R5", which
            // makes an element named c2r5 visible. A null name is tested as an empty string, which
            // never matches.
            if (Regex.Match(ii.Name ?? String.Empty, String.Format("(?i)C1R{0}|C2R{0}", groupToBeMadeVisible)).Success)
            {
                ii.Visibility = Visibility.Visible;
            }
            else
            {
                ii.Visibility = Visibility.Hidden;
            }
            
            // The indexer adds or replaces the entry for this name. Any exception is ignored,
            // which leaves the element unregistered, so later type changes will not toggle it.
            try
            {
                taskRow.ViewObjects[ename] = sender;
            }
            catch { }

            // Both target-control combo boxes list every registered trigger. Because the array is
            // reversed, index 0 is the trigger registered last. The trigger this panel edits is
            // found by reference and shown as "This".
            if (ii.Name == "C1R3" || ii.Name == "C1R4")
            {
                ComboBox tester = sender as ComboBox;

                foreach (var item in CommandTriggerControls.GetControls().Reverse())
                {
                    if (commandTriggerProperties == item)
                    {
                        tester.Items.Add(new ComboBoxItem()
                        {
                            Tag = item,
                            Content="This"
                        });
                    }
                    else
                    {
                        tester.Items.Add(new ComboBoxItem()
                        {
                            Tag = item,
                            Content = item.ControlInstanceName
                        });
                    }
                }

                // The row's stored target is matched by reference against each item's Tag. If
                // nothing matches, for example because Control is null, the first listed trigger
                // is selected.
                for (int i = 0; i < tester.Items.Count; i++)
                {
                    if (taskRow.Control == (tester.Items[i] as ComboBoxItem).Tag)
                    {
                        tester.SelectedIndex = i;
                        break;
                    }
                }

                if (tester.SelectedIndex < 0)
                {
                    tester.SelectedIndex = 0;
                }


                 
            }

            // One item is listed per AllTraks property, showing the property name with the
            // "Audio_CommandTrigger_" prefix removed and keeping the PropertyInfo in Tag for
            // playback.
            if (ii.Name == "C1R2")
            {
                ComboBox tester = sender as ComboBox;

                #region Add Sounds

                var values = TaskRow.AllTraks;

                for (int i = 0; i < values.Length; i++)
                {
                    tester.Items.Add(new ComboBoxItem()
                    {
                        Content = values[i].Name.Replace("Audio_CommandTrigger_", ""),
                        Tag = values[i]
                    });
                } 

                // Each new selection plays the chosen track as a preview. The static property is
                // read with a null target and the result is treated as an UnmanagedMemoryStream,
                // which the using block disposes after Play returns. Playback exceptions are
                // ignored.
                tester.SelectionChanged += new SelectionChangedEventHandler((cmboBox, eee) =>
                {
                    var i = (cmboBox as ComboBox).SelectedItem as ComboBoxItem;
                    var prop = (i).Tag as PropertyInfo;

                    using (var stream = prop.GetValue(null, null) as global::System.IO.UnmanagedMemoryStream)
                    {
                        try
                        {
                            System.Media.SoundPlayer player = new System.Media.SoundPlayer(stream);
                            player.Play();
                        }
                        catch { }
                    }

                });

                #endregion
            }
        }

        /// <summary>
        /// Stores the chosen trigger as the row's target. It returns without change when the
        /// sender's Tag is not a TaskRow, or when the selection is null or is not a ComboBoxItem.
        /// </summary>
        private void C1R3_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var taskRow = (sender as FrameworkElement).Tag as TaskRow;

            if (taskRow == null)
            {
                return;
            }

            if ((sender as ComboBox).SelectedItem == null)
            {
                return;
            }

            var si = (sender as ComboBox).SelectedItem as ComboBoxItem;

            if (si == null)
            {
                return;
            }

            taskRow.Control = si.Tag as ICommandTriggerProperties;

        }

        /// <summary>
        /// Same rule as C1R3_SelectionChanged, applied to the TriggerControl editor.
        /// </summary>
        private void C1R4_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var taskRow = (sender as FrameworkElement).Tag as TaskRow;

            if(taskRow==null)
            {
                return;
            }

            if((sender as ComboBox).SelectedItem == null)
            {
                return;
            }

            var si = (sender as ComboBox).SelectedItem as ComboBoxItem;

            if (si == null)
            {
                return;
            }

            taskRow.Control = si.Tag as ICommandTriggerProperties;            
        }

        private void AddTaskClick(object sender, RoutedEventArgs e)
        {
            
            TasksToBeExecutedCollection.Add(new TaskRow());

        }

        /// <summary>
        /// Removes the row carried in the button's Tag; any exception is ignored, leaving the list
        /// as it was.
        /// </summary>
        private void DeleteTaskRowClick(object sender, RoutedEventArgs e)
        {
            try
            {
                var taskRow = (sender as FrameworkElement).Tag as TaskRow;

                TasksToBeExecutedCollection.Remove(taskRow);
            }
            catch { }
        }


        /// <summary>
        /// Keeps the ListView selection on the row being edited and shows that row's header texts;
        /// a sender that is not a ListViewItem is ignored.
        /// </summary>
        private void Item_GotFocus(object sender, RoutedEventArgs e)
        {
            var listViewItem = sender as ListViewItem;

            if (listViewItem == null)
            {
                return;
            }

            LvTasks.SelectedItem = listViewItem.DataContext;

            var item = listViewItem.DataContext as TaskRow;

            Col1 = item.Column1;
            Col2 = item.Column2;
        }
        #endregion

        /// <summary>
        /// The trigger being edited. Item_Loaded compares it by reference to label it "This", and
        /// SaveProperties writes into it.
        /// </summary>
        private ICommandTriggerProperties commandTriggerProperties;
        private string controlInstanceName;

        #region COMMON PROPERTIES
        public string ControlInstanceName
        {
            get { return controlInstanceName; }
            set { controlInstanceName = value;  OnPropertyChanged("ControlInstanceName"); }
        }

        private bool isArmed;
        public bool IsArmed
        {
            get { return isArmed ; }
            set { isArmed = value;  OnPropertyChanged("IsArmed"); }
        }
        #endregion

        /// <summary>
        /// The target's lists are cleared and refilled with new row objects, so later edits in the
        /// panel stay separate from the target until the next save. The Control reference itself is
        /// shared rather than copied. TypeOfTaskIndex is written back as edited and is not
        /// recomputed from TypeOfTask.
        /// </summary>
        public void SaveProperties()
        {
            commandTriggerProperties.ControlInstanceName = ControlInstanceName;

            commandTriggerProperties.IsArmed = IsArmed;

            commandTriggerProperties.EventConditions.Clear();

            foreach (var item in EventCriteria)
            {
                commandTriggerProperties.EventConditions.Add(new EventRow()
                {
                    IsAnd = item.IsAnd,
                    Operand = item.Operand,
                    Operator = item.Operator,
                    Val = item.Val,
                    CurOrLastValue = item.CurOrLastValue,
                    CurOrLastValue2 = item.CurOrLastValue2
                });
            }

            commandTriggerProperties.TasksToExecute.Clear();

            foreach (var item in TasksToBeExecutedCollection)
            {
                commandTriggerProperties.TasksToExecute.Add(new TaskRow()
                {
                    TypeOfTask = item.TypeOfTask ,
                    Arguments = item.Arguments,
                    ArmDisarm = item.ArmDisarm,
                    Control  = item.Control,
                    DelayTime = item.DelayTime,
                    Location =item.Location,
                    Volume=item.Volume,
                    MemoryAddress = item.MemoryAddress,
                    ValueToWrite = item.ValueToWrite,
                    TrackIndex = item.TrackIndex,
                    TypeOfTaskIndex = item.TypeOfTaskIndex
                });
            }

        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            SaveProperties();
        }

        /// <summary>
        /// When the first item is selected, its content is treated as a TextBox. A pool task waits
        /// 250 ms and then uses the Dispatcher to focus it and select its text, because a UI
        /// element may be touched only on the UI thread and the delay lets the focus call run after
        /// the drop-down has opened.
        /// </summary>
        private void ComboBox_DropDownOpened(object sender, EventArgs e)
        {
            var obj = sender as ComboBox;

            if (obj.SelectedIndex == 0)
            {
                var textBox = (obj.Items[0] as ComboBoxItem).Content as TextBox;

                Task.Factory.StartNew(() =>
                {
                    System.Threading.Thread.Sleep(250);

                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        textBox.Focus();
                        textBox.SelectAll();
                    }));
                });
            }
 
        }

    }
}
