/*
 * Handles gas terminal type attributes in both directions: parsing STEP tokens into tagged Entry
 * values, and printing those entries as tokens.
 */
namespace NotIfc
{
	public static partial class ImportIO
	{
		/// <summary>
		/// Every path assigns result before returning; the boolean is true for the three marker
		/// forms and otherwise mirrors Enum.TryParse.
		/// </summary>
		public static bool TryFromIfcString(this string data, out Entry<Ifc2x3.IfcGasTerminalTypeEnum> result)
		{
			// A null string throws here at Trim, since the extension method is still invoked on
			// it.
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)") { result = new Entry<Ifc2x3.IfcGasTerminalTypeEnum>(DataEntry.Null, Ifc2x3.IfcGasTerminalTypeEnum.NULL); return true; }
			if (data == "*") { result = new Entry<Ifc2x3.IfcGasTerminalTypeEnum>(DataEntry.Inheritance, Ifc2x3.IfcGasTerminalTypeEnum.NULL); return true; }
			if (data == "..") { result = new Entry<Ifc2x3.IfcGasTerminalTypeEnum>(DataEntry.Value, Ifc2x3.IfcGasTerminalTypeEnum.NOTDEFINED); return true; }
			bool ret = System.Enum.TryParse<Ifc2x3.IfcGasTerminalTypeEnum>(data.Trim('.'), out var value);
			result = new Entry<Ifc2x3.IfcGasTerminalTypeEnum>(ret ? DataEntry.Value : DataEntry.Invalid, value);
			return ret;
		}
		
		public static string ToIfcString(this Entry<Ifc2x3.IfcGasTerminalTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null:
					return "$";
				case DataEntry.Inheritance:
					return "*";
				case DataEntry.Value:
					if (data.Value == Ifc2x3.IfcGasTerminalTypeEnum.NULL)
						return "$";
					return $".{data.Value}.";
				default:
					return "ERROR";
			}
		}
	}
}
