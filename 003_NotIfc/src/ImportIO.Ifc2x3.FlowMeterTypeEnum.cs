/*
 * Reads flow meter type tokens into tagged Entry values and writes such entries back as STEP text.
 * The tag, not the stored member, decides which token the writer produces.
 */
namespace NotIfc
{
	public static partial class ImportIO
	{
		public static bool TryFromIfcString(this string data, out Entry<Ifc2x3.IfcFlowMeterTypeEnum> result)
		{
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)") { result = new Entry<Ifc2x3.IfcFlowMeterTypeEnum>(DataEntry.Null, Ifc2x3.IfcFlowMeterTypeEnum.NULL); return true; }
			if (data == "*") { result = new Entry<Ifc2x3.IfcFlowMeterTypeEnum>(DataEntry.Inheritance, Ifc2x3.IfcFlowMeterTypeEnum.NULL); return true; }
			if (data == "..") { result = new Entry<Ifc2x3.IfcFlowMeterTypeEnum>(DataEntry.Value, Ifc2x3.IfcFlowMeterTypeEnum.NOTDEFINED); return true; }
			// On a failed parse the out value is the enumeration's default, and the entry is
			// tagged Invalid, so ToIfcString later prints "ERROR" for it.
			bool ret = System.Enum.TryParse<Ifc2x3.IfcFlowMeterTypeEnum>(data.Trim('.'), out var value);
			result = new Entry<Ifc2x3.IfcFlowMeterTypeEnum>(ret ? DataEntry.Value : DataEntry.Invalid, value);
			return ret;
		}
		
		public static string ToIfcString(this Entry<Ifc2x3.IfcFlowMeterTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null:
					return "$";
				case DataEntry.Inheritance:
					return "*";
				case DataEntry.Value:
					if (data.Value == Ifc2x3.IfcFlowMeterTypeEnum.NULL)
						return "$";
					return $".{data.Value}.";
				default:
					return "ERROR";
			}
		}
	}
}
