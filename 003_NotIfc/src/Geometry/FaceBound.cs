/*
 * Version-neutral face bound: the id in Bound plus an Orientation flag. The public constructors
 * map an unset bound to IfcId.Null and an unset orientation to null, then share the protected
 * constructor, which FaceOuterBound also reuses. Spawn writes a record into the database for
 * db.Version and returns a wrapper built from the new id and the given arguments.
 */
using System;

namespace NotIfc.Geometry
{
    public class FaceBound : TopologicalRepresentationItem
    {
        public readonly IfcId Bound;
        /// <summary>
        /// Null only for items read without an orientation. Spawn takes a plain bool, so spawned
        /// bounds always have one.
        /// </summary>
        public readonly bool? Orientation;
        public override RepresentationItemId RepresentationItemId => RepresentationItemId.FaceBound;

        public FaceBound(Ifc2x3.IfcFaceBound item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.Bound.HasValue ? item.Bound.Value : IfcId.Null, item.Orientation.HasValue ? item.Orientation.Value : null) { }
        public FaceBound(Ifc4.IfcFaceBound item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.Bound.HasValue ? item.Bound.Value : IfcId.Null, item.Orientation.HasValue ? item.Orientation.Value : null) { }
        public FaceBound(Ifc4x3Add2.IfcFaceBound item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.Bound.HasValue ? item.Bound.Value : IfcId.Null, item.Orientation.HasValue ? item.Orientation.Value : null) { }
        /// <summary>
        /// Protected so FaceOuterBound can pass its values through instead of storing its own.
        /// </summary>
        protected FaceBound(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId bound, bool? orientation) : base(version, ifcId)
        {
            Bound = bound; Orientation = orientation;
        }

        public static FaceBound Spawn(Database db, IfcId bound, bool orientation)
        {
            // A null bound id is written as a null entry, while orientation is always written as a
            // value. For example, Spawn(db, IfcId.Null, true) stores an empty bound with
            // orientation true.
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    {
                        var item = NotIfc.Ifc2x3.IfcFaceBound.Spawn(db.Database2x3,
                            bound.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, bound),
                            new Entry<bool>(DataEntry.Value, orientation));
                        return new FaceBound(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, bound, orientation);
                    }
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    {
                        var item = NotIfc.Ifc4.IfcFaceBound.Spawn(db.Database4,
                            bound.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, bound),
                            new Entry<bool>(DataEntry.Value, orientation));
                        return new FaceBound(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, bound, orientation);
                    }
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    {
                        var item = NotIfc.Ifc4x3Add2.IfcFaceBound.Spawn(db.Database4x3Add2,
                            bound.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, bound),
                            new Entry<bool>(DataEntry.Value, orientation));
                        return new FaceBound(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, bound, orientation);
                    }
                // Versions without a case throw with the version name.
                default: throw new NotImplementedException(db.Version.ToString());
            }
        }
    }
}
