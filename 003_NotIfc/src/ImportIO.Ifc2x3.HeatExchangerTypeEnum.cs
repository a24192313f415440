/*
 * Reads heat exchanger type tokens into tagged Entry values and writes them back as STEP text.
 * Null, inherited and named values round-trip, while ".." and "INLINE(-1)" come back in normalised
 * form.
 */
namespace NotIfc
{
	public static partial class ImportIO
	{
		public static bool TryFromIfcString(this string data, out Entry<Ifc2x3.IfcHeatExchangerTypeEnum> result)
		{
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)") { result = new Entry<Ifc2x3.IfcHeatExchangerTypeEnum>(DataEntry.Null, Ifc2x3.IfcHeatExchangerTypeEnum.NULL); return true; }
			if (data == "*") { result = new Entry<Ifc2x3.IfcHeatExchangerTypeEnum>(DataEntry.Inheritance, Ifc2x3.IfcHeatExchangerTypeEnum.NULL); return true; }
			// This check must come before the dot trim below, because ".." stripped of its dots is
			// empty and would fail to parse.
			if (data == "..") { result = new Entry<Ifc2x3.IfcHeatExchangerTypeEnum>(DataEntry.Value, Ifc2x3.IfcHeatExchangerTypeEnum.NOTDEFINED); return true; }
			bool ret = System.Enum.TryParse<Ifc2x3.IfcHeatExchangerTypeEnum>(data.Trim('.'), out var value);
			result = new Entry<Ifc2x3.IfcHeatExchangerTypeEnum>(ret ? DataEntry.Value : DataEntry.Invalid, value);
			return ret;
		}
		
		public static string ToIfcString(this Entry<Ifc2x3.IfcHeatExchangerTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null:
					return "$";
				case DataEntry.Inheritance:
					return "*";
				case DataEntry.Value:
					if (data.Value == Ifc2x3.IfcHeatExchangerTypeEnum.NULL)
						return "$";
					return $".{data.Value}.";
				default:
					return "ERROR";
			}
		}
	}
}
