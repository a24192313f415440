/*
 * Reads and writes color index attributes on Breps, faces and library objects. Writes add an
 * IwColorAttribute or edit the existing one. Reads check the object first, then, for faces, the
 * owning Brep, and finally fall back to DefaultIndexColor.
 */
using OblaVio.BrepVariants;
using Teltazo.SolidsSharp.Core;

namespace OblaVio.QColor;

public static class ColorExtensions
{
    /// <summary>
    /// Fallback returned when neither a face nor its Brep carries a color.
    /// </summary>
    public static readonly int DefaultIndexColor = IwColorAttribute.FaceColorIndex(false, null);

    public static void AddColor(this Brep solid, int colorIndex)
    {
        solid.Get().AddColor(colorIndex);
    }

    public static void AddColor(this Face faceVar, int colorIndex)
    {
        faceVar.Get().AddColor(colorIndex);
    }

    public static void AddColor(this IwAObject aObject, int colorIndex)
    {
        if (aObject == null)
            return;

        var iwColor = aObject.FindAttribute<IwColorAttribute>();
        // Editing the existing attribute in place keeps one color attribute per object instead of
        // adding duplicates.
        if (iwColor == null)
            aObject.AddAttribute(new IwColorAttribute(colorIndex));
        else
            iwColor.Edit(colorIndex);
    }



    public static int GetColorIndexWithParent(this Face faceVar)
    {
        var faceColorIndex = faceVar.Get().GetColorIndex();
        if (faceColorIndex != null)
            return faceColorIndex.Value;

        var brepColorIndex = faceVar.Brep.Get().GetColorIndex();

        return brepColorIndex ?? DefaultIndexColor;
    }

    public static int GetColorIndex(this Brep solid)
    {
        var colorIndex =  solid.Get().GetColorIndex();
        return colorIndex ?? DefaultIndexColor;
    }

    public static int? GetColorIndex(this IwAObject aObject)
    {
        return aObject?.FindAttribute<IwColorAttribute>()?.Color;
    }
}
