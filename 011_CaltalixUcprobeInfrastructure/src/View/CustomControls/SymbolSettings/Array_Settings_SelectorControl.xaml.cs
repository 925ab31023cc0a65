/*
 * Shows and edits the array settings of a ProbeSymbol: whether the full array or an element index
 * is added, and the selected element in each dimension. Assigning Symbol rebuilds
 * Dimension_Collection with one Array_Dimension per entry of Symbol.ArrayDimensions, seeded from
 * any stored selection. The flag setters and each dimension's SelectedIx changes write straight
 * back into the symbol and raise OnConfigurationChanged, so the owner can refresh dependent views.
 * Symbol must be set before either flag is assigned, because both setters write to it.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using Caltalix.Ucprobe.Symbols.Common.Definition;

namespace Caltalix.Ucprobe.Infrastructure.View.CustomControls.SymbolSettings
{
    [CLSCompliant(false)]
    public partial class Array_Settings_SelectorControl : UserControl, INotifyPropertyChanged
    {
        //.Occurs when there is a change in the configuration of a symbol.
        public delegate void OnConfigurationChangedHandler();

        /// <summary>
        /// dimension is the zero-based position of the dimension in the array, and selectedIx is
        /// the element chosen in it.
        /// </summary>
        public delegate void OnIndexChangedHandler(int dimension, int selectedIx);

        /// <summary>
        /// Every assignment runs On_SymbolChanged, which rebuilds the dimension list from the new
        /// symbol.
        /// </summary>
        public static readonly DependencyProperty SymbolProperty = DependencyProperty.Register("Symbol",
                                                                                               typeof (ProbeSymbol),
                                                                                               typeof (
                                                                                                   Array_Settings_SelectorControl
                                                                                                   ),
                                                                                               new PropertyMetadata(
                                                                                                   On_SymbolChanged));

        private bool _add_FullArray;

        private bool _add_ElementIx;

        public Array_Settings_SelectorControl()
        {
            InitializeComponent();
            InitProperties();
        }

        #region DependencyProperties

        public ProbeSymbol Symbol
        {
            get { return (ProbeSymbol) GetValue(SymbolProperty); }
            set { SetValue(SymbolProperty, value); }
        }

        #endregion

        #region Observable Collections

        //.Observable collection that holds the available Array Dimensions.
        public ObservableCollection<Array_Dimension> Dimension_Collection { get; set; }

        #endregion

        #region NotifyProperty Properties

        /// <summary>
        /// Bound two-way from the view; each set writes the value into Symbol, then notifies.
        /// </summary>
        public bool Add_FullArray
        {
            get { return _add_FullArray; }
            set
            {
                _add_FullArray = value;
                Symbol.Add_FullArray = _add_FullArray;
                //.Lets our parent, and our grandparent, know that there is a configuration change.
                if (OnConfigurationChanged != null)
                {
                    OnConfigurationChanged();
                }
                OnPropertyChanged("Add_FullArray");
            }
        }

        public bool Add_ElementIx
        {
            get { return _add_ElementIx; }
            set
            {
                _add_ElementIx = value;
                Symbol.Add_ElementIx = _add_ElementIx;
                //.Lets our parent, and our grandparent, know that there is a configuration change.
                if (OnConfigurationChanged != null)
                {
                    OnConfigurationChanged();
                }
                OnPropertyChanged("Add_ElementIx");
            }
        }

        #endregion

        public event OnConfigurationChangedHandler OnConfigurationChanged;

        #region Dependency Property Callbacks

        /// <summary>
        /// Static because dependency property callbacks are static; the instance arrives as d.
        /// </summary>
        private static void On_SymbolChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as Array_Settings_SelectorControl;
            if (control != null)
            {
                control.Set_PropertiesBasedOnSymbol();
            }
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Private methods

        private void InitProperties()
        {
            Dimension_Collection = new ObservableCollection<Array_Dimension>();
        }

        //.Update UI when a new Symbol is received.
        private void Set_PropertiesBasedOnSymbol()
        {
            // Cleared first, so a null or non-array symbol leaves the list empty instead of
            // showing the previous symbol's dimensions.
            Dimension_Collection.Clear();
            if (Symbol != null)
            {
                if (Symbol.IsArray)
                {
                    Set_Symbol_Properties();
                }
            }
        }

        private void Set_Symbol_Properties()
        {
            // Assigning through the properties writes the same values back into Symbol. Loading a
            // symbol therefore raises OnConfigurationChanged once per flag.
            Add_FullArray = Symbol.Add_FullArray;
            Add_ElementIx = Symbol.Add_ElementIx;
            Init_Dimensions_Collection();
            // Dimension_Collection keeps the same instance, so this notification prompts bindings
            // to read the list again after it has been refilled.
            OnPropertyChanged("Dimension_Collection");
        }

        //.Create the Dimensions of the Array from Symbol.ArrayDimensions. If we already have elements selected for any of the
        //dimensions of this array, we should carry that information in order to maintain the 'Last' user selection between master symbol
        //view refreshes.
        private void Init_Dimensions_Collection()
        {
            // The stored selection is used only when ArraySelectedIndexes has one entry per
            // dimension. For example, dimensions [4, 3] with selections [2, 1] start at 2 and 1,
            // while a one-entry selection list starts both at 0.
            if (Symbol.ArrayDimensions != null && Dimension_Collection != null)
            {
                Dimension_Collection.Clear();
                for (var i = 0; i < Symbol.ArrayDimensions.Count; i++)
                {
                    var dimensionLength = Symbol.ArrayDimensions[i];
                    var currentSelectedIx = 0;
                    if (Symbol.ArraySelectedIndexes != null)
                    {
                        if (Symbol.ArraySelectedIndexes.Count == Symbol.ArrayDimensions.Count)
                        {
                            currentSelectedIx = Symbol.ArraySelectedIndexes[i];
                        }
                    }
                    // SelectedIx is set in the initialiser before the handler is attached, so
                    // building the list does not raise OnIndexChanged or mark the symbol changed.
                    var newDimension = new Array_Dimension
                                       {
                                           Index = i,
                                           Dimension_Length = dimensionLength,
                                           SelectedIx = currentSelectedIx,
                                           ArrayDimensionsCount = Symbol.ArrayDimensions.Count
                                       };
                    newDimension.OnIndexChanged -= NewDimension_OnIndexChanged;
                    newDimension.OnIndexChanged += NewDimension_OnIndexChanged;
                    Dimension_Collection.Add(newDimension);
                }
            }
        }

        private void NewDimension_OnIndexChanged(int dimension, int selectedIx)
        {
            // With no selection list on the symbol, a user change is kept only in the
            // Array_Dimension and nothing is notified.
            if (Symbol.ArraySelectedIndexes != null)
            {
                // Assumes the list is at least as long as the dimension number, which holds when
                // it was sized to ArrayDimensions as above.
                Symbol.ArraySelectedIndexes[dimension] = selectedIx;
                // The symbol is told first, then this control's listeners.
                Symbol.OnConfigurationChanged();
                if (OnConfigurationChanged != null)
                {
                    OnConfigurationChanged();
                }
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Read only by VerifyPropertyName.
        /// </summary>
        private bool ThrowOnInvalidPropertyName { get; set; }

        #endregion

        #region Private methods

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                var args = new PropertyChangedEventArgs(propertyName);
                PropertyChanged(this, args);
            }
        }

        /// <summary>
        /// Calls to this method are removed from builds without DEBUG. It throws only when
        /// ThrowOnInvalidPropertyName is true.
        /// </summary>
        [Conditional("DEBUG")]
        private void VerifyPropertyName(String propertyName)
        {
            // Verify that the property name matches a real,  
            // public, instance property on this object.
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                var msg = "Invalid property name: " + propertyName;
                if (ThrowOnInvalidPropertyName)
                {
                    throw new System.Exception(msg);
                }
            }
        }

        #endregion

        /// <summary>
        /// One row of the dimension selector. It holds the dimension's length and selected element,
        /// and reports user selections upward through OnIndexChanged.
        /// </summary>
        public sealed class Array_Dimension : INotifyPropertyChanged
        {
            #region Private Fields

            #region NotifyProperty Fields

            private int _index;
            private int _selectedIx;
            private int _dimension_Length;

            #endregion

            #endregion

            #region INotifyPropertyChanged Members

            public event PropertyChangedEventHandler PropertyChanged;

            #endregion

            public event OnIndexChangedHandler OnIndexChanged;

            #region NotifyProperty Properties

            public int Index
            {
                get { return _index; }
                set
                {
                    _index = value;
                    OnPropertyChanged("Index");
                }
            }

            /// <summary>
            /// One-based number for display, so dimension 0 is shown as 1.
            /// </summary>
            public int Visual_Ix
            {
                get { return Index + 1; }
            }

            /// <summary>
            /// OnIndexChanged is raised before PropertyChanged, so the symbol is updated before the
            /// view refreshes.
            /// </summary>
            public int SelectedIx
            {
                get { return _selectedIx; }
                set
                {
                    _selectedIx = value;
                    if (OnIndexChanged != null)
                    {
                        OnIndexChanged(Index, _selectedIx);
                    }
                    OnPropertyChanged("SelectedIx");
                }
            }

            public int Dimension_Length
            {
                get { return _dimension_Length; }
                set
                {
                    _dimension_Length = value;
                    OnPropertyChanged("Dimension_Length");
                }
            }

            /// <summary>
            /// With one dimension the label is Element. With two, dimension 0 is Row and dimension
            /// 1 is Column. With three or more the labels are Dimension 1, Dimension 2, and so on.
            /// </summary>
            public String IndexDescription
            {
                get
                {
                    if (ArrayDimensionsCount == 1)
                    {
                        return "Element";
                    }
                    if (ArrayDimensionsCount == 2)
                    {
                        if (Index == 0)
                        {
                            return "Row";
                        }
                        return "Column";
                    }
                    return "Dimension " + (Index + 1).ToString("N0");
                }
            }

            /// <summary>
            /// Highest valid element index; a length of 10 gives 9, and a length of 0 gives -1.
            /// </summary>
            public int Range
            {
                get { return Dimension_Length - 1; }
            }

            /// <summary>
            /// Total dimension count of the array, used only to choose the label above.
            /// </summary>
            public int ArrayDimensionsCount { get; set; }

            #endregion

            #region Properties

            private bool ThrowOnInvalidPropertyName { get; set; }

            #endregion

            #region Private methods

            private void OnPropertyChanged(string propertyName)
            {
                if (PropertyChanged != null)
                {
                    var args = new PropertyChangedEventArgs(propertyName);
                    PropertyChanged(this, args);
                }
            }

            [Conditional("DEBUG")]
            [DebuggerStepThrough]
            private void VerifyPropertyName(String propertyName)
            {
                // Verify that the property name matches a real,  
                // public, instance property on this object.
                if (TypeDescriptor.GetProperties(this)[propertyName] == null)
                {
                    var msg = "Invalid property name: " + propertyName;
                    if (ThrowOnInvalidPropertyName)
                    {
                        throw new System.Exception(msg);
                    }
                }
            }

            #endregion
        }
    }
}
