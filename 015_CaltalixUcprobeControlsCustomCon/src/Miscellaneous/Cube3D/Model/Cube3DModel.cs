using System;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;

namespace Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.Cube3D.Model
{
  /// <summary>
  /// 3D graph control for AppProbe
  /// </summary>
  public sealed class Cube3DModel : CustomControl
  {
    /// <summary>
    /// Gets the XML description type.
    /// </summary>
    /// <returns>
    /// 	<see cref="T:System.String"/>
    /// </returns>
    public override String GetObjectPrefix()
    {
      // This string names the control's type in the saved layout.
      return "Cube3D";
    }
  }
}
