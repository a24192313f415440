/*
 * Converts humidifier type attributes between STEP tokens and Entry values, using a tag that
 * records whether the attribute is null, inherited, a value or unparseable.
 */
namespace NotIfc
{
	public static partial class ImportIO
	{
		public static bool TryFromIfcString(this string data, out Entry<Ifc2x3.IfcHumidifierTypeEnum> result)
		{
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)") { result = new Entry<Ifc2x3.IfcHumidifierTypeEnum>(DataEntry.Null, Ifc2x3.IfcHumidifierTypeEnum.NULL); return true; }
			if (data == "*") { result = new Entry<Ifc2x3.IfcHumidifierTypeEnum>(DataEntry.Inheritance, Ifc2x3.IfcHumidifierTypeEnum.NULL); return true; }
			if (data == "..") { result = new Entry<Ifc2x3.IfcHumidifierTypeEnum>(DataEntry.Value, Ifc2x3.IfcHumidifierTypeEnum.NOTDEFINED); return true; }
			// Matching is case-sensitive, so ".notdefined." fails, is tagged Invalid, and returns
			// false.
			bool ret = System.Enum.TryParse<Ifc2x3.IfcHumidifierTypeEnum>(data.Trim('.'), out var value);
			result = new Entry<Ifc2x3.IfcHumidifierTypeEnum>(ret ? DataEntry.Value : DataEntry.Invalid, value);
			return ret;
		}
		
		public static string ToIfcString(this Entry<Ifc2x3.IfcHumidifierTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null:
					return "$";
				case DataEntry.Inheritance:
					return "*";
				case DataEntry.Value:
					// A NULL member under the Value tag is written as "$", the same token the Null
					// tag produces.
					if (data.Value == Ifc2x3.IfcHumidifierTypeEnum.NULL)
						return "$";
					return $".{data.Value}.";
				default:
					return "ERROR";
			}
		}
	}
}
