/*
 * Links probe symbols to rows of the symbols definitions sheet and looks up the SpreadsheetCell
 * entries kept in Cells. SetSymbolInSymbolsDefinitionSheet takes the next free row from
 * GetNextAvailableRow, writes the name from SetCustomName and the symbol path into it, blanks the
 * value cell and records a SpreadsheetCell bound to that row. The Find methods match those cells
 * by symbol path, and GetCustomName reads the name back from the row a cell points to.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using Caltalix.Ucprobe.Controls.Spreadsheet.Model.Common;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.Spreadsheet;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using Microsoft.Office.Interop.Excel;

#endregion

namespace Caltalix.Ucprobe.Controls.Spreadsheet.ViewModel
{
    /// <summary>
    ///     View model representing a spreadsheet action..
    /// </summary>
    public partial class SpreadsheetViewModel : IControlViewModel, ISpreadsheetProperties
    {
        #region Custum Names

        /// <summary>
        ///     Sets the symbol in the symbols definition sheet.
        /// </summary>
        private string SetSymbolInSymbolsDefinitionSheet( ProbeSymbol symbol, Workbook activeWorkbook )
        {
            Range symbolRow = GetNextAvailableRow();
            // The free row and the sheet must both exist; otherwise nothing is written, nothing is
            // added to Cells and an empty string is returned.
            if ( symbolRow != null && SymbolsDefinitionsSheet != null )
            {
                Range lastRow =
                    ( Range )SymbolsDefinitionsSheet.Rows[ symbolRow.Row ].Columns[ SymbolValueColumnIx ];
                // The cell is bound to the value column of the new row before any of that row's
                // columns are written.
                var spreadsheetCell = new SpreadsheetCell( symbol, lastRow, ScreenId, this );
                string name = SetCustomName( symbol, lastRow, activeWorkbook );

                //Set cell custom name.
                SymbolsDefinitionsSheet.Rows[ symbolRow.Row ].Columns[ SymbolValueColumnIx ].Value = string.Empty;
                SymbolsDefinitionsSheet.Rows[ symbolRow.Row ].Columns[ CustomNameColumnIx ].Value = name;

                SymbolsDefinitionsSheet.Rows[ symbolRow.Row ].Columns[ SymbolPathColumnIx ].Value = symbol.Path;
                Cells.Add( spreadsheetCell );
                return name;
            }

            return string.Empty;
        }

        /// <summary>
        ///     Finds cell in symbols defs sheet.
        /// </summary>
        private SpreadsheetCell FindSpreadsheetCell( ProbeSymbol symbol )
        {
            try
            {
                // First throws when no cell has this exact path, and the catch turns that or any
                // other exception into null.
                return Cells.First( x => x.SymbolPath.Equals( symbol.Path ) );
            }
            catch ( Exception )
            {
                return null;
            }
        }

        /// <summary>
        ///     Finds the cells with the provided path.
        /// </summary>
        private IEnumerable< SpreadsheetCell > FindSpreadsheetCells( string path )
        {
            try
            {
                // Matches by exact path only, so no match gives an empty sequence rather than
                // null.
                return Cells.Where( x => x.SymbolPath.Equals( path ) );
            }
            catch ( Exception )
            {
                return null;
            }
        }

        /// <summary>
        ///     Finds cell in symbols defs sheet.
        /// </summary>
        private IEnumerable< SpreadsheetCell > FindSpreadsheetCells( ProbeSymbol symbol )
        {
            try
            {
                // Non-struct arrays match by exact path, the same as plain symbols at the end.
                if ( symbol.IsArray && !symbol.IsStruct )
                {
                    return Cells.Where( x => x.SymbolPath.Equals( symbol.Path ) );
                }

                if ( symbol.IsStruct && !symbol.IsArray )
                {
                    // Struct symbols match by substring, so a struct with path "a.b" also returns
                    // cells for "a.b.c" and other paths containing it.
                    return Cells.Where( x => x.SymbolPath.Contains( symbol.Path ) );
                }

                if ( symbol.IsStruct && symbol.IsArray )
                {
                    return Cells.Where( x => x.SymbolPath.Contains( symbol.Path ) );
                }

                return Cells.Where( x => x.SymbolPath.Equals( symbol.Path ) );
            }
            catch ( Exception )
            {
                return null;
            }
        }


        /// <summary>
        ///     Gets the name of the custom.
        /// </summary>
        /// <param name="cell">The cell.</param>
        /// <returns></returns>
        private string GetCustomName( SpreadsheetCell cell )
        {
            // Reads the custom name column of the cell's own row on the cell's own worksheet,
            // which may differ from SymbolsDefinitionsSheet.
            string name = ( cell.CellToUpdate.Worksheet.Rows[ cell.CellToUpdate.Row ].Columns[ CustomNameColumnIx ] ).Value;
            return name;
        }

        #endregion
    }
}
