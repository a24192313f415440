/*
 * Converts a 2x3 electric distribution point into one of two Ifc4 element classes, chosen by its
 * function value. ConvertElectricDistributionPointFunctionEnum returns a pair of entries in which
 * at most one carries a value, and the custom converter picks the class by which side is set.
 * Panel-like functions become a unitary control element, and every other function, including an
 * unset one, becomes an electric distribution board. The free-text UserDefinedFunction is either
 * folded into ObjectType for a user-defined board or reported as a warning when it is not carried
 * over.
 */
using System.Text;

namespace NotIfc.Ifc2x3
{
	public static partial class Conversion
	{
		#region IfcElectricDistributionPointFunctionEnum
		/// <summary>
		/// Splits the function into a board entry and a control element entry. Example:
		/// GASDETECTORPANEL gives an unset board entry and a control entry of GASDETECTIONPANEL,
		/// while SWITCHBOARD gives a SWITCHBOARD board entry and an unset control entry.
		/// </summary>
		private static (Entry<Ifc4.IfcElectricDistributionBoardTypeEnum> IfcElectricDistributionBoardType, Entry<Ifc4.IfcUnitaryControlElementTypeEnum> IfcUnitaryControlElementType) ConvertElectricDistributionPointFunctionEnum(Entry<IfcElectricDistributionPointFunctionEnum> original)
		{
			// Both defaults are Null entries, returned for whichever side a case does not fill.
			Entry<Ifc4.IfcElectricDistributionBoardTypeEnum> ifcElectricDistributionBoardType = new Entry<Ifc4.IfcElectricDistributionBoardTypeEnum>(DataEntry.Null, Ifc4.IfcElectricDistributionBoardTypeEnum.NULL);
			Entry<Ifc4.IfcUnitaryControlElementTypeEnum> ifcUnitaryControlElementType = new Entry<Ifc4.IfcUnitaryControlElementTypeEnum>(DataEntry.Null, Ifc4.IfcUnitaryControlElementTypeEnum.NULL);
			// An unset or null function keeps its Data state on the board side, so the caller
			// builds a board with no type value.
			if (original.Data != DataEntry.Value)
				return (new Entry<Ifc4.IfcElectricDistributionBoardTypeEnum>(original.Data, Ifc4.IfcElectricDistributionBoardTypeEnum.NULL), ifcUnitaryControlElementType);
			switch (original.Value)
			{
				case IfcElectricDistributionPointFunctionEnum.ALARMPANEL:
					return (ifcElectricDistributionBoardType, new Entry<Ifc4.IfcUnitaryControlElementTypeEnum>(DataEntry.Value, Ifc4.IfcUnitaryControlElementTypeEnum.ALARMPANEL));
				case IfcElectricDistributionPointFunctionEnum.CONSUMERUNIT:
					return (new Entry<Ifc4.IfcElectricDistributionBoardTypeEnum>(DataEntry.Value, Ifc4.IfcElectricDistributionBoardTypeEnum.CONSUMERUNIT), ifcUnitaryControlElementType);
				case IfcElectricDistributionPointFunctionEnum.CONTROLPANEL:
					return (ifcElectricDistributionBoardType, new Entry<Ifc4.IfcUnitaryControlElementTypeEnum>(DataEntry.Value, Ifc4.IfcUnitaryControlElementTypeEnum.CONTROLPANEL));
				case IfcElectricDistributionPointFunctionEnum.DISTRIBUTIONBOARD:
					return (new Entry<Ifc4.IfcElectricDistributionBoardTypeEnum>(DataEntry.Value, Ifc4.IfcElectricDistributionBoardTypeEnum.DISTRIBUTIONBOARD), ifcUnitaryControlElementType);
				case IfcElectricDistributionPointFunctionEnum.GASDETECTORPANEL:
					return (ifcElectricDistributionBoardType, new Entry<Ifc4.IfcUnitaryControlElementTypeEnum>(DataEntry.Value, Ifc4.IfcUnitaryControlElementTypeEnum.GASDETECTIONPANEL));
				case IfcElectricDistributionPointFunctionEnum.INDICATORPANEL:
					return (ifcElectricDistributionBoardType, new Entry<Ifc4.IfcUnitaryControlElementTypeEnum>(DataEntry.Value, Ifc4.IfcUnitaryControlElementTypeEnum.INDICATORPANEL));
				case IfcElectricDistributionPointFunctionEnum.MIMICPANEL:
					return (ifcElectricDistributionBoardType, new Entry<Ifc4.IfcUnitaryControlElementTypeEnum>(DataEntry.Value, Ifc4.IfcUnitaryControlElementTypeEnum.MIMICPANEL));
				case IfcElectricDistributionPointFunctionEnum.MOTORCONTROLCENTRE:
					return (new Entry<Ifc4.IfcElectricDistributionBoardTypeEnum>(DataEntry.Value, Ifc4.IfcElectricDistributionBoardTypeEnum.MOTORCONTROLCENTRE), ifcUnitaryControlElementType);
				case IfcElectricDistributionPointFunctionEnum.SWITCHBOARD:
					return (new Entry<Ifc4.IfcElectricDistributionBoardTypeEnum>(DataEntry.Value, Ifc4.IfcElectricDistributionBoardTypeEnum.SWITCHBOARD), ifcUnitaryControlElementType);
				case IfcElectricDistributionPointFunctionEnum.USERDEFINED:
					return (new Entry<Ifc4.IfcElectricDistributionBoardTypeEnum>(DataEntry.Value, Ifc4.IfcElectricDistributionBoardTypeEnum.USERDEFINED), ifcUnitaryControlElementType);
				case IfcElectricDistributionPointFunctionEnum.NOTDEFINED:
					return (new Entry<Ifc4.IfcElectricDistributionBoardTypeEnum>(DataEntry.Value, Ifc4.IfcElectricDistributionBoardTypeEnum.NOTDEFINED), ifcUnitaryControlElementType);
				// A NULL enum value and any unlisted value give a board entry marked Value but
				// holding NULL.
				case IfcElectricDistributionPointFunctionEnum.NULL:
					return (new Entry<Ifc4.IfcElectricDistributionBoardTypeEnum>(DataEntry.Value, Ifc4.IfcElectricDistributionBoardTypeEnum.NULL), ifcUnitaryControlElementType);
				default:
					return (new Entry<Ifc4.IfcElectricDistributionBoardTypeEnum>(DataEntry.Value, Ifc4.IfcElectricDistributionBoardTypeEnum.NULL), ifcUnitaryControlElementType);
			}
		}

		private static void CustomConvertElectricDistributionPoint(Ifc4.IfcDatabase db4, IfcElectricDistributionPoint entity2x3)
		{
			// The control side is tested first; when it holds no value, the board branch runs.
			var (ifcElectricDistributionBoardType, ifcUnitaryControlElementType) = ConvertElectricDistributionPointFunctionEnum(entity2x3.DistributionPointFunction);
			if (ifcUnitaryControlElementType.Data == DataEntry.Value)
			{
				// The control element is built without UserDefinedFunction, so a non-empty text is
				// only reported and an empty one is dropped silently.
				if (entity2x3.UserDefinedFunction.Data == DataEntry.Value)
				{
					string str = entity2x3.Database.GetString(entity2x3.UserDefinedFunction.Value);
					if (str.Length > 0)
						Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "Ifc2x3.IfcElectricDistributionPoint " + ImportIO.ToIfcString(entity2x3.IfcId) + " attribute UserDefinedFunction = " + str + " is not converted.");
				}
				new Ifc4.IfcUnitaryControlElement(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, entity2x3.ObjectPlacement, entity2x3.Representation, entity2x3.Tag, ifcUnitaryControlElementType);
			}
			else
			{
				// Starts from the original ObjectType, which is kept whenever no text is merged in
				// below.
				Entry<IfcId> objectType = entity2x3.ObjectType;
				if (entity2x3.UserDefinedFunction.Data == DataEntry.Value)
				{
					string str = entity2x3.Database.GetString(entity2x3.UserDefinedFunction.Value);
					if (str.Length > 0)
					{
						// Only a USERDEFINED board takes the text into ObjectType; any other board
						// type reports it instead.
						if (ifcElectricDistributionBoardType.Data == DataEntry.Value && ifcElectricDistributionBoardType.Value == Ifc4.IfcElectricDistributionBoardTypeEnum.USERDEFINED)
						{
							// An unset ObjectType counts as empty text.
							string og_ifcType = objectType.Data == DataEntry.Value ? entity2x3.Database.GetString(objectType.Value) : string.Empty;
							if (og_ifcType.Length == 0)
							{
								// With no existing ObjectType, the UserDefinedFunction entry
								// itself is passed on, by the same string id, as the other string
								// attributes are.
								objectType = entity2x3.UserDefinedFunction;
							}
							else
							{
								// Otherwise both texts are joined into a new string stored in db4,
								// e.g. ObjectType "Main" and function "Lighting" give "Main;
								// UserDefinedFunction = Lighting".
								objectType = new Entry<IfcId>(DataEntry.Value, db4.InsertString(og_ifcType + "; UserDefinedFunction = " + str));
							}
						}
						else
						{
							Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "Ifc2x3.IfcElectricDistributionPoint " + ImportIO.ToIfcString(entity2x3.IfcId) + " attribute UserDefinedFunction = " + str + " is not converted.");
						}
					}
				}
				// objectType is either the original entry or the merged text from above.
				new Ifc4.IfcElectricDistributionBoard(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, objectType, entity2x3.ObjectPlacement, entity2x3.Representation, entity2x3.Tag, ifcElectricDistributionBoardType);
			}
		}
		#endregion
	}
}
