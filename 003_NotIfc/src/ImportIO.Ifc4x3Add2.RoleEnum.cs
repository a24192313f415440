/*
 * Converts IfcRoleEnum between token text and Entry values. Unlike the type enums, this reader has
 * no ".." shortcut, so an empty enumeration fails to parse.
 */
using System;

namespace NotIfc
{
	public static partial class ImportIO
	{
		public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4x3Add2.IfcRoleEnum> result)
		{
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)") { result = new Entry<NotIfc.Ifc4x3Add2.IfcRoleEnum>(DataEntry.Null, NotIfc.Ifc4x3Add2.IfcRoleEnum.NULL); return true; }
			if (data == "*") { result = new Entry<NotIfc.Ifc4x3Add2.IfcRoleEnum>(DataEntry.Inheritance, NotIfc.Ifc4x3Add2.IfcRoleEnum.NULL); return true; }
			// Enum.TryParse is case-sensitive here and also accepts digit strings, so ".2." yields
			// the value 2 even if no member has that value.
			bool resultBool = Enum.TryParse(data.Trim('.'), out NotIfc.Ifc4x3Add2.IfcRoleEnum val);
			result = new Entry<NotIfc.Ifc4x3Add2.IfcRoleEnum>(resultBool ? DataEntry.Value : DataEntry.Invalid, val);
			return resultBool; 
		}
		public static string ToIfcString(this Entry<NotIfc.Ifc4x3Add2.IfcRoleEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null: return $"$"; 
				case DataEntry.Inheritance: return $"*"; 
				case DataEntry.Value: return data.Value != (NotIfc.Ifc4x3Add2.IfcRoleEnum)0 ? $"." + data.Value.ToString() + "." : "$";
				case DataEntry.Invalid: 
				default: return "ERROR"; 
			}
		}
	}
}
