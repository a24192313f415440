/*
 * Holds a translated shell: its faces, whether it is closed or a void, any nested shells, and
 * per-vertex records pairing a point and its source vertex with an adjacent edge. Constructors
 * differ only in which lists the caller supplies, and omitted lists start empty. The fields are
 * readonly, but the lists themselves stay mutable and are shared by every copy of the struct.
 */
using Teltazo.SolidsSharp.Core;
using System.Collections.Generic;

namespace OblaVio.BrepTranslation
{
	public readonly struct VertexAuxInfo
	{
		public readonly EdgeInfo AdjacentEdge;
		public readonly IwVector3d Point;
		public readonly IwAObject OriginalVertex;

		public VertexAuxInfo(EdgeInfo adjacentEdge, IwVector3d point, IwAObject originalVertex)
		{
			AdjacentEdge = adjacentEdge;
			Point = point;
			OriginalVertex = originalVertex;
		}
	}

	public struct ShellInfo
	{
		public readonly List<FaceInfo> Faces;
		public readonly bool IsClosed;
		public readonly bool IsVoid;
		public readonly List<ShellInfo> NestedShells;
		public readonly List<VertexAuxInfo> VertexInfo;

		/// <summary>
		/// An open shell made with this constructor is marked as a void, and a closed one is not.
		/// </summary>
		public ShellInfo(bool isClosed) : this(new List<FaceInfo>(), isClosed, !isClosed)
		{
		}

		public ShellInfo(List<FaceInfo> faces, bool isClosed = false, bool isVoid = false)
		{
			Faces = faces;
			IsClosed = isClosed;
			IsVoid = isVoid;
			NestedShells = new List<ShellInfo>();
			VertexInfo = new List<VertexAuxInfo>();
		}

		public ShellInfo(List<FaceInfo> faces, bool isClosed, bool isVoid, List<ShellInfo> nestedShells)
		{
			Faces = faces;
			IsClosed = isClosed;
			IsVoid = isVoid;
			NestedShells = nestedShells;
			VertexInfo = new List<VertexAuxInfo>();
		}

		public ShellInfo(List<FaceInfo> faces, bool isClosed, bool isVoid, List<VertexAuxInfo> vertexInfo)
		{
			Faces = faces;
			IsClosed = isClosed;
			IsVoid = isVoid;
			NestedShells = new List<ShellInfo>();
			VertexInfo = vertexInfo;
		}
		public ShellInfo(List<FaceInfo> faces, bool isClosed, bool isVoid, List<ShellInfo> nestedShells, List<VertexAuxInfo> vertexInfo)
		{
			Faces = faces;
			IsClosed = isClosed;
			IsVoid = isVoid;
			NestedShells = nestedShells;
			VertexInfo = vertexInfo;
		}
		/// <summary>
		/// Draws each face in list order, delegating all drawing to the faces.
		/// </summary>
		public void Draw()
		{
			foreach(FaceInfo face in Faces)
			{
				face.Draw();
			}
		}
	}
}
