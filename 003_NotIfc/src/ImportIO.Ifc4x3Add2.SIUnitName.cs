/*
 * Converts IfcSIUnitName between Entry values and token text. TryFromIfcString returns false only
 * for a token that neither matches a literal case nor parses as a member name or number.
 */
using System;

namespace NotIfc
{
	public static partial class ImportIO
	{
		public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4x3Add2.IfcSIUnitName> result)
		{
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)") { result = new Entry<NotIfc.Ifc4x3Add2.IfcSIUnitName>(DataEntry.Null, NotIfc.Ifc4x3Add2.IfcSIUnitName.NULL); return true; }
			if (data == "*") { result = new Entry<NotIfc.Ifc4x3Add2.IfcSIUnitName>(DataEntry.Inheritance, NotIfc.Ifc4x3Add2.IfcSIUnitName.NULL); return true; }
			bool resultBool = Enum.TryParse(data.Trim('.'), out NotIfc.Ifc4x3Add2.IfcSIUnitName val);
			result = new Entry<NotIfc.Ifc4x3Add2.IfcSIUnitName>(resultBool ? DataEntry.Value : DataEntry.Invalid, val);
			return resultBool; 
		}
		public static string ToIfcString(this Entry<NotIfc.Ifc4x3Add2.IfcSIUnitName> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null: return $"$"; 
				case DataEntry.Inheritance: return $"*"; 
				// Only the zero value is written as "$" in the Value case. Any other value is
				// printed through ToString between dots, including a number with no named member,
				// such as ".7.".
				case DataEntry.Value: return data.Value != (NotIfc.Ifc4x3Add2.IfcSIUnitName)0 ? $"." + data.Value.ToString() + "." : "$";
				case DataEntry.Invalid: 
				default: return "ERROR"; 
			}
		}
	}
}
