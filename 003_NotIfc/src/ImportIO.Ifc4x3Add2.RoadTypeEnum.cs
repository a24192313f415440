/*
 * Parses and prints IfcRoadTypeEnum values for Entry fields. Both methods use the same tokens: "$"
 * and "INLINE(-1)" read as Null and "*" reads as Inheritance, but the writer only ever emits "$"
 * for Null.
 */
using System;

namespace NotIfc
{
	public static partial class ImportIO
	{
		public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4x3Add2.IfcRoadTypeEnum> result)
		{
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)") { result = new Entry<NotIfc.Ifc4x3Add2.IfcRoadTypeEnum>(DataEntry.Null, NotIfc.Ifc4x3Add2.IfcRoadTypeEnum.NULL); return true; }
			if (data == "*") { result = new Entry<NotIfc.Ifc4x3Add2.IfcRoadTypeEnum>(DataEntry.Inheritance, NotIfc.Ifc4x3Add2.IfcRoadTypeEnum.NULL); return true; }
			if (data == "..") { result = new Entry<NotIfc.Ifc4x3Add2.IfcRoadTypeEnum>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcRoadTypeEnum.NOTDEFINED); return true; }
			// Trim('.') strips every outer dot, so " .NOTDEFINED. " becomes "NOTDEFINED". On
			// failure val is the zero default and the entry is tagged Invalid.
			bool resultBool = Enum.TryParse(data.Trim('.'), out NotIfc.Ifc4x3Add2.IfcRoadTypeEnum val);
			result = new Entry<NotIfc.Ifc4x3Add2.IfcRoadTypeEnum>(resultBool ? DataEntry.Value : DataEntry.Invalid, val);
			return resultBool; 
		}
		public static string ToIfcString(this Entry<NotIfc.Ifc4x3Add2.IfcRoadTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null: return $"$"; 
				case DataEntry.Inheritance: return $"*"; 
				case DataEntry.Value: return data.Value != (NotIfc.Ifc4x3Add2.IfcRoadTypeEnum)0 ? $"." + data.Value.ToString() + "." : "$";
				case DataEntry.Invalid: 
				default: return "ERROR"; 
			}
		}
	}
}
