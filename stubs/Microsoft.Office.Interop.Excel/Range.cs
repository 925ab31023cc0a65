// Stand-in for Excel interop's Range interface.
using System.Collections;

namespace Microsoft.Office.Interop.Excel
{
    public interface Range : IEnumerable
    {
        /// <summary>
        /// The cell at a row and column relative to this range (Excel's default member).
        /// </summary>
        dynamic this[object RowIndex, object ColumnIndex = null] { get; set; }

        int Row { get; }

        int Column { get; }

        int Count { get; }

        Range Rows { get; }

        Range Columns { get; }

        Range EntireColumn { get; }

        Worksheet Worksheet { get; }

        dynamic Value { get; set; }

        dynamic Formula { get; set; }

        string AddressLocal { get; }

        Font Font { get; }

        Borders Borders { get; }

        dynamic HorizontalAlignment { get; set; }

        dynamic VerticalAlignment { get; set; }

        dynamic MergeCells { get; set; }

        dynamic WrapText { get; set; }

        dynamic Orientation { get; set; }

        dynamic AddIndent { get; set; }

        dynamic IndentLevel { get; set; }

        dynamic ShrinkToFit { get; set; }

        dynamic ReadingOrder { get; set; }

        void set_Value(object RangeValueDataType, object value);

        /// <summary>
        /// Every argument is required here; in Excel interop all five are optional.
        /// </summary>
        string get_Address(object RowAbsolute, object ColumnAbsolute, XlReferenceStyle ReferenceStyle, object External, object RelativeTo);

        Range SpecialCells(XlCellType Type, object Value = null);

        /// <summary>
        /// Returns dynamic here, while Excel interop's Merge returns void.
        /// </summary>
        dynamic Merge(object Across = null);

        dynamic InsertIndent(int InsertAmount);

        dynamic AutoFit();
    }
}
