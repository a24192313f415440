/*
 * Removes the indexed faces from the input brep using the parsed removal type and adds the result
 * as a body; it fails on empty input, no faces or an empty result.
 */
namespace Obtevia
{
  using System.Threading.Tasks;
  using OblaVio.LocalOperations;

  public class RemoveFacesScenarioReplay : LocalOperationReplayPlayer
  {
    /// <summary>
    /// Set by RemoveFacesReplayReader.ParseImpl from the operation type attribute.
    /// </summary>
    public FaceRemovalType Type;
    public RemoveFacesScenarioReplay(ReplayReader reader) : base(reader) { }

    public override async Task<bool> RunReplay()
    {
      if (InputBrep.IsEmpty() || OperatedFacesIndices == null || OperatedFacesIndices.Count == 0) return false;
      var res = FaceRemoval.RemoveFaces(InputBrep, OperatedFacesIndices, Type);

      if (res.IsEmpty()) return false;

      AddResultBody(res);
      return true;
    }
  }
} // namespace Obtevia
