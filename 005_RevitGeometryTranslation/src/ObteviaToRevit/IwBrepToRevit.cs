// IwBrepToRevit.cs
using Autodesk.Revit.DB;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using QLog = Obtevia.QLog;
using OblaVio.BrepAnalysis;
using OblaVio.MathUtilities;
using OblaVio.Transformations;
using System;
using System.Collections.Generic;

namespace RevitGeometryTranslation.ObteviaToRevit
{
    /// <summary>
    /// Extension methods for converting Teltazo BREP objects to Revit Solid.
    /// </summary>
    public static partial class IwBrepToRevit
    {
        #region Public Methods

        /// <summary>
        /// Converts an IwBrep object to a Revit Solid.
        /// </summary>
        /// <param name="brep">The IwBrep object to convert.</param>
        /// <param name="faceMaterialProvider">An optional material provider for faces.</param>
        /// <returns>A Revit Solid object, or null if conversion fails.</returns>
        public static Solid TranslateToRevit(this IwBrep brep, IFaceMaterialProvider faceMaterialProvider = null)
        {
            if (brep == null || BrepAnalysis.IsEmpty(brep))
            {
                return null;
            }
            return TranslateToRevitGeneral(brep, faceMaterialProvider);
        }

        #endregion

        #region Private Methods


        /// <summary>
        /// General conversion method for IwBrep to Revit Solid.
        /// </summary>
        /// <param name="brep">The IwBrep object to convert.</param>
        /// <param name="faceMaterialProvider">An optional material provider for faces.</param>
        /// <returns>A Revit Solid object.</returns>
        private static Solid TranslateToRevitGeneral(this IwBrep brep, IFaceMaterialProvider faceMaterialProvider = null)
        {
            // Shared across all faces so an edge used by two faces is added once and both coedges
            // refer to the same Revit edge; that sharing is what lets the builder stitch the
            // faces.
            Dictionary<IwEdge, BRepBuilderGeometryId> edgeToRevitMapping = new Dictionary<IwEdge, BRepBuilderGeometryId>();
            // A closed brep becomes a Solid and anything else an OpenShell, so open input still
            // yields geometry instead of failing the build.
            BRepBuilder builder = new BRepBuilder(BrepAnalysis.IsClosed(brep) ? BRepType.Solid : BRepType.OpenShell);
            // Without this the builder can reject edges that are very short in model units, which
            // seam splitting and spline conversion can produce.
            builder.SetAllowShortEdges();

            Solid solid;
            try
            {
                // Prepare the brep for translation by adjusting its geometry
                Transform transform = PrepareForTranslation(brep);

                // Translate each face of the brep into the builder
                foreach (IwFace face in brep.EnumerateFaces())
                {
                    TranslateFace(face, builder, edgeToRevitMapping, faceMaterialProvider);
                }

                // Finish must come before GetResult; any builder failure here or in the face loop
                // is caught below and turns into a null result.
                builder.Finish();

                // Get the resulting Revit Solid
                solid = builder.GetResult();
                // The build happened near the origin, so the solid is moved back by the offset
                // PrepareForTranslation returned; null means the brep was not moved.
                if (solid != null && transform != null)
                {
                    // Apply any transformation needed to position the solid correctly
                    solid = SolidUtils.CreateTransformed(solid, transform);
                }
            }
            catch (Exception e)
            {
                // Log any errors that occur during translation
                QLog.LogError()?.Message($"Cannot translate brep to Revit: {e}");
                // Callers get null for every failure, the same value as for an empty or null brep.
                return null;
            }

            return solid;
        }

        /// <summary>
        /// Prepares the IwBrep for translation to Revit by splitting it at seams and moving it to the origin.
        /// </summary>
        /// <param name="brep">The IwBrep object to prepare.</param>
        /// <returns>A transform that moves the brep back to its original position, or null if no transformation was needed.</returns>
        private static Transform PrepareForTranslation(this IwBrep brep)
        {
            // Split the brep at seams and shrink its geometry
            brep.SplitAtSeams(true, null, false, false, null);
            // Seams are split first so periodic faces are cut into pieces the builder accepts;
            // this mutates the caller's brep, as does the translation below.
            brep.ShrinkGeometry();

            // Calculate the bounding box of the brep to determine if translation is needed
            IwExtent3dBuilder bbBuilder = new IwExtent3dBuilder();
            // The extent is built from vertices only, so curved faces that bulge past their
            // vertices can stick out of it; that only shifts the chosen centre, not correctness.
            foreach (IwVertex vertex in brep.EnumerateVertices())
            {
                IwVector3d point = vertex.Point;
                bbBuilder.AddPoint(ref point);
            }

            IwExtent3d? extent = bbBuilder.ToExtent();
            // No vertices gives no extent, and the brep is left where it is.
            if (extent == null)
            {
                return null;
            }
            IwExtent3d boundingBox = extent.Value;

            // If the bounding box includes the origin, no translation is needed
            IwVector3d testPoint = IwVector3d.Zero;
            // A brep whose box already touches the origin (within 1e-10) is left in place, since
            // its coordinates are already small enough.
            if (boundingBox.ContainsPoint3d(ref testPoint, 1e-10))
            {
                return null;
            }

            // Calculate the translation needed to move the brep to the origin
            IwVector3d translation = boundingBox.Mid;
            // Moving by minus the box centre puts the middle of the geometry at the origin, e.g. a
            // box from (1000,0,0) to (1010,2,2) moves by (-1005,-1,-1).
            TransformSRT transform = TransformCreator.Translation(-translation);
            transform.TransformIwBrep(brep);

            // The returned transform is the inverse move, by plus the centre, applied to the
            // finished solid.
            return Transform.CreateTranslation(CoreToRevit.ToRevit(translation));
        }

        /// <summary>
        /// Translates an IwFace into the Revit BRepBuilder.
        /// </summary>
        /// <param name="face">The IwFace to translate.</param>
        /// <param name="builder">The Revit BRepBuilder to which the face will be added.</param>
        /// <param name="edgeToRevitMapping">A dictionary mapping IwEdges to Revit BRepBuilderGeometryIds.</param>
        /// <param name="faceMaterialProvider">An optional material provider for faces.</param>
        private static void TranslateFace(
            IwFace face,
            BRepBuilder builder,
            Dictionary<IwEdge, BRepBuilderGeometryId> edgeToRevitMapping,
            IFaceMaterialProvider faceMaterialProvider = null)
        {
            // Convert the face's surface to Revit geometry
            var surfaceGeometry = face.Surface.ToRevit(face.UVDomain, out var surfaceFlipped);

            // Determine if the face normal should be flipped to match Revit's conventions
            var outwardFaceuse = face.OutwardFaceuse;
            // When the surface conversion reversed the surface normal, the opposite faceuse is
            // used so orientation and loop direction still describe the same side of the face.
            if (surfaceFlipped)
            {
                outwardFaceuse = outwardFaceuse.OtherFaceuse;
            }
            // Revit's flag has the opposite sense, so it is passed negated below: a faceuse with
            // Same orientation is added unflipped.
            var revitFlipped = outwardFaceuse.Orientation == IwOrientationType.SameOrientation;

            // Add the face to the Revit builder
            var faceId = builder.AddFace(surfaceGeometry, flipped: !revitFlipped);

            // Set the material for the face if a material provider is available
            if (faceMaterialProvider != null && faceMaterialProvider.GetMaterialForFace(face, out var materialId))
            {
                builder.SetFaceMaterialId(faceId, materialId);
            }

            // Translate each loop of the face
            foreach (IwLoopuse loopuse in outwardFaceuse.EnumerateLoopuses())
            {
                // Loops come from the chosen faceuse, so their edge directions match the
                // orientation picked above.
                TranslateLoop(loopuse, faceId, builder, edgeToRevitMapping);
            }

            // Finish the face in the builder
            builder.FinishFace(faceId);
        }

        /// <summary>
        /// Translates an IwLoopuse into the Revit BRepBuilder.
        /// </summary>
        /// <param name="loopuse">The IwLoopuse to translate.</param>
        /// <param name="revitFaceId">The Revit BRepBuilderGeometryId for the face to which the loop belongs.</param>
        /// <param name="builder">The Revit BRepBuilder to which the loop will be added.</param>
        /// <param name="edgeToRevitMapping">A dictionary mapping IwEdges to Revit BRepBuilderGeometryIds.</param>
        private static void TranslateLoop(
            IwLoopuse loopuse,
            BRepBuilderGeometryId revitFaceId,
            BRepBuilder builder,
            Dictionary<IwEdge, BRepBuilderGeometryId> edgeToRevitMapping)
        {
            // Add the loop to the builder
            BRepBuilderGeometryId loopId = builder.AddLoop(revitFaceId);

            // Translate each edgeuse of the loop
            foreach (IwEdgeuse edgeuse in loopuse.EnumerateEdgeuses())
            {
                // Edgeuses are added in loop order; the builder expects each loop to be a
                // connected chain.
                TranslateEdgeuse(edgeuse, loopId, builder, edgeToRevitMapping);
            }

            // Finish the loop in the builder
            builder.FinishLoop(loopId);
        }

        /// <summary>
        /// Translates an IwEdgeuse into the Revit BRepBuilder.
        /// </summary>
        /// <param name="edgeuse">The IwEdgeuse to translate.</param>
        /// <param name="revitLoopId">The Revit BRepBuilderGeometryId for the loop to which the edgeuse belongs.</param>
        /// <param name="builder">The Revit BRepBuilder to which the edgeuse will be added.</param>
        /// <param name="edgeToRevitMapping">A dictionary mapping IwEdges to Revit BRepBuilderGeometryIds.</param>
        private static void TranslateEdgeuse(
            IwEdgeuse edgeuse,
            BRepBuilderGeometryId revitLoopId,
            BRepBuilder builder,
            Dictionary<IwEdge, BRepBuilderGeometryId> edgeToRevitMapping)
        {
            // Translate the underlying edge
            var edgeId = TranslateEdge(edgeuse.Edge, builder, edgeToRevitMapping);

            // Determine the orientation of the edgeuse
            bool revitFlipped = edgeuse.Orientation == IwOrientationType.SameOrientation;

            // Add the edgeuse to the builder
            builder.AddCoEdge(revitLoopId, edgeId, flipped: !revitFlipped);
        }

        /// <summary>
        /// Translates an IwEdge into the Revit BRepBuilder.
        /// </summary>
        /// <param name="edge">The IwEdge to translate.</param>
        /// <param name="builder">The Revit BRepBuilder to which the edge will be added.</param>
        /// <param name="edgeToRevitMapping">A dictionary mapping IwEdges to Revit BRepBuilderGeometryIds.</param>
        /// <returns>The Revit BRepBuilderGeometryId for the translated edge.</returns>
        private static BRepBuilderGeometryId TranslateEdge(
            IwEdge edge,
            BRepBuilder builder,
            Dictionary<IwEdge, BRepBuilderGeometryId> edgeToRevitMapping)
        {
            // Check if the edge has already been translated
            if (edgeToRevitMapping.TryGetValue(edge, out var revitEdgeId))
            {
                // A cached id means the edge was already added for a neighbouring face; adding it
                // again would leave the two faces unconnected.
                return revitEdgeId;
            }
            else
            {
                // Convert the edge's curve to Revit geometry
                var edgeGeometry = edge.Curve.ToRevit(edge.Interval);

                // Add the edge to the builder and store the mapping
                revitEdgeId = builder.AddEdge(BRepBuilderEdgeGeometry.Create(edgeGeometry));
                // Every edge is stored in its own direction; each coedge supplies its own flip
                // relative to it.
                edgeToRevitMapping.Add(edge, revitEdgeId);
                return revitEdgeId;
            }
        }

        /// <summary>
        /// Converts an IwSurface to Revit BRepBuilderSurfaceGeometry.
        /// </summary>
        /// <param name="surface">The IwSurface to convert.</param>
        /// <param name="uvDomain">The UV domain of the surface.</param>
        /// <param name="surfaceFlipped">Output parameter indicating if the surface normal is flipped.</param>
        /// <returns>A Revit BRepBuilderSurfaceGeometry object.</returns>
        private static BRepBuilderSurfaceGeometry ToRevit(this IwSurface surface, IwExtent2d uvDomain, out bool surfaceFlipped)
        {
            // B-spline surfaces are converted directly; analytic ones try an exact Revit surface
            // and fall back to a spline if that throws.
            if (surface is IwBSplineSurface spline)
            {
                // Convert spline surface directly
                return spline.ToRevitImpl(out surfaceFlipped);
            }
            else if (surface is IwAnalyticSurface analytic)
            {
                // Attempt to convert analytic surface
                try
                {
                    // An unsupported analytic type throws NotSupportedException inside this try,
                    // so it also ends up as a spline.
                    return BRepBuilderSurfaceGeometry.Create(analytic.AnalyticSurfaceToRevit(uvDomain, out surfaceFlipped), null);
                }
                catch (Exception e)
                {
                    // If conversion fails, fall back to spline representation
                    QLog.LogWarning()?.Message($"Failed to convert {surface.GetType().Name} to Revit: {e}. Converting as spline...");
                }
            }
            // Convert surface to spline representation as a last resort
            return surface.GetSplineRepresentation().ToRevitImpl(out surfaceFlipped);
        }

        /// <summary>
        /// Converts an IwAnalyticSurface to the corresponding Revit Surface type.
        /// </summary>
        /// <param name="surface">The IwAnalyticSurface to convert.</param>
        /// <param name="uvDomain">The UV domain of the surface.</param>
        /// <param name="surfaceFlipped">Output parameter indicating if the surface normal is flipped.</param>
        /// <returns>A Revit Surface object.</returns>
        private static Surface AnalyticSurfaceToRevit(this IwAnalyticSurface surface, IwExtent2d uvDomain, out bool surfaceFlipped)
        {
            // Map IwAnalyticSurface types to their Revit equivalents
            switch (surface)
            {
                case IwPlane plane:
                    // Convert IwPlane to Revit Plane
                    return plane.ToRevitImpl(out surfaceFlipped);
                case IwSphere sphere:
                    return sphere.ToRevitImpl(uvDomain, out surfaceFlipped);
                case IwCylinder cylinder:
                    // Convert IwCylinder to Revit CylindricalSurface
                    return cylinder.ToRevitImpl(out surfaceFlipped);
                case IwCone cone:
                    // Convert IwCone to Revit Surface (either CylindricalSurface or RevolvedSurface)
                    return cone.ToRevitImpl(uvDomain, out surfaceFlipped);
                case IwTorus torus:
                    return torus.ToRevitImpl(uvDomain, out surfaceFlipped);
                case IwSurfOfExtrusion extrusion:
                    return extrusion.ToRevitImpl(out surfaceFlipped);
                case IwSurfOfRevolution revolution:
                    // Convert IwSurfOfRevolution to Revit RevolvedSurface
                    return revolution.ToRevitImpl(out surfaceFlipped);
                default:
                    // Reaching here is caught by the caller, which then uses the spline
                    // representation.
                    throw new NotSupportedException($"{surface.GetType().Name} is not supported");
            }
        }

        /// <summary>
        /// Converts an IwPlane to a Revit Plane.
        /// </summary>
        /// <param name="plane">The IwPlane to convert.</param>
        /// <param name="surfaceFlipped">Output parameter indicating if the surface normal is flipped.</param>
        /// <returns>A Revit Plane object.</returns>
        private static Plane ToRevitImpl(this IwPlane plane, out bool surfaceFlipped)
        {
            surfaceFlipped = false; // Assume the normal direction remains the same
            // The plane's Z axis is used as the normal, so the plane is never reported as flipped.
            var transform = plane.Position; // Get the plane's position in 3D space
            return Plane.CreateByNormalAndOrigin(transform.ZAxis.ToRevit(), transform.Origin.ToRevit()); // Create Revit Plane
        }

        /// <summary>
        /// Converts an IwCylinder to a Revit CylindricalSurface.
        /// </summary>
        /// <param name="cylinder">The IwCylinder to convert.</param>
        /// <param name="surfaceFlipped">Output parameter indicating if the surface normal is flipped.</param>
        /// <returns>A Revit CylindricalSurface object.</returns>
        private static CylindricalSurface ToRevitImpl(this IwCylinder cylinder, out bool surfaceFlipped)
        {
            // A cylinder with swapped U and V has its parameter directions exchanged, which
            // reverses the normal relative to Revit's cylinder.
            surfaceFlipped = cylinder.SwapUVFlag; // Check if U and V directions are swapped
            return CylindricalSurface.Create(cylinder.Position.ToRevit(), cylinder.Radius); // Create Revit CylindricalSurface
        }

        /// <summary>
        /// Converts an IwCone to a Revit Surface (either CylindricalSurface or RevolvedSurface).
        /// </summary>
        /// <param name="cone">The IwCone to convert.</param>
        /// <param name="uvDomain">The UV domain of the surface.</param>
        /// <param name="surfaceFlipped">Output parameter indicating if the surface normal is flipped.</param>
        /// <returns>A Revit Surface object.</returns>
        private static Surface ToRevitImpl(this IwCone cone, IwExtent2d uvDomain, out bool surfaceFlipped)
        {
            surfaceFlipped = cone.SwapUVFlag; // Check if U and V directions are swapped

            var position = cone.Position; // Get the cone's position in 3D space
            // A cone with no taper is a cylinder, and Revit's cylinder is used for it.
            if (cone.IsCylinder())
            {
                // If the cone is actually a cylinder, return a CylindricalSurface
                return CylindricalSurface.Create(position.ToRevit(), cone.BottomRadius);
            }

            // The angle parameter must be taken from the right direction, so the domain is swapped
            // the same way the surface swaps U and V.
            if (cone.SwapUVFlag)
            {
                // Adjust the UV domain if U and V directions are swapped
                uvDomain = uvDomain.GetSwapped();
            }

            cone.CreateGeneratorFromAngle(uvDomain.Min.x, out IwCurve generator); // Create generator curve
            // The generator is taken at the smallest angle in the domain and revolved about the
            // cone axis to give the same surface.
            Line revitGenerator = Line.CreateBound(generator.StartPoint.ToRevit(), generator.EndPoint.ToRevit()); // Convert to Revit Line
            return RevolvedSurface.Create(position.Origin.ToRevit(), position.ZAxis.ToRevit(), revitGenerator); // Create Revit RevolvedSurface
        }

        /// <summary>
        /// Converts an IwSurfOfRevolution to a Revit Surface.
        /// </summary>
        /// <param name="revolution">The IwSurfOfRevolution to convert.</param>
        /// <param name="surfaceFlipped">Output parameter indicating if the surface normal is flipped.</param>
        /// <returns>A Revit Surface object.</returns>
        private static Surface ToRevitImpl(this IwSurfOfRevolution revolution, out bool surfaceFlipped)
        {
            surfaceFlipped = revolution.SwapUVFlag; // Check if U and V directions are swapped

            var position = revolution.Position; // Get the surface's position in 3D space
            IwCurve curve = revolution.GetGenCurve(); // Get the profile curve
            var profile = curve.ToRevit(curve.NaturalInterval); // Convert the curve to Revit geometry
            // The kernel turns the generator about the Z axis of the position, as for the cone.
            return RevolvedSurface.Create(position.Origin.ToRevit(), position.ZAxis.ToRevit(), profile); // Create Revit RevolvedSurface
        }

        /// <summary>
        /// Converts an IwBSplineSurface to Revit BRepBuilderSurfaceGeometry.
        /// </summary>
        /// <param name="spline">The IwBSplineSurface to convert.</param>
        /// <param name="surfaceFlipped">Output parameter indicating if the surface normal is flipped.</param>
        /// <returns>A Revit BRepBuilderSurfaceGeometry object.</returns>
        private static BRepBuilderSurfaceGeometry ToRevitImpl(this IwBSplineSurface spline, out bool surfaceFlipped)
        {
            surfaceFlipped = false; // Assume the normal direction remains the same

            // Get the canonical representation of the spline surface
            List<IwVector3d> controlPoints = new List<IwVector3d>();
            List<int> uKnotMultiplicities = new List<int>();
            List<int> vKnotMultiplicities = new List<int>();
            List<double> uKnots = new List<double>();
            List<double> vKnots = new List<double>();
            List<double> weights = new List<double>();
            int uDegree = 0;
            int vDegree = 0;
            IwKnotType knotType = default;
            spline.GetCanonical(
                out uDegree,
                out vDegree,
                controlPoints,
                uKnotMultiplicities,
                vKnotMultiplicities,
                uKnots,
                vKnots,
                out knotType,
                weights);

            // Convert knots to Revit format
            List<double> revitUKnots = CoreToRevit.ToRevitKnots(uKnotMultiplicities, uKnots);
            // Revit expects every knot written out, so each knot is repeated by its multiplicity.
            List<double> revitVKnots = CoreToRevit.ToRevitKnots(vKnotMultiplicities, vKnots);

            // Weights are passed only for rational surfaces; the non-rational overload takes none.
            if (spline.IsRational())
            {
                // Create a rational NURBS surface in Revit
                return BRepBuilderSurfaceGeometry.CreateNURBSSurface(
                    uDegree,
                    vDegree,
                    revitUKnots,
                    revitVKnots,
                    controlPoints.ToRevit(),
                    weights,
                    false,
                    null);
            }
            else
            {
                // Create a non-rational NURBS surface in Revit
                return BRepBuilderSurfaceGeometry.CreateNURBSSurface(
                    uDegree,
                    vDegree,
                    revitUKnots,
                    revitVKnots,
                    controlPoints.ToRevit(),
                    false,
                    null);
            }
        }

        /// <summary>
        /// Converts an IwCurve to a Revit Curve.
        /// </summary>
        /// <param name="curve">The IwCurve to convert.</param>
        /// <param name="interval">The interval over which to convert the curve.</param>
        /// <returns>A Revit Curve object.</returns>
        private static Curve ToRevit(this IwCurve curve, IwExtent1d interval)
        {
            try
            {
                switch (curve)
                {
                    case IwLine line:
                        // Convert IwLine to Revit Line
                        return line.ToRevitImpl(interval);
                    case IwCircle circle:
                        // Convert IwCircle to Revit Arc
                        return circle.ToRevitImpl(interval);
                    case IwEllipse ellipse:
                        // Convert IwEllipse to Revit Ellipse
                        return ellipse.ToRevitImpl(interval);
                }
            }
            catch (Exception e)
            {
                // If conversion fails, fall back to spline representation
                QLog.LogWarning()?.Message($"Failed to convert {curve.GetType().Name} to Revit: {e}. Converting as spline...");
            }
            // Convert curve to spline representation as a last resort
            return curve.ToRevitImplAsSpline(interval);
        }

        /// <summary>
        /// Converts an IwLine to a Revit Line.
        /// </summary>
        /// <param name="line">The IwLine to convert.</param>
        /// <param name="interval">The interval over which to convert the line.</param>
        /// <returns>A Revit Line object.</returns>
        private static Line ToRevitImpl(this IwLine line, IwExtent1d interval)
        {
            // Only the part of the line inside the interval is kept; the ends are the points at
            // its two bounds.
            return Line.CreateBound(line.EvaluatePoint(interval.Min).ToRevit(), line.EvaluatePoint(interval.Max).ToRevit());
        }

        /// <summary>
        /// Converts an IwCircle to a Revit Arc.
        /// </summary>
        /// <param name="circle">The IwCircle to convert.</param>
        /// <param name="interval">The interval over which to convert the circle.</param>
        /// <returns>A Revit Arc object.</returns>
        private static Arc ToRevitImpl(this IwCircle circle, IwExtent1d interval)
        {
            // Three points fix the arc: the two interval ends and the point at the middle
            // parameter, which chooses the side of the circle.
            return Arc.Create(
                circle.EvaluatePoint(interval.Min).ToRevit(),
                circle.EvaluatePoint(interval.Max).ToRevit(),
                circle.EvaluatePoint(interval.Mid).ToRevit());
        }

        /// <summary>
        /// Converts an IwEllipse to a Revit Ellipse.
        /// </summary>
        /// <param name="ellipse">The IwEllipse to convert.</param>
        /// <param name="interval">The interval over which to convert the ellipse.</param>
        /// <returns>A Revit Curve object (Ellipse).</returns>
        private static Curve ToRevitImpl(this IwEllipse ellipse, IwExtent1d interval)
        {
            IwAxis2Placement position = ellipse.Position;

            // The interval bounds are converted from degrees to radians because the Revit ellipse
            // takes its start and end as angles in radians.
            return Ellipse.CreateCurve(
                position.Origin.ToRevit(),
                ellipse.XRadius,
                ellipse.YRadius,
                position.XAxis.ToRevit(), position.YAxis.ToRevit(),
                IwMath.DegreesToRadians(interval.Min),
                IwMath.DegreesToRadians(interval.Max));
        }

        /// <summary>
        /// Converts an IwCurve to a Revit Curve by approximating it as a spline.
        /// </summary>
        /// <param name="curve">The IwCurve to convert.</param>
        /// <param name="interval">The interval over which to convert the curve.</param>
        /// <returns>A Revit Curve object.</returns>
        private static Curve ToRevitImplAsSpline(this IwCurve curve, IwExtent1d interval)
        {
            IwCurve inputCurve = curve;

            // The curve is trimmed only when the interval differs from its natural range by more
            // than 1e-10, so a curve used whole is not copied.
            if (!ExtentCompare.Equal(curve.NaturalInterval, interval, 1e-10))
            {
                // Trim the curve to the specified interval if necessary
                inputCurve = curve.MakeTrimmedCopy(interval);
            }

            // Convert the curve to a NURBS curve
            IwBSplineCurve spline = inputCurve.GetNURBS(false);

            List<IwVector3d> controlPoints = new List<IwVector3d>();
            List<int> knotMultiplicities = new List<int>();
            List<double> knots = new List<double>();
            List<double> weights = new List<double>();
            byte isPeriodic = 0;
            int degree = 0;
            IwBSplineCurveForm curveForm = default;
            IwKnotType knotType = default;
            spline.GetCanonical(
                out isPeriodic,
                out degree,
                controlPoints,
                out curveForm,
                knotMultiplicities,
                knots,
                out knotType,
                weights);

            // Check if the spline's ends are clamped
            bool endsClamped = knotMultiplicities[0] == degree + 1 && knotMultiplicities[knotMultiplicities.Count - 1] == degree + 1;
            // Interior knots may repeat at most degree times; more would be treated as not
            // clamped and sent through approximation.
            for (int i = 1; i < knotMultiplicities.Count - 1; i++)
            {
                endsClamped &= knotMultiplicities[i] <= degree;
            }

            // If the spline is not clamped, approximate it to produce a clamped spline
            if (!endsClamped)
            {
                // ApproximateCurveG2 only outputs clamped splines
                double approximationError = 0;
                // The approximation produces a clamped spline of the same degree, with as many
                // control points as the spline had before, minus one.
                spline.ApproximateCurveG2(1e-10, degree, IwCurveParameterizationType.Centripetal, 1, controlPoints.Count - 1, out spline, out approximationError);
                spline.GetCanonical(
                    out isPeriodic,
                    out degree,
                    controlPoints,
                    out curveForm,
                    knotMultiplicities,
                    knots,
                    out knotType,
                    weights);
            }

            // Convert knots to Revit format
            List<double> revitKnots = CoreToRevit.ToRevitKnots(knotMultiplicities, knots);

            // Weights are passed only for rational splines; the other overload builds a polynomial
            // spline.
            if (spline.IsRational)
            {
                // Create a rational NURBS curve in Revit
                return NurbSpline.CreateCurve(degree, revitKnots, controlPoints.ToRevit(), weights);
            }
            else
            {
                // Create a non-rational NURBS curve in Revit
                return NurbSpline.CreateCurve(degree, revitKnots, controlPoints.ToRevit());
            }
        }

        #endregion
    }
}
