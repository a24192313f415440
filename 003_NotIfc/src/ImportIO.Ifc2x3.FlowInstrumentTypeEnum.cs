/*
 * Converts flow instrument type attribute text to Entry values and back. Marker tokens are handled
 * before any enumeration parse, and the writer switches on the Entry tag rather than on the value.
 */
namespace NotIfc
{
	public static partial class ImportIO
	{
		public static bool TryFromIfcString(this string data, out Entry<Ifc2x3.IfcFlowInstrumentTypeEnum> result)
		{
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)") { result = new Entry<Ifc2x3.IfcFlowInstrumentTypeEnum>(DataEntry.Null, Ifc2x3.IfcFlowInstrumentTypeEnum.NULL); return true; }
			if (data == "*") { result = new Entry<Ifc2x3.IfcFlowInstrumentTypeEnum>(DataEntry.Inheritance, Ifc2x3.IfcFlowInstrumentTypeEnum.NULL); return true; }
			if (data == "..") { result = new Entry<Ifc2x3.IfcFlowInstrumentTypeEnum>(DataEntry.Value, Ifc2x3.IfcFlowInstrumentTypeEnum.NOTDEFINED); return true; }
			// Enum.TryParse is case-sensitive and also accepts plain integers, so ".7." parses to
			// the numeric value 7 even when no member carries it.
			bool ret = System.Enum.TryParse<Ifc2x3.IfcFlowInstrumentTypeEnum>(data.Trim('.'), out var value);
			result = new Entry<Ifc2x3.IfcFlowInstrumentTypeEnum>(ret ? DataEntry.Value : DataEntry.Invalid, value);
			return ret;
		}
		
		public static string ToIfcString(this Entry<Ifc2x3.IfcFlowInstrumentTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null:
					return "$";
				case DataEntry.Inheritance:
					return "*";
				case DataEntry.Value:
					if (data.Value == Ifc2x3.IfcFlowInstrumentTypeEnum.NULL)
						return "$";
					return $".{data.Value}.";
				// Invalid entries, and any other tag, print "ERROR" instead of a token.
				default:
					return "ERROR";
			}
		}
	}
}
