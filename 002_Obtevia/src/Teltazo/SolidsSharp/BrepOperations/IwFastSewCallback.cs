/*
 * Overrides the sew choice so that every close pair is settled at once: element 1 is always kept
 * and the fallback distance is zero, whatever the inputs or measured gap.
 */
namespace Teltazo.SolidsSharp.BrepOperations
{
  public class IwFastSewCallback : IwSewCallBack
  {
    public IwFastSewCallback()
    {
    }

    public override void SelectTopologyToKeep(Core.IwTopology cpTopologyElement1,
                                              Core.IwTopology cpTopologyElement2,
                                              double dDistBetween,
                                              out double rdMaxDistance,
                                              out bool rbKeepElement1)
    {
      rdMaxDistance = 0.0;
      rbKeepElement1 = true;
    }
  }
}
