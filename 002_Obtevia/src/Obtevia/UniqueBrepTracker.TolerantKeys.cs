using System;
using System.Linq;
using Teltazo.SolidsSharp.Core;
using OblaVio.BrepCompare;
using OblaVio.BrepVariants;
using OblaVio.QColor;
using TransformSRT = OblaVio.Transformations.TransformSRT;

namespace Obtevia;

public partial class UniqueBrepTracker
{
    /// <summary>
    /// Relative tolerance of the quantized box sizes in the compare key.
    /// </summary>
    private const double KeyTolerance = 1e-6;

    /// <summary>
    /// A key that does not change when the brep is moved: its vertex, edge and face counts, its
    /// colour and the quantized sizes of its bounding box. Equal shapes get equal keys; equal
    /// keys only make candidates for the full comparison.
    /// </summary>
    public static int GetTolerantCompareKey(Brep brep)
    {
        var hash = new HashCode();
        hash.Add(brep.EnumerateVertices().Count());
        hash.Add(brep.EnumerateEdges().Count());
        hash.Add(brep.EnumerateFaces().Count());
        hash.Add(brep.GetColorIndex());

        var box = brep.CalculateBoundingBox();
        if (box is IwExtent3d extent)
        {
            var size = extent.Max - extent.Min;
            hash.Add(QuantizeValue(size.x, KeyTolerance));
            hash.Add(QuantizeValue(size.y, KeyTolerance));
            hash.Add(QuantizeValue(size.z, KeyTolerance));
        }
        return hash.ToHashCode();
    }

    /// <summary>
    /// True when the new brep is the existing one moved by a pure translation; the translation
    /// is the offset between the two bounding boxes' minimum corners and is given back as the
    /// transform that maps the existing brep onto the new one.
    /// </summary>
    public static bool CompareTranslationInvariant(Brep existingBrep, Brep brep, out TransformSRT transform)
    {
        transform = TransformSRT.Identity();
        var existingBox = existingBrep.CalculateBoundingBox();
        var newBox = brep.CalculateBoundingBox();
        if (existingBox == null || newBox == null)
        {
            // Without boxes (no geometry) only the untranslated comparison is possible.
            return existingBox == null && newBox == null && new BrepTolerantCompare(existingBrep, brep).Compare();
        }

        var translation = newBox.Value.Min - existingBox.Value.Min;
        var candidate = new TransformSRT(translation, new IwVector3d(1, 0, 0), new IwVector3d(0, 1, 0));
        var moved = new LabeledBrep(existingBrep, 0, candidate);
        var unmoved = new LabeledBrep(brep, 0, TransformSRT.Identity());
        if (!new BrepTolerantCompare(moved, unmoved).Compare())
        {
            return false;
        }
        transform = translation.LengthSquared() == 0.0 ? TransformSRT.Identity() : candidate;
        return true;
    }
}
