/*
 * Same data as FaceBound, the Bound id and Orientation flag, tagged with its own representation
 * item id. The constructors read the three schema-specific outer-bound items and pass their values
 * through the private constructor to FaceBound, which holds them. Its Spawn hides FaceBound.Spawn:
 * it writes an outer-bound record instead of a plain bound record and returns the derived type.
 */
using System;

namespace NotIfc.Geometry
{
    public sealed class FaceOuterBound : FaceBound
    {
        /// <summary>
        /// The only member that changes behaviour from FaceBound. Code that switches on
        /// RepresentationItemId sees FaceOuterBound here, not FaceBound.
        /// </summary>
        public override RepresentationItemId RepresentationItemId => RepresentationItemId.FaceOuterBound;

        public FaceOuterBound(Ifc2x3.IfcFaceOuterBound item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.Bound.HasValue ? item.Bound.Value : IfcId.Null, item.Orientation.HasValue ? item.Orientation.Value : null) { }
        public FaceOuterBound(Ifc4.IfcFaceOuterBound item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.Bound.HasValue ? item.Bound.Value : IfcId.Null, item.Orientation.HasValue ? item.Orientation.Value : null) { }
        public FaceOuterBound(Ifc4x3Add2.IfcFaceOuterBound item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.Bound.HasValue ? item.Bound.Value : IfcId.Null, item.Orientation.HasValue ? item.Orientation.Value : null) { }
        /// <summary>
        /// Adds no state; every value goes to FaceBound's protected constructor.
        /// </summary>
        FaceOuterBound(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId bound, bool? orientation) : base(version, ifcId, bound, orientation)
        {
        }

        /// <summary>
        /// Calling FaceBound.Spawn instead would store a plain bound record, so callers need this
        /// method to get an outer bound. Null bound ids become null entries, and orientation is
        /// always written as a value.
        /// </summary>
        public static FaceOuterBound Spawn(Database db, IfcId bound, bool orientation)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    {
                        var item = NotIfc.Ifc2x3.IfcFaceOuterBound.Spawn(db.Database2x3,
                            bound.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, bound),
                            new Entry<bool>(DataEntry.Value, orientation));
                        return new FaceOuterBound(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, bound, orientation);
                    }
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    {
                        var item = NotIfc.Ifc4.IfcFaceOuterBound.Spawn(db.Database4,
                            bound.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, bound),
                            new Entry<bool>(DataEntry.Value, orientation));
                        return new FaceOuterBound(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, bound, orientation);
                    }
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    {
                        var item = NotIfc.Ifc4x3Add2.IfcFaceOuterBound.Spawn(db.Database4x3Add2,
                            bound.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, bound),
                            new Entry<bool>(DataEntry.Value, orientation));
                        return new FaceOuterBound(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, bound, orientation);
                    }
                // Unsupported versions throw with the version name and create nothing.
                default: throw new NotImplementedException(db.Version.ToString());
            }
        }
    }
}
