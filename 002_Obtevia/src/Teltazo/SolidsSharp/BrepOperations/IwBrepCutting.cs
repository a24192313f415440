using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using System.Collections.Generic;

namespace Teltazo.SolidsSharp.BrepOperations
{
    public class IwBrepCutting
    {
        private IwBrep m_pBrepToCut;

        private IwCutter m_pCutter;
        /// <summary>
        /// Private, so instances are created only inside this class; a null brep fails the
        /// assertion.
        /// </summary>
        private IwBrepCutting(IwBrep pBrepToCut)
        {
        m_pBrepToCut = pBrepToCut;
        IwAssert.IsTrue(pBrepToCut != null);
        }

        /// <summary>
        /// Cuts a Brep using a IwCutter. 
        /// </summary>
        /// <param name="pCutter">IwCutter that defines the cut</param>
        /// <param name="d3DTolerance">3d Model Space Tolerance</param>
        /// <param name="bRemoveCutPortions">Removes any Portions that lie inside/outside the passed IwCutter</param>

        public void DoCut(IwCutter pCutter, double d3DTolerance, bool bRemoveCutPortions)
        {
            IwAssert.IsTrue(pCutter != null);
            // The caller's editing state is captured so the finally block can restore it even when
            // the cut throws or returns early.
            var bEditingWasEnabled = m_pBrepToCut.EditingEnabled;

            // Turn on Editing
            m_pBrepToCut.EditingEnabled = true;

            try
            {
                m_pCutter = pCutter;
                // Intersection geometry must be merged into the brep before classification, since
                // classification works on the split topology.
                m_pCutter.MergeIntersection(m_pBrepToCut, d3DTolerance);

                var paFacesToDelete = new List<IwFace>();
                var paEdgesToDelete = new List<IwEdge>();
                var paVertsToDelete = new List<IwVertex>();
                // Now do Classification of Brep
                m_pCutter.Classification(m_pBrepToCut, d3DTolerance, paFacesToDelete,
                    paEdgesToDelete, paVertsToDelete);

                // Without removal the brep keeps the merged intersection and classification, and
                // the collected lists are simply dropped.
                if (!bRemoveCutPortions) return;
                // Delete Faces
                for (var i = 0; i < paFacesToDelete.Count; i++)
                {
                    var pFace = paFacesToDelete[i];
                    m_pBrepToCut.DeleteFace(pFace);
                }

                // Delete Edges
                for (var i = 0; i < paEdgesToDelete.Count; i++)
                {
                    var pEdge = paEdgesToDelete[i];
                    // The false flag is passed the same way for every edge; the cutter's lists
                    // decide what goes.
                    m_pBrepToCut.DeleteEdge(pEdge, false);
                }

                // Will delete an dangling vertexs
                for (var i = 0; i < paVertsToDelete.Count; i++)
                {
                    var pVert = paVertsToDelete[i];
                    m_pBrepToCut.DeleteVertex(pVert, false);
                }
            }
            finally
            {
                // Restore editing to previous state
                m_pBrepToCut.EditingEnabled = bEditingWasEnabled;
            }
        }
    }
}
