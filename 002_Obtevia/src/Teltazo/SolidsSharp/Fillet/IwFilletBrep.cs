/*
 * Gives fillet code a boundary representation that it can edit directly: editing is enabled at
 * construction, edges and vertices go onto the head of the inherited lists, and edges can be
 * removed again.
 */
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Fillet
{
    public class IwFilletBrep : IwBrep
    {
        public IwFilletBrep()
        {
            EditingEnabled = true;
        }

        public void AddEdge(IwFilletEdge pFilletEdge)
        {
            AddToEdgeListHead(pFilletEdge);
        }
        
        public void RemoveEdge(IwFilletEdge pFilletEdge)
        {
            RemoveFromEdgeListHead(pFilletEdge);
        }
        
        public void AddVertex(IwFilletVertex pFilletVertex)
        {
            AddToVertexListHead(pFilletVertex);
        }
    }
}
