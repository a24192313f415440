/*
 * Reports pairs of degenerate vertices whose bounding boxes overlap in the body's cached vertex
 * tree, each as a DuplicateVertices defect. Each degenerate vertex queries the tree with its own
 * box, and every other degenerate vertex found there is paired with it. Defects are produced
 * lazily as the caller enumerates.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Performance;
using Obtevia;

namespace OblaVio.BrepValidation.Body
{
    internal class DuplicateVerticesValidator : ValidatorBase<IwBrep>
    {
        #region Constructor

        public DuplicateVerticesValidator(ValidatorOptions options) :
            base(options, DefectSeverity.Information)
        {
        }

        #endregion

        #region Methods

        protected override IEnumerable<Defect> ProcessValidation(IwBrep brep)
        {
            IwBrepCache cache = brep.GetCache(true);
            HashSet<IwVertex> checkedVertices = new HashSet<IwVertex>();
            foreach (IwVertex vertex in brep.EnumerateVertices())
            {
                if (!vertex.CheckAllFlags(BrepObject.BrepObjectFlags.Degenerate))
                    continue;
                
                IwExtent3d? boundingBox = vertex.CalculateBoundingBox(true);
                Debug.Assert(boundingBox != null);
                // The pooled list is returned when this iteration's scope ends, so it is reused on
                // each pass rather than kept across vertices.
                using var sameVerticesCheckout = ObjectPool.CheckoutList<IwVertex>(4, out var sameVertices);
                sameVertices.AddRange(cache.VertexTree.EnumerateObjectsInBox(boundingBox.Value).OfType<IwVertex>());
                foreach (IwVertex foundedVertex in sameVertices)
                {
                    // the vertex itself is also in the result, so ignore it
                    if (foundedVertex == vertex)
                        continue;
                    // ignore vertices that have already been checked
                    if (checkedVertices.Contains(foundedVertex))
                        continue;
                    // ignore vertices that are not degenerate
                    if (!foundedVertex.CheckAllFlags(BrepObject.BrepObjectFlags.Degenerate))
                        continue;
                    
                    yield return new Defect(DefectType.DuplicateVertices, vertex, foundedVertex);
                }
                // The vertex is marked only after its own search, so a later vertex that finds it
                // skips it. With degenerate A and B overlapping, A reports (A, B) and B then skips
                // A, giving one defect per pair.
                checkedVertices.Add(vertex);
            }
        }

        #endregion
    }
}
