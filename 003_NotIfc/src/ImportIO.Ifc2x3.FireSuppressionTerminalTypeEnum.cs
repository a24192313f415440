/*
 * Maps fire suppression terminal type attributes between STEP tokens and Entry values. The parser
 * classifies each token by its tag, and the writer reverses that classification, though not every
 * token survives a round trip unchanged.
 */
namespace NotIfc
{
	public static partial class ImportIO
	{
		public static bool TryFromIfcString(this string data, out Entry<Ifc2x3.IfcFireSuppressionTerminalTypeEnum> result)
		{
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)") { result = new Entry<Ifc2x3.IfcFireSuppressionTerminalTypeEnum>(DataEntry.Null, Ifc2x3.IfcFireSuppressionTerminalTypeEnum.NULL); return true; }
			if (data == "*") { result = new Entry<Ifc2x3.IfcFireSuppressionTerminalTypeEnum>(DataEntry.Inheritance, Ifc2x3.IfcFireSuppressionTerminalTypeEnum.NULL); return true; }
			// The empty enumeration token ".." becomes the NOTDEFINED value, so writing it back
			// gives ".NOTDEFINED." rather than "..".
			if (data == "..") { result = new Entry<Ifc2x3.IfcFireSuppressionTerminalTypeEnum>(DataEntry.Value, Ifc2x3.IfcFireSuppressionTerminalTypeEnum.NOTDEFINED); return true; }
			bool ret = System.Enum.TryParse<Ifc2x3.IfcFireSuppressionTerminalTypeEnum>(data.Trim('.'), out var value);
			result = new Entry<Ifc2x3.IfcFireSuppressionTerminalTypeEnum>(ret ? DataEntry.Value : DataEntry.Invalid, value);
			return ret;
		}
		
		public static string ToIfcString(this Entry<Ifc2x3.IfcFireSuppressionTerminalTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null:
					return "$";
				case DataEntry.Inheritance:
					return "*";
				case DataEntry.Value:
					// A Value tag holding the NULL member still writes "$", so ".NULL." read in
					// comes out as "$".
					if (data.Value == Ifc2x3.IfcFireSuppressionTerminalTypeEnum.NULL)
						return "$";
					return $".{data.Value}.";
				default:
					return "ERROR";
			}
		}
	}
}
