/*
 * Renders thumbnails of a level-of-detail model on the CPU and encodes them as PNG.
 * GenerateThumbnails gets four camera and light setups from DefaultSettings, which builds a convex
 * footprint of most of the model with ConvexBox and fits a camera to it iteratively.
 * Implementation sets near and far planes from the model bounds and builds the world-to-clip
 * Transfo and an occlusion tree. It then runs an opaque front-to-back pass that writes depth,
 * followed by a transparent back-to-front pass that blends against it. Triangles are lit per
 * vertex, clipped at the near plane, divided into NdcTriangle3 and filled row by row with values
 * affine in pixel indices.
 */
namespace Obtevia
{
    using Obtevia.MeshModel;
    using Obtevia.SystemNumericsExtensions;
    using Obtevia.Telemetry;

    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Numerics;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;
    using SkiaSharp;

    public static partial class CPURendering
    {
        /// <summary>
        /// Setup for one render: the translation applied to every mesh, camera position and view
        /// direction in that translated frame, vertical field of view, and image size in pixels.
        /// </summary>
        public struct ImageInfo
        {
            public readonly Transformation MeshTranslation;

            public readonly Vector3Double CameraPosition;
            public readonly Vector3Double ViewDirection;

            public readonly float FieldOfViewHeight; // in degrees
            public readonly int Width;
            public readonly int Height;

            public ImageInfo(Transformation meshTranslation, Vector3Double camPosition, Vector3Double viewDir, float fovHeightDegrees, int width, int height)
            {
                MeshTranslation = meshTranslation;
                CameraPosition = camPosition;
                ViewDirection = viewDir;
                FieldOfViewHeight = fovHeightDegrees;
                Width = width;
                Height = height;
            }
        }

        /// <summary>
        /// Lighting parameters for ComputeVertexRgbFactors. LightDirection points from the surface
        /// toward the light, as the N·L term shows.
        /// </summary>
        public struct ADSLight
        {
            public readonly Vector3 CameraPosition;
            public readonly Vector3 LightDirection;
            public readonly float Shininess;

            public readonly Vector3 RgbFactorsAmbient;
            public readonly Vector3 RgbFactorsDiffuse;
            public readonly Vector3 RgbFactorsSpecular;

            public ADSLight(Vector3 cameraPosition, Vector3 lightDirection, float shininess, Vector3 rgbFactorsAmbient, Vector3 rgbFactorsDiffuse, Vector3 rgbFactorsSpecular)
            {
                CameraPosition = cameraPosition;
                LightDirection = lightDirection;
                Shininess = shininess;
                RgbFactorsAmbient = rgbFactorsAmbient;
                RgbFactorsDiffuse = rgbFactorsDiffuse;
                RgbFactorsSpecular = rgbFactorsSpecular;
            }
        }

        /// <summary>
        /// Affine maps between NDC and pixel indices. Forward, column = 0.5·width·x + 0.5·(width -
        /// 1) and row = -0.5·height·z + 0.5·(height - 1), so pixel centers sit at integer values
        /// and row 0 is the top. Backward inverts these: with width 4, x = -1 maps to -0.5 and
        /// pixel 0's center is x = -0.75.
        /// </summary>
        private struct PixelMap
        {
            // These are canvas size since are memorized for multiple use.
            public readonly int Height;
            public readonly int Width;

            private readonly int _heightMinus1;
            private readonly int _widthMinus1;

            // Screen coordinate transformation parameters
            public readonly double ForwardHeight1;
            public readonly double ForwardHeight2;
            public readonly double BackwardHeight1;
            public readonly double BackwardHeight2;

            public readonly double ForwardWidth1;
            public readonly double ForwardWidth2;
            public readonly double BackwardWidth1;
            public readonly double BackwardWidth2;

            public PixelMap(int height, int width)
            {
                Height = height;
                Width = width;
                _heightMinus1 = height - 1;
                _widthMinus1 = width - 1;

                var hScaleInv = 1.0 / height;
                var wScaleInv = 1.0 / width;
                ForwardHeight1 = -0.5 * height;
                ForwardHeight2 = 0.5 * (height - 1);
                ForwardWidth1 = 0.5 * width;
                ForwardWidth2 = 0.5 * (width - 1);
                BackwardHeight1 = -2.0 * hScaleInv;
                BackwardHeight2 = hScaleInv * (height - 1);
                BackwardWidth1 = 2.0 * wScaleInv;
                BackwardWidth2 = wScaleInv * (1 - width);
            }

            // Next two functions are useful for frustum culling
            public int HeightIndexMin(float maxZ)
            {
                // The top edge rounds up to the first row whose center is at or below it, clamped
                // to 0. HeightIndexMax rounds down and clamps to the last row, so a range covering
                // no pixel center comes out empty, with min above max.
                var hFloat = ForwardHeight1 * maxZ + ForwardHeight2;
                return hFloat >= 0.0 ? (int) Math.Ceiling(hFloat) : 0;
            }

            public int HeightIndexMax(float minZ)
            {
                var hFloat = ForwardHeight1 * minZ + ForwardHeight2;
                return hFloat <= _heightMinus1 ? (int) Math.Floor(hFloat) : _heightMinus1;
            }

            // Next two functions are useful for frustum culling
            public int WidthIndexMin(float minX)
            {
                // Columns follow the same rule: the left edge rounds up and the right edge rounds
                // down, clamped to 0 and width - 1.
                var wFloat = ForwardWidth1 * minX + ForwardWidth2;
                return wFloat >= 0.0 ? (int) Math.Ceiling(wFloat) : 0;
            }

            public int WidthIndexMax(float maxX)
            {
                var wFloat = ForwardWidth1 * maxX + ForwardWidth2;
                return wFloat <= _widthMinus1 ? (int) Math.Floor(wFloat) : _widthMinus1;
            }
        }

        /// <summary>
        /// Per-pixel interpolated values: NDC depth Y and three lighting factors. Axpy and Linco
        /// apply the same linear combination to all four, which is how the rasterizer evaluates
        /// them.
        /// </summary>
        private struct PixelData
        {
            public readonly double Y; // depth
            public readonly double FactorR;
            public readonly double FactorG;
            public readonly double FactorB;

            public PixelData(double y, double r, double g, double b)
            {
                Y = y;
                FactorR = r;
                FactorG = g;
                FactorB = b;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            public static PixelData Axpy(double a, in PixelData x, in PixelData y)
            {
                return new PixelData(a * x.Y + y.Y, a * x.FactorR + y.FactorR, a * x.FactorG + y.FactorG, a * x.FactorB + y.FactorB);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            public static PixelData Linco(double f1, in PixelData d1, double f2, in PixelData d2, double f3, in PixelData d3)
            {
                return new PixelData(f1 * d1.Y + f2 * d2.Y + f3 * d3.Y,
                                     f1 * d1.FactorR + f2 * d2.FactorR + f3 * d3.FactorR,
                                     f1 * d1.FactorG + f2 * d2.FactorG + f3 * d3.FactorG,
                                     f1 * d1.FactorB + f2 * d2.FactorB + f3 * d3.FactorB);
            }
        }

        // The coordinates of an NdcTriangle3 are Normalized Display Coordinates.
        // The term Normalized means that x, y, and z are within -1 and +1
        private struct NdcTriangle3
        {
            /// <summary>
            /// Vertex positions after division by W.
            /// </summary>
            public readonly Vector3 P1;
            public readonly Vector3 P2;
            public readonly Vector3 P3;

            /// <summary>
            /// Value gradients: the value at pixel (wp, hp) is wp·DataI + hp·DataJ + DataK.
            /// </summary>
            public readonly PixelData DataI;
            public readonly PixelData DataJ;
            public readonly PixelData DataK;

            /// <summary>
            /// Set for triangles that are clockwise, nearly zero in screen area, or cover no pixel;
            /// the other fields are then defaults.
            /// </summary>
            public readonly bool Skip;
            public readonly int HeightIndexMin;
            public readonly int HeightIndexMax;
            public readonly int WidthIndexMin;
            public readonly int WidthIndexMax;

            /// <summary>
            /// Column bound from one triangle edge, written as f1·row + f2 of the row index. For a
            /// counter-clockwise triangle with Z up, an edge whose Z rises lies on the right and
            /// caps columns from above. An edge whose Z falls lies on the left and caps them from
            /// below, while a horizontal edge gives no bound.
            /// </summary>
            private struct WidthCap
            {
                private enum BoundCap : byte
                {
                    None = 0,
                    Upper = 1,
                    Lower = 2,
                }

                private readonly double _f1;
                private readonly double _f2;
                private readonly BoundCap _cap;

                public WidthCap(in Vector3 p1, in Vector3 p2, in PixelMap pixelMap)
                {
                    if (p2.Z != p1.Z)
                    {
                        // The edge's X at height z is p1.X + invSlope·(z - p1.Z). Substituting z
                        // from the backward row map and applying the forward column map gives
                        // f1·row + f2.
                        var invSlope = ((double) p2.X - p1.X) / ((double) p2.Z - p1.Z);
                        _f1 = pixelMap.ForwardWidth1 * invSlope * pixelMap.BackwardHeight1;
                        _f2 = pixelMap.ForwardWidth1 * (invSlope * (pixelMap.BackwardHeight2 - p1.Z) + p1.X) +
                              pixelMap.ForwardWidth2;
                        _cap = p2.Z > p1.Z ? BoundCap.Upper : BoundCap.Lower;
                    }
                    else
                    {
                        _f1 = 0.0;
                        _f2 = 0.0;
                        _cap = BoundCap.None;
                    }
                }

                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
                public int Max(int j)
                {
                    // Rounding down for the upper cap and up for the lower cap keeps only columns
                    // whose centers are inside. The neutral values int.MaxValue and 0 leave the
                    // other bounds in charge.
                    return _cap == BoundCap.Upper ? (int) Math.Floor(_f1 * j + _f2) : int.MaxValue;
                }

                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
                public int Min(int j)
                {
                    return _cap == BoundCap.Lower ? (int) Math.Ceiling(_f1 * j + _f2) : 0;
                }
            }

            private readonly WidthCap _cap1;
            private readonly WidthCap _cap2;
            private readonly WidthCap _cap3;

            public NdcTriangle3(in NdcTriangle4 triangle, in PixelMap pixelMap)
            {
                P1 = new Vector3(triangle.V1.ClipPoint.X, triangle.V1.ClipPoint.Y, triangle.V1.ClipPoint.Z) / triangle.V1.ClipPoint.W;
                P2 = new Vector3(triangle.V2.ClipPoint.X, triangle.V2.ClipPoint.Y, triangle.V2.ClipPoint.Z) / triangle.V2.ClipPoint.W;
                P3 = new Vector3(triangle.V3.ClipPoint.X, triangle.V3.ClipPoint.Y, triangle.V3.ClipPoint.Z) / triangle.V3.ClipPoint.W;

                var dimPci = (double) P1.X - P3.X;
                var dimPcj = (double) P2.X - P3.X;
                var dimSci = (double) P1.Z - P3.Z;
                var dimScj = (double) P2.Z - P3.Z;

                // denom is twice the signed screen area. Inverting the 2×2 matrix of edge vectors
                // gives P1's and P2's barycentric weights from (x - P3.X, z - P3.Z), and P3's
                // weight is one minus both. The 1e-8 floor rejects clockwise and nearly flat
                // triangles.
                var denom = dimPci * dimScj - dimPcj * dimSci;

                if (denom >= 1e-8)
                {
                    var minX = Math.Min(P1.X, Math.Min(P2.X, P3.X));
                    var maxX = Math.Max(P1.X, Math.Max(P2.X, P3.X));
                    var minZ = Math.Min(P1.Z, Math.Min(P2.Z, P3.Z));
                    var maxZ = Math.Max(P1.Z, Math.Max(P2.Z, P3.Z));

                    HeightIndexMin = pixelMap.HeightIndexMin(maxZ);
                    HeightIndexMax = pixelMap.HeightIndexMax(minZ);
                    WidthIndexMin = pixelMap.WidthIndexMin(minX);
                    WidthIndexMax = pixelMap.WidthIndexMax(maxX);

                    // A triangle off screen, or lying between pixel centers, gives an empty
                    // rectangle and is skipped.
                    if (HeightIndexMax < HeightIndexMin || WidthIndexMax < WidthIndexMin)
                    {
                        Skip = true;
                        DataI = default;
                        DataJ = default;
                        DataK = default;

                        _cap1 = default;
                        _cap2 = default;
                        _cap3 = default;
                    }
                    else
                    {
                        Skip = false;
                        var denomInv = 1.0 / denom;
                        var backDim11 = dimScj * denomInv;
                        var backDim12 = -dimPcj * denomInv;
                        var backDim21 = -dimSci * denomInv;
                        var backDim22 = dimPci * denomInv;

                        // Replacing x and z by the backward pixel maps turns the weights into
                        // affine functions of (wp, hp). Weight 1 is leftCoeff·wp + bottomCoeff·hp
                        // + icst, weight 2 is rightCoeff·wp + topCoeff·hp + jcst, and weight 3
                        // takes the remaining coefficients so the three sum to one.
                        var leftCoeff = backDim11 * pixelMap.BackwardWidth1;
                        var bottomCoeff = backDim12 * pixelMap.BackwardHeight1;
                        var icst = backDim11 * (pixelMap.BackwardWidth2 - P3.X) + backDim12 * (pixelMap.BackwardHeight2 - P3.Z);

                        var rightCoeff = backDim21 * pixelMap.BackwardWidth1;
                        var topCoeff = backDim22 * pixelMap.BackwardHeight1;
                        var jcst = backDim21 * (pixelMap.BackwardWidth2 - P3.X) + backDim22 * (pixelMap.BackwardHeight2 - P3.Z);

                        var icoeff = -(leftCoeff + rightCoeff);
                        var jcoeff = -(bottomCoeff + topCoeff);
                        var kcst = 1.0 - icst - jcst;

                        var pixelDataP1 = new PixelData(P1.Y, triangle.V1.RgbFactors.X, triangle.V1.RgbFactors.Y, triangle.V1.RgbFactors.Z);
                        var pixelDataP2 = new PixelData(P2.Y, triangle.V2.RgbFactors.X, triangle.V2.RgbFactors.Y, triangle.V2.RgbFactors.Z);
                        var pixelDataP3 = new PixelData(P3.Y, triangle.V3.RgbFactors.X, triangle.V3.RgbFactors.Y, triangle.V3.RgbFactors.Z);

                        // Combining vertex data with these coefficients gives the gradients, so
                        // depth and lighting factors are interpolated linearly in screen space.
                        DataI = PixelData.Linco(leftCoeff, pixelDataP1, rightCoeff, pixelDataP2, icoeff, pixelDataP3);
                        DataJ = PixelData.Linco(bottomCoeff, pixelDataP1, topCoeff, pixelDataP2, jcoeff, pixelDataP3);
                        DataK = PixelData.Linco(icst, pixelDataP1, jcst, pixelDataP2, kcst, pixelDataP3);

                        // Edges follow vertex order P1→P2→P3→P1, which the cap orientation rule
                        // relies on.
                        _cap1 = new WidthCap(P1, P2, pixelMap);
                        _cap2 = new WidthCap(P2, P3, pixelMap);
                        _cap3 = new WidthCap(P3, P1, pixelMap);
                    }
                }
                else
                {
                    Skip = true;
                    HeightIndexMin = default;
                    HeightIndexMax = default;
                    WidthIndexMin = default;
                    WidthIndexMax = default;
                    DataI = default;
                    DataJ = default;
                    DataK = default;

                    _cap1 = default;
                    _cap2 = default;
                    _cap3 = default;
                }
            }

            /// <summary>
            /// Columns to fill in row j: the bounding rectangle intersected with the three edge
            /// caps. Rows the triangle misses return an empty range.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            public (int Min, int Max) WidthRange(int j)
            {
                var wpMin = Math.Max(Math.Max(WidthIndexMin, _cap1.Min(j)), Math.Max(_cap2.Min(j), _cap3.Min(j)));
                var wpMax = Math.Min(Math.Min(WidthIndexMax, _cap1.Max(j)), Math.Min(_cap2.Max(j), _cap3.Max(j)));

                return (wpMin, wpMax);
            }
        }

        /// <summary>
        /// Renders one view and returns the PNG bytes.
        /// </summary>
        public static async Task<byte[]> GenerateThumbnail(LodTree lodTree, ImageInfo info, ADSLight light)
        {
            return await Implementation(lodTree, info, light);
        }

        /// <summary>
        /// Renders four views and stages each PNG under the thumbnail path for its index. A model
        /// without geometry gets only a warning and no images.
        /// </summary>
        public static async Task GenerateThumbnails(IDataStorage storage, Model model, string versionId)
        {
            QLog.LogInformation()?.Message("Generating thumbnails...");
            var timer = Stopwatch.StartNew();
            var tree = await model.GetLodTree();

            if (tree.GeometryCollectionLodNode.Count == 0)
            {
                QLog.LogWarning()?.Message("  no geometry => no thumbnail...");
                return;
            }

            var timer2 = Stopwatch.StartNew();
            // The order of these settings fixes each thumbnail's index i.
            var images = DefaultSettings(tree, 4);
            QLog.LogDebug()?.Message($"    Computing {4} camera positions took {timer2.ElapsedMilliseconds} ms.");
            await storage.Initialize(false);

            for (int i = 0; i < images.Length; i++)
            {
                timer2.Restart();
                var thumbnail = await GenerateThumbnail(tree, images[i].Item1, images[i].Item2);
                var elapsed = timer2.ElapsedMilliseconds;
                // Images are only staged here; writing them out is left to the storage.
                storage.StageDataForWrite(StoragePaths.Thumbnail(versionId, i), thumbnail);

                QLog.LogDebug()?.Message($"    Generating variant {i} took {elapsed} ms.");
            }

            QLog.LogInformation()?.Message($"Generating thumbnails took {timer.ElapsedMilliseconds} ms.");
            QTelemetry.TrackMetric("Model.GenerateThumbnails", timer.ElapsedMilliseconds);
        }

        /// <summary>
        /// Fits the camera so the hull fills about 85% of the screen along one axis while staying
        /// within 87% along the other. Each iteration moves the camera a quarter of the way toward
        /// recentering the projected extent and scaling its widest half-width to 0.85.
        /// </summary>
        private static Vector3Double GetCameraPosition(Vector3Bounds box, Vector3Double[] hull, in Vector3Double viewDirection, in double fovH, in int width, in int height)
        {
            var viewingHeight = 1.0 / Math.Tan(Math.PI / 360.0 * fovH);
            var viewingWidth = height * viewingHeight / width;

            var (rightX, forwardY, upZ) = Transfo.GetAxes(viewDirection);

            // Hull corners are rewritten in camera axes, with X right, Y forward (depth) and Z up.
            var hullVertices = hull
                               .Select(c =>
                                           new Vector3Double(Vector3Double.Dot(rightX, c),
                                                             Vector3Double.Dot(forwardY, c),
                                                             Vector3Double.Dot(upZ, c)))
                               .ToArray();

            var minX = hullVertices.Select(c => c.X).Min();
            var maxX = hullVertices.Select(c => c.X).Max();
            var minZ = hullVertices.Select(c => c.Z).Min();
            var maxZ = hullVertices.Select(c => c.Z).Max();
            var minY = hullVertices.Select(c => c.Y).Min();

            // The start is centered on the hull in X and Z and 0.125 in front of its nearest
            // point, so every corner begins at positive depth.
            var adaptedExtremity = new Vector3Double(0.5 * (minX + maxX), minY - 0.125, 0.5 * (minZ + maxZ));
            var translation = new Vector3Double(0.0, 0.0, 0.0);

            var exit = false;
            var iter = 0;

            do
            {
                // minXZbyY and maxXZbyY collect the vertical screen extent, minXbyY and maxXbyY
                // the horizontal one, and minZbyY the smallest depth v.Y.
                var minXZbyY = double.MaxValue;
                var maxXZbyY = double.MinValue;
                var minXbyY = double.MaxValue;
                var maxXbyY = double.MinValue;
                var minZbyY = double.MaxValue;

                foreach (var vertex in hullVertices)
                {
                    var v = vertex - (adaptedExtremity + translation);
                    var scX = viewingWidth * v.X / v.Y;
                    var scZ = viewingHeight * v.Z / v.Y;
                    if (scZ < minXZbyY)
                        minXZbyY = scZ;
                    if (scZ > maxXZbyY)
                        maxXZbyY = scZ;
                    if (scX < minXbyY)
                        minXbyY = scX;
                    if (scX > maxXbyY)
                        maxXbyY = scX;
                    if (v.Y < minZbyY)
                        minZbyY = v.Y;
                }

                ++iter;

                // Converged when one screen axis reaches ±0.85 within 0.02 and the other stays
                // inside ±0.87.
                if (Math.Abs(minXbyY + 0.85) < 0.02 && Math.Abs(maxXbyY - 0.85) < 0.02 && minXZbyY > -0.87 && maxXZbyY < 0.87)
                {
                    exit = true;
                    break;
                }
                else if (Math.Abs(minXZbyY + 0.85) < 0.02 && Math.Abs(maxXZbyY - 0.85) < 0.02 && minXbyY > -0.87 && maxXbyY < 0.87)
                {
                    exit = true;
                    break;
                }

                var maxXYbyY = Math.Max(Math.Max(Math.Abs(minXbyY), Math.Abs(maxXbyY)), Math.Max(Math.Abs(minXZbyY), Math.Abs(maxXZbyY)));
                // The lateral moves scale the extent's screen center by the nearest depth, roughly
                // the world offset that recenters it. The depth move uses 20/17 = 1/0.85. Example:
                // widest extent 1.7 at nearest depth 10 gives 0.25·(20/17)·10·(-0.85) = -2.5,
                // backing the camera off by 2.5.
                var camMove = 0.25 * new Vector3Double(0.5 * (maxXbyY + minXbyY) * minZbyY,
                                                       (20.0 / 17.0) * minZbyY * (0.85 - maxXYbyY),
                                                       0.5 * (maxXZbyY + minXZbyY) * minZbyY);

                // The forward offset is capped at 0, so the camera never passes its start in front
                // of the hull.
                translation = new Vector3Double(translation.X + camMove.X, Math.Min(0.0, translation.Y + camMove.Y), translation.Z + camMove.Z);
            } while (iter <= 50);

            // After 51 passes without convergence, the fallback backs off 1.3 box diagonals from
            // the box center along the view direction.
            if (!exit)
            {
                QLog.LogInformation()?.Message("Camera positioning not converged! Taking fallback.");
                QLog.Instance.FlushQueue();
                return box.Mid - 1.3 * box.Size.Length() * viewDirection;
            }
            else
            {
                // Converts the camera-axes position back to world coordinates through the axes
                // from GetAxes.
                return (adaptedExtremity.X + translation.X) * rightX
                       + (adaptedExtremity.Y + translation.Y) * forwardY
                       + (adaptedExtremity.Z + translation.Z) * upZ;
            }
        }

        private static async Task<(Transformation, Vector3Bounds, Vector3Double[])> SubsetBounds(LodTree tree)
        {
            // The nodes closest to the center of gravity are kept (99% of them).
            // The convex box is grown from the xy-projection of their mesh vertices,
            // largest nodes first; nodes whose bounds are already covered are skipped.

            var centerOfGravity = tree.GeometryCollectionLodNode.Values.Select(n => n.MeshData.Bounds.Mid).Sum() * (1.0 / tree.GeometryCollectionLodNode.Count);

            // Keeps the ceil(99%) of nodes whose bounds centers lie nearest the mean center, for
            // example 198 of 200, or the only node when there is one. This leaves the farthest
            // outliers out of the framing.
            LodNode[] selectedMeshes = tree.GeometryCollectionLodNode.Values
                                .OrderBy(n => (n.MeshData.Bounds.Mid - centerOfGravity).LengthSquared())
                                .Take((int) Math.Ceiling(0.99 * tree.GeometryCollectionLodNode.Count))
                                .ToArray();
            var globalBounds = Vector3Bounds.Union(selectedMeshes.Select(n => n.MeshData.Bounds));
            // Everything is shifted so the kept bounds are centered on the origin. meshTranslation
            // applies the same shift to vertices and is passed on to rendering through ImageInfo.
            var translation = globalBounds.Mid;
            var translatedBounds = new Vector3Bounds(globalBounds.Min - translation, globalBounds.Max - translation);

            var convexBox = new ConvexBox(translatedBounds);
            var meshTranslation = new Transformation(Rotation.Identity, -translation, 1);

            // Largest bounds go first, so later, smaller nodes are more likely to be covered
            // already.
            foreach (var node in selectedMeshes.OrderBy(n => -n.MeshData.Bounds.Size.LengthSquared()))
            {
                var bounds = node.MeshData.Bounds;
                var b = new Vector3Bounds(bounds.Min - translation, bounds.Max - translation);
                // Bounds already inside the contour add nothing, so their mesh is never loaded.
                if (convexBox.AlreadyContains(b))
                    continue;

                var meshWithBoundaryAndHoles = MaterialMesh.Transform(await node.MeshData.GetMesh(), meshTranslation);
                // Only triangle vertices are projected. The query is lazy, so its WithinContour
                // filter runs inside Parse and sees the bounds from before that call.
                var xyProjection = meshWithBoundaryAndHoles
                                   .Materials
                                   .SelectMany(material => meshWithBoundaryAndHoles.RealNumVertexMaterialTriangles(material, false, true, true))
                                   .SelectMany(triangle => new[] {triangle.P1, triangle.P2, triangle.P3})
                                   .Select(p => convexBox.Voxel(p))
                                   .Where(v => !convexBox.WithinContour(v))
                                   .Distinct();

                convexBox.Parse(xyProjection);
            }

            var hull = convexBox.GetHull();

            return (meshTranslation, translatedBounds, hull);
        }

        /// <summary>
        /// Blocks on SubsetBounds through Result. View i looks along azimuth 45° + 360°·i/number at
        /// 105° from +Z, which is 15° below horizontal; with number 4 the azimuths are 45°, 135°,
        /// 225° and 315°. Each view gets a 2048×1536 image at a 33.75° vertical field of view.
        /// </summary>
        public static (ImageInfo, ADSLight)[] DefaultSettings(LodTree tree, int number)
        {
            var (meshTranslation, bounds, hull) = SubsetBounds(tree).Result;

            var settings = new (ImageInfo, ADSLight)[number];
            for (int i = 0; i < number; i++)
            {
                var lat = Math.PI / 180.0 * (45.0 + 360.0 * i / number);
                // The light's azimuth is the view azimuth negated, minus 25°.
                var sLat = (float) (-lat - 25.0 * Math.PI / 180.0);

                const double lon = 105.0 * Math.PI / 180.0;
                var sinLon = Math.Sin(lon);
                var dirX = Math.Cos(lat) * sinLon;
                var dirY = Math.Sin(lat) * sinLon;
                var dirZ = Math.Cos(lon);

                var viewDirection = new Vector3Double(dirX, dirY, dirZ);
                var camPosition = GetCameraPosition(bounds, hull, viewDirection, 33.75, 2048, 1536);
                var info = new ImageInfo(meshTranslation, camPosition, viewDirection, 33.75f, 2048, 1536);

                // The light sits 60° from vertical, so its direction has Z = cos 60° = 0.5.
                const float sLon = (float) (Math.PI / 3.0);
                var sinSLon = MathF.Sin(sLon);
                var xLight = MathF.Cos(sLat) * sinSLon;
                var yLight = MathF.Sin(sLat) * sinSLon;
                var zLight = MathF.Cos(sLon);

                var lightDirection = new Vector3(xLight, yLight, zLight);
                // Strong ambient (0.9), weak diffuse and specular terms, and shininess 2, which
                // takes the squaring shortcut in ComputeVertexRgbFactors.
                var lightingSpecifications = new ADSLight(camPosition.AsVector3, lightDirection, 2.0f,
                                                          new Vector3(0.9f, 0.9f, 0.9f),
                                                          new Vector3(0.2f, 0.2f, 0.2f),
                                                          new Vector3(0.15f, 0.15f, 0.05f));

                settings[i] = (info, lightingSpecifications);
            }

            return settings;
        }

        /// <summary>
        /// Per-vertex Phong lighting: ambient + max(0, N·L)·diffuse + max(0,
        /// R·V)^shininess·specular. R is L reflected about N and V the direction to the camera, and
        /// the reflection formula holds for a unit normal. The factors may exceed 1; they are
        /// clamped only once multiplied into byte colours.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static Vector3 ComputeVertexRgbFactors(Vector3 vertexPosition, Vector3 vertexNormal, in ADSLight light)
        {
            var nDotL = (float) Math.Max(0.0, Vector3.Dot(light.LightDirection, vertexNormal));
            var spec = 0.0f;

            // Specular is evaluated only when the surface faces the light.
            if (nDotL > 0.0f)
            {
                var reflect = -light.LightDirection + 2 * nDotL * vertexNormal;
                var view = Vector3.Normalize(light.CameraPosition - vertexPosition);

                spec = (float) Math.Max(0.0, Vector3.Dot(reflect, view));

                if (spec > 0.0f)
                {
                    if (light.Shininess == 2.0f)
                        spec *= spec;
                    else
                        spec = (float) Math.Pow(spec, light.Shininess);
                }
            }

            return light.RgbFactorsAmbient + nDotL * light.RgbFactorsDiffuse + spec * light.RgbFactorsSpecular;
        }

        /// <summary>
        /// Installs the pinned RGBA array as the bitmap's pixels. The release delegate frees the
        /// pin when Skia lets go of them. The buffer holds 4·Width·Height bytes in row order, as
        /// the passes write it.
        /// </summary>
        private static byte[] WritePNG(byte[] colorBuffer, ImageInfo info)
        {
            var imageInfo = new SKImageInfo(info.Width, info.Height, SKColorType.Rgba8888);
            var bitmap = new SKBitmap();
            var handle = System.Runtime.InteropServices.GCHandle.Alloc(colorBuffer, System.Runtime.InteropServices.GCHandleType.Pinned);
            var ptr = handle.AddrOfPinnedObject();
            var rowBytes = imageInfo.RowBytes;

            // Install pixels using an explicit release delegate so the pinned handle is freed when
            // Skia is done.
            if (!bitmap.InstallPixels(imageInfo, ptr, rowBytes, (_, __) => handle.Free()))
            {
                throw new Exception("Failed to copy buffer to SKBitmap");
            }

            using (var stream = new MemoryStream())
            {
                // Encoding into a memory stream and returning its array hands back the complete
                // PNG file.
                bitmap.Encode(stream, SKEncodedImageFormat.Png, 100);
                return stream.ToArray();
            }
        }

        // We intend to perform a 2-pass rendering:
        // First opaque shapes are rendered, allowing culling of aft faces
        // due to overlap, then we render transparent shapes, back-to-front,
        // from furthest to closest.

        // Rendering is preceded by initialization of
        // depth buffer and transfo (from world coordinates to normalized device coordinates),
        // and followed by outputting of thumbnail image,
        // which is written in a ByteArray and not rendered here.
        private static async Task<byte[]> Implementation(LodTree lodTree, ImageInfo info, ADSLight light)
        {
            // Near and far come from the root node's bounds, shifted into the same frame as the
            // meshes.
            var bounds = lodTree.Root.MeshData.Bounds;
            var modelBounds = new Vector3Bounds(bounds.Min + info.MeshTranslation.Translation, bounds.Max + info.MeshTranslation.Translation);

            double far = double.MinValue;
            var near = double.MaxValue;

            foreach (var corner in modelBounds.Corners)
            {
                // A corner's depth is its offset from the camera projected on the view direction;
                // the minimum and maximum bracket the model.
                var depth = Vector3Double.Dot(corner - info.CameraPosition, info.ViewDirection);
                if (depth < near)
                    near = depth;
                if (depth > far)
                    far = depth;
            }

            far *= 1.0625; // Anticipating on the natural camera strafing towards 'forward', we increase the far plane.
            // Example: depths 10 to 30 give near 9.375 and far 31.875. A near below 0.125, as with
            // a camera inside the model, is raised to 0.125.
            near *= 0.9375;

            if (near < 0.125)
                near = 0.125;

            // This can only happen when the whole model lies behind the camera, leaving far below
            // the raised near.
            if (far < near)
                throw new Exception("Check camera position and direction...");

            var transfo = new Transfo(info, near, far);

            // Depth starts at float.MaxValue so the first fragment at each pixel passes. Colour
            // starts at zero, so uncovered pixels stay transparent black.
            var depthBuffer = new float[info.Width * info.Height];
            var colorBuffer = new byte[4 * info.Width * info.Height];

            for (var i = 0; i < info.Height; i++)
            {
                for (var j = 0; j < info.Width; j++)
                {
                    var index = j + info.Width * i;
                    depthBuffer[index] = float.MaxValue;

                    for (var b = 0; b < 4; b++)
                        colorBuffer[b + 4 * index] = 0;
                }
            }

            var pixelMap = new PixelMap(info.Height, info.Width);
            // Build takes near as a float so its W test matches the clipping in the passes.
            var tree = await OcclusionTree.Tree.Build((float) near, lodTree.GeometryCollectionLodNode.Values, info.MeshTranslation, transfo);

            // The order matters: transparent fragments are tested against, and blended over, the
            // depth and colour the opaque pass leaves.
            OpaquePass((float) near, light, transfo, pixelMap, tree, depthBuffer, colorBuffer);
            TransparentPass((float) near, light, transfo, pixelMap, tree, depthBuffer, colorBuffer);

            return WritePNG(colorBuffer, info);
        }

        /// <summary>
        /// Draws only materials with alpha 255. Because the traversal is lazy, depth written for
        /// each mesh at once lets the tree skip hidden subtrees still to come.
        /// </summary>
        private static void OpaquePass(float near, ADSLight light, Transfo transfo, PixelMap pixelMap, OcclusionTree.Tree tree, float[] depthBuffer, byte[] colorBuffer)
        {
            foreach (var mesh in tree.TraverseFrontToBack(pixelMap, depthBuffer))
            foreach (var material in mesh.Materials)
            {
                var color = material.DiffuseColor;
                if (color.A != byte.MaxValue)
                    continue;

                foreach (var triangle in mesh.RealNumVertexMaterialTriangles(material, false, true, true))
                {
                    var v1 = new Vertex4(transfo.World2ClipPosition(triangle.P1), ComputeVertexRgbFactors(triangle.P1, triangle.N1, light));
                    var v2 = new Vertex4(transfo.World2ClipPosition(triangle.P2), ComputeVertexRgbFactors(triangle.P2, triangle.N2, light));
                    var v3 = new Vertex4(transfo.World2ClipPosition(triangle.P3), ComputeVertexRgbFactors(triangle.P3, triangle.N3, light));

                    var clippedTriangle = new NdcTriangle4(v1, v2, v3);

                    // Clipping yields zero, one or two triangles. Back-facing triangles, those
                    // wholly beyond a side or far plane, and those covering no pixel center are
                    // skipped.
                    foreach (var clippedTriangle2 in NearClipPlaneClipping(clippedTriangle, near))
                    {
                        if (clippedTriangle2.Invisible)
                            continue;

                        var parseTriangle = new NdcTriangle3(clippedTriangle2, pixelMap);
                        if (parseTriangle.Skip)
                            continue;

                        for (var hp = parseTriangle.HeightIndexMin; hp <= parseTriangle.HeightIndexMax; hp++)
                        {
                            // Row start value hp·DataJ + DataK; each pixel then adds wp·DataI.
                            var dataJ = PixelData.Axpy(hp, parseTriangle.DataJ, parseTriangle.DataK);
                            var (wpMin, wpMax) = parseTriangle.WidthRange(hp);

                            for (var wp = wpMin; wp <= wpMax; wp++)
                            {
                                var dataI = PixelData.Axpy(wp, parseTriangle.DataI, dataJ);

                                var pixelY = (float) dataI.Y;
                                var memoryIndex = wp + pixelMap.Width * hp;

                                // Smaller NDC depth is nearer. The negated comparison also rejects
                                // a NaN depth.
                                if (!(depthBuffer[memoryIndex] > pixelY))
                                    continue;

                                depthBuffer[memoryIndex] = pixelY;
                                var indexPixel = memoryIndex * 4;

                                // Lit colour is the factor times the material colour, clamped to
                                // 0..255 before the byte cast.
                                var r = (float) dataI.FactorR * color.R;
                                var g = (float) dataI.FactorG * color.G;
                                var b = (float) dataI.FactorB * color.B;

                                colorBuffer[indexPixel] = r < 0.0f ? (byte) 0 : (r > 255 ? (byte) 255 : (byte) r);
                                colorBuffer[1 + indexPixel] = g < 0.0f ? (byte) 0 : (g > 255 ? (byte) 255 : (byte) g);
                                colorBuffer[2 + indexPixel] = b < 0.0f ? (byte) 0 : (b > 255 ? (byte) 255 : (byte) b);
                                colorBuffer[3 + indexPixel] = byte.MaxValue;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws only non-opaque materials, farthest stored nodes first, blending each fragment
        /// over the current colour. Depth is tested against the opaque result but never written, so
        /// transparent surfaces never hide each other.
        /// </summary>
        private static void TransparentPass(float near, ADSLight light, Transfo transfo, PixelMap pixelMap, OcclusionTree.Tree tree, float[] depthBuffer, byte[] colorBuffer)
        {
            foreach (var mesh in tree.TraverseBackToFront(pixelMap, depthBuffer))
            foreach (var material in mesh.Materials)
            {
                var color = material.DiffuseColor;
                if (color.A == byte.MaxValue)
                    continue;

                // Each fragment mixes (1 - a) of the old colour with a times the lit colour.
                var a = color.A / 255.0f;
                var ma = 1.0f - a;

                foreach (var triangle in mesh.RealNumVertexMaterialTriangles(material, false, true, true))
                {
                    var v1 = new Vertex4(transfo.World2ClipPosition(triangle.P1), ComputeVertexRgbFactors(triangle.P1, triangle.N1, light));
                    var v2 = new Vertex4(transfo.World2ClipPosition(triangle.P2), ComputeVertexRgbFactors(triangle.P2, triangle.N2, light));
                    var v3 = new Vertex4(transfo.World2ClipPosition(triangle.P3), ComputeVertexRgbFactors(triangle.P3, triangle.N3, light));

                    var clippedTriangle = new NdcTriangle4(v1, v2, v3);

                    foreach (var clippedTriangle2 in NearClipPlaneClipping(clippedTriangle, near))
                    {
                        if (clippedTriangle2.Invisible)
                            continue;

                        var parseTriangle = new NdcTriangle3(clippedTriangle2, pixelMap);
                        if (parseTriangle.Skip)
                            continue;

                        for (var hp = parseTriangle.HeightIndexMin; hp <= parseTriangle.HeightIndexMax; hp++)
                        {
                            var dataJ = PixelData.Axpy(hp, parseTriangle.DataJ, parseTriangle.DataK);
                            var (wpMin, wpMax) = parseTriangle.WidthRange(hp);

                            for (var wp = wpMin; wp <= wpMax; wp++)
                            {
                                var dataI = PixelData.Axpy(wp, parseTriangle.DataI, dataJ);

                                var pixelY = (float) dataI.Y;
                                var memoryIndex = wp + pixelMap.Width * hp;

                                if (!(depthBuffer[memoryIndex] > pixelY))
                                    continue;

                                var indexPixel = memoryIndex * 4;

                                var r = (ma * colorBuffer[indexPixel]) + a * (float) dataI.FactorR * color.R;
                                var g = (ma * colorBuffer[1 + indexPixel]) + a * (float) dataI.FactorG * color.G;
                                var b = (ma * colorBuffer[2 + indexPixel]) + a * (float) dataI.FactorB * color.B;
                                // Alpha accumulates as (1 - a)·old + A and stays within 255. Over
                                // an opaque pixel it remains 255, and a material with A = 128 over
                                // an empty pixel gives 128.
                                var alpha = ma * colorBuffer[3 + indexPixel] + color.A;

                                colorBuffer[indexPixel] = r < 0.0f ? (byte) 0 : (r > 255 ? (byte) 255 : (byte) r);
                                colorBuffer[1 + indexPixel] = g < 0.0f ? (byte) 0 : (g > 255 ? (byte) 255 : (byte) g);
                                colorBuffer[2 + indexPixel] = b < 0.0f ? (byte) 0 : (b > 255 ? (byte) 255 : (byte) b);
                                colorBuffer[3 + indexPixel] = (byte) alpha;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds the point on edge v1→v2 where W equals near and interpolates the lighting factors
        /// with the same weights. Every caller passes the vertex below near first, so d is
        /// positive. Example: W1 = 0.05, W2 = 1.05 and near 0.125 give weights 0.925 and 0.075, and
        /// W = 0.125.
        /// </summary>
        private static Vertex4 Shift(in Vertex4 v1, in Vertex4 v2, float near)
        {
            var d = v2.ClipPoint.W - v1.ClipPoint.W;
            var a12 = (v2.ClipPoint.W - near) / d;
            var a21 = (near - v1.ClipPoint.W) / d;

            return new Vertex4(a12 * v1.ClipPoint + a21 * v2.ClipPoint, a12 * v1.RgbFactors + a21 * v2.RgbFactors);
        }

        private static IEnumerable<NdcTriangle4> NearClipPlaneClipping(NdcTriangle4 triangle, float near)
        {
            // Only the near plane clips; vertices in front of it are moved onto the plane
            // along the triangle edges.

            if (triangle.P1.W < near)
            {
                // Yields nothing when all three W values are below near, one shrunken triangle
                // when two are, and a quad split in two when one is. Otherwise the input is
                // returned unchanged. New vertices keep the original cyclic order, so the winding
                // tested by Invisible is unchanged.
                if (triangle.P2.W < near)
                {
                    if (triangle.P3.W >= near)
                    {
                        var v13 = Shift(triangle.V1, triangle.V3, near);
                        var v23 = Shift(triangle.V2, triangle.V3, near);

                        yield return new NdcTriangle4(v13, v23, triangle.V3);
                    }
                }
                else
                {
                    if (triangle.P3.W < near)
                    {
                        var v12 = Shift(triangle.V1, triangle.V2, near);
                        var v32 = Shift(triangle.V3, triangle.V2, near);

                        yield return new NdcTriangle4(v12, triangle.V2, v32);
                    }
                    else
                    {
                        // V1 is cut off: the quad v12, V2, V3, v13 is split along v12–V3.
                        var v12 = Shift(triangle.V1, triangle.V2, near);
                        var v13 = Shift(triangle.V1, triangle.V3, near);

                        yield return new NdcTriangle4(v12, triangle.V2, triangle.V3);
                        yield return new NdcTriangle4(v12, triangle.V3, v13);
                    }
                }
            }
            else
            {
                if (triangle.P2.W < near)
                {
                    if (triangle.P3.W < near)
                    {
                        var v21 = Shift(triangle.V2, triangle.V1, near);
                        var v31 = Shift(triangle.V3, triangle.V1, near);

                        yield return new NdcTriangle4(triangle.V1, v21, v31);
                    }
                    else
                    {
                        var v21 = Shift(triangle.V2, triangle.V1, near);
                        var v23 = Shift(triangle.V2, triangle.V3, near);

                        // V2 is cut off: the quad V1, v21, v23, V3 is split along v23–V1.
                        yield return new NdcTriangle4(v23, triangle.V3, triangle.V1);
                        yield return new NdcTriangle4(v23, triangle.V1, v21);
                    }
                }
                else
                {
                    if (triangle.P3.W < near)
                    {
                        var v31 = Shift(triangle.V3, triangle.V1, near);
                        var v32 = Shift(triangle.V3, triangle.V2, near);

                        yield return new NdcTriangle4(v31, triangle.V1, triangle.V2);
                        yield return new NdcTriangle4(v31, triangle.V2, v32);
                    }
                    else
                    {
                        yield return triangle;
                    }
                }
            }
        }
    }
}
