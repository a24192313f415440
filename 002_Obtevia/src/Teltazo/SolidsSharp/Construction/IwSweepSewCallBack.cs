using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.BrepOperations;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Construction
{
      /// <summary>
      /// The Sweep operation defines a Sew callback in which the 'Same' object on the 
      /// base topology at the beginning of a Sweep should be kept.
      /// </summary>
      public class IwSweepSewCallBack : IwSewCallBack
      {
            #region Member Fields

            private IwTopologySweep m_pTopologySweep;

            #endregion

            #region Constructors

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="pTopologySweep">A pointer to the IwTopologySweep object that created this object.</param>
            public IwSweepSewCallBack(IwTopologySweep pTopologySweep)
            {
                  m_pTopologySweep = pTopologySweep;
            }

            #endregion

            #region Methods

            #region Sew callback methods

            /// <summary>
            /// This method chooses which topology to keep when one end has a "To
            /// same" object and the other end doesn't.
            /// </summary>
            public override void SelectTopologyToKeep(IwTopology pTopologyElement1, IwTopology pTopologyElement2,
                  double dDistBetween, out double rdMaxDistance, out bool rbKeepElement1)
            {
                  rdMaxDistance = dDistBetween;
                  rbKeepElement1 = true;
                  IwTopology pOriginalTopElem = pTopologyElement1;
                  IwTopology pSweepTopElem = pTopologyElement2;
                  // Element 1 is treated as the original and element 2 as the swept copy, so
                  // argument order matters for every lookup below.
                  IwTopology pTopoSameTo = m_pTopologySweep.GetToSamePriv(pSweepTopElem);
                  IwTopology pOriginalTopoSameTo = m_pTopologySweep.GetToSamePriv(pOriginalTopElem);
                  IwTopology pTopoSameFrom = m_pTopologySweep.GetFromSamePriv(pSweepTopElem);
                  IwTopology pOriginalTopoSameFrom = m_pTopologySweep.GetFromSamePriv(pOriginalTopElem);

                  // assert that both element can't have a keep element condition
                  if (pOriginalTopoSameTo != null && pTopoSameTo != null)
                        IwAssert.Fails();
                  // if original element has a keep element condition and other doesn't,
                  // we set the keep condition on swept element. This will cause 
                  // appropriate stitching of new wire edges to work
                  if (pTopoSameTo != null && pOriginalTopoSameTo == null)
                  {
                        // if they are same, then a pair of same faces was sweeped
                        // into a wire edge. At this point, we remove the from nad to 
                        // same from both of these faces. We do not need to do
                        // anything but remove that, beucase the same information has
                        // already been updated in the m_pTopologySweep geometry.
                        if (pTopoSameTo == pOriginalTopElem)
                        {
                              // A pair of "same" faces swept into a wire edge must be linked both
                              // ways: swept points to original, and original back to swept.
                              IwAssert.IsTrue(pOriginalTopoSameFrom == pSweepTopElem);

                              // Both directions of the link are removed together, so no one-sided
                              // "same" entry is left behind.
                              m_pTopologySweep.RemoveFromToSamePriv(pSweepTopElem);
                              m_pTopologySweep.RemoveFromFromSamePriv(pOriginalTopElem);

                              // also set some from same back pointer to its self so some associations
                              // like new vertex to original edge on vertex and so on can still remain.
                              m_pTopologySweep.SetSame(pTopologyElement2, pTopologyElement2);
                        }

                        // This runs whether or not the pair was linked to each other, because the
                        // swept element carries the only "to same" condition.
                        rbKeepElement1 = false;
                  }
                  // This mirrors the block above with the roles reversed. The first assertion
                  // keeps both blocks from running together.
                  if (pOriginalTopoSameTo != null && pTopoSameTo == null)
                  {
                        if (pOriginalTopoSameTo == pSweepTopElem)
                        {
                              // The link must be symmetric here as well: original points to swept,
                              // and swept back to original.
                              IwAssert.IsTrue(pTopoSameFrom == pOriginalTopElem);

                              m_pTopologySweep.RemoveFromToSamePriv(pOriginalTopElem);
                              m_pTopologySweep.RemoveFromFromSamePriv(pSweepTopElem);

                              // A self-link on the original keeps associations, such as a new
                              // vertex to the original edge, available after the pair link is
                              // removed.
                              m_pTopologySweep.SetSame(pTopologyElement1, pTopologyElement1);

                        }

                        rbKeepElement1 = true;
                  }

                  // return if we have already found a solution at this point. No need to look roll next two blocks of code.
                  if (pTopoSameTo != null || pOriginalTopoSameTo != null)
                        return;

                  // assert that both element can't have "keep me" condition
                  if (pOriginalTopoSameFrom != null && pTopoSameFrom != null)
                        IwAssert.Fails();

                  // if either one of the element has must keep condition, then consider keep that element
                  if (pOriginalTopoSameFrom == null && pTopoSameFrom != null)
                        rbKeepElement1 = false;

                  // If neither element, or both, has a "from same" condition, the default chosen
                  // at the start of the method stands.
                  if (pOriginalTopoSameFrom != null && pTopoSameFrom == null)
                        rbKeepElement1 = true;
            }
            #endregion

            #endregion
      }
}
