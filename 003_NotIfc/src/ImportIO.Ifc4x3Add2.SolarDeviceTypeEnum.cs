/*
 * Parses IfcSolarDeviceTypeEnum tokens into tagged Entry values and writes them back out. A value
 * read with a Value tag is written between dots, except the zero value, which becomes "$".
 */
using System;

namespace NotIfc
{
	public static partial class ImportIO
	{
		public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4x3Add2.IfcSolarDeviceTypeEnum> result)
		{
			// Trimming first lets the exact comparisons below accept tokens padded with spaces,
			// tabs or line breaks.
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)") { result = new Entry<NotIfc.Ifc4x3Add2.IfcSolarDeviceTypeEnum>(DataEntry.Null, NotIfc.Ifc4x3Add2.IfcSolarDeviceTypeEnum.NULL); return true; }
			if (data == "*") { result = new Entry<NotIfc.Ifc4x3Add2.IfcSolarDeviceTypeEnum>(DataEntry.Inheritance, NotIfc.Ifc4x3Add2.IfcSolarDeviceTypeEnum.NULL); return true; }
			if (data == "..") { result = new Entry<NotIfc.Ifc4x3Add2.IfcSolarDeviceTypeEnum>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcSolarDeviceTypeEnum.NOTDEFINED); return true; }
			bool resultBool = Enum.TryParse(data.Trim('.'), out NotIfc.Ifc4x3Add2.IfcSolarDeviceTypeEnum val);
			result = new Entry<NotIfc.Ifc4x3Add2.IfcSolarDeviceTypeEnum>(resultBool ? DataEntry.Value : DataEntry.Invalid, val);
			// False means the text was neither a literal token nor a member name or number; result
			// then holds an Invalid entry.
			return resultBool; 
		}
		public static string ToIfcString(this Entry<NotIfc.Ifc4x3Add2.IfcSolarDeviceTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null: return $"$"; 
				case DataEntry.Inheritance: return $"*"; 
				case DataEntry.Value: return data.Value != (NotIfc.Ifc4x3Add2.IfcSolarDeviceTypeEnum)0 ? $"." + data.Value.ToString() + "." : "$";
				case DataEntry.Invalid: 
				default: return "ERROR"; 
			}
		}
	}
}
