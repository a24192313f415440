// IwPolyBrepToRevit.cs
using Autodesk.Revit.DB;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Polygon;
using QLog = Obtevia.QLog;
using OblaVio.BrepAnalysis;
using OblaVio.Transformations;
using System;
using System.Collections.Generic;

namespace RevitGeometryTranslation.ObteviaToRevit
{
    /// <summary>
    /// Extension methods for converting Teltazo PolyBrep objects to Revit Solid.
    /// </summary>
    public static class IwPolyBrepToRevit
    {
        #region Public Methods

        /// <summary>
        /// Converts an IwPolyBrep object to a Revit Solid.
        /// </summary>
        /// <param name="polyBrep">The IwPolyBrep object to convert.</param>
        /// <param name="faceMaterialProvider">An optional material provider for faces.</param>
        /// <returns>A Revit Solid object, or null if conversion fails.</returns>
        public static Solid TranslateToRevit(this IwPolyBrep polyBrep, IFaceMaterialProvider faceMaterialProvider = null)
        {
            // A null or empty poly brep gives null without creating a builder.
            if (polyBrep == null || BrepAnalysis.IsEmpty(polyBrep))
            {
                return null;
            }

            // Edges are keyed by their ordered vertex pair, so the same segment seen from the
            // neighbouring face is found under the reversed pair.
            Dictionary<(IwPolyVertex start, IwPolyVertex end), BRepBuilderGeometryId> edgeToRevitMapping =
                new Dictionary<(IwPolyVertex start, IwPolyVertex end), BRepBuilderGeometryId>();
            // Closed input becomes a Solid and open input an OpenShell.
            BRepBuilder builder = new BRepBuilder(BrepAnalysis.IsClosed(polyBrep) ? BRepType.Solid : BRepType.OpenShell);

            Solid solid;
            try
            {
                // Prepare the poly brep for translation by adjusting its geometry
                Transform transform = PrepareForTranslation(polyBrep);

                // Translate each face of the poly brep into the builder
                foreach (IwPolyFace face in polyBrep.EnumerateFaces())
                {
                    TranslateFace(face, builder, edgeToRevitMapping, faceMaterialProvider);
                }

                builder.Finish();

                // Get the resulting Revit Solid
                solid = builder.GetResult();
                // The build ran near the origin; the solid is moved back by the returned offset
                // when one was applied.
                if (solid != null && transform != null)
                {
                    // Apply any transformation needed to position the solid correctly
                    solid = SolidUtils.CreateTransformed(solid, transform);
                }
            }
            catch (Exception e)
            {
                // Log any errors that occur during translation
                QLog.LogError()?.Message($"Cannot translate poly brep to Revit: {e}");
                // Every failure is reported as null, just like empty input.
                return null;
            }

            return solid;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Prepares the IwPolyBrep for translation to Revit by moving it to the origin.
        /// </summary>
        /// <param name="polyBrep">The IwPolyBrep object to prepare.</param>
        /// <returns>A transform that moves the poly brep back to its original position, or null if no transformation was needed.</returns>
        private static Transform PrepareForTranslation(this IwPolyBrep polyBrep)
        {
            // Calculate the bounding box of the poly brep to determine if translation is needed
            IwExtent3d? bb = polyBrep.CalculateBoundingBox(true);
            // No bounding box means nothing is moved and no transform is returned.
            if (bb == null)
            {
                return null;
            }

            IwExtent3d boundingBox = bb.Value;

            // If the bounding box includes the origin, no translation is needed
            IwVector3d testPoint = IwVector3d.Zero;
            // Geometry whose box already contains the origin (within 1e-10) stays where it is.
            if (boundingBox.ContainsPoint3d(ref testPoint, 1e-10))
            {
                return null;
            }

            // Calculate the translation needed to move the poly brep to the origin
            IwVector3d translation = boundingBox.Mid;
            // Shifting by minus the box centre moves the middle of the geometry to the origin;
            // this mutates the caller's poly brep.
            TransformSRT transform = TransformCreator.Translation(-translation);
            transform.TransformPolyBrep(polyBrep);
            // The inverse move, by plus the centre, is returned for the finished solid.
            return Transform.CreateTranslation(CoreToRevit.ToRevit(translation));
        }

        /// <summary>
        /// Translates an IwPolyFace into the Revit BRepBuilder.
        /// </summary>
        /// <param name="face">The IwPolyFace to translate.</param>
        /// <param name="builder">The Revit BRepBuilder to which the face will be added.</param>
        /// <param name="edgeToRevitMapping">A dictionary mapping start-end vertex pairs to Revit BRepBuilderGeometryIds.</param>
        /// <param name="faceMaterialProvider">An optional material provider for faces.</param>
        private static void TranslateFace(
            IwPolyFace face,
            BRepBuilder builder,
            Dictionary<(IwPolyVertex start, IwPolyVertex end), BRepBuilderGeometryId> edgeToRevitMapping,
            IFaceMaterialProvider faceMaterialProvider = null)
        {
            // Create a planar surface geometry from the face's normal and a point on the face
            BRepBuilderSurfaceGeometry surfaceGeometry = BRepBuilderSurfaceGeometry.Create(
                Plane.CreateByNormalAndOrigin(face.GetNormal().ToRevit(), face.GetPoint().ToRevit()), null);

            // Add the face to the Revit builder
            BRepBuilderGeometryId faceId = builder.AddFace(surfaceGeometry, false);

            // Set the material for the face if a material provider is available
            if (faceMaterialProvider != null && faceMaterialProvider.GetMaterialForFace(face, out var materialId))
            {
                // The material is set only when the provider reports one; faces without one keep
                // the builder's default.
                builder.SetFaceMaterialId(faceId, materialId);
            }

            // Translate each loop of the face
            foreach (IwPolyLoop loop in face.EnumerateLoops())
            {
                // Loop edges are added in order, so each loop forms a connected chain.
                TranslateLoop(loop, faceId, builder, edgeToRevitMapping);
            }

            // Finish the face in the builder
            builder.FinishFace(faceId);
        }

        /// <summary>
        /// Translates an IwPolyLoop into the Revit BRepBuilder.
        /// </summary>
        /// <param name="loop">The IwPolyLoop to translate.</param>
        /// <param name="revitFaceId">The Revit BRepBuilderGeometryId for the face to which the loop belongs.</param>
        /// <param name="builder">The Revit BRepBuilder to which the loop will be added.</param>
        /// <param name="edgeToRevitMapping">A dictionary mapping start-end vertex pairs to Revit BRepBuilderGeometryIds.</param>
        private static void TranslateLoop(
            IwPolyLoop loop,
            BRepBuilderGeometryId revitFaceId,
            BRepBuilder builder,
            Dictionary<(IwPolyVertex start, IwPolyVertex end), BRepBuilderGeometryId> edgeToRevitMapping)
        {
            // Add the loop to the builder
            BRepBuilderGeometryId loopId = builder.AddLoop(revitFaceId);

            // Translate each edge of the loop
            foreach (IwPolyEdge edge in loop.EnumerateEdges())
            {
                TranslateEdge(edge, loopId, builder, edgeToRevitMapping);
            }

            // Finish the loop in the builder
            builder.FinishLoop(loopId);
        }

        /// <summary>
        /// Translates an IwPolyEdge into the Revit BRepBuilder.
        /// </summary>
        /// <param name="edge">The IwPolyEdge to translate.</param>
        /// <param name="revitLoopId">The Revit BRepBuilderGeometryId for the loop to which the edge belongs.</param>
        /// <param name="builder">The Revit BRepBuilder to which the edge will be added.</param>
        /// <param name="edgeToRevitMapping">A dictionary mapping start-end vertex pairs to Revit BRepBuilderGeometryIds.</param>
        private static void TranslateEdge(
            IwPolyEdge edge,
            BRepBuilderGeometryId revitLoopId,
            BRepBuilder builder,
            Dictionary<(IwPolyVertex start, IwPolyVertex end), BRepBuilderGeometryId> edgeToRevitMapping)
        {
            IwPolyVertex start = edge.StartVertex;
            IwPolyVertex end = edge.EndVertex;
            // The default case is an edge stored in the same direction it is used here, which the
            // builder receives as unflipped.
            bool revitFlipped = true;

            // Check if the edge has already been translated (considering both directions)
            if (!edgeToRevitMapping.TryGetValue((start, end), out var edgeId))
            {
                // A segment found only under the reversed pair was added by the adjacent face, so
                // it is reused with the opposite flip.
                if (edgeToRevitMapping.TryGetValue((end, start), out edgeId))
                {
                    // Edge exists in the opposite direction
                    revitFlipped = false;
                }
                else
                {
                    // Create a new edge geometry from the vertices
                    edgeId = builder.AddEdge(BRepBuilderEdgeGeometry.Create(start.Point.ToRevit(), end.Point.ToRevit()));
                    // New edges are stored under their direction of first use; later uses look up
                    // either direction.
                    edgeToRevitMapping.Add((start, end), edgeId);
                }
            }

            // Add the edge to the loop in the builder
            builder.AddCoEdge(revitLoopId, edgeId, flipped: !revitFlipped);
        }

        #endregion
    }
}
