/*
 * Keeps the list of loaded symbol files for the symbol browser and resolves symbol names for other
 * modules. Files arrive from the open-file dialog, drag and drop, a saved project path, or a CDF
 * entry unpacked from a zip package. Each file is parsed by SF_Dispatcher, either on the single
 * BackgroundWorker or on the calling thread, then stored as a SymbolFile in SymbolFiles, and the
 * file roots are pushed to SymbolBrowserModel. A FileSystemWatcher per file reloads it by removing
 * and re-adding it. Root core and device edits swap core assignments and broadcast changed paths.
 * InitModule must run before the model's commands reach this class.
 */
#region Includes

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Permissions;
using System.Threading.Tasks;
using System.Windows;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using System.Xml.Serialization;
using Telerik.Windows.Data;
using Microsoft.Win32;
using Caltalix.Ucprobe.ApplicationSystem.Application;
using Caltalix.Ucprobe.Common;
using Caltalix.Ucprobe.Common.Definitions;
using Caltalix.Ucprobe.Common.PathManager;
using Caltalix.Ucprobe.Common.Settings;
using Caltalix.Ucprobe.Common.Settings.Interfaces;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.Model.AppServices.Modules;
using Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser;
using Caltalix.Ucprobe.Infrastructure.Resources;
using Caltalix.Ucprobe.Infrastructure.Resources.Language;
using Caltalix.Ucprobe.Modules.Docking.SymbolBrowser.Model;
using Caltalix.Ucprobe.Common.SymbolFileParser.Common;
using Caltalix.Ucprobe.Common.SymbolFileParser.Model;
using Caltalix.Ucprobe.Common.SymbolFileParser.View;
using Caltalix.Ucprobe.Common.SymbolFileParser.Common.File.CDF;
using Caltalix.Ucprobe.Common.SymbolFileParser.Model.File.ELF.Auxiliary;
using Caltalix.Ucprobe.Modules.Docking.SymbolBrowser.View.Common;
using Caltalix.Ucprobe.Symbols;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using static Caltalix.Ucprobe.Symbols.Common.Definition.SymbolsDefinitions;
using Caltalix.Ucprobe.Symbols.Resources;
using Caltalix.Ucprobe.Infrastructure;
using FileType = Caltalix.Ucprobe.Common.Definitions.FileExtensions.FileType;
using Definitions = Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using ApplicationState = Caltalix.Ucprobe.Infrastructure.Model.Definitions.ApplicationState;
using InfrastructureResources = Caltalix.Ucprobe.Infrastructure.Resources.Language.Infrastructure;

#endregion

namespace Caltalix.Ucprobe.ApplicationSystem.Modules
{
    /// <summary>
    /// Implements SymbolBrowserServices. View and layout calls are forwarded to SymbolBrowserModel,
    /// while this class owns the SymbolFiles list and the file watchers. InitModelDelegates hands
    /// this object's own methods to the model as its commands.
    /// </summary>
    [CLSCompliant(false)]
    public class SymbolBrowserSystem : SymbolBrowserServices
    {
        #region Constants

        /// <summary>
        /// Requester id stamped on every changed-file message that NotifyChangedFile sends through
        /// the event aggregator.
        /// </summary>
        private const string EventAggregatorRequesterId = "SymbolBrowserSystemOne";
        /// <summary>
        /// Appended to the quoted file name after a refresh, so the status bar reads, for example,
        /// "app.elf" reloaded successfully.
        /// </summary>
        private const string SymbolFileRefreshMessage = " reloaded successfully";
        private const int RefreshMessageMaxLengthInChars = 110;
        private readonly string EMPTY_STRING = String.Empty;
        private const String Loading_SymbolFile_Message = "Loading Symbol File ...";
        /// <summary>
        /// ELF limit under the AnalogDevices interface. It allows one file per name in
        /// CCES_Processor_Id and is counted once, when the object is built, with Enum.GetNames.
        /// </summary>
        private readonly int MAX_ELF_FILES_ALLOWED_ANALOG = Enum.GetNames(typeof (CCES_Processor_Id)).Length;
        /// <summary>
        /// ELF limit under every interface other than AnalogDevices.
        /// </summary>
        private const int MAX_ELF_FILES_ALLOWED_ALL = 3;
        /// <summary>
        /// Prefix used for CDF entries in project XML. Add_Saved_CDF_File strips it in either slash
        /// form to get the zip entry name, and Get_CDF_FilePath adds it back.
        /// </summary>
        private const String CDF_PREFIX = @"Chip Definition Files\";
        private const String CDF_PREFIX_2 = @"Chip Definition Files/";
        #endregion

        #region Constructors

        /// <summary>
        /// Builds the model, dispatcher, file list, dialog filters and worker. InitModule must
        /// still be called afterwards so the model's commands are wired to this object.
        /// </summary>
        public SymbolBrowserSystem()
        {
            InitProperties();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Owning application system, assigned from outside. Most public and internal methods
        /// dereference it for the status bar, application state, screens and settings, so it must
        /// be set before they run.
        /// </summary>
        internal AppSystem ApplicationSystem { get; set; }

        /// <summary>
        /// View-model behind the browser UI. Layout, culture, XML and symbol-list calls are
        /// forwarded to it.
        /// </summary>
        private SymbolBrowserModel SymbolBrowserModel { get; set; }

        /// <summary>
        /// Loaded files in load order. The file path is the identity: duplicate checks, removal,
        /// refresh and symbol-to-file lookup all compare FilePath by exact string equality.
        /// </summary>
        private List<SymbolFile> SymbolFiles { get; set; }

        /// <summary>
        /// Parser front end. It returns a file's root symbol tree, its name-to-symbol dictionary
        /// and raw node data, and expands struct members on demand.
        /// </summary>
        private SymbolFiles_Dispatcher SF_Dispatcher { get; set; }

        /// <summary>
        /// Limit used by CanAdd_SymbolFile_ELF. Set_SymbolBrowser_Layout also compares the total
        /// file count against it when an interface other than AnalogDevices is selected.
        /// </summary>
        private int MAX_ELF_ALLOWED
        {
            get
            {
                if (_current_Selected_Interface == SettingsType.AnalogDevices_Settings)
                {
                    return MAX_ELF_FILES_ALLOWED_ANALOG;
                }

                return MAX_ELF_FILES_ALLOWED_ALL;
            }
        }

        /// <summary>
        /// The only loader worker. When it is busy, Add_SymbolFile parses the next file on the
        /// calling thread instead of queueing it.
        /// </summary>
        private BackgroundWorker _loadSF_Worker;
        /// <summary>
        /// Open and save dialog filter strings, built once by Init_FileDialogProperties.
        /// </summary>
        private String _supportedFileFormats_ELF;
        private String _supportedFileFormats_CSF;
        private String _supportedFileFormats_CDF;
        private String _supportedFileFormats_MQTT;
        private String _supportedFileFormats_CHIP_File;
        /// <summary>
        /// Interface that decides the ELF limit, automatic core naming and the interface stamped on
        /// each root. Set_SymbolBrowser_Layout, OnSelectedInterfaceChanged and GetSymbolInformation
        /// update it.
        /// </summary>
        private SettingsType _current_Selected_Interface;
        /// <summary>
        /// Makes the remove-then-add pair in RefreshSymbolFile run one at a time when several
        /// watcher events arrive together.
        /// </summary>
        private readonly object _locker = new object();
        #endregion

        #region Methods

        #region Public

        public override FrameworkElement GetModuleView()
        {
            return SymbolBrowserModel.GetModuleView();
        }

        public override void RaiseCanExecuteChanged()
        {
            SymbolBrowserModel.RaiseCanExecuteChanged();
        }

        public override void SetApplicationCultureInfo(CultureInfo value)
        {
            SymbolBrowserModel.SetApplicationCultureInfo(value);
        }

        /// <summary>
        /// Model initialization comes first. The delegate wiring follows, so the model's commands
        /// call back into this object.
        /// </summary>
        public override void InitModule()
        {
            SymbolBrowserModel.InitModule();

            InitModelDelegates(SymbolBrowserModel);
        }

        public override void UpdateLayout(ApplicationState state)
        {
            SymbolBrowserModel.UpdateLayout(state);
        }

        public override void SetLayout(SettingsType settings)
        {
            SymbolBrowserModel.SetLayout(settings);
        }

        /// <summary>
        /// Interactive add. For CDF the user picks an entry inside the package zip chosen by
        /// license; that entry is unpacked and loaded. Every other type goes through an open-file
        /// dialog filtered by type. The chosen folder becomes the next default folder for that
        /// dialog.
        /// </summary>
        public override void Add_SymbolFile(FileType type, bool useWorker)
        {
            if (type == FileType.CDF_File)
            {
                // The package path depends on LicenseDefinitions.CustomProbeVersion. An unmapped
                // version gives an empty path, which fails File.Exists and shows the
                // missing-package alert.
                var fileSourcePath = Get_ZippedFile_Source(LicenseDefinitions.CustomProbeVersion);

                if (File.Exists(fileSourcePath))
                {
                    String filePath = String.Empty;
                    String cdf_SelectedFile = String.Empty;

                    using (var archive = new Syncfusion.Compression.Zip.ZipArchive())
                    {
                        archive.Open(fileSourcePath);

                        if (archive != null)
                        {
                            // Shows the selector dialog and extracts the chosen entry. On cancel
                            // both outputs come back empty, and the checks below then skip
                            // loading.
                            Open_SymbolFile_CDF(archive, out filePath, out cdf_SelectedFile);
                            archive.Close();
                        }
                    }

                    GC.Collect();

                    // Loading needs both the unpacked file on disk and the zip entry name. The
                    // entry name is stored on the SymbolFile so project saving can write it back
                    // through Get_CDF_FilePath.
                    if ((!String.IsNullOrEmpty(filePath)) && (File.Exists(filePath)))
                    {
                        if (!String.IsNullOrEmpty(cdf_SelectedFile))
                        {
                            // Not a refresh, starts on Core0, asks for a watcher and turns on
                            // automatic core naming. The private loader never creates a watcher
                            // for CDF files.
                            Add_SymbolFile(type, filePath, useWorker, false, CCES_Processor_Id.Core0, true, true, cdf_SelectedFile);
                        }
                    }
                }
                else
                {
                    var window = new AlertWindow()
                    {
                        Owner = Definitions.MainWindow,
                        Message = "Error : Missing CDF Package File."
                    };

                    window.ShowDialog();
                }

                // The CDF branch ends here, so a CDF request never reaches the generic open-file
                // dialog below.
                return;
            }

            #region Rest of file types

            var application_Data_Folder_Path = ApplicationPathManager.Instance.GetPath(AppSettings.PathType.APPLICATION_DATA_FOLDER);

            // Default filter covering every supported symbol type. It stays in use for any type
            // the switch does not map, such as SDF or DDF.
            String supportedFormats = FileExtensions.CreateFilterForExtensions(
                         FileExtensions.GetFileExtensions(FileType.ALL_SUPPORTED_SYMBOLFILES),
                         FileExtensions.GetDescription(FileType.ALL_SUPPORTED_SYMBOLFILES));

            switch (type)
            {
                case FileType.ELF_File:
                    supportedFormats = _supportedFileFormats_ELF;
                    break;
                case FileType.CSF_File:
                    supportedFormats = _supportedFileFormats_CSF;
                    break;
                case FileType.MQTT_File:
                    supportedFormats = _supportedFileFormats_MQTT;
                    break;
                case FileType.CHIP_File:
                    supportedFormats = _supportedFileFormats_CHIP_File;
                    break;
            }

            var dialog = new OpenFileDialog
            {
                Filter = supportedFormats,
                InitialDirectory = application_Data_Folder_Path.Path,
                Title = InfrastructureResources.StrOpenSymbolFileCaption,
                FileName = String.Empty,
                Multiselect = false
            };

            bool? result = dialog.ShowDialog();

            if ((result == true))
            {
                // The remembered folder is marked non-default so the next dialog opens where the
                // user last picked a file.
                application_Data_Folder_Path.Path = Path.GetDirectoryName(dialog.FileName);
                application_Data_Folder_Path.IsDefaultPath = false;

                // The chip-file filter can match several extensions, so the picked file's
                // extension decides the stored type. For example, picking a file whose extension
                // is listed for ELF_File loads it as ELF_File. With no match the type stays
                // CHIP_File.
                if (type == FileType.CHIP_File)
                {
                    var extension = Path.GetExtension(dialog.FileName);
                    if (!String.IsNullOrEmpty(extension))
                    {
                        extension = extension.Replace(".", String.Empty);
                        FileType extFileType;
                        if (Check_FileType(extension, out extFileType))
                        {
                            type = extFileType;
                        }
                    }
                }

                // Loaded as a fresh file on Core0 with a watcher and automatic core naming;
                // useWorker decides between background and inline parsing.
                Add_SymbolFile(type, dialog.FileName, useWorker, false, CCES_Processor_Id.Core0, true, true);
            }

            #endregion
        }

        /// <summary>
        /// Maps the special probe version to a package zip under the Util\CDF folder next to the
        /// executing assembly. Unlisted versions return an empty string.
        /// </summary>
        private String Get_ZippedFile_Source(LicenseDefinitions.SpecialProbeVersion customProbeVersion)
        {
            var source_File = String.Empty;
            var applicationPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);

            switch (customProbeVersion)
            {
                case LicenseDefinitions.SpecialProbeVersion.None:
                    source_File = Path.Combine(applicationPath, @"Util\CDF\CDF's.zip");
                    break;
                case LicenseDefinitions.SpecialProbeVersion.Pelrebex:
                    source_File = Path.Combine(applicationPath, @"Util\CDF\CDF_Pkg_Pelrebex_XMC.zip");
                    break;
                case LicenseDefinitions.SpecialProbeVersion.ValmeRix:
                    source_File = Path.Combine(applicationPath, @"Util\CDF\CDF_Pkg_ValmeRix.zip");
                    break;
                default:
                    break;
            }

            return source_File;
        }

        /// <summary>
        /// Restores a CDF saved in a project without showing the selector. The stored path is
        /// turned back into a zip entry name, extracted, and loaded on the calling thread with
        /// useWorker false.
        /// </summary>
        internal void Add_Saved_CDF_File(String path)
        {
            var fileSourcePath = Get_ZippedFile_Source(LicenseDefinitions.CustomProbeVersion);

            if (File.Exists(fileSourcePath))
            {
                String filePath = String.Empty;
                String cdf_SelectedFile = String.Empty;

                using (var archive = new Syncfusion.Compression.Zip.ZipArchive())
                {

                    archive.Open(fileSourcePath);

                    if (archive != null)
                    {
                        // The tree is built only to confirm that the archive has entries; its
                        // contents are not used further here.
                        var taskElement = Get_TreeStructure_FromZipFile(archive);

                        if ((taskElement != null) && (taskElement.Any()))
                        {
                            // Example: "Chip Definition Files\vendor\part.cdf" loses its prefix
                            // and has backslashes turned into slashes, giving "vendor/part.cdf",
                            // which is the form of the zip ItemName.
                            cdf_SelectedFile = path.Replace(CDF_PREFIX, String.Empty);
                            cdf_SelectedFile = cdf_SelectedFile.Replace(CDF_PREFIX_2, String.Empty);
                            cdf_SelectedFile = cdf_SelectedFile.Replace("\\", "/");

                            // The extracted file on disk is named after the last segment of the
                            // saved path.
                            String fileName = Path.GetFileName(path);

                            if ((!String.IsNullOrEmpty(cdf_SelectedFile)) &&
                                (!String.IsNullOrEmpty(fileName)))
                            {
                                // Extraction may follow a chain of redirect entries before
                                // returning a real file path (see UncompressFile).
                                filePath = UncompressFile(fileName, cdf_SelectedFile, archive);
                            }
                        }

                        archive.Close();
                    }
                }

                GC.Collect();

                if ((!String.IsNullOrEmpty(filePath)) && (File.Exists(filePath)) && (!String.IsNullOrEmpty(cdf_SelectedFile)))
                {
                    Add_SymbolFile(FileType.CDF_File, filePath, false, false, CCES_Processor_Id.Core0, true, true, cdf_SelectedFile);
                }
            }
            else
            {
                var window = new AlertWindow()
                {
                    Owner = Definitions.MainWindow,
                    Message = "Error : Missing CDF Package File."
                };

                window.ShowDialog();
            }
        }

        /// <summary>
        /// CHIP_File shares the CDF rule, so the combined chip-file command is enabled only while
        /// debugging and while no CDF, DDF or SDF file is loaded. Any other type returns false.
        /// </summary>
        public override bool CanAdd_SymbolFile(FileType type)
        {
            bool canAdd = false;

            switch (type)
            {
                case FileType.ELF_File:
                    canAdd = CanAdd_SymbolFile_ELF();
                    break;
                case FileType.CDF_File:
                    canAdd = CanAdd_SymbolFile_CDF();
                    break;
                case FileType.CSF_File:
                    canAdd = CanAdd_SymbolFile_CSF();
                    break;
                case FileType.MQTT_File:
                    canAdd = CanAdd_SymbolFile_MQTT();
                    break;
                case FileType.CHIP_File:
                    canAdd = CanAdd_SymbolFile_CDF();
                    break;
                default:
                    break;
            }

            return canAdd;
        }

        public override void AddSymbolToSelectedControl(ProbeSymbol symbol)
        {
            ApplicationSystem.ScreensSystem.AddSymbolsToSelectedControls(symbol);
        }

        /// <summary>
        /// Only entries flagged IsSymbolFile, which are file roots, are removed; other symbols in
        /// the list are ignored. The status bar is cleared first and command states are
        /// re-evaluated afterwards.
        /// </summary>
        public override void Remove_SymbolFile(IEnumerable<ProbeSymbol> listOfSymbols)
        {
            ApplicationSystem.SetStatusBarMessage(AppSettings.MessagePosition.LEFT, String.Empty, false);

            foreach (var symbol in listOfSymbols)
            {
                if (symbol.IsSymbolFile)
                {
                    CCES_Processor_Id processorId;
                    // Removal also disposes the file's watcher; the returned core id is not needed
                    // here.
                    Remove_SymbolFile(symbol.FilePath, out processorId, true);
                }
            }

            ApplicationSystem.RaiseCanExecuteChangeInModules();
        }

        /// <summary>
        /// Removal is allowed only in the DEBUG state and never while IsuVision_Selected is set.
        /// </summary>
        public override bool CanRemove_SymbolFile()
        {
            if (ApplicationSystem.MenuToolbarSystem.IsuVision_Selected)
                return false;

            return ApplicationSystem.ApplicationState == ApplicationState.DEBUG;
        }

        /// <summary>
        /// Produces a symbolbrowser element with a symbolfiles child holding one symbolfile element
        /// per loaded file, followed by the model's own element when it supplies one. Paths for
        /// ELF, DDF and SDF files are written relative to fileName.
        /// </summary>
        public override XElement GetXMLStructure(String fileName, bool isSaveAsCall)
        {
            var symbolBrowser = new XElement("symbolbrowser");
            var symbolFiles = new XElement("symbolfiles");

            foreach (var symbolFile in SymbolFiles)
            {
                var s = new XElement("symbolfile");
                // Only these three types also store core and device identifiers, so a reloaded
                // project can restore the per-file core assignment.
                if ((symbolFile.FileType == FileType.ELF_File) ||
                    (symbolFile.FileType == FileType.DDF_File) ||
                    (symbolFile.FileType == FileType.SDF_File))
                {
                    if (Get_AddSymbolFile_Visible())
                    {
                        // We use this value only if we are not connected to uvsc.
                        var filepath = Definitions.ToRelativePath(fileName, symbolFile.FilePath);
                        s.SetAttributeValue("Filepath", filepath);
                        s.SetAttributeValue("ExternallyAdded", false);
                    }
                    else
                    {
                        // When connected to uvision we set the path to its current uvproj file.
                        var filepath = Definitions.ToRelativePath(fileName, Caltalix.Ucprobe.Common.Settings.Target.uVision.API.UVSC_Wrapper.Instance.CurrentUVisionProject);
                        s.SetAttributeValue("Filepath", filepath);
                        s.SetAttributeValue("ExternallyAdded", true);
                    }

                    // Root values are preferred because user edits in the browser land on the root
                    // first; the SymbolFile fields are only synchronized from them.
                    s.SetAttributeValue("Core_Identifier", symbolFile.Root != null ? symbolFile.Root.Processor_Id : symbolFile.Processor_Id);
                    s.SetAttributeValue("Device_Identifier", symbolFile.Root != null ? symbolFile.Root.Device_Id : symbolFile.Device_Id); 
                }
                else if (symbolFile.FileType == FileType.CDF_File)
                {
                    // A CDF entry is saved as its prefixed, backslash-separated entry name, not as
                    // the extracted file path. Example: "vendor/part.cdf" becomes "Chip Definition
                    // Files\vendor\part.cdf".
                    s.SetAttributeValue("Filepath", Get_CDF_FilePath(symbolFile.CDF_SelectedFile));
                }
                else
                {
                    // Other types, such as CSF and MQTT, keep their path exactly as loaded.
                    s.SetAttributeValue("Filepath", symbolFile.FilePath);
                }

                // The enum value is written as its name text.
                s.SetAttributeValue("FileType", symbolFile.FileType);
                symbolFiles.Add(s);
            }

            symbolBrowser.Add(symbolFiles);

            var xmlNode = SymbolBrowserModel.GetXMLStructure(fileName, isSaveAsCall);
            if (xmlNode != null)
            {
                symbolBrowser.Add(xmlNode);
            }

            return symbolBrowser;
        }

        /// <summary>
        /// Inverse of the prefix stripping in Add_Saved_CDF_File: "a/b.cdf" becomes "Chip
        /// Definition Files\a\b.cdf".
        /// </summary>
        private String Get_CDF_FilePath(String selectedFile)
        {
            return CDF_PREFIX + selectedFile.Replace(@"/", @"\");
        }

        public override void SetXMLStructure(XElement node)
        {
            SymbolBrowserModel.SetXMLStructure(node);
        }

        /// <summary>
        /// Hidden only while IsuVision_Selected is set. The XML writer also uses this method to
        /// choose between the file path and the external project path.
        /// </summary>
        public override bool Get_AddSymbolFile_Visible()
        {
            if (ApplicationSystem.MenuToolbarSystem.IsuVision_Selected)
                return false;

            return true;
        }

        public override bool Get_RemoveSymbolFile_Visible()
        {
            if (ApplicationSystem.MenuToolbarSystem.IsuVision_Selected)
                return false;

            return true;
        }

        public override void SetSymbols_ToSymbolBrowser(List<ProbeSymbol> symbols)
        {
            SymbolBrowserModel.SetSymbols_ToSymbolBrowser(symbols);
        }

        public override void AddSelectedSymbolToControls(ProbeSymbol selectedSymbol)
        {
            ApplicationSystem.ScreensSystem.AddSymbolsToSelectedControls(selectedSymbol);
        }

        public override void Add_CustomSymbolsToSB(IEnumerable<XElement> symbols, Func<String, bool, bool, ProbeSymbol> GetSymbolInformation)
        {
            SymbolBrowserModel.Add_CustomSymbolsToSB(symbols, GetSymbolInformation);
        }

        /// <summary>
        /// Finds the file that owns the symbol by FilePath and lets the dispatcher expand the
        /// symbol's members from that file's raw data and dictionary. Returns false when no file
        /// owns it or the file kept no dictionaries; CSF files fall in that second case.
        /// </summary>
        public override bool Load_Symbol_Properties(ProbeSymbol symbol, bool alreadyAddedSymbol, bool customDepthConfigured, int customDepth)
        {
            var symbolFile = Get_SymbolFile_FromSymbol(symbol);

            var result = false;

            if ((symbolFile != null) && (symbolFile.Current_Data != null) && (symbolFile.All_Symbols != null))
            {
                // The dictionary is passed by ref through this local variable. In-place changes
                // reach symbolFile.All_Symbols, but a reassignment of the reference would stay in
                // the local only.
                var all_Symbols = symbolFile.All_Symbols;

                result = SF_Dispatcher.Load_Symbol_Properties(symbol, 
                                                              symbolFile.Current_Data, 
                                                              ref all_Symbols,
                                                              alreadyAddedSymbol, 
                                                              customDepthConfigured, 
                                                              customDepth);
                return result;               
            }

            return result;
        }

        /// <summary>
        /// Returns the first file whose path equals the symbol's FilePath exactly, or null when the
        /// list is empty or nothing matches.
        /// </summary>
        private SymbolFile Get_SymbolFile_FromSymbol(ProbeSymbol symbol)
        {
            if (SymbolFiles.Any())
            {
                return SymbolFiles.FirstOrDefault(s => s.FilePath == symbol.FilePath);
            }

            return null;
        }

        #endregion

        #region Internal

        /// <summary>
        /// Counts only the exact type. For example, CDF, DDF and SDF files are counted separately.
        /// </summary>
        internal int Get_SymbolFile_Count(FileType type)
        {
            return SymbolFiles.Count(sf => sf.FileType == type);
        }

        /// <summary>
        /// Central loader. A path that is already loaded is rejected. Otherwise a SymbolFile is
        /// built from the arguments and parsed on the worker if it is idle, or on the calling
        /// thread otherwise. Device0 and Core0 are the default placement.
        /// </summary>
        internal void Add_SymbolFile(FileType type, String path, bool useWorker, bool isRefreshCall,
                                     CCES_Processor_Id coreId = CCES_Processor_Id.Core0,
                                     bool configureWatcher = true,
                                     bool automaticCoreName = false,
                                     String cdf_SelectedFile = "",
                                     CCES_Device_Id device_Id = CCES_Device_Id.Device0)
        {
            ApplicationSystem.SetStatusBarMessage(AppSettings.MessagePosition.LEFT, String.Empty, false);

            // For a duplicate, the alert appears only when a worker load was requested while the
            // worker is idle. Inline calls and calls made while a load is running return without
            // any message.
            if (Check_SymbolFile_AlreadyAdded(path))
            {
                // Check if worker is busy, sometimes the user clicks consecutive times on the file dialog.
                if (useWorker && !_loadSF_Worker.IsBusy)
                {
                    ShowDuplicateSymbolFileErrorMessage();
                    return;
                }

                return;
            }

            var symbolFile = new SymbolFile
            {
                FilePath = path,
                FileType = type,
                ConfigureWathcher = configureWatcher,
                Processor_Id = coreId,
                Automatic_CoreName = automaticCoreName,
                IsRefreshCall = isRefreshCall,
                CDF_SelectedFile = cdf_SelectedFile,
                Device_Id = device_Id
            };

            // A busy worker does not queue the request. The file is parsed right away on the
            // calling thread instead.
            if (useWorker && !_loadSF_Worker.IsBusy)
            {
                // The busy indicator shown here is cleared in
                // LoadingWorkerSymbolFileRunWorkerCompleted.
                ApplicationSystem.SetBusyIndicator_SymbolBrowser(String.Concat("Loading : ", Path.GetFileName(path)), true, 0, true);
                _loadSF_Worker.RunWorkerAsync(symbolFile);
            }
            else
            {
                Add_SymbolFile(symbolFile);
                // The inline path refreshes the browser itself, while the worker path refreshes it
                // in the completed handler.
                SetSymbols_ToSymbolBrowser(Get_SymbolFiles_Root());
            }
        }

        internal void RemoveSymbolFile_Complete(String outputFile)
        {
            CCES_Processor_Id coreId;
            Remove_SymbolFile(outputFile, out coreId);
        }

        /// <summary>
        /// Disposes every watcher, detaches each root, empties the list, pushes the now empty root
        /// list to the view and then lets the model clear its own state.
        /// </summary>
        public override void Clear_SymbolBrowser()
        {
            foreach (var symbolFile in SymbolFiles)
            {
                DisposeFileWatcher(symbolFile);
                symbolFile.Root = null;
                symbolFile.FileWatcher = null;
            }

            SymbolFiles.Clear();
            SetSymbols_ToSymbolBrowser(Get_SymbolFiles_Root());
            SymbolBrowserModel.Clear_SymbolBrowser();
        }

        /// <summary>
        /// Resolves a symbol name to a copy of a loaded symbol. It tries, in order: an address
        /// search; the exact key in each file; the key prefixed with that file's device and core; a
        /// segment-by-segment walk through Configure_Symbol; and finally a placeholder. The name
        /// path never returns null.
        /// </summary>
        internal ProbeSymbol GetSymbolInformation(String name, bool hardCodedSymbol, bool searchByMemoryAddress)
        {
            // search by the MemAddress
            if (searchByMemoryAddress)
            {
                return SearchBy_MemAddress(name);
            }

            // search by the Symbol name
      
            ProbeSymbol path = null;

            // A name containing both "Device" and "Core" while another interface is selected, for
            // example "Device0.Core1.counter", first switches the settings to the configured
            // AnalogDevices interface, then saves and reloads them. If no such interface exists,
            // nothing changes.
            if ((name.Contains("Device")) && (name.Contains("Core")) && (_current_Selected_Interface != SettingsType.AnalogDevices_Settings))
            {
                var analog_Interface = ApplicationSystem.SettingsDispatcher.CommSettings.Interfaces.FirstOrDefault(i => i.GetSettingsType() == SettingsType.AnalogDevices_Settings);
                if (analog_Interface != null)
                {
                    ApplicationSystem.SettingsDispatcher.CommSettings.SelectedInterface = analog_Interface;
                    _current_Selected_Interface = SettingsType.AnalogDevices_Settings;
                    Set_Selected_Interface_OnSymbolFiles();
                    ApplicationSystem.SettingsDispatcher.PerformSavingProcess();
                    ApplicationSystem.SettingsDispatcher.LoadCommunicationSettings();
                }
            }

            // Files are tried in load order, and the first file whose dictionary holds a key wins.
            foreach (var symbolFile in SymbolFiles)
            {
                if (symbolFile.All_Symbols != null)
                {
                    var symbolName = name;
                    if (symbolFile.All_Symbols.ContainsKey(symbolName))
                    {
                        path = symbolFile.All_Symbols[symbolName];
                    }
                    else
                    {
                        // Example: for a file on Device0 and Core1, the name "counter" is retried
                        // as "Device0.Core1.counter".
                        symbolName = symbolFile.Device_Id + "." + symbolFile.Processor_Id + "." + name;
                        if (symbolFile.All_Symbols.ContainsKey(symbolName))
                        {
                            path = symbolFile.All_Symbols[symbolName];
                        }
                    }

                    if (path != null)
                    {
                        break;
                    }
                }
            }

            if (path != null)
            {
                // Callers receive a clone, so their edits never change the entry held in the
                // file's dictionary.
                var result = path.Clone() as ProbeSymbol;
                // IsPointer_From_OldScreen is set only when a pointer symbol was asked for as a
                // hard-coded symbol.
                if (result != null && result.IsPointer && hardCodedSymbol)
                    result.IsPointer_From_OldScreen = true;

                // Struct clones get Load_Symbol_Properties as their command, so their members are
                // expanded only when needed.
                if (result.IsStruct)
                {
                    result.Load_Symbol_Properties_Command = Load_Symbol_Properties;
                }

                return result;
            }
            else
            {
                // configure symbol
                path = Configure_Symbol(name, hardCodedSymbol);
            }

            if (path == null)
            {
                // Unknown names become a placeholder that keeps the requested name as its Path,
                // with "N/A" for address and types and a size of 1 byte.
                path =
                    new ProbeSymbol(SymbolType.Other)
                    {
                        Path = name,
                        MemoryAddressInHex = "N/A",
                        SizeInBytes = 1,
                        DataType = "N/A",
                        Base_DataType = "N/A"
                    };
            }

            return path;
        }

        /// <summary>
        /// Same lookup order as GetSymbolInformation, but only the file whose device and core equal
        /// the selection is searched, and there is no fallback to other files. No interface
        /// switching happens here.
        /// </summary>
        internal ProbeSymbol GetSymbolInformationCore(String name, bool hardCodedSymbol, bool searchByMemoryAddress,
                                              CCES_Device_Id selected_Device, CCES_Processor_Id selected_Core)
        {
            // search by the MemAddress
            if (searchByMemoryAddress)
            {
                return SearchBy_MemAddress(name, selected_Device, selected_Core);
            }

            // search by the Symbol name

            ProbeSymbol path = null;

            // With no files loaded, the lookup goes straight to the path walk, which then also
            // finds nothing and produces the placeholder.
            if (SymbolFiles != null && SymbolFiles.Any())
            {
                var symbolFile =
                        SymbolFiles.FirstOrDefault(
                            s => s.Device_Id == selected_Device && s.Processor_Id == selected_Core);

                // if symbols of elf dont have 
                // symbols search for symbols with the global name
                // e.g Device0.Core1.TableData0[0].i
                if (symbolFile != null && symbolFile.All_Symbols != null)
                {
                    var symbolName = name;
                    if (symbolFile.All_Symbols.ContainsKey(symbolName))
                    {
                        path = symbolFile.All_Symbols[symbolName];
                    }
                    else
                    {
                        symbolName = symbolFile.Device_Id + "." + symbolFile.Processor_Id + "." + name;
                        if (symbolFile.All_Symbols.ContainsKey(symbolName))
                        {
                            path = symbolFile.All_Symbols[symbolName];
                        }
                    }
                }

            }

            if (path != null)
            {
                var result = path.Clone() as ProbeSymbol;
                if (result != null && result.IsPointer && hardCodedSymbol)
                    result.IsPointer_From_OldScreen = true;

                if (result.IsStruct)
                {
                    result.Load_Symbol_Properties_Command = Load_Symbol_Properties;
                }

                return result;
            }
            else
            {
                // configure symbol
                path = Configure_Symbol(name, hardCodedSymbol, selected_Device, selected_Core);
            }

            if (path == null)
            {
                path =
                    new ProbeSymbol(SymbolType.Other)
                    {
                        Path = name,
                        MemoryAddressInHex = "N/A",
                        SizeInBytes = 1,
                        DataType = "N/A",
                        Base_DataType = "N/A"
                    };
            }

            return path;
        }

        #endregion

        #region Private

        /// <summary>
        /// Scans every symbol of each file in turn and compares the hex address text without regard
        /// to case, so "0x2000A0" matches "0x2000a0". When nothing matches, FirstOrDefault gives
        /// the default pair, whose null Value lets the scan continue.
        /// </summary>
        private ProbeSymbol SearchBy_MemAddress(String name)
        {
            ProbeSymbol symbol = null;

            foreach (var symbolFile in SymbolFiles)
            {
                if (symbolFile.All_Symbols != null)
                {
                    var keyValue = symbolFile.All_Symbols.FirstOrDefault(s => s.Value.MemoryAddressInHex.ToLower().Equals(name.ToLower()));

                    symbol = keyValue.Value;

                    if (symbol != null)
                    {
                        break;
                    }
                }
            }

            return symbol;
        }

        private ProbeSymbol SearchBy_MemAddress(String name, CCES_Device_Id selected_Device, CCES_Processor_Id selected_Core)
        {
            return null;
        }

        /// <summary>
        /// Walks a dotted name. The name is split on '.', so index brackets stay inside their
        /// segment. The first segment is resolved in the first file that has it, directly or with
        /// that file's device and core prefixed. Each later segment is resolved as a child of the
        /// previous result. Any segment that cannot be resolved makes the whole walk return null.
        /// </summary>
        private ProbeSymbol Configure_Symbol(string name, bool hardCodedSymbol)
        {
            // Split rest of nodes -> Device0.Core0.CurrentTask[0].name

            var restOfSymbolsToConfigure = Enqueue_RequestedSymbols(name);
                                   
            ProbeSymbol symbol_Selected = null;
            SymbolFile originSymbolFile = null;

            // Example of name -> Device0.Core0.array[0].structs[0].field

            // Read first symbol -> Device0                                                            
            var firstSymbol = restOfSymbolsToConfigure.Dequeue();

            // An empty first segment, as in an empty name or one that starts with '.', returns
            // null.
            if (!String.IsNullOrEmpty(firstSymbol))
            {
                                
                foreach (var symbolFile in SymbolFiles)
                {
                    if (symbolFile.All_Symbols != null)
                    {
                        // Looks for Device0 in the SymbolFile_Data
                        if (symbolFile.All_Symbols.ContainsKey(firstSymbol))
                        {
                            symbol_Selected = symbolFile.All_Symbols[firstSymbol];
                            originSymbolFile = symbolFile; 
                        }
                        else
                        {
                            // try concat the default Core definition
                            var newName = symbolFile.Device_Id + "." + symbolFile.Processor_Id + "." + firstSymbol;
                            if (symbolFile.All_Symbols.ContainsKey(newName))
                            {
                                symbol_Selected = symbolFile.All_Symbols[newName];
                                originSymbolFile = symbolFile;
                            }
                        }

                        // The search stops at the first file that resolves the first segment, so
                        // later files are never consulted for the rest of the path.
                        if(symbol_Selected != null && originSymbolFile != null)
                            break;
                    }
                }

                if (symbol_Selected != null && originSymbolFile != null)                    
                {
                    while (restOfSymbolsToConfigure.Any())
                    {
                        var symbol = restOfSymbolsToConfigure.Dequeue();

                        symbol_Selected = Configure_Symbol(symbol_Selected, originSymbolFile, symbol);

                        if (symbol_Selected == null)
                        {
                            break;
                        }
                    }

                    // A final struct with no loaded members is expanded two levels below its
                    // depth. An array struct first has its dimension and selected-index lists
                    // cleared.
                    if (symbol_Selected != null && symbol_Selected.IsStruct)
                    {
                        if (symbol_Selected.StructureMembers == null || !symbol_Selected.StructureMembers.Any())
                        {
                            if (symbol_Selected.IsArray)
                            {
                                symbol_Selected.ArrayDimensions.Clear();
                                symbol_Selected.ArraySelectedIndexes.Clear();
                            }

                            Load_Symbol_Properties(symbol_Selected, true, false, symbol_Selected.Depth + 2);
                        }
                    }
                }
            }

            return symbol_Selected;
        }

        /// <summary>
        /// Path walk limited to the file that matches the selected device and core. Unlike the
        /// other overload, it does not clear array data before expanding a final struct.
        /// </summary>
        private ProbeSymbol Configure_Symbol(string name, bool hardCodedSymbol, CCES_Device_Id selected_Device, CCES_Processor_Id selected_Core)
        {
            // Split rest of nodes -> Device0.Core0.CurrentTask[0].name
            var restOfSymbolsToConfigure = Enqueue_RequestedSymbols(name);

            ProbeSymbol configured_Symbol = null;
            SymbolFile originSymbolFile = null;

            // Example of name -> Device0.Core0.array[0].structs[0].field

            // Read first symbol -> Device0                                                            
            var firstSymbol = restOfSymbolsToConfigure.Dequeue();

            if (!String.IsNullOrEmpty(firstSymbol))
            {
                originSymbolFile =
                    SymbolFiles.FirstOrDefault(
                        s => s.Device_Id == selected_Device && s.Processor_Id == selected_Core);

                // if symbols of elf dont have 
                // symbols search for symbols with the global name
                // e.g Device0.Core1.TableData0[0].i
                if (originSymbolFile != null && originSymbolFile.All_Symbols != null)
                {
                    // Looks for Device0 in the SymbolFile_Data
                    if (originSymbolFile.All_Symbols.ContainsKey(firstSymbol))
                    {
                        configured_Symbol = originSymbolFile.All_Symbols[firstSymbol];
                    }
                    else
                    {
                        // try concat the default Core definition
                        var newName = originSymbolFile.Device_Id + "." + originSymbolFile.Processor_Id + "." + firstSymbol;
                        if (originSymbolFile.All_Symbols.ContainsKey(newName))
                        {
                            configured_Symbol = originSymbolFile.All_Symbols[newName];
                        }
                    }
                }

                if (configured_Symbol != null && originSymbolFile != null)
                {
                    while (restOfSymbolsToConfigure.Any())
                    {
                        var symbol = restOfSymbolsToConfigure.Dequeue();

                        configured_Symbol = Configure_Symbol(configured_Symbol, originSymbolFile, symbol);

                        if (configured_Symbol == null)
                        {
                            break;
                        }
                    }

                    if (configured_Symbol != null && configured_Symbol.IsStruct)
                    {
                        if (configured_Symbol.StructureMembers == null || !configured_Symbol.StructureMembers.Any())
                        {
                            Load_Symbol_Properties(configured_Symbol, true, false, configured_Symbol.Depth + 2);
                        }
                    }
                }
            }

            return configured_Symbol;
        }

        /// <summary>
        /// Resolves one segment below base_Symbol. Files, compile units and registers search
        /// SubSymbols; anything else searches StructureMembers, loading them first at depth 0 if
        /// needed. A child matches when its Path equals the parent Path plus "." plus the segment.
        /// For example, "Device0.Core0.array[0]" with "structs[0]" looks for
        /// "Device0.Core0.array[0].structs[0]".
        /// </summary>
        private ProbeSymbol Configure_Symbol(ProbeSymbol base_Symbol, SymbolFile base_SymbolFile, String symbolToConfigure)
        {
            ProbeSymbol targetSymbol = null;

            if (base_Symbol.IsSymbolFile || base_Symbol.IsCompileUnit || base_Symbol.IsRegister)
            {
                if (base_Symbol.SubSymbols != null && base_Symbol.SubSymbols.Any())
                {
                    var currentPath = base_Symbol.Path + '.' + symbolToConfigure;
                    targetSymbol = base_Symbol.SubSymbols.FirstOrDefault(s => s.Path.Equals(currentPath));
                }
            }
            else
            {
                if (base_Symbol.StructureMembers == null || !base_Symbol.StructureMembers.Any())
                {
                    Load_Symbol_Properties(base_Symbol, true, false, 0);
                }
                
                if (base_Symbol.StructureMembers != null && base_Symbol.StructureMembers.Any())
                {
                    targetSymbol = base_Symbol.StructureMembers.FirstOrDefault(s => s.Path.Equals(base_Symbol.Path + "." + symbolToConfigure));
                }
            }

            if (targetSymbol != null)
            {
                // The match is cloned so the tree held by the file is not changed by the id
                // assignments below.
                targetSymbol = (targetSymbol.Clone() as ProbeSymbol);
                targetSymbol.Device_Id = base_Symbol.Device_Id;
                targetSymbol.Processor_Id = base_Symbol.Processor_Id;
                targetSymbol.SelectedInterface = base_Symbol.SelectedInterface;

                // The root's interface, device and core are assigned last, so these are the values
                // the returned clone keeps; base_SymbolFile.Root must not be null here.
                targetSymbol.SelectedInterface = base_SymbolFile.Root.SelectedInterface;
                targetSymbol.Device_Id = base_SymbolFile.Root.Device_Id;
                targetSymbol.Processor_Id = base_SymbolFile.Root.Processor_Id;
            }

            return targetSymbol;
        }

        /// <summary>
        /// Splits on '.' into a FIFO queue, so "a.b[0].c" gives "a", then "b[0]", then "c". An
        /// empty name yields one empty segment, and two dots in a row yield an empty segment
        /// between them.
        /// </summary>
        private Queue<String> Enqueue_RequestedSymbols(String name)
        {
            var symbols = name.Split('.');

            var queue = new Queue<String>();
            foreach (var restOfSymbol in symbols)
            {
                queue.Enqueue(restOfSymbol);
            }

            return queue;
        }

        /// <summary>
        /// Applies a new interface. It is stored and pushed to every root. Under AnalogDevices each
        /// file's core is renamed automatically. Under any other interface the whole browser is
        /// cleared when too many files are loaded. Finally the model layout is switched.
        /// </summary>
        internal void Set_SymbolBrowser_Layout(SettingsType settings)
        {
            _current_Selected_Interface = settings;

            Set_Selected_Interface_OnSymbolFiles();

            if (settings == SettingsType.AnalogDevices_Settings)
            {
                foreach (var symbolFile in SymbolFiles)
                {
                    Set_Automatic_CoreName(symbolFile);
                }
            }
            else
            {
                // The total of all file types is compared, not only ELF files. For example, two
                // ELF files plus one CSF and one MQTT file make 4, which is over the limit of 3
                // and clears everything.
                if (SymbolFiles.Count > MAX_ELF_ALLOWED)
                {
                    Clear_SymbolBrowser();
                }
            }

            SetLayout(settings);
        }

        /// <summary>
        /// Offers a save dialog for the CSF template; the copy happens in the FileOk handler. The
        /// handler is detached once the dialog closes, so repeated calls do not stack handlers.
        /// </summary>
        internal void CreateCustomSymbolFileFromTemplates()
        {
            var dlg = new SaveFileDialog
            {
                Filter = _supportedFileFormats_CSF,
                Title = "Save Custom Symbol File Template",
                FileName = "CSF Example Template"
            };

            dlg.FileOk += SaveFileDialog1FileOk;

            dlg.ShowDialog();

            dlg.FileOk -= SaveFileDialog1FileOk;
        }

        /// <summary>
        /// Copies the template from the Templates folder under the roaming application-data folder
        /// over the chosen target and opens the result with its associated application. A missing
        /// template does nothing, a failed open is ignored, and a failed copy is not caught.
        /// </summary>
        void SaveFileDialog1FileOk(object sender, CancelEventArgs e)
        {
            var dlg = sender as SaveFileDialog;
            if (!String.IsNullOrWhiteSpace(dlg.FileName))
            {
                var templateFolder = "Templates";
                var filePath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), @"Caltalix", templateFolder, "uC-Probe-CSF-Template-Remote.csf");
                if (File.Exists(filePath))
                {
                    File.Copy(filePath, dlg.FileName, true);
                    try
                    {
                        Process.Start(dlg.FileName);
                    }
                    catch
                    {
                        //file could not be open
                    }
                }
            }
        }

        /// <summary>
        /// Same flow as the CSF template, using the MQTT filter and the MQTT template handler.
        /// </summary>
        internal void CreateMqttFileFromTemplates()
        {
            var dlg = new SaveFileDialog
            {
                Filter = _supportedFileFormats_MQTT,
                Title = "Save MQTT File Template",
                FileName = "MQTT Example Template"
            };

            dlg.FileOk += SaveMqttFileDialogFileOk;

            dlg.ShowDialog();

            dlg.FileOk -= SaveMqttFileDialogFileOk;
        }

        /// <summary>
        /// Unlike the CSF handler, both the copy and the open sit inside the try block, so failures
        /// in either are ignored.
        /// </summary>
        void SaveMqttFileDialogFileOk(object sender, CancelEventArgs e)
        {
            var dlg = sender as SaveFileDialog;
            if (!String.IsNullOrWhiteSpace(dlg.FileName))
            {
                var templateFolder = "Templates";
                var filePath = Path.Combine(
                    System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                    @"Caltalix", templateFolder, "uC-Probe-MQTT-Template.mqtt");

                if (File.Exists(filePath))
                {
                    try
                    {
                        File.Copy(filePath, dlg.FileName, true);
                        Process.Start(dlg.FileName);
                    }
                    catch
                    {
                        //File could not be opened
                    }
                }
            }
        }

        /// <summary>
        /// Exact, case-sensitive comparison. For example, "C:\a.elf" and "c:\A.elf" count as two
        /// different files.
        /// </summary>
        private bool Check_SymbolFile_AlreadyAdded(String path)
        {
            return SymbolFiles.Any(Sf => Sf.FilePath.Equals(path));
        }

        /// <summary>
        /// Parses one file and registers it. It may run on the worker thread or the caller's
        /// thread; when present, the worker is passed on for progress reports. Only a parsed file
        /// with a root joins SymbolFiles, with one exception: an empty file during a refresh. If
        /// parsing fails, the file is left out, so a failed refresh drops the file from the
        /// browser.
        /// </summary>
        [EnvironmentPermissionAttribute(SecurityAction.Demand)]
        private void Add_SymbolFile(SymbolFile symbolFile, BackgroundWorker worker = null)
        {
            try
            {

                var info = new FileInfo(symbolFile.FilePath);

                // A missing file makes FileInfo.Length throw, which lands in the catch block
                // below.
                if (info.Length == 0)
                {
                    // An empty file is kept only during a refresh. It is added unparsed, without a
                    // root, together with a new watcher, so a later write triggers another reload.
                    // An empty file on a first load is never added.
                    if (symbolFile.IsRefreshCall)
                    {
                        symbolFile.SymbolFileParsed = false;

                        if (symbolFile.FileType != FileType.CDF_File)
                        {
                            // configure FileWatcher
                            symbolFile.FileWatcher = new FileSystemWatcher
                            {
                                Path = Path.GetDirectoryName(symbolFile.FilePath),
                                Filter = Path.GetFileName(symbolFile.FilePath),
                                NotifyFilter = NotifyFilters.FileName | NotifyFilters.LastWrite
                            };
                            symbolFile.FileWatcher.Changed += WatcherChanged;
                            symbolFile.FileWatcher.Created += WatcherChanged;
                            symbolFile.FileWatcher.Deleted += WatcherChanged;
                            symbolFile.FileWatcher.Renamed += WatcherChanged;
                            symbolFile.FileWatcher.EnableRaisingEvents = true;

                            SymbolFiles.Add(symbolFile);
                        }
                    }
                }
                else
                {
                    bool isSymbolFileParsed;
                    Dictionary<String, ProbeSymbol> all_Symbols;
                    Dictionary<String, NodeContent> current_Data;
                    // Get all information for label
                    symbolFile.Root = SF_Dispatcher.SetSymbolFileRoot(symbolFile.FileType, symbolFile.FilePath, out isSymbolFileParsed,
                        out all_Symbols, out current_Data, worker);

                    symbolFile.SymbolFileParsed = isSymbolFileParsed;

                    if (symbolFile.Root != null)
                    {
                        // Subscribed so that core or device edits on this root reach
                        // OnRootPropertiesChanged.
                        symbolFile.Root.OnRootPropertiesChanged += OnRootPropertiesChanged;
                        // The root takes the requested ids. During a refresh these are the core
                        // and device the file had before it was removed.
                        symbolFile.Root.Processor_Id = symbolFile.Processor_Id;
                        symbolFile.Root.Device_Id = symbolFile.Device_Id;
                        symbolFile.Root.SelectedInterface = _current_Selected_Interface;                        

                        if (isSymbolFileParsed)
                        {
                            Set_Additional_RootSymbolProperties(symbolFile.Root);

                            // Only these types keep their dictionaries. CSF files therefore cannot
                            // be found through name lookups or member expansion.
                            if ((symbolFile.FileType == FileType.ELF_File) ||
                                (symbolFile.FileType == FileType.CDF_File) ||
                                (symbolFile.FileType == FileType.SDF_File) ||
                                (symbolFile.FileType == FileType.DDF_File) ||
                                (symbolFile.FileType == FileType.MQTT_File))
                            {
                                symbolFile.All_Symbols = all_Symbols;
                                symbolFile.Current_Data = current_Data;
                            }

                            // Watches the file's folder, filtered to the file's name, for name and
                            // last-write changes. All four watcher events go to WatcherChanged.
                            // CDF files and requests with ConfigureWathcher false get no watcher.
                            if (symbolFile.ConfigureWathcher && (symbolFile.FileType != FileType.CDF_File))
                            {
                                // configure FileWatcher
                                symbolFile.FileWatcher = new FileSystemWatcher
                                {
                                    Path = Path.GetDirectoryName(symbolFile.FilePath),
                                    Filter = Path.GetFileName(symbolFile.FilePath),
                                    NotifyFilter = NotifyFilters.FileName | NotifyFilters.LastWrite
                                };
                                symbolFile.FileWatcher.Changed += WatcherChanged;
                                symbolFile.FileWatcher.Created += WatcherChanged;
                                symbolFile.FileWatcher.Deleted += WatcherChanged;
                                symbolFile.FileWatcher.Renamed += WatcherChanged;
                                symbolFile.FileWatcher.EnableRaisingEvents = true;
                            }

                            // Automatic naming may replace the requested core with one taken from
                            // the file name.
                            if (symbolFile.Automatic_CoreName)
                            {
                                Set_Automatic_CoreName(symbolFile);
                            }

                            symbolFile.Update_AllSymbols(_current_Selected_Interface);

                            // The file joins the list only after its watcher and ids are set up,
                            // so lookups never see a half-configured entry.
                            SymbolFiles.Add(symbolFile);

                        }
                    }
                }

            }
            catch (Exception e)
            {
                // An exception whose message is exactly "dwarf" shows the DWARF warning window,
                // marshalled through the main window dispatcher because this code may run on the
                // worker thread. Any other exception is dropped, and the steps below still run.
                if (e.Message.Equals("dwarf"))
                {
                    Definitions.MainWindow.Dispatcher.Invoke((Action)(() =>
                    {
                        var d = new DWARF_Warning_Window();
                        d.ShowDialog();
                    }));
                }
            }

            // Re-applies the current interface to every root, including files loaded earlier.
            Set_Selected_Interface_OnSymbolFiles();

            // After a refresh, the status bar shows the reload message and a changed-file message
            // is sent on the UI thread with the preserved core and device.
            if (symbolFile.IsRefreshCall)
            {
                var fileName = Path.GetFileName(symbolFile.FilePath);
                var message = "\"" + fileName + "\"" + SymbolFileRefreshMessage;
                ApplicationSystem.SetStatusBarMessage(AppSettings.MessagePosition.LEFT, message, false);
                Definitions.MainWindow.Dispatcher.Invoke((Action)(() => NotifyChangedFile(symbolFile.FilePath,
                                                                              symbolFile.Processor_Id,
                                                                              symbolFile.Device_Id,
                                                                              _current_Selected_Interface)));
            }

            
        }

        /// <summary>
        /// Runs when the user changes a root's core or device, and keeps each device and core pair
        /// held by a single file. The SymbolFile fields of the edited file still hold the old
        /// values here, so they do not match themselves in the filters below. After the swap, every
        /// file is synchronized from its root and a changed-file message is sent.
        /// </summary>
        private void OnRootPropertiesChanged(CCES_Processor_Id old_Processor_Value,
                                             CCES_Processor_Id new_Processor_Value,
                                             CCES_Device_Id old_Device_Value,
                                             CCES_Device_Id new_Device_Value,
                                             ProbeSymbol root)
        {
            // Core change within one device: a file already holding the new core takes the old
            // one. Example: file A on Core0 and file B on Core1; setting A to Core1 moves B to
            // Core0.
            if (old_Device_Value == new_Device_Value)
            {
                var symbolFiles = SymbolFiles.Where(s => s.Device_Id == new_Device_Value);

                if (symbolFiles.Any())
                {
                    foreach (var symbolFile in symbolFiles.Where(f => f.Root != null && f.Processor_Id == new_Processor_Value))
                    {
                        // The handler is detached while assigning, so the assignment does not
                        // re-enter this method.
                        symbolFile.Root.OnRootPropertiesChanged -= OnRootPropertiesChanged;
                        symbolFile.Root.Processor_Id = old_Processor_Value;
                        symbolFile.Root.OnRootPropertiesChanged += OnRootPropertiesChanged;
                    }
                }
            }
            else
            {
                // Device change with the same core: a file on the target device already holding
                // that core moves to the first free core there. Example: B is on Device1 Core0 and
                // A moves to Device1 Core0; the free-core search sees only B on Core0 and returns
                // Core1 for B.
                if (old_Processor_Value == new_Processor_Value)
                {
                    var symbolFiles = SymbolFiles.Where(s => s.Device_Id == new_Device_Value);

                    if (symbolFiles.Any())
                    {
                        foreach (var symbolFile in symbolFiles.Where(f => f.Root != null && f.Processor_Id == new_Processor_Value))
                        {
                            symbolFile.Root.OnRootPropertiesChanged -= OnRootPropertiesChanged;
                            symbolFile.Root.Processor_Id = Get_Available_Processor_Id(new_Device_Value);
                            symbolFile.Root.OnRootPropertiesChanged += OnRootPropertiesChanged;
                        }
                    }
                }
            }

            // Copies the swapped root values back to the SymbolFile fields and rebuilds each
            // file's symbol keys for the current interface.
            foreach(var symbolFile in SymbolFiles.Where(f => f.Root != null))
            {
                symbolFile.Processor_Id = symbolFile.Root.Processor_Id;
                symbolFile.Device_Id = symbolFile.Root.Device_Id;
                symbolFile.Update_AllSymbols(_current_Selected_Interface);
            }

            Update_Symbol_Associations(old_Processor_Value, new_Processor_Value, old_Device_Value, new_Device_Value, root);
        }

        /// <summary>
        /// Roots in load order, as consumed by SetSymbols_ToSymbolBrowser.
        /// </summary>
        private List<ProbeSymbol> Get_SymbolFiles_Root()
        {
            var symbols = new List<ProbeSymbol>();

            foreach (var symbolFile in SymbolFiles)
            {
                symbols.Add(symbolFile.Root);
            }

            return symbols;
        }

        /// <summary>
        /// Chooses a core for a file. Under AnalogDevices, a root name containing "_Core0",
        /// "_Core1" or "_Core2" picks that core; otherwise the first free core on Device0 is used.
        /// Under any other interface the core is always Core0. Example: a root named "app_Core1"
        /// goes to Core1.
        /// </summary>
        private void Set_Automatic_CoreName(SymbolFile symbolFile)
        {
            var core = CCES_Processor_Id.Core0;

            if (_current_Selected_Interface == SettingsType.AnalogDevices_Settings)
            {
                var name = symbolFile.Root.Name;

                if (name.Contains("_Core0"))
                {
                    core = CCES_Processor_Id.Core0;
                }
                else if (name.Contains("_Core1"))
                {
                    core = CCES_Processor_Id.Core1;
                }
                else if (name.Contains("_Core2"))
                {
                    core = CCES_Processor_Id.Core2;
                }
                else
                {
                    symbolFile.Root.OnRootPropertiesChanged -= OnRootPropertiesChanged;

                    // Fallback for names with no core suffix: the first core on Device0 not used
                    // by any listed file.
                    core = Get_Available_Processor_Id(CCES_Device_Id.Device0);

                    symbolFile.Root.OnRootPropertiesChanged += OnRootPropertiesChanged;
                }

                symbolFile.Update_AllSymbols(_current_Selected_Interface);
                symbolFile.Root.Processor_Id = core;
                symbolFile.Processor_Id = core;

            }
            else
            {
                symbolFile.Update_AllSymbols(_current_Selected_Interface);
                symbolFile.Root.Processor_Id = core;
                symbolFile.Processor_Id = core;
            }
        }

        /// <summary>
        /// Returns the first core name, in the order Enum.GetNames gives (by underlying value), not
        /// held by any listed file on the device. Example: files on Core0 and Core2 give Core1.
        /// Core0 is returned when the device has no files or every core is taken.
        /// </summary>
        private CCES_Processor_Id Get_Available_Processor_Id(CCES_Device_Id device_Id)
        {
            var selected = CCES_Processor_Id.Core0;

            var processorIds = Enum.GetNames(typeof(CCES_Processor_Id));

            var core_OfSelectedDevice = SymbolFiles.Where(d => d.Device_Id == device_Id);

            if (core_OfSelectedDevice.Any())
            {
                var currentAssignedProcessors = core_OfSelectedDevice.Select(s => s.Processor_Id);

                if (currentAssignedProcessors != null && processorIds != null)
                {
                    // Cores are compared by their name text against the enum names.
                    var processor_NotAssigned = processorIds.Where(p => !currentAssignedProcessors.Any(current => current.ToString() == p));
                    if (processor_NotAssigned.Any())
                    {
                        var id = processor_NotAssigned.FirstOrDefault();
                        if (!String.IsNullOrEmpty(id))
                        {
                            return (CCES_Processor_Id)Enum.Parse(typeof(CCES_Processor_Id), id);
                        }
                    }
                }
            }

            return selected;
        }

        /// <summary>
        /// Sends a changed-file message for the edited root carrying its new core and device.
        /// </summary>
        private void Update_Symbol_Associations(CCES_Processor_Id oldValue, CCES_Processor_Id newValue, CCES_Device_Id oldDevice_Id, CCES_Device_Id newDevice_Id, ProbeSymbol root)
        {
            NotifyChangedFile(root.FilePath, newValue, newDevice_Id, _current_Selected_Interface);
        }

        /// <summary>
        /// Sets the remove tooltip on a parsed file's root.
        /// </summary>
        private void Set_Additional_RootSymbolProperties(ProbeSymbol root)
        {
            root.RemoveSymbolTooltip = SymbolsResources.Toolbar_tltRemoveSymbols;
        }

        /// <summary>
        /// Removing a file unhooks its root handler and refreshes the browser through the
        /// dispatcher, so it is safe to call from the watcher thread. When the path is not loaded,
        /// it returns FileType.None and CORE0.
        /// </summary>
        private FileType Remove_SymbolFile(String outputFile, out CCES_Processor_Id coreId, bool disposeWatcher = true)
        {
            // First entry whose path matches exactly.
            var symbolFile = SymbolFiles.FirstOrDefault((s => s.FilePath.Equals(outputFile)));
            if (symbolFile != null)
            {
                // CDF entries have no watcher, so only other types dispose theirs.
                if (disposeWatcher && (symbolFile.FileType != FileType.CDF_File))
                {
                    DisposeFileWatcher(symbolFile);
                }

                if (symbolFile.Root != null)
                {
                    symbolFile.Root.OnRootPropertiesChanged -= OnRootPropertiesChanged;
                }

                SymbolFiles.Remove(symbolFile);
                // The browser is refreshed through the main window dispatcher, so this method can
                // be called off the UI thread.
                Definitions.MainWindow.Dispatcher.Invoke((Action)(() => SetSymbols_ToSymbolBrowser(Get_SymbolFiles_Root())));

                // The removed file's core is handed back so a refresh can reload it onto the same
                // core.
                coreId = symbolFile.Processor_Id;

                return symbolFile.FileType;
            }

            coreId = CCES_Processor_Id.Core0;
            return FileType.None;
        }

        /// <summary>
        /// Reloads a changed file under _locker. It captures the device, removes the entry along
        /// with its watcher, and re-adds the same type with the same core and device, marked as a
        /// refresh and without automatic naming. A missing file or a path that is not loaded adds
        /// nothing. If the worker is busy, parsing happens on the watcher thread.
        /// </summary>
        private void RefreshSymbolFile(String filepath, out CCES_Processor_Id coreId)
        {
            lock (_locker)
            {
                coreId = CCES_Processor_Id.Core0;

                if (File.Exists(filepath))
                {
                    var existing = SymbolFiles.FirstOrDefault(s => s.FilePath.Equals(filepath));
                    var deviceId = existing != null ? existing.Device_Id : CCES_Device_Id.Device0;
                    var fileType = Remove_SymbolFile(filepath, out coreId, disposeWatcher: true);

                    if (fileType != FileType.None)
                    {
                        Add_SymbolFile(fileType, filepath, useWorker: true, isRefreshCall: true, coreId: coreId, configureWatcher: true, automaticCoreName: false, device_Id: deviceId);
                    }
                }
            }
        }

        /// <summary>
        /// Stores the new interface, pushes it to every root, then sends one changed-file message
        /// per file root so receivers pick up the new interface.
        /// </summary>
        internal void OnSelectedInterfaceChanged(SettingsType currentInterface)
        {
            _current_Selected_Interface = currentInterface;

            Set_Selected_Interface_OnSymbolFiles();

            foreach (var symbolFile in SymbolFiles)
            {
                if ((symbolFile.Root != null) && (symbolFile.Root.IsSymbolFile))
                {
                    NotifyChangedFile(symbolFile.FilePath, symbolFile.Processor_Id, symbolFile.Device_Id, symbolFile.Root.SelectedInterface);
                }
            }
        }

        /// <summary>
        /// Roots flagged IsSymbolFile get processor selection enabled only under AnalogDevices and
        /// take the current interface. Their core and device are copied back into the SymbolFile,
        /// and its keys are rebuilt.
        /// </summary>
        private void Set_Selected_Interface_OnSymbolFiles()
        {
            foreach (var symbolFile in SymbolFiles)
            {
                if ((symbolFile.Root != null) && (symbolFile.Root.IsSymbolFile))
                {
                    symbolFile.Root.Is_Processor_Selection_Enabled = (_current_Selected_Interface == SettingsType.AnalogDevices_Settings);
                    symbolFile.Root.SelectedInterface = this._current_Selected_Interface;                    
                    symbolFile.Processor_Id = symbolFile.Root.Processor_Id;
                    symbolFile.Device_Id = symbolFile.Root.Device_Id;
                    symbolFile.Update_AllSymbols(_current_Selected_Interface);
                }
            }
        }

        /// <summary>
        /// Builds the response with the path, core, device and interface, plus this object's
        /// GetSymbolInformation so receivers can re-resolve names against the files now loaded, and
        /// publishes it through the event aggregator.
        /// </summary>
        private void NotifyChangedFile(String filepath, 
                                       CCES_Processor_Id new_ProcessorId,
                                       CCES_Device_Id new_DeviceId,
                                       SettingsType selectedInterface)
        {
         var args =
                new SymbolBrowserGetChangedFilepathsCommandResponse(EventAggregatorRequesterId)
                {
                    FilepathChanged = filepath,
                    Processor_Id = new_ProcessorId,
                    Device_Id = new_DeviceId,
                    Selected_Interface = selectedInterface,
                    GetSymbolInformation = GetSymbolInformation
                };

            Definitions.EventAggregator.SendMessage(args);
        }

        /// <summary>
        /// Builds the archive tree and shows the selector window. With OK and a selection, the
        /// entry is extracted and true is returned even if extraction produced an empty path. On
        /// cancel, an empty tree or an empty selection, both outputs are empty and false is
        /// returned.
        /// </summary>
        private bool Open_SymbolFile_CDF(Syncfusion.Compression.Zip.ZipArchive archive, out String filePath, out String cdf_SelectedFile)
        {
            var taskElement = Get_TreeStructure_FromZipFile(archive);

            if ((taskElement != null) && (taskElement.Any()))
            {
                var window = new CFD_Selector_Window(taskElement) { Owner = Definitions.MainWindow };
                var dialogResult = window.ShowDialog();
                if ((dialogResult.HasValue) && (dialogResult.Value == true))
                {
                    cdf_SelectedFile = window.SelectedFile;

                    if (!String.IsNullOrEmpty(cdf_SelectedFile))
                    {
                        filePath = UncompressFile(window.SelectedFile_Name, cdf_SelectedFile, archive);
                        return true;
                    }
                }
            }

            cdf_SelectedFile = String.Empty;
            filePath = String.Empty;

            return false;
        }

        /// <summary>
        /// Extracts one zip entry, found by exact ItemName, to the local CDF folder under fileName,
        /// overwriting any file there. If its text is a short redirect document naming another
        /// definition, the temporary file is deleted and the named file is extracted instead. A
        /// missing entry, a cleared ControlStream flag or empty content returns an empty string.
        /// </summary>
        private String UncompressFile(String fileName, String selectedFile, Syncfusion.Compression.Zip.ZipArchive archive)
        {
            var fileEntry = archive.Items.FirstOrDefault(entry => entry.ItemName.Equals(selectedFile));
            Stream stream;

            if (fileEntry != null && fileEntry.ControlStream)
            {
                stream = fileEntry.DataStream;
            }
            else return String.Empty;

            if (stream != null)
            {
                var folderLocation = Get_LocalFolderLocation();

                if (Directory.Exists(folderLocation))
                {
                    //Create the Empty file
                    var temp_FilePath = Path.Combine(folderLocation, fileName);

                    using (var file = File.Create(temp_FilePath))
                    {
                        stream.CopyTo(file);
                    }

                    if (File.Exists(temp_FilePath))
                    {
                        var content = File.ReadAllText(temp_FilePath);
                        if (!string.IsNullOrEmpty(content))
                        {
                            var result = IsMatch(ref content);

                            if (result.Success)
                            {
                                // Group 1 holds the NameSpace text, for example "part", which
                                // gives the next file name "part.cdf".
                                var newFileFullName = result.Groups[1].Value + ".cdf";
                                if (!String.IsNullOrEmpty(newFileFullName))
                                {
                                    // The redirect target sits in the same archive folder.
                                    // Example: "vendor/x.cdf" with new name "part.cdf" becomes
                                    // "vendor/part.cdf"; every occurrence of fileName in the entry
                                    // name is replaced.
                                    var newSelectedFileName = selectedFile.Replace(fileName, newFileFullName);
                                    File.Delete(temp_FilePath);
                                    return UncompressFile(newFileFullName, newSelectedFileName, archive);
                                }
                            }
                            else
                            {
                                // A non-redirect file is returned as the loaded definition.
                                return temp_FilePath;
                            }
                        }
                    }
                }
            }

            return String.Empty;
        }

        /// <summary>
        /// Returns the CDF folder under the roaming application-data folder, creating it when
        /// missing, so the Directory.Exists check in UncompressFile normally passes.
        /// </summary>
        private string Get_LocalFolderLocation()
        {
            var cdfFolderName = "CDF";
            var algoritmDirectory = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), @"Caltalix", cdfFolderName);

            if (!Directory.Exists(algoritmDirectory))
            {
                Directory.CreateDirectory(algoritmDirectory);
            }

            return algoritmDirectory;
        }


        /// <summary>
        /// Tests whether text is a redirect document: a declaration, a root element, and exactly
        /// one SymbolElem whose only child is NameSpace. Text shorter than 2000 characters first
        /// has default-valued elements removed. Because the text is passed by ref, that cleanup
        /// also changes the caller's string.
        /// </summary>
        private Match IsMatch(ref String xml)
        {
            //Removing default, empty, negative, false, zero and null elements
            //from short files before looking for a reference to another file
            if (xml.Length < 2000)
            {
                // Each removed element must sit on its own line after a CRLF and spaces, so files
                // with bare LF line endings are not cleaned. The named groups force matching open
                // and close tags. Example: "\r\n    <Size>0</Size>" is removed.
                xml = Regex.Replace(xml,
     @"(?xi)
       \r\n[ ]*    <  \w+ >  n[\\/]a   </ \w+ >                  |  # default tag 'n/a'
       \r\n[ ]*    <  \w+    \s*    />                           |  # empty tags
       \r\n[ ]*    < (?<a>   \w+     )>   -1     </  \k<a>   >   |  # OR negative numbers
       \r\n[ ]*    < (?<b>   \w+     )>   false  </  \k<b>   >   |  # OR false Booleans
       \r\n[ ]*    < (?<c>   \w+     )>   0      </  \k<c>   >   |  # OR zero values                   
       \r\n[ ]*    < \w+ \s  xsi:nil=""true""    \s* />             # OR null values", "");
            }

            // verbatim/free-spacing mode, comments and whitespace are ignored,
            // which permits you to write this nicely formatted Regex:
            var pattern = String.Format(
                @"(?ix)
                ^                                             # match start of document
                <  [^>]+  >     [\s\r\n]+                     # <?xml version='1.0' encoding='utf-16'?>
                <  [^>]+  >     [\s\r\n]+                     # <ArrayOfSymbolElem xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance' xmlns:xsd='http://www.w3.org/2001/XMLSchema'>     
                <SymbolElem>    [\s\r\n]+                     #     <SymbolElem>
                <NameSpace> ([^<]+) </NameSpace>[\s\r\n]+     #       <NameSpace>ioa2f200m3f.ddf</NameSpace>
                </SymbolElem>   [\s\r\n]+                     #     <SymbolElem>
                <  [^>]+  >     [\s\r\n]*                     # </ArrayOfSymbolElem>
                $                                             # Match end of document");


            // Fails when any other child remains inside SymbolElem, so the caller treats the text
            // as a real definition file.
            return Regex.Match(xml, pattern);            
        }

        /// <summary>
        /// Task to execute when watcher emits an event
        /// </summary>
        private void WatcherChanged(Object sender, FileSystemEventArgs e)
        {
            // Called on a watcher thread. The left status message is cleared before the change is
            // handled.
            ApplicationSystem.SetStatusBarMessage(AppSettings.MessagePosition.LEFT, String.Empty, false);

            Definitions.MainWindow.Dispatcher.Invoke((Action)(() =>
                                                      {
                                                          if (ApplicationSystem.ApplicationState == ApplicationState.STOP)
                                                          {
                                                              ApplicationSystem.Stop();
                                                          }
                                                      }));

            switch (e.ChangeType)
            {
                // A content change reloads the file if it still exists; any error from the reload
                // is ignored.
                case WatcherChangeTypes.Changed:
                    try
                    {
                        if (File.Exists(e.FullPath))
                        {
                            CCES_Processor_Id coreId;
                            RefreshSymbolFile(e.FullPath, out coreId);
                        }

                    }
                    catch
                    {
                    }

                    break;
                case WatcherChangeTypes.Created:
                    // We don't need it for now.
                    break;
                // A deleted or renamed file only produces a status message; it stays loaded with
                // its last parsed symbols.
                case WatcherChangeTypes.Deleted:
                case WatcherChangeTypes.Renamed:
                    var message = "The symbol file was either deleted or moved from its original location.";
                    ApplicationSystem.SetStatusBarMessage(AppSettings.MessagePosition.LEFT, message, false);
                    break;
            }
        }

        /// <summary>
        /// Releases the watcher's resources. The reference itself stays on the SymbolFile, which
        /// Clear_SymbolBrowser then sets to null.
        /// </summary>
        private void DisposeFileWatcher(SymbolFile symbolFile)
        {
            if (symbolFile.FileWatcher != null)
            {
                symbolFile.FileWatcher.Dispose();
                GC.Collect();
            }
        }

        /// <summary>
        /// ELF files can be added only in the DEBUG state, when IsuVision_Selected is not set, and
        /// below the limit. Example: with an interface other than AnalogDevices and 3 ELF files
        /// loaded, this returns false.
        /// </summary>
        private bool CanAdd_SymbolFile_ELF()
        {
            if (ApplicationSystem.MenuToolbarSystem.IsuVision_Selected)
                return false;

            var isDebugging = ApplicationSystem.ApplicationState == ApplicationState.DEBUG;

            var elfFilesCount = Get_SymbolFile_Count(FileType.ELF_File);

            return isDebugging && elfFilesCount < MAX_ELF_ALLOWED;
        }

        /// <summary>
        /// Allows at most one chip definition file of any CDF, DDF or SDF kind, and only while
        /// debugging.
        /// </summary>
        private bool CanAdd_ChipDefinition_File()
        {
            var isDebugging = ApplicationSystem.ApplicationState == ApplicationState.DEBUG;

            var ddfFilesCount = SymbolFiles.Count(sf => sf.FileType == FileType.CDF_File || sf.FileType == FileType.DDF_File || sf.FileType == FileType.SDF_File);

            return isDebugging && ddfFilesCount == 0;
        }

        private bool CanAdd_SymbolFile_CDF()
        {
            return CanAdd_ChipDefinition_File();
        }

        /// <summary>
        /// Allows at most one CSF file, and only while debugging.
        /// </summary>
        private bool CanAdd_SymbolFile_CSF()
        {
            var isDebugging = ApplicationSystem.ApplicationState == ApplicationState.DEBUG;

            var csfFilesCount = SymbolFiles.Count(sf => sf.FileType == FileType.CSF_File);

            return isDebugging && csfFilesCount == 0;
        }

        /// <summary>
        /// Allows at most one MQTT file, and only while debugging.
        /// </summary>
        private bool CanAdd_SymbolFile_MQTT()
        {
            var isDebugging = ApplicationSystem.ApplicationState == ApplicationState.DEBUG;

            var mqttFilesCount = SymbolFiles.Count(sf => sf.FileType == FileType.MQTT_File);

            return isDebugging && mqttFilesCount == 0;
        }

        #region Worker Methods

        /// <summary>
        /// Progress reporting is on because the parser receives the worker; cancellation is off, so
        /// a started load always runs to completion.
        /// </summary>
        private void InitSymbolFileWorker()
        {
            _loadSF_Worker = new BackgroundWorker();
            _loadSF_Worker.DoWork += LoadingWorkerSymbolFileDoWork;
            _loadSF_Worker.RunWorkerCompleted += LoadingWorkerSymbolFileRunWorkerCompleted;
            _loadSF_Worker.ProgressChanged += LoadingWorkerSymbolFileProgressChanged;
            _loadSF_Worker.WorkerReportsProgress = true;
            _loadSF_Worker.WorkerSupportsCancellation = false;
        }

        /// <summary>
        /// Runs on a thread-pool thread. Arguments that are not a SymbolFile are ignored.
        /// </summary>
        private void LoadingWorkerSymbolFileDoWork(object sender, DoWorkEventArgs e)
        {
            if (e.Argument != null)
            {
                if (e.Argument is SymbolFile)
                {
                    var symbolFile = e.Argument as SymbolFile;

                    Add_SymbolFile(symbolFile, _loadSF_Worker);
                }
            }
        }

        /// <summary>
        /// After a background load, command states are re-evaluated, the root list is pushed on the
        /// UI thread, and the busy indicator is hidden at 100.
        /// </summary>
        private void LoadingWorkerSymbolFileRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            ApplicationSystem.RaiseCanExecuteChangeInModules();
            Definitions.MainWindow.Dispatcher.Invoke((Action)(() => SetSymbols_ToSymbolBrowser(Get_SymbolFiles_Root())));
            ApplicationSystem.SetBusyIndicator_SymbolBrowser(String.Empty, false, 100, false);
        }

        /// <summary>
        /// Shows the worker's UserState text, which must not be null. The percentage goes from int
        /// to invariant text and back to double, so 42 becomes 42.0.
        /// </summary>
        private void LoadingWorkerSymbolFileProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            ApplicationSystem.SetBusyIndicator_SymbolBrowser(e.UserState.ToString(),
                                                              true,
                                                              double.Parse(e.ProgressPercentage.ToString(CultureInfo.InvariantCulture),
                                                              CultureInfo.InvariantCulture), false);
        }

        #endregion

        /// <summary>
        /// Creates the model, the dispatcher and the empty file list used by every other method.
        /// </summary>
        private void InitFields()
        {
            SymbolBrowserModel = new SymbolBrowserModel();
            SF_Dispatcher = new SymbolFiles_Dispatcher();
            SymbolFiles = new List<SymbolFile>();
        }

        /// <summary>
        /// Fields come first because the worker handlers and dialogs depend on them.
        /// </summary>
        private void InitProperties()
        {
            InitFields();
            Init_FileDialogProperties();
            InitSymbolFileWorker();
        }

        /// <summary>
        /// Method groups bind to the overload matching each delegate type. For example, the add
        /// command gets the (type, useWorker) dialog overload and the remove command gets the list
        /// overload.
        /// </summary>
        private void InitModelDelegates(SymbolBrowserServices model)
        {
            model.Add_SymbolFile_Command = Add_SymbolFile;
            model.CanAdd_SymbolFile_Command = CanAdd_SymbolFile;
            model.Remove_SymbolFile_Command = Remove_SymbolFile;
            model.CanRemove_SymbolFile_Command = CanRemove_SymbolFile;
            model.AddSymbolToSelectedControlCommand = AddSymbolToSelectedControl;
            model.Get_AddSymbolFile_Visible_Command = Get_AddSymbolFile_Visible;
            model.Get_RemoveSymbolFile_Visible_Command = Get_RemoveSymbolFile_Visible;
            model.AddSelectedSymbolToControls_Command = AddSelectedSymbolToControls;
            model.Load_Symbol_Properties_Command = Load_Symbol_Properties;
        }

        /// <summary>
        /// Each filter comes from the extension list and description of one file type; the
        /// CHIP_File filter is used by the combined chip-file dialog.
        /// </summary>
        private void Init_FileDialogProperties()
        {
            _supportedFileFormats_ELF = FileExtensions.CreateFilterForExtensions(
                         FileExtensions.GetFileExtensions(FileType.ELF_File),
                         FileExtensions.GetDescription(FileType.ELF_File));

            _supportedFileFormats_CDF = FileExtensions.CreateFilterForExtensions(
                         FileExtensions.GetFileExtensions(FileType.CDF_File),
                         FileExtensions.GetDescription(FileType.CDF_File));

            _supportedFileFormats_CSF = FileExtensions.CreateFilterForExtensions(
                         FileExtensions.GetFileExtensions(FileType.CSF_File),
                         FileExtensions.GetDescription(FileType.CSF_File));
                                    
            _supportedFileFormats_MQTT = FileExtensions.CreateFilterForExtensions(
                         FileExtensions.GetFileExtensions(FileType.MQTT_File),
                         FileExtensions.GetDescription(FileType.MQTT_File));

            _supportedFileFormats_CHIP_File = FileExtensions.CreateFilterForExtensions(
                         FileExtensions.GetFileExtensions(FileType.CHIP_File),
                         FileExtensions.GetDescription(FileType.CHIP_File));
        }

        /// <summary>
        /// Modal alert owned by the main window, shown for a duplicate path.
        /// </summary>
        private void ShowDuplicateSymbolFileErrorMessage()
        {
            var window = new AlertWindow
            {
                Message = InfrastructureResources.StrDuplicateSymbolFileMessage,
                Owner = Definitions.MainWindow
            };

            window.ShowDialog();
        }

        /// <summary>
        /// Builds a folder tree from the zip entry names split on '/'. Each segment reuses an
        /// existing directory child with the same name or adds a new node typed from the entry's
        /// ExternalAttributes. File nodes carry the full entry name, size and no children. Example:
        /// entries "a/" and "a/b.cdf" give folder "a" holding file "b.cdf" with Path "a/b.cdf". The
        /// top-level children of an unnamed root are returned.
        /// </summary>
        private ICollection<CDF_Element> Get_TreeStructure_FromZipFile(Syncfusion.Compression.Zip.ZipArchive archive)
        {
            var elements = new CDF_Element() { };

            var isFolderImage = ResourceLocator.GetBitmapSource(InfrastructureResources.img_Root);
            var isFileImage = ResourceLocator.GetBitmapSource(InfrastructureResources.img_File);
            foreach (var item in archive.Items)
            {
                var separatorSymbol = new[] { '/' };
                string[] labels = item.ItemName.Split(separatorSymbol);
                CDF_Element element = elements;

                foreach (var labelValue in labels)
                {
                    if (!String.IsNullOrEmpty(labelValue))
                    {
                        var sameDataPathExbyElement = element.Children.Where(ch => ch.Element_Type == FileAttributes.Directory).Where(f => f.Name.Equals(labelValue)).SingleOrDefault();
                        if (sameDataPathExbyElement != null)
                        {
                            element = sameDataPathExbyElement;
                        }
                        else
                        {
                            var data_Structure = new CDF_Element();


                            // Only the Directory and Archive attribute values set a type and icon;
                            // other entries get a named node without them.
                            if (item.ExternalAttributes == FileAttributes.Directory)
                            {
                                data_Structure.Element_Type = FileAttributes.Directory;
                                data_Structure.Icon = isFolderImage;
                            }
                            else if (item.ExternalAttributes == FileAttributes.Archive)
                            {
                                data_Structure.Element_Type = FileAttributes.Archive;
                                data_Structure.Path = item.ItemName;
                                data_Structure.Children = null;
                                data_Structure.FileSize = (long)item.OriginalSize;
                                data_Structure.Icon = isFileImage;
                            }

                            data_Structure.Name = labelValue;
                            element.Children.Add(data_Structure);
                            element = data_Structure;
                        }
                    }
                }
            }

            return elements.Children;
        }

        /// <summary>
        /// A dropped file with a recognized extension loads on the worker onto Core0, with a
        /// watcher and automatic core naming; anything else is ignored.
        /// </summary>
        internal void Add_Dropped_File(string filePath)
        {
            if (File.Exists(filePath))
            {
                var extension = Path.GetExtension(filePath);
                if (!String.IsNullOrEmpty(extension))
                {
                    extension = extension.Replace(".", String.Empty);
                    FileType fileType;
                    if (Check_FileType(extension, out fileType))
                    {
                        Add_SymbolFile(fileType, filePath, true, false, CCES_Processor_Id.Core0, true, true);
                    }
                }
            }

        }

        /// <summary>
        /// True only for an existing file whose extension maps to a supported type.
        /// </summary>
        internal bool Check_ValidFile_SymbolBrowser(string filePath)
        {
            if (File.Exists(filePath))
            {
                var extension = Path.GetExtension(filePath);
                if (!String.IsNullOrEmpty(extension))
                {
                    extension = extension.Replace(".", String.Empty);
                    FileType fileType;
                    return Check_FileType(extension, out fileType);
                }
            }

            return false;
        }

        /// <summary>
        /// Takes an extension without its dot and tests it against each type's extension list in
        /// the order ELF, CDF, CSF, MQTT, SDF, DDF; the first list containing it wins. On a miss it
        /// still sets fileType to MQTT_File, so callers must check the return value first.
        /// </summary>
        private bool Check_FileType(String fileExtension, out FileType fileType)
        {
            var ElfFileExtensions = FileExtensions.GetFileExtensions(FileType.ELF_File);
            var DdfFileExtensions = FileExtensions.GetFileExtensions(FileType.CDF_File);
            var CsfFileExtensions = FileExtensions.GetFileExtensions(FileType.CSF_File);
            var MqttFileExtensions = FileExtensions.GetFileExtensions(FileType.MQTT_File);
            var ZipFileExtensions = FileExtensions.GetFileExtensions(FileType.SDF_File);
            var ddfOnlyFileExtensions = FileExtensions.GetFileExtensions(FileType.DDF_File);

            if (ElfFileExtensions.Contains(fileExtension))
            {
                fileType = FileType.ELF_File;
                return true;
            }
            else if (DdfFileExtensions.Contains(fileExtension))
            {
                fileType = FileType.CDF_File;
                return true;
            }
            else if (CsfFileExtensions.Contains(fileExtension))
            {
                fileType = FileType.CSF_File;
                return true;
            }
            else if (MqttFileExtensions.Contains(fileExtension))
            {
                fileType = FileType.MQTT_File;
                return true;
            }
            else if (ZipFileExtensions.Contains(fileExtension))
            {
                fileType = FileType.SDF_File;
                return true;
            }
            else if (ddfOnlyFileExtensions.Contains(fileExtension))
            {
                fileType = FileType.DDF_File;
                return true;
            }


            fileType = FileType.MQTT_File;
            return false;
        }

        #endregion

        #endregion
    }
}
