/*
 * Parses and prints IfcSignalTypeEnum tokens for Entry fields. Whitespace around a token is
 * ignored on reading, and the written form has none.
 */
using System;

namespace NotIfc
{
	public static partial class ImportIO
	{
		public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4x3Add2.IfcSignalTypeEnum> result)
		{
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)") { result = new Entry<NotIfc.Ifc4x3Add2.IfcSignalTypeEnum>(DataEntry.Null, NotIfc.Ifc4x3Add2.IfcSignalTypeEnum.NULL); return true; }
			if (data == "*") { result = new Entry<NotIfc.Ifc4x3Add2.IfcSignalTypeEnum>(DataEntry.Inheritance, NotIfc.Ifc4x3Add2.IfcSignalTypeEnum.NULL); return true; }
			// The empty enumeration ".." is taken as NOTDEFINED rather than passed on, because
			// Trim('.') would turn it into an empty string that TryParse rejects.
			if (data == "..") { result = new Entry<NotIfc.Ifc4x3Add2.IfcSignalTypeEnum>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcSignalTypeEnum.NOTDEFINED); return true; }
			bool resultBool = Enum.TryParse(data.Trim('.'), out NotIfc.Ifc4x3Add2.IfcSignalTypeEnum val);
			result = new Entry<NotIfc.Ifc4x3Add2.IfcSignalTypeEnum>(resultBool ? DataEntry.Value : DataEntry.Invalid, val);
			return resultBool; 
		}
		public static string ToIfcString(this Entry<NotIfc.Ifc4x3Add2.IfcSignalTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null: return $"$"; 
				case DataEntry.Inheritance: return $"*"; 
				case DataEntry.Value: return data.Value != (NotIfc.Ifc4x3Add2.IfcSignalTypeEnum)0 ? $"." + data.Value.ToString() + "." : "$";
				// Invalid entries and unknown tags both give "ERROR".
				case DataEntry.Invalid: 
				default: return "ERROR"; 
			}
		}
	}
}
