/*
 * Abstract base for unit records that carry an optional Dimensions reference and a unit-type
 * enumeration, and expose that enumeration as the shared library's unit type.
 */
using System.Collections.Generic;
using Obtevia;
using Obtevia.Units;
#pragma warning disable CS8019, CS1591, CS1573, CS8767
namespace NotIfc.Ifc4x3Add2 {
public abstract class IfcNamedUnit : IfcBase, IIfcUnit, INamedUnit, IUnit {
		public readonly Entry<IfcId> Dimensions;
		public readonly Entry<IfcUnitEnum> UnitType;

		/// <summary>
		/// Maps the stored enum by cast. An entry whose Data is not Value yields the enum's
		/// default.
		/// </summary>
		public Obtevia.Units.IfcUnitEnum Type
			{ get { return UnitType.Data == DataEntry.Value ? (Obtevia.Units.IfcUnitEnum)UnitType.Value : default(Obtevia.Units.IfcUnitEnum); } }

		protected IfcNamedUnit(IfcDatabase database, IfcId id, Entry<IfcId> dimensions_1, Entry<IfcUnitEnum> unitType_2, uint contentHash) : base(database, id, contentHash) {
			this.Dimensions = dimensions_1;
			this.UnitType = unitType_2;
		}

	/// <summary>
	/// Yields Dimensions only when the entry holds a value and that id is not null, so it yields
	/// zero or one id.
	/// </summary>
	public override IEnumerable<IfcId> ReferencedIfcIds() {
		if (Dimensions.Data == DataEntry.Value) {
			var id = Dimensions.Value;
			if (!id.IsNull) yield return Dimensions.Value;
		}
	}

	} // IfcNamedUnit
} // Ifc4x3Add2
