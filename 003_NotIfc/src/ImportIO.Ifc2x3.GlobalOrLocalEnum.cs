/*
 * Parses and writes global-or-local enumeration attributes. Unlike readers with a ".." shortcut,
 * this one handles only "$", "INLINE(-1)" and "*" before the general parse.
 */
namespace NotIfc
{
	public static partial class ImportIO
	{
		public static bool TryFromIfcString(this string data, out Entry<Ifc2x3.IfcGlobalOrLocalEnum> result)
		{
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)") { result = new Entry<Ifc2x3.IfcGlobalOrLocalEnum>(DataEntry.Null, Ifc2x3.IfcGlobalOrLocalEnum.NULL); return true; }
			if (data == "*") { result = new Entry<Ifc2x3.IfcGlobalOrLocalEnum>(DataEntry.Inheritance, Ifc2x3.IfcGlobalOrLocalEnum.NULL); return true; }
			// With no ".." branch, two dots trim to an empty string, which fails to parse and
			// yields an Invalid entry and a false result.
			bool ret = System.Enum.TryParse<Ifc2x3.IfcGlobalOrLocalEnum>(data.Trim('.'), out var value);
			result = new Entry<Ifc2x3.IfcGlobalOrLocalEnum>(ret ? DataEntry.Value : DataEntry.Invalid, value);
			return ret;
		}
		
		public static string ToIfcString(this Entry<Ifc2x3.IfcGlobalOrLocalEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null:
					return "$";
				case DataEntry.Inheritance:
					return "*";
				case DataEntry.Value:
					if (data.Value == Ifc2x3.IfcGlobalOrLocalEnum.NULL)
						return "$";
					return $".{data.Value}.";
				default:
					return "ERROR";
			}
		}
	}
}
