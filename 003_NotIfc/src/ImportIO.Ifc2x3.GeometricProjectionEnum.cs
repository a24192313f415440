/*
 * Converts geometric projection attribute tokens into Entry values and back. Markers are matched
 * as exact strings after trimming, and anything else goes through Enum.TryParse on the
 * dot-stripped name.
 */
namespace NotIfc
{
	public static partial class ImportIO
	{
		public static bool TryFromIfcString(this string data, out Entry<Ifc2x3.IfcGeometricProjectionEnum> result)
		{
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)") { result = new Entry<Ifc2x3.IfcGeometricProjectionEnum>(DataEntry.Null, Ifc2x3.IfcGeometricProjectionEnum.NULL); return true; }
			if (data == "*") { result = new Entry<Ifc2x3.IfcGeometricProjectionEnum>(DataEntry.Inheritance, Ifc2x3.IfcGeometricProjectionEnum.NULL); return true; }
			if (data == "..") { result = new Entry<Ifc2x3.IfcGeometricProjectionEnum>(DataEntry.Value, Ifc2x3.IfcGeometricProjectionEnum.NOTDEFINED); return true; }
			bool ret = System.Enum.TryParse<Ifc2x3.IfcGeometricProjectionEnum>(data.Trim('.'), out var value);
			result = new Entry<Ifc2x3.IfcGeometricProjectionEnum>(ret ? DataEntry.Value : DataEntry.Invalid, value);
			return ret;
		}
		
		public static string ToIfcString(this Entry<Ifc2x3.IfcGeometricProjectionEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null:
					return "$";
				case DataEntry.Inheritance:
					return "*";
				case DataEntry.Value:
					// Checking for the NULL member keeps a Value-tagged NULL from printing as
					// ".NULL.".
					if (data.Value == Ifc2x3.IfcGeometricProjectionEnum.NULL)
						return "$";
					// The value's ToString() supplies the member name, so NOTDEFINED prints as
					// ".NOTDEFINED."; an undefined numeric value prints its digits between the
					// dots.
					return $".{data.Value}.";
				default:
					return "ERROR";
			}
		}
	}
}
