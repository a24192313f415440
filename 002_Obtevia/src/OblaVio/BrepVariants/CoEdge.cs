/*
 * Wraps one use of an edge by a face, either an IwEdgeuse from a full brep or an IwPolyEdge from a
 * poly brep. The constructor stores the item and also captures its edge, face and loop, so those
 * accessors are fixed when the value is built. Vertex lookup, point evaluation, trim curves and
 * binormals all follow the coedge's own direction. For an IwEdgeuse this means reading its
 * orientation and flipping between the edge's ends or parameters. An IwPolyEdge is used as already
 * directed, with its plane or face normal supplying the 2D and binormal data.
 */
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Polygon;
using Teltazo.SolidsSharp.Surface;
using static Obtevia.ManagedObjectPool;
using OblaVio.BrepAnalysis;
using OblaVio.MathUtilities;
using OblaVio.Utils;
using System;

namespace OblaVio.BrepVariants
{
  /// <summary>
  /// Represents a CoEdge.  A CoEdge in our hierarchy is a IwEdgeUse for a normal brep or IwPolyEdge for a polyBrep
  /// </summary>
  public readonly struct CoEdge
  {
    private readonly IAttributedVariantHolder _variant;
    public bool Is<T>() => _variant.Is<T>();
    public T Get<T>() where T : IwAObject => ((AttributedVariantHolder<T>)_variant).Item;

    public IwAObject Get() => _variant.Get();

    public static CoEdge Empty()
    {
      return new CoEdge((IwEdgeuse?)null);
    }

    public bool IsNull()
    {
      // A coedge counts as null when the wrapped item, its edge or its face is missing.
      return _variant.Get() == null || Edge.IsNull() || Face.IsNull();
    }


    /// <summary>
    /// These are captured once in the constructor and are not refreshed if the underlying topology
    /// changes later.
    /// </summary>
    private readonly Edge _edge;
    private readonly Face _face;
    private readonly Loop _loop;
    public Edge Edge => _edge;
    public Face Face => _face;
    public Loop Loop => _loop;
    public Brep Brep => Get() switch
    {
      IwEdgeuse edgeUse => edgeUse.Brep,
      IwPolyEdge polyEdge => polyEdge.PolyBrep,
      _ => BrepVariants.Brep.Empty()
    };

    public CoEdge(IwEdgeuse edgeUse)
    {
      _variant = new AttributedVariantHolder<IwEdgeuse>(edgeUse);
      // The null-conditional reads let a null edge use build a CoEdge whose edge, face and loop
      // are null-backed, which is what Empty() relies on.
      _edge = edgeUse?.Edge;
      _face = edgeUse?.Face;
      _loop = edgeUse?.Loopuse?.Loop;
    }

    public CoEdge(IwPolyEdge polyEdge)
    {
      _variant = new AttributedVariantHolder<IwPolyEdge>(polyEdge);
      // A poly edge serves as its own edge, so the same object is stored as both the item and the
      // edge.
      _edge = polyEdge;
      _face = polyEdge.PolyFace;
      _loop = polyEdge.PolyLoop;
    }
    public static explicit operator IwEdgeuse(CoEdge var) => var.Get<IwEdgeuse>();
    public static explicit operator IwPolyEdge(CoEdge var) => var.Get<IwPolyEdge>();

    public IwOrientationType Orientation => Edge.GetOrientation(this);
    /// <summary>
    /// With opposite orientation an edge use runs from the edge's end vertex to its start vertex;
    /// any other orientation value raises an assertion and returns null.
    /// </summary>
    public Vertex? StartVertex()
    {
      switch(Get())
      {
        case IwEdgeuse edgeUse:
          var edge = edgeUse.Edge;
          switch(edgeUse.Orientation)
          {
            case IwOrientationType.SameOrientation:
              return edge?.StartVertex;
            case IwOrientationType.OppositeOrientation:
              return edge?.EndVertex;
            default:
              IwAssert.IsTrue(false);
              return null;
          }
        case IwPolyEdge polyEdge:
          return polyEdge.StartVertex;
      }
      return null;
    }
    public Vertex? EndVertex()
    {
      switch(Get())
      {
        case IwEdgeuse edgeUse:
          var edge = edgeUse.Edge;
          switch(edgeUse.Orientation)
          {
            case IwOrientationType.SameOrientation:
              return edge?.EndVertex;
            case IwOrientationType.OppositeOrientation:
              return edge?.StartVertex;
            default:
              IwAssert.IsTrue(false);
              return null;
          }
        case IwPolyEdge polyEdge:
          return polyEdge.EndVertex;
      }
      return null;
    }
    /// <summary>
    /// Returns null when there is no radial partner or when the item is of an unknown type.
    /// </summary>
    public CoEdge? Radial()
    {
      switch(Get())
      {
        case IwEdgeuse edgeUse:
        {
          if(edgeUse.Radial == null) return null;
          return new CoEdge(edgeUse.Radial);
        }
        case IwPolyEdge polyEdge:
        {
          if(polyEdge.Radial == null) return null;
          return new CoEdge(polyEdge.Radial);
        }
      }

      return null;
    }

    /// <summary>
    /// This coedge's end is tried before its start. For A→B against B→A the result is B, and for
    /// A→B against C→D it is null.
    /// </summary>
    public Vertex? GetCommonVertex(in CoEdge other)
    {
      Vertex?[] verts = [EndVertex(), StartVertex()];
      foreach(var v in verts)
        if(v != null && (v.Equals(other.StartVertex()) || v.Equals(other.EndVertex())))
          return v;
      return null;
    }

    // Gets a point from normalized parameter taking into account the orientation of the edge
    public IwVector3d EvaluatePoint(double normalizedParameter)
    {
      // The 1e-10 tolerance lets values just outside [0,1], such as -1e-11, through without
      // clamping.
      if(DoubleCompare.Less(normalizedParameter, 0, 1.0e-10) || DoubleCompare.Greater(normalizedParameter, 1.0, 1.0e-10))
        throw new ArgumentException("Invalid normalized parameter");

      // With opposite orientation, 0.25 along the coedge becomes 0.75 along the edge.
      if(IwOrientationType.OppositeOrientation == Orientation)
        normalizedParameter = 1.0 - normalizedParameter;

      return Edge.EvaluatePoint(normalizedParameter);
    }

    /// <summary>
    /// Fills aPointAndDerivatives at the flipped edge parameter, using the same range check and
    /// flip as EvaluatePoint.
    /// </summary>
    public void Evaluate(double normalizedParameter, int lNumDerivatives, Span<IwVector3d> aPointAndDerivatives)
    {
      if(DoubleCompare.Less(normalizedParameter, 0, 1.0e-10) || DoubleCompare.Greater(normalizedParameter, 1.0, 1.0e-10))
        throw new ArgumentException("Invalid normalized parameter");

      if(IwOrientationType.OppositeOrientation == Orientation)
        normalizedParameter = 1.0 - normalizedParameter;

      Edge.Evaluate(normalizedParameter, lNumDerivatives, aPointAndDerivatives);
    }


    /// <summary>
    /// Gets the 2d UV Trim Curve.  The IwUVTrimCurve getter can return null if we never set it before.
    /// This one just creates it if it doesn't exist.
    /// </summary>
    /// <returns></returns>
    /// <exception cref="InvalidOperationException"></exception>
    public IwCurve GetUVTrimCurve()
    {
      switch(Get())
      {
        case IwEdgeuse edgeUse:
        {
          // A missing curve is created and stored on the edge use, so later calls return the
          // stored curve.
          var curve = edgeUse.UVTrimCurve;
          if(curve == null)
          {
            edgeUse.CreateUVTrimCurve(out double tolerance, out curve);
            edgeUse.SetUVTrimCurve(curve, tolerance);
          }

          return curve;
        }
        case IwPolyEdge polyEdge:
        {
          // Poly edges get a fresh line segment on every call, built in the plane of the poly
          // face.
          var polyFace = Face.Get<IwPolyFace>();
          if(polyFace == null)
            throw new InvalidOperationException("Failed to get polyface");


          // Get the plane
          var pooledPlane = PolyTopologyAnalysis.GetPooledPlaneFromPolyFace(polyFace, false, out IwPlane plane);
          try
          {
            var lineSegment = PolyTopologyAnalysis.GetUVLineSegmentFromPolyEdge(polyEdge, plane);
            IwAssert.IsTrue(lineSegment != null);
            if(lineSegment != null && IwOrientationType.OppositeOrientation == Orientation)
              lineSegment.ReverseParameterization();
            return lineSegment;
          }
          finally
          {
            // The pooled plane is released on every exit, including when the segment lookup
            // throws.
            pooledPlane.Dispose();
          }
        }
      }

      throw new InvalidOperationException("Unknown type");
    }

    /// <summary>
    /// Gets the binormal vector at the given normalized parameter adjusting for direction.
    /// </summary>
    /// <param name="normalizedParameter"></param>
    /// <returns></returns>
    /// <exception cref="InvalidOperationException"></exception>
    public IwVector3d Binormal(double normalizedParameter)
    {
      switch(Get())
      {
        case IwEdgeuse edgeUse:
        {
          // The parameter is flipped for opposite orientation and then mapped through the edge
          // interval, so 0.25 becomes 0.75 before mapping.
          double sparam = edgeUse.Orientation == IwOrientationType.OppositeOrientation
            ? (1.0 - normalizedParameter)
            : normalizedParameter;

          edgeUse.EvaluateBinormal(edgeUse.Edge.Interval.Evaluate(sparam), true, out _, out var binormal);
          return binormal;
        }
        case IwPolyEdge polyEdge:
        {
          // normalizedParameter is not used here: the cross product of the poly edge's CW vector
          // with the face normal is normalized and returned.
          var normal = polyEdge.PolyFace.GetNormal();
          var CWVector = polyEdge.CWVector;
          var veccw = CWVector;
          veccw = veccw.CrossProduct(normal);
          return veccw.Normalize();
        }
      }

      throw new InvalidOperationException("Unknown type");
    }

    public override bool Equals(object? obj)
    {
      if(obj == null || !(obj is CoEdge))
        return false;
      var other = (CoEdge)obj;
      // Compares only the wrapped objects, so two empty CoEdges are equal whatever their cached
      // edge, face or loop.
      return object.Equals(Get(), other.Get());
    }
    public override int GetHashCode() => Get()?.GetHashCode() ?? 0;
    public override string ToString()
    {
      // Checked first so the formatters below never touch a missing edge or face.
      if(IsNull()) return "CoEdge Null";
      switch(Get())
      {
        case IwEdgeuse edgeUse:
          return $"IwEdgeuse {edgeUse.Orientation} Start {StartVertex()} End {EndVertex()}\n" +
                 $"    Edge {Edge} Face {Face.GetIndex()}";
        case IwPolyEdge:
          return $"IwPolyEdge Edge {Edge} Face {Face.GetIndex()}";
      }

      return "CoEdge";
    }
  }
}
