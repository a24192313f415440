/*
 * Finds the floor boundary around a picked point, keeps the boundary edges that lie on faces of
 * their bounding entities, derives candidate placements of a planar profile, and sweeps the chosen
 * placement along those edges to build baseboard solids. GetBaseboardInformation must run first.
 * Its BaseboardInformation result is then passed with a variant index either to
 * CreateBaseboardBreps, which only builds the solids, or to CreateBaseboard, which also writes
 * them into the model. Tolerance and opening size are scaled from the model's OneMeter, so they
 * follow the model units. The nested ProfileAnalyzer uses the floor and wall normals at the first
 * boundary edge to produce the list of profile transforms.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using Obtevia;
using Obtevia.CalculationBasis;
using Obtevia.GeometryOperations;
using Obtevia.MeshModel;
using Obtevia.MicroIfc;
using OblaVio;
using OblaVio.BrepAnalysis;
using OblaVio.BrepVariants;
using OblaVio.MathUtilities;
using OblaVio.Profiles;
using OblaVio.QColor;
using OblaVio.SurfaceAnalysis;
using OblaVio.Sweeping;
using OblaVio.Transformations;
using static Obtevia.GeometryTable;
using static Obtevia.Library.MaterialTable;

namespace Obtevia.Procedures {
    public sealed partial class AddBaseboardHelper {
        #region IBaseboardInformation

        /// <summary>
        /// Exposes only the number of profile variants, so callers can pick a valid index from 0 to
        /// VariantsCount - 1 without seeing the geometry.
        /// </summary>
        public interface IBaseboardInformation {
            int VariantsCount { get; }
        }

        /// <summary>
        /// Holds everything computed once per picked point, so several variants can be built or
        /// previewed without recalculating the boundary. WallSurfaces has one entry per boundary
        /// edge, in the same order.
        /// </summary>
        public sealed class BaseboardInformation : IBaseboardInformation {
            public readonly TransformSRT2D[] ProfileVariants;
            public readonly Profile2D Profile2D;
            public readonly IEnumerable<Edge> BoundaryEdges;
            public readonly IwSurface[] WallSurfaces;
            public readonly QGuid Floor;

            public BaseboardInformation(TransformSRT2D[] profileVariants, Profile2D profile2D,
                IEnumerable<Edge> boundaryEdges, IwSurface[] wallSurfaces, QGuid floor) {
                ProfileVariants = profileVariants;
                Profile2D = profile2D;
                BoundaryEdges = boundaryEdges;
                WallSurfaces = wallSurfaces;
                Floor = floor;
            }

            /// <summary>
            /// Explicit implementation, so the count is reachable only through the interface type.
            /// </summary>
            int IBaseboardInformation.VariantsCount => ProfileVariants.Length;
        }

        #endregion IBaseboardInformation

        #region private fields

        private readonly Model _model;

        /// <summary>
        /// Optional random source handed to CreateIfcProduct when new products are created. It may
        /// be null because the constructor defaults it.
        /// </summary>
        private readonly MT19937 _twister;

        #endregion private fields

        #region public constructors

        public AddBaseboardHelper(Model modelContext, MT19937 twister = null) {
            _model = modelContext;
            _twister = twister;
        }

        #endregion public constructors

        #region public methods

        /// <summary>
        /// Calculates all relevant information for basic boards.
        /// </summary>
        /// <returns>Base board information, empty if not successful, and <see cref="CalculationError"/>.</returns>
        public async Task<(IBaseboardInformation information, CalculationError? calcError)>
            GetBaseboardInformation(QGuid floor, IwVector3d pointOnFloor, FullSubentPath profileFsp,
                ScopeFilter scopeFilter, Func<Task<bool>> isCanceledWithYield) {
            // --- Step 1: Create boundary around provided point (usually from the face the user selected)
            Boundary? boundary = await CalculateBoundary(floor, pointOnFloor, scopeFilter, isCanceledWithYield);
            // Each failed step returns null information with an error that names the floor. The
            // profile step is the exception: its error names the profile's product.
            if (boundary == null) {
                return (null, new CalculationError(QLogLevel.Error, "Failed to find boundary for baseboard", null, floor));
            }

            double tolerance = await GetLinearTolerance();

            // --- Step 2: Find boundary edges that belong to the entity selected by the user
            // As we create the boundary the boundary builder also created a reference brep that contains
            // all surfaces/faces that are used to form the boundary
            var boundaryEdges = await FindBoundaryEdges(boundary, tolerance);
            if (boundaryEdges.Count == 0) {
                return (null, new CalculationError(QLogLevel.Error, "Can't get at least one boundary edge for baseboard", null, floor));
            }


            // --- Step 3: Create a profile analyzer based on the first boundary edge
            var profileAnalyzer = await GetProfileAnalyzer(boundaryEdges[0], boundary, tolerance);
            // Null when the boundary brep has no faces or when a normal can't be found at the
            // first edge's start point. That first edge alone, in map enumeration order, defines
            // the floor and wall normals for every variant.
            if (profileAnalyzer == null) {
                return (null, new CalculationError(QLogLevel.Error, "Can't create profile analyzer", null, floor));
            }

            // --- Step 4: Get profile
            var profile2D = await GetProfile(profileFsp);
            // GetProfile returns null when the selected face is not planar.
            if (profile2D == null) {
                return (null, new CalculationError(QLogLevel.Error, "Can't get profile from entity", null, profileFsp.ProductGuid));
            }

            // --- Step 5: Create several variants of the profile: different rotations, different positions
            var profileVariants = profileAnalyzer.GenerateProfileVariants(profile2D);

            // --- Step 6: Create surfaces on which the boundary edges are located to calculate the plane normal
            var wallSurfaces = await GetWallSurfaces(boundary, boundaryEdges);

            // An empty variant array still counts as success here, so callers must check
            // VariantsCount before choosing an index.
            return (new BaseboardInformation(profileVariants, profile2D, boundaryEdges, wallSurfaces, floor), null);
        }

        /// <summary>
        /// Applies the chosen variant transform to the stored profile and sweeps it along the
        /// stored edges. Only BaseboardInformation instances are accepted; any other
        /// implementation, or null, gives an error. A variantIndex outside 0..VariantsCount-1
        /// throws IndexOutOfRangeException from the array access.
        /// </summary>
        public async Task<(List<Brep>, CalculationError?)> CreateBaseboardBreps(IBaseboardInformation information,
            int variantIndex) {
            if (information is not BaseboardInformation info) {
                return (null, new CalculationError(QLogLevel.Error, "Invalid base board information"));
            }

            var profileVariant = info.ProfileVariants[variantIndex];
            var profile2D = info.Profile2D;
            profile2D = profile2D.GetTransformed(profileVariant);

            var baseBoarsBreps = await CreateBaseboardBreps(info.BoundaryEdges, info.WallSurfaces, profile2D);
            return baseBoarsBreps;
        }

        /// <nullable>If != null, the base board creation failed</nullable>
        public async Task<CalculationError?> CreateBaseboard(IBaseboardInformation information, int variantIndex,
            Library.MaterialTable.Material material) {
            if (information is not BaseboardInformation info) {
                return new CalculationError(QLogLevel.Error, "Invalid base board information");
            }
            // SaveToModel runs only after every sweep has succeeded, so a failed sweep leaves the
            // model untouched. Null is returned on success.
            var (breps, error) = await CreateBaseboardBreps(information, variantIndex);
            if (error != null) {
                return error;
            }

            await SaveToModel(info.Floor, breps, material);
            return null;
        }

        #endregion public methods

        #region private methods

        /// <summary>
        /// Builds one wall surface per edge, in the same index order. Each surface is moved by its
        /// entity's brep transformation, out of that brep's local coordinates. Every edge must be a
        /// key of EdgeToBoundingMap; edges from FindBoundaryEdges come from that map.
        /// </summary>
        private static async Task<IwSurface[]> GetWallSurfaces(Boundary boundary, IReadOnlyList<Edge> edges) {
            var wallSurfaces = new IwSurface[edges.Count];
            for (var idx = 0; idx < edges.Count; idx++) {
                var (face, transformation) = await GetFaceAndTransformFromBoundingInfo(boundary.EdgeToBoundingMap[edges[idx]]);
                var surface = face.GetSurface();
                wallSurfaces[idx] = surface.GetTransformed(transformation);
            }

            return wallSurfaces;
        }

        /// <summary>
        /// Uses the first face of the boundary brep as the floor surface and the bounding face of
        /// the given edge as the wall surface. The wall is transformed the same way as in
        /// GetWallSurfaces. Both normals are evaluated at the edge's start point.
        /// </summary>
        private static async Task<ProfileAnalyzer?> GetProfileAnalyzer(Edge boundaryEdge, Boundary boundary, double tolerance) {
            var edgeCurve = boundaryEdge.GetEdgeCurve();
            var edgePosition = edgeCurve.StartPoint;

            var faces = boundary.Brep.GetFaces();
            if (faces.Count == 0) {
                return null;
            }

            var floorSurface = faces[0].GetSurface();

            var (face, transformation) = await GetFaceAndTransformFromBoundingInfo(boundary.EdgeToBoundingMap[boundaryEdge]);
            var wallSurface = face.GetSurface().GetTransformed(transformation);

            return ProfileAnalyzer.CreateInstance(floorSurface, wallSurface, edgePosition, tolerance);
        }

        /// <summary>
        /// Uses room-detection options with a maximum opening size of two model meters. Returns
        /// null when no boundary is found around the point, and passes the cancellation callback
        /// through.
        /// </summary>
        private async Task<Boundary?> CalculateBoundary(QGuid floor, IwVector3d pointOnFloor, ScopeFilter scopeFilter,
            Func<Task<bool>> isCanceledWithYield) {
            double maxOpeningSize = await GetOpeningSize();
            var opts = BoundaryDetectionOpts.ForRoomDetection(maxOpeningSize);
            double tolerance = await GetLinearTolerance();
            var boundaryDetector =
                new BoundaryDetector(_model, opts, tolerance);
            return await boundaryDetector.AddPoint(floor, pointOnFloor, isCanceledWithYield, scopeFilter);
        }

        /// <summary>
        /// Loads the brep that owns the bounding face and returns that face together with the
        /// brep's transformation. The face itself stays in the brep's local coordinates.
        /// </summary>
        private static async Task<(Face face, TransformSRT transformation)> GetFaceAndTransformFromBoundingInfo(
            BoundingElementsFinder.BoundingInfo boundingInfo) {
            var fsp = boundingInfo.Fsp;
            var brep = await fsp.GetBrep();
            return (brep.Brep.GetFace(fsp.SubentId.Id), brep.Transformation);
        }

        /// <summary>
        /// Finds boundary edges belonging to the entity the user selected.
        /// </summary>
        private static async Task<List<Edge>> FindBoundaryEdges(Boundary boundary, double tolerance) {
            var edges = new List<Edge>();
            // The result follows the enumeration order of EdgeToBoundingMap. An edge is dropped
            // when its midpoint lies farther than tolerance from its bounding face, so an empty
            // list means no edge matched.
            foreach (var (edge, boundingInfo) in boundary.EdgeToBoundingMap) {
                var (face, transformation) = await GetFaceAndTransformFromBoundingInfo(boundingInfo);

                // Check whether the edge point lies on the face of the bounding entity
                var pointOnEdge = edge.GetEdgeCurve().MidPoint;

                // Since the boundary has a different transformation than the entity face we need to transform
                // into coordinate space of the entity face
                pointOnEdge = transformation.Invert().TransformPoint(pointOnEdge);
                if (TopologyAnalysis.IsPointOnFace(face, pointOnEdge, true, tolerance)) {
                    edges.Add(edge);
                }
            }

            return edges;
        }

        /// <summary>
        /// Sweeps the profile along each path built from the edges. A path with no wall surface at
        /// its start point is skipped silently. A single empty sweep result aborts the whole call
        /// with no breps: for three paths where the middle sweep fails, the result is (null, error)
        /// even though the first path succeeded.
        /// </summary>
        private async Task<(List<Brep>, CalculationError?)>
            CreateBaseboardBreps(IEnumerable<Edge> edges, IwSurface[] wallSurfaces, Profile2D profile2d) {
            double tol = await GetLinearTolerance();
            var sweepPaths = await SweepUtilities.CreateSweepPaths(edges, tol);

            var baseboardBreps = new List<Brep>();
            foreach (var sweepPath in sweepPaths) {
                var sweepReferenceDir = GetSweepReferenceDirection(sweepPath, wallSurfaces, tol);
                if (sweepReferenceDir is null) {
                    continue;
                }

                var baseboardBrep = Curve3DSweeping.SweepAlong3DCurve(profile2d, sweepPath,
                    sweepReferenceDir.Value, false, tol, false);
                if (BrepAnalysis.IsEmpty(baseboardBrep)) {
                    return (null, new CalculationError(QLogLevel.Error, "Sweep for base board failed"));
                }

                baseboardBreps.Add((Brep)baseboardBrep);
            }

            return (baseboardBreps, null);
        }

        /// <summary>
        /// The reference direction is the normal of the first wall surface, in array order, that
        /// contains the path's start within tolerance. For a composite path only the parent curve
        /// of its first segment is tested. An empty composite, or no matching wall, gives null.
        /// </summary>
        private static IwVector3d? GetSweepReferenceDirection(IwCurve sweepPath, IwSurface[] wallSurfaces, double tolerance) {
            IwCurve curve;

            if (sweepPath is IwCompositeCurve compositeCurve) {
                if (compositeCurve.GetNumSegments() == 0) {
                    return null;
                }

                curve = compositeCurve.GetCurveSegment(0).m_pParentCurve;
            } else {
                curve = sweepPath;
            }


            foreach (var surface in wallSurfaces) {
                // Use the StartPoint since a baseboard profile does not have length
                // so the baseboard is either on the surface or not on the surface
                if (DoubleCompare.Zero(surface.DistanceToPoint(curve.StartPoint, true, false), tolerance)) {
                    // If the normal can't be computed, the loop moves on to the next wall surface.
                    var normal = surface.GetNormalInPoint(curve.StartPoint, tolerance, false);
                    if (normal != null) {
                        return normal.Value;
                    }
                }
            }


            return null;
        }

        /// <summary>
        /// Reads the face addressed by the subentity path and converts it into a 2D profile.
        /// Non-planar faces yield null.
        /// </summary>
        private static async Task<Profile2D?> GetProfile(FullSubentPath profileFsp) {
            var brep = await profileFsp.GetBrep();
            var face = brep.Brep.GetFace(profileFsp.SubentId.Id);
            if (!face.IsPlanar()) {
                return null;
            }

            return SweepUtilities.CreateProfileFromFace(face);
        }

        private sealed partial class ProfileAnalyzer {
            /// <summary>
            /// Stores the floor and wall surfaces with their normals at one boundary-edge point.
            /// Instances come only from CreateInstance, which returns null when either normal is
            /// missing.
            /// </summary>
            private readonly IwSurface _floorSurface;
            private readonly IwSurface _wallSurface;
            private readonly IwVector3d _floorSurfaceNormal;
            private readonly IwVector3d _wallSurfaceNormal;
            private readonly IwVector3d _edgePosition;
            private readonly double _tolerance;

            private ProfileAnalyzer(IwSurface floorSurface, IwSurface wallSurface, IwVector3d floorSurfaceNormal,
                IwVector3d wallSurfaceNormal, IwVector3d edgePosition, double tolerance) {
                _floorSurface = floorSurface;
                _wallSurface = wallSurface;
                _floorSurfaceNormal = floorSurfaceNormal;
                _wallSurfaceNormal = wallSurfaceNormal;
                _edgePosition = edgePosition;
                _tolerance = tolerance;
            }

            public static ProfileAnalyzer? CreateInstance(IwSurface floorSurface, IwSurface wallSurface,
                IwVector3d edgePosition, double tolerance) {
                var floorSurfaceNormal = floorSurface.GetNormalInPoint(edgePosition, tolerance, true);
                if (floorSurfaceNormal == null) {
                    return null;
                }

                var wallSurfaceNormal = wallSurface.GetNormalInPoint(edgePosition, tolerance, true);
                if (wallSurfaceNormal == null) {
                    return null;
                }

                return new ProfileAnalyzer(floorSurface, wallSurface, floorSurfaceNormal.Value, wallSurfaceNormal.Value,
                    edgePosition, tolerance);
            }

            /// <summary>
            /// For each straight segment of the outer loop, a rotation derived from the segment's
            /// angle to the X axis is tried at both endpoints. It is tried plain and combined with
            /// each of two extra transforms, giving up to six candidates per line; curved segments
            /// add none. Example: a rectangular profile with four lines yields at most 24
            /// transforms. Candidates rejected by IsValidTransform are dropped, and identical ones
            /// from shared corners are not merged.
            /// </summary>
            public TransformSRT2D[] GenerateProfileVariants(Profile2D profile) {
                var variants = new List<TransformSRT2D>();
                foreach (var curve in profile.OuterLoop) {
                    if (curve is IwLine line) {
                        var rot = TransformCreator.Rotation2D(line.LineVector.AngleBetweenInDegrees(IwVector3d.UnitX));
                        TryAddProfileVariant(line.StartPoint, rot, profile, variants);
                        TryAddProfileVariant(line.EndPoint, rot, profile, variants);

                        // Create variants of 180 degree rotation
                        var srt = new TransformSRT2D(IwVector2d.Zero, IwVector2d.UnitX, 1, true);
                        var rotFlipped = rot.ConcatenateAfter(srt);
                        TryAddProfileVariant(line.StartPoint, rotFlipped, profile, variants);
                        TryAddProfileVariant(line.EndPoint, rotFlipped, profile, variants);

                        srt = new TransformSRT2D(IwVector2d.Zero, -IwVector2d.UnitX, 1, true);
                        rotFlipped = rot.ConcatenateAfter(srt);
                        TryAddProfileVariant(line.StartPoint, rotFlipped, profile, variants);
                        TryAddProfileVariant(line.EndPoint, rotFlipped, profile, variants);
                    }
                }

                return variants.ToArray();
            }

            private void TryAddProfileVariant(IwVector3d pos, TransformSRT2D rotation, Profile2D profile,
                ICollection<TransformSRT2D> variants) {
                // The translation is the negated rotated pos, so once the rotation is applied this
                // translation carries that vertex to the 2D origin.
                var translation =
                    TransformCreator.Translation2D(-rotation.TransformPoint(new IwVector2d(pos)));
                var totalTransform = rotation.ConcatenateBefore(translation);
                if (IsValidTransform(profile, totalTransform)) {
                    variants.Add(totalTransform);
                }
            }

            /// <summary>
            /// Returns false as soon as points have been found strictly on both sides of the
            /// surface. Points within tolerance count as lying on it and are ignored, so an empty
            /// list, or one where every point lies on the surface, returns true. Example with
            /// tolerance 0.1: distances 0.05, 2, 3 give true; distances 2, -1 give false.
            /// </summary>
            private static bool AreAllPointsFromOneSideOfSurface(List<IwVector3d> points, IwSurface surface,
                double tolerance) {
                bool pointsAreAboveSurface = false;
                bool pointsAreBelowSurface = false;
                foreach (var point in points) {
                    var distance = surface.SignedDistanceToPoint(point);
                    if (DoubleCompare.Zero(distance, tolerance)) {
                        continue;
                    }

                    if (DoubleCompare.Greater(distance, 0, tolerance)) {
                        pointsAreAboveSurface = true;
                    } else {
                        pointsAreBelowSurface = true;
                    }

                    if (pointsAreAboveSurface && pointsAreBelowSurface) {
                        return false;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Creates the baseboard breps as new entity.
        /// </summary>
        private async Task SaveToModel(QGuid floor, List<Brep> breps, Library.MaterialTable.Material material) {
            await _model.GetDeclarationTable();
            var geometryTable = await _model.GetGeometry();
            var materialTable = await _model.GetMaterials();
            // All products go into one ModelModifications that is applied once at the end, so the
            // model receives the whole batch together.
            var modelDiff = await ModelModifications.StartFrom(_model);
            // Empty breps are skipped. Each remaining brep becomes its own IfcBuildingElementPart
            // named from the floor's IfcGuid plus "_baseboard", so several breps share one name.
            foreach (var brep in breps) {
                if (brep.IsEmpty()) {
                    continue;
                }

                var name = floor.IfcGuid + "_baseboard";
                var baseboardProductGuid = await modelDiff.CreateIfcProduct(IfcObjectDefinitionEnum.IfcBuildingElementPart, name, null, _model, _twister);

                modelDiff.MaterialModifications.AssignMaterial(material, baseboardProductGuid, materialTable);
                // The null-conditional check lets a null material through to AssignMaterial; the
                // brep is then left without a color.
                if (material?.Color != null) {
                    brep.AddColor(material.Color.AsInt);
                }
                var baseboardGeometry = modelDiff.GeometryTableModifications.CreateGeometry(brep);
                await modelDiff.GeometryTableModifications.AssignGeometry(baseboardGeometry, baseboardProductGuid, geometryTable);
            }

            await _model.ApplyModification(modelDiff);
        }

        private async Task<double> GetOpeningSize() {
            var geometry = await _model.GetGeometry();
            // Example: with OneMeter = 1000, as in a millimetre model, the opening size is 2000
            // units, which is 2 m.
            return geometry.OneMeter * 2;
        }

        private async Task<double> GetLinearTolerance() {
            var geometry = await _model.GetGeometry();
            // Example: with OneMeter = 1000 the tolerance is 0.1 units, which is 0.1 mm.
            return geometry.OneMeter * 1e-4;
        }

        #endregion private methods
    }
}
