/*
 * Holds one row of a memory dump, up to 32 bytes, as display strings that a view can bind to at
 * one-, two- or four-byte widths, plus a printable-character rendering of the same bytes. Callers
 * set BytesConfigured, DataRepresentation and Units, then pass the raw bytes to SetRowValue.
 * SetRowValue formats each byte through Get_Column_Value and assigns it to the matching
 * Column_N_1x setter. Each setter stores the text and raises a change notification for the width
 * Units selects, then one for ASCII_Value. The two- and four-byte properties are rebuilt on every
 * read by joining single-byte texts with the higher-index byte first. The _Configured flags derive
 * from BytesConfigured alone and tell a view which columns lie inside the row.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;

using Caltalix.Ucprobe.Infrastructure.ViewModel;

using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.MemoryDumpScreen;



namespace Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.MemoryDumpScreen.Common{
    /// <summary>
    /// Derives from ViewModelBase for OnPropertyChanged. Each byte's text lives in its own field so
    /// that every width has a property a view can bind to by name. The names passed to
    /// OnPropertyChanged must match those property names exactly, or the bound cells won't refresh.
    /// </summary>
    public class MemDump_Row : ViewModelBase { 

        #region Private Members
        /// <summary>
        /// Byte positions 0 through 31 within the row. SetRowValue switches on them to route each
        /// byte to its field. From Column_9 onward, the _Configured flags reuse the next position's
        /// constant as a byte count: for example, Column_9_1x_Configured tests BytesConfigured
        /// &gt;= Column_A_1x_Ix, which means at least 10 bytes.
        /// </summary>
        private const Int32 Column_0_1x_Ix  = 0;
        private const Int32 Column_1_1x_Ix  = 1;
        private const Int32 Column_2_1x_Ix  = 2;
        private const Int32 Column_3_1x_Ix  = 3;
        private const Int32 Column_4_1x_Ix  = 4;
        private const Int32 Column_5_1x_Ix  = 5;
        private const Int32 Column_6_1x_Ix  = 6;
        private const Int32 Column_7_1x_Ix  = 7;
        private const Int32 Column_8_1x_Ix  = 8;
        private const Int32 Column_9_1x_Ix  = 9;
        private const Int32 Column_A_1x_Ix  = 10;
        private const Int32 Column_B_1x_Ix  = 11;
        private const Int32 Column_C_1x_Ix  = 12;
        private const Int32 Column_D_1x_Ix  = 13;
        private const Int32 Column_E_1x_Ix  = 14;
        private const Int32 Column_F_1x_Ix  = 15;
        private const Int32 Column_10_1x_Ix = 16;
        private const Int32 Column_11_1x_Ix = 17;
        private const Int32 Column_12_1x_Ix = 18;
        private const Int32 Column_13_1x_Ix = 19; 
        private const Int32 Column_14_1x_Ix = 20;
        private const Int32 Column_15_1x_Ix = 21;
        private const Int32 Column_16_1x_Ix = 22;
        private const Int32 Column_17_1x_Ix = 23;
        private const Int32 Column_18_1x_Ix = 24;
        private const Int32 Column_19_1x_Ix = 25;
        private const Int32 Column_1A_1x_Ix = 26;
        private const Int32 Column_1B_1x_Ix = 27;
        private const Int32 Column_1C_1x_Ix = 28;
        private const Int32 Column_1D_1x_Ix = 29;
        private const Int32 Column_1E_1x_Ix = 30;
        private const Int32 Column_1F_1x_Ix = 31;

        /// <summary>
        /// Formatted text of each byte, as produced by Get_Column_Value. They start as empty
        /// strings, never null, so unset columns and the two- and four-byte views built from them
        /// read as empty text.
        /// </summary>
        private String column_0_1x = String.Empty;
        private String column_1_1x = String.Empty;
        private String column_2_1x = String.Empty;
        private String column_3_1x = String.Empty;
        private String column_4_1x = String.Empty;
        private String column_5_1x = String.Empty;
        private String column_6_1x = String.Empty;
        private String column_7_1x = String.Empty;
        private String column_8_1x = String.Empty;
        private String column_9_1x = String.Empty;
        private String column_A_1x = String.Empty;
        private String column_B_1x = String.Empty;
        private String column_C_1x = String.Empty;
        private String column_D_1x = String.Empty;
        private String column_E_1x = String.Empty;
        private String column_F_1x = String.Empty;
        private String column_10_1x = String.Empty;
        private String column_11_1x = String.Empty;
        private String column_12_1x = String.Empty;
        private String column_13_1x = String.Empty;
        private String column_14_1x = String.Empty;
        private String column_15_1x = String.Empty;
        private String column_16_1x = String.Empty;
        private String column_17_1x = String.Empty;
        private String column_18_1x = String.Empty;
        private String column_19_1x = String.Empty;
        private String column_1A_1x = String.Empty;
        private String column_1B_1x = String.Empty;
        private String column_1C_1x = String.Empty;
        private String column_1D_1x = String.Empty;
        private String column_1E_1x = String.Empty;
        private String column_1F_1x = String.Empty;

        /// <summary>
        /// Unlike the column fields, both start as null. They change only through their setters,
        /// which notify only on a real change.
        /// </summary>
        private String memoryAddress;
        private String symbolPath;
        #endregion


        #region Internal Members
        /// <summary>
        /// Chooses which property name a column setter reports as changed: the byte's own
        /// single-byte name under X1, its pair under X2, or its four-byte group under X4.
        /// </summary>
        internal MemoryDumpScreenViewModel.MemDump_Units         Units              { get; set; } //These units are currently configured to display.
        /// <summary>
        /// Read by Get_Column_Value at the moment each byte is formatted. Changing it later does
        /// not reformat text already stored; the new representation appears only after the next
        /// SetRowValue call.
        /// </summary>
        internal MemDump_DataRepresentation                      DataRepresentation { get; set; }

        /// <summary>
        /// Row width in bytes. SetRowValue accepts only arrays of exactly this length, and every
        /// _Configured flag compares against it. Setting it raises no change notification. Above
        /// 32, positions past 31 match no case in SetRowValue, and Column_1F_1x_Configured becomes
        /// false because it tests for exactly 32.
        /// </summary>
        public Int32 BytesConfigured { get; set; }
        #endregion
         
        #region Public Members
        /// <summary>
        /// Computed fresh on each read, never cached. Every column setter raises a notification for
        /// this name, so a bound view re-reads it after any byte text changes.
        /// </summary>
        public String ASCII_Value
        {
            get { return Get_ASCII_Data(); }
        }

        /// <summary>
        /// The setter compares with the stored string and notifies only when the value differs, so
        /// assigning the same address twice causes no refresh.
        /// </summary>
        public String MemoryAddress
        {
            get
            {
                return this.memoryAddress;
            }
            set
            {
                if (this.memoryAddress != value)
                {
                    this.memoryAddress = value;
                    this.OnPropertyChanged("MemoryAddress");
                }
            }
        }
        /// <summary>
        /// Follows the same compare-then-notify pattern as MemoryAddress. No other member of this
        /// class reads it.
        /// </summary>
        public String SymbolPath
        {
            get
            {
                return this.symbolPath;
            }
            set
            {
                if (this.symbolPath != value)
                {
                    this.symbolPath = value;
                    this.OnPropertyChanged("SymbolPath");
                }
            }
        }
        #endregion

        #region Private Properties
        /// <summary>
        /// Holds the very array passed to SetRowValue, not a copy. Later changes to the caller's
        /// array therefore show up in ASCII_Value on its next read, but not in the column texts,
        /// which were formatted once.
        /// </summary>
        private byte[] RowData { get; set; }
        #endregion


        #region Constructor
        /// <summary>
        /// RowData stays null here, so ASCII_Value reads empty until SetRowValue accepts a row.
        /// </summary>
        public MemDump_Row()
            : base() {

            // Every column field gets the same empty string its initializer already gave it. Units
            // and DataRepresentation keep their enum default values until assigned.
            String _s = String.Empty;

            this.column_0_1x = _s;
            this.column_1_1x = _s;
            this.column_2_1x = _s;
            this.column_3_1x = _s;
            this.column_4_1x = _s;
            this.column_5_1x = _s;
            this.column_6_1x = _s;
            this.column_7_1x = _s;
            this.column_8_1x = _s;
            this.column_9_1x = _s;
            this.column_A_1x = _s;
            this.column_B_1x = _s;
            this.column_C_1x = _s;
            this.column_D_1x = _s;
            this.column_E_1x = _s;
            this.column_F_1x = _s;
            this.column_10_1x = _s;
            this.column_11_1x = _s;
            this.column_12_1x = _s;
            this.column_13_1x = _s;
            this.column_14_1x = _s;
            this.column_15_1x = _s;
            this.column_16_1x = _s;
            this.column_17_1x = _s;
            this.column_18_1x = _s;
            this.column_19_1x = _s;
            this.column_1A_1x = _s;
            this.column_1B_1x = _s;
            this.column_1C_1x = _s;
            this.column_1D_1x = _s;
            this.column_1E_1x = _s;
            this.column_1F_1x = _s;
        }
        #endregion

        #region Internal Methods
        /// <summary>
        /// Formats and publishes one row of bytes. dataRow must not be null, since its Length is
        /// read before anything else. An array whose length differs from BytesConfigured is ignored
        /// entirely, leaving RowData and every column text as they were.
        /// </summary>
        internal void SetRowValue(byte[] dataRow){
            if( this.BytesConfigured == dataRow.Length){
                // RowData is replaced only after the length check passes. Get_ASCII_Data's own
                // length test therefore holds until BytesConfigured is changed.
                this.RowData = dataRow;
                // Each byte goes through the public setter rather than the field, so notifications
                // fire per column; a 16-byte row raises up to 16 column notifications and 16
                // ASCII_Value notifications. Positions at or past BytesConfigured are not touched
                // and keep whatever text an earlier, wider row wrote there.
                for(Int32 _i = 0; _i < this.BytesConfigured; _i++){
                    byte _b = this.RowData[_i];
                    // Maps a position to its column; positions 32 and above match no case and are
                    // dropped. Example in hex mode: byte 0x0A at position 3 becomes "0A" in
                    // Column_3_1x.
                    switch (_i){
                        case Column_0_1x_Ix:
                            this.Column_0_1x = Get_Column_Value(_b);
                        break;
                        case Column_1_1x_Ix:
                            this.Column_1_1x = Get_Column_Value(_b);
                        break;
                        case Column_2_1x_Ix:
                            this.Column_2_1x = Get_Column_Value(_b);
                        break;
                        case Column_3_1x_Ix:
                            this.Column_3_1x = Get_Column_Value(_b);
                        break;
                        case Column_4_1x_Ix:
                            this.Column_4_1x = Get_Column_Value(_b);
                        break;
                        case Column_5_1x_Ix:
                            this.Column_5_1x = Get_Column_Value(_b);
                        break;
                        case Column_6_1x_Ix:
                            this.Column_6_1x = Get_Column_Value(_b);
                        break;
                        case Column_7_1x_Ix:
                            this.Column_7_1x = Get_Column_Value(_b);
                        break;
                        case Column_8_1x_Ix:
                            this.Column_8_1x = Get_Column_Value(_b);
                        break;
                        case Column_9_1x_Ix:
                            this.Column_9_1x = Get_Column_Value(_b);
                        break;
                        case Column_A_1x_Ix:
                            this.Column_A_1x = Get_Column_Value(_b);
                        break;
                        case Column_B_1x_Ix:
                            this.Column_B_1x = Get_Column_Value(_b);
                        break;
                        case Column_C_1x_Ix:
                            this.Column_C_1x = Get_Column_Value(_b);
                        break;
                        case Column_D_1x_Ix:
                            this.Column_D_1x = Get_Column_Value(_b);
                        break;
                        case Column_E_1x_Ix:
                            this.Column_E_1x = Get_Column_Value(_b);
                        break;
                        case Column_F_1x_Ix:
                            this.Column_F_1x = Get_Column_Value(_b);
                        break;
                        case Column_10_1x_Ix:
                            this.Column_10_1x = Get_Column_Value(_b);
                        break;
                        case Column_11_1x_Ix:
                            this.Column_11_1x = Get_Column_Value(_b);
                        break;
                        case Column_12_1x_Ix:
                            this.Column_12_1x = Get_Column_Value(_b);
                        break;
                        case Column_13_1x_Ix:
                            this.Column_13_1x = Get_Column_Value(_b);
                        break;
                        case Column_14_1x_Ix:
                            this.Column_14_1x = Get_Column_Value(_b);
                        break;
                        case Column_15_1x_Ix:
                            this.Column_15_1x = Get_Column_Value(_b);
                        break;
                        case Column_16_1x_Ix:
                            this.Column_16_1x = Get_Column_Value(_b);
                        break;
                        case Column_17_1x_Ix:
                            this.Column_17_1x = Get_Column_Value(_b);
                        break;
                        case Column_18_1x_Ix:
                            this.Column_18_1x = Get_Column_Value(_b);
                        break;
                        case Column_19_1x_Ix:
                            this.Column_19_1x = Get_Column_Value(_b);
                        break;
                        case Column_1A_1x_Ix:
                            this.Column_1A_1x = Get_Column_Value(_b);
                        break;
                        case Column_1B_1x_Ix:
                            this.Column_1B_1x = Get_Column_Value(_b);
                        break;
                        case Column_1C_1x_Ix:
                            this.Column_1C_1x = Get_Column_Value(_b);
                        break;
                        case Column_1D_1x_Ix:
                            this.Column_1D_1x = Get_Column_Value(_b);
                        break;
                        case Column_1E_1x_Ix:
                            this.Column_1E_1x = Get_Column_Value(_b);
                        break;
                        case Column_1F_1x_Ix:
                            this.Column_1F_1x = Get_Column_Value(_b);
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Returns empty when no row has been accepted yet. It also returns empty when
        /// BytesConfigured no longer matches the stored array's length, for example after switching
        /// from 16 to 8 bytes without a new SetRowValue.
        /// </summary>
        private String Get_ASCII_Data(){
            // Both conditions are checked so that a stale array of the wrong width is never
            // rendered.
            if(this.RowData != null && this.RowData.Length == this.BytesConfigured){
                return getASCIIData(this.RowData);
            }
            return String.Empty;
        }
        /// <summary>
        /// Produces exactly one output character per byte, so the result is as long as the array
        /// and lines up with the column cells.
        /// </summary>
        private String getASCIIData(Byte[] currentInformation){
            StringBuilder strB;
            String intValue, charValue;
            Int32 _j = 0;
            strB = new StringBuilder();
            intValue = String.Empty;
            charValue = String.Empty;
            // _i drives the loop. _j counts appended characters and is used only for the
            // early-exit test below.
            for (Int32 _i = 0; _i < currentInformation.Length; _i++){
                // Round-trips each byte through decimal text and hexadecimal text back to the same
                // number, then takes the character with that code. Example: 0x41 gives "65", then
                // "41", then 65 again, and finally 'A'. Byte values 128 to 255 map to the
                // characters with those code points.
                intValue = currentInformation[_i].ToString();
                intValue = String.Format("{0:X}", Int32.Parse(intValue));
                charValue = Convert.ToString(Convert.ToChar(Int32.Parse(intValue, System.Globalization.NumberStyles.HexNumber)));
                //Validate if it is alphabet , digit , symbol, punctuation.
                if (!ValidateChar(char.Parse(charValue))){
                    //Replace all non- validatable characters with the default one .
                    charValue = ".";
                }
                // After this increment _j equals _i + 1. The test below therefore fires only on
                // the last byte, where it sets _i to Length; the loop would end there anyway, so
                // each byte is still handled once.
                _j++;
                strB.Append(charValue);
                if (currentInformation.Length <= _j){
                    _i = currentInformation.Length;
                }
            }// Ending of the for loop .....
            // With bytes 48 20 21 the result is "H.!", because the space fails ValidateChar.
            return strB.ToString();
        }
        /// <summary>
        /// Keeps letters, digits, punctuation and symbols. Everything else makes the caller
        /// substitute '.', including the space character, tabs, other control codes and separators
        /// such as 0xA0.
        /// </summary>
        private Boolean ValidateChar(char character){
            Boolean _b = false;
            // Checks run in order, but the three accepted categories don't overlap, so the order
            // doesn't change the result.
            if (char.IsLetterOrDigit(character)){
                _b = true;
            }else if (char.IsPunctuation(character)){
                _b = true;
            }else if (char.IsSymbol(character)){
                _b = true;
            }else{
                _b = false; ;
            }
            return _b;
        }
        
        /// <summary>
        /// Formats one byte for display according to DataRepresentation. Any DataRepresentation
        /// other than Hex or Dec leaves the result empty, and any exception is swallowed, so the
        /// column shows an empty string instead of failing the whole row.
        /// </summary>
        private String Get_Column_Value(byte value){
            String _s = String.Empty;
            try{
                // A byte widens to 0..255, so both format paths work on a small non-negative int.
                Int32 _number = Convert.ToInt32(value);
                switch (this.DataRepresentation){
                    case MemDump_DataRepresentation.Hex:
                        // Always two uppercase digits: 10 becomes "0A" and 255 becomes "FF". This
                        // fixed width lets the joined views line up.
                        _s = _number.ToString("X2");
                        break;
                    // One to three digits with no padding: 7 becomes "7", and 200 becomes "200".
                    case MemDump_DataRepresentation.Dec:
                        _s = _number.ToString();
                        break;
                }
            }catch {
            }
            return _s;
        }
        /// <summary>
        /// Joins two texts with the second argument first. Both the two-byte and the four-byte
        /// views use it, so the higher-index part always leads. Example in hex: column 0 "12" and
        /// column 1 "34" give "3412", the two bytes read as one little-endian number. In decimal
        /// mode the unpadded parts are placed side by side as they are, so 1 and 2 give "21".
        /// </summary>
        private String Get_Column_Value(String value1, String value2){
            return value2 + value1;
        }
        #endregion

        #region Row values for 1 Byte.
        /// <summary>
        /// Every single-byte setter follows the same pattern: skip when unchanged, store, notify
        /// the property that shows this byte under the current Units, then notify ASCII_Value.
        /// Under X2 or X4 this byte's own name is not notified, so only bindings for the active
        /// width refresh.
        /// </summary>
        public String Column_0_1x
        {
            get{
                return this.column_0_1x;
            }
            set {
                if (this.column_0_1x != value) {
                    this.column_0_1x = value;
                    // The notified name must be the two- or four-byte property whose getter reads
                    // this field. Position 0 feeds Column_0_2x and, through it, Column_0_4x.
                    switch (this.Units){
                        // Any Units value other than the three listed notifies no column at all;
                        // only ASCII_Value below is raised.
                        case MemoryDumpScreenViewModel.MemDump_Units.X1:
                            this.OnPropertyChanged("Column_0_1x");
                            break;
                        // The pair view reads this field directly, so the new text shows on its
                        // next read.
                        case MemoryDumpScreenViewModel.MemDump_Units.X2:
                            this.OnPropertyChanged("Column_0_2x");
                            break;
                        // The four-byte view reads this field through Column_0_2x, so notifying
                        // the group name is enough.
                        case MemoryDumpScreenViewModel.MemDump_Units.X4:
                            this.OnPropertyChanged("Column_0_4x");
                            break;
                    }
                    // Raised after any change to a column's text, whatever Units is. ASCII_Value
                    // itself reads RowData, not these fields.
                    this.OnPropertyChanged("ASCII_Value");
                }
            }
        }
        /// <summary>
        /// Position 1 belongs to the same pair and group as position 0, so under X2 and X4 it
        /// raises the same names as Column_0_1x.
        /// </summary>
        public String Column_1_1x
        {
            get
            {
                return this.column_1_1x;
            }
            set
            {
                if (this.column_1_1x != value)
                {
                    this.column_1_1x = value;
                    switch (this.Units)
                    {
                        case MemoryDumpScreenViewModel.MemDump_Units.X1:
                            this.OnPropertyChanged("Column_1_1x");
                            break;
                        case MemoryDumpScreenViewModel.MemDump_Units.X2:
                            this.OnPropertyChanged("Column_0_2x");
                            break;
                        case MemoryDumpScreenViewModel.MemDump_Units.X4:
                            this.OnPropertyChanged("Column_0_4x");
                            break;
                    }
                    this.OnPropertyChanged("ASCII_Value");
                }
            }
        }
        /// <summary>
        /// Position 2 starts the second pair, Column_2_2x, but stays inside the first four-byte
        /// group, Column_0_4x.
        /// </summary>
        public String Column_2_1x
        {
            get
            {
                return this.column_2_1x;
            }
            set
            {
                if (this.column_2_1x != value)
                {
                    this.column_2_1x = value;
                    switch (this.Units)
                    {
                        case MemoryDumpScreenViewModel.MemDump_Units.X1:
                            this.OnPropertyChanged("Column_2_1x");
                            break;
                        case MemoryDumpScreenViewModel.MemDump_Units.X2:
                            this.OnPropertyChanged("Column_2_2x");
                            break;
                        case MemoryDumpScreenViewModel.MemDump_Units.X4:
                            this.OnPropertyChanged("Column_0_4x");
                            break;
                    }
                    this.OnPropertyChanged("ASCII_Value");
                }
            }
        }
        /// <summary>
        /// Position 3 completes Column_2_2x, whose text puts this byte first, e.g. "78" then "56"
        /// when byte 2 is 0x56 and byte 3 is 0x78.
        /// </summary>
        public String Column_3_1x
        {
            get
            {
                return this.column_3_1x;
            }
            set
            {
                if (this.column_3_1x != value)
                {
                    this.column_3_1x = value;
                    switch (this.Units)
                    {
                        case MemoryDumpScreenViewModel.MemDump_Units.X1:
                            this.OnPropertyChanged("Column_3_1x");
                            break;
                        case MemoryDumpScreenViewModel.MemDump_Units.X2:
                            this.OnPropertyChanged("Column_2_2x");
                            break;
                        case MemoryDumpScreenViewModel.MemDump_Units.X4:
                            this.OnPropertyChanged("Column_0_4x");
                            break;
                    }
                    this.OnPropertyChanged("ASCII_Value");
                }
            }
        }
        /// <summary>
        /// Position 4 starts both a new pair and a new four-byte group. So do positions 8, C, 10,
        /// 14, 18 and 1C.
        /// </summary>
        public String Column_4_1x
        {
            get
            {
                return this.column_4_1x;
            }
            set
            {
                if (this.column_4_1x != value)
                {
                    this.column_4_1x = value;
                    switch (this.Units)
                    {
                        case MemoryDumpScreenViewModel.MemDump_Units.X1:
                            this.OnPropertyChanged("Column_4_1x");
                            break;
                        case MemoryDumpScreenViewModel.MemDump_Units.X2:
                            this.OnPropertyChanged("Column_4_2x");
                            break;
                        case MemoryDumpScreenViewModel.MemDump_Units.X4:
                            this.OnPropertyChanged("Column_4_4x");
                            break;
                    }
                    this.OnPropertyChanged("ASCII_Value");
                }
            }
        }
        /// <summary>
        /// Position 5 is the second byte of Column_4_2x, and so its text leads that pair's string.
        /// </summary>
        public String Column_5_1x
        {
            get
            {
                return this.column_5_1x;
            }
            set
            {
                if (this.column_5_1x != value)
                {
                    this.column_5_1x = value;
                    switch (this.Units)
                    {
                        case MemoryDumpScreenViewModel.MemDump_Units.X1:
                            this.OnPropertyChanged("Column_5_1x");
                            break;
                        case MemoryDumpScreenViewModel.MemDump_Units.X2:
                            this.OnPropertyChanged("Column_4_2x");
                            break;
                        case MemoryDumpScreenViewModel.MemDump_Units.X4:
                            this.OnPropertyChanged("Column_4_4x");
                            break;
                    }
                    this.OnPropertyChanged("ASCII_Value");
                }
            }
        }
        /// <summary>
        /// Position 6 reports Column_6_2x under X2 and Column_4_4x under X4.
        /// </summary>
        public String Column_6_1x
        {
            get
            {
                return this.column_6_1x;
            }
            set
            {
                // Unlike the other column setters, this one has no equality check. It stores and
                // notifies on every assignment, even when the text is the same.
                this.column_6_1x = value;
                switch (this.Units)
                {
                    case MemoryDumpScreenViewModel.MemDump_Units.X1:
                        this.OnPropertyChanged("Column_6_1x");
                        break;
                    case MemoryDumpScreenViewModel.MemDump_Units.X2:
                        this.OnPropertyChanged("Column_6_2x");
                        break;
                    case MemoryDumpScreenViewModel.MemDump_Units.X4:
                        this.OnPropertyChanged("Column_4_4x");
                        break;
                }
                this.OnPropertyChanged("ASCII_Value");
            }
        }
        /// <summary>
        /// Position 7 closes the Column_4_4x group; its text ends up first in that four-byte
        /// string.
        /// </summary>
        public String Column_7_1x
        {
            get
            {
                return this.column_7_1x;
            }
            set
            {
                if (this.column_7_1x != value)
                {
                    this.column_7_1x = value;
                    switch (this.Units)
                    {
                        case MemoryDumpScreenViewModel.MemDump_Units.X1:
                            this.OnPropertyChanged("Column_7_1x");
                            break;
                        case MemoryDumpScreenViewModel.MemDump_Units.X2:
                            this.OnPropertyChanged("Column_6_2x");
                            break;
                        case MemoryDumpScreenViewModel.MemDump_Units.X4:
                            this.OnPropertyChanged("Column_4_4x");
                            break;
                    }
                    this.OnPropertyChanged("ASCII_Value");
                }
            }
        }
        /// <summary>
        /// Position 8 opens the third four-byte group, which covers positions 8 to B.
        /// </summary>
        public String Column_8_1x
        {
            get
            {
                return this.column_8_1x;
            }
            set
            {
                if (this.column_8_1x != value)
                {
                    this.column_8_1x = value;
                    switch (this.Units)
                    {
                        case MemoryDumpScreenViewModel.MemDump_Units.X1:
                            this.OnPropertyChanged("Column_8_1x");
                            break;
                        case MemoryDumpScreenViewModel.MemDump_Units.X2:
                            this.OnPropertyChanged("Column_8_2x");
                            break;
                        case MemoryDumpScreenViewModel.MemDump_Units.X4:
                            this.OnPropertyChanged("Column_8_4x");
                            break;
                    }
                    this.OnPropertyChanged("ASCII_Value");
                }
            }
        }
        public String Column_9_1x
        {
            get
            {
                return this.column_9_1x;
            }
            set
            {
                if (this.column_9_1x != value)
                {
                    this.column_9_1x = value;
                    switch (this.Units)
                    {
                        case MemoryDumpScreenViewModel.MemDump_Units.X1:
                            this.OnPropertyChanged("Column_9_1x");
                            break;
                        case MemoryDumpScreenViewModel.MemDump_Units.X2:
                            this.OnPropertyChanged("Column_8_2x");
                            break;
                        case MemoryDumpScreenViewModel.MemDump_Units.X4:
                            this.OnPropertyChanged("Column_8_4x");
                            break;
                    }
                    this.OnPropertyChanged("ASCII_Value");
                }
            }
        }
        /// <summary>
        /// Position A opens Column_A_2x but still belongs to the Column_8_4x group.
        /// </summary>
        public String Column_A_1x
        {
            get
            {
                return this.column_A_1x;
            }
            set
            {
                if (this.column_A_1x != value)
                {
                    this.column_A_1x = value;
                    switch (this.Units)
                    {
                        case MemoryDumpScreenViewModel.MemDump_Units.X1:
                            this.OnPropertyChanged("Column_A_1x");
                            break;
                        case MemoryDumpScreenViewModel.MemDump_Units.X2:
                            this.OnPropertyChanged("Column_A_2x");
                            break;
                        case MemoryDumpScreenViewModel.MemDump_Units.X4:
                            this.OnPropertyChanged("Column_8_4x");
                            break;
                    }
                    this.OnPropertyChanged("ASCII_Value");
                }
            }
        }
        public String Column_B_1x
        {
            get
            {
                return this.column_B_1x;
            }
            set
            {
                if (this.column_B_1x != value)
                {
                    this.column_B_1x = value;
                    switch (this.Units)
                    {
                        case MemoryDumpScreenViewModel.MemDump_Units.X1:
                            this.OnPropertyChanged("Column_B_1x");
                            break;
                        case MemoryDumpScreenViewModel.MemDump_Units.X2:
                            this.OnPropertyChanged("Column_A_2x");
                            break;
                        case MemoryDumpScreenViewModel.MemDump_Units.X4:
                            this.OnPropertyChanged("Column_8_4x");
                            break;
                    }
                    this.OnPropertyChanged("ASCII_Value");
                }
            }
        }
        /// <summary>
        /// Position C opens the last group of a 16-byte row, Column_C_4x, which covers positions C
        /// to F.
        /// </summary>
        public String Column_C_1x
        {
            get
            {
                return this.column_C_1x;
            }
            set
            {
                if (this.column_C_1x != value)
                {
                    this.column_C_1x = value;
                    switch (this.Units)
                    {
                        case MemoryDumpScreenViewModel.MemDump_Units.X1:
                            this.OnPropertyChanged("Column_C_1x");
                            break;
                        case MemoryDumpScreenViewModel.MemDump_Units.X2:
                            this.OnPropertyChanged("Column_C_2x");
                            break;
                        case MemoryDumpScreenViewModel.MemDump_Units.X4:
                            this.OnPropertyChanged("Column_C_4x");
                            break;
                    }
                    this.OnPropertyChanged("ASCII_Value");
                }
            }
        }
        public String Column_D_1x
        {
            get
            {
                return this.column_D_1x;
            }
            set
            {
                if (this.column_D_1x != value)
                {
                    this.column_D_1x = value;
                    switch (this.Units)
                    {
                        case MemoryDumpScreenViewModel.MemDump_Units.X1:
                            this.OnPropertyChanged("Column_D_1x");
                            break;
                        case MemoryDumpScreenViewModel.MemDump_Units.X2:
                            this.OnPropertyChanged("Column_C_2x");
                            break;
                        case MemoryDumpScreenViewModel.MemDump_Units.X4:
                            this.OnPropertyChanged("Column_C_4x");
                            break;
                    }
                    this.OnPropertyChanged("ASCII_Value");
                }
            }
        }
        public String Column_E_1x
        {
            get
            {
                return this.column_E_1x;
            }
            set
            {
                if (this.column_E_1x != value)
                {
                    this.column_E_1x = value;
                    switch (this.Units)
                    {
                        case MemoryDumpScreenViewModel.MemDump_Units.X1:
                            this.OnPropertyChanged("Column_E_1x");
                            break;
                        case MemoryDumpScreenViewModel.MemDump_Units.X2:
                            this.OnPropertyChanged("Column_E_2x");
                            break;
                        case MemoryDumpScreenViewModel.MemDump_Units.X4:
                            this.OnPropertyChanged("Column_C_4x");
                            break;
                    }
                    this.OnPropertyChanged("ASCII_Value");
                }
            }
        }
        /// <summary>
        /// Position F is the last byte of a 16-byte row; it leads both Column_E_2x and Column_C_4x.
        /// </summary>
        public String Column_F_1x
        {
            get
            {
                return this.column_F_1x;
            }
            set
            {
                if (this.column_F_1x != value)
                {
                    this.column_F_1x = value;
                    switch (this.Units)
                    {
                        case MemoryDumpScreenViewModel.MemDump_Units.X1:
                            this.OnPropertyChanged("Column_F_1x");
                            break;
                        case MemoryDumpScreenViewModel.MemDump_Units.X2:
                            this.OnPropertyChanged("Column_E_2x");
                            break;
                        case MemoryDumpScreenViewModel.MemDump_Units.X4:
                            this.OnPropertyChanged("Column_C_4x");
                            break;
                    }
                    this.OnPropertyChanged("ASCII_Value");
                }
            }
        }
        /// <summary>
        /// Position 0x10 begins the second half of a 32-byte row. SetRowValue reaches it only when
        /// BytesConfigured is above 16.
        /// </summary>
        public String Column_10_1x
        {
            get
            {
                return this.column_10_1x;
            }
            set
            {
                if (this.column_10_1x != value)
                {
                    this.column_10_1x = value;
                    switch (this.Units)
                    {
                        case MemoryDumpScreenViewModel.MemDump_Units.X1:
                            this.OnPropertyChanged("Column_10_1x");
                            break;
                        case MemoryDumpScreenViewModel.MemDump_Units.X2:
                            this.OnPropertyChanged("Column_10_2x");
                            break;
                        case MemoryDumpScreenViewModel.MemDump_Units.X4:
                            this.OnPropertyChanged("Column_10_4x");
                            break;
                    }
                    this.OnPropertyChanged("ASCII_Value");
                }
            }
        }
        public String Column_11_1x
        {
            get
            {
                return this.column_11_1x;
            }
            set
            {
                if (this.column_11_1x != value)
                {
                    this.column_11_1x = value;
                    switch (this.Units)
                    {
                        case MemoryDumpScreenViewModel.MemDump_Units.X1:
                            this.OnPropertyChanged("Column_11_1x");
                            break;
                        case MemoryDumpScreenViewModel.MemDump_Units.X2:
                            this.OnPropertyChanged("Column_10_2x");
                            break;
                        case MemoryDumpScreenViewModel.MemDump_Units.X4:
                            this.OnPropertyChanged("Column_10_4x");
                            break;
                    }
                    this.OnPropertyChanged("ASCII_Value");
                }
            }
        }
        public String Column_12_1x
        {
            get
            {
                return this.column_12_1x;
            }
            set
            {
                if (this.column_12_1x != value)
                {
                    this.column_12_1x = value;
                    switch (this.Units)
                    {
                        case MemoryDumpScreenViewModel.MemDump_Units.X1:
                            this.OnPropertyChanged("Column_12_1x");
                            break;
                        case MemoryDumpScreenViewModel.MemDump_Units.X2:
                            this.OnPropertyChanged("Column_12_2x");
                            break;
                        case MemoryDumpScreenViewModel.MemDump_Units.X4:
                            this.OnPropertyChanged("Column_10_4x");
                            break;
                    }
                    this.OnPropertyChanged("ASCII_Value");
                }
            }
        }
        public String Column_13_1x
        {
            get
            {
                return this.column_13_1x;
            }
            set
            {
                if (this.column_13_1x != value)
                {
                    this.column_13_1x = value;
                    switch (this.Units)
                    {
                        case MemoryDumpScreenViewModel.MemDump_Units.X1:
                            this.OnPropertyChanged("Column_13_1x");
                            break;
                        case MemoryDumpScreenViewModel.MemDump_Units.X2:
                            this.OnPropertyChanged("Column_12_2x");
                            break;
                        case MemoryDumpScreenViewModel.MemDump_Units.X4:
                            this.OnPropertyChanged("Column_10_4x");
                            break;
                    }
                    this.OnPropertyChanged("ASCII_Value");
                }
            }
        }
        /// <summary>
        /// Position 0x14 opens the Column_14_4x group, which covers positions 0x14 to 0x17.
        /// </summary>
        public String Column_14_1x
        {
            get
            {
                return this.column_14_1x;
            }
            set
            {
                if (this.column_14_1x != value)
                {
                    this.column_14_1x = value;
                    switch (this.Units)
                    {
                        case MemoryDumpScreenViewModel.MemDump_Units.X1:
                            this.OnPropertyChanged("Column_14_1x");
                            break;
                        case MemoryDumpScreenViewModel.MemDump_Units.X2:
                            this.OnPropertyChanged("Column_14_2x");
                            break;
                        case MemoryDumpScreenViewModel.MemDump_Units.X4:
                            this.OnPropertyChanged("Column_14_4x");
                            break;
                    }
                    this.OnPropertyChanged("ASCII_Value");
                }
            }
        }

        public String Column_15_1x
        {
            get
            {
                return this.column_15_1x;
            }
            set
            {
                if (this.column_15_1x != value)
                {
                    this.column_15_1x = value;
                    switch (this.Units)
                    {
                        case MemoryDumpScreenViewModel.MemDump_Units.X1:
                            this.OnPropertyChanged("Column_15_1x");
                            break;
                        case MemoryDumpScreenViewModel.MemDump_Units.X2:
                            this.OnPropertyChanged("Column_14_2x");
                            break;
                        case MemoryDumpScreenViewModel.MemDump_Units.X4:
                            this.OnPropertyChanged("Column_14_4x");
                            break;
                    }
                    this.OnPropertyChanged("ASCII_Value");
                }
            }
        }
        public String Column_16_1x
        {
            get
            {
                return this.column_16_1x;
            }
            set
            {
                if (this.column_16_1x != value)
                {
                    this.column_16_1x = value;
                    switch (this.Units)
                    {
                        case MemoryDumpScreenViewModel.MemDump_Units.X1:
                            this.OnPropertyChanged("Column_16_1x");
                            break;
                        case MemoryDumpScreenViewModel.MemDump_Units.X2:
                            this.OnPropertyChanged("Column_16_2x");
                            break;
                        case MemoryDumpScreenViewModel.MemDump_Units.X4:
                            this.OnPropertyChanged("Column_14_4x");
                            break;
                    }
                    this.OnPropertyChanged("ASCII_Value");
                }
            }
        }
        public String Column_17_1x
        {
            get
            {
                return this.column_17_1x;
            }
            set
            {
                if (this.column_17_1x != value)
                {
                    this.column_17_1x = value;
                    switch (this.Units)
                    {
                        case MemoryDumpScreenViewModel.MemDump_Units.X1:
                            this.OnPropertyChanged("Column_17_1x");
                            break;
                        case MemoryDumpScreenViewModel.MemDump_Units.X2:
                            this.OnPropertyChanged("Column_16_2x");
                            break;
                        case MemoryDumpScreenViewModel.MemDump_Units.X4:
                            this.OnPropertyChanged("Column_14_4x");
                            break;
                    }
                    this.OnPropertyChanged("ASCII_Value");
                }
            }
        }
        /// <summary>
        /// Position 0x18 opens the Column_18_4x group, which covers positions 0x18 to 0x1B.
        /// </summary>
        public String Column_18_1x
        {
            get
            {
                return this.column_18_1x;
            }
            set
            {
                if (this.column_18_1x != value)
                {
                    this.column_18_1x = value;
                    switch (this.Units)
                    {
                        case MemoryDumpScreenViewModel.MemDump_Units.X1:
                            this.OnPropertyChanged("Column_18_1x");
                            break;
                        case MemoryDumpScreenViewModel.MemDump_Units.X2:
                            this.OnPropertyChanged("Column_18_2x");
                            break;
                        case MemoryDumpScreenViewModel.MemDump_Units.X4:
                            this.OnPropertyChanged("Column_18_4x");
                            break;
                    }
                    this.OnPropertyChanged("ASCII_Value");
                }
            }
        }
        public String Column_19_1x
        {
            get
            {
                return this.column_19_1x;
            }
            set
            {
                if (this.column_19_1x != value)
                {
                    this.column_19_1x = value;
                    switch (this.Units)
                    {
                        case MemoryDumpScreenViewModel.MemDump_Units.X1:
                            this.OnPropertyChanged("Column_19_1x");
                            break;
                        case MemoryDumpScreenViewModel.MemDump_Units.X2:
                            this.OnPropertyChanged("Column_18_2x");
                            break;
                        case MemoryDumpScreenViewModel.MemDump_Units.X4:
                            this.OnPropertyChanged("Column_18_4x");
                            break;
                    }
                    this.OnPropertyChanged("ASCII_Value");
                }
            }
        }
        public String Column_1A_1x
        {
            get
            {
                return this.column_1A_1x;
            }
            set
            {
                if (this.column_1A_1x != value)
                {
                    this.column_1A_1x = value;
                    switch (this.Units)
                    {
                        case MemoryDumpScreenViewModel.MemDump_Units.X1:
                            this.OnPropertyChanged("Column_1A_1x");
                            break;
                        case MemoryDumpScreenViewModel.MemDump_Units.X2:
                            this.OnPropertyChanged("Column_1A_2x");
                            break;
                        case MemoryDumpScreenViewModel.MemDump_Units.X4:
                            this.OnPropertyChanged("Column_18_4x");
                            break;
                    }
                    this.OnPropertyChanged("ASCII_Value");
                }
            }
        }

        public String Column_1B_1x
        {
            get
            {
                return this.column_1B_1x;
            }
            set
            {
                if (this.column_1B_1x != value)
                {
                    this.column_1B_1x = value;
                    switch (this.Units)
                    {
                        case MemoryDumpScreenViewModel.MemDump_Units.X1:
                            this.OnPropertyChanged("Column_1B_1x");
                            break;
                        case MemoryDumpScreenViewModel.MemDump_Units.X2:
                            this.OnPropertyChanged("Column_1A_2x");
                            break;
                        case MemoryDumpScreenViewModel.MemDump_Units.X4:
                            this.OnPropertyChanged("Column_18_4x");
                            break;
                    }
                    this.OnPropertyChanged("ASCII_Value");
                }
            }
        }

        /// <summary>
        /// Position 0x1C opens the final four-byte group of a 32-byte row, Column_1C_4x.
        /// </summary>
        public String Column_1C_1x
        {
            get
            {
                return this.column_1C_1x;
            }
            set
            {
                if (this.column_1C_1x != value)
                {
                    this.column_1C_1x = value;
                    switch (this.Units)
                    {
                        case MemoryDumpScreenViewModel.MemDump_Units.X1:
                            this.OnPropertyChanged("Column_1C_1x");
                            break;
                        case MemoryDumpScreenViewModel.MemDump_Units.X2:
                            this.OnPropertyChanged("Column_1C_2x");
                            break;
                        case MemoryDumpScreenViewModel.MemDump_Units.X4:
                            this.OnPropertyChanged("Column_1C_4x");
                            break;
                    }
                    this.OnPropertyChanged("ASCII_Value");
                }
            }
        }

        public String Column_1D_1x
        {
            get
            {
                return this.column_1D_1x;
            }
            set
            {
                if (this.column_1D_1x != value)
                {
                    this.column_1D_1x = value;
                    switch (this.Units)
                    {
                        case MemoryDumpScreenViewModel.MemDump_Units.X1:
                            this.OnPropertyChanged("Column_1D_1x");
                            break;
                        case MemoryDumpScreenViewModel.MemDump_Units.X2:
                            this.OnPropertyChanged("Column_1C_2x");
                            break;
                        case MemoryDumpScreenViewModel.MemDump_Units.X4:
                            this.OnPropertyChanged("Column_1C_4x");
                            break;
                    }
                    this.OnPropertyChanged("ASCII_Value");
                }
            }
        }

        public String Column_1E_1x
        {
            get
            {
                return this.column_1E_1x;
            }
            set
            {
                if (this.column_1E_1x != value)
                {
                    this.column_1E_1x = value;
                    switch (this.Units)
                    {
                        case MemoryDumpScreenViewModel.MemDump_Units.X1:
                            this.OnPropertyChanged("Column_1E_1x");
                            break;
                        case MemoryDumpScreenViewModel.MemDump_Units.X2:
                            this.OnPropertyChanged("Column_1E_2x");
                            break;
                        case MemoryDumpScreenViewModel.MemDump_Units.X4:
                            this.OnPropertyChanged("Column_1C_4x");
                            break;
                    }
                    this.OnPropertyChanged("ASCII_Value");
                }
            }
        }

        /// <summary>
        /// Position 0x1F is the last position SetRowValue routes. It leads Column_1E_2x and
        /// Column_1C_4x.
        /// </summary>
        public String Column_1F_1x
        {
            get
            {
                return this.column_1F_1x;
            }
            set
            {
                if (this.column_1F_1x != value)
                {
                    this.column_1F_1x = value;
                    switch (this.Units)
                    {
                        case MemoryDumpScreenViewModel.MemDump_Units.X1:
                            this.OnPropertyChanged("Column_1F_1x");
                            break;
                        case MemoryDumpScreenViewModel.MemDump_Units.X2:
                            this.OnPropertyChanged("Column_1E_2x");
                            break;
                        case MemoryDumpScreenViewModel.MemDump_Units.X4:
                            this.OnPropertyChanged("Column_1C_4x");
                            break;
                    }
                    this.OnPropertyChanged("ASCII_Value");
                }
            }
        }
        #endregion

        #region Row boolean values for 1 Byte.
        /// <summary>
        /// Each single-byte flag is true when the row is wide enough to contain that position;
        /// position N needs BytesConfigured of at least N + 1. Example: with 8 bytes, positions 0
        /// to 7 are true and 8 onward are false.
        /// </summary>
        public Boolean Column_0_1x_Configured
        {
            get
            {
                return (this.BytesConfigured >= 1);
            }
        }
        public Boolean Column_1_1x_Configured
        {
            get
            {
                return (this.BytesConfigured >= 2);
            }
        }
        public Boolean Column_2_1x_Configured
        {
            get
            {
                return (this.BytesConfigured >= 3);
            }
        }
        public Boolean Column_3_1x_Configured
        {
            get
            {
                return (this.BytesConfigured >= 4);
            }
        }
        public Boolean Column_4_1x_Configured
        {
            get
            {
                return (this.BytesConfigured >= 5);
            }
        }
        public Boolean Column_5_1x_Configured
        {
            get
            {
                return (this.BytesConfigured >= 6);
            }
        }
        public Boolean Column_6_1x_Configured
        {
            get
            {
                return (this.BytesConfigured >= 7);
            }
        }
        public Boolean Column_7_1x_Configured
        {
            get
            {
                return (this.BytesConfigured >= 8);
            }
        }
        public Boolean Column_8_1x_Configured
        {
            get
            {
                return (this.BytesConfigured >= 9);
            }
        }
        public Boolean Column_9_1x_Configured
        {
            get
            {
                // From here on, the threshold is written as the next position's constant, which
                // equals this position plus one.
                return (this.BytesConfigured >= Column_A_1x_Ix);
            }
        }
        public Boolean Column_A_1x_Configured
        {
            get
            {
                return (this.BytesConfigured >= Column_B_1x_Ix);
            }
        }
        public Boolean Column_B_1x_Configured
        {
            get
            {
                return (this.BytesConfigured >= Column_C_1x_Ix);
            }
        }
        public Boolean Column_C_1x_Configured
        {
            get
            {
                return (this.BytesConfigured >= Column_D_1x_Ix);
            }
        }
        public Boolean Column_D_1x_Configured
        {
            get
            {
                return (this.BytesConfigured >= Column_E_1x_Ix);
            }
        }
        public Boolean Column_E_1x_Configured
        {
            get
            {
                return (this.BytesConfigured >= Column_F_1x_Ix);
            }
        }
        /// <summary>
        /// Position F needs at least 16 bytes, so with a 16-byte row this is the last true
        /// single-byte flag.
        /// </summary>
        public Boolean Column_F_1x_Configured
        {
            get
            {
                return (this.BytesConfigured >= Column_10_1x_Ix);
            }
        }
        public Boolean Column_10_1x_Configured
        {
            get
            {
                return (this.BytesConfigured >= Column_11_1x_Ix);
            }
        }
        public Boolean Column_11_1x_Configured
        {
            get
            {
                return (this.BytesConfigured >= Column_12_1x_Ix);
            }
        }
        public Boolean Column_12_1x_Configured
        {
            get
            {
                return (this.BytesConfigured >= Column_13_1x_Ix);
            }
        }
        public Boolean Column_13_1x_Configured
        {
            get
            {
                return (this.BytesConfigured >= Column_14_1x_Ix);
            }
        }
        public Boolean Column_14_1x_Configured
        {
            get
            {
                return (this.BytesConfigured >= Column_15_1x_Ix);
            }
        }
        public Boolean Column_15_1x_Configured
        {
            get
            {
                return (this.BytesConfigured >= Column_16_1x_Ix);
            }
        }
        public Boolean Column_16_1x_Configured
        {
            get
            {
                return (this.BytesConfigured >= Column_17_1x_Ix);
            }
        }
        public Boolean Column_17_1x_Configured
        {
            get
            {
                return (this.BytesConfigured >= Column_18_1x_Ix);
            }
        }
        public Boolean Column_18_1x_Configured
        {
            get
            {
                return (this.BytesConfigured >= Column_19_1x_Ix);
            }
        }
        public Boolean Column_19_1x_Configured
        {
            get
            {
                return (this.BytesConfigured >= Column_1A_1x_Ix);
            }
        }
        public Boolean Column_1A_1x_Configured
        {
            get
            {
                return (this.BytesConfigured >= Column_1B_1x_Ix);
            }
        }
        public Boolean Column_1B_1x_Configured
        {
            get
            {
                return (this.BytesConfigured >= Column_1C_1x_Ix);
            }
        }
        public Boolean Column_1C_1x_Configured
        {
            get
            {
                return (this.BytesConfigured >= Column_1D_1x_Ix);
            }
        }
        public Boolean Column_1D_1x_Configured
        {
            get
            {
                return (this.BytesConfigured >= Column_1E_1x_Ix);
            }
        }
        public Boolean Column_1E_1x_Configured
        {
            get
            {
                return (this.BytesConfigured >= Column_1F_1x_Ix);
            }
        }
        public Boolean Column_1F_1x_Configured
        {
            get
            {
                // Tests for exactly 32 rather than at least 32, so this is the only single-byte
                // flag that turns false when BytesConfigured exceeds 32.
                return (this.BytesConfigured == 32);
            }
        }
        #endregion

        #region Row values for 2 Bytes.
        /// <summary>
        /// Two-byte views have no fields of their own; each read rebuilds them from two single-byte
        /// fields. Bindings to them are notified only while Units is X2.
        /// </summary>
        public String Column_0_2x
        {
            // Example in hex: bytes 0x12 and 0x34 at positions 0 and 1 read as "3412". If position
            // 1 was never set, this shows only "12".
            get { return Get_Column_Value(this.column_0_1x, this.column_1_1x); }
        }
        public String Column_2_2x
        {
            get { return Get_Column_Value(this.column_2_1x, this.column_3_1x); }
        }
        public String Column_4_2x
        {
            get { return Get_Column_Value(this.column_4_1x, this.column_5_1x); }
        }
        public String Column_6_2x
        {
            get { return Get_Column_Value(this.column_6_1x, this.column_7_1x); }
        }
        /// <summary>
        /// Joins positions 8 and 9, with position 9's text first.
        /// </summary>
        public String Column_8_2x
        {
            get { return Get_Column_Value(this.column_8_1x, this.column_9_1x); }
        }
        public String Column_A_2x
        {
            get { return Get_Column_Value(this.column_A_1x, this.column_B_1x); }
        }
        public String Column_C_2x
        {
            get { return Get_Column_Value(this.column_C_1x, this.column_D_1x); }
        }
        public String Column_E_2x
        {
            get { return Get_Column_Value(this.column_E_1x, this.column_F_1x); }
        }
        /// <summary>
        /// Joins positions 0x10 and 0x11, so it has text only in rows wider than 16 bytes.
        /// </summary>
        public String Column_10_2x
        {
            get { return Get_Column_Value(this.column_10_1x, this.column_11_1x); }
        }
        public String Column_12_2x
        {
            get { return Get_Column_Value(this.column_12_1x, this.column_13_1x); }
        }
        public String Column_14_2x
        {
            get { return Get_Column_Value(this.column_14_1x, this.column_15_1x); }
        }
        public String Column_16_2x
        {
            get { return Get_Column_Value(this.column_16_1x, this.column_17_1x); }
        }
        public String Column_18_2x
        {
            get { return Get_Column_Value(this.column_18_1x, this.column_19_1x); }
        }
        public String Column_1A_2x
        {
            get { return Get_Column_Value(this.column_1A_1x, this.column_1B_1x); }
        }
        public String Column_1C_2x
        {
            get { return Get_Column_Value(this.column_1C_1x, this.column_1D_1x); }
        }
        /// <summary>
        /// Joins the last two positions of a 32-byte row, with position 0x1F's text first.
        /// </summary>
        public String Column_1E_2x
        {
            get { return Get_Column_Value(this.column_1E_1x, this.column_1F_1x); }
        }
        #endregion

        #region Row boolean values for 2 Bytes.
        /// <summary>
        /// True only when both bytes of the pair lie inside the row. Because the thresholds rise
        /// with position, it always equals the second byte's flag.
        /// </summary>
        public Boolean Column_0_2x_Configured
        {
            get
            {
                return (Column_0_1x_Configured && Column_1_1x_Configured);
            }
        }
        /// <summary>
        /// Example: with 3 bytes, Column_0_2x_Configured is true but this is false, since position
        /// 3 needs 4 bytes. Column_2_2x still reads position 2's text on its own.
        /// </summary>
        public Boolean Column_2_2x_Configured
        {
            get
            {
                return (Column_2_1x_Configured && Column_3_1x_Configured);
            }
        }
        public Boolean Column_4_2x_Configured
        {
            get
            {
                return (Column_4_1x_Configured && Column_5_1x_Configured);
            }
        }
        public Boolean Column_6_2x_Configured
        {
            get
            {
                return (Column_6_1x_Configured && Column_7_1x_Configured);
            }
        }
        public Boolean Column_8_2x_Configured
        {
            get
            {
                return (Column_8_1x_Configured && Column_9_1x_Configured);
            }
        }
        public Boolean Column_A_2x_Configured
        {
            get
            {
                return (Column_A_1x_Configured && Column_B_1x_Configured);
            }
        }
        public Boolean Column_C_2x_Configured
        {
            get
            {
                return (Column_C_1x_Configured && Column_D_1x_Configured);
            }
        }
        /// <summary>
        /// Needs at least 16 bytes, so it is the last true pair flag for a 16-byte row.
        /// </summary>
        public Boolean Column_E_2x_Configured
        {
            get
            {
                return (Column_E_1x_Configured && Column_F_1x_Configured);
            }
        }
        public Boolean Column_10_2x_Configured
        {
            get
            {
                return (Column_10_1x_Configured && Column_11_1x_Configured);
            }
        }
        public Boolean Column_12_2x_Configured
        {
            get
            {
                return (Column_12_1x_Configured && Column_13_1x_Configured);
            }
        }
        public Boolean Column_14_2x_Configured
        {
            get
            {
                return (Column_14_1x_Configured && Column_15_1x_Configured);
            }
        }
        public Boolean Column_16_2x_Configured
        {
            get
            {
                return (Column_16_1x_Configured && Column_17_1x_Configured);
            }
        }
        public Boolean Column_18_2x_Configured
        {
            get
            {
                return (Column_18_1x_Configured && Column_19_1x_Configured);
            }
        }
        public Boolean Column_1A_2x_Configured
        {
            get
            {
                return (Column_1A_1x_Configured && Column_1B_1x_Configured);
            }
        }
        public Boolean Column_1C_2x_Configured
        {
            get
            {
                return (Column_1C_1x_Configured && Column_1D_1x_Configured);
            }
        }
        /// <summary>
        /// Depends on Column_1F_1x_Configured, so it is true only when BytesConfigured is exactly
        /// 32.
        /// </summary>
        public Boolean Column_1E_2x_Configured
        {
            get
            {
                return (Column_1E_1x_Configured && Column_1F_1x_Configured);
            }
        }
        #endregion

        #region Row values for 4 Bytes.
        /// <summary>
        /// Four-byte views join two pair views with the higher pair first, which gives the four
        /// bytes in reverse index order. Bindings to them are notified only while Units is X4.
        /// </summary>
        public String Column_0_4x
        {
            // Example in hex: bytes 12 34 56 78 at positions 0 to 3 give Column_0_2x "3412" and
            // Column_2_2x "7856", so this reads "78563412".
            get { return Get_Column_Value(this.Column_0_2x, this.Column_2_2x); }
        }
        public String Column_4_4x
        {
            get { return Get_Column_Value(this.Column_4_2x, this.Column_6_2x); }
        }
        public String Column_8_4x
        {
            get { return Get_Column_Value(this.Column_8_2x, this.Column_A_2x); }
        }
        public String Column_C_4x
        {
            get { return Get_Column_Value(this.Column_C_2x, this.Column_E_2x); }
        }
        /// <summary>
        /// Covers positions 0x10 to 0x13, the first group of the second half of a 32-byte row.
        /// </summary>
        public String Column_10_4x
        {
            get { return Get_Column_Value(this.Column_10_2x, this.Column_12_2x); }
        }
        public String Column_14_4x
        {
            get { return Get_Column_Value(this.Column_14_2x, this.Column_16_2x); }
        }
        public String Column_18_4x
        {
            get { return Get_Column_Value(this.Column_18_2x, this.Column_1A_2x); }
        }
        /// <summary>
        /// Covers positions 0x1C to 0x1F, the last four bytes of a 32-byte row.
        /// </summary>
        public String Column_1C_4x
        {
            get { return Get_Column_Value(this.Column_1C_2x, this.Column_1E_2x); }
        }
        #endregion

        #region Row boolean values for 4 Bytes.
        /// <summary>
        /// True only when all four bytes lie within the row. Example: with 6 bytes this is true but
        /// Column_4_4x_Configured is false, since it needs 8.
        /// </summary>
        public Boolean Column_0_4x_Configured
        {
            get
            {
                return (Column_0_2x_Configured && Column_2_2x_Configured);
            }
        }
        public Boolean Column_4_4x_Configured
        {
            get
            {
                return (Column_4_2x_Configured && Column_6_2x_Configured);
            }
        }
        public Boolean Column_8_4x_Configured
        {
            get
            {
                return (Column_8_2x_Configured && Column_A_2x_Configured);
            }
        }
        /// <summary>
        /// Needs at least 16 bytes; for a 16-byte row it is the last true four-byte flag.
        /// </summary>
        public Boolean Column_C_4x_Configured
        {
            get
            {
                return (Column_C_2x_Configured && Column_E_2x_Configured);
            }
        }
        public Boolean Column_10_4x_Configured
        {
            get
            {
                return (Column_10_2x_Configured && Column_12_2x_Configured);
            }
        }
        public Boolean Column_14_4x_Configured
        {
            get
            {
                return (Column_14_2x_Configured && Column_16_2x_Configured);
            }
        }
        public Boolean Column_18_4x_Configured
        {
            get
            {
                return (Column_18_2x_Configured && Column_1A_2x_Configured);
            }
        }
        /// <summary>
        /// Needs positions 0x1C to 0x1F. Through Column_1F_1x_Configured, that means
        /// BytesConfigured must be exactly 32.
        /// </summary>
        public Boolean Column_1C_4x_Configured
        {
            get
            {
                return (Column_1C_2x_Configured && Column_1E_2x_Configured);
            }
        }

       
        #endregion
    }
}
