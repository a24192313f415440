/*
 * Converts lamp type attribute tokens to Entry values and back. The Entry tag decides the output
 * token, and the stored member matters only for Value entries.
 */
namespace NotIfc
{
	public static partial class ImportIO
	{
		public static bool TryFromIfcString(this string data, out Entry<Ifc2x3.IfcLampTypeEnum> result)
		{
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)") { result = new Entry<Ifc2x3.IfcLampTypeEnum>(DataEntry.Null, Ifc2x3.IfcLampTypeEnum.NULL); return true; }
			if (data == "*") { result = new Entry<Ifc2x3.IfcLampTypeEnum>(DataEntry.Inheritance, Ifc2x3.IfcLampTypeEnum.NULL); return true; }
			// ".." means a present but unspecified value, so it maps to NOTDEFINED under the Value
			// tag rather than to Null.
			if (data == "..") { result = new Entry<Ifc2x3.IfcLampTypeEnum>(DataEntry.Value, Ifc2x3.IfcLampTypeEnum.NOTDEFINED); return true; }
			bool ret = System.Enum.TryParse<Ifc2x3.IfcLampTypeEnum>(data.Trim('.'), out var value);
			result = new Entry<Ifc2x3.IfcLampTypeEnum>(ret ? DataEntry.Value : DataEntry.Invalid, value);
			return ret;
		}
		
		public static string ToIfcString(this Entry<Ifc2x3.IfcLampTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null:
					return "$";
				case DataEntry.Inheritance:
					return "*";
				case DataEntry.Value:
					if (data.Value == Ifc2x3.IfcLampTypeEnum.NULL)
						return "$";
					return $".{data.Value}.";
				default:
					// Any tag other than Null, Inheritance or Value, such as Invalid, ends here.
					return "ERROR";
			}
		}
	}
}
