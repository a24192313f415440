using OblaVio.BrepVariants;
using OblaVio.Creation;
using Teltazo.SolidsSharp.Core;

namespace Obtevia.Tests.OblaVio;

/// <summary>
/// Boxes for the OblaVio job tests, made by OblaVio's own primitive creation.
/// </summary>
internal static class Boxes
{
    /// <summary>
    /// An axis-aligned box with its lowest corner at (x, y, z).
    /// </summary>
    public static Brep At(double x, double y, double z, double size = 2) =>
        PrimitiveCreation.CreateShearedBox(size, size, size, new IwVector3d(x, y, z), IwVector3d.UnitX, IwVector3d.UnitY, IwVector3d.UnitZ);
}
