/*
 * Reads and writes filter type enumeration attributes in STEP text form. TryFromIfcString turns a
 * token into an Entry tagged Null, Inheritance, Value or Invalid, and ToIfcString turns an Entry
 * back into a token, with "$" for nulls and dotted names for values.
 */
namespace NotIfc
{
	public static partial class ImportIO
	{
		public static bool TryFromIfcString(this string data, out Entry<Ifc2x3.IfcFilterTypeEnum> result)
		{
			// Trimming first lets the exact comparisons below match padded tokens such as " $ ".
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)") { result = new Entry<Ifc2x3.IfcFilterTypeEnum>(DataEntry.Null, Ifc2x3.IfcFilterTypeEnum.NULL); return true; }
			if (data == "*") { result = new Entry<Ifc2x3.IfcFilterTypeEnum>(DataEntry.Inheritance, Ifc2x3.IfcFilterTypeEnum.NULL); return true; }
			if (data == "..") { result = new Entry<Ifc2x3.IfcFilterTypeEnum>(DataEntry.Value, Ifc2x3.IfcFilterTypeEnum.NOTDEFINED); return true; }
			bool ret = System.Enum.TryParse<Ifc2x3.IfcFilterTypeEnum>(data.Trim('.'), out var value);
			result = new Entry<Ifc2x3.IfcFilterTypeEnum>(ret ? DataEntry.Value : DataEntry.Invalid, value);
			return ret;
		}
		
		public static string ToIfcString(this Entry<Ifc2x3.IfcFilterTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null:
					return "$";
				case DataEntry.Inheritance:
					return "*";
				case DataEntry.Value:
					if (data.Value == Ifc2x3.IfcFilterTypeEnum.NULL)
						return "$";
					return $".{data.Value}.";
				default:
					return "ERROR";
			}
		}
	}
}
