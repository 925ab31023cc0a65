using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.Cube3D.Model;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using Caltalix.Ucprobe.Common.Settings;

namespace Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.Cube3D.ViewModel
{
  /// <summary>
  /// Cube 3D Graph View Model.
  /// </summary>
  public sealed class Cube3DViewModel : IControlViewModel
  {
    #region Consts
    /// <summary>
    /// Indicator for the properties window
    /// </summary>
    private const String ValueIndicator = "Cube3D";
    /// <summary>
    /// ID that identifies Event Aggregator Client.
    /// </summary>
    private const String EventAggregatorRequesterId = "Cube3DViewModel";
    private const String Probe_Y_AxisSymbol = "AppProbeDemoCubeY";
    private const String Probe_Z_AxisSymbol = "AppProbeDemoCubeZ";
    #endregion

    #region Members
    private ProbeSymbol varY, varZ;
    private Double y, z;
    #endregion

    #region Constructors
    public Cube3DViewModel(GetSymbolInformationDelegate getSymbolInformationCommand) 
    {
      GetSymbolInformation = getSymbolInformationCommand;
    }
    #endregion

    #region Properties
    /// <summary>
    /// Get or set the y rotation angle
    /// </summary>
    public Double Y
    {
      get { return y; }
      set { this.y = value; OnPropertyChanged("Y"); }
    }

    /// <summary>
    /// Get or set the z rotation angle
    /// </summary>
    public Double Z
    {
      get { return z; }
      set { this.z = value; OnPropertyChanged("Z"); }
    }
    /// <summary>
    /// A reference to get symbol information
    /// </summary>
    private GetSymbolInformationDelegate GetSymbolInformation { get; set; }

    #endregion


    #region XML Description file
    /// <summary>
    /// Gets the XML structure of the .probe file that represents this control.
    /// </summary>
    /// <param name="fileName">The filename that is associated with this control (probe file).</param>
    /// <param name="isSaveAsCall">If the file is saved using the SaveAs command.</param>
    /// <returns>XML structure.</returns>
    public override XElement GetXMLStructure(String fileName, Boolean isSaveAsCall)
    {
      var element = new XElement("content");
      var definitions = new XElement("definitions");

      element.SetAttributeValue("ControlType", ControlModel.ControlType);
      element.SetAttributeValue("Type", ControlModel.SpecifigControlType);
      definitions.SetAttributeValue("Width", ControlView.Width);
      definitions.SetAttributeValue("Height", ControlView.Height);

      element.Add(definitions);
      return element;
    }
    #endregion
    /// <summary>
    /// Starts the specified settings type.
    /// </summary>
    /// <param name="settingsType">Type of the settings.</param>
    public override void Start(SettingsType settingsType)
    {        
      varY = GetSymbolInformation(Probe_Y_AxisSymbol, true, false);
      varZ = GetSymbolInformation(Probe_Z_AxisSymbol, true, false);

      // Only register the symbols if they are valid
      if (!varY.MemoryAddressInHex.Equals("N/A") && !varZ.MemoryAddressInHex.Equals("N/A"))
      {
        var source = (ControlModel as Cube3DModel).GetNode();
        // Existing symbols are cleared first so that repeated starts do not add the pair twice.
        source.ClearSymbols();

        var lstMonitors = new List<ProbeSymbol>();
        lstMonitors.Add(varY);
        lstMonitors.Add(varZ);
        source.AddSymbolsToDiagramNode(false, lstMonitors);
      }
    }

    /// <summary>
    /// Updates control with current symbols values, running on the real Target Board.
    /// Only applies to real control values, like symbols.
    /// </summary>
    /// <param name="update"></param>
    public override void Update(ControlUpdate update)
    {
        //Check for creation updates (Meaning we don't have a value yet)
        if (update.Value == null)
            return;

        Double doubleSample;
        // Values whose formatted text does not parse as a number are dropped, and the cube keeps
        // its last angles.
        if (!Double.TryParse(update.FormattedValue.ToString(), out doubleSample))
            return;

        //Yaw is on Y-Axis
        if (update.Symbol.Path.Equals(Probe_Y_AxisSymbol))
        {
            // The value is used directly as a rotation angle in degrees by the view's rotationY
            // binding; no scaling is applied.
            this.Y = doubleSample;
        }
        //Pitch is on z Axis
        else if (update.Symbol.Path.Contains(Probe_Z_AxisSymbol))
        {
            this.Z = doubleSample;
        }  
    }
  }
}
