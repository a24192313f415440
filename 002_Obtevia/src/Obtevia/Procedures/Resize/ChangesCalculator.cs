/*
 * Turns requested resize changes, each a direction with an offset, into a sorted list of face and
 * body actions for a model, and `DetermineChanges` then hands those actions to
 * `DetermineGeometryChangesForActions` to fill a result brep per instance. `DetermineActions`
 * finds the external side faces whose normals run along a change direction and expands each
 * through `AddRelatedFaces`. It can then add proportional glass moves and symmetric element moves,
 * merges overlapping translations and sorts the list. The moved-profile, moved-face and
 * processed-element collections are created once per call and passed through every helper, so one
 * profile or face is not moved twice in the same axis. `CollectRelatedFaces`,
 * `FindFacesToMoveTogether` and the remapping helpers query the `RelationsAnalyser` graph and brep
 * topology to decide which faces travel together.
 */
using static Obtevia.GeometryTable;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Teltazo.SolidsSharp.Core;
using Newtonsoft.Json;
using Obtevia.FloodFill;
using Obtevia.RecognitionUtils;
using Obtevia.Utils;
using OblaVio.BrepVariants;
using OblaVio.Booleans.IntersectionGraph;
using OblaVio.MathUtilities;
using OblaVio.SurfaceAnalysis;
using OblaVio.Transformations;
using Obtevia.CalculationBasis;

using OblaVio.BrepAnalysis;

namespace Obtevia.Procedures.Resize
{
  public partial class ChangesCalculator
  {
    public ChangesCalculator(RelationsAnalyser analyser)
    {
      RelationsGraph = analyser;
    }
    /// <summary>
    /// Source of every topology query used here: linear elements, glass elements, connectivity
    /// components, miter faces and the path-to-vertex map.
    /// </summary>
    public RelationsAnalyser RelationsGraph { get; }
    public RelationsAnalyser.ExtentsInformation Extents => RelationsGraph.Extents;
    /// <summary>
    /// When set and non-empty, `DetermineActions` writes its final action list to `actions.txt`
    /// inside this folder.
    /// </summary>
    public string? LogPath { get; set; }

    public async Task<bool> DetermineChanges(
        List<(IwVector3d dir, double offset)> changes,
        Dictionary<InstancePath, Brep> results,
        Model model,
        ErrorCollection? errors,
        bool proportional = true)
    {
      var actions = await DetermineActions(changes, model, errors, proportional);
      // Fails both when the geometry step reports failure and when it reports success but leaves
      // `results` empty, so callers can rely on a true result meaning at least one brep was
      // produced.
      if (!await DetermineGeometryChangesForActions(actions, results) || results.IsNullOrEmpty())
      {
        errors?.AddError(new CalculationError(QLogLevel.Error, "Failed to determine necessary geometry changes."));
        return false;
      }
      return true;
    }


    /// <summary>
    /// Returns null instead of a list when any external side face is non-planar, and in that case
    /// skips glass, symmetry, merging and logging entirely.
    /// </summary>
    public async Task<List<IAction>> DetermineActions(
        List<(IwVector3d dir, double offset)> changes,
        Model model,
        ErrorCollection? errors,
        bool proportional = true)
    {
      var actions = new List<IAction>();
      // Side faces of every linear element, kept as a set so related-face collection can tell when
      // it has reached a profile and must expand into it.
      var profileSideFaces = RelationsGraph.LinearElements
                                           .SelectMany(li => li.SideFaces)
                                           .ToHashSet();
      // These three collections are shared by every `AddRelatedFaces` and glass-processing call
      // below, so a profile or face moved once is recognised on later visits.
      var movedProfiles = new Dictionary<InstancePath, List<IwVector3d>>();
      var processedLinearElements = new HashSet<InstancePath>();
      var movedFaces = new Dictionary<FullSubentPath, List<IwVector3d>>();
      // Sums offsets of all changes along the width axis. For example, changes of 10 and 5 along
      // directions biparallel to AxisX give 15, and a change along AxisY is not counted.
      var widthChanges = changes.Where(vo => vo.dir.IsBiparallel(Extents.AxisX)).Sum(vo => vo.offset);
      var heightChanges = changes.Where(vo => vo.dir.IsBiparallel(Extents.AxisY)).Sum(vo => vo.offset);
      var glassProds = new Dictionary<InstancePath, RelationsAnalyser.GlassElementInformation>();

      // Keyed by element path. `Dictionary.Add` throws if two glass elements share a path.
      foreach (var e in RelationsGraph.GlassElements)
        glassProds.Add(e.Path, e);

      // Records which requested directions matched at least one border face, so a warning can be
      // raised for the others after the loop.
      HashSet<IwVector3d> directionsWithFaces = new();
      // Side faces are grouped by instance so each brep is loaded once. Face ids are sorted, and
      // `idx` pairs each returned face with `group.faceIds[idx]` to rebuild its path.
      foreach (var group in Extents.SideFaces
                                   .Keys
                                   .GroupBy(
                                       fsp => fsp.InstancePath,
                                       fsp => fsp.SubentId,
                                       (path, faceIds) => (path, faceIds: faceIds.Select(sId => sId.Id).OrderBy(id => id).ToList())))
      {
        var lbrep = await group.path.GetBrep();
        var faces = lbrep.Brep.GetFaces(group.faceIds);
        int idx = -1;
        foreach (var face in faces)
        {
          idx++;
          // A single curved border face stops the whole calculation, because only planar normals
          // are compared with change directions.
          if (!face.IsPlanar())
          {
            errors?.AddError(new CalculationError(QLogLevel.Warning, "Some faces are not planar; not supported for now!"));
            return null;
          }
          var normal = TopologyAnalysis.GetFaceNormal(face);
          // The normal is brought into model space so it can be compared with the change
          // directions.
          normal = lbrep.Transformation.TransformVector(normal);

          var fsp = new FullSubentPath(group.path, new SubentId(group.faceIds[idx], SubentId.EType.Face));

          foreach (var (dir, offset) in changes)
          {
            // A face may match several changes and is expanded once per matching direction.
            if (normal.IsParallel(dir))
            {
              directionsWithFaces.Add(dir);
              await AddRelatedFaces(model, fsp, dir, offset, actions, profileSideFaces, processedLinearElements, movedProfiles, movedFaces);
            }
          }
        }
      }

      // Glass resizing is only added in proportional mode, using the summed width and height
      // changes.
      if (proportional)
        await ProcessGlassElements(model, actions, glassProds, widthChanges, heightChanges, profileSideFaces, processedLinearElements, movedProfiles, movedFaces);

      ProcessSymmetricallyPlacedElements(changes, actions);

      foreach (var (dir, _) in changes)
      {
        if (!directionsWithFaces.Contains(dir))
          errors?.AddError(new CalculationError(QLogLevel.Warning, $"No border faces codirectional with {dir} were found."));
      }

      // Merging runs before sorting so redundant translations are gone before the order is fixed.
      MergeSimilarActions(actions);
      // Despite its name, the comparator returns a three-way ordering value, as `List.Sort`
      // requires.
      actions.Sort((item1, item2) => IsFirstActionIndependentOfSecond(item1, item2));

      if (!LogPath.IsNullOrEmpty())
      {
        WriteActionsToLog(actions, LogPath + "/actions.txt");
      }
      return actions;
    }

    /// <summary>
    /// A vertex-typed subentity is reduced to its instance path with a default subentity id. Face
    /// and edge paths pass through unchanged.
    /// </summary>
    private static FullSubentPath CorrectFSP(FullSubentPath original)
    {
      if (original.SubentId.Type == SubentId.EType.Vertex)
        return new FullSubentPath(original.InstancePath, default);

      return original;
    }

    /// <summary>
    /// Orders actions by instance path text, then by `Type`, so `eNone` transform actions come
    /// before face actions of the same instance. Transforms come before others and are ordered by
    /// their text. Actions with non-parallel directions are ordered by direction, and parallel ones
    /// by offset, largest first.
    /// </summary>
    private static int IsFirstActionIndependentOfSecond(IAction action1, IAction action2)
    {
      int path = action1.Fsp.InstancePath.ToString().CompareTo(action2.Fsp.InstancePath.ToString());
      if (path != 0)
        return path;

      if (action1.Type != action2.Type)
        return action1.Type.CompareTo(action2.Type);

      if (action1 is TransformAction || action2 is TransformAction)
      {
        if (action1 is not TransformAction)
          return -1;
        else if (action2 is not TransformAction)
          return 1;

        var t1 = action1 as TransformAction;
        var t2 = action2 as TransformAction;
        return t1.Transform.ToString().CompareTo(t2.Transform.ToString());
      }

      var dir1 = GetDir(action1);
      var dir2 = GetDir(action2);

      if (!dir1.IsParallel(dir2))
        return VectorCompare.Compare(dir1, dir2);

      var offset1 = GetOffset(action1, dir1);
      // Both offsets are measured along `dir1` so they are comparable even if the second direction
      // is the opposite one.
      var offset2 = GetOffset(action2, dir1);

      // Arguments are reversed so larger offsets sort earlier.
      return offset2.CompareTo(offset1);
    }

    /// <summary>
    /// Works in three passes. A translation on an instance that already has a parallel whole-body
    /// transform is blanked. Translations with the same face path are folded into the first one,
    /// with later ones blanked. Blanked actions, marked by a null path, are removed at the end.
    /// </summary>
    private static void MergeSimilarActions(List<IAction> actions)
    {
      //remove movements that can be summed into a transform
      for (int i = 0; i < actions.Count; i++)
      {
        IAction first_act = actions[i];
        if (first_act.Fsp.IsEmpty())
          continue;
        if (first_act is not TransformAction trans1)
          continue;

        for (int j = 0; j < actions.Count; j++)
        {
          if (i == j)
            continue;
          IAction second_act = actions[j];
          if (second_act.Fsp.IsEmpty())
            continue;
          if (second_act is not TranslateAction trans2)
            continue;
          if (first_act.Fsp.InstancePath.ToString() != second_act.Fsp.InstancePath.ToString())
            continue;

          if (!trans2.FaceTranslation.Translation.IsParallel(trans1.Transform.Translation))
            continue;

          // Blanking instead of removing keeps the indices of both loops valid while they run.
          second_act.Fsp = FullSubentPath.CreateNull();

          actions[j] = second_act;
        }
      }

      //merge bundle of movements into 1
      for (int i = 0; i < actions.Count; i++)
      {
        IAction first_act = actions[i];
        if (first_act is not TranslateAction t1)
          continue;

        for (int j = i + 1; j < actions.Count; j++)
        {
          IAction second_act = actions[j];
          if (second_act is not TranslateAction t2)
            continue;
          if (first_act.Fsp.ToString() != second_act.Fsp.ToString())
            continue;

          // The two translations are combined into `t1`, so one action carries the total movement
          // of the face.
          t1.FaceTranslation = t2.FaceTranslation.ConcatenateAfter(t1.FaceTranslation);
          second_act.Fsp = FullSubentPath.CreateNull();

          actions[j] = second_act;
        }
        actions[i] = first_act;
      }

      //remote empty actions
      actions.RemoveAll(a => a.Fsp.IsEmpty());
    }

    /// <summary>
    /// Overwrites any existing file. Actions of a type not listed below write no line.
    /// </summary>
    private static void WriteActionsToLog(List<IAction> actions, string path)
    {
      using var tw = new StreamWriter(path);
      foreach (var a in actions)
      {
        string additional = "";
        if (!a.AdditionalFaces.IsNullOrEmpty())
          additional = " with " + string.Join(",", a.AdditionalFaces.Select(f => f.ToString()));
        if (a is OffsetAction offsetAction)
          tw.WriteLine($"{offsetAction.Fsp}{additional} -> {offsetAction.Offset} in {offsetAction.OffsetDirection}. Reason: {offsetAction.Description}");
        else if (a is TransformAction transformAction)
          tw.WriteLine($"{transformAction.Fsp.InstancePath} ({transformAction.Fsp}) {additional} -> {transformAction.Transform}. Reason: {transformAction.Description}");
        else if (a is TranslateAction translateAction)
          tw.WriteLine($"{translateAction.Fsp}{additional} -> {translateAction.FaceTranslation}. Reason: {translateAction.Description}");
        else if (a is MoveOpeningAction moveAction)
          tw.WriteLine($"{additional} -> {moveAction.Transform}. Reason: {moveAction.Description}");
      }
    }

    /// <summary>
    /// Walks the connectivity component of the start face and adds every face not yet seen to
    /// `relatedFaces` with its flip flag, companion faces and a reason text. Reaching a profile
    /// side face expands, once per profile, into that profile's faces that are not perpendicular to
    /// `dir`. `processedFaces` is shared across the recursion so no face is recorded twice.
    /// </summary>
    private async Task CollectRelatedFaces(FullSubentPath fsp, IwVector3d dir, HashSet<FullSubentPath> profileSideFaces, Model model,
                                    Dictionary<FullSubentPath, (bool isFlipped, Face? face, List<FullSubentPath>? additionalFaces, string reason)> relatedFaces,
                                    HashSet<InstancePath> processedLinearElements,
                                    bool onlyOtherBrepFaces = false,
                                    HashSet<FullSubentPath>? processedFaces = null)
    {
      // Faces that are not in the relations graph have no related faces and are silently skipped.
      if (!RelationsGraph.PathsToVertex.TryGetValue(fsp, out int vertex))
        return;

      processedFaces ??= new HashSet<FullSubentPath>();
      foreach (var (other, face) in
        RelationsGraph.GetConnectivityComponent(vertex))
      {
        if (!relatedFaces.ContainsKey(other) && !processedFaces.Contains(other))
        {
          string reason = "";
          if (other.ToString() == fsp.ToString())
            reason = $"Start face {fsp}";
          else
            reason = $"Same connectivity component as {fsp}";
          if (Extents.SideFaces.ContainsKey(other))
            reason += " (external face)";
          // In recursive calls, faces of the profile that started the call are not recorded, but
          // they are still checked below for expansion into other profiles.
          if (!onlyOtherBrepFaces || fsp.InstancePath.ToString() != other.InstancePath.ToString())
          {
            // A face counts as flipped when its normal points against `dir` by more than 1e-10.
            // Entries without a face are never flipped.
            bool isFlipped = face.HasValue && DoubleCompare.Negative(TopologyAnalysis.GetFaceNormal(face.Value).Dot(dir), 1e-10);
            List<FullSubentPath>? additionalFaces = FindFacesToMoveTogether(other, face);
            relatedFaces.Add(other, (isFlipped, face, additionalFaces, reason));
            processedFaces.Add(other);
            // Companion faces are marked processed so they are not recorded again as separate
            // entries.
            if (!additionalFaces.IsNullOrEmpty())
              processedFaces.UnionWith(additionalFaces);
          }


          if (profileSideFaces.Contains(other))
          {
            // `HashSet.Add` returns false for a profile already expanded, which keeps the
            // recursion from revisiting it.
            if (processedLinearElements.Add(other.InstancePath))
            {
              var facesSameDirection = await GetFacesWithSameDirection(other.InstancePath, dir);
              foreach (var fs in facesSameDirection)
              {
                await CollectRelatedFaces(fs, dir, profileSideFaces, model, relatedFaces, processedLinearElements, true, processedFaces);
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Despite the name, returns every planar face whose normal is not perpendicular to
    /// `direction`, including opposite-facing faces. With direction +X, faces with normals −X or +X
    /// are kept, and a face with normal +Y is dropped. Face ids follow the enumeration order of the
    /// brep.
    /// </summary>
    async static Task<HashSet<FullSubentPath>> GetFacesWithSameDirection(InstancePath path, IwVector3d direction)
    {
      var paths = new HashSet<FullSubentPath>();
      var brep = await path.GetBrep();
      int faceIndex = -1;
      foreach (var f in brep.Brep.EnumerateFaces())
      {
        faceIndex++;
        if (!f.IsPlanar())
          continue;
        var faceNormal = brep.Transformation.TransformVector(TopologyAnalysis.GetFaceNormal(f));
        if (!faceNormal.Dot(direction).Zero(0.0001))
        {
          var fsp = new FullSubentPath(path, new SubentId(faceIndex, SubentId.EType.Face));
          paths.Add(fsp);
        }
      }
      return paths;
    }
    /// <summary>
    /// Looks two faces away from a planar start face. A middle face is collected when it is a
    /// chamfer or blend between the start face and a planar face perpendicular to it. Collected
    /// paths reuse the start instance path with the middle face's index.
    /// </summary>
    private static HashSet<(FullSubentPath other, Face chamferOrFillet)> CollectChamfersAndFillets(FullSubentPath startPath, Face startFace)
    {
      var offsetedTogether = new HashSet<(FullSubentPath, Face)>();
      if (!startFace.IsPlanar())
        return offsetedTogether;

      var startNormal = TopologyAnalysis.GetFaceNormal(startFace);

      foreach (var f1 in startFace.EnumerateAdjacentFaces(false))
      {
        foreach (var f2 in f1.EnumerateAdjacentFaces(false))
        {
          if (f2.IsPlanar())
          {
            var normal = TopologyAnalysis.GetFaceNormal(f2);
            if (!normal.Dot(startNormal).Zero(0.0001))
              continue;
            if (RecognitionUtilities.IsChamferOrBlendBetween(f1, startFace, f2))
            {
              offsetedTogether.Add((new FullSubentPath(startPath.InstancePath, new SubentId(f1.GetIndex(), SubentId.EType.Face)), f1));
            }
          }
        }
      }
      return offsetedTogether;
    }

    //only applies to faces of the same connectivity component

    private List<FullSubentPath> FindFacesToMoveTogether(FullSubentPath path, Face? face)
    {
      // Returns null for an entry without a face, a miter face, or a face outside the graph.
      // Otherwise it returns chamfer and fillet faces next to the face, plus faces reachable from
      // it through adjacent faces of its thickness component. Miters and chamfers are not counted
      // as reachable faces, and the start face is not included in the result.
      if (!face.HasValue)
        return null;
      if (RelationsGraph.MiterFaces.Contains(path))
        return null;

      if (!RelationsGraph.PathsToVertex.TryGetValue(path, out int center))
        return null;

      var faces = CollectChamfersAndFillets(path, face.Value);

      var facesToPaths = new Dictionary<Face, FullSubentPath>();
      foreach (var (otherFsp, other) in RelationsGraph.GetConnectivityComponent(center, RelationsAnalyser.ERelationType.eThickness))
      {
        if (!other.HasValue || RelationsGraph.MiterFaces.Contains(otherFsp))
          continue;
        // Chamfer faces are left out of the allowed set, so the flood fill cannot cross them and
        // cannot report them a second time.
        if (!faces.Contains((otherFsp, other.Value)))
          facesToPaths[other.Value] = otherFsp;
      }

      var filler = new FloodFill<Face>(new FloodFillRelationsCondition(facesToPaths));
      filler.Fill(face.Value);
      faces.UnionWith(filler.Added.Where(f => !f.Equals(face.Value)).Select(f => (facesToPaths[f], f)));

      return faces.Select(item => item.Item1).ToList();
    }
    /// <summary>
    /// Records `direction` for each object in turn and returns false at the first object that
    /// already holds a biparallel direction. Objects handled before that one keep their new entry.
    /// For example, a face already moved along +X rejects −X but accepts +Y.
    /// </summary>
    private static bool AddToMoved<PathType>(IEnumerable<PathType> objects, IwVector3d direction, Dictionary<PathType, List<IwVector3d>> movedObjects)
    {
      foreach (var obj in objects)
      {
        if (!movedObjects.TryGetValue(obj, out var directions))
          movedObjects[obj] = new List<IwVector3d> { direction };
        else
        {
          if (directions.Any(v => VectorCompare.IsBiparallel(v, direction)))
            return false;
          else
          {
            directions.Add(direction);
            movedObjects[obj] = directions;
          }
        }
      }
      return true;
    }

    /// <summary>
    /// Single-object form of the overload above.
    /// </summary>
    private static bool AddToMoved<PathType>(PathType obj, IwVector3d direction, Dictionary<PathType, List<IwVector3d>> movedObjects)
    {
      return AddToMoved(obj.ToEnumerable(), direction, movedObjects);
    }

    /// <summary>
    /// Looks at offset actions on glass side faces along an axis that actually changes. For the
    /// first such action that produces moves, it shifts the opposite-facing side faces without
    /// actions so the glass reaches its target size. The new moves are added, registered and
    /// expanded, then the method repeats until a pass adds nothing.
    /// </summary>
    private async Task ProcessGlassElements(Model model, List<IAction> actions, Dictionary<InstancePath, RelationsAnalyser.GlassElementInformation> glassElements, double widthChanges, double heightChanges,
                                      HashSet<FullSubentPath> profileSideFaces,
                                      HashSet<InstancePath> processedLinearElements,
                                      Dictionary<InstancePath, List<IwVector3d>> movedProfiles,
                                      Dictionary<FullSubentPath, List<IwVector3d>> movedFaces)
    {
      var actionPaths = actions.Select(a => a.Fsp).ToHashSet();
      List<IAction> newActions = new();
      foreach (var action in actions)
      {
        if (action is not OffsetAction off)
          continue;
        if (!glassElements.TryGetValue(action.Fsp.InstancePath, out var glassInfo))
          continue;

        bool isMoveFaceInWidthDirection = off.OffsetDirection.IsBiparallel(Extents.AxisX);
        bool isMoveFaceInHeightDirection = off.OffsetDirection.IsBiparallel(Extents.AxisY);

        // When the overall size does not change along this axis, no proportional correction is
        // needed.
        if (isMoveFaceInWidthDirection && widthChanges.Zero())
          continue;
        if (isMoveFaceInHeightDirection && heightChanges.Zero())
          continue;

        if (!glassInfo.SideFaces.TryGetValue(action.Fsp, out Face moveFace))
          continue;
        var moveFaceNormal = TopologyAnalysis.GetFaceNormal(moveFace);
        var facesToMove = new HashSet<(FullSubentPath, Face face)>();
        foreach (var (fsp, face) in glassInfo.SideFaces)
        {
          if (!face.IsPlanar())
            continue;
          // Only faces opposite the moved face, with antiparallel normals, are candidates.
          if (!(-moveFaceNormal).IsParallel(TopologyAnalysis.GetFaceNormal(face)))
            continue;
          // Faces that already have an action are left alone so their movement is not changed.
          if (actionPaths.Contains(fsp))
            continue;
          facesToMove.Add((fsp, face));
        }
        if (facesToMove.Count == 0)
          continue;
        // Target size is the current size plus this element's weighted share of the total change,
        // minus what the moved face already travelled. Example: Width 1000, RowWeight 0.5,
        // widthChanges 200 and Offset 50 give 1050.
        var targetSize = isMoveFaceInWidthDirection ? (glassInfo.Width + glassInfo.RowWeight * widthChanges - off.Offset) : (glassInfo.Height + glassInfo.ColWeight * heightChanges - off.Offset);

        foreach (var (fsp, face) in facesToMove)
        {
          // Current size, measured as the distance from the opposite face's surface to a point on
          // the moved face. With a current distance of 1000 and a target of 1050, the face moves
          // 50.
          var distance = face.GetSurface(true).DistanceToPoint(TopologyAnalysis.GetPointInFace(moveFace).GetValueOrDefault(), true, false);
          var movement = targetSize - distance;
          if (movement.Zero())
            continue;

          newActions.Add(new OffsetAction(fsp, face, movement, "Move glass element side to keep proportions."));
        }

        // Only the first glass action that yields moves is handled in each pass. The recursive
        // call below handles the rest against the updated list.
        if (!newActions.IsNullOrEmpty())
          break;
      }
      foreach (var action in newActions)
      {
        actions.Add(action);
        if (action is OffsetAction off)
        {
          AddToMoved(off.Fsp, off.OffsetDirection, movedFaces);

          var dir = off.OffsetDirection;
          await AddRelatedFaces(model, action.Fsp, dir, off.Offset, actions, profileSideFaces, processedLinearElements, movedProfiles, movedFaces);
        }
      }

      // Each pass appends its moves to `actions`, so on the next pass those faces are in
      // `actionPaths` and are not moved again.
      if (newActions.Count > 0)
        await ProcessGlassElements(model, actions, glassElements, widthChanges, heightChanges, profileSideFaces, processedLinearElements, movedProfiles, movedFaces);
    }

    /// <summary>
    /// Replaces each run between invalid file-name characters with a hyphen. For example, "a/b"
    /// becomes "a-b".
    /// </summary>
    private static string RemoveIllegalSymbols(string path)
    {
      return string.Join("-", path.Split(Path.GetInvalidFileNameChars()));
    }
    /// <summary>
    /// Builds a body from the opening faces and unites the input with it. It then moves that body
    /// by `transform` and subtracts it, so the cut lands at the transformed position. Any failed
    /// step returns an empty brep.
    /// </summary>
    private static async Task<Brep> MoveOpening(Brep input, IEnumerable<FullSubentPath> opening, TransformSRT transform)
    {
      Brep? subtractor = await OpeningExtractor.GenerateSubtractorFromOpening(input.GetFaces(opening.Select(fsp => fsp.SubentId.Id).ToList()));
      if (subtractor == null)
        return Brep.Empty();
      Brep? intersection = input.UniteWith(subtractor.Value, IGBooleanMode.Region);
      if (intersection is null || intersection.Value.IsEmpty())
        return Brep.Empty();
      subtractor.Value.Transform(transform);

      Brep? r = intersection.Value.Subtract(subtractor.Value, IGBooleanMode.Region);
      if (r is null || r.Value.IsEmpty())
        return Brep.Empty();
      return r.Value;
    }

    /// <summary>
    /// Maps a face path onto a rebuilt brep. A single mapped id is taken directly, and several ids
    /// are resolved by guessing. An empty mapping or a failed guess gives a null path. A face
    /// missing from the mapping is guessed among `duplicates`.
    /// </summary>
    private static FullSubentPath RemapFsp(FullSubentPath originalFsp, Brep originalBrep, Brep newBrep, Dictionary<int, HashSet<int>> mapping, HashSet<int> duplicates)
    {
      var remapped = originalFsp;
      if (mapping.TryGetValue(originalFsp.SubentId.Id, out var newIds))
      {
        if (newIds.Count == 1)
        {
          remapped = new FullSubentPath(originalFsp.InstancePath, new SubentId(newIds.First(), SubentId.EType.Face));
        }
        else if (newIds.Count > 1)
        {
          var guessed = GuessCorrectIndex(newBrep, newIds, originalBrep, originalFsp, mapping);
          if (guessed.HasValue)
            remapped = new FullSubentPath(originalFsp.InstancePath, new SubentId(guessed.Value, SubentId.EType.Face));
          else
            remapped = FullSubentPath.CreateNull();
        }
        else
        {
          remapped = FullSubentPath.CreateNull();
        }
      }
      else
      {
        var guessed = GuessCorrectIndex(newBrep, duplicates, originalBrep, originalFsp, mapping);
        if (guessed.HasValue)
          remapped = new FullSubentPath(originalFsp.InstancePath, new SubentId(guessed.Value, SubentId.EType.Face));
        else
          remapped = FullSubentPath.CreateNull();
      }
      return remapped;
    }

    /// <summary>
    /// Scores candidate faces by two tests: a normal parallel to the original normal, and
    /// neighbours that match the uniquely mapped neighbours of the original face, ignoring ids that
    /// map ambiguously. A unique parallel match wins, otherwise a unique neighbour match, otherwise
    /// null. For example, if only candidate 9 of candidates 7 and 9 is parallel, 9 is returned.
    /// </summary>
    private static int? GuessCorrectIndex(Brep brep, IEnumerable<int> indices, Brep originalBrep, FullSubentPath originalPath, Dictionary<int, HashSet<int>> mapping)
    {
      var originalFace = originalBrep.GetFace(originalPath.SubentId.Id);
      var mappedNeighbors = originalFace.EnumerateAdjacentFaces(false)
                                        .Select(f => f.GetIndex())
                                        .ToHashSet()
                                        .Where(f => mapping.ContainsKey(f) && mapping[f].Count == 1)
                                        .Select(f => mapping[f].First())
                                        .ToHashSet();
      var ambiguousIds = mapping.Where(kv => kv.Value.Count != 1).SelectMany(kv => kv.Value).ToHashSet();
      var candidates = indices.ToList();
      var candidateFaces = brep.GetFaces(candidates);
      var originalNormal = TopologyAnalysis.GetFaceNormal(originalFace);
      var parallelMatches = new HashSet<int>();
      var neighborMatches = new HashSet<int>();
      int idx = -1;
      foreach (var candidate in candidateFaces)
      {
        idx++;
        if (TopologyAnalysis.GetFaceNormal(candidate).IsParallel(originalNormal))
          parallelMatches.Add(candidates[idx]);
        if (candidate.EnumerateAdjacentFaces(false).Select(f => f.GetIndex()).Except(ambiguousIds).ToHashSet().SetEquals(mappedNeighbors))
          neighborMatches.Add(candidates[idx]);
      }
      if (parallelMatches.Count == 1)
        return parallelMatches.First();
      if (neighborMatches.Count == 1)
        return neighborMatches.First();
      return null;
    }

    /// <summary>
    /// The offset direction is taken from the face normal when the action is built, so a positive
    /// offset moves the face along its own normal.
    /// </summary>
    class OffsetAction : IAction
    {
      public OffsetAction(FullSubentPath fsp, Face face, double offset, string description, List<FullSubentPath>? additionalFaces = null)
      {
        Fsp = CorrectFSP(fsp);
        Face = face;
        Offset = offset;
        OffsetDirection = TopologyAnalysis.GetFaceNormal(face);
        AdditionalFaces = additionalFaces;
        Description = description;
        Type = IAction.EFaceType.eRegular;
      }
      public double Offset { get; set; }
      public IwVector3d OffsetDirection { get; set; }

      public FullSubentPath Fsp { get; set; }
      public Face? Face { get; set; }

      public IAction.EFaceType Type { get; set; }
      public List<FullSubentPath>? AdditionalFaces { get; set; }
      public string Description { get; set; }
    }
    /// <summary>
    /// The translation is stored as a transform so `MergeSimilarActions` can combine several
    /// translations of one face.
    /// </summary>
    class TranslateAction : IAction
    {
      public TranslateAction(FullSubentPath fsp, Face face, IwVector3d faceTranslation, string description, IAction.EFaceType type, List<FullSubentPath>? additionalFaces = null)
      {
        Fsp = CorrectFSP(fsp);
        Face = face;
        FaceTranslation = TransformCreator.Translation(faceTranslation);
        AdditionalFaces = additionalFaces;
        Description = description;
        Type = type;
      }
      public FullSubentPath Fsp { get; set; }
      public Face? Face { get; set; }
      public TransformSRT FaceTranslation { get; set; }

      public List<FullSubentPath>? AdditionalFaces { get; set; }
      public string Description { get; set; }
      public IAction.EFaceType Type { get; set; }
    }
    /// <summary>
    /// Applies to a whole instance and has no face. Its `eNone` type makes it sort before face
    /// actions of the same instance.
    /// </summary>
    class TransformAction : IAction
    {
      public TransformAction(FullSubentPath fsp, TransformSRT transform, string description)
      {
        Fsp = CorrectFSP(fsp);
        Face = default;
        Transform = transform;
        AdditionalFaces = null;
        Description = description;
        Type = IAction.EFaceType.eNone;
      }

      public FullSubentPath Fsp { get; set; }
      public Face? Face { get; set; }
      public TransformSRT Transform { get; set; }

      public List<FullSubentPath>? AdditionalFaces { get; set; }
      public string Description { get; set; }

      public IAction.EFaceType Type { get; set; }
    }
    /// <summary>
    /// Uses the first opening face, or the default path for an empty list, as `Fsp` and keeps all
    /// opening faces in `AdditionalFaces`.
    /// </summary>
    class MoveOpeningAction : IAction
    {
      public MoveOpeningAction(List<FullSubentPath> openingFaces, Face referenceFace, IwVector3d translation, string description)
      {
        Fsp = CorrectFSP(openingFaces.FirstOrDefault());
        Face = referenceFace;
        Transform = TransformCreator.Translation(translation);
        AdditionalFaces = openingFaces;
        Description = description;
        Type = IAction.EFaceType.eRegular;
      }
      public FullSubentPath Fsp { get; set; }
      public Face? Face { get; set; }
      public TransformSRT Transform { get; set; }

      public List<FullSubentPath>? AdditionalFaces { get; set; }
      public string Description { get; set; }
      public IAction.EFaceType Type { get; set; }
    }
    /// <summary>
    /// `Fsp` is settable because merging blanks actions in place by assigning a null path.
    /// </summary>
    public interface IAction
    {
      /// <summary>
      /// The declared order matters, because sorting compares these values directly.
      /// </summary>
      public enum EFaceType { eNone, eRegular, eMiter };
      FullSubentPath Fsp { get; set; }
      Face? Face { get; set; }
      EFaceType Type { get; set; }
      List<FullSubentPath>? AdditionalFaces { get; set; }
      string Description { get; set; }
    }

    /// <summary>
    /// Limits a flood fill to the keys of the given dictionary, both when accepting a face and when
    /// listing its neighbours.
    /// </summary>
    private class FloodFillRelationsCondition : FloodFillConditions<Face>
    {
      private readonly Dictionary<Face, FullSubentPath> _allowedFaces;

      public FloodFillRelationsCondition(Dictionary<Face, FullSubentPath> allowedFaces)
      {
        _allowedFaces = allowedFaces;
      }
      public override bool Acceptable(Face face)
      {
        return _allowedFaces.ContainsKey(face);
      }

      public override IEnumerable<Face> EnumerateAdjacent(Face face)
      {
        return face.EnumerateAdjacentFaces(false).Where(f => _allowedFaces.ContainsKey(f));
      }
    }
  }
}
