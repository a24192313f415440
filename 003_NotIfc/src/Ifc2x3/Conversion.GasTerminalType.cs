/*
 * Converts a 2x3 gas terminal type into an Ifc4 burner type with the same id and shared
 * attributes. Its PredefinedType is not mapped: the burner always gets NOTDEFINED, and an info
 * message records the original value.
 */
namespace NotIfc.Ifc2x3
{
	public static partial class Conversion
	{
		#region IfcGasTerminalTypeEnum
		private static void CustomConvertGasTerminalType(Ifc4.IfcDatabase db4, IfcGasTerminalType entity2x3)
		{
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Info, "Converting Ifc2x3.IfcGasTerminalType " + ImportIO.ToIfcString(entity2x3.IfcId) + " with PredefinedType = " + ImportIO.ToIfcString(entity2x3.PredefinedType) + " to Ifc4.IfcBurnerType with PredefinedType = Ifc4.IfcBurnerTypeEnum.NOTDEFINED.");
			new Ifc4.IfcBurnerType(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ApplicableOccurrence, entity2x3.HasPropertySets, entity2x3.RepresentationMaps, entity2x3.Tag, entity2x3.ElementType, new Entry<Ifc4.IfcBurnerTypeEnum>(DataEntry.Value, Ifc4.IfcBurnerTypeEnum.NOTDEFINED));
		}
		#endregion
	}
}
