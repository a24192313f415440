/*
 * Turns inventory type tokens into Entry values and back again. Leading and trailing whitespace is
 * ignored on input, and values are always written wrapped in dots.
 */
namespace NotIfc
{
	public static partial class ImportIO
	{
		public static bool TryFromIfcString(this string data, out Entry<Ifc2x3.IfcInventoryTypeEnum> result)
		{
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)") { result = new Entry<Ifc2x3.IfcInventoryTypeEnum>(DataEntry.Null, Ifc2x3.IfcInventoryTypeEnum.NULL); return true; }
			if (data == "*") { result = new Entry<Ifc2x3.IfcInventoryTypeEnum>(DataEntry.Inheritance, Ifc2x3.IfcInventoryTypeEnum.NULL); return true; }
			if (data == "..") { result = new Entry<Ifc2x3.IfcInventoryTypeEnum>(DataEntry.Value, Ifc2x3.IfcInventoryTypeEnum.NOTDEFINED); return true; }
			// A failed parse still produces an entry, tagged Invalid and holding the enumeration's
			// default value, alongside the false return.
			bool ret = System.Enum.TryParse<Ifc2x3.IfcInventoryTypeEnum>(data.Trim('.'), out var value);
			result = new Entry<Ifc2x3.IfcInventoryTypeEnum>(ret ? DataEntry.Value : DataEntry.Invalid, value);
			return ret;
		}
		
		public static string ToIfcString(this Entry<Ifc2x3.IfcInventoryTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null:
					return "$";
				case DataEntry.Inheritance:
					return "*";
				case DataEntry.Value:
					if (data.Value == Ifc2x3.IfcInventoryTypeEnum.NULL)
						return "$";
					// For example, a NOTDEFINED value prints as ".NOTDEFINED.".
					return $".{data.Value}.";
				default:
					return "ERROR";
			}
		}
	}
}
