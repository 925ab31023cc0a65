/*
 * Provides a WPF properties panel for a custom XY graph: the control sets itself as its own
 * DataContext and forwards every bindable property to the ICustomXYGraphProperties instance given
 * to its constructor. Most appearance and axis setters write the value through and then call
 * ReloadProperties on that wrapped object so the chart applies it. Setters whose change can alter
 * other shown values raise PropertyChanged for the related names, so bound controls re-read them
 * from the wrapped object. The swap button goes through SwapSymbolsBetweenAxis, which swaps on the
 * wrapped object and then refreshes the symbol path and index flag bindings.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using SciChart.Charting.Visuals;

namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Graphs.Custom
{
	/// <summary>
	/// Interaction logic for CustomXYGraphProperties.xaml
	/// </summary>
	public partial class CustomXYGraphProperties : UserControl, ICustomXYGraphProperties
	{

		#region ICustomXYGraphProperties implementation

		/// <summary>
		/// Raised only through OnPropertyChanged. Plain forwarding setters such as UseIndexTable,
		/// BufferSize, PlotModeType and EraseTrace, and the setters that only reload, raise
		/// nothing.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// The passed object is kept in Properties, and every member below reads and writes through
		/// it, so this control holds no setting state of its own.
		/// </summary>
		public CustomXYGraphProperties(ICustomXYGraphProperties properties)
		{
			this.InitializeComponent();
			this.DataContext = this;
			this.Properties = properties;

            this.SetLayoutBasedOnProperties();
		}


        /// <summary>
        /// This and the next five read-only members only pass values through. No setter here raises
        /// a notice for them, so a binding gets the wrapped value only when it reads.
        /// </summary>
        public bool IsBurstModeAllowed
        {
            get { return this.Properties.IsBurstModeAllowed; }
        }

        public bool IsPlotModeAllowed
        {
            get { return this.Properties.IsPlotModeAllowed; }
        }

        public bool SymbolForXAxisConfigured
        {
            get { return this.Properties.SymbolForXAxisConfigured; }
        }

        public bool SymbolForYAxisConfigured
        {
            get { return this.Properties.SymbolForYAxisConfigured;}
        }

        public ProbeSymbol SymbolForXAxis
        {
            get { return this.Properties.SymbolForXAxis; }
        }

        public ProbeSymbol SymbolForYAxis
        {
            get { return this.Properties.SymbolForYAxis; }
        }

        /// <summary>
        /// Writes straight through, with no ReloadProperties call and no change notice.
        /// </summary>
        public bool UseIndexTable
        {
            get { return this.Properties.UseIndexTable; }
            set { this.Properties.UseIndexTable = value; }
        }

        /// <summary>
        /// No ReloadProperties call is made. The four notices make bound controls re-read both
        /// symbol paths and both index flags, so any change the wrapped object makes to them after
        /// this write shows up.
        /// </summary>
        public bool UseIndexOfXSymbol_ForYValue
        {
            get { return this.Properties.UseIndexOfXSymbol_ForYValue; }
            set 
            { 
                this.Properties.UseIndexOfXSymbol_ForYValue = value;
                this.OnPropertyChanged("SymbolPathForXAxis");
                this.OnPropertyChanged("SymbolPathForYAxis");

                this.OnPropertyChanged("UseIndexOfXSymbol_ForYValue");
                this.OnPropertyChanged("UseIndexOfYSymbol_ForXValue");
            }
        }

        /// <summary>
        /// Mirrors UseIndexOfXSymbol_ForYValue: it raises the same four names after writing the
        /// Y-side flag.
        /// </summary>
        public bool UseIndexOfYSymbol_ForXValue
        {
            get { return this.Properties.UseIndexOfYSymbol_ForXValue; }
            set 
            { 
                this.Properties.UseIndexOfYSymbol_ForXValue = value;
                this.OnPropertyChanged("SymbolPathForXAxis");
                this.OnPropertyChanged("SymbolPathForYAxis");

                this.OnPropertyChanged("UseIndexOfXSymbol_ForYValue");
                this.OnPropertyChanged("UseIndexOfYSymbol_ForXValue");
            }
        }

        /// <summary>
        /// Read-only. Bindings refresh it from the notices raised by the two index flag setters,
        /// PlotMode and SwapSymbolsBetweenAxis.
        /// </summary>
        public string SymbolPathForXAxis
        {
            get { return this.Properties.SymbolPathForXAxis; }
        }

        public string SymbolPathForYAxis
        {
            get { return this.Properties.SymbolPathForYAxis; }
        }

        /// <summary>
        /// Raises the same four names as the index flag setters, flags first and paths second, but
        /// does not reload the wrapped properties.
        /// </summary>
        public PlotMode PlotMode
        {
            get { return this.Properties.PlotMode; }
            set 
            { 
                this.Properties.PlotMode = value;
                this.OnPropertyChanged("UseIndexOfXSymbol_ForYValue");
                this.OnPropertyChanged("UseIndexOfYSymbol_ForXValue");
                this.OnPropertyChanged("SymbolPathForXAxis");
                this.OnPropertyChanged("SymbolPathForYAxis");
            }
        }

        /// <summary>
        /// BufferSize and PlotModeType forward their values without a reload or a notice.
        /// </summary>
        public int BufferSize
        {
            get { return this.Properties.BufferSize; }
            set { this.Properties.BufferSize = value; }
        }

        public PlotModeType PlotModeType
        {
            get { return this.Properties.PlotModeType; }
            set { this.Properties.PlotModeType = value; }
        }


        /// <summary>
		/// Gets or sets a value indicating whether [erase trace].
		/// </summary>
		/// <value><c>true</c> if [erase trace]; otherwise, <c>false</c>.</value>
		public bool EraseTrace
		{
			get
			{
				return this.Properties.EraseTrace;
			}
			// Unlike the display setters below, this one does not call ReloadProperties.
			set
			{
				this.Properties.EraseTrace = value;
			}
		}

        public bool ShowTooltip
        {
            get
            {
                return this.Properties.ShowTooltip;
            }
            // Writing first and reloading second means the reload sees the new value. The control
            // itself is the binding source of the edited value, so no notice is raised.
            set
            {
                this.Properties.ShowTooltip = value;
                this.Properties.ReloadProperties();
            }
        }

		/// <summary>
		/// Gets or sets a value indicating whether [show area].
		/// </summary>
		/// <value><c>true</c> if [show area]; otherwise, <c>false</c>.</value>
		public bool ShowArea
		{
			get
			{
				return this.Properties.ShowArea;
			}
			// Same write-then-reload pattern as ShowTooltip, repeated by ShowPoints and ShowLine.
			set
			{
				this.Properties.ShowArea = value;
				this.Properties.ReloadProperties();
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether [show points].
		/// </summary>
		/// <value><c>true</c> if [show points]; otherwise, <c>false</c>.</value>
		public bool ShowPoints
		{
			get
			{
				return this.Properties.ShowPoints;
			}
			set
			{
				this.Properties.ShowPoints = value;
				this.Properties.ReloadProperties();
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether [show line].
		/// </summary>
		/// <value><c>true</c> if [show line]; otherwise, <c>false</c>.</value>
		public bool ShowLine
		{
			get
			{
				return this.Properties.ShowLine;
			}
			set
			{
				this.Properties.ShowLine = value;
				this.Properties.ReloadProperties();
			}
		}


		/// <summary>
		/// Gets or sets the X axis from.
		/// </summary>
		/// <value>The X axis from.</value>
		public double XAxisFrom
		{
			get
			{
				return this.Properties.XAxisFrom;
			}
			// After the reload, From, To and Step are all re-announced, so if the wrapped object
			// adjusts the other two in response, all three bound fields show the stored values.
			set
			{
				this.Properties.XAxisFrom = value;
				this.Properties.ReloadProperties();

				this.OnPropertyChanged("XAxisFrom");
				this.OnPropertyChanged("XAxisTo");
				this.OnPropertyChanged("XAxisStep");
			}
		}

		/// <summary>
		/// Gets or sets the X axis to.
		/// </summary>
		/// <value>The X axis to.</value>
		public double XAxisTo
		{
			get
			{
				return this.Properties.XAxisTo;
			}
			// Same as XAxisFrom: it reloads, then re-announces all three X range values.
			set
			{
				this.Properties.XAxisTo = value;
				this.Properties.ReloadProperties();

				this.OnPropertyChanged("XAxisFrom");
				this.OnPropertyChanged("XAxisTo");
				this.OnPropertyChanged("XAxisStep");
			}
		}

		/// <summary>
		/// Gets or sets the X axis step.
		/// </summary>
		/// <value>The X axis step.</value>
		public double XAxisStep
		{
			get
			{
				return this.Properties.XAxisStep;
			}
			// Same three notices as the other X range setters, raised after the reload.
			set
			{
				this.Properties.XAxisStep = value;
				this.Properties.ReloadProperties();

				this.OnPropertyChanged("XAxisFrom");
				this.OnPropertyChanged("XAxisTo");
				this.OnPropertyChanged("XAxisStep");
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether [use logarithmic scale for X axis].
		/// </summary>
		/// <value><c>true</c> if [use logarithmic scale for X axis]; otherwise, <c>false</c>.</value>
		public bool UseLogarithmicScaleForXAxis
		{
			get
			{
				return this.Properties.UseLogarithmicScaleForXAxis;
			}
			// Reloads only, so no other bound value is refreshed by this change.
			set
			{
				this.Properties.UseLogarithmicScaleForXAxis = value;
				this.Properties.ReloadProperties();
			}
		}

		/// <summary>
		/// Gets or sets the X axis title.
		/// </summary>
		/// <value>The X axis title.</value>
		public string XAxisTitle
		{
			get
			{
				return this.Properties.XAxisTitle;
			}
			set
			{
				this.Properties.XAxisTitle = value;
				this.Properties.ReloadProperties();
			}
		}

		/// <summary>
		/// The tick, gridline and stripe switches for both axes all follow the same
		/// write-then-reload pattern with no notice.
		/// </summary>
		public bool ShowMinorTicksForXAxis
		{
			get
			{
				return this.Properties.ShowMinorTicksForXAxis;
			}
			set
			{
				this.Properties.ShowMinorTicksForXAxis = value;
				this.Properties.ReloadProperties();
			}
		}

		public bool ShowMajorTicksForXAxis
		{
			get
			{
				return this.Properties.ShowMajorTicksForXAxis;
			}
			set
			{
				this.Properties.ShowMajorTicksForXAxis = value;
				this.Properties.ReloadProperties();
			}
		}

		public bool ShowMinorGridlinesForXAxis
		{
			get
			{
				return this.Properties.ShowMinorGridlinesForXAxis;
			}
			set
			{
				this.Properties.ShowMinorGridlinesForXAxis = value;
				this.Properties.ReloadProperties();
			}
		}

		public bool ShowMajorGridlinesForXAxis
		{
			get
			{
				return this.Properties.ShowMajorGridlinesForXAxis;
			}
			set
			{
				this.Properties.ShowMajorGridlinesForXAxis = value;
				this.Properties.ReloadProperties();
			}
		}

		public bool ShowGridStripesForXAxis
		{
			get
			{
				return this.Properties.ShowGridStripesForXAxis;
			}
			set
			{
				this.Properties.ShowGridStripesForXAxis = value;
				this.Properties.ReloadProperties();
			}
		}

		public double YAxisFrom
		{
			get
			{
				return this.Properties.YAxisFrom;
			}
			// Y range counterpart of XAxisFrom. It reloads, then re-announces YAxisFrom, YAxisTo
			// and YAxisStep.
			set
			{
				this.Properties.YAxisFrom = value;
				this.Properties.ReloadProperties();

				this.OnPropertyChanged("YAxisFrom");
				this.OnPropertyChanged("YAxisTo");
				this.OnPropertyChanged("YAxisStep");
			}
		}

		public double YAxisTo
		{
			get
			{
				return this.Properties.YAxisTo;
			}
			// Same three Y range notices after the reload.
			set
			{
				this.Properties.YAxisTo = value;
				this.Properties.ReloadProperties();

				this.OnPropertyChanged("YAxisFrom");
				this.OnPropertyChanged("YAxisTo");
				this.OnPropertyChanged("YAxisStep");
			}
		}

		public double YAxisStep
		{
			get
			{
				return this.Properties.YAxisStep;
			}
			// Same three Y range notices after the reload.
			set
			{
				this.Properties.YAxisStep = value;
				this.Properties.ReloadProperties();

				this.OnPropertyChanged("YAxisFrom");
				this.OnPropertyChanged("YAxisTo");
				this.OnPropertyChanged("YAxisStep");
			}
		}

		public bool UseLogarithmicScaleForYAxis
		{
			get
			{
				return this.Properties.UseLogarithmicScaleForYAxis;
			}
			set
			{
				
				this.Properties.UseLogarithmicScaleForYAxis = value;
				this.Properties.ReloadProperties();
			}
		}

		public string YAxisTitle
		{
			get
			{
				return this.Properties.YAxisTitle;
			}
			set
			{
				this.Properties.YAxisTitle = value;
				this.Properties.ReloadProperties();
			}
		}

		public bool ShowMinorTicksForYAxis
		{
			get
			{
				return this.Properties.ShowMinorTicksForYAxis;
			}
			set
			{
				this.Properties.ShowMinorTicksForYAxis = value;
				this.Properties.ReloadProperties();
			}
		}

		public bool ShowMajorTicksForYAxis
		{
			get
			{
				return this.Properties.ShowMajorTicksForYAxis;
			}
			set
			{
				this.Properties.ShowMajorTicksForYAxis = value;
				this.Properties.ReloadProperties();
			}
		}

		public bool ShowMinorGridlinesForYAxis
		{
			get
			{
				return this.Properties.ShowMinorGridlinesForYAxis;
			}
			set
			{
				this.Properties.ShowMinorGridlinesForYAxis = value;
				this.Properties.ReloadProperties();
			}
		}

		public bool ShowMajorGridlinesForYAxis
		{
			get
			{
				return this.Properties.ShowMajorGridlinesForYAxis;
			}
			set
			{
				this.Properties.ShowMajorGridlinesForYAxis = value;
				this.Properties.ReloadProperties();
			}
		}

		public bool ShowGridStripesForYAxis
		{
			get
			{
				return this.Properties.ShowGridStripesForYAxis;
			}
			set
			{
				this.Properties.ShowGridStripesForYAxis = value;
				this.Properties.ReloadProperties();
			}
		}

		public Color Color
		{
			get
			{
				return this.Properties.Color;
			}
			// Sets the colour value directly. Unlike ColorBrush, it does not call SetColor before
			// the reload.
			set
			{
				this.Properties.Color = value;
				this.Properties.ReloadProperties();
			}
		}

		public SolidColorBrush ColorBrush
		{
			get
			{
				return this.Properties.ColorBrush;
			}
			// SetColor on the wrapped object runs between the write and the reload, so whatever
			// SetColor updates from the new brush is already in place when ReloadProperties runs.
			set
			{
				this.Properties.ColorBrush = value;
				this.Properties.SetColor();
				this.Properties.ReloadProperties();
			}
		}

		public string ChartTitle
		{
			get
			{
				return this.Properties.ChartTitle;
			}
			set
			{
				this.Properties.ChartTitle = value;
				this.Properties.ReloadProperties();
			}
		}

		/// <summary>
		/// Gets or sets the properties.
		/// </summary>
		/// <value>The properties.</value>
		private ICustomXYGraphProperties Properties { get; set; }

		/// <summary>
		/// Read only by VerifyPropertyName. While false, an unknown name there does not throw.
		/// </summary>
		private bool ThrowOnInvalidPropertyName { get; set; }

		/// <summary>
		/// Reloads the properties.
		/// </summary>
		public void ReloadProperties()
		{
        }

        /// <summary>
        /// The swap itself is done by the wrapped object. No reload is called here, and the four
        /// notices refresh the bound symbol paths and index flags afterwards.
        /// </summary>
        public void SwapSymbolsBetweenAxis()
        {
            this.Properties.SwapSymbolsBetweenAxis();
            this.OnPropertyChanged("SymbolPathForXAxis");
            this.OnPropertyChanged("SymbolPathForYAxis");

            this.OnPropertyChanged("UseIndexOfXSymbol_ForYValue");
            this.OnPropertyChanged("UseIndexOfYSymbol_ForXValue");
        }


		public void SetColor()
		{
		}
		#endregion


        /// <summary>
        /// Button click handler wired in the XAML. It routes through SwapSymbolsBetweenAxis so the
        /// same notices are raised as for a swap made in code.
        /// </summary>
        private void btnSwapSymbols_Click(object sender, RoutedEventArgs e)
        {
            this.SwapSymbolsBetweenAxis();
        }


	    private void SetLayoutBasedOnProperties()
	    {
	    }

		private void OnPropertyChanged(string propertyName)
		{
            // Copying the delegate to a local first means a handler removed between the null check
            // and the call cannot leave a null to invoke.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
		}



		// to generate conditional code
		[Conditional("DEBUG"), DebuggerStepThrough]
		private void VerifyPropertyName(string propertyName)
		{
			// Verify that the property name matches a real,  
			// public, instance property on this object.
			if (TypeDescriptor.GetProperties(this)[propertyName] == null)
			{
				// The enclosing method is marked Conditional("DEBUG"), so calls to it are dropped
				// from builds without that symbol. The message is thrown only when
				// ThrowOnInvalidPropertyName is true and is otherwise discarded.
				string msg = "Invalid property name: " + propertyName;

				if (this.ThrowOnInvalidPropertyName)
					throw new InvalidOperationException(msg);
			}
		}
	}
}
