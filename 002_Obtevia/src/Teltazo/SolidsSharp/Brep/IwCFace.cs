/*
 * Groups several IwFace objects that share one surface into a single composite face. Members get
 * merged into the composite's UV domain and tolerance, and the composite takes over the surface's
 * owning-face link until only one member remains. Vertex, edge, loopuse and drawing queries fan
 * out over the members, and vertices and edges are deduplicated. Serialization writes the members
 * as soft references. On reading, they are buffered and then re-added through AddFace once
 * references resolve.
 */
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Teltazo.SolidsSharp.Brep
{
	/// <summary>
	///  The IwCFace inherits from IwFace in order to allow other objects such as IwLoopuses which point to IwFaces
	///  to point to the IwCFace interchangeably. The IwLoopuses can then call IwFace::OwningBrep which will return
	///  the IwCFace::Brep() that we define here.
	/// </summary>
	public sealed class IwCFace : IwFace, IIntrusiveListNode<IwCFace, IwBrep>
	{
		/// <summary>
		/// Links into an intrusive list owned by an IwBrep; Dispose unlinks this node before the
		/// base cleanup runs.
		/// </summary>
		public IntrusiveList<IwCFace,IwBrep> List { get; set; }
		public IwCFace NextListNode { get; set; }
		public IwCFace PreviousListNode { get; set; }
	
		public override void Dispose()
		{
			// Guards against unlinking twice when Dispose is called again.
			if (!IsDisposed)
			{
				IntrusiveListExtensions.Dispose<IwCFace, IwBrep>(this);
				base.Dispose();
			}
		}		

		/// <summary>
		/// Member faces in insertion order: the last one decides Brep, and the first one seeds the
		/// recomputation in RemoveFace.
		/// </summary>
		internal List<IwFace> m_pFaces = new List<IwFace>();

		/// <summary>
		/// Faces collected during ReadFields, held until OnInitReferences adds them.
		/// </summary>
		private List<IwFace> _tmpListToRead = new List<IwFace>();

		public IwCFace(IwFace pFace1, IwFace pFace2)
		{
			IwAssert.IsTrue(pFace1 != null && pFace2 != null);
			IwAssert.IsTrue(pFace1.Surface == pFace2.Surface);

			IwBrep pBrep = pFace1.Brep;
			m_pFaces = new List<IwFace>();
			m_pFaces.Add(pFace1);
			m_pFaces.Add(pFace2);
			m_pSurface = pFace1.Surface;
			// Lookups made from the surface now reach this composite rather than either member.
			m_pSurface.OwningFace = this;
			// The domain grows to cover both members, and the looser tolerance wins, so tolerances
			// 1e-6 and 1e-5 give 1e-5.
			m_vUVDomain = pFace1.m_vUVDomain.Union(pFace2.m_vUVDomain);
			m_dTol = Math.Max(pFace1.m_dTol, pFace2.m_dTol);
		}

		public void AddFace(IwFace pFaceToAdd)
		{
			// A face on another surface, or one already present by reference, triggers an
			// assertion failure.
			if (pFaceToAdd.Surface != this.m_pSurface)
				IwAssert.Fails();

			for (int ii = 0; ii < m_pFaces.Count; ii++)
			{
				if (pFaceToAdd == m_pFaces[ii])
					IwAssert.Fails();
			}

			m_pFaces.Add(pFaceToAdd);
			m_vUVDomain = m_vUVDomain.Union(pFaceToAdd.m_vUVDomain);
			m_dTol = Math.Max(pFaceToAdd.m_dTol, m_dTol);
		}
		
		public override IwBrep Brep
		{
			get
			{
				// By definition, a IwCFace should aways own at least 2 faces. We can define the owning brep by the
				// last face added to the CFace

				if (m_pFaces.Count == 0)
				{
					IwAssert.Message("Possible Problem");
					IwAssert.Fails();
					return null;
				}
				return m_pFaces[m_pFaces.Count - 1].Brep;
			}
		}

		public override void GetVertices(List<IwVertex> rVertices)
		{
			rVertices.Clear();
			rVertices.AddRange(EnumerateVertices());
		}

		public override IEnumerable<IwVertex> EnumerateVertices()
		{
			// The marker lives as long as the lazy enumeration, and TryMark succeeds only on first
			// sight, so a vertex shared by two members is yielded once.
			using var markers = IwTopology.GetMarker();

			foreach (var face in m_pFaces)
			{
				foreach (var vertex in face.EnumerateVertices())
					if (markers.TryMark(vertex))
						yield return vertex;
			}
		}

		public override void GetEdges(List<IwEdge> rEdges)
		{
			rEdges.Clear();
			rEdges.AddRange(EnumerateEdges());
		}

		public override IEnumerable<IwEdge> EnumerateEdges()
		{
			using var markers = IwTopology.GetMarker();

			foreach (var face in m_pFaces)
			{
				foreach (var edge in face.EnumerateEdges())
					if (markers.TryMark(edge))
						yield return edge;
			}
		}

		public void GetFaces(List<IwFace> rFaces)
		{
			rFaces.Clear();
			rFaces.AddRange(m_pFaces);
		}

		public IEnumerable<IwFace> EnumerateFaces() => m_pFaces;

		public int GetNumberOfFaces() => m_pFaces.Count;

		public override void GetUpwardLoopuses(List<IwLoopuse> rLoopuses)
		{
			rLoopuses.Clear();
			// Loopuses are concatenated in member order, with no deduplication, unlike vertices
			// and edges.
			List<IwLoopuse> tmp = new List<IwLoopuse>(16);
			for (int ii = 0; ii < m_pFaces.Count; ii++)
			{
				m_pFaces[ii].UpwardFaceuse.GetLoopuses(tmp);
				rLoopuses.AddRange(tmp);
			}
		}
		
		public override IEnumerable<IwLoopuse> EnumerateUpwardLoopuses()
		{
			return m_pFaces.SelectMany(f => f.EnumerateUpwardLoopuses());
		}

		public void RemoveFace(IwFace pFaceToRemove)
		{
			for (int ii = 0; ii < m_pFaces.Count; ii++)
			{
				if (m_pFaces[ii] == pFaceToRemove)
				{
					m_pFaces.RemoveAt(ii);
					// With one member left the composite is no longer needed: the surface goes
					// back to the survivor and its brep deletes this CFace.
					if (m_pFaces.Count == 1)
					{
						IwFace pLastFace = m_pFaces[m_pFaces.Count - 1];
						m_pSurface.OwningFace = pLastFace;
						pLastFace.Brep.DeleteCFace(this);
					}
					else
					{
						// A union cannot be undone piecewise, so the domain and tolerance are
						// rebuilt from the remaining members.
						IwFace pFace = m_pFaces[0];
						m_vUVDomain = pFace.m_vUVDomain;
						m_dTol = pFace.m_dTol;
						
						for (int jj = 1; jj < m_pFaces.Count; jj++)
						{
							pFace = m_pFaces[jj];
							m_vUVDomain = m_vUVDomain.Union(pFace.m_vUVDomain);
							m_dTol = Math.Max(m_dTol, pFace.m_dTol);
						}
					}
					return;
				}
			}
			// Reached only when the face was not a member.
			IwAssert.Message("Possible Problem");
			IwAssert.Fails();
			return;
		}

		public override IwSurface Surface
		{
			set
			{
				m_pSurface = value;
				// Keeps every member on the same surface as the composite.
				for (int ii = 0; ii < m_pFaces.Count; ii++)
					m_pFaces[ii].Surface = value;
			}
		}

		public override void Draw(bool drawSurfaceCrosshatch = false)
		{
			for (int ii = 0; ii < m_pFaces.Count; ii++)
			{
				IwFace pFace = m_pFaces[ii];
				// The color changes before each member, so the members are drawn distinguishably.
				Gfx.ChangeCurrentColor();
				pFace.Draw(drawSurfaceCrosshatch);
			}
		}

		private void AddFaceToList(IwObject obj)
		{
			var face = obj as IwFace;
			_tmpListToRead.Add(face ?? throw new IwException("invalid type of object"));
		}

		public override void WriteFields(IwObjectsWriter writer, in SerializationOpts opts)
		{
			base.WriteFields(writer, opts);
			// Members are written as soft references, which are resolved later on reading.
			writer.WriteList(m_pFaces.Select(face => (IwObject)face).ToList(), ERefType.eSoft);
		}

		public override void ReadFields(IwObjectsReader reader, in SerializationOpts opts)
		{
			base.ReadFields(reader, opts);
			// The static delegate receives this composite as its owner and appends each object
			// read, throwing IwException for anything that is not an IwFace.
			reader.ReadList(this, _addFaceToList, ERefType.eSoft);
		}

		public override SerializationType ObjectType() { return SerializationType.eCFace; }

		public override bool OnInitReferences()
		{
			if (!base.OnInitReferences())
				return false;

			// Replaying through AddFace merges domain and tolerance and reruns the surface and
			// duplicate checks.
			foreach (var face in _tmpListToRead)
				AddFace(face);

			// Restores the surface's owning-face link, as the constructor does.
			if (m_pSurface != null)
				m_pSurface.OwningFace = this;

			// The buffer is emptied so it holds nothing after the faces are added.
			_tmpListToRead.Clear();

			return true;
		}

		internal IwCFace() { }

		/// <summary>
		/// Builds an empty composite, then Init fills it from the reader.
		/// </summary>
		public static IwObject Read(IwObjectsReader reader, in SerializationOpts opts)
		{
			var face = new IwCFace();
			return face.Init(reader, opts);
		}

		/// <summary>
		/// One delegate shared by all instances; it casts the owner back to IwCFace to reach its
		/// buffer.
		/// </summary>
		private static Action<IwObject, IwObject> _addFaceToList = (cFace, obj) =>
		{
			var face = obj as IwFace;
			(cFace as IwCFace)._tmpListToRead.Add(face ?? throw new IwException("invalid type of object"));
		};
	}
}
