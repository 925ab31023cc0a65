/*
 * The class connects the symbol browser to the host's module services. InitModule creates a view
 * model, gives it a back-reference to this model and runs its setup, and later view, layout, XML
 * and symbol-list calls are forwarded to that view model. Symbol-file actions go instead to
 * delegate members inherited from SymbolBrowserServices, which are invoked here but not assigned
 * in this class. InitModule also writes four template files under the user's application data
 * folder, and only when each is missing, so an existing copy is kept. Members that use
 * SB_ViewModel need InitModule to have run first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Caltalix.Ucprobe.Common.Definitions;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Common.Settings;
using Caltalix.Ucprobe.Modules.Docking.SymbolBrowser.View;
using System.Windows;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using static Caltalix.Ucprobe.Common.Definitions.FileExtensions;
using Caltalix.Ucprobe.Infrastructure.Model.AppServices.Modules;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using System.Globalization;
using Caltalix.Ucprobe.Modules.Docking.SymbolBrowser.ViewModel;

namespace Caltalix.Ucprobe.Modules.Docking.SymbolBrowser.Model
{
  [CLSCompliant(false)]
  public class SymbolBrowserModel : SymbolBrowserServices
  {
    #region Properties
    /// <summary>
    /// Holds the view model that most members forward to. It is null until InitModule assigns it.
    /// </summary>
    private SymbolBrowserViewModel SB_ViewModel { get; set; }
    #endregion

    #region Public Methods

    public override FrameworkElement GetModuleView() { return SB_ViewModel.MainView; }

    /// <summary>
    /// Refreshes command enablement first and then recomputes which buttons the view model shows.
    /// </summary>
    public override void RaiseCanExecuteChanged()
    {
      SB_ViewModel.RaiseCanExecuteChanged();
      SB_ViewModel.CheckButtonsVisibility();
    }

    /// <summary>
    /// A culture change has no effect here because the body is empty.
    /// </summary>
    public override void SetApplicationCultureInfo(CultureInfo value)
    {
    }

    public override void InitModule()
    {
      SB_ViewModel = new SymbolBrowserViewModel();

      if (SB_ViewModel != null)
      {
        // The view model receives its back-reference before the three setup calls run.
        SB_ViewModel.SB_Model = this;
        SB_ViewModel.InitCommands();
        SB_ViewModel.AddViewsToTheModule();
        SB_ViewModel.Init();
      }

      //Creating Templates folder in the application data folder
      string localUcPRobesFolder = "Templates";
      // This is the roaming application data folder. The local templates below also point their
      // schema paths at its Util subfolder.
      string documents_folder_path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
      // The result has the form <ApplicationData>\Caltalix\Templates.
      string combinedPath = System.IO.Path.Combine(documents_folder_path, "Caltalix", localUcPRobesFolder);

      // CreateDirectory also creates the intermediate "Caltalix" folder, so the four writes below
      // can assume the full path exists.
      if (!System.IO.Directory.Exists(combinedPath))
        System.IO.Directory.CreateDirectory(combinedPath);

      // Each template below is written only when its file does not exist, so a file already on
      // disk is left untouched. This one takes the embedded custom symbol file resource, decodes
      // it as UTF-8 and replaces every "[path]" placeholder with the full path of Util\csf.xsd
      // under application data.
      string csfTemplateLocal = System.IO.Path.Combine(combinedPath, "uC-Probe-CSF-Template-Local.csf");
      if (!System.IO.File.Exists(csfTemplateLocal))
      {
        string csfTemplateLocal_txt = System.Text.Encoding.UTF8.GetString(Caltalix.Ucprobe.Infrastructure.Resources.Language.Infrastructure.custom_symbol_file);
        csfTemplateLocal_txt = csfTemplateLocal_txt.Replace("[path]", System.IO.Path.Combine(documents_folder_path, "Util", "csf.xsd"));
        System.IO.File.WriteAllText(csfTemplateLocal, csfTemplateLocal_txt);
      }

      // This template uses the same resource as the local one, but "[path]" becomes a fixed web
      // address for the schema instead of a local file.
      string csfTemplateRemote = System.IO.Path.Combine(combinedPath, "uC-Probe-CSF-Template-Remote.csf");
      if (!System.IO.File.Exists(csfTemplateRemote))
      {
        string csfTemplateRemote_txt = System.Text.Encoding.UTF8.GetString(Caltalix.Ucprobe.Infrastructure.Resources.Language.Infrastructure.custom_symbol_file);
        csfTemplateRemote_txt = csfTemplateRemote_txt.Replace("[path]", @"http://tools-vendor.example/probe/csf.xsd");
        System.IO.File.WriteAllText(csfTemplateRemote, csfTemplateRemote_txt);
      }

      // This template uses the embedded MQTT sample resource, with "[path]" replaced by the path
      // of Util\mqtt.xsd under application data.
      string mqttTemplateLocal = System.IO.Path.Combine(combinedPath, "uC-Probe-MQTT-Template.mqtt");
      if (!System.IO.File.Exists(mqttTemplateLocal))
      {
        string mqttSample_txt = System.Text.Encoding.UTF8.GetString(Caltalix.Ucprobe.Infrastructure.Resources.Language.Infrastructure.mqtt_sample_file);
        mqttSample_txt = mqttSample_txt.Replace("[path]", System.IO.Path.Combine(documents_folder_path, "Util", "mqtt.xsd"));
        System.IO.File.WriteAllText(mqttTemplateLocal, mqttSample_txt);
      }

      // This is the remote MQTT variant: the same sample resource, with the schema set to a fixed
      // web address.
      string mqttTemplateRemote = System.IO.Path.Combine(combinedPath, "uC-Probe-MQTT-Template-Remote.mqtt");
      if (!System.IO.File.Exists(mqttTemplateRemote))
      {
        string mqttSample_txt = System.Text.Encoding.UTF8.GetString(Caltalix.Ucprobe.Infrastructure.Resources.Language.Infrastructure.mqtt_sample_file);
        mqttSample_txt = mqttSample_txt.Replace("[path]", @"http://tools-vendor.example/probe/mqtt.xsd");
        System.IO.File.WriteAllText(mqttTemplateRemote, mqttSample_txt);
      }
    }

    public override void UpdateLayout(ApplicationState state) { SB_ViewModel.UpdateLayout(state); }

    public override void SetLayout(SettingsType settings) { SB_ViewModel.SetLayout(settings); }

    /// <summary>
    /// Forwards to the inherited Add_SymbolFile_Command delegate. The file kind and the useWorker
    /// flag are passed through unchanged.
    /// </summary>
    public override void Add_SymbolFile(Caltalix.Ucprobe.Common.Definitions.FileExtensions.FileType type, bool useWorker)
    {
      //Command to add symbol files, symbols are shown in the browser
      Add_SymbolFile_Command(type, useWorker);
    }

    public override bool CanAdd_SymbolFile(FileType type)
    {
      return CanAdd_SymbolFile_Command(type);
    }

    public override void AddSymbolToSelectedControl(ProbeSymbol symbol)
    {
      AddSymbolToSelectedControlCommand(symbol);
    }

    public override void Remove_SymbolFile(IEnumerable<ProbeSymbol> listOfSymbols)
    {
      Remove_SymbolFile_Command(listOfSymbols);
    }

    public override bool CanRemove_SymbolFile() { return CanRemove_SymbolFile_Command(); }

    /// <summary>
    /// The XML is built entirely by the view model, and isSaveAsCall is passed along as given.
    /// </summary>
    public override XElement GetXMLStructure(string fileName, bool isSaveAsCall)
    {
      return SB_ViewModel.GetXMLStructure(fileName, isSaveAsCall);
    }

    /// <summary>
    /// This method is executed when opening symbol file which stores PPMs and its symbols
    /// </summary>
    /// <param name="node">xml node reference </param>
    public override void SetXMLStructure(XElement node)
    {
      //In the case of customPPM objects,this information will be obtained by DataContext owner before finishing restoring layout file
    }
    /// <summary>
    /// Reports false, meaning not visible, when no delegate has been assigned. Otherwise it returns
    /// the delegate's answer.
    /// </summary>
    public override bool Get_AddSymbolFile_Visible()
    {
      if (Get_AddSymbolFile_Visible_Command != null)
        return Get_AddSymbolFile_Visible_Command();
      else
        return false;
    }
    /// <summary>
    /// Follows the same rule as the add getter: false when no delegate is assigned.
    /// </summary>
    public override bool Get_RemoveSymbolFile_Visible()
    {
      if (Get_RemoveSymbolFile_Visible_Command != null)
        return Get_RemoveSymbolFile_Visible_Command();
      else
        return false;
    }

    /// <summary>
    /// The list is handed to the view model, which fills the browser with it.
    /// </summary>
    public override void SetSymbols_ToSymbolBrowser(List<ProbeSymbol> symbols)
    {
      SB_ViewModel.SetSymbols_ToSymbolBrowser(symbols);
    }

    /// <summary>
    /// Add symbols to selected controls
    /// </summary>
    /// <param name="selectedSymbol"></param>
    public override void AddSelectedSymbolToControls(ProbeSymbol selectedSymbol)
    {
      // Nothing happens when no delegate has been assigned.
      if (AddSelectedSymbolToControls_Command != null)
        AddSelectedSymbolToControls_Command(selectedSymbol);
    }

    /// <summary>
    /// The lookup function is passed on so the view model can resolve each custom symbol element
    /// into a ProbeSymbol.
    /// </summary>
    public override void Add_CustomSymbolsToSB(IEnumerable<XElement> symbols, Func<string, bool, bool, ProbeSymbol> GetSymbolInformation)
    {
      SB_ViewModel.Add_CustomSymbolsToSB(symbols, GetSymbolInformation);
    }

    public override void Clear_SymbolBrowser() { SB_ViewModel.Clear_SymbolBrowser(); }
    /// <summary>
    /// Passes all four arguments to the inherited delegate and returns its result.
    /// </summary>
    public override bool Load_Symbol_Properties(ProbeSymbol symbol, bool alreadyAddedSymbol, bool customDepthConfigured, int customDepth)
    {
      return Load_Symbol_Properties_Command(symbol, alreadyAddedSymbol, customDepthConfigured, customDepth);
    }
    #endregion
  }
}
