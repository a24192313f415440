/*
 * Parses IfcSequenceEnum tokens into tagged Entry values and prints them back. The literal checks
 * run before Enum.TryParse, so "$", "*" and "INLINE(-1)" never reach it.
 */
using System;

namespace NotIfc
{
	public static partial class ImportIO
	{
		public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4x3Add2.IfcSequenceEnum> result)
		{
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)") { result = new Entry<NotIfc.Ifc4x3Add2.IfcSequenceEnum>(DataEntry.Null, NotIfc.Ifc4x3Add2.IfcSequenceEnum.NULL); return true; }
			if (data == "*") { result = new Entry<NotIfc.Ifc4x3Add2.IfcSequenceEnum>(DataEntry.Inheritance, NotIfc.Ifc4x3Add2.IfcSequenceEnum.NULL); return true; }
			// The empty enumeration ".." is read as NOTDEFINED with a Value tag, since stripping
			// its dots would leave nothing for TryParse.
			if (data == "..") { result = new Entry<NotIfc.Ifc4x3Add2.IfcSequenceEnum>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcSequenceEnum.NOTDEFINED); return true; }
			bool resultBool = Enum.TryParse(data.Trim('.'), out NotIfc.Ifc4x3Add2.IfcSequenceEnum val);
			result = new Entry<NotIfc.Ifc4x3Add2.IfcSequenceEnum>(resultBool ? DataEntry.Value : DataEntry.Invalid, val);
			return resultBool; 
		}
		public static string ToIfcString(this Entry<NotIfc.Ifc4x3Add2.IfcSequenceEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null: return $"$"; 
				case DataEntry.Inheritance: return $"*"; 
				case DataEntry.Value: return data.Value != (NotIfc.Ifc4x3Add2.IfcSequenceEnum)0 ? $"." + data.Value.ToString() + "." : "$";
				// Invalid and any tag outside the three handled above fall through to the same
				// "ERROR" text.
				case DataEntry.Invalid: 
				default: return "ERROR"; 
			}
		}
	}
}
