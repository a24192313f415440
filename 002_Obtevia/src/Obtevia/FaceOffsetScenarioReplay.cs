/*
 * Offsets chosen faces of the input brep and adds the non-empty result as a body. When every
 * distance is the same, one offset is applied to all faces; when there is one distance per face, a
 * map from face index to distance is used. Any other count gives an empty result and the replay
 * fails.
 */
namespace Obtevia
{
  using System.Collections.Generic;
  using System.Linq;
  using System.Threading.Tasks;
  using OblaVio.LocalOperations;
  using BrepVariants = OblaVio.BrepVariants;

  public class FaceOffsetScenarioReplay : LocalOperationReplayPlayer
  {
    public List<double> Distances;
    public bool AllowOpenEdges;
    public bool LocalOpAttrsWereExternallyAttached;

    public FaceOffsetScenarioReplay(ReplayReader reader) : base(reader) { }

    public override async Task<bool> RunReplay()
    {
      var inputBrep = InputBrep;
      if (inputBrep.IsEmpty() || OperatedFacesIndices == null || OperatedFacesIndices.Count == 0) return false;

      var opt = new FaceOffsetOptions() 
      { 
        AllowOpenEdges = AllowOpenEdges,
        LocalOpAttrsWereExternallyAttached = LocalOpAttrsWereExternallyAttached
      };
      BrepVariants.Brep result;
      // Example: distances [2, 2, 2] have one distinct value, so 2 is applied to every face; an
      // empty list matches neither branch.
      if (Distances.Distinct().Count() == 1)
      {
        result = await FaceOffset.OffsetFaces(InputBrep, OperatedFacesIndices, Distances.First(), () => Task.FromResult(false), opt);
      }
      else if (OperatedFacesIndices.Count == Distances.Count)
      {
        // Pairs by position: faces [3, 7] with distances [1.0, 2.5] give {3: 1.0, 7: 2.5};
        // Dictionary.Add throws on a repeated face index.
        var distances = new Dictionary<int, double>();
        for (var k = 0; k < OperatedFacesIndices.Count; k++)
          distances.Add(OperatedFacesIndices[k], Distances[k]);
        result = await FaceOffset.OffsetFaces(InputBrep, distances, () => Task.FromResult(false), opt);
      }
      else
      {
        result = BrepVariants.Brep.Empty();
      }
      if (result.IsEmpty()) return false;

      AddResultBody(result);
      return true;
    }
  }
} // namespace Obtevia
