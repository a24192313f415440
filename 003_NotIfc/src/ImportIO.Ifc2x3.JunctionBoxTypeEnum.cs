/*
 * Parses junction box type attributes into tagged Entry values and prints such entries back as
 * STEP tokens.
 */
namespace NotIfc
{
	public static partial class ImportIO
	{
		public static bool TryFromIfcString(this string data, out Entry<Ifc2x3.IfcJunctionBoxTypeEnum> result)
		{
			data = data.Trim();
			// "$" and "INLINE(-1)" both give a Null entry holding the NULL member, and the writer
			// prints "$" for either.
			if (data == "$" || data == "INLINE(-1)") { result = new Entry<Ifc2x3.IfcJunctionBoxTypeEnum>(DataEntry.Null, Ifc2x3.IfcJunctionBoxTypeEnum.NULL); return true; }
			if (data == "*") { result = new Entry<Ifc2x3.IfcJunctionBoxTypeEnum>(DataEntry.Inheritance, Ifc2x3.IfcJunctionBoxTypeEnum.NULL); return true; }
			if (data == "..") { result = new Entry<Ifc2x3.IfcJunctionBoxTypeEnum>(DataEntry.Value, Ifc2x3.IfcJunctionBoxTypeEnum.NOTDEFINED); return true; }
			// Integer text is accepted too, so ".3." yields the numeric value 3 whether or not a
			// member has it.
			bool ret = System.Enum.TryParse<Ifc2x3.IfcJunctionBoxTypeEnum>(data.Trim('.'), out var value);
			result = new Entry<Ifc2x3.IfcJunctionBoxTypeEnum>(ret ? DataEntry.Value : DataEntry.Invalid, value);
			return ret;
		}
		
		public static string ToIfcString(this Entry<Ifc2x3.IfcJunctionBoxTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null:
					return "$";
				case DataEntry.Inheritance:
					return "*";
				case DataEntry.Value:
					if (data.Value == Ifc2x3.IfcJunctionBoxTypeEnum.NULL)
						return "$";
					// The dots are re-added here because the parser strips them before matching
					// names.
					return $".{data.Value}.";
				default:
					return "ERROR";
			}
		}
	}
}
