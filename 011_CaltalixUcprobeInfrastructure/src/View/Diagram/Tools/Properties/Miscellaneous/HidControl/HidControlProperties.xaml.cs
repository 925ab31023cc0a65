/*
 * Lets the user pick a DirectInput device for an HID control and map the device's input offsets to
 * symbols. The constructor lists devices in a combo box and preselects the one whose instance GUID
 * equals the stored DeviceGuid. Picking another item disposes the previous Joystick, opens the new
 * one and shows its vendor and product IDs. The properties forward to the IHidControlProperties
 * object passed in, so edits land there directly. The map button opens a MappSymbols popup. A
 * background task in the popup polls the device and adds a row for each reported offset. When the
 * popup closes, Mappings is rebuilt from the rows that have a symbol chosen.
 */
using ComponentArt.Win.DataVisualization.Common;
using Caltalix.Ucprobe.Common;
using Caltalix.Ucprobe.Infrastructure.Styles;
using Microsoft.Practices.Prism.Commands;
using SharpDX.DirectInput;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Shapes;


namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.HidControl
{
    /// <summary>
    /// Interaction logic for HidControlProperties.xaml
    /// </summary>
    public partial class HidControlProperties : UserControl, IHidControlProperties
    {
        /// <summary>
        /// A single DirectInput instance serves device enumeration and every Joystick this panel
        /// opens. HidControlProperties_Closed disposes it after the open device.
        /// </summary>
        private DirectInput directInput = new DirectInput();

        /// <summary>
        /// The currently opened device. Each successful selection disposes the old one and replaces
        /// it. The mapping popup receives it for polling.
        /// </summary>
        private Joystick selectedDevice;

        private IHidControlProperties controlProperties;

        public HidControlProperties(IHidControlProperties properties)
        {
            // This must be assigned before FindDevices runs, because FindDevices reads DeviceGuid
            // through it to choose the preselected item.
            controlProperties = properties;
            this.InitializeComponent();
            this.DataContext = this;
           
            FindDevices();
            // The handler is attached only after FindDevices. Setting SelectedIndex during
            // preselection therefore does not run it, which is why FindDevices opens the device
            // itself.
            cmbDevice.SelectionChanged += new SelectionChangedEventHandler(cmbDevice_SelectionChanged);

        }

        private void HidControlProperties_Closed(object sender, EventArgs e)
        {
            if (selectedDevice != null)
            {
            selectedDevice.Dispose();
            }
            directInput.Dispose();
        }

        /// <summary>
        /// Opens the device behind the chosen item and records its name and GUID. Any exception
        /// lands in the catch, which shows placeholder text and disables the map button;
        /// NameOfHidControl and DeviceGuid keep their earlier values. Causes include a null
        /// SelectedItem, a Tag that is not a DeviceInstance, and the Joystick constructor throwing.
        /// </summary>
        void cmbDevice_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                DeviceInstance tag =  (cmbDevice.SelectedItem as ComboBoxItem).Tag as DeviceInstance;

                if (selectedDevice != null)
                {
                    selectedDevice.Dispose();
                }
                selectedDevice = new Joystick(directInput, tag.InstanceGuid);
                // IDs are shown as uppercase hex padded to four digits. A product ID of 1118
                // formats as "45E" and pads to "045E".
                txtProductId.Text = selectedDevice.Properties.ProductId.ToString("X").PadLeft(4, '0');
                txtVendorId.Text = selectedDevice.Properties.VendorId.ToString("X").PadLeft(4, '0');
                btnMappSymbols.IsEnabled = true;
                // These are written only after the Joystick opened, so the stored name and GUID
                // always belong to a device that could be opened.
                NameOfHidControl = tag.InstanceName;
                DeviceGuid = tag.InstanceGuid;
            }
            catch
            {
                
                txtProductId.Text = "Uknown";
                txtVendorId.Text = "Uknown";
                btnMappSymbols.IsEnabled = false;
            }
        }

        /// <summary>
        /// Keys are the offset names the popup shows as row variables, and values are the symbols
        /// chosen for them. The popup's close handler clears and refills this dictionary.
        /// </summary>
        public Dictionary<string, HidSymbol> Mappings
        {
            get { return controlProperties.Mappings; }
            set { controlProperties.Mappings = value; }
        }

        public Guid DeviceGuid
        {
            get { return controlProperties.DeviceGuid; }
            set { controlProperties.DeviceGuid = value; }
        }

        public string NameOfHidControl
        {
            get { return controlProperties.NameOfHidControl; }
            set { controlProperties.NameOfHidControl = value; }
        }

        

        /// <summary>
        /// These are the symbols offered in each row's combo box inside the mapping popup.
        /// </summary>
        public List<HidSymbol> AddedSymbols
        {
            get { return controlProperties.AddedSymbols; }
            set { }
        }

        public int MaxQueueSize
        {
            get { return controlProperties.MaxQueueSize; }
            set { controlProperties.MaxQueueSize = value; }
        }

        public int DelayToWaitInMillisecondsPerWrite
        {
            get { return controlProperties.DelayToWaitInMillisecondsPerWrite; }
            set { controlProperties.DelayToWaitInMillisecondsPerWrite = value; }
        }

        /// <summary>
        /// Queries every listed DeviceType with AllDevices and merges the results with Union. Union
        /// drops items the default equality comparer treats as equal, so a device reported under
        /// two types can appear once. Reverse then flips the merged order. Each item carries its
        /// DeviceInstance in Tag and shows "Type - InstanceName".
        /// </summary>
        private void FindDevices()
        {
            IEnumerable<DeviceInstance> devices = directInput.GetDevices(DeviceType.ControlDevice, DeviceEnumerationFlags.AllDevices)
            .Union(directInput.GetDevices(DeviceType.Device, DeviceEnumerationFlags.AllDevices))
            .Union(directInput.GetDevices(DeviceType.Driving, DeviceEnumerationFlags.AllDevices))
            .Union(directInput.GetDevices(DeviceType.FirstPerson, DeviceEnumerationFlags.AllDevices))
            .Union(directInput.GetDevices(DeviceType.Flight, DeviceEnumerationFlags.AllDevices))
            .Union(directInput.GetDevices(DeviceType.Gamepad, DeviceEnumerationFlags.AllDevices))
            .Union(directInput.GetDevices(DeviceType.Joystick, DeviceEnumerationFlags.AllDevices))
            .Union(directInput.GetDevices(DeviceType.Keyboard, DeviceEnumerationFlags.AllDevices))
            .Union(directInput.GetDevices(DeviceType.Mouse, DeviceEnumerationFlags.AllDevices))
            .Union(directInput.GetDevices(DeviceType.Remote, DeviceEnumerationFlags.AllDevices))
            .Union(directInput.GetDevices(DeviceType.ScreenPointer, DeviceEnumerationFlags.AllDevices))
            .Union(directInput.GetDevices(DeviceType.Supplemental, DeviceEnumerationFlags.AllDevices)).Reverse();

            // Each device adds exactly one item before the GUID check, so index equals that item's
            // position in the combo box when a match is found.
            int index = 0;
            foreach (var device in devices)
            {
                ComboBoxItem item = new ComboBoxItem
                { Tag = device, Content  = device.Type + " - "  +device.InstanceName };
                cmbDevice.Items.Add(item);
                if (device.InstanceGuid == DeviceGuid)
                {
                    try
                    {
                        // Repeats the work of cmbDevice_SelectionChanged by hand, because that
                        // handler is not attached yet.
                        cmbDevice.SelectedIndex = index;
                        btnMappSymbols.IsEnabled = true;
                        DeviceInstance tag = (cmbDevice.SelectedItem as ComboBoxItem).Tag as DeviceInstance;
                        if (selectedDevice != null)
                        {
                            selectedDevice.Dispose();
                        }
                        selectedDevice = new Joystick(directInput, tag.InstanceGuid);
                        txtVendorId.Text = selectedDevice.Properties.VendorId.ToString("X").PadLeft(4, '0');
                        txtProductId.Text = selectedDevice.Properties.ProductId.ToString("X").PadLeft(4, '0');
                    }
                    catch
                    {
                        if (selectedDevice != null)
                        {
                            selectedDevice.Dispose();
                        }
                        // If the device cannot be opened, the selection is cleared and mapping is
                        // disabled. The item stays in the list so the user can retry it.
                        cmbDevice.SelectedIndex = -1;
                        btnMappSymbols.IsEnabled = false;
                    }
                }
                index++;
            }
        }

        /// <summary>
        /// The popup is hosted in brdPopup, and StaysOpen false lets a click outside close it. On
        /// close, Mappings is emptied and refilled only from rows whose Symbol is set, so rows left
        /// at N/A are dropped. If two rows share a Variable, the later row wins because of the
        /// indexer assignment.
        /// </summary>
        private void btnMappSymbols_Click(object sender, RoutedEventArgs e)
        {
            MappSymbols popup = new MappSymbols(selectedDevice, AddedSymbols, Mappings, NameOfHidControl);
            brdPopup.Child = popup;
            popup.IsOpen = true;
            popup.StaysOpen = false;
            popup.Closed += delegate (object a , EventArgs b) { 
            
                Mappings.Clear();
                foreach (RowMappingItem i in popup.HidRowSymbols)
                {
                    if (i.Symbol  != null)
                    {
                        string varName = i.Variable;
                        HidSymbol symbol = i.Symbol;
                        Mappings[varName] = symbol;
                    }
                }
            };
        }
    }

    /// <summary>
    /// One row in the mapping popup. Variable is an offset name and Symbol is the chosen target,
    /// null meaning none. Value holds the latest raw reading and raises PropertyChanged, so the row
    /// updates live. Variable and Symbol do not notify.
    /// </summary>
    public class RowMappingItem : System.ComponentModel.INotifyPropertyChanged
    {
        public string Variable { get; set; }
        private int val;
        public int Value { get { return val; }
            set { val = value; OnPropertyChanged("Value"); } }
        public HidSymbol Symbol { get; set; }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(name));
        }
    }
    
    /// <summary>
    /// Interaction logic for MappSymbols.xaml
    /// </summary>
    public partial class MappSymbols : Popup
    {
        private List<HidSymbol> ControlSymbols;

        public ObservableCollection<RowMappingItem> HidRowSymbols { get; set; }

        /// <summary>
        /// Volatile because the UI thread clears it on Closed while the polling task reads it on
        /// each loop pass.
        /// </summary>
        private volatile bool isOpen;

        /// <summary>
        /// The constructor seeds one row per existing mapping with Value 0. Previously mapped
        /// offsets therefore appear before the device reports anything.
        /// </summary>
        public MappSymbols(Joystick device, List<HidSymbol> controlSymbols , Dictionary<string , HidSymbol> mapps , string selectedDeviceName)
        {
            isOpen = true;
            ControlSymbols = controlSymbols;
            HidRowSymbols = new ObservableCollection<RowMappingItem>();
            foreach (var mapp in mapps)
            {
                HidRowSymbols.Add(new RowMappingItem { Variable = mapp.Key, Value = 0, Symbol = mapp.Value });
                
            }

            InitializeComponent();
            DataContext = this;
            dashPanel1.Title = selectedDeviceName;
            this.Closed += delegate (object a, EventArgs b) { isOpen = false; };
            // The polling task sets a 128-entry buffer and acquires the device. It then polls and
            // drains buffered updates until isOpen turns false.
            Task.Factory.StartNew(delegate {
                device.Properties.BufferSize = 128;
                device.Acquire();
                Semaphore sem = new Semaphore(0, 1);
                // The loop ends only when the popup closes. The task then unacquires the device.
                while (isOpen)
                {
                    device.Poll();
                    var datas = device.GetBufferedData();
                    foreach (var state in datas)
                    {
                        // The offset is converted to its enum name, and that name is the row key
                        // matched against Variable.
                        var Variable = state.Offset.ToString();
                        // HidRowSymbols is bound to the view, so each update is applied on the UI
                        // thread. The semaphore starts at zero with a maximum of one. The task
                        // waits on it until the delegate releases it, so updates apply one at a
                        // time in buffer order.
                        this.Dispatcher.Invoke((Action)delegate
                        { 
                            // An offset seen for the first time gets a new row appended. A known
                            // offset only has its Value updated.
                            var data = HidRowSymbols.Where(x => x.Variable == Variable).FirstOrDefault();                                                                             
                            if (data == null)
                            {
                                RowMappingItem item = new RowMappingItem();
                                item.Value = state.Value;
                                item.Variable = Variable;
                                HidRowSymbols.Add(item);
                            }
                            else
                            {
                                data.Value = state.Value;
                            }
                            sem.Release();
                        });
                        sem.WaitOne();
                        
                    }

                }
                device.Unacquire();
                sem.Dispose();
            });

        }
        /// <summary>
        /// Fills a row's combo box when it loads: "N/A" with a null Tag first, then one item per
        /// control symbol. If the Tag is not a RowMappingItem, the method breaks into an attached
        /// debugger and returns before hooking SelectionChanged. Otherwise the first item whose
        /// symbol Path equals the row's symbol Path is selected, and with no match the selection
        /// stays on N/A.
        /// </summary>
        private void ComboBox_Loaded(object sender , RoutedEventArgs e)
        {
            ComboBox cmb = (ComboBox)sender;
            
    
            ComboBoxItem itemN = new ComboBoxItem();
            itemN.Content = "N/A";
            itemN.Tag = null;
            cmb.Items.Add(itemN);
            cmb.SelectedIndex = 0;

            foreach (HidSymbol symb in ControlSymbols)
            {

                
                ComboBoxItem item = new ComboBoxItem();
                item.Content =  symb.Name;
                item.Tag = symb;
                cmb.Items.Add(item);
                
            }
            var rowItem = cmb.Tag as RowMappingItem;
            if (rowItem == null)
            {
                if (System.Diagnostics.Debugger.IsAttached)
                    System.Diagnostics.Debugger.Break();
                return;
            }
             
            foreach (var item in cmb.Items)
            {
                var object_selected = ((ComboBoxItem)item).Tag as HidSymbol;

                if (object_selected != null && rowItem.Symbol != null && object_selected.Path == rowItem.Symbol.Path)
                {
                    cmb.SelectedItem = item;
                    break;
                }
            }
             
            
            // Hooked last so that selecting index 0 and the preselection above do not overwrite
            // the row's Symbol.
            cmb.SelectionChanged += new SelectionChangedEventHandler(ComboBox_SelectionChanged);
            
        }

        /// <summary>
        /// Choosing "N/A" sets Symbol to null, because that item's Tag is null. The close handler
        /// then leaves the row out of Mappings.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            
            ComboBox cmb = sender as ComboBox;
            RowMappingItem item = cmb.Tag as RowMappingItem;
            if (cmb.SelectedItem != null)
            {
                item.Symbol = ((ComboBoxItem)cmb.SelectedItem).Tag as HidSymbol;
            }
        }

        /// <summary>
        /// The removed row is not written back to Mappings on close. If the device later reports
        /// that offset again while the popup is open, the polling task adds a fresh row.
        /// </summary>
        private void ButtonRemoveRow_Click(object sender, RoutedEventArgs e)
        {
            RowMappingItem item = (sender as Button).Tag as RowMappingItem;
            HidRowSymbols.Remove(item);
        }
    }
}
