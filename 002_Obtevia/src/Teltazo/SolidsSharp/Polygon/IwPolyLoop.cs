/*
 * IwPolyLoop models one loop of poly edges inside a poly face, keeping the edges in an intrusive
 * linked list that the loop owns. The constructor appends the loop to its face's loop list. The
 * coordinate AddEdge overload is called once per edge and threads the previous end point and end
 * vertex through its ref and out parameters, so each new edge starts where the last one ended.
 * FinishEdgeLoop then either marks the loop closed or disposes it if it is empty;
 * MakeFromLineSegments runs this sequence over point pairs. Serialization writes the base fields,
 * the owned edges and the closed flag, and ReadFields reads them back in the same order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using Teltazo.SolidsSharp.Core;
using static Teltazo.SolidsSharp.Core.SerializationType;
using static Teltazo.SolidsSharp.Core.ERefType;

///<summary>
/// This module contains IwPolyLoop methods.
///</summary>
//
//==========================================================

namespace Teltazo.SolidsSharp.Polygon
{
	//
	//***********************************************************************

	public partial class IwPolyLoop : IwTopology, IIntrusiveListNode<IwPolyLoop, IwPolyFace>
	{
		/// <summary>
		/// Holds the enum default until the constructor or SetOrientation changes it;
		/// ComputeLoopOrientation returns its result through out parameters and never writes this
		/// field.
		/// </summary>
		internal IwOrientationType m_eOrientation;
		/// <summary>
		/// Set to true only by the FinishEdgeLoop overloads, and serialized right after the edge
		/// list.
		/// </summary>
		public bool m_bClosed;

		/// <summary>
		/// List property.
		/// </summary>
		public IntrusiveList<IwPolyLoop, IwPolyFace> List {
			get;
			set;
		}

		/// <summary>
		/// NextListNode property.
		/// </summary>
		public IwPolyLoop NextListNode {
			get;
			set;
		}

		/// <summary>
		/// PreviousListNode property.
		/// </summary>
		public IwPolyLoop PreviousListNode {
			get;
			set;
		}

		/// <summary>
		/// EdgeList property.
		/// </summary>
		public IntrusiveList<IwPolyEdge, IwAObject> EdgeList {
			get;
			private set;
		}

		//======================================================================
		public IwPolyLoop(IwPolyFace pPolyFace)
		{
			// The list is created with this loop as its owner before any edge can be inserted.
			EdgeList = new IntrusiveList<IwPolyEdge, IwAObject>(this);
			if (null != pPolyFace) {
				pPolyFace.LoopList.PostInsert(this);

				// The count already includes this loop, so only the second and later loops of a
				// face get OppositeOrientation; the first keeps the default.
				if (1 < pPolyFace.LoopList.Count) {
					m_eOrientation = IwOrientationType.OppositeOrientation;
				}
			}
		}

		/// <summary>
		/// Compute the loop's orientation.
		/// </summary>
		/// <remarks>
		/// This function compares the reference that's provided to determine
		/// the orientation.  It's up to the application to determine the
		/// appropriate input to this function.
		/// The rdLoopArea output param gives the magnitude of the dot
		/// product between crReferenceUpVector and the
		/// cross product of the segments in the loop.  If this is
		/// zero you either have a bad loop or the reference vector
		/// is span of the loop.
		/// </remarks>
		//
		//==========================================================
		public void ComputeLoopOrientation (
			IwVector3d crReferenceUpVector,
			out IwOrientationType reLoopOrient,
			out double rdLoopArea)
		{
			// The pooled list is sized to the edge count and is returned to the pool when the
			// using scope ends; the orientation is computed from this snapshot of the edges.
			using var _ = ObjectPool.CheckoutList<IwPolyEdge>(EdgeList.Count, out var polyEdges);
			{
				GetPolyEdges(polyEdges);
				ComputeLoopEdgesOrientation(polyEdges, crReferenceUpVector, out reLoopOrient, out rdLoopArea);
			}
		}

		/// <summary>
		/// Get the head polyedge.
		/// </summary>
		public IwPolyEdge FirstPolyEdge => EdgeList.ListHead;

		//
		//==========================================================
		public IwPolyVertex GetSingleLoopVertex ()
		{
			return null;
		}

		/// <summary>
		/// Get the loop orientation.
		/// Note: you have to run the ComputeLoopOrientation
		/// function to get a useful value from this method.
		/// </summary>
		public IwOrientationType Orientation => m_eOrientation;

		/// <summary>
		/// Set the loop orientation.
		/// </summary>
		//
		//==========================================================
		public void SetOrientation	// don't use this for sheetbody subset
			(IwOrientationType eLoopOrient)
		{
			m_eOrientation = eLoopOrient;
		}

		//
		//==========================================================
		public void GetPolyEdges(List<IwPolyEdge> rPolyEdges)
		{
			EdgeList.GetListObjects(rPolyEdges);
		}

		/// <summary>
		/// Enumerate <see cref="IwPolyEdge"/> in the polyloop
		/// </summary>
		public IntrusiveListEnumerable<IwPolyEdge, IwAObject> EnumerateEdges() => EdgeList.CreateEnumerable();

		/// <summary>
		/// Enumerate <see cref="IwPolyVertex"/> in the polyloop
		/// </summary>
		public VerticesEnumerable EnumerateVertices() => new VerticesEnumerable(this);

		/// <summary>
		/// Enumerate <see cref="IwPolyVertex"/> in the polyloop
		/// </summary>
		public struct VerticesEnumerator : IEnumerator<IwPolyVertex>
		{
			IntrusiveLinkedListEnumerator<IwPolyEdge, IwAObject> _enumerator;

			/// <summary>
			/// Creates VerticesEnumerator
			/// </summary>
			public VerticesEnumerator(IwPolyLoop loop)
			{
				// Wraps the edge enumerator, so each step yields the StartVertex of the current
				// edge, one vertex per edge in list order.
				_enumerator = loop.EnumerateEdges().GetEnumerator();
			}

			/// <summary>
			/// Gets current vertex
			/// </summary>
			public IwPolyVertex Current => _enumerator.Current.StartVertex;
			object IEnumerator.Current => Current;

			/// <inheritdoc/>
			public void Dispose()
			{
				_enumerator.Dispose();
			}

			/// <inheritdoc/>
			public bool MoveNext()
			{
				return _enumerator.MoveNext();
			}

			/// <inheritdoc/>
			public void Reset()
			{
				_enumerator.Reset();
			}
		}

		/// <summary>
		/// Enumerate <see cref="IwPolyVertex"/> in the polyloop
		/// </summary>
		public struct VerticesEnumerable : IEnumerable<IwPolyVertex>
		{
			IwPolyLoop _loop;

			/// <summary>
			/// Creates <see cref="VerticesEnumerable"/>.
			/// </summary>
			public VerticesEnumerable(IwPolyLoop loop)
			{
				_loop = loop;
			}

			/// <inheritdoc/>
			public VerticesEnumerator GetEnumerator() => new VerticesEnumerator(_loop);
			/// <summary>
			/// These explicit implementations box the struct enumerator; a foreach over
			/// VerticesEnumerable binds to the public GetEnumerator and avoids that allocation.
			/// </summary>
			IEnumerator<IwPolyVertex> IEnumerable<IwPolyVertex>.GetEnumerator() => GetEnumerator();
			IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
		}

		//
		//==========================================================
		public int NumberOfVertices => this.EdgeList.Count;

		/// <summary>
		/// Get the containing Face.
		/// </summary>
		public IwPolyFace PolyFace => this.List?.Owner;

		//
		//==========================================================
		public IwPolyBrep PolyBrep => this.PolyFace?.PolyBrep;

		//
		//==========================================================
		public bool IsVertexLoop()
		{
			// An empty loop counts as a vertex loop; otherwise only the head edge is tested, and
			// it must start and end on the same vertex object.
			IwPolyEdge pPolyEdge = this.FirstPolyEdge;
			if (null == pPolyEdge)
				return true;

			bool bReturn = false;
			IwPolyVertex pPolyVertex = pPolyEdge.StartVertex;

			if (pPolyVertex == pPolyEdge.EndVertex) {
				bReturn = true;
			}
			return bReturn;
		}

		//
		//==========================================================
		public void FinishEdgeLoop(IwPolyBrep pPolyBrep, IwVector3d rLastEndPoint)
		{
			IwPolyEdge pHeadPolyEdge = this.EdgeList.ListHead;
			// An empty loop disposes itself and leaves the face list, so the caller's reference
			// now points to a disposed loop.
			if (null==pHeadPolyEdge) {
				// empty loop...
				Dispose();
				return;
			}

			IwPolyEdge pPrevPolyEdge = pHeadPolyEdge.PreviousListNode;
			{
				IwVector3d StartPoint = pHeadPolyEdge.StartPoint;
				// Gaps within the head vertex tolerance pass silently; larger ones are tested
				// against a coarser bound, and even then the loop is only reported, never
				// rejected.
				if (StartPoint.DistanceBetween(rLastEndPoint)
					> pHeadPolyEdge.StartVertex.Tolerance) {
					// Scales with the point size; for example, a MaxDimension of 99 gives (99 + 1)
					// / 100 = 1.0.
					double dTol = (rLastEndPoint.MaxDimension + 1.0) / 100.0;
					if (StartPoint.DistanceBetween(rLastEndPoint) > dTol) {
						IwAssert.Message("FinishEdgeLoop - big gap found");
					}
				}
			}

			// Closed is set whether or not a gap was reported.
			m_bClosed = true;
		}

		//
		//==========================================================
		public void FinishEdgeLoop()
		{
			// Same as the overload above without the gap check.
			if (EdgeList.ListHead == null) {
				Dispose();
				return;
			}

			m_bClosed = true;
		}

		//
		//==========================================================
		public static List<IwPolyLoop> CreateArray () {
			List<IwPolyLoop> rPolyLoops = new List<IwPolyLoop>();
			return rPolyLoops;
		}

		//
		//==========================================================
		public void AddEdge(
			double dTolerance,
			IwVector3d crStartPoint,
			IwVector3d crEndPoint,
			IwPolyVertex pOptStartVertex,
			IwPolyVertex pOptEndVertex,
			IwPolyBrep pPolyBrep,
			out IwPolyEdge rpNewEdge,
			ref IwVector3d rLastEndPoint,
			IwPolyVertex pLastEndVertex,
			out IwPolyVertex rpLastEndVertex)
		{
			rpNewEdge = null;

			// A new edge starts as its own radial ring, with the next and last radial links
			// pointing to itself.
			IwPolyEdge pPolyEdge = new IwPolyEdge(dTolerance);
			pPolyEdge.m_pNextRadialE = pPolyEdge;
			pPolyEdge.m_pLastRadialE = pPolyEdge;

			this.EdgeList.PostInsert(pPolyEdge);
			// After PostInsert, an edge whose previous node is itself is the only edge in the
			// list, which is how the first-edge branch is chosen.
			if (pPolyEdge.PreviousListNode != pPolyEdge) {
				IwPolyEdge pLastEdge = pPolyEdge.PreviousListNode;
				// The threshold is 100 times the tolerance, for example 0.1 for a tolerance of
				// 0.001; the gap is only reported.
				if (rLastEndPoint.DistanceBetween(crStartPoint)
					> (dTolerance * 100.0)) {
					double dTol = (crStartPoint.MaxDimension / 1000.0);
					if (rLastEndPoint.DistanceBetween(crStartPoint) > (dTolerance * 100.0)) {
						IwAssert.Message("Problem in AddEdge - Big gap between points");
					}
				}

				// For later edges, an explicit start vertex wins; otherwise the previous end
				// vertex is reused, or a new vertex is made at rLastEndPoint, so crStartPoint is
				// used only for the gap check.
				IwPolyVertex pStartVertex = null;
				if (null!=pOptStartVertex) {
					pStartVertex = pOptStartVertex;
				} else if (null==pLastEndVertex) {
					pStartVertex = new IwPolyVertex(rLastEndPoint, dTolerance);
				} else {
					pStartVertex = pLastEndVertex;
				}
				// A vertex is added to the brep's vertex list only if it is in no list yet, which
				// stops a reused vertex from being inserted twice.
				if (null!=pPolyBrep && null==pStartVertex.List) {
					pPolyBrep.VertexListHead.PostInsert(pStartVertex);
				}
				pStartVertex.AddPolyEdge(pPolyEdge);
			} else {
				// First PolyEdge in loop
				IwPolyVertex pStartVertex = null;
				// The first edge has no previous end point, so it builds its vertex at
				// crStartPoint.
				if (null!= pOptStartVertex) {
					pStartVertex = pOptStartVertex;
				} else {
					pStartVertex = new IwPolyVertex(crStartPoint, dTolerance);
					if (null!=pPolyBrep) {
						pPolyBrep.VertexListHead.PostInsert(pStartVertex);
					}
				}
				IwAssert.NotNull(pStartVertex);
				pStartVertex.AddPolyEdge(pPolyEdge);
			}

			// End Vertex
			IwPolyVertex pEndVertex = null;
			// The end vertex is not attached to this edge; it is handed back so that the next call
			// can use it as its start vertex.
			if (null!=pOptEndVertex) {
				pEndVertex = pOptEndVertex;
			} else {
				rpLastEndVertex = null;
				rLastEndPoint = crEndPoint;
			}
			// Whatever branch ran, the caller gets crEndPoint and pOptEndVertex (null if none) to
			// pass to the next AddEdge.
			rLastEndPoint = crEndPoint;
			rpLastEndVertex = pEndVertex;

			rpNewEdge = pPolyEdge;

		}

		/// <summary>
		/// Assumption is that startVertex exists. Otherwise, please use AddEdge with
		/// coordinates.
		/// </summary>
		//
		//==========================================================
		public IwPolyEdge AddEdge(IwPolyVertex startVertex, double tolerance)
		{
			// Unlike the coordinate overload, this one does no gap check and no brep insertion,
			// because the vertex must already belong to a brep.
			if (startVertex == null) {
				throw new ArgumentNullException("Start vertex of the edge must be not null.");
			}
			if (startVertex.PolyBrep == null) {
				throw new ArgumentException("Start vertex of the edge must belong to PolyBrep.");
			}

			var polyEdge = new IwPolyEdge(tolerance);
			polyEdge.m_pNextRadialE = polyEdge;
			polyEdge.m_pLastRadialE = polyEdge;

			this.EdgeList.PostInsert(polyEdge);

			startVertex.AddPolyEdge(polyEdge);

			return polyEdge;
		}

		//
		//==========================================================
		public static void MakeFromLineSegments(List<IwVector3d> rLineSegPnts,
			double dTolerance, IwPolyBrep pPolyBrep, out IwPolyLoop rpPolyLoop)
		{
			// The loop is built without a face, so PolyFace stays null until it is attached
			// elsewhere.
			IwPolyLoop pPolyLoop = new IwPolyLoop(null);

			int iNumPnts = rLineSegPnts.Count;

			IwVector3d LastEndPoint = new IwVector3d();
			IwPolyVertex pLastVertex	= null;
			// Points are read as start and end pairs, so the count must be even and nonzero; an
			// odd or zero count makes the list indexer throw.
			for (int iLCV=0; iLCV<iNumPnts; iLCV += 2)
			{
				IwPolyEdge pNewEdge;

				// No end vertices are passed, so pLastVertex stays null and every edge after the
				// first gets a new vertex at the previous segment's end point.
				pPolyLoop.AddEdge(dTolerance,
					rLineSegPnts[iLCV], rLineSegPnts[iLCV+1],
					null, null, pPolyBrep, out pNewEdge,
					ref LastEndPoint, pLastVertex, out pLastVertex);
			}

			IwVector3d FirstPoint = rLineSegPnts[0];
			IwVector3d LastPoint = rLineSegPnts[iNumPnts-1];
			// The loop is closed only when the first and last points meet; for the segments (A,B),
			// (B,C), (C,A), both points are A.
			if (FirstPoint.DistanceBetween(LastPoint) < dTolerance) {
				pPolyLoop.FinishEdgeLoop(pPolyBrep, LastEndPoint);
			}

			rpPolyLoop = pPolyLoop;
		}

		//
		//==========================================================
		public void ReverseOrientation()
		{
			// The end vertices are captured before any edge moves, so later iterations see the
			// original ends rather than ones already changed here.
			var edges = this.EdgeList.ToList();
			var nextStartVertices = edges.Select(e => e.EndVertex).ToList();
			for (var i = 0; i < edges.Count; i++) {
				IwPolyEdge polyEdge = edges[i];

				// Each edge's start vertex becomes its old end vertex and its CCW and CW radial
				// neighbours swap; the order of the edge list does not change.
				polyEdge.StartVertex.RemovePolyEdge(polyEdge);
				nextStartVertices[i].AddPolyEdge(polyEdge);

				IwPolyEdge pTmpRadialPolyEdge = polyEdge.CCWPolyEdge;
				polyEdge.CCWPolyEdge = polyEdge.CWPolyEdge;
				polyEdge.CWPolyEdge = pTmpRadialPolyEdge;
			}
		}

		//
		//==========================================================
		public override void Draw()
		{
			List<IwPolyEdge> aPolyEdges = new List<IwPolyEdge>();
			GetPolyEdges(aPolyEdges);

			foreach (IwPolyEdge polyEdge in aPolyEdges) {
				polyEdge.DrawOriented();
			}
		}

		//
		//==========================================================
		public override void WriteFields(IwObjectsWriter writer,
			in SerializationOpts opts)
		{
			base.WriteFields(writer, opts);

			// Edges are written as owned objects, followed by the closed flag; ReadFields must
			// read them in this same order.
			writer.WriteList(this.EdgeList.Select(listNode => (IwObject)listNode).ToList(), eOwner);
			writer.Write(this.m_bClosed);
		}

		/// <summary>
		/// A cached delegate that ReadList calls to append each deserialized edge to the loop's
		/// EdgeList.
		/// </summary>
		private static Action<IwObject, IwObject> _addPolyEdge = (polyLoop, obj) => ((IwPolyLoop)polyLoop).EdgeList.PostInsert(obj as IwPolyEdge);

		//
		//==========================================================
		public override void ReadFields(IwObjectsReader reader, in SerializationOpts opts)
		{
			base.ReadFields(reader, opts);

			reader.ReadList(this, _addPolyEdge, eOwner);
			m_bClosed = reader.ReadBoolean();
		}

		/// <summary>
		/// Used only for deserialization: it creates the edge list but attaches to no face, and
		/// Read then fills it through Init.
		/// </summary>
		private IwPolyLoop()
		{
			EdgeList = new IntrusiveList<IwPolyEdge, IwAObject>(this);
		}

		//
		//==========================================================
		public static IwObject Read(IwObjectsReader reader, in SerializationOpts opts)
		{
			return new IwPolyLoop().Init(reader, opts);
		}

		//
		//==========================================================
		public override void Dispose()
		{
			// The IsDisposed guard makes repeated calls do nothing; the owned edges are disposed
			// first, then the loop is unlinked from its face list, then the base is disposed.
			if (!IsDisposed) {
				EdgeList.DisposeContents();
				IntrusiveListExtensions.Dispose<IwPolyLoop, IwPolyFace>(this);
				base.Dispose();
			}
		}

		//
		//==========================================================
		public override SerializationType ObjectType()
		{
			return ePolyLoop;
		}
	} // End IwPolyLoop class

} // namespace
