/*
 * Wraps a local placement entity from any of three schema versions as a version-neutral
 * ObjectPlacement that adds the id of its relative placement. Unlike GridPlacement, all three
 * public constructors read PlacementRelTo from the source entity, and they turn unset references
 * into IfcId.Null before the private constructor stores them. Spawn creates the entity in the
 * store for db.Version, writing each reference as set or unset depending on whether its id is
 * IfcId.Null. It then returns a wrapper that carries the new entity's id and the caller's ids.
 */
using NotIfc.Ifc2x3;
using Ifc2x3 = NotIfc.Ifc2x3;
using Ifc4 = NotIfc.Ifc4;
using Ifc4x3Add2 = NotIfc.Ifc4x3Add2;
using System;
using NotIfc.IfcCommon;
using MicroIfc = Obtevia.MicroIfc;

namespace NotIfc.Geometry
{
    public sealed class LocalPlacement : ObjectPlacement
    {
        /// <summary>
        /// Entity id of the relative placement, or IfcId.Null when unset.
        /// </summary>
        public readonly IfcId RelativePlacement;

        public override ObjectPlacementId ObjectPlacementId => ObjectPlacementId.LocalPlacement;

        public LocalPlacement(Ifc2x3.IfcLocalPlacement item)
            : this(
            MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId,
            item.PlacementRelTo.HasValue ? item.PlacementRelTo.Value : IfcId.Null,
            item.RelativePlacement.HasValue ? item.RelativePlacement.Value : IfcId.Null)
        { }

        public LocalPlacement(Ifc4.IfcLocalPlacement item)
            : this(
            MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId,
            item.PlacementRelTo.HasValue ? item.PlacementRelTo.Value : IfcId.Null,
            item.RelativePlacement.HasValue ? item.RelativePlacement.Value : IfcId.Null)
        { }

        public LocalPlacement(Ifc4x3Add2.IfcLocalPlacement item)
            : this(
            MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId,
            item.PlacementRelTo.HasValue ? item.PlacementRelTo.Value : IfcId.Null,
            item.RelativePlacement.HasValue ? item.RelativePlacement.Value : IfcId.Null)
        { }

        /// <summary>
        /// placementRelTo goes to the base class, which exposes it as PlacementRelTo; only the
        /// relative placement is stored here.
        /// </summary>
        private LocalPlacement(MicroIfc.IfcVersion version, IfcId ifcId, IfcId placementRelTo, IfcId relativePlacement)
            : base(version, ifcId, placementRelTo)
        {
            this.RelativePlacement = relativePlacement;
        }

        /// <summary>
        /// All three supported versions take the same two attributes in the same order, so the
        /// branches differ only in the store used and the version tag. That tag, set per branch,
        /// always matches db.Version.
        /// </summary>
        public static LocalPlacement Spawn(Database db, IfcId placementRelTo, IfcId relativePlacement)
        {
            switch (db.Version)
            {
                case MicroIfc.IfcVersion.Ifc2x3Tc1:
                    var ifcLocalPlacement = Ifc2x3.IfcLocalPlacement.Spawn(db.Database2x3,
                        placementRelTo.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, placementRelTo),
                        relativePlacement.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, relativePlacement));
                    
                    return new LocalPlacement(MicroIfc.IfcVersion.Ifc2x3Tc1, ifcLocalPlacement.IfcId, placementRelTo, relativePlacement);

                case MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    var ifc4LocalPlacement = Ifc4.IfcLocalPlacement.Spawn(db.Database4,
                        placementRelTo.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, placementRelTo),
                        relativePlacement.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, relativePlacement));
                    
                    return new LocalPlacement(MicroIfc.IfcVersion.Ifc4Add2Tc1, ifc4LocalPlacement.IfcId, placementRelTo, relativePlacement);

                case MicroIfc.IfcVersion.Ifc4x3Add2:
                    var ifc4x3Add2LocalPlacement = Ifc4x3Add2.IfcLocalPlacement.Spawn(db.Database4x3Add2,
                        placementRelTo.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, placementRelTo),
                        relativePlacement.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, relativePlacement));
                    
                    return new LocalPlacement(MicroIfc.IfcVersion.Ifc4x3Add2, ifc4x3Add2LocalPlacement.IfcId, placementRelTo, relativePlacement);

                // An unrecognised version throws, so a new schema needs its own branch here as
                // well as in the constructors.
                default: throw new NotImplementedException(db.Version.ToString());
            }
        }
    }
}
