using System.Collections.Generic;
using Teltazo.SolidsSharp.Brep;

namespace OblaVio.Creation
{
	using BREP = IwBrep;

	/// <summary>
	/// For completely regenerating a brep, so that the order
	/// of the topology is the same:
	/// We iterate the edges of the edge(use)s in the old order.
	///
	/// This is a good idea for breps originating from geometry
	/// conversion. They then have the same topological relationship.
	/// </summary>
	public class EdgeUseOrderCopier : IEdgeUseInserter
	{
		private Dictionary<IwEdge, IwEdge> _edgesMap;
		private Dictionary<IwEdgeuse, IwEdgeuse> _edgeUsesMap;

		public EdgeUseOrderCopier(
			Dictionary<IwEdge, IwEdge> edgesMap,
			Dictionary<IwEdgeuse, IwEdgeuse> edgeUsesMap)
		{
			this._edgesMap = edgesMap;
			this._edgeUsesMap = edgeUsesMap;
		}

		/// <summary>
		/// Inverts the edge-use map for the given uses, so new uses can be found from the original
		/// ones. It then walks the original edge's uses and appends the matching new uses in that
		/// order, which keeps the original topology order. Uses missing from _edgeUsesMap, or edges
		/// missing from _edgesMap, throw KeyNotFoundException.
		/// </summary>
		public void InsertEdgeUses(IwEdge edge, List<IwEdgeuse> edgeUses)
		{
			var dict = new Dictionary<IwEdgeuse, IwEdgeuse>();
			for (var i = 0; i < edgeUses.Count; i++)
				dict[_edgeUsesMap[edgeUses[i]]] = edgeUses[i]; // exactly reverse mapping!

			foreach (var orgEu in _edgesMap[edge].EnumerateEdgeuses())
			{
				if (dict.TryGetValue(orgEu, out var newEu))
				{
					edge.EdgeuseList.PostInsert(newEu);
					if (orgEu.UVTrimCurvePointer != null)
					{
						// The UV trim curve is copied, not shared, before it is attached to the
						// new edge use.
						orgEu.UVTrimCurvePointer.Copy(out var curve);
						newEu.SetUVTrimCurvePointer(curve);
					}
				}
			}
		}
	}

	/// <summary>
	/// for creating unordered edge brep
	/// </summary>
	public class EdgeUseUnorderedInserter : IEdgeUseInserter
	{
		/// <summary>
		/// Appends the uses in list order, without any reference ordering.
		/// </summary>
		public void InsertEdgeUses(IwEdge edge, List<IwEdgeuse> edgeuses)
		{
			for (int i = 0; i < edgeuses.Count; i++)
			{
				edge.EdgeuseList.PostInsert(edgeuses[i]);
			}
		}
	}

	/// <summary>
	/// just for seeing results of map testing
	/// </summary>
	public class DummyEdgeUseInserter : IEdgeUseInserter
	{
		/// <summary>
		/// Leaves edges without any edge uses, so only the mapping results can be inspected.
		/// </summary>
		public void InsertEdgeUses(IwEdge edge, List<IwEdgeuse> edgeuses)
		{
		}
	}
}
