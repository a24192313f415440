/*
 * Converts IfcSignTypeEnum between token text and Entry values, tagging what is read as Null,
 * Inheritance, Value or Invalid and writing each tag back as its token.
 */
using System;

namespace NotIfc
{
	public static partial class ImportIO
	{
		public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4x3Add2.IfcSignTypeEnum> result)
		{
			data = data.Trim();
			// Both "$" and "INLINE(-1)" read as Null, but the writer only ever emits "$", so
			// "INLINE(-1)" does not survive a round trip.
			if (data == "$" || data == "INLINE(-1)") { result = new Entry<NotIfc.Ifc4x3Add2.IfcSignTypeEnum>(DataEntry.Null, NotIfc.Ifc4x3Add2.IfcSignTypeEnum.NULL); return true; }
			if (data == "*") { result = new Entry<NotIfc.Ifc4x3Add2.IfcSignTypeEnum>(DataEntry.Inheritance, NotIfc.Ifc4x3Add2.IfcSignTypeEnum.NULL); return true; }
			if (data == "..") { result = new Entry<NotIfc.Ifc4x3Add2.IfcSignTypeEnum>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcSignTypeEnum.NOTDEFINED); return true; }
			bool resultBool = Enum.TryParse(data.Trim('.'), out NotIfc.Ifc4x3Add2.IfcSignTypeEnum val);
			// A failed parse still sets result, with the Invalid tag, so callers can inspect it
			// alongside the false return.
			result = new Entry<NotIfc.Ifc4x3Add2.IfcSignTypeEnum>(resultBool ? DataEntry.Value : DataEntry.Invalid, val);
			return resultBool; 
		}
		public static string ToIfcString(this Entry<NotIfc.Ifc4x3Add2.IfcSignTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null: return $"$"; 
				case DataEntry.Inheritance: return $"*"; 
				case DataEntry.Value: return data.Value != (NotIfc.Ifc4x3Add2.IfcSignTypeEnum)0 ? $"." + data.Value.ToString() + "." : "$";
				case DataEntry.Invalid: 
				default: return "ERROR"; 
			}
		}
	}
}
