/*
 * Parses light distribution curve tokens into Entry values, tagging nulls, inheritance,
 * not-defined, parsed members and unparseable text.
 */
namespace NotIfc
{
	public static partial class ImportIO
	{
		public static bool TryFromIfcString(this string data, out Entry<Ifc2x3.IfcLightDistributionCurveEnum> result)
		{
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)") { result = new Entry<Ifc2x3.IfcLightDistributionCurveEnum>(DataEntry.Null, Ifc2x3.IfcLightDistributionCurveEnum.NULL); return true; }
			if (data == "*") { result = new Entry<Ifc2x3.IfcLightDistributionCurveEnum>(DataEntry.Inheritance, Ifc2x3.IfcLightDistributionCurveEnum.NULL); return true; }
			// Two bare dots become NOTDEFINED under the Value tag instead of reaching the
			// empty-string parse below.
			if (data == "..") { result = new Entry<Ifc2x3.IfcLightDistributionCurveEnum>(DataEntry.Value, Ifc2x3.IfcLightDistributionCurveEnum.NOTDEFINED); return true; }
			// A case-sensitive name or integer text is accepted; anything else gives an Invalid
			// entry with the enumeration's default value and false.
			bool ret = System.Enum.TryParse<Ifc2x3.IfcLightDistributionCurveEnum>(data.Trim('.'), out var value);
			result = new Entry<Ifc2x3.IfcLightDistributionCurveEnum>(ret ? DataEntry.Value : DataEntry.Invalid, value);
			return ret;
		}
		
	}
}
