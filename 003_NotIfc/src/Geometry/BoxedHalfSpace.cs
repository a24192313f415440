/*
 * Wraps a boxed half-space entity, a half-space solid plus an enclosure reference, in a
 * version-neutral object for three schema versions, and creates new ones. The base surface and
 * agreement flag go to the half-space base class; only the enclosure is held here. Constructors
 * that read schema entities map a missing reference to IfcId.Null and a missing flag to null.
 * Spawn takes a definite flag and writes IfcId.Null references as null entries.
 */
using System;
using NotIfc.Ifc2x3;
using NotIfc.Ifc4;
using NotIfc.Ifc4x3Add2;
using Obtevia.MicroIfc;
using NotIfc;
using NotIfc.IfcCommon;

namespace NotIfc.Geometry
{
    public sealed class BoxedHalfSpace : HalfSpaceSolid
    {
        public override RepresentationItemId RepresentationItemId => RepresentationItemId.BoxedHalfSpace;
        /// <summary>
        /// Reference to the enclosure entity; IfcId.Null when the source had none.
        /// </summary>
        public readonly IfcId Enclosure;

        /// <summary>
        /// The flag becomes null when it is absent, so a missing flag stays distinguishable from
        /// false.
        /// </summary>
        public BoxedHalfSpace(Ifc2x3.IfcBoxedHalfSpace item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.BaseSurface.HasValue ? item.BaseSurface.Value : IfcId.Null, item.AgreementFlag.HasValue ? item.AgreementFlag.Value : null, item.Enclosure.HasValue ? item.Enclosure.Value : IfcId.Null) { }
        public BoxedHalfSpace(Ifc4.IfcBoxedHalfSpace item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.BaseSurface.HasValue ? item.BaseSurface.Value : IfcId.Null, item.AgreementFlag.HasValue ? item.AgreementFlag.Value : null, item.Enclosure.HasValue ? item.Enclosure.Value : IfcId.Null) { }
        public BoxedHalfSpace(Ifc4x3Add2.IfcBoxedHalfSpace item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.BaseSurface.HasValue ? item.BaseSurface.Value : IfcId.Null, item.AgreementFlag.HasValue ? item.AgreementFlag.Value : null, item.Enclosure.HasValue ? item.Enclosure.Value : IfcId.Null) { }
        /// <summary>
        /// Base surface and flag are passed on to the base class; this class stores only the
        /// enclosure.
        /// </summary>
        private BoxedHalfSpace(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId baseSurface, bool? agreementFlag, IfcId enclosure) : base(version, ifcId, baseSurface, agreementFlag) { Enclosure = enclosure; }

        /// <summary>
        /// agreementFlag is a non-nullable bool, so it is always written as a value. Either
        /// reference may be IfcId.Null, which becomes a null entry in the new entity.
        /// </summary>
        public static BoxedHalfSpace Spawn(Database db, IfcId baseSurface, bool agreementFlag, IfcId enclosure)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    {
                        var item = NotIfc.Ifc2x3.IfcBoxedHalfSpace.Spawn(db.Database2x3, baseSurface.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, baseSurface), new Entry<bool>(DataEntry.Value, agreementFlag), enclosure.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, enclosure));
                        // The wrapper gets the caller's arguments plus the new entity's id; the
                        // bool flag converts implicitly to the base's bool?.
                        return new BoxedHalfSpace(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, baseSurface, agreementFlag, enclosure);
                    }

                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    {
                        var item = NotIfc.Ifc4.IfcBoxedHalfSpace.Spawn(db.Database4, baseSurface.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, baseSurface), new Entry<bool>(DataEntry.Value, agreementFlag), enclosure.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, enclosure));
                        return new BoxedHalfSpace(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, baseSurface, agreementFlag, enclosure);
                    }

                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    {
                        var item = NotIfc.Ifc4x3Add2.IfcBoxedHalfSpace.Spawn(db.Database4x3Add2, baseSurface.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, baseSurface), new Entry<bool>(DataEntry.Value, agreementFlag), enclosure.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, enclosure));
                        return new BoxedHalfSpace(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, baseSurface, agreementFlag, enclosure);
                    }

                // Other versions throw without writing anything.
                default: throw new NotImplementedException(db.Version.ToString());
            }
        }
    }
}
