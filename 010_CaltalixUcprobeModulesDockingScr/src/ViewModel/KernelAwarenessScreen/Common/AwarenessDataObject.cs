/*
 * Holds one row of a kernel awareness grid: a header, symbol identity, raw and formatted values, a
 * foreground colour and flags for styling and row kind. The formatted values are gated by
 * IsSymbolOnDataSource. When it is true, FormattedValue and FormattedAuxValue read and write
 * private backing fields. When it is false, writes are dropped and reads return fixed text. So set
 * IsSymbolOnDataSource before assigning formatted values, or the assignments are lost.
 */
using System.Windows.Media;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.KernelAwarenessScreen.Common
{
    [System.Diagnostics.DebuggerDisplay("SymbolPath={SymbolPath}, SymbolName={SymbolName}")]
    public sealed class AwarenessDataObject
    {
        /// <summary>
        /// Text that FormattedValue returns for a row with a symbol name that is not on the data
        /// source.
        /// </summary>
        private const string FeatureNotEnable = "Feature Not Enabled";
        private const string NotApplied = "N/A";

        /// <summary>
        /// All three constructors set every string member to empty and every flag to false. They
        /// differ only in the colour and the header-only flag. Here the colour defaults to
        /// transparent.
        /// </summary>
        public AwarenessDataObject()
        {
            Header = string.Empty;
            DataObjectValue = string.Empty;
            DataObjectAuxValue = string.Empty;
            SymbolId = string.Empty;
            SymbolName = string.Empty;
            SymbolPath = string.Empty;
            FormattedValue = string.Empty;
            FormattedAuxValue = string.Empty;
            IsStyleEnabled = false;
            IsSymbolOnDataSource = false;
            IsOnlyHeaderObject = false;
            Description = string.Empty;
            ForeGroundColor = Colors.Transparent;
        }

        /// <summary>
        /// Same defaults as the parameterless constructor, but with a caller-chosen foreground
        /// colour.
        /// </summary>
        public AwarenessDataObject(Color foregroundColor)
        {
            Header = string.Empty;
            DataObjectValue = string.Empty;
            DataObjectAuxValue = string.Empty;
            SymbolId = string.Empty;
            SymbolName = string.Empty;
            SymbolPath = string.Empty;
            FormattedValue = string.Empty;
            FormattedAuxValue = string.Empty;
            IsStyleEnabled = false;
            IsSymbolOnDataSource = false;
            IsOnlyHeaderObject = false;
            Description = string.Empty;
            ForeGroundColor = foregroundColor;
        }

        /// <summary>
        /// For a header-only row, FormattedValue reads as empty unless IsSymbolOnDataSource is
        /// later set to true.
        /// </summary>
        public AwarenessDataObject(bool onlyHeaderObject)
        {
            Header = string.Empty;
            DataObjectValue = string.Empty;
            DataObjectAuxValue = string.Empty;
            SymbolId = string.Empty;
            SymbolName = string.Empty;
            SymbolPath = string.Empty;
            FormattedValue = string.Empty;
            FormattedAuxValue = string.Empty;
            IsStyleEnabled = false;
            IsSymbolOnDataSource = false;
            IsOnlyHeaderObject = onlyHeaderObject;
            Description = string.Empty;
            ForeGroundColor = Colors.Transparent;
        }

        public string Header { get; set; }

        public object DataObjectValue { get; set; }

        /// <summary>
        /// Backing store for FormattedValue. It is separate from the public DataObjectValue
        /// property, so writing one does not change the other.
        /// </summary>
        private object dataObjectValue = null;

        private object dataObjectAuxValue = null;

        public string Description { get; set; }

        /// <summary>
        /// The data source flag is checked first, so IsOnlyHeaderObject has no effect once a row is
        /// on the data source. Example: flag false, not header-only, SymbolName "x" gives "Feature
        /// Not Enabled"; the same with an empty SymbolName gives an empty string.
        /// </summary>
        public object FormattedValue
        {
            get
            {
                if (IsSymbolOnDataSource)
                {
                    return dataObjectValue;
                }
                else if (IsOnlyHeaderObject)
                {
                    return string.Empty;
                }
                else if (SymbolName.Equals(string.Empty))
                {
                    return string.Empty;
                }
                else
                    return FeatureNotEnable;
            }
            // Assignments made while IsSymbolOnDataSource is false are discarded, not kept for
            // later.
            set
            {
                if (IsSymbolOnDataSource)
                    dataObjectValue = value;
            }
        }

        /// <summary>
        /// Unlike FormattedValue, this has no feature-not-enabled text: any row not on the data
        /// source reads as empty.
        /// </summary>
        public object FormattedAuxValue
        {
            get
            {
                if (IsSymbolOnDataSource)
                {
                    return dataObjectAuxValue;
                }
                return string.Empty;
            }
            set
            {
                if (IsSymbolOnDataSource)
                    dataObjectAuxValue = value;
            }
        }

        public Color ForeGroundColor { get; set; }

        public object DataObjectAuxValue { get; set; }

        public string SymbolId { get; set; }

        public string SymbolName { get; set; }

        public string SymbolPath { get; set; }

        public bool IsStyleEnabled { get; set; }

        public bool IsSymbolOnDataSource { get; set; }

        public bool IsOnlyHeaderObject { get; set; }

        public string ReferencedStructureMember { get; set; }
    }
}
