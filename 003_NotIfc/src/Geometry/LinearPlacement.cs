/*
 * Wraps a linear placement entity, which is read and created only for the Ifc4x3Add2 schema, as a
 * version-neutral ObjectPlacement that also keeps the ids of its relative placement and its
 * Cartesian position. The public constructor turns unset references into IfcId.Null and hands
 * PlacementRelTo to the base class. Spawn writes a new entity to the Ifc4x3Add2 store and wraps
 * it, and throws for the two older versions.
 */
using Ifc4x3Add2 = NotIfc.Ifc4x3Add2;
using System;
using NotIfc.IfcCommon;
using MicroIfc = Obtevia.MicroIfc;

namespace NotIfc.Geometry
{
    public sealed class LinearPlacement : ObjectPlacement
    {
        /// <summary>
        /// Both references are IfcId.Null when the source entity left them unset.
        /// </summary>
        public readonly IfcId RelativePlacement;
        public readonly IfcId CartesianPosition;

        public override ObjectPlacementId ObjectPlacementId => ObjectPlacementId.LinearPlacement;

        public LinearPlacement(Ifc4x3Add2.IfcLinearPlacement item)
            : this(
            MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId,
            item.PlacementRelTo.HasValue ? item.PlacementRelTo.Value : IfcId.Null,
            item.RelativePlacement.HasValue ? item.RelativePlacement.Value : IfcId.Null,
            item.CartesianPosition.HasValue ? item.CartesianPosition.Value : IfcId.Null)
        { }

        private LinearPlacement(MicroIfc.IfcVersion version, IfcId ifcId, IfcId placementRelTo, IfcId relativePlacement, IfcId cartesianPosition)
            : base(version, ifcId, placementRelTo)
        {
            this.RelativePlacement = relativePlacement;
            this.CartesianPosition = cartesianPosition;
        }

        /// <summary>
        /// Passes the three ids in the order placementRelTo, relativePlacement, cartesianPosition,
        /// writing each null id as an unset attribute.
        /// </summary>
        public static LinearPlacement Spawn(Database db, IfcId placementRelTo, IfcId relativePlacement, IfcId cartesianPosition)
        {
            switch (db.Version)
            {
                // Asking for one under Ifc2x3 or Ifc4 throws a plain Exception, not the
                // NotImplementedException used for unknown versions.
                case MicroIfc.IfcVersion.Ifc2x3Tc1:
                    throw new Exception("Ifc2x3Tc1.IfcLinearPlacement does not exist.");

                case MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    throw new Exception("Ifc4Add2Tc1.IfcLinearPlacement does not exist.");

                case MicroIfc.IfcVersion.Ifc4x3Add2:
                    var ifc4x3Add2LinearPlacement = Ifc4x3Add2.IfcLinearPlacement.Spawn(db.Database4x3Add2,
                        placementRelTo.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, placementRelTo),
                        relativePlacement.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, relativePlacement),
                        cartesianPosition.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, cartesianPosition));
                    
                    return new LinearPlacement(MicroIfc.IfcVersion.Ifc4x3Add2, ifc4x3Add2LinearPlacement.IfcId, placementRelTo, relativePlacement, cartesianPosition);

                default: throw new NotImplementedException(db.Version.ToString());
            }
        }
    }
}
