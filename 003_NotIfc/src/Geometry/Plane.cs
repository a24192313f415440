/*
 * Wraps a plane from any of three IFC schema versions. Its only attribute is the position id,
 * which is passed on to ElementarySurface. The public constructors use IfcId.Null when the item's
 * Position entry has no value. Spawn writes a new plane into the store for db.Version, then wraps
 * the assigned IfcId with the caller's position.
 */
using Obtevia.MicroIfc;
using System;

namespace NotIfc.Geometry
{
    /// <summary>
    /// An elementary surface as embedded in three dimensional space. 
    /// The plane is placed by its position. 
    /// </summary>
    public sealed class Plane : ElementarySurface
    {
        /// <summary>
        /// Overrides the kind reported by ElementarySurface.
        /// </summary>
        public override RepresentationItemId RepresentationItemId { get { return RepresentationItemId.Plane; } }

        /// <summary>
        /// A missing Position entry becomes IfcId.Null. The other two overloads do the same.
        /// </summary>
        public Plane(NotIfc.Ifc2x3.IfcPlane item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.Position.HasValue ? item.Position.Value : NotIfc.IfcId.Null) { }

        public Plane(NotIfc.Ifc4.IfcPlane item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.Position.HasValue ? item.Position.Value : NotIfc.IfcId.Null) { }

        public Plane(NotIfc.Ifc4x3Add2.IfcPlane item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.Position.HasValue ? item.Position.Value : NotIfc.IfcId.Null) { }

        /// <summary>
        /// Adds no fields; the position is stored by ElementarySurface.
        /// </summary>
        private Plane(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId position) : base(version, ifcId, position) { }

        /// <summary>
        /// position.IsNull decides the entry kind: a null id is written as a Null entry, any other
        /// id as a Value entry.
        /// </summary>
        public static Plane Spawn(Database db, IfcId position)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    var item2x3 = NotIfc.Ifc2x3.IfcPlane.Spawn(db.Database2x3, position.IsNull ? new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position));
                    // Only the new IfcId comes from item2x3; the position is the caller's
                    // argument.
                    return new NotIfc.Geometry.Plane(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item2x3.IfcId, position);
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    var item4 = NotIfc.Ifc4.IfcPlane.Spawn(db.Database4, position.IsNull ? new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position));
                    return new NotIfc.Geometry.Plane(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item4.IfcId, position);
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    var item4x3 = NotIfc.Ifc4x3Add2.IfcPlane.Spawn(db.Database4x3Add2, position.IsNull ? new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position));
                    return new NotIfc.Geometry.Plane(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item4x3.IfcId, position);
                default:
                    // Any version other than the three above throws, with the version name as the
                    // message.
                    throw new System.NotImplementedException(db.Version.ToString());
            }
        }
    }
}
