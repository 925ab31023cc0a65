namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.RadioButtonsControl
{
    #region Using directives...

    using Caltalix.Ucprobe.Infrastructure.ViewModel;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;

    #endregion

    /// <summary>
    /// Interaction logic for RadioButtonsControlProperties.xaml
    /// </summary>
    public partial class RadioButtonsControlProperties : UserControl, IRadioButtonsControlProperties
    {
        #region Constructors...

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="controlProperties"></param>
        public RadioButtonsControlProperties(IRadioButtonsControlProperties controlProperties)
        {
            InitializeComponent();
            this.ControlProperties = controlProperties;
            this.DataContext = this;
        }

        #endregion

        #region Properties..

        /// <summary>
        /// Property used for hold radio buttons list.
        /// </summary>
        public ObservableCollection<RadioOption> RadioButtons { get { return this.ControlProperties.RadioButtons; } set { if (Debugger.IsAttached) Debugger.Break(); throw new NotSupportedException(); } }

        /// <summary>
        /// Property used for hold radio buttons font size.
        /// </summary>
        public double FontSize { get { return this.ControlProperties.FontSize; } set { this.ControlProperties.FontSize = value; } }

        /// <summary>
        /// Property used for hold radio buttons group name.
        /// </summary>
        public string RadioButtonGroup { get { return this.ControlProperties.RadioButtonGroup; } set { if (Debugger.IsAttached) Debugger.Break(); throw new NotSupportedException(); } }

        /// <summary>
        /// Proerty used for hold reference to the radio buttons control properties.
        /// </summary>
        IRadioButtonsControlProperties ControlProperties { get; set; }

        /// <summary>
        /// Property used for hold radio buttons image space.
        /// </summary>
        public int ColumnWidth { get { return this.ControlProperties.ColumnWidth; } set { this.ControlProperties.ColumnWidth = value; } }

        /// <summary>
        /// Proerty used for hold radio buttons control title.
        /// </summary>
        public String Title { get { return this.ControlProperties.Title; } set { this.ControlProperties.Title = value; } }


        #endregion

        #region Event handlers...

        private void ButtonAdd_Click(object sender, RoutedEventArgs e)
        {
            // Caps the list at 50 options; further clicks do nothing.
            if (this.RadioButtons.Count >= 50)
                return;

            // The new value is one more than the last option's value, e.g. a last value of 3 gives
            // "Option 4" with value 4, and an empty list starts at 0. Duplicates can still arise
            // if values were edited by hand.
            double val = 0;
            var radioOption = this.RadioButtons.LastOrDefault();
            if (radioOption != null)
                val = radioOption.Value + 1;

            // Every option gets the control's group name, so their radio buttons are mutually
            // exclusive in the view.
            var newOption = new RadioOption(this.RadioButtonGroup) 
            { 
                Label = "Option " + val, 
                Value = val,
            };

            this.RadioButtons.Add(newOption);
            // Brings the newly added row into view in the list, which can hold up to 50 rows.
            this.listViewMappings.ScrollIntoView(newOption);
        }

        private void ButtonDeleteRadio_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Each delete button's Tag is bound to its own RadioOption; a null sender or Tag
                // ends up in the catch or in a no-op Remove.
                RadioOption radio = (sender as Button).Tag as RadioOption;
                this.RadioButtons.Remove(radio);

            }
            catch
            {
                if (Debugger.IsAttached)
                    Debugger.Break();
            }
        }

        #endregion
    }

    /// <summary>
    /// Property used for holding radio button represent display object.
    /// </summary>
    public class RadioOption : ViewModelBase
    {
        #region Private fields...

        private bool isChecked;
        private string label;
        private double val;

        #endregion

        #region Cnstructors...

        public RadioOption(string groupName)
        {
            this.GroupName = groupName;
        }

        /// <summary>
        /// Rebuilds an option from its saved form. The group name comes from the caller rather than
        /// from the saved GroupName.
        /// </summary>
        public RadioOption(RadioOptionSerializable savedRadio, string groupName)
        {
            this.Value = savedRadio.Value;
            this.Label = savedRadio.Label;
            this.IsChecked = savedRadio.IsChecked;
            this.GroupName = groupName;
        }

        #endregion

        #region Properties...

        /// <summary>
        /// Property used for hold radio option button groupname.
        /// </summary>
        public string GroupName { get; private set; }

        /// <summary>
        /// Property define radio option caption.
        /// </summary>
        public string Label { get { return this.label; } set { this.label = value; this.OnPropertyChanged("Label"); } }

        /// <summary>
        /// Property define radio option value.
        /// </summary>
        public double Value { get { return this.val; } set { this.val = value; this.OnPropertyChanged("Value"); this.OnPropertyChanged("ValueStr"); } }
        /// <summary>
        /// Display text, e.g. a value of 2.5 gives "Value : 2.5".
        /// </summary>
        public string ValueStr { get { return "Value : " + Value; } }

        /// <summary>
        /// Property define if radio button is checked.
        /// </summary>
        public bool IsChecked
        {
            get
            {
                return this.isChecked;
            }
            set
            {
                // Setting the same value raises nothing. OnChecked fires only on a change to true,
                // and before the IsChecked notification.
                if (this.isChecked != value)
                {
                    this.isChecked = value;
                    if (isChecked) 
                        OnChecked?.Invoke(this, EventArgs.Empty);
                    this.OnPropertyChanged("IsChecked"); 
                }
            }
        }

        /// <summary>
        /// Property defines event called when radio button is checked.
        /// </summary>
        public event EventHandler OnChecked;

        #endregion

        /// <summary>
        /// Mathod used for convert Radio option to simple serializable object.
        /// </summary>
        public RadioOptionSerializable ToSimpleObject()
        {
            // Snapshot for serialization; OnChecked subscribers are not carried over.
            return new RadioOptionSerializable 
            {
                GroupName = this.GroupName,
                IsChecked = this.IsChecked,
                Label = this.Label,
                Value = this.Value
            };
        }
    }

    /// <summary>
    /// Property used for serizlizing radio buttons list.
    /// </summary>
    [Serializable()]
    public class RadioOptionSerializable
    {
        #region Properties...
        
        /// <summary>
        /// Property used for hold current radio button value.
        /// </summary>
        public double Value { get; set; }

        /// <summary>
        /// Property used for hold if current radio button is checked.
        /// </summary>
        public bool IsChecked { get; set; }

        /// <summary>
        /// Property used for hold radio buttons group name.
        /// </summary>
        /// <remarks>Required for filling group name while deserialization.</remarks>
        public string GroupName { get; set; }

        /// <summary>
        /// Property used for hold radio button label.
        /// </summary>
        public string Label { get; set; }

        #endregion
    }
}
