/*
 * Holds a ProbeSymbol dependency property for the pointer settings view, in the same form as the
 * array and bit-field selectors. Assigning Symbol routes through On_SymbolChanged to
 * Set_PropertiesBasedOnSymbol. Like InitProperties, that method has an empty body, so a new symbol
 * changes no other state here. The PropertyChanged plumbing is present but never raised by this
 * class.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using Caltalix.Ucprobe.Symbols.Common.Definition;

namespace Caltalix.Ucprobe.Infrastructure.View.CustomControls.SymbolSettings
{
    [CLSCompliant(false)]
    public partial class Pointer_Settings_SelectorControl : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Every assignment, including one from a XAML binding, runs On_SymbolChanged for the
        /// instance.
        /// </summary>
        public static readonly DependencyProperty SymbolProperty = DependencyProperty.Register("Symbol",
                                                                                               typeof (ProbeSymbol),
                                                                                               typeof (
                                                                                                   Pointer_Settings_SelectorControl
                                                                                                   ),
                                                                                               new PropertyMetadata(
                                                                                                   On_SymbolChanged));

        public Pointer_Settings_SelectorControl()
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

        #region Dependency Property Callbacks

        /// <summary>
        /// d is cast with as, so any other DependencyObject is ignored rather than raising an
        /// exception.
        /// </summary>
        private static void On_SymbolChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as Pointer_Settings_SelectorControl;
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
        }

        private void Set_PropertiesBasedOnSymbol()
        {
        }

        #endregion

        #region Properties

        private bool ThrowOnInvalidPropertyName { get; set; }

        #endregion

        #region Private methods

        /// <summary>
        /// Does nothing when no listener is attached.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                var args = new PropertyChangedEventArgs(propertyName);
                PropertyChanged(this, args);
            }
        }

        /// <summary>
        /// Calls are removed from builds without DEBUG. It looks the name up through TypeDescriptor
        /// and throws only when ThrowOnInvalidPropertyName is true.
        /// </summary>
        [Conditional("DEBUG")]
        private void VerifyPropertyName(String propertyName)
        {
            // Verify that the property name matches a real,  
            // public, instance property on this object.
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                String msg = "Invalid property name: " + propertyName;
                if (ThrowOnInvalidPropertyName)
                {
                    throw new System.Exception(msg);
                }
            }
        }

        #endregion
    }
}
