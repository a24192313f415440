/*
 * Converts a 2x3 space heater type into an Ifc4 space heater type, collapsing the finer 2x3 kinds
 * onto RADIATOR or CONVECTOR. Each collapsed value is reported as an info message with the entity
 * id, while values that keep their name pass silently.
 */
namespace NotIfc.Ifc2x3
{
	public static partial class Conversion
	{
		#region IfcSpaceHeaterTypeEnum
		/// <summary>
		/// Maps one 2x3 space heater entry; ifcId only labels the log text.
		/// </summary>
		private static Entry<Ifc4.IfcSpaceHeaterTypeEnum> ConvertSpaceHeaterTypeEnum(IfcId ifcId, Entry<IfcSpaceHeaterTypeEnum> original)
		{
			// An unset or null input keeps its Data state and carries a NULL placeholder, with no
			// message.
			if (original.Data != DataEntry.Value)
				return new Entry<Ifc4.IfcSpaceHeaterTypeEnum>(original.Data, Ifc4.IfcSpaceHeaterTypeEnum.NULL);
			switch (original.Value)
			{
				// Sectional, panel, tubular and finned-tube radiators all become RADIATOR, so four
				// 2x3 values share one Ifc4 value and cannot be told apart after conversion; e.g.
				// PANELRADIATOR logs a message and returns RADIATOR.
				case IfcSpaceHeaterTypeEnum.SECTIONALRADIATOR:
					Obtevia.Messages.Handle(Obtevia.Messages.Type.Info, "Ifc2x3.IfcSpaceHeaterType " + ImportIO.ToIfcString(ifcId) + " : Converting Ifc2x3.IfcSpaceHeaterTypeEnum.SECTIONALRADIATOR to Ifc4.IfcSpaceHeaterTypeEnum.RADIATOR.");
					return new Entry<Ifc4.IfcSpaceHeaterTypeEnum>(DataEntry.Value, Ifc4.IfcSpaceHeaterTypeEnum.RADIATOR);
				case IfcSpaceHeaterTypeEnum.PANELRADIATOR:
					Obtevia.Messages.Handle(Obtevia.Messages.Type.Info, "Ifc2x3.IfcSpaceHeaterType " + ImportIO.ToIfcString(ifcId) + " : Converting Ifc2x3.IfcSpaceHeaterTypeEnum.PANELRADIATOR to Ifc4.IfcSpaceHeaterTypeEnum.RADIATOR.");
					return new Entry<Ifc4.IfcSpaceHeaterTypeEnum>(DataEntry.Value, Ifc4.IfcSpaceHeaterTypeEnum.RADIATOR);
				case IfcSpaceHeaterTypeEnum.TUBULARRADIATOR:
					Obtevia.Messages.Handle(Obtevia.Messages.Type.Info, "Ifc2x3.IfcSpaceHeaterType " + ImportIO.ToIfcString(ifcId) + " : Converting Ifc2x3.IfcSpaceHeaterTypeEnum.TUBULARRADIATOR to Ifc4.IfcSpaceHeaterTypeEnum.RADIATOR.");
					return new Entry<Ifc4.IfcSpaceHeaterTypeEnum>(DataEntry.Value, Ifc4.IfcSpaceHeaterTypeEnum.RADIATOR);
				// Apart from USERDEFINED, NOTDEFINED and NULL, CONVECTOR is the only kind kept
				// under its own name.
				case IfcSpaceHeaterTypeEnum.CONVECTOR:
					return new Entry<Ifc4.IfcSpaceHeaterTypeEnum>(DataEntry.Value, Ifc4.IfcSpaceHeaterTypeEnum.CONVECTOR);
				// Baseboard heaters and unit heaters become CONVECTOR, each with its own message.
				case IfcSpaceHeaterTypeEnum.BASEBOARDHEATER:
					Obtevia.Messages.Handle(Obtevia.Messages.Type.Info, "Ifc2x3.IfcSpaceHeaterType " + ImportIO.ToIfcString(ifcId) + " : Converting Ifc2x3.IfcSpaceHeaterTypeEnum.BASEBOARDHEATER to Ifc4.IfcSpaceHeaterTypeEnum.CONVECTOR.");
					return new Entry<Ifc4.IfcSpaceHeaterTypeEnum>(DataEntry.Value, Ifc4.IfcSpaceHeaterTypeEnum.CONVECTOR);
				case IfcSpaceHeaterTypeEnum.FINNEDTUBEUNIT:
					Obtevia.Messages.Handle(Obtevia.Messages.Type.Info, "Ifc2x3.IfcSpaceHeaterType " + ImportIO.ToIfcString(ifcId) + " : Converting Ifc2x3.IfcSpaceHeaterTypeEnum.FINNEDTUBEUNIT to Ifc4.IfcSpaceHeaterTypeEnum.RADIATOR.");
					return new Entry<Ifc4.IfcSpaceHeaterTypeEnum>(DataEntry.Value, Ifc4.IfcSpaceHeaterTypeEnum.RADIATOR);
				case IfcSpaceHeaterTypeEnum.UNITHEATER:
					Obtevia.Messages.Handle(Obtevia.Messages.Type.Info, "Ifc2x3.IfcSpaceHeaterType " + ImportIO.ToIfcString(ifcId) + " : Converting Ifc2x3.IfcSpaceHeaterTypeEnum.UNITHEATER to Ifc4.IfcSpaceHeaterTypeEnum.CONVECTOR.");
					return new Entry<Ifc4.IfcSpaceHeaterTypeEnum>(DataEntry.Value, Ifc4.IfcSpaceHeaterTypeEnum.CONVECTOR);
				// USERDEFINED stays USERDEFINED; no ObjectType text is touched here.
				case IfcSpaceHeaterTypeEnum.USERDEFINED:
					return new Entry<Ifc4.IfcSpaceHeaterTypeEnum>(DataEntry.Value, Ifc4.IfcSpaceHeaterTypeEnum.USERDEFINED);
				case IfcSpaceHeaterTypeEnum.NOTDEFINED:
					return new Entry<Ifc4.IfcSpaceHeaterTypeEnum>(DataEntry.Value, Ifc4.IfcSpaceHeaterTypeEnum.NOTDEFINED);
				// A NULL value and any unlisted value give a Value entry holding NULL.
				case IfcSpaceHeaterTypeEnum.NULL:
					return new Entry<Ifc4.IfcSpaceHeaterTypeEnum>(DataEntry.Value, Ifc4.IfcSpaceHeaterTypeEnum.NULL);
				default:
					return new Entry<Ifc4.IfcSpaceHeaterTypeEnum>(DataEntry.Value, Ifc4.IfcSpaceHeaterTypeEnum.NULL);
			}
		}
		/// <summary>
		/// Every other attribute is passed through unchanged; only PredefinedType is mapped.
		/// </summary>
		private static void CustomConvertSpaceHeaterType(Ifc4.IfcDatabase db4, IfcSpaceHeaterType entity2x3)
		{
			new Ifc4.IfcSpaceHeaterType(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ApplicableOccurrence, entity2x3.HasPropertySets, entity2x3.RepresentationMaps, entity2x3.Tag, entity2x3.ElementType, ConvertSpaceHeaterTypeEnum(entity2x3.IfcId, entity2x3.PredefinedType));
		}
		#endregion
	}
}
