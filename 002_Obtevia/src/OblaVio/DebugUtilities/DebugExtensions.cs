/*
 * Debug helpers that time an action and draw breps through the Gfx layer: outlines with optional
 * index labels and sampled dots, tessellated wireframes or filled triangles, and faces drawn in
 * their own colors. The DrawWithNumber overloads place each label by building a text frame with
 * GetFaceTextFrame and passing it to DrawText, which restores the previous text placement
 * afterwards. The tessellation-based Draw overloads take their tolerance from the bounding-box
 * diagonal and hand the triangles to DrawTess. Colors are set on Gfx as current state before each
 * draw, so the order of calls decides what color is used.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Polygon;
using OblaVio.BrepVariants;
using OblaVio.QColor;
using OblaVio.Tessellation;

namespace OblaVio.DebugUtilities
{
	using Obtevia.MeshModel;
	using static IwFace;
	using static IwVertex;

	public static partial class DebugExtensions
	{
		#region DebugActions

		public static void ReportTime(string reportMessage, Action action)
		{
			var stopwatch = new System.Diagnostics.Stopwatch();
			stopwatch.Start();
			action();
			stopwatch.Stop();
			Console.WriteLine($"{reportMessage}: {stopwatch.ElapsedMilliseconds} ms");
		}

		[Flags]
		public enum DrawWithFlags
		{
			eNone = 0,
			eFaceIndices = 1 << 0,
			eEdgeIndices = 1 << 1,
			eVertexIndices = 1 << 2,
			eBeautiful = 1 << 3,
			/// <summary>
			/// eAll covers only the three index flags; eBeautiful must be added separately.
			/// </summary>
			eAll = eFaceIndices | eEdgeIndices | eVertexIndices
		}

		public static void DrawWith(this Brep brep, DrawWithFlags flags, System.Drawing.Color? pointColor = null, double? referenceSize = null)
		{
			brep.Draw();
			var bbox = brep.CalculateBoundingBox().Value;
			// Label scale is one two-hundredth of the bounding-box diagonal; for example, a
			// diagonal of 400 gives labels of scale 2.
			var size = bbox.DiagonalVector.Length() / 200;
			if ((flags & DrawWithFlags.eFaceIndices) != 0)
			{
				var faces = brep.GetFaces();
				for (var i = 0; i < faces.Count; i++)
					DrawWithNumber(faces[i], i, size);
			}

			if ((flags & DrawWithFlags.eEdgeIndices) != 0)
			{
				var edges = brep.GetEdges();
				for (var i = 0; i < edges.Count; i++)
					DrawWithNumber(edges[i], i, size);
			}

			if ((flags & DrawWithFlags.eVertexIndices) != 0)
			{
				var vertices = brep.GetVertices();
				for (var i = 0; i < vertices.Count; i++)
					DrawWithNumber(vertices[i], i, size);
			}

			if ((flags & DrawWithFlags.eBeautiful) != 0)
			{
				var refSize = referenceSize.GetValueOrDefault();
				// A missing or zero referenceSize falls back to the diagonal; with refSize 100,
				// dots are 1.0 thick and the sampler gets 0.75 and 1.5.
				if (refSize == 0)
					refSize = brep.CalculateBoundingBox().Value.DiagonalVector.Length();
				var thkn = 0.010 * refSize;
				var radius = 0.015 * refSize;

				var points = Sampler.GenerateSamplePoints(brep, 0.5 * radius, radius);
				if (pointColor == null)
					Gfx.Cyan();
				else
					Gfx.SetColor(pointColor.Value);
				foreach (var p in points)
					Gfx.DrawDot(IwVector3d.Zero, p, thkn);
			}
		}

		private static void DrawWithNumber(this Face face, int number, double scale)
		{
			var normal = IwVector3d.Zero;
			var point = IwVector3d.Zero;
			
			if (face.Get() is IwFace iface)
			{
				var midPoint = iface.UVDomain.Mid;
				iface.Surface.EvaluatePoint(midPoint, out point);
				iface.Surface.EvaluateNormal(midPoint, true, true, out normal);
				// For a shell bounding a void region, the normal is flipped so the label frame
				// faces the opposite side.
				if (iface.UpwardFaceuse.Shell.Region.IsVoidRegion)
				{
					normal = -normal;
				}
			}
			else if (face.Get() is IwPolyFace pface)
			{
				point = pface.GetPoint();
				normal = pface.GetNormal();
			}
			
			var frame = GetFaceTextFrame(point, normal);
			DrawText(frame, scale, number.ToString());
		}

		private static IwAxis2Placement GetFaceTextFrame(IwVector3d origin, IwVector3d faceNormal)
		{
			// A normal parallel to Z (tolerance argument 2) would give a degenerate cross product
			// with Z, so world X and Y are used. Otherwise u = Z × n and v = n × u, both
			// perpendicular to n; for n = X this gives u = Y and v = Z.
			if (faceNormal.IsParallelTo(IwVector3d.UnitZ, 2))
				return new IwAxis2Placement(origin, IwVector3d.UnitX, IwVector3d.UnitY);
			else
			{
				IwVector3d.UnitZ.CrossProduct(faceNormal, out var uvec);
				faceNormal.CrossProduct(uvec, out var vvec);
				return new IwAxis2Placement(origin, uvec, vvec);
			}
		}

		private static void DrawWithNumber(this Edge edge, int number, double scale)
		{
			// With Z as the normal, GetFaceTextFrame gives the world XY axes, so edge and vertex
			// labels lie flat at the point.
			var normal = IwVector3d.UnitZ;
			edge.GetEdgeCurve().EvaluatePoint(edge.Interval.Mid, out IwVector3d point);
			var frame = GetFaceTextFrame(point, normal);
			DrawText(frame, scale, number.ToString());
		}

		private static void DrawWithNumber(this Vertex vertex, int number, double scale)
		{
			var normal = IwVector3d.UnitZ;
			var frame = GetFaceTextFrame(vertex.GetPoint(), normal);
			DrawText(frame, scale, number.ToString());
		}

		public enum DrawExtMode : byte
		{
			eWire,
			eTriangle
		}

		private static void DrawTess(Tessellator tess, in DrawExtMode drawMode)
		{
			foreach ((TriangleMeshOutput tmo, _, _) in tess.TrianglesPerMaterial())
			{
				// VertexIndices holds three entries per triangle, so triangle i reads entries 3i,
				// 3i+1 and 3i+2.
				var triangleCount = tmo.TriangleCount;
				for (var i = 0; i < triangleCount; i++)
				{
					var i0 = tmo.VertexIndices[i * 3];
					var i1 = tmo.VertexIndices[i * 3 + 1];
					var i2 = tmo.VertexIndices[i * 3 + 2];
					var p0 = tmo.Points[i0];
					var p1 = tmo.Points[i1];
					var p2 = tmo.Points[i2];
					switch (drawMode)
					{
						case DrawExtMode.eWire:
							// p0 is repeated so the polyline closes the triangle outline.
							Gfx.DrawPolyLine(new List<IwVector3d>{p0, p1, p2, p0});
							break;
						case DrawExtMode.eTriangle:
							Gfx.DrawTriangle(new List<IwVector3d>{p0, p1, p2});
							break;
					}
				}
			}
		}

		public static void Draw(this Brep brepVar, Face faceVar, in DrawExtMode drawMode)
		{
			var bbox = brepVar.CalculateBoundingBox().Value;
			// The tessellation tolerance is one hundredth of the bounding-box diagonal.
			var tolerance = bbox.DiagonalVector.Length() / 100;
			var tess = new Tessellator(brepVar, tolerance, 15, 0, false, faceVar: faceVar);
			DrawTess(tess, in drawMode);
		}

		public static void Draw(this Brep brepVar, in DrawExtMode drawMode)
		{
			var bbox = brepVar.CalculateBoundingBox().Value;
			var tolerance = bbox.DiagonalVector.Length() / 100;
			var tess = new Tessellator(brepVar, tolerance);
			DrawTess(tess, in drawMode);
		}

		public static void DrawText(in IwAxis2Placement textFrame, in double scale, in string text)
		{
			// The text placement is saved and restored so that later text drawing by the caller is
			// unaffected.
			var oldt = Gfx.TextPlacement();
			Gfx.SetTextPlacement(textFrame);
			Gfx.DrawString(text, textFrame, scale);
			Gfx.SetTextPlacement(oldt);
		}

		public static void DrawWithFaceColors(this Brep brep)
		{
			void SetObteviaColor(int colorIndex)
			{
				var qcol = new Color(in colorIndex);
				Gfx.SetColor(System.Drawing.Color.FromArgb(qcol.A, qcol.R, qcol.G, qcol.B));
			}

			// Faces that have the brep's color index are drawn at once in that color. The other
			// faces are collected with their index and drawn afterwards, each one after its own
			// color has been set.
			var defCoIndex = brep.GetColorIndex();
			SetObteviaColor(defCoIndex);
			var withdiffcol = new Dictionary<Face, int>();
			foreach (var face in brep.EnumerateFaces())
			{
				var faceCoIndex = face.GetColorIndexWithParent();
				if (faceCoIndex == defCoIndex)
					face.Draw(CurveDisplayType.EdgesOnly);
				else
				{
					withdiffcol.Add(face, faceCoIndex);
				}
			}

			// When this loop ends, Gfx keeps the color of the last face drawn.
			foreach ((var face, int i) in withdiffcol)
			{
				SetObteviaColor(i);
				face.Draw(CurveDisplayType.EdgesOnly);
			}
		}
		#endregion
	}
}
