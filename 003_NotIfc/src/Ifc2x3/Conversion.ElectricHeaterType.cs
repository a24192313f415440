/*
 * Converts a 2x3 electric heater type into an Ifc4 space heater type with the same id and shared
 * attributes. The 2x3 PredefinedType is not mapped: the result always gets NOTDEFINED, and an info
 * message records the original value.
 */
namespace NotIfc.Ifc2x3
{
	public static partial class Conversion
	{
		#region IfcElectricHeaterTypeEnum
		private static void CustomConvertElectricHeaterType(Ifc4.IfcDatabase db4, IfcElectricHeaterType entity2x3)
		{
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Info, "Converting Ifc2x3.IfcElectricHeaterType " + ImportIO.ToIfcString(entity2x3.IfcId) + " with PredefinedType = " + ImportIO.ToIfcString(entity2x3.PredefinedType) + " to Ifc4.IfcSpaceHeaterType with PredefinedType = Ifc4.IfcSpaceHeaterTypeEnum.NOTDEFINED.");
			new Ifc4.IfcSpaceHeaterType(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ApplicableOccurrence, entity2x3.HasPropertySets, entity2x3.RepresentationMaps, entity2x3.Tag, entity2x3.ElementType, new Entry<Ifc4.IfcSpaceHeaterTypeEnum>(DataEntry.Value, Ifc4.IfcSpaceHeaterTypeEnum.NOTDEFINED));
		}
		#endregion
	}
}
