/*
 * Declares the abstract contract of the symbol browser module: adding and removing symbol files,
 * listing and clearing symbols, and attaching a chosen ProbeSymbol to selected controls. It also
 * covers loading a symbol's properties and saving or restoring the module's state as XML.
 * Callbacks arrive through delegate properties with public setters and protected getters, so other
 * code installs them and only the subclass invokes them. Each delegate type has the same signature
 * as the abstract method of similar name, and nothing is implemented here.
 */
namespace Caltalix.Ucprobe.Infrastructure.Model.AppServices.Modules
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Windows;
    using System.Xml.Linq;

    using Caltalix.Ucprobe.Common.Definitions;
    using static Caltalix.Ucprobe.Common.Definitions.FileExtensions;
    using Caltalix.Ucprobe.Common.Settings;
    using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
    using Caltalix.Ucprobe.Infrastructure.Model.AppServices.Interfaces;
    using Caltalix.Ucprobe.Symbols.Common.Definition;

    /// <summary>
    /// As with the other module contracts that implement IPersistance, CLS compliance checking is
    /// turned off for this type.
    /// </summary>
    [CLSCompliant(false)]
    public abstract class SymbolBrowserServices : IPersistance
    {
        /// <summary>
        /// The can-add query takes the same FileType as the add action, so availability can differ
        /// per file type. The useWorker flag has no counterpart in that query.
        /// </summary>
        public delegate void Add_SymbolFile_Delegate(FileType type, bool useWorker);

        public delegate bool CanAdd_SymbolFile_Delegate(FileType type);

        public delegate void AddSymbolToSelectedControls_Delegate(ProbeSymbol symbol);

        public delegate void Remove_SymbolFile_Delegate(IEnumerable<ProbeSymbol> symbols);

        public delegate bool CanRemove_SymbolFile_Delegate();

        public delegate bool Get_AddSymbolFile_Visible_Delegate();

        public delegate bool Get_RemoveSymbolFile_Visible_Delegate();

        public delegate void AddSelectedSymbolToControls_Delegate(ProbeSymbol selectedSymbol);

        /// <summary>
        /// customDepth travels with a customDepthConfigured flag, so an implementation can tell a
        /// configured depth from an absent one without reserving a special int value.
        /// </summary>
        public delegate bool Load_Symbol_Properties_Delegate(ProbeSymbol symbol, bool alreadyAddedSymbol, bool customDepthConfigured, int customDepth);

        public Add_SymbolFile_Delegate Add_SymbolFile_Command { protected get; set; }

        public CanAdd_SymbolFile_Delegate CanAdd_SymbolFile_Command { protected get; set; }

        public AddSymbolToSelectedControls_Delegate AddSymbolToSelectedControlCommand { protected get; set; }

        public Remove_SymbolFile_Delegate Remove_SymbolFile_Command { protected get; set; }

        public CanRemove_SymbolFile_Delegate CanRemove_SymbolFile_Command { protected get; set; }

        public Get_AddSymbolFile_Visible_Delegate Get_AddSymbolFile_Visible_Command { protected get; set; }

        public Get_RemoveSymbolFile_Visible_Delegate Get_RemoveSymbolFile_Visible_Command { protected get; set; }

        public AddSelectedSymbolToControls_Delegate AddSelectedSymbolToControls_Command { protected get; set; }

        public Load_Symbol_Properties_Delegate Load_Symbol_Properties_Command { protected get; set; }

        /// <summary>
        /// This function will return the view of the module
        /// </summary>
        /// <returns>The view associated with the type of the module</returns>
        public abstract FrameworkElement GetModuleView();

        /// <summary>
        /// Used to raise the CanEXecutechanged event for all properties
        /// </summary>
        public abstract void RaiseCanExecuteChanged();

        public abstract void SetApplicationCultureInfo(CultureInfo value);

        /// <summary>
        /// Used to initialize the module
        /// </summary>
        public abstract void InitModule();

        /// <summary>
        /// Used to update the layout
        /// </summary>
        public abstract void UpdateLayout(ApplicationState state);

        public abstract void Add_SymbolFile(FileType type, bool useWorker);

        public abstract bool CanAdd_SymbolFile(FileType type);

        public abstract void AddSymbolToSelectedControl(ProbeSymbol symbol);

        /// <summary>
        /// Accepts any IEnumerable of symbols, so several can be removed in one call. The parameter
        /// is named listOfSymbols here and symbols in the delegate, which does not affect assigning
        /// this method to that delegate.
        /// </summary>
        public abstract void Remove_SymbolFile(IEnumerable<ProbeSymbol> listOfSymbols);

        public abstract bool CanRemove_SymbolFile();

        public abstract XElement GetXMLStructure(string fileName, bool isSaveAsCall);

        public abstract void SetXMLStructure(XElement node);

        public abstract bool Get_AddSymbolFile_Visible();

        public abstract bool Get_RemoveSymbolFile_Visible();

        public abstract void SetSymbols_ToSymbolBrowser(List<ProbeSymbol> symbols);

        public abstract void AddSelectedSymbolToControls(ProbeSymbol selectedSymbol);

        /// <summary>
        /// The lookup parameter takes a string and two bools and returns a ProbeSymbol, the same
        /// shape as ScreensServices.GetSymbolInformation, so that method group fits here.
        /// </summary>
        public abstract void Add_CustomSymbolsToSB(IEnumerable<XElement> symbols, Func<string, bool, bool, ProbeSymbol> GetSymbolInformation);

        public abstract void Clear_SymbolBrowser();

        public abstract bool Load_Symbol_Properties(ProbeSymbol symbol, bool alreadyAddedSymbol, bool customDepthConfigured, int customDepth);

        public abstract void SetLayout(SettingsType settings);
    }
}
