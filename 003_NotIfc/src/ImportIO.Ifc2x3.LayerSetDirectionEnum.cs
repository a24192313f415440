/*
 * Reads and writes layer set direction attributes. Only "$", "INLINE(-1)" and "*" are treated as
 * markers before the general name parse.
 */
namespace NotIfc
{
	public static partial class ImportIO
	{
		public static bool TryFromIfcString(this string data, out Entry<Ifc2x3.IfcLayerSetDirectionEnum> result)
		{
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)") { result = new Entry<Ifc2x3.IfcLayerSetDirectionEnum>(DataEntry.Null, Ifc2x3.IfcLayerSetDirectionEnum.NULL); return true; }
			if (data == "*") { result = new Entry<Ifc2x3.IfcLayerSetDirectionEnum>(DataEntry.Inheritance, Ifc2x3.IfcLayerSetDirectionEnum.NULL); return true; }
			// Because there is no ".." branch, ".." trims to an empty string, fails, and yields
			// Invalid with false.
			bool ret = System.Enum.TryParse<Ifc2x3.IfcLayerSetDirectionEnum>(data.Trim('.'), out var value);
			result = new Entry<Ifc2x3.IfcLayerSetDirectionEnum>(ret ? DataEntry.Value : DataEntry.Invalid, value);
			return ret;
		}
		
		public static string ToIfcString(this Entry<Ifc2x3.IfcLayerSetDirectionEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null:
					return "$";
				case DataEntry.Inheritance:
					return "*";
				case DataEntry.Value:
					if (data.Value == Ifc2x3.IfcLayerSetDirectionEnum.NULL)
						return "$";
					// A successfully parsed name is written back with its dots, so ".X." read in
					// comes out as ".X.".
					return $".{data.Value}.";
				default:
					return "ERROR";
			}
		}
	}
}
