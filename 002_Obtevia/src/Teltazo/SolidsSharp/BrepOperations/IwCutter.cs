/*
 * Abstract base for cutters, which merge an intersection into a B-rep within a tolerance and fill
 * lists of faces, edges and vertices to remove.
 */
using System.Collections.Generic;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.BrepOperations
{
    public abstract class IwCutter
    {
        public abstract void MergeIntersection(IwBrep pBrep, double d3DTolerance);
        public abstract void Classification(IwBrep pBrepToCut, double d3DTolerance, List<IwFace> rFacesToRemove, List<IwEdge> rEdgesToRemove, List<IwVertex> rVerticesToRemove);

        public IwCutter()
        {
        }
    }
}
