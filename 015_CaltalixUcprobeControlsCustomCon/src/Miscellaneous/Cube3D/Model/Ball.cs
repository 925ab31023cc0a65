using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Media3D;

namespace Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.Cube3D.Model
{
  /// <summary>
  /// A ball part of the cube 3d
  /// </summary>
  public class Ball : ModelVisual3D
  {
    #region Ctor
    /// <summary>
    /// Ball ctor
    /// </summary>
    public Ball()
    {
      Content = new GeometryModel3D();
      ((GeometryModel3D)Content).Geometry = Tessellate();
    }
    #endregion

    #region Properties
    /// <summary>
    /// Sets the ball image
    /// </summary>
    public BitmapSource ImageSource
    {
      set
      {
        var material = new DiffuseMaterial() { Brush = new ImageBrush(value) };
        ((GeometryModel3D)Content).Material = material;
      }
    }

    /// <summary>
    /// Sets the offset of the ball
    /// </summary>
    public Point3D Offset
    {
      set
      {
        Transform = new TranslateTransform3D(value.X, value.Y, value.Z);
      }
    }
    #endregion

    #region Methods
    /// <summary>
    /// Internal class to get positions on the Ball
    /// </summary>
    /// <param name="t"></param>
    /// <param name="y"></param>
    /// <returns></returns>
    internal Point3D GetPosition(Double t, Double y)
    {
      // The argument y must lie in [-1, 1]; the radius of the ring at that height is sqrt(1 - y²),
      // which is 0 at the poles and 1 at the equator.
      Double sinPhi = Math.Sqrt(1 - y * y);
      Double x = sinPhi * Math.Cos(t);
      Double z = sinPhi * Math.Sin(t);
      return new Point3D(x, y, z);
    }

    /// <summary>
    /// Prepares a 3D geometry object to render the ball
    /// </summary>
    /// <returns></returns>
    internal Geometry3D Tessellate()
    {
      const Int32 longitudeDivisions = 32;
      const Int32 latitudeDivisions = 32;

      Double minT = DegToRad(0);
      Double maxT = DegToRad(360);
      Double minY = -1;
      Double maxY = 1;
      // With 32 divisions, dt is 2π/32, about 0.196 rad, and dy is 2/32 = 0.0625.
      Double dt = (maxT - minT) / longitudeDivisions;
      Double dy = (maxY - minY) / latitudeDivisions;

      MeshGeometry3D triangleMesh = new MeshGeometry3D();
      // The loops use <= so that 33 by 33 = 1089 vertices are created; the seam column repeats the
      // first one so the texture can wrap from u = 0 to 1.
      for (Int32 y = 0; y <= latitudeDivisions; y++)
      {
        Double u = minY + y * dy;
        for (Int32 t = 0; t <= longitudeDivisions; t++)
        {
          Double v = t * dt;
          triangleMesh.Positions.Add(GetPosition(v, u));
          triangleMesh.Normals.Add(GetNormal(v, u));
          triangleMesh.TextureCoordinates.Add(GetTextureCoordinate(v, u));
        }
      }

      // build indices
      for (Int32 row = 0; row < latitudeDivisions; ++row)
      {
        for (Int32 col = 0; col < longitudeDivisions; ++col)
        {
          Int32 a = col;
          Int32 b = col + 1;
          // c and d are the starting indices of the current and next rows, each row holding 33
          // vertices; every cell is split into two triangles.
          Int32 c = row * (longitudeDivisions + 1);
          Int32 d = (row + 1) * (longitudeDivisions + 1);

          triangleMesh.TriangleIndices.Add(a + c);
          triangleMesh.TriangleIndices.Add(a + d);
          triangleMesh.TriangleIndices.Add(b + c);

          triangleMesh.TriangleIndices.Add(b + c);
          triangleMesh.TriangleIndices.Add(a + d);
          triangleMesh.TriangleIndices.Add(b + d);
        }
      }

      // The mesh is frozen once tessellation is complete, so it cannot be changed afterward.
      triangleMesh.Freeze();
      return triangleMesh;
    }

    /// <summary>
    /// Get the normals to build a full sphere
    /// </summary>
    /// <param name="t"></param>
    /// <param name="y"></param>
    /// <returns></returns>
    private Vector3D GetNormal(Double t, Double y)
    {
      // On a unit sphere the position vector is already the outward unit normal.
      return (Vector3D)GetPosition(t, y);
    }

    /// <summary>
    /// The texture coordinates of each part of the ball
    /// </summary>
    /// <param name="t"></param>
    /// <param name="y"></param>
    /// <returns></returns>
    private Point GetTextureCoordinate(Double t, Double y)
    {
      Matrix m = new Matrix();
      // This maps t from [0, 2π] to u in [0, 1], and maps y from [-1, 1] to v = -y/2 in [-0.5,
      // 0.5].
      m.Scale(1.0 / (2.0 * Math.PI), -0.5);
      return new Point(t, y) * m;
    }

    /// <summary>
    /// Helper methos to convert from degrees to radians
    /// </summary>
    /// <param name="degrees"></param>
    /// <returns></returns>
    private Double DegToRad(Double degrees)
    {
      return degrees / 180.0 * Math.PI;
    }
    #endregion
  }
}
