/*
 * Converts IfcSlabTypeEnum between token text and Entry values. The reader tries the literal
 * tokens in order and then Enum.TryParse, and the writer picks a token by the Entry's tag.
 */
using System;

namespace NotIfc
{
	public static partial class ImportIO
	{
		public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4x3Add2.IfcSlabTypeEnum> result)
		{
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)") { result = new Entry<NotIfc.Ifc4x3Add2.IfcSlabTypeEnum>(DataEntry.Null, NotIfc.Ifc4x3Add2.IfcSlabTypeEnum.NULL); return true; }
			if (data == "*") { result = new Entry<NotIfc.Ifc4x3Add2.IfcSlabTypeEnum>(DataEntry.Inheritance, NotIfc.Ifc4x3Add2.IfcSlabTypeEnum.NULL); return true; }
			// "..", an empty enumeration, reads as NOTDEFINED with a Value tag and returns true.
			if (data == "..") { result = new Entry<NotIfc.Ifc4x3Add2.IfcSlabTypeEnum>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcSlabTypeEnum.NOTDEFINED); return true; }
			bool resultBool = Enum.TryParse(data.Trim('.'), out NotIfc.Ifc4x3Add2.IfcSlabTypeEnum val);
			result = new Entry<NotIfc.Ifc4x3Add2.IfcSlabTypeEnum>(resultBool ? DataEntry.Value : DataEntry.Invalid, val);
			return resultBool; 
		}
		public static string ToIfcString(this Entry<NotIfc.Ifc4x3Add2.IfcSlabTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null: return $"$"; 
				case DataEntry.Inheritance: return $"*"; 
				// Any nonzero value, named or not, is written as its ToString text between dots.
				case DataEntry.Value: return data.Value != (NotIfc.Ifc4x3Add2.IfcSlabTypeEnum)0 ? $"." + data.Value.ToString() + "." : "$";
				case DataEntry.Invalid: 
				default: return "ERROR"; 
			}
		}
	}
}
