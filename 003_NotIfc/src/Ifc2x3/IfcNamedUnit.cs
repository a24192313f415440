/*
 * Abstract base for units that carry a dimensions reference and a unit type, exposing that type as
 * the Obtevia.Units enum through Type.
 */
using System.Collections.Generic;
using Obtevia.Units;

namespace NotIfc.Ifc2x3
{
    public abstract class IfcNamedUnit : IfcBase, IIfcUnit
    {
        public readonly Entry<IfcId> Dimensions;
        public readonly Entry<IfcUnitEnum> UnitType;

        /// <summary>
        /// An unset or null unit type is reported as NULL instead of failing.
        /// </summary>
        public Obtevia.Units.IfcUnitEnum Type => UnitType.Data == DataEntry.Value ? (Obtevia.Units.IfcUnitEnum)UnitType.Value : Obtevia.Units.IfcUnitEnum.NULL;
        protected IfcNamedUnit(IfcDatabase database, IfcId id, Entry<IfcId> dimensions_1, Entry<IfcUnitEnum> unitType_2, uint contentHash): base(database, id, contentHash)
        {
            Dimensions = dimensions_1;
            UnitType = unitType_2;
        }

        /// <summary>
        /// Yields at most one id, Dimensions, and only when it is set and not null.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (Dimensions.Data == DataEntry.Value && !Dimensions.Value.IsNull) yield return Dimensions.Value;
        }
    }
}
