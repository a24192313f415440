/*
 * Wraps a half-space solid for three schema versions as an IBooleanOperand holding a reference to
 * its base surface plus an optional agreement flag. The constructors read an existing schema
 * entity and map absent attributes to IfcId.Null or null. Spawn creates the entity in the database
 * chosen by db.Version and wraps the new id with the arguments it received. The class is not
 * sealed and its main constructor is protected, so subclasses can reuse this storage.
 */
using System;
using Obtevia.MicroIfc;
using NotIfc.Ifc2x3;

namespace NotIfc.Geometry
{
    public class HalfSpaceSolid : GeometricRepresentationItem, IBooleanOperand
    {
        #region Fields

        /// <summary>
        /// IfcId.Null when the source entity had no base surface.
        /// </summary>
        public readonly IfcId BaseSurface;
        /// <summary>
        /// Nullable only for wrappers built from an entity that lacks the flag. Spawn takes a plain
        /// bool, so spawned wrappers always carry true or false.
        /// </summary>
        public readonly bool? AgreementFlag;

        #endregion

        #region Constructors

        public override RepresentationItemId RepresentationItemId => RepresentationItemId.HalfSpaceSolid;

        public HalfSpaceSolid(Ifc2x3.IfcHalfSpaceSolid item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.BaseSurface.HasValue ? item.BaseSurface.Value : IfcId.Null, item.AgreementFlag.HasValue ? item.AgreementFlag.Value : null) { }
        public HalfSpaceSolid(Ifc4.IfcHalfSpaceSolid item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.BaseSurface.HasValue ? item.BaseSurface.Value : IfcId.Null, item.AgreementFlag.HasValue ? item.AgreementFlag.Value : null) { }
        public HalfSpaceSolid(Ifc4x3Add2.IfcHalfSpaceSolid item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.BaseSurface.HasValue ? item.BaseSurface.Value : IfcId.Null, item.AgreementFlag.HasValue ? item.AgreementFlag.Value : null) { }
        protected HalfSpaceSolid(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId baseSurface, bool? agreementFlag)
            : base(version, ifcId)
        {
            BaseSurface = baseSurface;
            AgreementFlag = agreementFlag;
        }

        #endregion

        #region Spawn

        /// <summary>
        /// baseSurface becomes a Null entry when IsNull and a Value entry otherwise, and
        /// agreementFlag is always written as a Value entry. For example, Spawn(db, surfaceId,
        /// false) writes the flag as false, and the wrapper's AgreementFlag is false, not null.
        /// </summary>
        public static HalfSpaceSolid Spawn(Database db, IfcId baseSurface, bool agreementFlag)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    var ifc2x3 = IfcHalfSpaceSolid.Spawn(db.Database2x3, baseSurface.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, baseSurface), new Entry<bool>(DataEntry.Value, agreementFlag));
                    return new HalfSpaceSolid(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, ifc2x3.IfcId, baseSurface, agreementFlag);
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    var ifc4 = Ifc4.IfcHalfSpaceSolid.Spawn(db.Database4, baseSurface.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, baseSurface), new Entry<bool>(DataEntry.Value, agreementFlag));
                    return new HalfSpaceSolid(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, ifc4.IfcId, baseSurface, agreementFlag);
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    var ifc4x3Add2 = Ifc4x3Add2.IfcHalfSpaceSolid.Spawn(db.Database4x3Add2, baseSurface.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, baseSurface), new Entry<bool>(DataEntry.Value, agreementFlag));
                    return new HalfSpaceSolid(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, ifc4x3Add2.IfcId, baseSurface, agreementFlag);
                // Unknown versions throw NotImplementedException naming the version.
                default: throw new NotImplementedException(db.Version.ToString());
            }
        }

        #endregion
    }
}
