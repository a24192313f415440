/*
 * Checks that each B-rep edge carries the kind of curve that its adjacent analytic surfaces imply,
 * and reports mismatches as defects of Information severity. ProcessValidation counts the faces
 * around the edge. With one face, it dispatches through a table keyed on the surface type. With
 * two faces, it dispatches through a table keyed on the ordered pair of surface types. Any other
 * face count yields nothing. Both tables are static, built lazily under their own lock and shared
 * by every instance, while the angular tolerance is per instance and is passed into the two-face
 * handlers. All methods here are iterators, so nothing is checked until the caller enumerates the
 * defects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using OblaVio.MathUtilities;

namespace OblaVio.BrepValidation.Edge
{
    /// <summary>
    /// Validator class responsible for validation of brep edge analytical shape
    /// </summary>
    internal class EdgeAnalyticsValidator : ValidatorBase<IwEdge>
    {
        /// <summary>
        /// Holds the square of the angular tolerance in radians, halved, which is the small-angle
        /// form of one minus the cosine. For AngleTolDegrees = 1, that is 0.017453² / 2 ≈
        /// 0.0001523. ValidatePlaneCone turns it back into an angle with Math.Sqrt(tol * 2).
        /// </summary>
        private readonly double _isParallelTol;
        /// <summary>
        /// Guards the one-time creation of the single-face table.
        /// </summary>
        private static object _lock1Face = new object();
        /// <summary>
        /// Guards the one-time creation of the two-face table, separately from the single-face
        /// lock, so that building one table never waits on the other.
        /// </summary>
        private static object _lock2Faces = new object();
        /// <summary>
        /// Maps a surface's exact runtime type to its seam check. The map stays null until the
        /// first single-face edge is seen.
        /// </summary>
        private static Dictionary<Type, Func<IwEdge, IwFace, IEnumerable<Defect>>> _1FaceMethodsMap = null;
        /// <summary>
        /// Maps an ordered pair of exact surface types to a two-face check. Mixed pairs are
        /// registered in both orders, so each handler must find out for itself which face holds
        /// which surface.
        /// </summary>
        private static Dictionary<(Type, Type), Func<IwEdge, IwFace, IwFace, double, IEnumerable<Defect>>> _2FacesMethodsMap = null;

        public EdgeAnalyticsValidator(ValidatorOptions options) : base(options, DefectSeverity.Information)
        {
            // Computes the value once per instance, because every two-face check compares axes
            // against the same threshold.
            _isParallelTol = Math.Pow(IwMath.DegreesToRadians(options.AngleTolDegrees), 2) / 2;
        }

        /// <summary>
        /// Routes the edge by the number of faces that share it. An edge with no faces, or with
        /// three or more, produces no defects.
        /// </summary>
        protected override IEnumerable<Defect> ProcessValidation(IwEdge edge)
        {
            var faces = new List<IwFace>();
            edge.GetFaces(faces);
            // A single adjacent face is the case the seam checks handle, so the method stops here
            // and never reaches the pair logic.
            if (faces.Count == 1)
            {
                var face = faces[0];
                foreach (var defect in ProcessSeamEdgeValidationImpl(edge, face))
                    yield return defect;
                yield break;
            }
            // This guard also ensures that faces[0] and faces[1] exist before they are indexed
            // below.
            if (faces.Count != 2)
                yield break;
            var first = faces[0];
            var second = faces[1];
            foreach (var defect in ProcessValidationImpl(edge, first, second))
                yield return defect;
        }

        /// <summary>
        /// Runs a seam check only when the face's surface is analytic and its exact type has an
        /// entry in the single-face table. Otherwise it yields nothing.
        /// </summary>
        protected IEnumerable<Defect> ProcessSeamEdgeValidationImpl(IwEdge edge, IwFace face)
        {
            if (face.Surface.IsAnalyticSurface())
            {
                var validationMethod = GetValidationMethod(face);
                if (validationMethod != null)
                    foreach (var defect in validationMethod(edge, face))
                        yield return defect;
            }
        }

        /// <summary>
        /// Uses double-checked lazy creation. The unlocked null test skips the lock once the table
        /// exists, and ??= inside the lock prevents two threads from both building it.
        /// </summary>
        private static Func<IwEdge, IwFace, IEnumerable<Defect>> GetValidationMethod(IwFace face)
        {
            if (_1FaceMethodsMap == null)
            {
                lock (_lock1Face)
                {
                    // Cylinders and cones share one handler, because both checks require the seam
                    // to be an IwLine.
                    _1FaceMethodsMap ??= new Dictionary<Type, Func<IwEdge, IwFace, IEnumerable<Defect>>> {
                            { typeof(IwCylinder), ValidateSeamOnCone },
                            { typeof(IwCone), ValidateSeamOnCone },
                            { typeof(IwSphere), ValidateSeamOnSphere },
                            { typeof(IwTorus), ValidateSeamOnTorus }
                        };
                }
            }

            // The lookup uses GetType(), so it matches exact types only. A subclass of a listed
            // surface finds no entry and gets no seam check.
            return _1FaceMethodsMap.TryGetValue(face.Surface.GetType(), out var result) ? result : null;
        }

        /// <summary>
        /// Flags a seam edge that is not an IwLine. Edges that are not seams of this surface pass
        /// without a defect.
        /// </summary>
        private static IEnumerable<Defect> ValidateSeamOnCone(IwEdge edge, IwFace face)
        {
            // An analytic curve of the wrong kind is reported as AnalyticEdgeIsNotValid. A
            // non-analytic curve is reported as EdgeIsNotAnalyticallyCorrect. Every check below
            // uses the same rule.
            if (edge.IsSeam(face.Surface) && !(edge.Curve is IwLine))
                yield return new Defect(edge.Curve.IsAnalytic ? DefectType.AnalyticEdgeIsNotValid : DefectType.EdgeIsNotAnalyticallyCorrect, edge,
                    $"Seam edge on cone or cylinder should have a curve of IwLine type (actual type is {edge.Curve.GetType().Name})");
        }

        /// <summary>
        /// On a sphere, a seam is expected to be an IwCircle.
        /// </summary>
        private static IEnumerable<Defect> ValidateSeamOnSphere(IwEdge edge, IwFace face)
        {
            if (edge.IsSeam(face.Surface) && !(edge.Curve is IwCircle))
                yield return new Defect(edge.Curve.IsAnalytic ? DefectType.AnalyticEdgeIsNotValid : DefectType.EdgeIsNotAnalyticallyCorrect, edge,
                    $"Seam edge on sphere should have a curve of IwCircle type (actual type is {edge.Curve.GetType().Name})");
        }

        /// <summary>
        /// On a torus, a seam is likewise expected to be an IwCircle.
        /// </summary>
        private static IEnumerable<Defect> ValidateSeamOnTorus(IwEdge edge, IwFace face)
        {
            if (edge.IsSeam(face.Surface) && !(edge.Curve is IwCircle))
                yield return new Defect(edge.Curve.IsAnalytic ? DefectType.AnalyticEdgeIsNotValid : DefectType.EdgeIsNotAnalyticallyCorrect, edge,
                    $"Seam edge on torus should have a curve of IwCircle type (actual type is {edge.Curve.GetType().Name})");
        }

        /// <summary>
        /// Both surfaces must be analytic before the pair table is consulted. If either is not, the
        /// edge is skipped.
        /// </summary>
        protected IEnumerable<Defect> ProcessValidationImpl(IwEdge edge, IwFace face, IwFace otherFace)
        {
            if (face.Surface.IsAnalyticSurface() && otherFace.Surface.IsAnalyticSurface())
            {
                var validationMethod = GetValidationMethod(face, otherFace);
                if (validationMethod != null)
                    foreach (var defect in validationMethod(edge, face, otherFace, _isParallelTol))
                        yield return defect;
            }
        }

        /// <summary>
        /// Builds its table with the same double-checked pattern as the single-face lookup.
        /// </summary>
        private static Func<IwEdge, IwFace, IwFace, double, IEnumerable<Defect>> GetValidationMethod(IwFace face, IwFace otherFace)
        {
            if (_2FacesMethodsMap == null)
            {
                lock (_lock2Faces)
                {
                    _2FacesMethodsMap ??= new Dictionary<(Type type, Type otherType), Func<IwEdge, IwFace, IwFace, double, IEnumerable<Defect>>> {
                            { (typeof(IwPlane), typeof(IwPlane)), ValidateBSPlaneBSPlane },
                            { (typeof(IwPlane), typeof(IwCylinder)), ValidatePlaneCylinder },
                            { (typeof(IwCylinder), typeof(IwPlane)), ValidatePlaneCylinder },
                            { (typeof(IwPlane), typeof(IwCone)), ValidatePlaneCone },
                            { (typeof(IwCone), typeof(IwPlane)), ValidatePlaneCone },
                            { (typeof(IwPlane), typeof(IwSphere)), ValidatePlaneSphere },
                            { (typeof(IwSphere), typeof(IwPlane)), ValidatePlaneSphere },
                            { (typeof(IwPlane), typeof(IwTorus)), ValidatePlaneTorus },
                            { (typeof(IwTorus), typeof(IwPlane)), ValidatePlaneTorus },

                            { (typeof(IwCylinder), typeof(IwCylinder)), ValidateCylinderCylinder },
                            { (typeof(IwCylinder), typeof(IwCone)), ValidateCylinderCone },
                            { (typeof(IwCone), typeof(IwCylinder)), ValidateCylinderCone },
                            { (typeof(IwCylinder), typeof(IwSphere)), ValidateCylinderSphere },
                            { (typeof(IwSphere), typeof(IwCylinder)), ValidateCylinderSphere },
                            { (typeof(IwCylinder), typeof(IwTorus)), ValidateCylinderTorus },
                            { (typeof(IwTorus), typeof(IwCylinder)), ValidateCylinderTorus },

                            { (typeof(IwCone), typeof(IwCone)), ValidateConeCone },
                            { (typeof(IwCone), typeof(IwSphere)), ValidateConeSphere },
                            { (typeof(IwSphere), typeof(IwCone)), ValidateConeSphere },
                            { (typeof(IwCone), typeof(IwTorus)), ValidateConeTorus },
                            { (typeof(IwTorus), typeof(IwCone)), ValidateConeTorus },

                            { (typeof(IwSphere), typeof(IwSphere)), ValidateSphereSphere },
                            { (typeof(IwSphere), typeof(IwTorus)), ValidateSphereTorus },
                            { (typeof(IwTorus), typeof(IwSphere)), ValidateSphereTorus },

                            { (typeof(IwTorus), typeof(IwTorus)), ValidateTorusTorus }
                        };
                }
            }

            // The key is the ordered pair of exact runtime types. A pair with no entry returns
            // null, and the caller then yields nothing.
            return _2FacesMethodsMap.TryGetValue((face.Surface.GetType(), otherFace.Surface.GetType()), out var result) ? result : null;
        }

        /// <summary>
        /// When the two plane normals are not parallel or antiparallel, the planes meet in a
        /// straight line, so the edge must be an IwLine. Parallel planes receive no check.
        /// </summary>
        private static IEnumerable<Defect> ValidateBSPlaneBSPlane(IwEdge edge, IwFace face, IwFace otherFace, double tol)
        {
            var plane = (IwPlane)face.Surface;
            var otherPlane = (IwPlane)otherFace.Surface;
            if (!plane.Position.ZAxis.IsBiparallel(otherPlane.Position.ZAxis, tol))
                if (!(edge.Curve is IwLine))
                    yield return new Defect(edge.Curve.IsAnalytic ? DefectType.AnalyticEdgeIsNotValid : DefectType.EdgeIsNotAnalyticallyCorrect, edge,
                        @"Edge between two planar faces should have IwLine curve.");
        }

        /// <summary>
        /// Returns the placement of a plane or an analytic surface. Plane is tested first, so the
        /// plane case wins for a plane. Any other surface gets a new IwAxis2Placement(false).
        /// </summary>
        private static IwAxis2Placement Position(IwSurface surface)
        {
            switch (surface)
            {
                case IwPlane plane:
                    return plane.Position;
                case IwAnalyticSurface analyticSurface:
                    return analyticSurface.Position;
                default:
                    return new IwAxis2Placement(false);
            }
        }

        private static IEnumerable<Defect> ValidatePlaneCylinder(IwEdge edge, IwFace face, IwFace otherFace, double tol)
        {
            // Picks the plane's placement and the cylinder's placement whichever face holds each,
            // because the table sends both orders to this handler.
            var firstPosition = face.Surface is IwPlane ? Position(face.Surface) : Position(otherFace.Surface);
            var secondPosition = face.Surface is IwCylinder ? Position(face.Surface) : Position(otherFace.Surface);

            var firstZAxis = firstPosition.ZAxis;
            var secondZAxis = secondPosition.ZAxis;
            // Biparallel is tested first, then perpendicular. Only an axis that is neither one
            // falls through to the ellipse case.
            if (firstZAxis.IsBiparallel(secondZAxis, tol))
            {
                // plane is perpendicular to the axis, the edge is circle
                if (!(edge.Curve is IwCircle))
                    yield return new Defect(edge.Curve.IsAnalytic ? DefectType.AnalyticEdgeIsNotValid : DefectType.EdgeIsNotAnalyticallyCorrect, edge,
                        $"Edge between planar and cylindrical faces, which normal and axis vectors are biparallel, should have curve of IwCircle type (actual type is {edge.Curve.GetType().Name}).");
            }
            else if (firstZAxis.IsPerpendicular(secondZAxis, tol))
            {
                // plane is parallel to cylinder's main axis and edge is straight line
                if (!(edge.Curve is IwLine))
                    yield return new Defect(edge.Curve.IsAnalytic ? DefectType.AnalyticEdgeIsNotValid : DefectType.EdgeIsNotAnalyticallyCorrect, edge,
                        $"Edge between planar and cylindrical faces, which normal and axis vectors are perpendicular, should have curve of IwLine type (actual type is {edge.Curve.GetType().Name}).");
            }
            else
            {
                // edge is ellipse or circle and lays on plane
                if (!(edge.Curve is IwEllipse))
                    yield return new Defect(edge.Curve.IsAnalytic ? DefectType.AnalyticEdgeIsNotValid : DefectType.EdgeIsNotAnalyticallyCorrect, edge,
                        $"Edge between planar and cylindrical faces, which normal and axis vectors are not biparallel and perpendicular, should have curve of IwEllipse type (actual type is {edge.Curve.GetType().Name}).");
                else if (edge.Curve is IwCircle)
                    yield return new Defect(DefectType.EdgeIsNotAnalyticallyCorrect, edge,
                        @"Edge is circular, but should be elliptical (on non-biparallel and non-perpendicular intersection of planar and cylindrical faces))");
            }
        }

        /// <summary>
        /// Computes the half-angle from the radius drop over the height. For BottomRadius 2,
        /// TopRadius 1 and Height 1, this gives atan(1) = π/4. A surface that is not a cone gives
        /// 0.
        /// </summary>
        private static double GetConeSemiAngleRadians(IwSurface surface) => surface is IwCone cone ? Math.Atan((cone.BottomRadius - cone.TopRadius) / cone.Height) : 0;

        /// <summary>
        /// Returns null for a surface that is not a cone, which lets the vertex test below skip
        /// itself.
        /// </summary>
        private static IwVector3d? GetConeVertex(IwSurface surface) => (surface as IwCone)?.Vertex();

        private static IEnumerable<Defect> ValidatePlaneCone(IwEdge edge, IwFace face, IwFace otherFace, double tol)
        {
            // Uses the loosest of the edge and face tolerances for the point-on-plane test.
            var tolerance = Math.Max(edge.Tolerance, Math.Max(face.Tolerance, otherFace.Tolerance));
            // Orders the surfaces as plane first, cone second, whichever face holds each.
            var (plane, cone) = face.Surface is IwPlane ? (face.Surface, otherFace.Surface) : (otherFace.Surface, face.Surface);
            var planePosition = Position(plane);
            var conePosition = Position(cone);
            var semiAngleRadians = GetConeSemiAngleRadians(cone);
            var vertex = GetConeVertex(cone);

            var planeZAxis = planePosition.ZAxis;
            var coneZAxis = conePosition.ZAxis;
            //angle between the plane normal and the cone line
            var angle = Math.PI / 2;
            // The angle between the plane normal and the cone axis is folded into [0, π/2] on the
            // next line. This makes the result independent of which way either vector points.
            var angle1 = planeZAxis.AngleBetweenInRadians(coneZAxis);
            if (angle1 > angle) angle1 = Math.PI - angle1;
            // Adds the half-angle to the folded angle. A sum below π/2 gives an ellipse and a sum
            // above π/2 gives a hyperbola. For a folded angle of 30° and a half-angle of 45°, the
            // sum is 75°, an ellipse. For 60° and 45°, the sum is 105°, a hyperbola.
            var angle2 = angle1 + Math.Abs(semiAngleRadians);

            // Recovers the angular tolerance in radians from the squared form. For example, sqrt(2
            // × 0.0001523) ≈ 0.017453, which is 1°.
            var angleTol = Math.Sqrt(tol * 2);

            // The vertex test runs first. A plane through the apex cuts the cone in straight lines
            // whatever its tilt, so this case must win over every angle test below.
            if (vertex.HasValue && vertex.Value.IsOnPlane(planePosition.Origin, planePosition.ZAxis, tolerance))
            {
                // edge is straight line: cone line intersect the plane in the vertex exactly
                if (edge.Curve is not IwLine)
                    yield return new Defect(edge.Curve.IsAnalytic ? DefectType.AnalyticEdgeIsNotValid : DefectType.EdgeIsNotAnalyticallyCorrect, edge,
                        $"Edge between planar and conic faces, passing through the cone vertex, should have curve of IwLine type (actual type is {edge.Curve.GetType().Name}).");
            }
            else if (planeZAxis.IsBiparallel(coneZAxis, tol))
            {
                //edge is circle of undisplaced center
                if (edge.Curve is not IwCircle)
                    yield return new Defect(edge.Curve.IsAnalytic ? DefectType.AnalyticEdgeIsNotValid : DefectType.EdgeIsNotAnalyticallyCorrect, edge,
                        $"Edge between planar and conic faces, which normal and axis vectors are biparallel, should have curve of IwCircle type (actual type is {edge.Curve.GetType().Name}).");
            }
            else if (DoubleCompare.Less(angle2, angle, angleTol))
            {
                //edge is ellipse
                if (edge.Curve is not IwEllipse)
                    yield return new Defect(edge.Curve.IsAnalytic ? DefectType.AnalyticEdgeIsNotValid : DefectType.EdgeIsNotAnalyticallyCorrect, edge,
                        $"Edge between planar and conic faces, sum of which angles is less than PI/2, should have curve of IwEllipse type (actual type is {edge.Curve.GetType().Name}).");
            }
            else if (DoubleCompare.Greater(angle2, angle, angleTol))
            {
                //edge is hyperbole
                if (edge.Curve is not IwHyperbola)
                    yield return new Defect(edge.Curve.IsAnalytic ? DefectType.AnalyticEdgeIsNotValid : DefectType.EdgeIsNotAnalyticallyCorrect, edge,
                        $"Edge between planar and conic faces, sum of which angles is greater than PI/2, should have curve of IwHyperbola type (actual type is {edge.Curve.GetType().Name}).");
            }
            else
            {
                // This branch is reached only when the sum lies within angleTol of π/2. Here a
                // much tighter 1e-10 comparison decides whether an ellipse or a hyperbola is also
                // acceptable besides a parabola. Only a sum that is equal at that precision
                // demands an IwParabola.
                if (DoubleCompare.Less(angle2, angle, 1e-10))
                {
                    //edge is parabola or ellipse
                    if (edge.Curve is not IwParabola and not IwEllipse)
                        yield return new Defect(edge.Curve.IsAnalytic ? DefectType.AnalyticEdgeIsNotValid : DefectType.EdgeIsNotAnalyticallyCorrect, edge,
                            $"Edge between planar and conic faces, which angles are almost supplementaryor their sum is slightly less than PI/2, should have curve of IwParabole or IwEllipse types (actual type is {edge.Curve.GetType().Name}).");
                }
                else if (DoubleCompare.Greater(angle2, angle, 1e-10))
                {
                    //edge is parabola or hyperbole
                    if (edge.Curve is not IwParabola and not IwHyperbola)
                        yield return new Defect(edge.Curve.IsAnalytic ? DefectType.AnalyticEdgeIsNotValid : DefectType.EdgeIsNotAnalyticallyCorrect, edge,
                            $"Edge between planar and conic faces, which angles are almost supplementaryor their sum if slightly greater than PI/2, should have curve of IwParabola or IwHyperbola types (actual type is {edge.Curve.GetType().Name}).");
                }
                else if (edge.Curve is not IwParabola)
                    yield return new Defect(edge.Curve.IsAnalytic ? DefectType.AnalyticEdgeIsNotValid : DefectType.EdgeIsNotAnalyticallyCorrect, edge,
                        $"Edge between planar and conic faces, which angles are supplementary, should have curve of IwParabola type (actual type is {edge.Curve.GetType().Name}).");
            }
        }

        /// <summary>
        /// Returns the sphere's radius, or 0 for any other surface.
        /// </summary>
        private static double GetSphereRadius(IwSurface surface) => surface is IwSphere sphere ? sphere.Radius : 0;

        /// <summary>
        /// Any plane cuts a sphere in a circle, so the curve type is checked without looking at
        /// orientation.
        /// </summary>
        private static IEnumerable<Defect> ValidatePlaneSphere(IwEdge edge, IwFace face, IwFace otherFace, double tol)
        {
            if (edge.Curve is not IwCircle)
                yield return new Defect(edge.Curve.IsAnalytic ? DefectType.AnalyticEdgeIsNotValid : DefectType.EdgeIsNotAnalyticallyCorrect, edge,
                    $"Edge between planar and spherical faces should have curve of IwCircle type (actual type is {edge.Curve.GetType().Name}).");
        }

        /// <summary>
        /// The plane and torus pairing is registered, but this handler yields no defects for either
        /// order.
        /// </summary>
        private static IEnumerable<Defect> ValidatePlaneTorus(IwEdge edge, IwFace face, IwFace otherFace, double tol)
        {
            yield break;
        }

        /// <summary>
        /// Returns the cylinder's radius, or 0 for any other surface.
        /// </summary>
        private static double GetCylinderRadius(IwSurface surface) => surface is IwCylinder cylinder ? cylinder.Radius : 0;

        /// <summary>
        /// Cylinder pairs reach this handler and produce no defects.
        /// </summary>
        private static IEnumerable<Defect> ValidateCylinderCylinder(IwEdge edge, IwFace face, IwFace otherFace, double tol)
        {
            yield break;
        }

        /// <summary>
        /// Cylinder and cone pairs, in either order, produce no defects.
        /// </summary>
        private static IEnumerable<Defect> ValidateCylinderCone(IwEdge edge, IwFace face, IwFace otherFace, double tol)
        {
            yield break;
        }

        /// <summary>
        /// Cylinder and sphere pairs, in either order, produce no defects.
        /// </summary>
        private static IEnumerable<Defect> ValidateCylinderSphere(IwEdge edge, IwFace face, IwFace otherFace, double tol)
        {
            yield break;
        }

        /// <summary>
        /// Returns the torus radii as a (major, minor) tuple, or (0, 0) for any other surface.
        /// </summary>
        private static (double major, double minor) GetTorusMajorMinorRadiuses(IwSurface surface) => surface is IwTorus torus ? (torus.MajorRadius, torus.MinorRadius) : (0, 0);

        /// <summary>
        /// Cylinder and torus pairs, in either order, produce no defects.
        /// </summary>
        private static IEnumerable<Defect> ValidateCylinderTorus(IwEdge edge, IwFace face, IwFace otherFace, double tol)
        {
            yield break;
        }

        /// <summary>
        /// Cone pairs produce no defects.
        /// </summary>
        private static IEnumerable<Defect> ValidateConeCone(IwEdge edge, IwFace face, IwFace otherFace, double tol)
        {
            yield break;
        }

        /// <summary>
        /// Cone and sphere pairs, in either order, produce no defects.
        /// </summary>
        private static IEnumerable<Defect> ValidateConeSphere(IwEdge edge, IwFace face, IwFace otherFace, double tol)
        {
            yield break;
        }

        /// <summary>
        /// Cone and torus pairs, in either order, produce no defects.
        /// </summary>
        private static IEnumerable<Defect> ValidateConeTorus(IwEdge edge, IwFace face, IwFace otherFace, double tol)
        {
            yield break;
        }

        /// <summary>
        /// Two spheres meet in a circle, so the edge must be an IwCircle whatever their centres and
        /// radii.
        /// </summary>
        private static IEnumerable<Defect> ValidateSphereSphere(IwEdge edge, IwFace face, IwFace otherFace, double tol)
        {
            if (edge.Curve is not IwCircle)
                yield return new Defect(edge.Curve.IsAnalytic ? DefectType.AnalyticEdgeIsNotValid : DefectType.EdgeIsNotAnalyticallyCorrect, edge,
                    $"Edge between two spherical faces should have curve of IwCircle type (actual type is {edge.Curve.GetType().Name}).");
        }

        /// <summary>
        /// Sphere and torus pairs, in either order, produce no defects.
        /// </summary>
        private static IEnumerable<Defect> ValidateSphereTorus(IwEdge edge, IwFace face, IwFace otherFace, double tol)
        {
            yield break;
        }

        /// <summary>
        /// Torus pairs produce no defects.
        /// </summary>
        private static IEnumerable<Defect> ValidateTorusTorus(IwEdge edge, IwFace face, IwFace otherFace, double tol)
        {
            yield break;
        }
    }
}
