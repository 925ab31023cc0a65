using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Caltalix.Ucprobe.Common.Definitions;
using Caltalix.Ucprobe.Common.Settings;
using Caltalix.Ucprobe.Common.SymbolFileParser.Model.File.ELF.Auxiliary;
using Caltalix.Ucprobe.Symbols.Common.Definition;

namespace Caltalix.Ucprobe.Common.SymbolFileParser.Common
{
    /// <summary>
    /// Object that will be used to keep all information of a symbol file.
    /// This object will be the one used inside the UC/Probe application to represent a single symbol file object.
    /// </summary>
    [CLSCompliant(false)]
    public class SymbolFile
    {
        #region Members

        /// <summary>
        /// Backing field for Processor_Id; the property adds no logic around it.
        /// </summary>
        private CCES_Processor_Id _processor_Id;
        
        private CCES_Device_Id _device_Id;

        #endregion

        #region Public methods

        public SymbolFile()
        {
            FilePath = string.Empty;
            FileType = FileExtensions.FileType.None;
            Root = null;
            FileWatcher = null;
            Automatic_CoreName = false;
            // Device and Core
            Processor_Id = CCES_Processor_Id.NoCore_NoProcessor;
            Device_Id = CCES_Device_Id.No_Device;

            CDF_SelectedFile = string.Empty;
        }

        # region Accessors

        #region Public accessors

        /// <summary>
        /// Defines if the filesystemwathcher for the given file path must be configured.
        /// </summary>
        public bool ConfigureWathcher { get; set; }

        /// <summary>
        /// Gets or sets the file path of the symbol file.
        /// </summary>
        public string FilePath { get; set; }

        /// <summary>
        /// Name of the directory selected on ComboBox
        /// </summary>
        public string CDF_SelectedFile { get; set; }

        /// <summary>
        /// Gets or sets the file type.
        /// </summary>
        public FileExtensions.FileType FileType { get; set; }

        /// <summary>
        /// Variable that will ahold all structures of a give symbol file.
        /// </summary>
        public ProbeSymbol Root { get; set; }

        /// <summary>
        /// FileSystemWatcher associated with this file.
        /// </summary>
        public FileSystemWatcher FileWatcher { get; set; }

        /// <summary>
        /// Dictionary that will keep all symbol structures in a flat way.
        /// This is used by commands that requires us to list and find symbols inside a given symbol file.
        /// </summary>
        public Dictionary<string, ProbeSymbol> All_Symbols { get; set; }

        /// <summary>
        /// Configures the core name automatically, by atempting to use the predefined string associated with a given processor_id
        /// </summary>
        public bool Automatic_CoreName { get; set; }

        /// <summary>
        /// Identify if the current symboFile is a call for a refresh, so it is not creted a new ProbeSymbol in Symbols
        /// </summary>
        public bool IsRefreshCall { get; set; }

        /// <summary>
        /// Set from the parser's out flag; it stays false until a parse succeeds.
        /// </summary>
        public bool SymbolFileParsed { get; set; }

        public CCES_Processor_Id Processor_Id
        {
            get
            {
                return _processor_Id;
            }
            set
            {
                _processor_Id = value;
            }
        }

        public CCES_Device_Id Device_Id
        {
            get
            {
                return _device_Id;
            }
            set
            {
                _device_Id = value;
            }
        }

        /// <summary>
        /// Not set by the constructor, so it stays null until assigned.
        /// </summary>
        public Dictionary<string, NodeContent> Current_Data { get; set; }
        # endregion
        #endregion

        #region Auxiliary Methdos
       
        public void Update_AllSymbols(SettingsType settings)
        {
            try
            {
                if (All_Symbols != null)
                {
                    foreach (ProbeSymbol item in All_Symbols.Values)
                    {
                        item.Processor_Id = Processor_Id;
                        item.Device_Id = Device_Id;
                        item.SelectedInterface = settings;
                    }
                    // Rebuilds the dictionary keyed by Path; symbols that share a path, or have a
                    // null one, make ToDictionary throw, and the empty catch then leaves the old
                    // dictionary with the updated values.
                    All_Symbols = All_Symbols.Values.ToDictionary(s => s.Path, s => s);
                }
            }
            catch { }
        }

        #endregion
        
        #endregion

    }

    /// <summary>
    /// Carries the file format that failed to parse along with the message.
    /// </summary>
    public class SymbolParserErrorException : SystemException
    {
        public FileExtensions.FileType TypeOfFormat { get; private set; }

        public SymbolParserErrorException(FileExtensions.FileType fomatType, string message, Exception innerException)
            : base(message, innerException)
        {
            this.TypeOfFormat = fomatType;
        }

        public SymbolParserErrorException(FileExtensions.FileType fomatType, string message)
            : base(message)
        {
            this.TypeOfFormat = fomatType;
        }
    }
}
