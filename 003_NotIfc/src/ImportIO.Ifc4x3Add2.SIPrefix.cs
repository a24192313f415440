/*
 * Reads and writes IfcSIPrefix tokens as Entry values. The reader has no ".." case, so only "$",
 * "INLINE(-1)", "*" and named or numeric ".X." tokens succeed.
 */
using System;

namespace NotIfc
{
	public static partial class ImportIO
	{
		public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4x3Add2.IfcSIPrefix> result)
		{
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)") { result = new Entry<NotIfc.Ifc4x3Add2.IfcSIPrefix>(DataEntry.Null, NotIfc.Ifc4x3Add2.IfcSIPrefix.NULL); return true; }
			if (data == "*") { result = new Entry<NotIfc.Ifc4x3Add2.IfcSIPrefix>(DataEntry.Inheritance, NotIfc.Ifc4x3Add2.IfcSIPrefix.NULL); return true; }
			// When parsing fails, the out value is the zero default, so an Invalid entry carries 0
			// and ToIfcString prints "ERROR" for it.
			bool resultBool = Enum.TryParse(data.Trim('.'), out NotIfc.Ifc4x3Add2.IfcSIPrefix val);
			result = new Entry<NotIfc.Ifc4x3Add2.IfcSIPrefix>(resultBool ? DataEntry.Value : DataEntry.Invalid, val);
			return resultBool; 
		}
		public static string ToIfcString(this Entry<NotIfc.Ifc4x3Add2.IfcSIPrefix> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null: return $"$"; 
				case DataEntry.Inheritance: return $"*"; 
				case DataEntry.Value: return data.Value != (NotIfc.Ifc4x3Add2.IfcSIPrefix)0 ? $"." + data.Value.ToString() + "." : "$";
				case DataEntry.Invalid: 
				default: return "ERROR"; 
			}
		}
	}
}
