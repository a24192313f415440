/*
 * Reads and writes IfcRoadPartTypeEnum tokens. TryFromIfcString turns text into an Entry tagged
 * Null, Inheritance, Value or Invalid, and ToIfcString turns such an Entry back into text, so a
 * value read from ".NAME." is written out as ".NAME." again.
 */
using System;

namespace NotIfc
{
	public static partial class ImportIO
	{
		public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4x3Add2.IfcRoadPartTypeEnum> result)
		{
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)") { result = new Entry<NotIfc.Ifc4x3Add2.IfcRoadPartTypeEnum>(DataEntry.Null, NotIfc.Ifc4x3Add2.IfcRoadPartTypeEnum.NULL); return true; }
			if (data == "*") { result = new Entry<NotIfc.Ifc4x3Add2.IfcRoadPartTypeEnum>(DataEntry.Inheritance, NotIfc.Ifc4x3Add2.IfcRoadPartTypeEnum.NULL); return true; }
			// Trim('.') below would leave an empty string that Enum.TryParse rejects, so the empty
			// enumeration ".." is mapped here to NOTDEFINED with a Value tag.
			if (data == "..") { result = new Entry<NotIfc.Ifc4x3Add2.IfcRoadPartTypeEnum>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcRoadPartTypeEnum.NOTDEFINED); return true; }
			bool resultBool = Enum.TryParse(data.Trim('.'), out NotIfc.Ifc4x3Add2.IfcRoadPartTypeEnum val);
			result = new Entry<NotIfc.Ifc4x3Add2.IfcRoadPartTypeEnum>(resultBool ? DataEntry.Value : DataEntry.Invalid, val);
			return resultBool; 
		}
		public static string ToIfcString(this Entry<NotIfc.Ifc4x3Add2.IfcRoadPartTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null: return $"$"; 
				case DataEntry.Inheritance: return $"*"; 
				case DataEntry.Value: return data.Value != (NotIfc.Ifc4x3Add2.IfcRoadPartTypeEnum)0 ? $"." + data.Value.ToString() + "." : "$";
				case DataEntry.Invalid: 
				default: return "ERROR"; 
			}
		}
	}
}
