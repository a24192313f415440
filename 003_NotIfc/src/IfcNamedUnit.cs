/*
 * Holds the two attributes shared by named units, a dimensions reference and a unit type entry,
 * and reports the dimensions reference through ReferencedIfcIds.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using static NotIfc.SharedExtensions;
using static NotIfc.ImportExtensions;
using static ImportIO;
using static Obtevia.Messages;
using static Obtevia.Localization;

namespace NotIfc
{
	namespace Ifc4
	{
		public abstract class IfcNamedUnit : IfcBase, IIfcUnit, IIfcBase, IEquatable<IIfcBase>,INamedUnit,IUnit
		{
			public readonly Entry<IfcId> Dimensions;
			public readonly Entry<IfcUnitEnum> UnitType;
			/// <summary>
			/// Converts the stored enum by its underlying value into the units enum, giving 0 when
			/// the entry holds no value.
			/// </summary>
			public Obtevia.Units.IfcUnitEnum Type { get { return UnitType.Data != DataEntry.Value ? 0 : (Obtevia.Units.IfcUnitEnum)UnitType.Value; } }
			protected IfcNamedUnit(IfcDatabase database, IfcId id, Entry<IfcId> dimensions_1, Entry<IfcUnitEnum> unitType_2, uint contentHash) : base(database,id,contentHash)
			{
				Dimensions = dimensions_1;
				UnitType = unitType_2;
			}
			public override IEnumerable<IfcId> ReferencedIfcIds()
			{
				// Yields nothing when Dimensions is unset or holds the null id.
				if (Dimensions.Data == DataEntry.Value)
				{
					IfcId dimensionsId = Dimensions.Value;
					if (!dimensionsId.IsNull)
					{
						yield return Dimensions.Value;
					}
				}
			}
		}
	}
}
