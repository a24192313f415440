/*
 * Converts a 2x3 flow meter type into an Ifc4 flow meter type, mapping its PredefinedType value by
 * value. Values whose meaning changes are logged as info messages tagged with the entity id.
 */
namespace NotIfc.Ifc2x3
{
	public static partial class Conversion
	{
		#region IfcFlowMeterTypeEnum
		/// <summary>
		/// Returns the Ifc4 entry for one 2x3 flow meter entry; ifcId is used only in the log text.
		/// </summary>
		private static Entry<Ifc4.IfcFlowMeterTypeEnum> ConvertFlowMeterTypeEnum(IfcId ifcId, Entry<IfcFlowMeterTypeEnum> original)
		{
			// Unset or null inputs keep their Data state with a NULL placeholder, and no message
			// is written.
			if (original.Data != DataEntry.Value)
				return new Entry<Ifc4.IfcFlowMeterTypeEnum>(original.Data, Ifc4.IfcFlowMeterTypeEnum.NULL);
			switch (original.Value)
			{
				// ELECTRICMETER folds into ENERGYMETER, so both 2x3 values give the same Ifc4
				// value; only the electric case is logged.
				case IfcFlowMeterTypeEnum.ELECTRICMETER:
					Obtevia.Messages.Handle(Obtevia.Messages.Type.Info, "Ifc2x3.IfcFlowMeterType " + ImportIO.ToIfcString(ifcId) + " : Converting Ifc2x3.IfcFlowMeterTypeEnum.ELECTRICMETER to Ifc4.IfcFlowMeterTypeEnum.ENERGYMETER.");
					return new Entry<Ifc4.IfcFlowMeterTypeEnum>(DataEntry.Value, Ifc4.IfcFlowMeterTypeEnum.ENERGYMETER);
				case IfcFlowMeterTypeEnum.ENERGYMETER:
					return new Entry<Ifc4.IfcFlowMeterTypeEnum>(DataEntry.Value, Ifc4.IfcFlowMeterTypeEnum.ENERGYMETER);
				// FLOWMETER is mapped to NOTDEFINED, so the specific kind is lost and the log
				// records it.
				case IfcFlowMeterTypeEnum.FLOWMETER:
					Obtevia.Messages.Handle(Obtevia.Messages.Type.Info, "Ifc2x3.IfcFlowMeterType " + ImportIO.ToIfcString(ifcId) + " : Converting Ifc2x3.IfcFlowMeterTypeEnum.FLOWMETER to Ifc4.IfcFlowMeterTypeEnum.NOTDEFINED.");
					return new Entry<Ifc4.IfcFlowMeterTypeEnum>(DataEntry.Value, Ifc4.IfcFlowMeterTypeEnum.NOTDEFINED);
				case IfcFlowMeterTypeEnum.GASMETER:
					return new Entry<Ifc4.IfcFlowMeterTypeEnum>(DataEntry.Value, Ifc4.IfcFlowMeterTypeEnum.GASMETER);
				case IfcFlowMeterTypeEnum.OILMETER:
					return new Entry<Ifc4.IfcFlowMeterTypeEnum>(DataEntry.Value, Ifc4.IfcFlowMeterTypeEnum.OILMETER);
				case IfcFlowMeterTypeEnum.WATERMETER:
					return new Entry<Ifc4.IfcFlowMeterTypeEnum>(DataEntry.Value, Ifc4.IfcFlowMeterTypeEnum.WATERMETER);
				case IfcFlowMeterTypeEnum.USERDEFINED:
					return new Entry<Ifc4.IfcFlowMeterTypeEnum>(DataEntry.Value, Ifc4.IfcFlowMeterTypeEnum.USERDEFINED);
				case IfcFlowMeterTypeEnum.NOTDEFINED:
					return new Entry<Ifc4.IfcFlowMeterTypeEnum>(DataEntry.Value, Ifc4.IfcFlowMeterTypeEnum.NOTDEFINED);
				// A NULL value and any value not listed yield a Value entry holding NULL, without
				// a message.
				case IfcFlowMeterTypeEnum.NULL:
					return new Entry<Ifc4.IfcFlowMeterTypeEnum>(DataEntry.Value, Ifc4.IfcFlowMeterTypeEnum.NULL);
				default:
					return new Entry<Ifc4.IfcFlowMeterTypeEnum>(DataEntry.Value, Ifc4.IfcFlowMeterTypeEnum.NULL);
			}
		}

		/// <summary>
		/// Only the predefined type is converted before the Ifc4 entity is constructed; all other
		/// attributes pass through unchanged.
		/// </summary>
		private static void CustomConvertFlowMeterType(Ifc4.IfcDatabase db4, IfcFlowMeterType entity2x3)
		{
			new Ifc4.IfcFlowMeterType(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ApplicableOccurrence, entity2x3.HasPropertySets, entity2x3.RepresentationMaps, entity2x3.Tag, entity2x3.ElementType, ConvertFlowMeterTypeEnum(entity2x3.IfcId, entity2x3.PredefinedType));
		}
		#endregion
	}
}
