/*
 * Parses and prints flow direction enumeration attributes. A tolerant reader is paired with a
 * writer that emits "$", "*" or a dotted member name, chosen by the Entry tag.
 */
namespace NotIfc
{
	public static partial class ImportIO
	{
		public static bool TryFromIfcString(this string data, out Entry<Ifc2x3.IfcFlowDirectionEnum> result)
		{
			data = data.Trim();
			// "INLINE(-1)" is accepted as a second spelling of a null attribute; both spellings
			// write back as "$".
			if (data == "$" || data == "INLINE(-1)") { result = new Entry<Ifc2x3.IfcFlowDirectionEnum>(DataEntry.Null, Ifc2x3.IfcFlowDirectionEnum.NULL); return true; }
			if (data == "*") { result = new Entry<Ifc2x3.IfcFlowDirectionEnum>(DataEntry.Inheritance, Ifc2x3.IfcFlowDirectionEnum.NULL); return true; }
			if (data == "..") { result = new Entry<Ifc2x3.IfcFlowDirectionEnum>(DataEntry.Value, Ifc2x3.IfcFlowDirectionEnum.NOTDEFINED); return true; }
			// Trim('.') removes every outer dot, so ".NOTDEFINED." is parsed by its bare name
			// "NOTDEFINED".
			bool ret = System.Enum.TryParse<Ifc2x3.IfcFlowDirectionEnum>(data.Trim('.'), out var value);
			result = new Entry<Ifc2x3.IfcFlowDirectionEnum>(ret ? DataEntry.Value : DataEntry.Invalid, value);
			return ret;
		}
		
		public static string ToIfcString(this Entry<Ifc2x3.IfcFlowDirectionEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null:
					return "$";
				case DataEntry.Inheritance:
					return "*";
				case DataEntry.Value:
					if (data.Value == Ifc2x3.IfcFlowDirectionEnum.NULL)
						return "$";
					return $".{data.Value}.";
				default:
					return "ERROR";
			}
		}
	}
}
