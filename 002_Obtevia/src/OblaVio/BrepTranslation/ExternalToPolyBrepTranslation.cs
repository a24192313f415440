/*
 * Builds an IwPolyBrep from face descriptions grouped into shells. Translate derives one tolerance
 * from the faces' outer-loop points. TranslateGivenTolNoCleanup then makes one shared vertex for
 * each cluster of points within that tolerance, adds one shell per list to a single region, and
 * can sew the result. Vertices must exist before faces are added, because AddFace reads each
 * info's PolyVertex.
 */
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Polygon;
using Teltazo.SolidsSharp.Surface;
using OblaVio.BrepAnalysis;
using OblaVio.BrepCleanup;
using OblaVio.MathUtilities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace OblaVio.BrepTranslation
{
	public static class ExternalToPolyBrepTranslation
	{
		public static IwPolyBrep Translate(this List<PolyFaceInfo> shell, bool cleanup = true, bool sew = true)
		{
			return Translate(new List<List<PolyFaceInfo>>() { shell }, cleanup, sew);
		}

		public static IwPolyBrep Translate(this List<List<PolyFaceInfo>> shells, bool cleanup = true, bool sew = true)
		{
			// One tolerance is computed over the faces of every shell, so all shells share it.
			double tol = GetPolyBrepTol(shells.SelectMany(s => s).ToList());
			var resultBrep = TranslateGivenTolNoCleanup(shells, tol, sew);

			if (cleanup)
				resultBrep.CleanUpAfterImport();

			// This check comes after cleanup, so a brep that cleanup empties also yields null.
			if (resultBrep.IsEmpty())
				return null;

			return resultBrep;
		}

		public static IwPolyBrep TranslateGivenTolNoCleanup(this List<PolyFaceInfo> shell, double tol, bool sew = true)
		{
			return TranslateGivenTolNoCleanup(new List<List<PolyFaceInfo>>() { shell }, tol, sew);
		}

		public static IwPolyBrep TranslateGivenTolNoCleanup(this List<List<PolyFaceInfo>> shells, double tol, bool sew = true)
		{
			IwPolyBrep resultBrep = new IwPolyBrep(tol);
			var region = new IwPolyRegion(resultBrep);

			// Vertices of all shells are merged before any shell is added, so faces in different
			// shells can share vertices.
			CreateVertices(shells.SelectMany(shell => shell.SelectMany(face => face.EnumerateVertices())), resultBrep);
			shells.ForEach(shell => region.AddShell(shell));

			if (sew)
			{
				resultBrep.SewWithTopologyOnly(out var sewError, out var ok);

				// When the topology-only sew reports ok as zero, a full Sew at the brep tolerance
				// is tried instead.
				if (ok == 0)
					resultBrep.Sew(resultBrep.Tolerance, false, false, false, out _, out _, false, false, 0.0, true);
			}

			return resultBrep;
		}

		/// <summary>
		/// Gives each vertex info a PolyVertex, reusing one already made for a point within
		/// tolerance, and uses a spatial tree to find nearby points.
		/// </summary>
		private static void CreateVertices(IEnumerable<PolyVertexInfo> vertices, IwPolyBrep brep)
		{
			IwExtent3dBuilder builder = new IwExtent3dBuilder();
			foreach (var vert in vertices)
			{
				vert.ResetVertexCache();
				builder.AddPoint(vert.Point);
			}
			var boxAll = builder.ToExtent();
			if (!boxAll.HasValue) return;

			// The tree bounds are grown by the tolerance so that query boxes around points on the
			// border still fit inside.
			var vertexTreeLater = new IwTree<PolyVertexInfo>(boxAll.Value.GetAbsoluteExpanded(brep.Tolerance));
			var list = new List<IwBoxedNode<PolyVertexInfo>>();

			foreach (var vtx in vertices)
			{
				if (vtx.PolyVertex != null)
					continue;
				var box = new IwExtent3d(vtx.Point, brep.Tolerance);
				vertexTreeLater.GetObjectListInBox(box, list);
				// The first match found supplies the vertex. Only newly made vertices enter the
				// tree, so the first point of each cluster stands for the whole cluster.
				if (list.Count == 0)
				{ //we dont have a vertex so far
					brep.MakeStandalonePolyVertex(vtx.Point, brep.Tolerance, out var vertex);
					vtx.OriginalObj?.CopyNotification(vertex);
					vtx.PolyVertex = vertex;
					vertexTreeLater.AddToSpatialTree(box, vtx);
				}
				else vtx.PolyVertex = list[0].m_pObject.PolyVertex; //we have got this vertex by reference
			}
		}

		private static void AddShell(this IwPolyRegion region, List<PolyFaceInfo> shellInfo)
		{
			var shell = new IwPolyShell(region);

			foreach (var faceInfo in shellInfo)
				shell.AddFace(faceInfo);
		}

		private static void AddFace(this IwPolyShell shell, PolyFaceInfo faceInfo)
		{
			//The orientation of the face and the order of the vertices determine the normal
			var face = shell.PolyBrep.CreatePolyface(shell, faceInfo.OuterLoop.Loop.Select(info => info.StartVertex.PolyVertex));
			var normal = face.GetNormal();
			foreach (var innerLoop in faceInfo.InnerLoops)
			{
				var plane = MathUtilities.Misc.PlaneFromPointLoop(innerLoop.Loop, info => info.StartVertex.Point);
				// The caller's inner loop list is reversed in place. A loop whose plane can't be
				// found is left as it is.
				if (plane.HasValue && plane.Value.ZAxis.Dot(normal).Positive())
					innerLoop.Loop.Reverse(); //reverse if normals agree, so the inner loop runs against the face
				face.PolyBrep.CreatePolyfaceInnerLoop(face, innerLoop.Loop.Select(info => info.StartVertex.PolyVertex));
			}
			foreach (var edgeInfo in faceInfo.OuterLoop.Loop.Concat(faceInfo.InnerLoops.SelectMany(loop => loop.Loop)))
			{
				// Notification objects go to every poly edge of this face at the edge info's start
				// vertex.
				if (edgeInfo.OriginalObj != null)
					foreach (var polyEdge in edgeInfo.StartVertex.PolyVertex.EnumeratePolyEdgesOfFace(face))
						edgeInfo.OriginalObj.CopyNotification(polyEdge); //copy NotificationUserObject
			}
			faceInfo.OriginalObject?.CopyNotification(face); //copy NotificationUserObject
		}

		private static double GetPolyBrepTol(List<PolyFaceInfo> faces)
		{
			//calculate tolerance that is 1/100000th of the bounding box diagonal
			var builder = new IwExtent3dBuilder();
			builder.AddPoints(faces.SelectMany(f => f.OuterLoop.Loop.Select(info => info.StartVertex.Point)));
			var box = builder.ToExtent();
			if (!box.HasValue) return 0;

			// For example, a box diagonal of 100 gives a tolerance of 0.001.
			var tol = box.Value.DiagonalVector.Length() * 0.00001;
			foreach (var face in faces)
				face.AdjustTolerance(ref tol);

			return tol;
		}

		private static void AdjustTolerance(this PolyFaceInfo face, ref double tol)
		{
			face.OuterLoop.AdjustTolerance(ref tol);
			foreach (var loop in face.InnerLoops)
				loop.AdjustTolerance(ref tol);
		}

		private static void AdjustTolerance(this PolyLoopInfo loop, ref double tol)
		{
			List<IwVector3d> points = loop.Loop.Select(info => info.StartVertex.Point).ToList();
			// With tol 0.001 and a loop whose closest points are 0.002 apart, tol drops to 0.0005,
			// which keeps it well below the gap between the points of any one loop.
			tol = Math.Min(tol, 0.25 * points.MinDistBetweenPoints());
		}
	}
}
