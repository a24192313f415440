/*
 * Converts a 2x3 tank type into an Ifc4 tank type, mapping PredefinedType value by value.
 * PREFORMED and SECTIONAL both fall back to NOTDEFINED with an info message, and the remaining
 * values keep their names.
 */
namespace NotIfc.Ifc2x3
{
	public static partial class Conversion
	{
		#region IfcTankTypeEnum
		/// <summary>
		/// Maps one 2x3 tank entry; ifcId only labels the log text.
		/// </summary>
		private static Entry<Ifc4.IfcTankTypeEnum> ConvertTankTypeEnum(IfcId ifcId, Entry<IfcTankTypeEnum> original)
		{
			// Unset or null input keeps its Data state with a NULL placeholder, and no message is
			// written.
			if (original.Data != DataEntry.Value)
				return new Entry<Ifc4.IfcTankTypeEnum>(original.Data, Ifc4.IfcTankTypeEnum.NULL);
			switch (original.Value)
			{
				// Both PREFORMED and SECTIONAL lose their kind here and end up equal to an
				// explicit NOTDEFINED.
				case IfcTankTypeEnum.PREFORMED:
					Obtevia.Messages.Handle(Obtevia.Messages.Type.Info, "Ifc2x3.IfcTankType " + ImportIO.ToIfcString(ifcId) + " : Converting Ifc2x3.IfcTankTypeEnum.PREFORMED to Ifc4.IfcTankTypeEnum.NOTDEFINED.");
					return new Entry<Ifc4.IfcTankTypeEnum>(DataEntry.Value, Ifc4.IfcTankTypeEnum.NOTDEFINED);
				case IfcTankTypeEnum.SECTIONAL:
					Obtevia.Messages.Handle(Obtevia.Messages.Type.Info, "Ifc2x3.IfcTankType " + ImportIO.ToIfcString(ifcId) + " : Converting Ifc2x3.IfcTankTypeEnum.SECTIONAL to Ifc4.IfcTankTypeEnum.NOTDEFINED.");
					return new Entry<Ifc4.IfcTankTypeEnum>(DataEntry.Value, Ifc4.IfcTankTypeEnum.NOTDEFINED);
				// EXPANSION and PRESSUREVESSEL pass through by name.
				case IfcTankTypeEnum.EXPANSION:
					return new Entry<Ifc4.IfcTankTypeEnum>(DataEntry.Value, Ifc4.IfcTankTypeEnum.EXPANSION);
				case IfcTankTypeEnum.PRESSUREVESSEL:
					return new Entry<Ifc4.IfcTankTypeEnum>(DataEntry.Value, Ifc4.IfcTankTypeEnum.PRESSUREVESSEL);
				case IfcTankTypeEnum.USERDEFINED:
					return new Entry<Ifc4.IfcTankTypeEnum>(DataEntry.Value, Ifc4.IfcTankTypeEnum.USERDEFINED);
				case IfcTankTypeEnum.NOTDEFINED:
					return new Entry<Ifc4.IfcTankTypeEnum>(DataEntry.Value, Ifc4.IfcTankTypeEnum.NOTDEFINED);
				// A NULL value and any unlisted value give a Value entry holding NULL.
				case IfcTankTypeEnum.NULL:
					return new Entry<Ifc4.IfcTankTypeEnum>(DataEntry.Value, Ifc4.IfcTankTypeEnum.NULL);
				default:
					return new Entry<Ifc4.IfcTankTypeEnum>(DataEntry.Value, Ifc4.IfcTankTypeEnum.NULL);
			}
		}

		/// <summary>
		/// Only PredefinedType is mapped; every other attribute passes through.
		/// </summary>
		private static void CustomConvertTankType(Ifc4.IfcDatabase db4, IfcTankType entity2x3)
		{
			new Ifc4.IfcTankType(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ApplicableOccurrence, entity2x3.HasPropertySets, entity2x3.RepresentationMaps, entity2x3.Tag, entity2x3.ElementType, ConvertTankTypeEnum(entity2x3.IfcId, entity2x3.PredefinedType));
		}
		#endregion
	}
}
