/*
 * Fills a ModelVisual3D with balls one 3×3 slice at a time. Cube3DView calls it at Z −2, 0 and 2
 * to form a 27-ball cube.
 */
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Media3D;
using Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.Cube3D.Model;


namespace Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.Cube3D.ViewModel
{
  /// <summary>
  /// Build the cube Ball from a Model3D visual.
  /// </summary>
  public sealed class BallCubeBuilder
  {
    #region Members
    private ModelVisual3D _mv3D;
    #endregion

    #region Constructor
    public BallCubeBuilder(ModelVisual3D modelVisual3D)
    {
      _mv3D = modelVisual3D;
    }
    #endregion

    #region Methods
    public void BuildSlice(BitmapSource imageSrc, Double offsetZ)
    {
      Point3D p = new Point3D(0, 0, offsetZ);
      // Loop x from 0 to 2 maps to X −2, 0, 2, and loop y from −1 to 1 maps to Y −2, 0, 2. A
      // spacing of 2 matches the unit-radius sphere, so neighbouring balls touch.
      for (Int32 x = 0; x < 3; ++x)
      {
        for (Int32 y = -1; y < 2; ++y)
        {
          Ball ball = new Ball() { ImageSource = imageSrc };
          p.X = x * 2 - 2;
          p.Y = y * 2;
          // Offset builds a new translation from the point's components, so reusing p for every
          // ball is fine.
          ball.Offset = p;

          _mv3D.Children.Add(ball);
        }
      }
    }
    #endregion
  }
}
