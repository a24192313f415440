/*
 * Abstract, version-neutral base for swept surfaces from three IFC schema versions. It keeps the
 * swept curve and position references, using IfcId.Null when a reference is unset. Subclasses such
 * as SurfaceOfRevolution supply these values through the protected constructor. Spawn never
 * creates anything, because the schema type is abstract in every supported version.
 */
namespace NotIfc.Geometry
{
    using System;

    using Ifc2x3 = NotIfc.Ifc2x3;
    using Ifc4 = NotIfc.Ifc4;
    using Ifc4x3 = NotIfc.Ifc4x3Add2;

    public abstract class SweptSurface : Surface
    {
        /// <summary>
        /// Both are IfcId.Null when the source attribute has no value.
        /// </summary>
        public readonly IfcId SweptCurve;
        public readonly IfcId Position;

        public SweptSurface(Ifc2x3.IfcSweptSurface item)
            : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId,
                  item.SweptCurve    .HasValue ? item.SweptCurve    .Value : IfcId.Null,
                  item.Position      .HasValue ? item.Position      .Value : IfcId.Null)
        {
        }

        public SweptSurface(Ifc4.IfcSweptSurface item)
            : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId,
                  item.SweptCurve    .HasValue ? item.SweptCurve    .Value : IfcId.Null,
                  item.Position      .HasValue ? item.Position      .Value : IfcId.Null)
        {
        }

        public SweptSurface(Ifc4x3.IfcSweptSurface item)
            : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId,
                  item.SweptCurve    .HasValue ? item.SweptCurve    .Value : IfcId.Null,
                  item.Position      .HasValue ? item.Position      .Value : IfcId.Null)
        {
        }

        /// <summary>
        /// Called by the three readers and by subclass constructors; the base stores the version
        /// and id.
        /// </summary>
        protected SweptSurface(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId sweptCurve, IfcId position)
            : base(version, ifcId)
        {
            SweptCurve = sweptCurve;
            Position   = position  ;
        }

        /// <summary>
        /// SurfaceOfRevolution overrides this value with its own kind.
        /// </summary>
        public override RepresentationItemId RepresentationItemId
            => RepresentationItemId.SweptSurface;

        /// <summary>
        /// Always throws: the known versions throw Exception because the type is abstract, and any
        /// other version throws NotImplementedException.
        /// </summary>
        public static SweptSurface Spawn(Database db, IfcId sweptCurve, IfcId position)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1: throw new Exception("Ifc2x3Tc1.IfcSweptSurface is abstract.");
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1  : throw new Exception("Ifc4Add2Tc1.IfcSweptSurface is abstract.");
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2: throw new Exception("Ifc4x3Add2.IfcSweptSurface is abstract.");
                default: throw new NotImplementedException(db.Version.ToString());
            }
        }
    }
}
