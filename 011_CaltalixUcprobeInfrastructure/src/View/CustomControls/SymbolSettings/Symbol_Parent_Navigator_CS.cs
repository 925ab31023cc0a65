/*
 * User control that shows the parent chain of the ProbeSymbol in its Symbol dependency property as
 * a list ending with the symbol itself. Assigning Symbol rebuilds the list and raises
 * PropertyChanged. A view that invokes the OnSelectedParent command passes the chosen entry to
 * OnParentSelected subscribers, which can then navigate to it.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Windows.Media.TextFormatting;
using System.Collections.Generic;
using Microsoft.Practices.Prism.Commands;
using Caltalix.Ucprobe.Symbols.Common.Definition;

namespace Caltalix.Ucprobe.Infrastructure.View.CustomControls.SymbolSettings
{
    /// <summary>
    /// Interaction logic for Symbol_Parent_Navigator.xaml
    /// </summary>
    [CLSCompliant(false)]
    public partial class Symbol_Parent_Navigator : UserControl, INotifyPropertyChanged
    {
        public Symbol_Parent_Navigator()
        {
            this.InitializeComponent();
            this.InitProperties();
        }

        /// <summary>
        /// Calls On_SymbolChanged when a different symbol is assigned, which rebuilds
        /// ParentCollection.
        /// </summary>
        public static readonly DependencyProperty SymbolProperty =
            DependencyProperty.Register("Symbol",
                typeof(ProbeSymbol),
                typeof(Symbol_Parent_Navigator),
                new PropertyMetadata(On_SymbolChanged));

        private List<ProbeSymbol> _parentCollection;

        public ProbeSymbol Symbol
        {
            get { return (ProbeSymbol)GetValue(SymbolProperty); }
            set { SetValue(SymbolProperty, value); }
        }

        public delegate void OnParentSelectedDelegate(ProbeSymbol parent);
        public event OnParentSelectedDelegate OnParentSelected;

        /// <summary>
        /// Created in InitProperties from the constructor, so it exists before the view binds to
        /// it.
        /// </summary>
        public DelegateCommand<ProbeSymbol> OnSelectedParent { get; set; }

        private void InitProperties()
        {
            // The command only forwards its argument. It does no checking, and nothing happens
            // when OnParentSelected has no subscribers.
            this.OnSelectedParent = new DelegateCommand<ProbeSymbol>(this.On_SelectedParentChanged);
        }

        /// <summary>
        /// The setter raises no PropertyChanged. Set_PropertiesBasedOnSymbol notifies after
        /// building the list.
        /// </summary>
        public List<ProbeSymbol> ParentCollection
        {
            get { return _parentCollection; }
            set { _parentCollection = value; }
        }

        private void On_SelectedParentChanged(ProbeSymbol obj)
        {
            if (OnParentSelected != null)
                this.OnParentSelected(obj);
        }

        private static void On_SymbolChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is Symbol_Parent_Navigator)
            {
                (d as Symbol_Parent_Navigator).Set_PropertiesBasedOnSymbol();
            }
        }

        private void Set_PropertiesBasedOnSymbol()
        {
            // A null symbol keeps the previous list on display.
            if (this.Symbol != null)
            {
                // Symbol.ParentCollection builds a new list of clones on every read, so Reverse and
                // Add change only this navigator's copy, never the symbol's parent chain.
                this.ParentCollection = this.Symbol.ParentCollection;
                // Reverses the order, then appends a clone of the current symbol. A chain read as
                // [A, B] becomes [B, A, clone of Symbol], so the symbol itself is the last entry.
                this.ParentCollection.Reverse();
                this.ParentCollection.Add(this.Symbol.Clone() as ProbeSymbol);

                OnPropertyChanged("ParentCollection");
            }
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
        /// Compiled only into DEBUG builds. It throws for an unknown name only when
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
