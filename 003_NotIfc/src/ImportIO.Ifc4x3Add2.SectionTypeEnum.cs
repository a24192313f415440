/*
 * Reads and writes IfcSectionTypeEnum tokens through Entry values, tagging each result as Null,
 * Inheritance, Value or Invalid.
 */
using System;

namespace NotIfc
{
	public static partial class ImportIO
	{
		public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4x3Add2.IfcSectionTypeEnum> result)
		{
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)") { result = new Entry<NotIfc.Ifc4x3Add2.IfcSectionTypeEnum>(DataEntry.Null, NotIfc.Ifc4x3Add2.IfcSectionTypeEnum.NULL); return true; }
			if (data == "*") { result = new Entry<NotIfc.Ifc4x3Add2.IfcSectionTypeEnum>(DataEntry.Inheritance, NotIfc.Ifc4x3Add2.IfcSectionTypeEnum.NULL); return true; }
			// There is no ".." shortcut here: ".." trims to an empty string, TryParse fails, and
			// the result is an Invalid entry holding the zero default with a false return.
			bool resultBool = Enum.TryParse(data.Trim('.'), out NotIfc.Ifc4x3Add2.IfcSectionTypeEnum val);
			result = new Entry<NotIfc.Ifc4x3Add2.IfcSectionTypeEnum>(resultBool ? DataEntry.Value : DataEntry.Invalid, val);
			return resultBool; 
		}
		public static string ToIfcString(this Entry<NotIfc.Ifc4x3Add2.IfcSectionTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null: return $"$"; 
				case DataEntry.Inheritance: return $"*"; 
				// The ".NAME." form matches what the reader accepts, since the reader strips those
				// dots before parsing.
				case DataEntry.Value: return data.Value != (NotIfc.Ifc4x3Add2.IfcSectionTypeEnum)0 ? $"." + data.Value.ToString() + "." : "$";
				case DataEntry.Invalid: 
				default: return "ERROR"; 
			}
		}
	}
}
