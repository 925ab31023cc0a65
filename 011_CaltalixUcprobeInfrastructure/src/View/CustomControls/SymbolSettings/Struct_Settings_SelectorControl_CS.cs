/*
 * User control for picking struct settings of the ProbeSymbol in its Symbol dependency property:
 * whether to add the full structure or a single member, and which member. Assigning Symbol, or
 * calling SymbolSettings_OnConfigurationChanged, copies the flags and member list from a struct
 * symbol into the control and raises PropertyChanged for each. After that, flag setters write back
 * into the symbol. Choosing a member records it on the symbol, makes the symbol its parent, and
 * notifies OnSelectedMemberChanged subscribers before the PropertyChanged event.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Windows.Media.TextFormatting;
using Telerik.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Effects;

namespace Caltalix.Ucprobe.Infrastructure.View.CustomControls.SymbolSettings
{
    /// <summary>
    /// Interaction logic for Struct_Settings_SelectorControl.xaml
    /// </summary>
    [CLSCompliant(false)]
    public partial class Struct_Settings_SelectorControl : UserControl, INotifyPropertyChanged
    {
        public Struct_Settings_SelectorControl()
        {
            InitializeComponent();
            InitProperties();
        }

        /// <summary>
        /// Runs On_SymbolChanged whenever a different ProbeSymbol is assigned.
        /// </summary>
        public static readonly DependencyProperty SymbolProperty =
            DependencyProperty.Register("Symbol", 
                typeof(ProbeSymbol), 
                typeof(Struct_Settings_SelectorControl), 
                new PropertyMetadata(On_SymbolChanged));


        private bool _addFullStructure;
        private bool _addStructureMember;
        private bool _structSettingsAllowed;
        private ProbeSymbol _selectedStructureMember;

        public ProbeSymbol Symbol
        {
            get { return (ProbeSymbol)GetValue(SymbolProperty); }
            set { SetValue(SymbolProperty, value); }
        }

        /// <summary>
        /// Writes through to the current symbol. The setter raises no PropertyChanged, so the view
        /// only refreshes when Set_Symbol_Properties raises it.
        /// </summary>
        public bool Add_FullStructure
        {
            get { return _addFullStructure; }
            set {
                _addFullStructure = value;
                if (Symbol != null) Symbol.Add_FullStructure = value;
            }
        }

        public bool Add_StructureMember
        {
            get { return _addStructureMember; }
            set {
                _addStructureMember = value;
                if (Symbol != null) Symbol.Add_StructureMember = value;
            }
        }

        public bool StructSettingsAllowed
        {
            get { return _structSettingsAllowed; }
            set {
                _structSettingsAllowed = value;
                OnPropertyChanged("StructSettingsAllowed");
            }
        }

        /// <summary>
        /// Replaced with a new collection on every sync, so bindings depend on the PropertyChanged
        /// raised for it.
        /// </summary>
        public ObservableCollection<ProbeSymbol> StructureMembers { get; set; }

        public ProbeSymbol SelectedStructureMember
        {
            get { return _selectedStructureMember; }
            set {
                _selectedStructureMember = value;
                // Symbol is dereferenced without a check, so a member must only be selected after
                // Symbol is set.
                Symbol.SelectedStructureMember = _selectedStructureMember;

                if(_selectedStructureMember != null)
                {
                    // Links the chosen member back to this symbol. A null selection clears the
                    // symbol's member and skips this link.
                    _selectedStructureMember.Parent = Symbol;
                }

                if(OnSelectedMemberChanged != null)
                {
                    this.OnSelectedMemberChanged(_selectedStructureMember);
                }

                OnPropertyChanged("SelectedStructureMember");
            }
        }

        public delegate void OnStructureMemberSelectedDelegate(ProbeSymbol structureMember);
        public event OnStructureMemberSelectedDelegate OnSelectedMemberChanged;

        /// <summary>
        /// Static callback required by the dependency property system. It forwards to the instance
        /// that changed.
        /// </summary>
        private static void On_SymbolChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is Struct_Settings_SelectorControl)
            {
                (d as Struct_Settings_SelectorControl).Set_PropertiesBasedOnSymbol();
            }
        }

        /// <summary>
        /// Re-reads the symbol's settings when they change inside the same symbol instance, which
        /// would not trigger the dependency property callback.
        /// </summary>
        public void SymbolSettings_OnConfigurationChanged()
        {
            Set_PropertiesBasedOnSymbol();
        }

        #region Init Functions

        private void InitProperties()
        {
            StructureMembers = new ObservableCollection<ProbeSymbol>();
        }

        private void Set_PropertiesBasedOnSymbol()
        {
            // A null or non-struct symbol leaves the previous flags and members in place.
            if (Symbol != null && Symbol.IsStruct)
            {
                Set_Symbol_Properties();
            }
        }
        #endregion

        private void Set_Symbol_Properties()
        {
            Add_FullStructure = Symbol.Add_FullStructure;
            Add_StructureMember = Symbol.Add_StructureMember;

            // Empties the old collection so views still bound to it show nothing, then swaps in a
            // copy of the symbol's members.
            StructureMembers.Clear();
            StructureMembers = new ObservableCollection<ProbeSymbol>(Symbol.StructureMembers);
            
            // Set through the field so notifications are raised together at the end. A whole array
            // is excluded, but a single element of an array is allowed.
            _structSettingsAllowed = true;

            if(Symbol.IsArray && !Symbol.IsAnArrayElement) 
                _structSettingsAllowed = false;

            // Raised only after all values are set, so bindings never see a half-updated state.
            OnPropertyChanged("Add_FullStructure");
            OnPropertyChanged("Add_StructureMember");
            OnPropertyChanged("StructSettingsAllowed");
            OnPropertyChanged("StructureMembers");
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            var handler = this.PropertyChanged;

            if (handler != null)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

        /// <summary>
        /// Calls are compiled only in DEBUG builds. A bad name throws only when
        /// ThrowOnInvalidPropertyName is true.
        /// </summary>
        [Conditional("DEBUG")]
        private void VerifyPropertyName(string propertyName)
        {
            // verify that the property name matches a real, public, instance property on this object
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName;

                if (this.ThrowOnInvalidPropertyName)
                    throw new System.Exception(msg);
            }
        }

        private bool ThrowOnInvalidPropertyName { get; set; }
    }
}
