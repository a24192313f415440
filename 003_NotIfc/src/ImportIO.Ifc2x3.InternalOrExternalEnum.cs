/*
 * Reads and writes internal-or-external enumeration attributes in STEP form. Special markers are
 * checked first, then the dot-wrapped name is parsed, and output is chosen by the Entry tag.
 */
namespace NotIfc
{
	public static partial class ImportIO
	{
		public static bool TryFromIfcString(this string data, out Entry<Ifc2x3.IfcInternalOrExternalEnum> result)
		{
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)") { result = new Entry<Ifc2x3.IfcInternalOrExternalEnum>(DataEntry.Null, Ifc2x3.IfcInternalOrExternalEnum.NULL); return true; }
			if (data == "*") { result = new Entry<Ifc2x3.IfcInternalOrExternalEnum>(DataEntry.Inheritance, Ifc2x3.IfcInternalOrExternalEnum.NULL); return true; }
			if (data == "..") { result = new Entry<Ifc2x3.IfcInternalOrExternalEnum>(DataEntry.Value, Ifc2x3.IfcInternalOrExternalEnum.NOTDEFINED); return true; }
			// Only outer dots are stripped, so a token like ".A.B." keeps its inner dot and fails
			// to parse.
			bool ret = System.Enum.TryParse<Ifc2x3.IfcInternalOrExternalEnum>(data.Trim('.'), out var value);
			result = new Entry<Ifc2x3.IfcInternalOrExternalEnum>(ret ? DataEntry.Value : DataEntry.Invalid, value);
			return ret;
		}
		
		public static string ToIfcString(this Entry<Ifc2x3.IfcInternalOrExternalEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null:
					return "$";
				case DataEntry.Inheritance:
					return "*";
				case DataEntry.Value:
					if (data.Value == Ifc2x3.IfcInternalOrExternalEnum.NULL)
						return "$";
					return $".{data.Value}.";
				default:
					// Reached for Invalid entries; the string "ERROR" is not a token the parser
					// above accepts.
					return "ERROR";
			}
		}
	}
}
