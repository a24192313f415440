/*
 * Parses and serialises IfcSanitaryTerminalTypeEnum for Entry fields. Text is trimmed, checked
 * against the literal tokens for Null, Inheritance and an empty enumeration, and then handed to
 * Enum.TryParse. The writer reverses this, putting dots around the member name.
 */
using System;

namespace NotIfc
{
	public static partial class ImportIO
	{
		public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4x3Add2.IfcSanitaryTerminalTypeEnum> result)
		{
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)") { result = new Entry<NotIfc.Ifc4x3Add2.IfcSanitaryTerminalTypeEnum>(DataEntry.Null, NotIfc.Ifc4x3Add2.IfcSanitaryTerminalTypeEnum.NULL); return true; }
			if (data == "*") { result = new Entry<NotIfc.Ifc4x3Add2.IfcSanitaryTerminalTypeEnum>(DataEntry.Inheritance, NotIfc.Ifc4x3Add2.IfcSanitaryTerminalTypeEnum.NULL); return true; }
			// Without this check ".." would trim to an empty string and come back Invalid; here it
			// reads as a NOTDEFINED value and returns true.
			if (data == "..") { result = new Entry<NotIfc.Ifc4x3Add2.IfcSanitaryTerminalTypeEnum>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcSanitaryTerminalTypeEnum.NOTDEFINED); return true; }
			bool resultBool = Enum.TryParse(data.Trim('.'), out NotIfc.Ifc4x3Add2.IfcSanitaryTerminalTypeEnum val);
			result = new Entry<NotIfc.Ifc4x3Add2.IfcSanitaryTerminalTypeEnum>(resultBool ? DataEntry.Value : DataEntry.Invalid, val);
			return resultBool; 
		}
		public static string ToIfcString(this Entry<NotIfc.Ifc4x3Add2.IfcSanitaryTerminalTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null: return $"$"; 
				case DataEntry.Inheritance: return $"*"; 
				case DataEntry.Value: return data.Value != (NotIfc.Ifc4x3Add2.IfcSanitaryTerminalTypeEnum)0 ? $"." + data.Value.ToString() + "." : "$";
				case DataEntry.Invalid: 
				default: return "ERROR"; 
			}
		}
	}
}
