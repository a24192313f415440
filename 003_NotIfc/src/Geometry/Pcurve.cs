/*
 * Wraps a Pcurve entity, which pairs a basis surface id with a reference curve id, from either
 * IFC4 or IFC4x3. The reading constructors map absent references to IfcId.Null. Spawn writes a new
 * entity to the database chosen by db.Version and returns a wrapper that carries the new id plus
 * the caller's two ids.
 */
using System;
using Obtevia.MicroIfc;

namespace NotIfc.Geometry
{
    public sealed class Pcurve : Curve
    {
        public override RepresentationItemId RepresentationItemId => RepresentationItemId.Pcurve;
        /// <summary>
        /// Holds IfcId.Null when the entity has no basis surface; Spawn writes that case as a Null
        /// entry.
        /// </summary>
        public readonly IfcId BasisSurface;
        /// <summary>
        /// Holds IfcId.Null when the entity has no reference curve, following the same rule as
        /// BasisSurface.
        /// </summary>
        public readonly IfcId ReferenceCurve;

        public Pcurve(Ifc4.IfcPcurve item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.BasisSurface.HasValue ? item.BasisSurface.Value : IfcId.Null, item.ReferenceCurve.HasValue ? item.ReferenceCurve.Value : IfcId.Null) { }
        public Pcurve(Ifc4x3Add2.IfcPcurve item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.BasisSurface.HasValue ? item.BasisSurface.Value : IfcId.Null, item.ReferenceCurve.HasValue ? item.ReferenceCurve.Value : IfcId.Null) { }

        private Pcurve(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId basisSurface, IfcId referenceCurve) : base(version, ifcId)
        {
            BasisSurface = basisSurface;
            ReferenceCurve = referenceCurve;
        }

        /// <summary>
        /// Either id may be IfcId.Null. The IsNull test turns it into a Null entry instead of
        /// writing the null id as a reference.
        /// </summary>
        public static Pcurve Spawn(Database db, IfcId basisSurface, IfcId referenceCurve)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1: throw new Exception("Ifc2x3Tc1.IfcPcurve does not exist.");
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    Ifc4.IfcPcurve ic = Ifc4.IfcPcurve.Spawn(db.Database4, basisSurface.IsNull ? new Entry<IfcId>(DataEntry.Null) : new Entry<IfcId>(DataEntry.Value, basisSurface), referenceCurve.IsNull ? new Entry<IfcId>(DataEntry.Null) : new Entry<IfcId>(DataEntry.Value, referenceCurve));
                    // The wrapper keeps the caller's ids and takes only its own id from the
                    // created entity.
                    return new Pcurve(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, ic.IfcId, basisSurface, referenceCurve);
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    Ifc4x3Add2.IfcPcurve i = Ifc4x3Add2.IfcPcurve.Spawn(db.Database4x3Add2, basisSurface.IsNull ? new Entry<IfcId>(DataEntry.Null) : new Entry<IfcId>(DataEntry.Value, basisSurface), referenceCurve.IsNull ? new Entry<IfcId>(DataEntry.Null) : new Entry<IfcId>(DataEntry.Value, referenceCurve));
                    return new Pcurve(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, i.IfcId, basisSurface, referenceCurve);
                default: throw new NotImplementedException(db.Version.ToString());
            }
        }
    }
}
