/*
 * Reads and writes IfcShadingDeviceTypeEnum for Entry fields. The reader returns true for every
 * literal token and for any text that TryParse accepts once the dots are stripped, and the writer
 * maps each tag to its token.
 */
using System;

namespace NotIfc
{
	public static partial class ImportIO
	{
		public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4x3Add2.IfcShadingDeviceTypeEnum> result)
		{
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)") { result = new Entry<NotIfc.Ifc4x3Add2.IfcShadingDeviceTypeEnum>(DataEntry.Null, NotIfc.Ifc4x3Add2.IfcShadingDeviceTypeEnum.NULL); return true; }
			if (data == "*") { result = new Entry<NotIfc.Ifc4x3Add2.IfcShadingDeviceTypeEnum>(DataEntry.Inheritance, NotIfc.Ifc4x3Add2.IfcShadingDeviceTypeEnum.NULL); return true; }
			if (data == "..") { result = new Entry<NotIfc.Ifc4x3Add2.IfcShadingDeviceTypeEnum>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcShadingDeviceTypeEnum.NOTDEFINED); return true; }
			// Trim('.') removes all leading and trailing dots, so "..NAME.." parses like ".NAME.".
			// The comparison is case-sensitive.
			bool resultBool = Enum.TryParse(data.Trim('.'), out NotIfc.Ifc4x3Add2.IfcShadingDeviceTypeEnum val);
			result = new Entry<NotIfc.Ifc4x3Add2.IfcShadingDeviceTypeEnum>(resultBool ? DataEntry.Value : DataEntry.Invalid, val);
			return resultBool; 
		}
		public static string ToIfcString(this Entry<NotIfc.Ifc4x3Add2.IfcShadingDeviceTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null: return $"$"; 
				case DataEntry.Inheritance: return $"*"; 
				// A zero value prints as "$" here, the same text as a Null entry.
				case DataEntry.Value: return data.Value != (NotIfc.Ifc4x3Add2.IfcShadingDeviceTypeEnum)0 ? $"." + data.Value.ToString() + "." : "$";
				case DataEntry.Invalid: 
				default: return "ERROR"; 
			}
		}
	}
}
