/*
 * Round-trips IfcRoofTypeEnum through token text. TryFromIfcString builds a tagged Entry from a
 * trimmed token, and ToIfcString prints that Entry, using "ERROR" for Invalid or any unknown tag.
 */
using System;

namespace NotIfc
{
	public static partial class ImportIO
	{
		public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4x3Add2.IfcRoofTypeEnum> result)
		{
			// Whitespace is trimmed first so that the exact checks below also match padded tokens
			// such as " * ".
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)") { result = new Entry<NotIfc.Ifc4x3Add2.IfcRoofTypeEnum>(DataEntry.Null, NotIfc.Ifc4x3Add2.IfcRoofTypeEnum.NULL); return true; }
			if (data == "*") { result = new Entry<NotIfc.Ifc4x3Add2.IfcRoofTypeEnum>(DataEntry.Inheritance, NotIfc.Ifc4x3Add2.IfcRoofTypeEnum.NULL); return true; }
			if (data == "..") { result = new Entry<NotIfc.Ifc4x3Add2.IfcRoofTypeEnum>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcRoofTypeEnum.NOTDEFINED); return true; }
			bool resultBool = Enum.TryParse(data.Trim('.'), out NotIfc.Ifc4x3Add2.IfcRoofTypeEnum val);
			result = new Entry<NotIfc.Ifc4x3Add2.IfcRoofTypeEnum>(resultBool ? DataEntry.Value : DataEntry.Invalid, val);
			return resultBool; 
		}
		public static string ToIfcString(this Entry<NotIfc.Ifc4x3Add2.IfcRoofTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null: return $"$"; 
				case DataEntry.Inheritance: return $"*"; 
				// A Value entry holding the zero value prints as "$", so reading it back gives a
				// Null entry rather than a Value one.
				case DataEntry.Value: return data.Value != (NotIfc.Ifc4x3Add2.IfcRoofTypeEnum)0 ? $"." + data.Value.ToString() + "." : "$";
				case DataEntry.Invalid: 
				default: return "ERROR"; 
			}
		}
	}
}
