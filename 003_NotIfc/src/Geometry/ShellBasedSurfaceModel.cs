using System.Collections.ObjectModel;

namespace NotIfc.Geometry
{
    /// <summary>
    /// Wraps a shell-based surface model whose shells are held as entity ids; null when the source
    /// entity has no value for its boundary.
    /// </summary>
    public sealed class ShellBasedSurfaceModel : GeometricRepresentationItem
    {
        public readonly ReadOnlyCollection<IfcId> SbsmBoundary;

        public override RepresentationItemId RepresentationItemId => RepresentationItemId.ShellBasedSurfaceModel;

        public ShellBasedSurfaceModel(Ifc2x3.IfcShellBasedSurfaceModel item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.SbsmBoundary.HasValue ? item.SbsmBoundary.Value : null) { }
        public ShellBasedSurfaceModel(Ifc4.IfcShellBasedSurfaceModel item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.SbsmBoundary.HasValue ? item.SbsmBoundary.Value : null) { }
        public ShellBasedSurfaceModel(Ifc4x3Add2.IfcShellBasedSurfaceModel item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.SbsmBoundary.HasValue ? item.SbsmBoundary.Value : null) { }

        ShellBasedSurfaceModel(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, ReadOnlyCollection<IfcId> sbsmBoundary) : base(version, ifcId)
        {
            SbsmBoundary = sbsmBoundary;
        }
    }
}
