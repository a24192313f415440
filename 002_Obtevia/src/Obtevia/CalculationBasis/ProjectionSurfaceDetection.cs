using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using Obtevia.GeometryOperations;
using OblaVio.BrepAnalysis;
using OblaVio.BrepVariants;
using OblaVio.Projection;
using Obtevia.Utils;
using System.Collections.Generic;
using System.Linq;

namespace Obtevia.CalculationBasis;

public static class ProjectionSurfaceDetection
{
    // Winkeltoleranz in Grad, innerhalb der zwei Normalen als parallel gelten.
    private const double _snapAngleDegrees = 0.5;

    // Genauigkeit für die Flächenberechnung eines Brep-Faces.
    private const double _accFaceArea = 0.0001;

    /// <summary>
    /// Berechnet die Projektionsebene einer Liste von Brep-Objekten als Punkt-Normal-
    /// Ebene. Die Ebene wird zunächst durch die Brep-Kanten-Samples gelegt
    /// (<see cref="DetectionUtilities.FitPlaneToEdgeSamples"/>); anschließend wird die
    /// Normale nachgezogen:
    /// <list type="bullet">
    ///   <item>Normale parallel (innerhalb <see cref="_snapAngleDegrees"/>°) zur Z-Achse →
    ///     Normale wird auf exakt (0,0,1) gesnapt; Punkt bleibt unverändert.</item>
    ///   <item>Sonst: Unter den ebenen Brep-Flächen, deren Normale parallel zur berechneten
    ///     Normale liegt, gewinnt die Normale der größten Fläche; Punkt bleibt unverändert.</item>
    ///   <item>Keine Brep-Fläche parallel → die berechnete Ebene wird zurückgegeben.</item>
    /// </list>
    /// </summary>
    /// <summary>
    /// The placed breps projected onto their projection plane (see DetectProjectionPlane) as
    /// one planar brep, with onlyOuter keeping only the outer outlines; an error text when there
    /// is nothing to project or the projection is empty.
    /// </summary>
    public static (Brep projection, string? error) GetProjectionBrep(this List<OblaVio.BrepVariants.LabeledBrep> labeledBreps, bool onlyOuter)
    {
        var placed = labeledBreps?.Where(lb => !lb.IsEmpty()).ToList();
        if (placed.IsNullOrEmpty())
            return (Brep.Empty(), "No geometry to project.");

        IwPlane plane = placed.DetectProjectionPlane();
        var breps = placed.Select(lb => lb.Brep.GetTransformedClone(lb.Transformation)).ToList();
        Brep projection = ProjectionUtils.ProjectOntoSurface(breps, plane, onlyOuter);
        if (projection.IsEmpty())
            return (projection, "The projection of the geometry is empty.");
        return (projection, null);
    }

    public static IwPlane DetectProjectionPlane(this List<OblaVio.BrepVariants.LabeledBrep> labeledBreps)
    {
        // The plane is fitted only to points sampled along the brep edges, so face interiors have
        // no influence on its point or normal.
        IwPlane entityPlane = DetectionUtilities.FitPlaneToEdgeSamples(CalculationUtilities.SampleBrepEdges(labeledBreps).ToList());
        IwVector3d numericalNormal = entityPlane.Normal;

        // Null means neither the Z axis nor any planar face matched within the angle tolerance.
        IwVector3d? snappedNormal = SnapNormal(numericalNormal, labeledBreps);

        // Wenn eine gesnappte Normale gefunden wurde, kann diese als Normale der
        // Plane direkt verwendet werden. Der Punkt der berechneten Ebene bleibt dabei
        // erhalten. (da die Ebene unendlich im 3D Raum steht ist es egal wo der Punkt liegt)
        if (snappedNormal.HasValue)
        {
            // Only the normal is replaced. The fitted point still lies on the plane because the
            // plane is unbounded.
            return new IwPlane(entityPlane.Point, snappedNormal.Value);
        }
        else
        {
            return entityPlane;
        }
    }

    /// <summary>
    /// Ermittelt eine korrigierte Normale für <see cref="DetectProjectionPlane"/>.
    /// <para>1. Liegt die Normale parallel zur Z-Achse, wird die Z-Achse zurückgegeben.</para>
    /// <para>2. Sonst wird die Normale der größten ebenen Brep-Fläche zurückgegeben, deren
    ///   Normale parallel zur berechneten Normale liegt; gibt es keine, wird null zurückgegeben.</para>
    /// </summary>
    private static IwVector3d? SnapNormal(
        IwVector3d numericalNormal,
        List<OblaVio.BrepVariants.LabeledBrep> labeledBreps)
    {
        // 1. Zuerst auf die Z-Achse snappen.
        if (numericalNormal.IsParallelTo(IwVector3d.UnitZ, _snapAngleDegrees))
            return IwVector3d.UnitZ;

        // 2. Dann unter allen ebenen Brep-Flächen mit paralleler Normale die größte suchen.
        double bestArea = 0;
        // Starting at area 0 means a face with zero computed area can never be selected.
        IwVector3d? best = null;

        foreach (OblaVio.BrepVariants.LabeledBrep labeledBrep in labeledBreps)
        {
            OblaVio.BrepVariants.LabeledBrep operandBrep = labeledBrep;
            // Every face of every brep competes. The winner is the largest single planar face, not
            // the largest summed area per direction.
            foreach (OblaVio.BrepVariants.Face face in operandBrep.Brep.EnumerateFaces())
            {
                // Curved faces are skipped. A brep without planar faces therefore contributes
                // nothing.
                if (face.GetSurface() is not IwPlane facePlane)
                    continue;

                // Face normals are in the brep's local frame. Without this transform, a rotated or
                // placed brep would be compared against the wrong direction.
                IwVector3d worldNormal = operandBrep.Transformation.TransformVector(facePlane.Normal);

                // The returned vector is the face's own normal, so its exact direction comes from
                // that face rather than from the fitted normal.
                if (!worldNormal.IsParallelTo(numericalNormal, _snapAngleDegrees))
                    continue;

                double faceArea = BrepAnalysis.CalculateFaceArea(face, _accFaceArea);

                // Strict comparison means that on equal areas the first face enumerated is kept.
                if (faceArea > bestArea)
                {
                    bestArea = faceArea;
                    best = worldNormal;
                }
            }
        }
        return best;
    }
}
