/*
 * Translates footing type attribute tokens to and from Entry values. Unset, inherited, not-defined
 * and named values each get their own tag or member, and output follows the tag.
 */
namespace NotIfc
{
	public static partial class ImportIO
	{
		public static bool TryFromIfcString(this string data, out Entry<Ifc2x3.IfcFootingTypeEnum> result)
		{
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)") { result = new Entry<Ifc2x3.IfcFootingTypeEnum>(DataEntry.Null, Ifc2x3.IfcFootingTypeEnum.NULL); return true; }
			// The "*" marker stores the NULL member only as a filler; the Inheritance tag alone
			// makes the writer emit "*" again.
			if (data == "*") { result = new Entry<Ifc2x3.IfcFootingTypeEnum>(DataEntry.Inheritance, Ifc2x3.IfcFootingTypeEnum.NULL); return true; }
			if (data == "..") { result = new Entry<Ifc2x3.IfcFootingTypeEnum>(DataEntry.Value, Ifc2x3.IfcFootingTypeEnum.NOTDEFINED); return true; }
			bool ret = System.Enum.TryParse<Ifc2x3.IfcFootingTypeEnum>(data.Trim('.'), out var value);
			result = new Entry<Ifc2x3.IfcFootingTypeEnum>(ret ? DataEntry.Value : DataEntry.Invalid, value);
			return ret;
		}
		
		public static string ToIfcString(this Entry<Ifc2x3.IfcFootingTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null:
					return "$";
				case DataEntry.Inheritance:
					return "*";
				case DataEntry.Value:
					if (data.Value == Ifc2x3.IfcFootingTypeEnum.NULL)
						return "$";
					return $".{data.Value}.";
				default:
					return "ERROR";
			}
		}
	}
}
