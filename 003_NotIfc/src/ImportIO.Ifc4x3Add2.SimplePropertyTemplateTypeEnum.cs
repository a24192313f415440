/*
 * Reads and writes IfcSimplePropertyTemplateTypeEnum tokens as Entry values. The reader has no
 * ".." case, so an empty enumeration comes back Invalid with a false return.
 */
using System;

namespace NotIfc
{
	public static partial class ImportIO
	{
		public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4x3Add2.IfcSimplePropertyTemplateTypeEnum> result)
		{
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)") { result = new Entry<NotIfc.Ifc4x3Add2.IfcSimplePropertyTemplateTypeEnum>(DataEntry.Null, NotIfc.Ifc4x3Add2.IfcSimplePropertyTemplateTypeEnum.NULL); return true; }
			if (data == "*") { result = new Entry<NotIfc.Ifc4x3Add2.IfcSimplePropertyTemplateTypeEnum>(DataEntry.Inheritance, NotIfc.Ifc4x3Add2.IfcSimplePropertyTemplateTypeEnum.NULL); return true; }
			// Dots are stripped before parsing, so a token ".NAME." is looked up by NAME alone,
			// case-sensitively, and digit strings parse as raw numbers.
			bool resultBool = Enum.TryParse(data.Trim('.'), out NotIfc.Ifc4x3Add2.IfcSimplePropertyTemplateTypeEnum val);
			result = new Entry<NotIfc.Ifc4x3Add2.IfcSimplePropertyTemplateTypeEnum>(resultBool ? DataEntry.Value : DataEntry.Invalid, val);
			return resultBool; 
		}
		public static string ToIfcString(this Entry<NotIfc.Ifc4x3Add2.IfcSimplePropertyTemplateTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null: return $"$"; 
				case DataEntry.Inheritance: return $"*"; 
				// A zero value is written as "$", not between dots.
				case DataEntry.Value: return data.Value != (NotIfc.Ifc4x3Add2.IfcSimplePropertyTemplateTypeEnum)0 ? $"." + data.Value.ToString() + "." : "$";
				case DataEntry.Invalid: 
				default: return "ERROR"; 
			}
		}
	}
}
