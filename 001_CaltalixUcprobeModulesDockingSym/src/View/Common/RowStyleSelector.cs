/*
 * Chooses a row style from the flags of a ProbeSymbol. The flags are tested in a fixed order and
 * the first match wins. Items that are not ProbeSymbol, or that match no flag, get
 * NormalSymbolStyle.
 */
using System.Windows;
using System.Windows.Controls;
using Caltalix.Ucprobe.Symbols.Common.Definition;

namespace Caltalix.Ucprobe.Modules.Docking.SymbolBrowser.View.Common
{
    public sealed class RowStyleSelector : StyleSelector
    {
        /// <summary>
        /// These styles are settable properties, and any style that is never assigned is returned
        /// as null.
        /// </summary>
        public Style IsComplexTypeStyle { get; set; }
        public Style IsArrayTypeStyle { get; set; }
        public Style IsSymbolFileStyle {get; set;}
        public Style NormalSymbolStyle {get;set;}

        public override Style SelectStyle(object item, DependencyObject container)
        {
            if (item is ProbeSymbol)
            {
                ProbeSymbol row = item as ProbeSymbol;
                // Order matters here. A symbol that is both an array and a struct gets
                // IsArrayTypeStyle.
                if (row.IsArray)
                    return IsArrayTypeStyle;
                else if (row.IsStruct)
                    return IsComplexTypeStyle;
                else if(row.IsSymbolFile)
                    return IsSymbolFileStyle;
            }
            return NormalSymbolStyle;
        }
    }
}
