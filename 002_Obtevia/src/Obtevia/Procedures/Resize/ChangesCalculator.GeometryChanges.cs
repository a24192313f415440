using static Obtevia.GeometryTable;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Teltazo.SolidsSharp.Core;
using Obtevia.Utils;
using OblaVio.BrepAnalysis;
using OblaVio.BrepVariants;
using OblaVio.LocalOperations;
using OblaVio.MathUtilities;
using OblaVio.Transformations;

namespace Obtevia.Procedures.Resize
{
  /// <summary>
  /// Turning border moves into face actions, and face actions into new breps. All geometry is in
  /// world coordinates: the analyser's faces come from breps placed by their instance transforms,
  /// and the resulting breps are handed back placed the same way.
  /// </summary>
  public partial class ChangesCalculator
  {
    /// <summary>
    /// A border face moves by offset along dir; every face in its connectivity component (and
    /// the faces of profiles reached through profile side faces) moves with it. A face already
    /// moved along this axis is left alone. Faces parallel to the move are offset along their
    /// own normal (the sign following whether they face along dir or against it); other faces
    /// (miters, slanted faces) are translated by the move.
    /// </summary>
    private async Task AddRelatedFaces(Model model, FullSubentPath fsp, IwVector3d dir, double offset, List<IAction> actions,
                                       HashSet<FullSubentPath> profileSideFaces,
                                       HashSet<InstancePath> processedLinearElements,
                                       Dictionary<InstancePath, List<IwVector3d>> movedProfiles,
                                       Dictionary<FullSubentPath, List<IwVector3d>> movedFaces)
    {
      if (offset.Zero())
        return;

      var relatedFaces = new Dictionary<FullSubentPath, (bool isFlipped, Face? face, List<FullSubentPath>? additionalFaces, string reason)>();
      await CollectRelatedFaces(fsp, dir, profileSideFaces, model, relatedFaces, processedLinearElements);

      foreach (var (other, (isFlipped, face, additionalFaces, reason)) in relatedFaces)
      {
        if (!face.HasValue || !face.Value.IsPlanar())
          continue;
        if (!AddToMoved(other, dir, movedFaces))
          continue;

        // A whole linear profile moved along this axis is recorded once per instance.
        if (profileSideFaces.Contains(other))
          AddToMoved(other.InstancePath, dir, movedProfiles);

        var normal = TopologyAnalysis.GetFaceNormal(face.Value);
        bool isMiter = RelationsGraph.MiterFaces.Contains(other);
        if (!isMiter && normal.IsBiparallel(dir))
        {
          actions.Add(new OffsetAction(other, face.Value, isFlipped ? -offset : offset, reason, additionalFaces));
        }
        else
        {
          var type = isMiter ? IAction.EFaceType.eMiter : IAction.EFaceType.eRegular;
          actions.Add(new TranslateAction(other, face.Value, dir * offset, reason, type, additionalFaces));
        }
      }
    }

    /// <summary>
    /// Parts placed symmetrically in the opening, and face loops (cut-outs) placed symmetrically
    /// in a face, keep their place in the middle: they move by half the sum of the border moves.
    /// </summary>
    private void ProcessSymmetricallyPlacedElements(List<(IwVector3d dir, double offset)> changes, List<IAction> actions)
    {
      var translation = IwVector3d.Zero;
      foreach (var (dir, offset) in changes)
        translation = translation + dir.Normalize() * (offset * 0.5);

      if (translation.LengthSquared() == 0)
        return;

      foreach (var part in RelationsGraph.SymmetricPlacementParts)
      {
        actions.Add(new TransformAction(new FullSubentPath(part, default), TransformCreator.Translation(translation),
          "Symmetrically placed part keeps its place in the middle."));
      }

      foreach (var loop in RelationsGraph.SymmetricPlacementLoops)
      {
        var loopFaces = loop.Where(kv => !kv.Key.IsEmpty()).ToList();
        if (loopFaces.Count == 0)
          continue;
        // A cut-out inside a symmetric part moves with that part already.
        if (RelationsGraph.SymmetricPlacementParts.Contains(loopFaces[0].Key.InstancePath))
          continue;
        actions.Add(new MoveOpeningAction(loopFaces.Select(kv => kv.Key).ToList(), loopFaces[0].Value, translation,
          "Symmetrically placed cut-out keeps its place in the middle."));
      }
    }

    /// <summary>
    /// The direction an action moves its face (or body) in; zero when it does not move.
    /// </summary>
    private static IwVector3d GetDir(IAction action)
    {
      IwVector3d vector = action switch
      {
        OffsetAction offset => offset.OffsetDirection,
        TranslateAction translate => translate.FaceTranslation.Translation,
        TransformAction transform => transform.Transform.Translation,
        MoveOpeningAction move => move.Transform.Translation,
        _ => IwVector3d.Zero,
      };
      return vector.LengthSquared() == 0 ? IwVector3d.Zero : vector.Normalize();
    }

    /// <summary>
    /// How far an action moves its face (or body) along dir.
    /// </summary>
    private static double GetOffset(IAction action, IwVector3d dir)
    {
      return action switch
      {
        OffsetAction offset => offset.Offset * offset.OffsetDirection.Dot(dir),
        TranslateAction translate => translate.FaceTranslation.Translation.Dot(dir),
        TransformAction transform => transform.Transform.Translation.Dot(dir),
        MoveOpeningAction move => move.Transform.Translation.Dot(dir),
        _ => 0.0,
      };
    }

    /// <summary>
    /// Applies the actions body by body: first all face moves at once (an offset moves its face
    /// along the face normal; a translation, and the faces moved together with a face, move by a
    /// vector, which for a planar face is an offset by the vector's part along its normal), then
    /// the moved cut-outs, then whole-body transforms. Face ids stay valid through the face moves,
    /// which keep the topology. False when a body cannot be changed.
    /// </summary>
    public async Task<bool> DetermineGeometryChangesForActions(List<IAction> actions, Dictionary<InstancePath, Brep> results)
    {
      if (actions == null)
        return false;

      foreach (var group in actions.Where(a => !a.Fsp.IsEmpty() && a.Fsp.InstancePath != null).GroupBy(a => a.Fsp.InstancePath))
      {
        var path = group.Key;
        Brep brep;
        if (!results.TryGetValue(path, out brep))
        {
          var labeledBrep = await path.GetBrep();
          if (labeledBrep.IsEmpty())
            return false;
          brep = labeledBrep.Brep.GetTransformedClone(labeledBrep.Transformation);
        }

        var offsets = new Dictionary<int, double>();
        void AddOffset(int faceId, double value)
        {
          offsets[faceId] = offsets.TryGetValue(faceId, out var previous) ? previous + value : value;
        }
        void AddTranslation(int faceId, IwVector3d translation)
        {
          var face = brep.GetFace(faceId);
          if (!face.IsPlanar())
            return;
          AddOffset(faceId, translation.Dot(TopologyAnalysis.GetFaceNormal(face)));
        }

        foreach (var action in group)
        {
          switch (action)
          {
            case OffsetAction offset:
              if (action.Fsp.SubentId.Type != SubentId.EType.Face)
                break;
              AddOffset(action.Fsp.SubentId.Id, offset.Offset);
              if (!offset.AdditionalFaces.IsNullOrEmpty())
              {
                var move = offset.OffsetDirection * offset.Offset;
                foreach (var additional in offset.AdditionalFaces.Where(f => f.InstancePath.Equals(path) && f.SubentId.Type == SubentId.EType.Face))
                  AddTranslation(additional.SubentId.Id, move);
              }
              break;
            case TranslateAction translate:
              var translation = translate.FaceTranslation.Translation;
              if (action.Fsp.SubentId.Type == SubentId.EType.Face)
                AddTranslation(action.Fsp.SubentId.Id, translation);
              if (!translate.AdditionalFaces.IsNullOrEmpty())
              {
                foreach (var additional in translate.AdditionalFaces.Where(f => f.InstancePath.Equals(path) && f.SubentId.Type == SubentId.EType.Face))
                  AddTranslation(additional.SubentId.Id, translation);
              }
              break;
          }
        }

        var tol = brep.GetTolerance();
        var nonZero = offsets.Where(kv => !kv.Value.Zero(tol)).ToDictionary(kv => kv.Key, kv => kv.Value);
        if (nonZero.Count > 0)
        {
          var moved = brep.DirectFaceOffset(nonZero, out bool isCorrect);
          if (!isCorrect || moved.IsEmpty())
          {
            // Faces with equal offsets are moved together, keeping the topology, one distance at
            // a time.
            moved = brep;
            isCorrect = true;
            foreach (var sameDistance in nonZero.GroupBy(kv => kv.Value, kv => kv.Key))
            {
              moved = moved.OffsetFacesPreserveTopology(sameDistance.ToList(), sameDistance.Key, out bool stepCorrect);
              isCorrect = isCorrect && stepCorrect && !moved.IsEmpty();
              if (!isCorrect)
                break;
            }
          }
          if (!isCorrect)
            return false;
          brep = moved;
        }

        foreach (var moveOpening in group.OfType<MoveOpeningAction>())
        {
          var openingFaces = moveOpening.AdditionalFaces?.Where(f => f.InstancePath.Equals(path)).ToList();
          if (openingFaces.IsNullOrEmpty())
            continue;
          var withMovedOpening = await MoveOpening(brep, openingFaces, moveOpening.Transform);
          if (withMovedOpening.IsEmpty())
            return false;
          brep = withMovedOpening;
        }

        foreach (var transform in group.OfType<TransformAction>())
          brep.Transform(transform.Transform);

        results[path] = brep;
      }

      return true;
    }
  }
}
