/*
 * Wraps a grid placement entity from any of three schema versions in one version-neutral object
 * that holds the ids of its location and reference direction. Each public constructor maps a
 * schema-specific entity onto the private constructor, turning unset optional references into
 * IfcId.Null. Only the Ifc4x3Add2 form carries a PlacementRelTo; the other two pass IfcId.Null to
 * the base class. Spawn writes a new entity into the store that matches db.Version and then wraps
 * it with the new entity's id and the caller's ids.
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
    public sealed class GridPlacement : ObjectPlacement
    {
        /// <summary>
        /// Entity id of the placement location, or IfcId.Null when the source entity left it unset;
        /// PlacementRefDirection follows the same rule.
        /// </summary>
        public readonly IfcId PlacementLocation;
        public readonly IfcId PlacementRefDirection;

        public override ObjectPlacementId ObjectPlacementId => ObjectPlacementId.GridPlacement;

        /// <summary>
        /// The Ifc2x3 entity is not read for a PlacementRelTo, so the wrapper records IfcId.Null
        /// for it; the Ifc4 constructor below does the same.
        /// </summary>
        public GridPlacement(Ifc2x3.IfcGridPlacement item)
            : this(
            MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId,
            item.PlacementLocation.HasValue ? item.PlacementLocation.Value : IfcId.Null,
            item.PlacementRefDirection.HasValue ? item.PlacementRefDirection.Value : IfcId.Null,
            IfcId.Null)
        { }

        public GridPlacement(Ifc4.IfcGridPlacement item)
            : this(
            MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId,
            item.PlacementLocation.HasValue ? item.PlacementLocation.Value : IfcId.Null,
            item.PlacementRefDirection.HasValue ? item.PlacementRefDirection.Value : IfcId.Null,
            IfcId.Null)
        { }

        public GridPlacement(Ifc4x3Add2.IfcGridPlacement item)
            : this(
            MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId,
            item.PlacementLocation.HasValue ? item.PlacementLocation.Value : IfcId.Null,
            item.PlacementRefDirection.HasValue ? item.PlacementRefDirection.Value : IfcId.Null,
            item.PlacementRelTo.HasValue ? item.PlacementRelTo.Value : IfcId.Null)
        { }

        private GridPlacement(MicroIfc.IfcVersion version, IfcId ifcId, IfcId placementLocation, IfcId placementRefDirection, IfcId placementRelTo)
            : base(version, ifcId, placementRelTo)
        {
            this.PlacementLocation = placementLocation;
            this.PlacementRefDirection = placementRefDirection;
        }

        /// <summary>
        /// For the Ifc2x3 and Ifc4 stores placementRelTo is not written to the new entity, yet it
        /// is still kept on the returned wrapper, so the wrapper and the stored entity can disagree
        /// on it.
        /// </summary>
        public static GridPlacement Spawn(Database db, IfcId placementLocation, IfcId placementRefDirection, IfcId placementRelTo)
        {
            switch (db.Version)
            {
                case MicroIfc.IfcVersion.Ifc2x3Tc1:
                    // A null id is written as an unset attribute (DataEntry.Null) rather than as a
                    // reference to an entity.
                    var ifcGridPlacement = Ifc2x3.IfcGridPlacement.Spawn(db.Database2x3,
                        placementLocation.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, placementLocation),
                        placementRefDirection.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, placementRefDirection));
                    
                    return new GridPlacement(MicroIfc.IfcVersion.Ifc2x3Tc1, ifcGridPlacement.IfcId, placementLocation, placementRefDirection, placementRelTo);

                case MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    var ifc4GridPlacement = Ifc4.IfcGridPlacement.Spawn(db.Database4,
                        placementLocation.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, placementLocation),
                        placementRefDirection.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, placementRefDirection));
                    
                    return new GridPlacement(MicroIfc.IfcVersion.Ifc4Add2Tc1, ifc4GridPlacement.IfcId, placementLocation, placementRefDirection, placementRelTo);

                case MicroIfc.IfcVersion.Ifc4x3Add2:
                    // This schema takes PlacementRelTo as the first attribute, ahead of the
                    // location and the reference direction.
                    var ifc4x3Add2GridPlacement = Ifc4x3Add2.IfcGridPlacement.Spawn(db.Database4x3Add2,
                        placementRelTo.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, placementRelTo),
                        placementLocation.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, placementLocation),
                        placementRefDirection.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, placementRefDirection));
                    return new GridPlacement(MicroIfc.IfcVersion.Ifc4x3Add2, ifc4x3Add2GridPlacement.IfcId, placementLocation, placementRefDirection, placementRelTo);

                default: throw new NotImplementedException(db.Version.ToString());
            }
        }
    }
}
