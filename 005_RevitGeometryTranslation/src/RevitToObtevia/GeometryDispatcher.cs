/*
 * Turns Revit solids and meshes into Brep lists paired with an optional merged TranslationError.
 * Solids are split into volumes, and each volume is tried as a poly-brep when all its faces are
 * planar and all its edges are lines, otherwise as an IwBrep. Exceptions become warnings.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using Autodesk.Revit.DB;
using OblaVio.BrepAnalysis;
using OblaVio.BrepTranslation;
using OblaVio.BrepVariants;
using Edge = Autodesk.Revit.DB.Edge;
using Face = Autodesk.Revit.DB.Face;

namespace RevitGeometryTranslation.RevitToObtevia
{
	public static class GeometryDispatcher
	{
		public static (List<Brep> brepList, TranslationError? error) Translate(this GeometryObject obj)
		{
			// Anything other than a Solid or Mesh yields a null list and an error instead of an
			// exception.
			return obj switch {
				Solid solid => Translate(solid),
				Mesh mesh => Translate(mesh),
				_ => (null, new TranslationError(QLogLevel.Error, "Unsupported geometry type"))
			};
		}
		public static (List<Brep> bodies, TranslationError? error) Translate(this Solid solid)
		{
			var bodies = new List<Brep>();
			TranslationError? error = null;
			// An exception in one volume adds a warning naming the solid's Id, and the loop goes
			// on. Empty bodies are dropped, so the list may be empty or shorter than the volume
			// count.
			foreach (var solidVolume in SolidUtils.SplitVolumes(solid))
			{
				try
				{
					var (body, subError) = solidVolume.TranslateSinglesolid();
					if (!body.IsEmpty())
						bodies.Add(body);
					if (subError is not null)
						error = TranslationError.Merge(error, subError);
				}
				catch
				{
					error = TranslationError.Merge(error, new TranslationError(QLogLevel.Warning, "Cannot translate solid " + solid.Id.ToString()));
				}
			}
			return (bodies, error);
		}
		private static (Brep brep, TranslationError? error) TranslateSinglesolid(this Solid solid)
		{
			// first we try to translate it to a poly-brep
			if (solid.Faces.Cast<Face>().All(f=>f is PlanarFace) && solid.Edges.Cast<Edge>().All(e=>e.AsCurve() is Line))
			{
				var (polyBrep, error) = RevitPolyBrepTranslation.TranslatePoly(solid);
				// The poly-brep is kept only if it translated without error; otherwise its error
				// is discarded and the IwBrep result is returned. Exceptions are not caught here
				// and reach the caller's catch.
				if (error is null)
					return (polyBrep, error);
			}
			// if that fails, we translate it to an IwBrep
			{
				var (iwBrep, error) = BrepTranslation.TranslateIwBrep(solid);
				return (iwBrep, error);
			}
		}
		public static (List<Brep> brepList, TranslationError? error) Translate(this Mesh mesh)
		{
			var bodies = new List<Brep>();
			TranslationError? error = null;
			try
			{
				var (polyBrep, subError) = RevitPolyBrepTranslation.TranslatePoly(mesh);
				if (!polyBrep.IsEmpty())
					bodies.Add(polyBrep);
				if (subError is not null)
					error = TranslationError.Merge(error, subError);
			}
			catch
			{
				error = TranslationError.Merge(error, new TranslationError(QLogLevel.Warning, "Cannot translate mesh " + mesh.Id.ToString()));
			}
			return (bodies, error);
		}
	}
}
