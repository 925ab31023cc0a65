using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;

using Microsoft.Practices.Prism.Commands;

using Caltalix.Ucprobe.Common.Settings;
using Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.TreeView.Model;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.TreeView;
using Caltalix.Ucprobe.Infrastructure.ViewModel.Diagram;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using System.Xml.Linq;

namespace Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.TreeView.ViewModel
{
    [CLSCompliant(false)]
    public class TreeViewModel : IControlViewModel, ITreeViewControlProperties
    {
        #region [FIELDS]
        private const int StringLengthDefaultNumChars = 32;

        /// <summary>
        ///   List used to iterate through all symbols in structure in the Update method.
        /// </summary>
        private List<TreeSymbol> _linearSymbols;
        #endregion

        /// <summary>
        /// Of these formats, the commands here set only Decimal and Hexadecimal.
        /// </summary>
        public enum TreeFormat
        {
            Decimal,
            Hexadecimal,
            Octal,
            Binary
        }

        public enum Notation
        {
            Numeric,
            Scientific,
            Engineering
        }

        /// <summary>
        /// Properties are initialized before the commands are created, so Symbols exists before any
        /// command can run.
        /// </summary>
        public TreeViewModel(Definitions.GetSymbolInformationDelegate getSymbolInformationDelegate)
        {
            GetSymbolInformation = getSymbolInformationDelegate;
            InitProperties();
            InitCommands();
        }

        public TreeSymbol SelectedSymbol { get; set; }
        public DelegateCommand<object> DecimalValue_Command { get; private set; }
        public DelegateCommand<object> HexadecimalValue_Command { get; private set; }
        public DelegateCommand<object> DecimalOffset_Command { get; private set; }
        public DelegateCommand<object> HexadecimalOffset_Command { get; private set; }
        public ObservableCollection<TreeSymbol> Symbols { get; set; }

        /// <summary>
        /// A delegate to get additional information about a symbol.
        /// </summary>
        private Definitions.GetSymbolInformationDelegate GetSymbolInformation { get; set; }

        /*****************************************************************************************
        * Properties used for the Drop-down-menu for symbol value formatting.
        *****************************************************************************************/
        #region [PROPERTIES]

        private bool _numericOptionChecked;
        public bool NumericOptionChecked
        {
            get { return _numericOptionChecked; }
            set
            {
                _numericOptionChecked = value;
                OnPropertyChanged("NumericOptionChecked");
            }
        }

        private bool _scientificOptionChecked;
        public bool ScientificOptionChecked
        {
            get { return _scientificOptionChecked; }
            set
            {
                _scientificOptionChecked = value;
                OnPropertyChanged("ScientificOptionChecked");
            }
        }

        private bool _engineeringOptionChecked;
        public bool EngineeringOptionChecked
        {
            get { return _engineeringOptionChecked; }
            set
            {
                _engineeringOptionChecked = value;
                OnPropertyChanged("EngineeringOptionChecked");
            }
        }

        private int _decimalPlacesForNumericNotation;
        public int DecimalPlacesForNumericNotation
        {
            get { return _decimalPlacesForNumericNotation; }
            set
            {
                _decimalPlacesForNumericNotation = value;
                OnPropertyChanged("DecimalPlacesForNumericNotation");
            }
        }

        private int _decimalPlacesForScientificNotation;
        public int DecimalPlacesForScientificNotation
        {
            get { return _decimalPlacesForScientificNotation; }
            set
            {
                _decimalPlacesForScientificNotation = value;
                OnPropertyChanged("DecimalPlacesForScientificNotation");
            }
        }

        private int _decimalPlacesForEngineeringNotation;
        public int DecimalPlacesForEngineeringNotation
        {
            get { return _decimalPlacesForEngineeringNotation; }
            set
            {
                _decimalPlacesForEngineeringNotation = value;
                OnPropertyChanged("DecimalPlacesForEngineeringNotation");
            }
        }
        #endregion
        #region [METHODS]

        /// <summary>
        /// This methods initializes the color stops of the control.
        /// As the tree view control does not implement a content control
        /// the preparation of color stops is not needed. This methods
        /// sets the width and height of the tree view control if
        /// the dimensions are specified in the probe configuration file.
        /// </summary>
        public override void InitColorStopsCollection()
        {
            // GetNode is a delegate and is checked for null before it is invoked. A NaN width or
            // height means no size was configured, so the view keeps its current size.
            if (ControlModel != null && ControlView != null && ControlModel.GetNode != null)
            {
                if (!double.IsNaN(((NodeVM)ControlModel.GetNode()).UnitWidth))
                {
                    ControlView.Width = ((NodeVM)ControlModel.GetNode()).UnitWidth;
                }

                if (!double.IsNaN(((NodeVM)ControlModel.GetNode()).UnitHeight))
                {
                    ControlView.Height = ((NodeVM)ControlModel.GetNode()).UnitHeight;
                }
            }
        }

        public override void Start(SettingsType settingsType)
        {
            SetLinearSymbolsToUpdate();
        }

        /// <summary>
        /// Create all treesymbols and adds them to a collection of treesymbols 
        /// _linearSymbols in a linear list.
        /// Needed to iterate through all treesymbols, no matter if structure or not.
        /// </summary>
        private void SetLinearSymbolsToUpdate()
        {
            // The list is rebuilt from scratch, so it reflects the tree only as it was when Start
            // ran. Symbols added afterwards are not in it until Start runs again.
            _linearSymbols = new List<TreeSymbol>();

            foreach (var treeSymbol in Symbols)
            {
                AddLinearSymbols(treeSymbol);
            }
        }

        /// <summary>
        /// Adds the treeSymbol to the linear symbol list (_linearSymbols).
        /// Call the method recursively in case the tree symbol contains subsymbols.
        /// </summary>
        /// <param name="treeSymbol"></param>
        private void AddLinearSymbols(TreeSymbol treeSymbol)
        {
            // Parents are added before their children, giving a depth-first, pre-order flat list.
            _linearSymbols.Add(treeSymbol);

            if (treeSymbol.SubSymbols.Count > 0)
            {
                foreach (var subSymbol in treeSymbol.SubSymbols)
                {
                    AddLinearSymbols(subSymbol);
                }
            }
        }

        /// <summary>
        /// Iterating through all probe symbols and creating tree symbols for the symbols.
        /// In addition all tree symbols that count as structure or array symboles are checked if there are sub-symbols to add, too.
        /// Those symbols are added to the subsymbols collection of the structure resp. array tree symbol.
        /// </summary>
        /// <param name="symbols">Probe symbols to add to tree information structure.</param>
        public override void AddSymbolsToControl(IEnumerable<ProbeSymbol> symbols)
        {
            foreach (var probeSymbol in symbols)
            {
                AddSymbolToTreeViewStructure(probeSymbol);
            }

            // Change notification is raised only when the collection holds at least one symbol.
            if (Symbols.Count > 0)
            {
                OnPropertyChanged("Symbols");
            }
        }

        private void AddSymbolToTreeViewStructure(ProbeSymbol symbol)
        {
            // Plain scalars and single array elements become leaf nodes. Arrays, structures and
            // arrays of structures are expanded into subtrees.
            if (!symbol.IsStruct && !symbol.IsArray) //Normal ProbeSymbol (Signed, Unsigned, Float, Double)
            {
                TreeSymbol symbolForTable = new TreeSymbol(symbol, symbol.MemoryAddress, this);
                Symbols.Add(symbolForTable);
            }
            else if (!symbol.IsStruct && symbol.IsArray)
            {
                // An array element already stands for one item, so it is shown as a leaf instead
                // of being expanded again.
                if (symbol.IsAnArrayElement)
                {
                    TreeSymbol symbolForTable = new TreeSymbol(symbol, symbol.MemoryAddress, this);
                    Symbols.Add(symbolForTable);
                }
                else
                {
                    AddArraySymbol(symbol);
                }
            }
            else if (symbol.IsStruct && !symbol.IsArray)
            {
                AddStructureSymbol(symbol);
            }
            else if (symbol.IsStruct && symbol.IsArray)
            {
                if (symbol.IsAnArrayElement)
                {
                    AddStructureSymbol(symbol);
                }
                else
                {
                    AddArrayOfStructuresSymbol(symbol);
                }
            }
        }

        private void AddArraySymbol(ProbeSymbol symbol)
        {
            var length = symbol.GetArrayTotalLength();

            var parentSymbol = new TreeSymbol(symbol, symbol.MemoryAddress, this);

            // Each element is a clone that carries its index. The invariant culture keeps the
            // index text free of culture formatting, so it always reads "10" and not a localized
            // variant. Every child is created against the parent's base address.
            for (var i = 0; i < length; i++)
            {
                var arraySymbol = symbol.Clone() as ProbeSymbol;
                // The index is set on the clone, so the source symbol is left unchanged.
                arraySymbol.SetArrayProperties(true, i.ToString(CultureInfo.InvariantCulture));
                var child = new TreeSymbol(arraySymbol, symbol.MemoryAddress, this);
                parentSymbol.SubSymbols.Add(child);
            }

            Symbols.Add(parentSymbol);
        }
        
        private void AddStructureSymbol(ProbeSymbol symbol)
        {
            var parent = new TreeSymbol(symbol, symbol.MemoryAddress, this);
            AddStructureMembers(symbol.MemoryAddress, symbol, parent.SubSymbols);
            Symbols.Add(parent);
        }

        /// <summary>
        /// Members are added recursively, each placed on its structure's address, and arrays are
        /// expanded into one child per element.
        /// </summary>
        private void AddStructureMembers(uint baseMemoryAddress, ProbeSymbol symbol, ObservableCollection<TreeSymbol> subSymbols)
        {
            if (symbol.StructureMembers != null)
            {
                foreach (var structureMember in symbol.StructureMembers)
                {
                    // Each member is a clone placed at this symbol's address plus its offset in
                    // the structure, so the shared symbols are not changed and every element of
                    // an array of structures gets its own addresses.
                    var item = structureMember.Clone() as ProbeSymbol;
                    item.MemoryAddress = symbol.MemoryAddress + item.Structure_Member_Offset;
                    var child = new TreeSymbol(item, baseMemoryAddress, this);

                    // An array member of a structure is expanded, while a nested structure
                    // recurses with the same baseMemoryAddress and its members are placed on its
                    // own address.
                    if (item.IsStruct && !item.IsArray)
                    {
                        AddStructureMembers(baseMemoryAddress, item, child.SubSymbols);
                    }
                    else if (!item.IsStruct && item.IsArray)
                    {
                        var length = item.GetArrayTotalLength();

                        for (var i = 0; i < length; i++)
                        {
                            var arraySymbol = item.Clone() as ProbeSymbol;
                            arraySymbol.SetArrayProperties(true, i.ToString(CultureInfo.InvariantCulture));
                            // Elements of a member array use the enclosing symbol's address as
                            // their base.
                            var grandChild = new TreeSymbol(arraySymbol, symbol.MemoryAddress, this);
                            child.SubSymbols.Add(grandChild);
                        }
                    }

                    subSymbols.Add(child);
                }
            }
        }

        /// <summary>
        /// Each element of an array of structures gets its own clone, with the members added
        /// beneath it.
        /// </summary>
        private void AddArrayOfStructuresSymbol(ProbeSymbol symbol)
        {
            var length = symbol.GetArrayTotalLength();

            var parent = new TreeSymbol(symbol, symbol.MemoryAddress, this);

            for (var i = 0; i < length; i++)
            {
                var arraySymbol = symbol.Clone() as ProbeSymbol;
                arraySymbol.SetArrayProperties(true, i.ToString(CultureInfo.InvariantCulture));
                // These flags are copied from the source symbol after SetArrayProperties, so each
                // element keeps the struct and pointer nature of the whole array.
                arraySymbol.IsStruct = symbol.IsStruct;
                arraySymbol.IsPointer = symbol.IsPointer;

                // This call may replace arraySymbol through ref, which is why it is checked for
                // null before its members are added.
                Definitions.SetDataStructureSymbolInSubSymbolsCollection(ref arraySymbol, symbol);

                var child = new TreeSymbol(arraySymbol, symbol.MemoryAddress, this);

                if (arraySymbol != null)
                {
                    AddStructureMembers(symbol.MemoryAddress, arraySymbol, child.SubSymbols);
                }

                parent.SubSymbols.Add(child);
            }

            Symbols.Add(parent);
        }

        /// <summary>
        /// Removes all probe symbols from symbols list.
        /// As current implementation only displays parent symbols (like a, where a.i and a.j are part of a)
        /// no subsymbols are removed.
        /// </summary>
        /// <param name="symbols">Probe symbols to remove from tree information structure.</param>
        public override void RemoveSymbolsToControl(IEnumerable<ProbeSymbol> symbols)
        {
            foreach (var probeSymbol in symbols)
            {
                // First throws InvalidOperationException when no top-level symbol has the path, so
                // each path removed must be present at the top level.
                Symbols.Remove(Symbols.First(x => x.Symbol.Path.Equals(probeSymbol.Path)));
            }
        }

        /// <summary>
        /// First clears the current symbol list and adds then all symbols given via arguments.
        /// </summary>
        /// <param name="symbols"></param>
        public override void UpdateSymbolsInControl(IEnumerable<ProbeSymbol> symbols)
        {
            // The existing collection is emptied rather than replaced, so bindings to Symbols
            // remain attached.
            Symbols.Clear();
            AddSymbolsToControl(symbols);
        }

        /// <summary>
        /// Generates the XML-structure for saving the current state of the tree view
        /// formatting options.
        /// </summary>
        /// <returns>Completed xml-structure.</returns>
        public override XElement GetXMLStructure(string fileName, bool isSaveAsCall)
        {
            // The result has the shape content[ControlType, Type] containing definitions, with the
            // six formatting attributes. Attribute names must stay as they are so that saved files
            // can still be matched on load.
            XElement content = new XElement("content");
            XElement definitions = new XElement("definitions");

            content.SetAttributeValue("ControlType", ControlModel.ControlType); // control name
            content.SetAttributeValue("Type", ControlModel.SpecifigControlType);// specific type like char for pie
            definitions.SetAttributeValue("DecimalPlacesForScientificNotation", DecimalPlacesForScientificNotation);
            definitions.SetAttributeValue("DecimalPlacesForNumericNotation", DecimalPlacesForNumericNotation);
            definitions.SetAttributeValue("DecimalPlacesForEngineeringNotation", DecimalPlacesForEngineeringNotation);
            definitions.SetAttributeValue("EngineeringOptionChecked", EngineeringOptionChecked);
            definitions.SetAttributeValue("NumericOptionChecked", NumericOptionChecked);
            definitions.SetAttributeValue("ScientificOptionChecked", ScientificOptionChecked);

            //Finished Definitions get added as last element to the content xml element.
            content.Add(definitions);

            return content;
        }

        /// <summary>
        /// This methods updates a tree symbol in the tree. It iterates through all tree symbols.
        /// </summary>
        /// <param name="update">A symbol update from the target.</param>
        public override void Update(ControlUpdate update)
        {
            // Updates without a symbol or with a size of zero are ignored. The formatted value is
            // set on the update before any tree symbol reads it.
            if (update.Symbol != null && update.Symbol.SizeInBytes2 > 0)
            {
                update.FormattedValue = Definitions.GetFormattedValue(update.Symbol.DataType, update.Symbol.SizeInBytes2, update.Value, ControlModel.GetNode());

                UpdateTreeSymbol(update);
            }
        }

        /// <summary>
        /// Initializes all members of the control.
        /// </summary>
        private void InitProperties()
        {
            Symbols = new ObservableCollection<TreeSymbol>();
            // By default the notation is numeric with one decimal place for every notation.
            DecimalPlacesForNumericNotation = 1;
            DecimalPlacesForScientificNotation = 1;
            DecimalPlacesForEngineeringNotation = 1;
            EngineeringOptionChecked = false;
            ScientificOptionChecked = false;
            // NumericOptionChecked is set last, leaving numeric as the only checked option.
            NumericOptionChecked = true;
        }

        /// <summary>
        /// This methods updates all symbols in the tree with the new value. It searches for a name in the
        /// path of the symbol as this methods gets only full paths for update.
        /// </summary>
        /// <param name="update">A symbol update from the target.</param>
        private void UpdateTreeSymbol(ControlUpdate update)
        {
            var symboloPathToUpdate = update.Symbol.Path;
            var treeSymbolsToUpdate = GetTreeSymbolToUpdate(symboloPathToUpdate);

            if (treeSymbolsToUpdate != null)
            {
                foreach (var treeSymbol in treeSymbolsToUpdate)
                {
                    // A top-level match receives the whole update buffer. Structures and arrays
                    // then have each descendant sliced out of that same buffer by address.
                    treeSymbol.DecimalPlaces = GetDecimalPlaces();
                    treeSymbol.FloatingPointNotation = GetFloatingPointNotation();
                    treeSymbol.DataValue = update.Value;

                    if (treeSymbol.Symbol.IsStruct || treeSymbol.Symbol.IsArray)
                    {                        
                        UpdateSymbol(treeSymbol, update);
                    }
                }
            }
        }

        private TreeSymbol GetTreeSymbolFromLinearSymbols(string splittedPath)
        {
            return _linearSymbols.Find(s => s.Symbol.Path.Equals(splittedPath));
        }

        private IEnumerable<TreeSymbol> FindSymbol(string symbolPathToUpdate)
        {
            // This takes the part of the path before the first dot. For example, "a.i" gives "a".
            var name = symbolPathToUpdate.Substring(0, symbolPathToUpdate.IndexOf(".", StringComparison.Ordinal));
            return GetTreeSymbolToUpdate(name);
        }

        private IEnumerable<TreeSymbol> GetTreeSymbolToUpdate(string symbolPathToUpdate)
        {
            // Only top-level symbols are searched, by exact path. ToList takes a snapshot, so the
            // loop is not affected by later changes to Symbols.
            return Symbols.Where(symbol => symbol.Symbol.Path.Equals(symbolPathToUpdate)).ToList();
        }

        private void UpdateSymbol(TreeSymbol treeSymbol, ControlUpdate update)
        {
            var length = treeSymbol.Symbol.SizeInBytes2;
            // The offset is the member's address minus the address of the symbol the update was
            // read for. Members therefore need absolute addresses inside that block.
            var offset = treeSymbol.Symbol.MemoryAddress - update.Symbol.MemoryAddress;

            // Only members whose bytes lie wholly inside the received block get a new value. The
            // others keep their last value, but their children are still visited below. For
            // example, with the update symbol at 0x2000 and 16 bytes received, a 4-byte member at
            // 0x2008 copies bytes 8 to 11.
            if (offset + length <= update.Value.Length)
            {
                var value = new byte[length];
                Array.Copy(update.Value, offset, value, 0, length);

                treeSymbol.DecimalPlaces = GetDecimalPlaces();
                treeSymbol.FloatingPointNotation = GetFloatingPointNotation();
                treeSymbol.DataValue = value;
            }

            if (treeSymbol.SubSymbols.Any())
            {
                foreach (var subSymbol in treeSymbol.SubSymbols)
                {
                    UpdateSymbol(subSymbol, update);
                }
            }
        }

        /// <summary>
        /// Engineering takes precedence over numeric, and scientific is the fallback. Scientific is
        /// therefore used when no option is checked.
        /// </summary>
        private Notation GetFloatingPointNotation()
        {
            if (EngineeringOptionChecked)
                return Notation.Engineering;
            if (NumericOptionChecked)
                return Notation.Numeric;
            return Notation.Scientific;
        }

        /// <summary>
        /// This follows the same precedence as GetFloatingPointNotation, so that the precision
        /// always matches the chosen notation.
        /// </summary>
        private int GetDecimalPlaces()
        {
            if (EngineeringOptionChecked)
                return DecimalPlacesForEngineeringNotation;
            if (NumericOptionChecked)
                return DecimalPlacesForNumericNotation;

            return DecimalPlacesForScientificNotation;
        }

        private void InitCommands()
        {
            DecimalValue_Command = new DelegateCommand<object>(Execute_DecimalCommand, CanExecute_FormatCommand);
            HexadecimalValue_Command = new DelegateCommand<object>(Execute_HexadecimalCommand, CanExecute_FormatCommand);
            DecimalOffset_Command = new DelegateCommand<object>(Execute_Decimal_Offset_Command, CanExecute_FormatCommand);
            HexadecimalOffset_Command = new DelegateCommand<object>(Execute_Hexadecimal_Offset_Command, CanExecute_FormatCommand);
        }

        private bool CanExecute_FormatCommand(object arg)
        {
            // The format commands can always run.
            return true;
        }

        /// <summary>
        /// Event to set the value format to decimal.
        /// </summary>
        private void Execute_DecimalCommand(object obj)
        {
            // An empty name means no symbol is selected, and the format then reaches the whole
            // tree.
            string name = SelectedSymbol == null ? string.Empty : GetSelectedNameToLookup();
            SetValueFormatOnRelatedSymbols(name, TreeFormat.Decimal);
        }

        private string GetSelectedNameToLookup()
        {
            string name;
            // Both branches yield the last path segment. For example, "a.i" gives "i" and "a"
            // gives "a".
            var splittedPath = SelectedSymbol.Symbol.Path.Split('.');
            if (splittedPath.Length == 1)
            {
                name = splittedPath[0];
            }
            else
            {
                name = splittedPath[splittedPath.Length - 1];
            }
            return name;
        }

        /// <summary>
        /// Event to set the value format to hexadecimal.
        /// </summary>
        private void Execute_HexadecimalCommand(object obj)
        {
            string path = SelectedSymbol == null ? string.Empty : GetSelectedNameToLookup();
            SetValueFormatOnRelatedSymbols(path, TreeFormat.Hexadecimal);
        }

        /// <summary>
        /// Event to set the offset format to decimal.
        /// </summary>
        private void Execute_Decimal_Offset_Command(object obj)
        {
            SetOffsetFormatOnRelatedSymbols(TreeFormat.Decimal);
        }

        /// <summary>
        /// Event to set the offset format to hexadecimal.
        /// </summary>
        private void Execute_Hexadecimal_Offset_Command(object obj)
        {
            SetOffsetFormatOnRelatedSymbols(TreeFormat.Hexadecimal);
        }

        /// <summary>
        /// The offset format is applied to every symbol, whether or not one is selected.
        /// </summary>
        private void SetOffsetFormatOnRelatedSymbols(TreeFormat format)
        {
            foreach (var treeSymbol in Symbols)
            {
                SetOffsetFormatOnRelatedSymbols(format, treeSymbol);
            }
        }

        private void SetOffsetFormatOnRelatedSymbols(TreeFormat format, TreeSymbol treeSymbol)
        {
            treeSymbol.Tree_OffsetFormat = format;

            if (treeSymbol.SubSymbols.Count > 0)
            {
                foreach (var subSymbol in treeSymbol.SubSymbols)
                {
                    SetOffsetFormatOnRelatedSymbols(format, subSymbol);
                }
            }
        }

        private void SetValueFormatOnRelatedSymbols(string name, TreeFormat format)
        {
            foreach (var treeSymbol in Symbols)
            {               
                SetValueFormatOnRelatedSymbols(name, format, treeSymbol);                
            }
        }

        private void SetValueFormatOnRelatedSymbols(string name, TreeFormat format, TreeSymbol treeSymbol)
        {
            // This is a substring match on the name, so every symbol whose name contains the text
            // is reformatted. When nothing is selected the name is empty, and because
            // string.Contains("") is true, the format then applies to every symbol in the tree.
            if (treeSymbol.Symbol.Name.Contains(name))
            {
                treeSymbol.Tree_ValueFormat = format;
            }

            if (treeSymbol.SubSymbols.Count > 0)
            {
                foreach (var subSymbol in treeSymbol.SubSymbols)
                {
                    SetValueFormatOnRelatedSymbols(name, format, subSymbol);
                }
            }
        }
        #endregion
    }
}
