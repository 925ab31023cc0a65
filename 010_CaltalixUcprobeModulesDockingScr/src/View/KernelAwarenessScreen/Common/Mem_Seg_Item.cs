namespace Caltalix.Ucprobe.Modules.Docking.Screens.View.KernelAwarenessScreen.Common
{
    #region Using Directives

    using System;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    using ComponentArt.Win.DataVisualization;
    using ComponentArt.Win.DataVisualization.Gauges;

    using Caltalix.Ucprobe.Infrastructure.Model;
    using Caltalix.Ucprobe.Infrastructure.Model.Common;
    using Caltalix.Ucprobe.Infrastructure.ViewModel;
    using Caltalix.Ucprobe.Symbols.Common.Definition;
    #endregion

    /// <summary>
    /// The mem_ seg_ item.
    /// </summary>
    [CLSCompliant(false)]
    public sealed class Mem_Seg_Item : ViewModelBase
    {
        #region Contructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Mem_Seg_Item"/> class.
        /// </summary>
        public Mem_Seg_Item()
        {
            this.Init_HalfDonut();

        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the Memory Segment base address value.
        /// </summary>
        public uint Addr_Base_Value { get; set; }

        /// <summary>
        /// Gets or sets the Memory Segment end address value.
        /// </summary>
        public uint Addr_End_Value { get; set; }

        /// <summary>
        /// Gets or sets the Memory Segment memory available address value follwing from base.
        /// </summary>
        public uint Addr_Next_Value { get; set; }

        /// <summary>
        /// Gets or sets the PaddingAlign of the memory segment.
        /// </summary>
        public uint PaddingAlign { get; set; }

        /// <summary>
        /// Heap Total calculated as (Addr_End_Value + 1 - Addr_Base_Value)
        /// </summary>
        public uint Heap_Total { get; set; }

        /// <summary>
        ///  Heap Used Calculated as (Addr_Next_Value - Addr_Base_Value)
        /// </summary>
        public uint Heap_Used { get; set; }

        /// <summary>
        /// Heap remaining calculated as (Heap_Total - Heap_Used)
        /// </summary>
        public uint Heap_Remaining { get; set; }

        /// <summary>
        /// Memory Address of the region inspected memory.
        /// </summary>
        public uint Memory_Address { get; set; }

        /// <summary>
        /// Fill this member with the DbgName
        /// </summary>
        public string MemSeg_Name { get; set; }

        public int Index { get; set; }

        public HalfDonut Donut_Control { get; set; }
        #endregion

        #region Methods

        /// <summary>
        /// Derives heap figures from the segment addresses; for example base 0x1000, end 0x1FFF and
        /// next 0x1400 give total 4096, used 1024 and remaining 3072.
        /// </summary>
        internal void Perform_HeapOperations()
        {
            // Heap total computation
            this.On_Heap_Total((this.Addr_End_Value + 1) - this.Addr_Base_Value);

            // Heap Used computation
            this.On_Heap_Used(this.Addr_Next_Value - this.Addr_Base_Value);
                
            // Heap Remaining
            this.On_Heap_Remaining(this.Heap_Total - this.Heap_Used);

            // Appends the base address to the name, so the name must be set again before each call
            // or the suffix repeats.
            this.Check_Name();

            this.OnPropertyChanged("MemSeg_Name");
        }

        /// <summary>
        /// Notifies only on change so the gauge binding is not refreshed without need.
        /// </summary>
        private void On_Heap_Total(uint value)
        {
            if (this.Heap_Total != value)
            {
                this.Heap_Total = value;
                this.OnPropertyChanged("Heap_Total");

            }
        }

        private void On_Heap_Used(uint value)
        {
            if (this.Heap_Used != value)
            {
                this.Heap_Used = value;
                this.OnPropertyChanged("Heap_Used");

            }
        }

        private void On_Heap_Remaining(uint value)
        {
            if (this.Heap_Remaining != value)
            {
                this.Heap_Remaining = value;
                this.OnPropertyChanged("Heap_Remaining");
            }
        }

        private void Check_Name()
        {
            // Unnamed segments get a default name built from their index in the walk.
            if (string.IsNullOrEmpty(this.MemSeg_Name))
            {
                // Fill some info on the structure.
                var defaultName = "Memory Segment # {0}";
                this.MemSeg_Name = string.Format(defaultName, this.Index.ToString(CultureInfo.InvariantCulture));
            }
            
            var symbolName = " @ " + SymbolsDefinitions.GetCustom_MemAddress_Format(this.Addr_Base_Value.ToString("X8"), false);
            this.MemSeg_Name += symbolName;
        }

        private void Init_HalfDonut()
        {
            this.Donut_Control = new HalfDonut();
            this.Donut_Control.Minimum = 0;
            this.Donut_Control.FlowDirection = FlowDirection.LeftToRight;
            this.Donut_Control.Theme = "Glass";
            this.Donut_Control.ThemeVariant = ThemeVariant.Variant1;
            this.Donut_Control.EnableAnimation = false;
            this.Donut_Control.PercentageLabelFontSize = 10;
            this.Donut_Control.ValueLabelFontSize = 10;
            this.Donut_Control.ValueLabelFontBrush = Brushes.Black;
            this.Donut_Control.ValueLabelVisibility = Visibility.Collapsed;
            this.Donut_Control.PercentageLabelFontBrush = Brushes.Black;

            // With step transitions over percent of range, the gauge is lime below 90 % use,
            // yellow from 90 % and red from 95 %.
            this.Donut_Control.ColorStops = new ColorStopCollection()
                                                {
                                                    new ColorStop() { Color = Colors.Lime, Offset = 0.0 }, 
                                                    new ColorStop() { Color = Colors.Yellow, Offset = 0.9 }, 
                                                    new ColorStop() { Color = Colors.Red, Offset = 0.95 }, 
                                                };

            this.Donut_Control.ColorStops.Transition = ColorStopTransition.Step;
            this.Donut_Control.ColorStops.MappingMode = ColorStopMappingMode.PercentOfRange;
            // The gauge maximum follows Heap_Total and its value follows Heap_Used, both refreshed
            // by the change notifications raised in Perform_HeapOperations.
            this.SetBinding(this.Donut_Control, HalfDonut.MaximumProperty, "Heap_Total");
            this.SetBinding(this.Donut_Control, HalfDonut.ValueProperty, "Heap_Used");

            this.OnPropertyChanged("Donut_Control");
        }

        /// <summary>
        /// Binds a gauge property to a property of this item, updating as soon as either side
        /// changes.
        /// </summary>
        private void SetBinding(HalfDonut element, DependencyProperty property, string propertyName) 
        {
            var binding = new System.Windows.Data.Binding();
            binding.Source = this;
            binding.Path = new System.Windows.PropertyPath(propertyName);
            binding.Mode = System.Windows.Data.BindingMode.TwoWay;
            binding.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            System.Windows.Data.BindingOperations.SetBinding(element, property, binding);
        }

        #endregion
    } 
}
