/*
 * Wraps a sphere from any of three schema versions. Each public constructor reads the optional
 * position and radius, using IfcId.Null and null when they are unset. It passes them, with the
 * version, to the private constructor, which gives the position to the base class and keeps the
 * radius itself.
 */
namespace NotIfc.Geometry
{
    /// <summary>
    /// Keeps the radius alongside the placement held by the base class; an unset radius is null.
    /// </summary>
    public sealed class Sphere : CsgPrimitive3D
    {
        /// <summary>
        /// Null means the source entity had no radius, which is distinct from a radius of zero.
        /// </summary>
        public readonly double? Radius;

        public override RepresentationItemId RepresentationItemId => RepresentationItemId.Sphere;

        public Sphere(Ifc2x3.IfcSphere item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.Radius.HasValue ? item.Radius.Value : null) { }
        public Sphere(Ifc4.IfcSphere item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.Radius.HasValue ? item.Radius.Value : null) { }
        public Sphere(Ifc4x3Add2.IfcSphere item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.Radius.HasValue ? item.Radius.Value : null) { }

        Sphere(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId position, double? radius) : base(version, ifcId, position)
        {
            Radius = radius;
        }
    }
}
