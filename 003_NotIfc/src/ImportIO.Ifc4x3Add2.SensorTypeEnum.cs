/*
 * Converts IfcSensorTypeEnum between token text and Entry values, using the same tag scheme as the
 * other readers and writers in ImportIO.
 */
using System;

namespace NotIfc
{
	public static partial class ImportIO
	{
		public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4x3Add2.IfcSensorTypeEnum> result)
		{
			// Example: "  .NOTDEFINED.  " trims to ".NOTDEFINED.", matches none of the literal
			// cases, loses its dots below and parses to NOTDEFINED with a true return.
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)") { result = new Entry<NotIfc.Ifc4x3Add2.IfcSensorTypeEnum>(DataEntry.Null, NotIfc.Ifc4x3Add2.IfcSensorTypeEnum.NULL); return true; }
			if (data == "*") { result = new Entry<NotIfc.Ifc4x3Add2.IfcSensorTypeEnum>(DataEntry.Inheritance, NotIfc.Ifc4x3Add2.IfcSensorTypeEnum.NULL); return true; }
			if (data == "..") { result = new Entry<NotIfc.Ifc4x3Add2.IfcSensorTypeEnum>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcSensorTypeEnum.NOTDEFINED); return true; }
			bool resultBool = Enum.TryParse(data.Trim('.'), out NotIfc.Ifc4x3Add2.IfcSensorTypeEnum val);
			result = new Entry<NotIfc.Ifc4x3Add2.IfcSensorTypeEnum>(resultBool ? DataEntry.Value : DataEntry.Invalid, val);
			return resultBool; 
		}
		public static string ToIfcString(this Entry<NotIfc.Ifc4x3Add2.IfcSensorTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null: return $"$"; 
				case DataEntry.Inheritance: return $"*"; 
				// Inheritance and Null are written without dots, while any nonzero value gets a
				// dot on each side.
				case DataEntry.Value: return data.Value != (NotIfc.Ifc4x3Add2.IfcSensorTypeEnum)0 ? $"." + data.Value.ToString() + "." : "$";
				case DataEntry.Invalid: 
				default: return "ERROR"; 
			}
		}
	}
}
