/*
 * Rebuilds a 2x3 controller type as an Ifc4 controller type in db4 with the same id and shared
 * attributes, mapping its PredefinedType through ConvertControllerTypeEnum.
 */
using System;

namespace NotIfc.Ifc2x3
{
	public static partial class Conversion
	{
		#region IfcControllerTypeEnum
		static void CustomConvertControllerType(Ifc4.IfcDatabase db4, IfcControllerType entity2x3)
		{
			if (entity2x3.PredefinedType.Data == DataEntry.Value)
			{
				// Both proportional values only get a warning that no
				// PEnum_ControllerProportionalType is spawned; the entity is still converted
				// below.
				if (entity2x3.PredefinedType.Value == IfcControllerTypeEnum.PROPORTIONALINTEGRAL || entity2x3.PredefinedType.Value == IfcControllerTypeEnum.PROPORTIONALINTEGRALDERIVATIVE)
				{
					Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "Ifc2x3.IfcControllerType " + ImportIO.ToIfcString(entity2x3.IfcId) + " : No PEnum_ControllerProportionalType spawned for PredefinedType " + entity2x3.PredefinedType.Value.ToString());
				}
			}
			new Ifc4.IfcControllerType(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ApplicableOccurrence, entity2x3.HasPropertySets, entity2x3.RepresentationMaps, entity2x3.Tag, entity2x3.ElementType, ConvertControllerTypeEnum(entity2x3.IfcId, entity2x3.PredefinedType));
		}
		#endregion
	}
}
