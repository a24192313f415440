/*
 * Holds one validation finding as an immutable value: its type, up to two objects involved, and
 * optional extra text. Severity and Description are not stored. Each read looks the type up in a
 * static table shared by all defects, which is filled at most once, on first use, inside a lock. A
 * type missing from the table falls back to Warning with a generic text. ToString packs every
 * field into one bracketed line, and Draw renders each attached object through a runtime type
 * switch that ignores null and unlisted types.
 */
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Polygon;
using Teltazo.SolidsSharp.Surface;
using System;
using System.Collections.Generic;

namespace OblaVio.BrepValidation
{
  /// <summary>
  /// Because this is a readonly struct, all properties are fixed at construction. Changing a
  /// defect, for example pointing it at copied objects, means building a new Defect.
  /// </summary>
  public readonly struct Defect
  {
    /// <summary>
    /// Defect type.
    /// </summary>
    public DefectType Type { get; }
    /// <summary>
    /// First object corresponding to IwBrepDefect.
    /// </summary>
    public IwObject Object1 { get; }
    /// <summary>
    /// Second object corresponding to IwBrepDefect.
    /// </summary>
    public IwObject Object2 { get; }
    /// <summary>
    /// Description of the defect.
    /// </summary>
    public string Description =>
      GetDefectInfo(Type).Item2;
    /// <summary>
    /// Auxilliary string providing additional info about defect.
    /// </summary>
    public string AdditionalInfo { get; }
    /// <summary>
    /// Severity of the defect.
    /// </summary>
    public DefectSeverity Severity =>
      GetDefectInfo(Type).Item1;

    /// <summary>
    /// Full constructor. The shorter overloads leave whichever of Object2 and AdditionalInfo they
    /// omit as null.
    /// </summary>
    public Defect(DefectType type, IwObject object1, IwObject object2, string additionalInfo)
    {
      this.Type = type;
      this.Object1 = object1;
      this.Object2 = object2;
      this.AdditionalInfo = additionalInfo;
    }

    /// <summary>
    /// Gives the same result as the full constructor with AdditionalInfo null, but assigns the
    /// fields itself instead of chaining.
    /// </summary>
    public Defect(DefectType type, IwObject object1, IwObject object2)
    {
      this.Type = type;
      this.Object1 = object1;
      this.Object2 = object2;
      this.AdditionalInfo = null;
    }

    /// <summary>
    /// Single-object form that keeps the extra text; Object2 stays null.
    /// </summary>
    public Defect(DefectType type, IwObject obj, string additionalInfo)
      : this(type, obj, null, additionalInfo)
    { }

    /// <summary>
    /// Single object with no extra text, so Object2 and AdditionalInfo are both null.
    /// </summary>
    public Defect(DefectType type, IwObject obj)
      : this(type, obj, null, null) 
    { }
    
    /// <summary>
    /// Example: an EdgeIsLamina defect on one edge with no extra text prints as
    /// [Warning,EdgeIsLamina,"Edge is lamina","",[&lt;edge&gt;,]]. A null member interpolates as
    /// empty text, and &lt;edge&gt; stands for the edge's own ToString.
    /// </summary>
    public override string ToString()
    {
      return $"[{Severity},{Type},\"{Description}\",\"{AdditionalInfo}\",[{Object1},{Object2}]]";
    }


    /// <summary>
    /// Lock object that guards the one-time fill of _defectInfo.
    /// </summary>
    private static object _locker = new object();
    /// <summary>
    /// Maps each listed DefectType to its severity and description. It stays null until the first
    /// Severity or Description read on any defect.
    /// </summary>
    private static Dictionary<DefectType, (DefectSeverity, string)> _defectInfo;

    /// <summary>
    /// Returns the (severity, description) pair behind the Severity and Description properties, so
    /// each access repeats the lookup.
    /// </summary>
    private static (DefectSeverity, string) GetDefectInfo(DefectType type)
    {
      // Fast path: once the table exists, every read skips the lock.
      if (_defectInfo == null)
      {
        // Only threads that saw a null table contend for the lock.
        lock (_locker)
        {
          // Checked again inside the lock because another thread may have filled the table while
          // this one waited. Without this check the table would be built a second time.
          if (_defectInfo == null)
          {
            // The collection initializer adds every entry before the field is assigned. A repeated
            // key in this list would throw ArgumentException on the first lookup.
            _defectInfo =
              new Dictionary<DefectType, (DefectSeverity, string)>
              {
                { DefectType.InvalidObject, (DefectSeverity.Fatal, "Input object is invalid") },
                { DefectType.ShellConsistsOfSeveralUnconnectedPieces, (DefectSeverity.Warning, "Shell consists of several connectivity components of faces (shells)") },
                { DefectType.RegionVoidOrMaterialPropertyIsNotCorrect, (DefectSeverity.Error, "Region has invalid value of IsVoidRegion property") },
                { DefectType.ManifoldShellIsNotClosed, (DefectSeverity.Error, "Manifold shell is not closed according to IwTopologyTraverser") },
                { DefectType.ShellIsNotComplete, (DefectSeverity.Error, "Shell has less number of faceuses than should") },
                { DefectType.ShellContainsWrongFaceuses, (DefectSeverity.Error, "Shell contains wrong faceuses according to IwTopologyTraverser") },
                { DefectType.InfiniteRegionHasInvalidNumberOfNegativeShells, (DefectSeverity.Error, "Infinite region should have no negative shells") },
                { DefectType.InfiniteRegionHasInvalidNumberOfPositiveShells, (DefectSeverity.Error, "Infinite region should have at least one positive shell") },
                { DefectType.FiniteRegionHasInvalidNumberOfNegativeShells, (DefectSeverity.Error, "Finite region has 0 or >1 negative shell, but should have only 1") },
                { DefectType.PolyRegionHasInvalidOrientationOfOuterShell, (DefectSeverity.Error, "Poly region has outer shell with wrong orientation (bounds void)") },
                { DefectType.PolyRegionHasInvalidOrientationOfInnerShell, (DefectSeverity.Error, "Poly region has inner shell with wrong orientation (bounds material)") },
                { DefectType.UnconnectedRegion, (DefectSeverity.Error, "Brep contains region that has no topological connection with infinite region") },
                { DefectType.DuplicateVertices, (DefectSeverity.Error, "Vertices of a IwBrep are duplicate") },
                { DefectType.EdgeCurveHasTooBigDistanceToFace, (DefectSeverity.Error, "Edge curve has distance to surface more than edge tolerance") },
                { DefectType.EdgeEndDoesNotMatchWithVertex, (DefectSeverity.Error, "Edge end point doesn't match with end vertex point") },
                { DefectType.EdgeHasNoAdjacentFaces, (DefectSeverity.Error, "Edge has no adjacent faces (free edge)") },
                { DefectType.EdgeHasNoCurve, (DefectSeverity.Fatal, "Edge has null curve") },
                { DefectType.EdgeHasNoEdgeuses, (DefectSeverity.Fatal, "Edge has no edge uses") },
                { DefectType.EdgeHasNullEndVertex, (DefectSeverity.Fatal, "Edge has null end vertex") },
                { DefectType.EdgeHasNullStartVertex, (DefectSeverity.Fatal, "Edge has null start vertex") },
                { DefectType.EdgeIsNonManifold, (DefectSeverity.Warning, "Edge is non-manifold") },
                { DefectType.EdgeIsLamina, (DefectSeverity.Warning, "Edge is lamina") },
                { DefectType.EdgeIsNotAnalytical, (DefectSeverity.Warning, "Edge is not analytical") },
                { DefectType.EdgeIsNotAnalyticallyCorrect, (DefectSeverity.Warning, "Edge is not analytically correct") },
                { DefectType.EdgeIsSelfIntersecting, (DefectSeverity.Error, "Edge is self-intersecting") },
                { DefectType.EdgeStartDoesNotMatchWithVertex, (DefectSeverity.Error, "Edge start point doesn't match with start vertex point") },
                { DefectType.EdgeuseHasNoFace, (DefectSeverity.Fatal, "Edgeuse has no face") },
                { DefectType.EdgeuseHasNullEdge, (DefectSeverity.Fatal, "Edge use has null edge") },
                { DefectType.EdgeuseHasNullVertexuse, (DefectSeverity.Fatal, "Edge use has null vertex use") },
                { DefectType.ImproperEdgeEdgeIntersection, (DefectSeverity.Error, "Improper edge-edge intersection") },
                { DefectType.TwoEdgeUsesHaveCommonStartVertex, (DefectSeverity.Error, "Two edge uses in one loop use have common start vertex") },
                { DefectType.EdgeuseHasNoLoop, (DefectSeverity.Fatal, "Edgeuse (or PolyEdge) has no loop") },
                { DefectType.EdgeIsTooShort, (DefectSeverity.Warning, "Edge is shorter than body tolerance") },
                { DefectType.FaceHasNoLoops, (DefectSeverity.Error, "Face has no loops") },
                { DefectType.FaceHasNullLoop, (DefectSeverity.Fatal, "Face has null loop") },
                { DefectType.FaceHasNullSurface, (DefectSeverity.Fatal, "Face has null reference to surface") },
                { DefectType.FaceHasNullUpwardFaceuse, (DefectSeverity.Fatal, "Face has null reference to upward face use") },
                { DefectType.ImproperFaceFaceIntersection, (DefectSeverity.Error, "Two faces intersect improperly") },
                { DefectType.LoopHasNullLoopuse, (DefectSeverity.Fatal, "Loop has null loopuse") },
                { DefectType.LoopuseHasNullEdgeuse, (DefectSeverity.Fatal, "Loop use has null edge use") },
                { DefectType.LoopuseHasNullEdgeUseOrVertexuse, (DefectSeverity.Fatal, "Loopuse has null edgeuse or vertexuse") },
                { DefectType.LoopuseHasNullLoop, (DefectSeverity.Fatal, "Loopuse has null loop") },
                { DefectType.LoopuseHasNullMate, (DefectSeverity.Fatal, "Loopuse has null mate") },
                { DefectType.LoopuseIsOrientedIncorrectly, (DefectSeverity.Error, "Loop use is oriented incorrectly") },
                { DefectType.InconsistencyInFacesOrientation, (DefectSeverity.Error, "Pair of faces have inconsistent orientation") },
                { DefectType.DegenerateFace, (DefectSeverity.Fatal, "Brep has degenerate face which can lead to procedure failures") },
                { DefectType.FaceuseHasNullFace, (DefectSeverity.Fatal, "Faceuse has null face") },
                { DefectType.FaceuseHasNullMate, (DefectSeverity.Fatal, "Faceuse has null mate faceuse") },
                { DefectType.VertexLoopuseHasNullVertexuse, (DefectSeverity.Fatal, "Vertex loopuse has null vertexuse") },
                { DefectType.LoopuseHasNullFaceuse, (DefectSeverity.Fatal, "Loopuse has null faceuse") },
              };
          }
        }
      }
      // A type absent from the table is not treated as an error.
      if (_defectInfo.TryGetValue(type, out var info))
      {
        return info;
      }

      // Fallback for any DefectType value not listed above: Warning severity with a generic text.
      return (DefectSeverity.Warning, "Unknown defect type.");
    }

    /// <summary>
    /// Draw objects corresponding to the defect.
    /// </summary>
    public void Draw()
    {
      // Either object may be null. DrawObject then matches no case and draws nothing for it.
      DrawObject(Object1);
      DrawObject(Object2);
    }

    /// <summary>
    /// Picks a Draw overload from the object's runtime type, and the first matching case wins.
    /// </summary>
    private void DrawObject(IwObject obj)
    {
      switch (obj)
      {
        case IwBrep o:
          o.Draw();
          break;
        case IwFace o:
          // A face is drawn twice, once showing only its edges and once with the surface-distance
          // hatch.
          o.Draw(CurveDisplayType.EdgesOnly);
          o.Draw(CurveDisplayType.SurfaceDistanceHatch);
          break;
        case IwEdge o:
          o.Draw();
          break;
        case IwEdgeuse o:
          o.Draw();
          break;
        case IwVertex o:
          o.Draw();
          break;
        case IwLoop o:
          o.Draw();
          break;
        case IwLoopuse o:
          o.Draw();
          break;
        case IwCurve o:
          o.Draw();
          break;
        case IwSurface o:
          o.Draw();
          break;
        case IwPolyVertex o:
          o.Draw();
          break;
        case IwPolyEdge o:
          o.Draw();
          break;
        case IwPolyLoop o:
          o.Draw();
          break;
        case IwPolyFace o:
          o.Draw();
          break;
        case IwPolyShell o:
          o.Draw();
          break;
        case IwPolyBrep o:
          o.Draw();
          break;
        // Null and any type without a case here are skipped silently.
        default:
          break;
      }
    }
  }
}
