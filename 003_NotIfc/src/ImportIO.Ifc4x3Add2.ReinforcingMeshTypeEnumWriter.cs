/*
 * Writes an Entry of IfcReinforcingMeshTypeEnum as a token: "$" for Null or a zero value, "*" for
 * Inheritance, ".NAME." for any other value, and "ERROR" for Invalid.
 */
namespace NotIfc
{
	public static partial class ImportIO
	{
		public static string ToIfcString(this Entry<NotIfc.Ifc4x3Add2.IfcReinforcingMeshTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null: return $"$"; 
				case DataEntry.Inheritance: return $"*"; 
				case DataEntry.Value: return data.Value != (NotIfc.Ifc4x3Add2.IfcReinforcingMeshTypeEnum)0 ? $"." + data.Value.ToString() + "." : "$";
				case DataEntry.Invalid: 
				default: return "ERROR"; 
			}
		}
	}
}
