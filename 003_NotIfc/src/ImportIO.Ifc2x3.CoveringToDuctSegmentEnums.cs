/*
 * Converts between text tokens and Entry wrappers for a group of Ifc2x3 enumerations. There is one
 * TryFromIfcString and ToIfcString overload pair per enum type, and the compiler picks it from the
 * type of the out parameter or the receiver. Reading trims the token and maps "$" and "INLINE(-1)"
 * to a Null entry and "*" to an Inheritance entry. For the enums that have that branch it maps
 * ".." to NOTDEFINED; otherwise it strips the surrounding dots and passes the name to
 * Enum.TryParse. Writing reverses this by wrapping the member name in dots, and it returns "ERROR"
 * for any state other than Null, Inheritance or Value. The pairs share no state and differ only in
 * their enum type and in whether the ".." branch exists.
 */
using System;

namespace NotIfc
{
public static partial class ImportIO
{
	
	/// <summary>
	/// Parses one token into an entry and assigns result on every path. It returns true for Null,
	/// Inheritance and Value results, and false only when Enum.TryParse rejects the text, in which
	/// case the entry is marked Invalid. Calling it on a null string throws from Trim rather than
	/// returning false.
	/// </summary>
	public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc2x3.IfcCoveringTypeEnum> result)
	{
		// Trimming first lets tokens with surrounding spaces or line breaks, such as " $ ", match
		// the exact comparisons below.
		data = data.Trim();
			
		// Both spellings become a Null entry holding default, so callers must test the DataEntry
		// state rather than the value to tell an absent attribute from the enum's zero member.
		if(data == "$" || data == "INLINE(-1)")
		{
			result = new Entry<NotIfc.Ifc2x3.IfcCoveringTypeEnum>(DataEntry.Null, default);
			return true;
		}
		// "*" marks the attribute as Inheritance; the value slot again holds default and carries
		// no meaning.
		if(data == "*")
		{
			result = new Entry<NotIfc.Ifc2x3.IfcCoveringTypeEnum>(DataEntry.Inheritance, default);
			return true;
		}
		// An empty dotted token ".." would trim to an empty string, which Enum.TryParse rejects,
		// so this branch catches it first and reports it as NOTDEFINED with a Value state.
		if(data == "..")
		{
			result = new Entry<NotIfc.Ifc2x3.IfcCoveringTypeEnum>(DataEntry.Value, NotIfc.Ifc2x3.IfcCoveringTypeEnum.NOTDEFINED);
			return true;
		}

		

		// Trim('.') removes every leading and trailing dot, so ".NOTDEFINED.", "NOTDEFINED" and
		// "..NOTDEFINED..." all become "NOTDEFINED". This TryParse overload is case-sensitive and
		// also accepts numeric text, so ".notdefined." fails while ".5." succeeds even if 5 names
		// no member.
		bool parsed = System.Enum.TryParse<NotIfc.Ifc2x3.IfcCoveringTypeEnum>(data.Trim('.'), out NotIfc.Ifc2x3.IfcCoveringTypeEnum value);
		// On failure TryParse leaves value at default, so an Invalid entry carries the enum's zero
		// value; for example a lone "." trims to an empty string, fails, and yields Invalid with a
		// false return.
		result = new Entry<NotIfc.Ifc2x3.IfcCoveringTypeEnum>(parsed? DataEntry.Value : DataEntry.Invalid, value);
		return parsed;
	}

	
	/// <summary>
	/// Writes an entry back as a token: Null becomes "$", Inheritance becomes "*", a Value becomes
	/// the member name between dots, and Invalid or any other state becomes "ERROR".
	/// </summary>
	public static string ToIfcString(this Entry<NotIfc.Ifc2x3.IfcCoveringTypeEnum> data)
	{
		switch (data.Data)
		{
			case DataEntry.Null: 
				return "$";
			case DataEntry.Inheritance:
				return "*";
			case DataEntry.Value:
				// A Value whose underlying number is zero, equal to default, is written as "$", so
				// reading that output back yields a Null entry rather than a Value. Any other
				// value goes through ToString, which gives the member name or, for a number with
				// no member, its digits, as in ".5.".
				return data.Value == default ? "$" : "." + data.Value.ToString() + ".";
			// Returning "ERROR" instead of throwing means writing an Invalid entry does not fail;
			// the marker simply ends up in the output text.
			default:
				return "ERROR";
		}
	}
	
	/// <summary>
	/// Unlike the covering overload, this one has no ".." branch, so ".." trims to an empty string,
	/// fails to parse and gives an Invalid entry with a false return.
	/// </summary>
	public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc2x3.IfcCurrencyEnum> result)
	{
		data = data.Trim();
			
		if(data == "$" || data == "INLINE(-1)")
		{
			result = new Entry<NotIfc.Ifc2x3.IfcCurrencyEnum>(DataEntry.Null, default);
			return true;
		}
		if(data == "*")
		{
			result = new Entry<NotIfc.Ifc2x3.IfcCurrencyEnum>(DataEntry.Inheritance, default);
			return true;
		}

		

		// Enum.TryParse itself ignores white space around the name, so a token with spaces just
		// inside its dots still parses even though Trim('.') leaves those spaces in place.
		bool parsed = System.Enum.TryParse<NotIfc.Ifc2x3.IfcCurrencyEnum>(data.Trim('.'), out NotIfc.Ifc2x3.IfcCurrencyEnum value);
		result = new Entry<NotIfc.Ifc2x3.IfcCurrencyEnum>(parsed? DataEntry.Value : DataEntry.Invalid, value);
		return parsed;
	}

	
	/// <summary>
	/// A Value entry holding the zero member is written as "$" and cannot be told apart from Null
	/// in the output.
	/// </summary>
	public static string ToIfcString(this Entry<NotIfc.Ifc2x3.IfcCurrencyEnum> data)
	{
		switch (data.Data)
		{
			case DataEntry.Null: 
				return "$";
			case DataEntry.Inheritance:
				return "*";
			case DataEntry.Value:
				return data.Value == default ? "$" : "." + data.Value.ToString() + ".";
			default:
				return "ERROR";
		}
	}
	
	/// <summary>
	/// The ".." to NOTDEFINED branch is present again, so an empty dotted token counts as a valid
	/// Value here and the method returns true.
	/// </summary>
	public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc2x3.IfcCurtainWallTypeEnum> result)
	{
		data = data.Trim();
			
		if(data == "$" || data == "INLINE(-1)")
		{
			result = new Entry<NotIfc.Ifc2x3.IfcCurtainWallTypeEnum>(DataEntry.Null, default);
			return true;
		}
		if(data == "*")
		{
			result = new Entry<NotIfc.Ifc2x3.IfcCurtainWallTypeEnum>(DataEntry.Inheritance, default);
			return true;
		}
		if(data == "..")
		{
			result = new Entry<NotIfc.Ifc2x3.IfcCurtainWallTypeEnum>(DataEntry.Value, NotIfc.Ifc2x3.IfcCurtainWallTypeEnum.NOTDEFINED);
			return true;
		}

		

		bool parsed = System.Enum.TryParse<NotIfc.Ifc2x3.IfcCurtainWallTypeEnum>(data.Trim('.'), out NotIfc.Ifc2x3.IfcCurtainWallTypeEnum value);
		result = new Entry<NotIfc.Ifc2x3.IfcCurtainWallTypeEnum>(parsed? DataEntry.Value : DataEntry.Invalid, value);
		return parsed;
	}

	
	/// <summary>
	/// Nonzero defined members are written in their declared casing, which the case-sensitive parse
	/// accepts when the token is read back.
	/// </summary>
	public static string ToIfcString(this Entry<NotIfc.Ifc2x3.IfcCurtainWallTypeEnum> data)
	{
		switch (data.Data)
		{
			case DataEntry.Null: 
				return "$";
			case DataEntry.Inheritance:
				return "*";
			case DataEntry.Value:
				return data.Value == default ? "$" : "." + data.Value.ToString() + ".";
			default:
				return "ERROR";
		}
	}
	
	/// <summary>
	/// Checks run in the order Null, Inheritance, NOTDEFINED, then parse; each early branch returns
	/// true without consulting Enum.TryParse.
	/// </summary>
	public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc2x3.IfcDamperTypeEnum> result)
	{
		data = data.Trim();
			
		if(data == "$" || data == "INLINE(-1)")
		{
			result = new Entry<NotIfc.Ifc2x3.IfcDamperTypeEnum>(DataEntry.Null, default);
			return true;
		}
		if(data == "*")
		{
			result = new Entry<NotIfc.Ifc2x3.IfcDamperTypeEnum>(DataEntry.Inheritance, default);
			return true;
		}
		if(data == "..")
		{
			result = new Entry<NotIfc.Ifc2x3.IfcDamperTypeEnum>(DataEntry.Value, NotIfc.Ifc2x3.IfcDamperTypeEnum.NOTDEFINED);
			return true;
		}

		

		bool parsed = System.Enum.TryParse<NotIfc.Ifc2x3.IfcDamperTypeEnum>(data.Trim('.'), out NotIfc.Ifc2x3.IfcDamperTypeEnum value);
		result = new Entry<NotIfc.Ifc2x3.IfcDamperTypeEnum>(parsed? DataEntry.Value : DataEntry.Invalid, value);
		return parsed;
	}

	
	/// <summary>
	/// An Invalid entry from a failed parse comes out as "ERROR" here, not as the text that was
	/// originally read.
	/// </summary>
	public static string ToIfcString(this Entry<NotIfc.Ifc2x3.IfcDamperTypeEnum> data)
	{
		switch (data.Data)
		{
			case DataEntry.Null: 
				return "$";
			case DataEntry.Inheritance:
				return "*";
			case DataEntry.Value:
				return data.Value == default ? "$" : "." + data.Value.ToString() + ".";
			default:
				return "ERROR";
		}
	}
	
	/// <summary>
	/// The comparisons are exact after trimming, so "inline(-1)" or "INLINE( -1)" falls through to
	/// Enum.TryParse, fails, and becomes Invalid.
	/// </summary>
	public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc2x3.IfcDataOriginEnum> result)
	{
		data = data.Trim();
			
		if(data == "$" || data == "INLINE(-1)")
		{
			result = new Entry<NotIfc.Ifc2x3.IfcDataOriginEnum>(DataEntry.Null, default);
			return true;
		}
		if(data == "*")
		{
			result = new Entry<NotIfc.Ifc2x3.IfcDataOriginEnum>(DataEntry.Inheritance, default);
			return true;
		}
		if(data == "..")
		{
			result = new Entry<NotIfc.Ifc2x3.IfcDataOriginEnum>(DataEntry.Value, NotIfc.Ifc2x3.IfcDataOriginEnum.NOTDEFINED);
			return true;
		}

		

		bool parsed = System.Enum.TryParse<NotIfc.Ifc2x3.IfcDataOriginEnum>(data.Trim('.'), out NotIfc.Ifc2x3.IfcDataOriginEnum value);
		result = new Entry<NotIfc.Ifc2x3.IfcDataOriginEnum>(parsed? DataEntry.Value : DataEntry.Invalid, value);
		return parsed;
	}

	
	/// <summary>
	/// A number parsed from a token such as ".7." is written back as ".7." when 7 has no member
	/// name, because ToString falls back to digits.
	/// </summary>
	public static string ToIfcString(this Entry<NotIfc.Ifc2x3.IfcDataOriginEnum> data)
	{
		switch (data.Data)
		{
			case DataEntry.Null: 
				return "$";
			case DataEntry.Inheritance:
				return "*";
			case DataEntry.Value:
				return data.Value == default ? "$" : "." + data.Value.ToString() + ".";
			default:
				return "ERROR";
		}
	}
	
	/// <summary>
	/// Like the currency overload, this one has no ".." branch, so an empty dotted token becomes
	/// Invalid and the method returns false.
	/// </summary>
	public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc2x3.IfcDerivedUnitEnum> result)
	{
		data = data.Trim();
			
		if(data == "$" || data == "INLINE(-1)")
		{
			result = new Entry<NotIfc.Ifc2x3.IfcDerivedUnitEnum>(DataEntry.Null, default);
			return true;
		}
		if(data == "*")
		{
			result = new Entry<NotIfc.Ifc2x3.IfcDerivedUnitEnum>(DataEntry.Inheritance, default);
			return true;
		}

		

		bool parsed = System.Enum.TryParse<NotIfc.Ifc2x3.IfcDerivedUnitEnum>(data.Trim('.'), out NotIfc.Ifc2x3.IfcDerivedUnitEnum value);
		result = new Entry<NotIfc.Ifc2x3.IfcDerivedUnitEnum>(parsed? DataEntry.Value : DataEntry.Invalid, value);
		return parsed;
	}

	
	/// <summary>
	/// The zero member and Null both come out as "$"; every other Value is dotted.
	/// </summary>
	public static string ToIfcString(this Entry<NotIfc.Ifc2x3.IfcDerivedUnitEnum> data)
	{
		switch (data.Data)
		{
			case DataEntry.Null: 
				return "$";
			case DataEntry.Inheritance:
				return "*";
			case DataEntry.Value:
				return data.Value == default ? "$" : "." + data.Value.ToString() + ".";
			default:
				return "ERROR";
		}
	}
	
	/// <summary>
	/// This enum's name has no Enum suffix, but the overload is still selected by the out
	/// parameter's type; it also lacks the ".." branch.
	/// </summary>
	public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc2x3.IfcDimensionExtentUsage> result)
	{
		data = data.Trim();
			
		if(data == "$" || data == "INLINE(-1)")
		{
			result = new Entry<NotIfc.Ifc2x3.IfcDimensionExtentUsage>(DataEntry.Null, default);
			return true;
		}
		if(data == "*")
		{
			result = new Entry<NotIfc.Ifc2x3.IfcDimensionExtentUsage>(DataEntry.Inheritance, default);
			return true;
		}

		

		bool parsed = System.Enum.TryParse<NotIfc.Ifc2x3.IfcDimensionExtentUsage>(data.Trim('.'), out NotIfc.Ifc2x3.IfcDimensionExtentUsage value);
		result = new Entry<NotIfc.Ifc2x3.IfcDimensionExtentUsage>(parsed? DataEntry.Value : DataEntry.Invalid, value);
		return parsed;
	}

	
	/// <summary>
	/// The writer only inspects the Data state and the value, so the mapping matches the other
	/// overloads exactly.
	/// </summary>
	public static string ToIfcString(this Entry<NotIfc.Ifc2x3.IfcDimensionExtentUsage> data)
	{
		switch (data.Data)
		{
			case DataEntry.Null: 
				return "$";
			case DataEntry.Inheritance:
				return "*";
			case DataEntry.Value:
				return data.Value == default ? "$" : "." + data.Value.ToString() + ".";
			default:
				return "ERROR";
		}
	}
	
	/// <summary>
	/// Without a ".." branch, "..", "..." and "." all trim to an empty string and are reported as
	/// Invalid with a false return.
	/// </summary>
	public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc2x3.IfcDirectionSenseEnum> result)
	{
		data = data.Trim();
			
		if(data == "$" || data == "INLINE(-1)")
		{
			result = new Entry<NotIfc.Ifc2x3.IfcDirectionSenseEnum>(DataEntry.Null, default);
			return true;
		}
		if(data == "*")
		{
			result = new Entry<NotIfc.Ifc2x3.IfcDirectionSenseEnum>(DataEntry.Inheritance, default);
			return true;
		}

		

		// Enum.TryParse also accepts a comma-separated list of names and combines them, so such a
		// token parses to a Value rather than failing.
		bool parsed = System.Enum.TryParse<NotIfc.Ifc2x3.IfcDirectionSenseEnum>(data.Trim('.'), out NotIfc.Ifc2x3.IfcDirectionSenseEnum value);
		result = new Entry<NotIfc.Ifc2x3.IfcDirectionSenseEnum>(parsed? DataEntry.Value : DataEntry.Invalid, value);
		return parsed;
	}

	
	/// <summary>
	/// If a combined value has no single member name, ToString produces either digits or a
	/// comma-separated list, and that text is placed between the dots.
	/// </summary>
	public static string ToIfcString(this Entry<NotIfc.Ifc2x3.IfcDirectionSenseEnum> data)
	{
		switch (data.Data)
		{
			case DataEntry.Null: 
				return "$";
			case DataEntry.Inheritance:
				return "*";
			case DataEntry.Value:
				return data.Value == default ? "$" : "." + data.Value.ToString() + ".";
			default:
				return "ERROR";
		}
	}
	
	/// <summary>
	/// The ".." branch maps to this enum's NOTDEFINED member and returns true before any parsing.
	/// </summary>
	public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc2x3.IfcDistributionChamberElementTypeEnum> result)
	{
		data = data.Trim();
			
		if(data == "$" || data == "INLINE(-1)")
		{
			result = new Entry<NotIfc.Ifc2x3.IfcDistributionChamberElementTypeEnum>(DataEntry.Null, default);
			return true;
		}
		if(data == "*")
		{
			result = new Entry<NotIfc.Ifc2x3.IfcDistributionChamberElementTypeEnum>(DataEntry.Inheritance, default);
			return true;
		}
		if(data == "..")
		{
			result = new Entry<NotIfc.Ifc2x3.IfcDistributionChamberElementTypeEnum>(DataEntry.Value, NotIfc.Ifc2x3.IfcDistributionChamberElementTypeEnum.NOTDEFINED);
			return true;
		}

		

		bool parsed = System.Enum.TryParse<NotIfc.Ifc2x3.IfcDistributionChamberElementTypeEnum>(data.Trim('.'), out NotIfc.Ifc2x3.IfcDistributionChamberElementTypeEnum value);
		result = new Entry<NotIfc.Ifc2x3.IfcDistributionChamberElementTypeEnum>(parsed? DataEntry.Value : DataEntry.Invalid, value);
		return parsed;
	}

	
	/// <summary>
	/// Null, Inheritance and Value are the only states that produce a real token; anything else
	/// yields "ERROR".
	/// </summary>
	public static string ToIfcString(this Entry<NotIfc.Ifc2x3.IfcDistributionChamberElementTypeEnum> data)
	{
		switch (data.Data)
		{
			case DataEntry.Null: 
				return "$";
			case DataEntry.Inheritance:
				return "*";
			case DataEntry.Value:
				return data.Value == default ? "$" : "." + data.Value.ToString() + ".";
			default:
				return "ERROR";
		}
	}
	
	/// <summary>
	/// A true return does not guarantee a meaningful value: Null and Inheritance results also
	/// return true with default in the value slot.
	/// </summary>
	public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc2x3.IfcDocumentConfidentialityEnum> result)
	{
		data = data.Trim();
			
		if(data == "$" || data == "INLINE(-1)")
		{
			result = new Entry<NotIfc.Ifc2x3.IfcDocumentConfidentialityEnum>(DataEntry.Null, default);
			return true;
		}
		if(data == "*")
		{
			result = new Entry<NotIfc.Ifc2x3.IfcDocumentConfidentialityEnum>(DataEntry.Inheritance, default);
			return true;
		}
		if(data == "..")
		{
			result = new Entry<NotIfc.Ifc2x3.IfcDocumentConfidentialityEnum>(DataEntry.Value, NotIfc.Ifc2x3.IfcDocumentConfidentialityEnum.NOTDEFINED);
			return true;
		}

		

		bool parsed = System.Enum.TryParse<NotIfc.Ifc2x3.IfcDocumentConfidentialityEnum>(data.Trim('.'), out NotIfc.Ifc2x3.IfcDocumentConfidentialityEnum value);
		result = new Entry<NotIfc.Ifc2x3.IfcDocumentConfidentialityEnum>(parsed? DataEntry.Value : DataEntry.Invalid, value);
		return parsed;
	}

	
	/// <summary>
	/// A NOTDEFINED entry read from ".." is written back as ".NOTDEFINED." unless that member's
	/// number is zero, in which case it is written as "$".
	/// </summary>
	public static string ToIfcString(this Entry<NotIfc.Ifc2x3.IfcDocumentConfidentialityEnum> data)
	{
		switch (data.Data)
		{
			case DataEntry.Null: 
				return "$";
			case DataEntry.Inheritance:
				return "*";
			case DataEntry.Value:
				return data.Value == default ? "$" : "." + data.Value.ToString() + ".";
			default:
				return "ERROR";
		}
	}
	
	/// <summary>
	/// Leading and trailing white space is removed before the comparisons, but text inside the dots
	/// is left to Enum.TryParse.
	/// </summary>
	public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc2x3.IfcDocumentStatusEnum> result)
	{
		data = data.Trim();
			
		if(data == "$" || data == "INLINE(-1)")
		{
			result = new Entry<NotIfc.Ifc2x3.IfcDocumentStatusEnum>(DataEntry.Null, default);
			return true;
		}
		if(data == "*")
		{
			result = new Entry<NotIfc.Ifc2x3.IfcDocumentStatusEnum>(DataEntry.Inheritance, default);
			return true;
		}
		if(data == "..")
		{
			result = new Entry<NotIfc.Ifc2x3.IfcDocumentStatusEnum>(DataEntry.Value, NotIfc.Ifc2x3.IfcDocumentStatusEnum.NOTDEFINED);
			return true;
		}

		

		bool parsed = System.Enum.TryParse<NotIfc.Ifc2x3.IfcDocumentStatusEnum>(data.Trim('.'), out NotIfc.Ifc2x3.IfcDocumentStatusEnum value);
		result = new Entry<NotIfc.Ifc2x3.IfcDocumentStatusEnum>(parsed? DataEntry.Value : DataEntry.Invalid, value);
		return parsed;
	}

	
	/// <summary>
	/// Same mapping as the other writers; output text depends only on the Data state and the value.
	/// </summary>
	public static string ToIfcString(this Entry<NotIfc.Ifc2x3.IfcDocumentStatusEnum> data)
	{
		switch (data.Data)
		{
			case DataEntry.Null: 
				return "$";
			case DataEntry.Inheritance:
				return "*";
			case DataEntry.Value:
				return data.Value == default ? "$" : "." + data.Value.ToString() + ".";
			default:
				return "ERROR";
		}
	}
	
	/// <summary>
	/// An unrecognized name returns false with an Invalid entry, so callers can keep the entry and
	/// still detect the failure from the state.
	/// </summary>
	public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc2x3.IfcDoorPanelOperationEnum> result)
	{
		data = data.Trim();
			
		if(data == "$" || data == "INLINE(-1)")
		{
			result = new Entry<NotIfc.Ifc2x3.IfcDoorPanelOperationEnum>(DataEntry.Null, default);
			return true;
		}
		if(data == "*")
		{
			result = new Entry<NotIfc.Ifc2x3.IfcDoorPanelOperationEnum>(DataEntry.Inheritance, default);
			return true;
		}
		if(data == "..")
		{
			result = new Entry<NotIfc.Ifc2x3.IfcDoorPanelOperationEnum>(DataEntry.Value, NotIfc.Ifc2x3.IfcDoorPanelOperationEnum.NOTDEFINED);
			return true;
		}

		

		bool parsed = System.Enum.TryParse<NotIfc.Ifc2x3.IfcDoorPanelOperationEnum>(data.Trim('.'), out NotIfc.Ifc2x3.IfcDoorPanelOperationEnum value);
		result = new Entry<NotIfc.Ifc2x3.IfcDoorPanelOperationEnum>(parsed? DataEntry.Value : DataEntry.Invalid, value);
		return parsed;
	}

	
	/// <summary>
	/// A Value entry built directly with the zero member is written as "$", the same as an explicit
	/// Null.
	/// </summary>
	public static string ToIfcString(this Entry<NotIfc.Ifc2x3.IfcDoorPanelOperationEnum> data)
	{
		switch (data.Data)
		{
			case DataEntry.Null: 
				return "$";
			case DataEntry.Inheritance:
				return "*";
			case DataEntry.Value:
				return data.Value == default ? "$" : "." + data.Value.ToString() + ".";
			default:
				return "ERROR";
		}
	}
	
	/// <summary>
	/// The NOTDEFINED shortcut is present, so both ".." and ".NOTDEFINED." produce a Value entry
	/// holding NOTDEFINED.
	/// </summary>
	public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc2x3.IfcDoorPanelPositionEnum> result)
	{
		data = data.Trim();
			
		if(data == "$" || data == "INLINE(-1)")
		{
			result = new Entry<NotIfc.Ifc2x3.IfcDoorPanelPositionEnum>(DataEntry.Null, default);
			return true;
		}
		if(data == "*")
		{
			result = new Entry<NotIfc.Ifc2x3.IfcDoorPanelPositionEnum>(DataEntry.Inheritance, default);
			return true;
		}
		if(data == "..")
		{
			result = new Entry<NotIfc.Ifc2x3.IfcDoorPanelPositionEnum>(DataEntry.Value, NotIfc.Ifc2x3.IfcDoorPanelPositionEnum.NOTDEFINED);
			return true;
		}

		

		bool parsed = System.Enum.TryParse<NotIfc.Ifc2x3.IfcDoorPanelPositionEnum>(data.Trim('.'), out NotIfc.Ifc2x3.IfcDoorPanelPositionEnum value);
		result = new Entry<NotIfc.Ifc2x3.IfcDoorPanelPositionEnum>(parsed? DataEntry.Value : DataEntry.Invalid, value);
		return parsed;
	}

	
	/// <summary>
	/// "ERROR" is also returned for any DataEntry state added later that this switch does not list.
	/// </summary>
	public static string ToIfcString(this Entry<NotIfc.Ifc2x3.IfcDoorPanelPositionEnum> data)
	{
		switch (data.Data)
		{
			case DataEntry.Null: 
				return "$";
			case DataEntry.Inheritance:
				return "*";
			case DataEntry.Value:
				return data.Value == default ? "$" : "." + data.Value.ToString() + ".";
			default:
				return "ERROR";
		}
	}
	
	/// <summary>
	/// An empty or all-white-space string trims to an empty string, matches no special token, and
	/// fails in Enum.TryParse as Invalid.
	/// </summary>
	public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc2x3.IfcDoorStyleConstructionEnum> result)
	{
		data = data.Trim();
			
		if(data == "$" || data == "INLINE(-1)")
		{
			result = new Entry<NotIfc.Ifc2x3.IfcDoorStyleConstructionEnum>(DataEntry.Null, default);
			return true;
		}
		if(data == "*")
		{
			result = new Entry<NotIfc.Ifc2x3.IfcDoorStyleConstructionEnum>(DataEntry.Inheritance, default);
			return true;
		}
		if(data == "..")
		{
			result = new Entry<NotIfc.Ifc2x3.IfcDoorStyleConstructionEnum>(DataEntry.Value, NotIfc.Ifc2x3.IfcDoorStyleConstructionEnum.NOTDEFINED);
			return true;
		}

		

		bool parsed = System.Enum.TryParse<NotIfc.Ifc2x3.IfcDoorStyleConstructionEnum>(data.Trim('.'), out NotIfc.Ifc2x3.IfcDoorStyleConstructionEnum value);
		result = new Entry<NotIfc.Ifc2x3.IfcDoorStyleConstructionEnum>(parsed? DataEntry.Value : DataEntry.Invalid, value);
		return parsed;
	}

	
	/// <summary>
	/// Undefined numeric values are written as their digits between dots rather than as "ERROR".
	/// </summary>
	public static string ToIfcString(this Entry<NotIfc.Ifc2x3.IfcDoorStyleConstructionEnum> data)
	{
		switch (data.Data)
		{
			case DataEntry.Null: 
				return "$";
			case DataEntry.Inheritance:
				return "*";
			case DataEntry.Value:
				return data.Value == default ? "$" : "." + data.Value.ToString() + ".";
			default:
				return "ERROR";
		}
	}
	
	/// <summary>
	/// The out entry is always assigned, including on failure, so callers may read result without
	/// checking the return value first.
	/// </summary>
	public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc2x3.IfcDoorStyleOperationEnum> result)
	{
		data = data.Trim();
			
		if(data == "$" || data == "INLINE(-1)")
		{
			result = new Entry<NotIfc.Ifc2x3.IfcDoorStyleOperationEnum>(DataEntry.Null, default);
			return true;
		}
		if(data == "*")
		{
			result = new Entry<NotIfc.Ifc2x3.IfcDoorStyleOperationEnum>(DataEntry.Inheritance, default);
			return true;
		}
		if(data == "..")
		{
			result = new Entry<NotIfc.Ifc2x3.IfcDoorStyleOperationEnum>(DataEntry.Value, NotIfc.Ifc2x3.IfcDoorStyleOperationEnum.NOTDEFINED);
			return true;
		}

		

		bool parsed = System.Enum.TryParse<NotIfc.Ifc2x3.IfcDoorStyleOperationEnum>(data.Trim('.'), out NotIfc.Ifc2x3.IfcDoorStyleOperationEnum value);
		result = new Entry<NotIfc.Ifc2x3.IfcDoorStyleOperationEnum>(parsed? DataEntry.Value : DataEntry.Invalid, value);
		return parsed;
	}

	
	/// <summary>
	/// Writer output read back by the parser above restores the same state, except that zero-valued
	/// Value entries come back as Null.
	/// </summary>
	public static string ToIfcString(this Entry<NotIfc.Ifc2x3.IfcDoorStyleOperationEnum> data)
	{
		switch (data.Data)
		{
			case DataEntry.Null: 
				return "$";
			case DataEntry.Inheritance:
				return "*";
			case DataEntry.Value:
				return data.Value == default ? "$" : "." + data.Value.ToString() + ".";
			default:
				return "ERROR";
		}
	}
	
	/// <summary>
	/// Name matching is case-sensitive, so tokens must use the enum member's exact casing to parse.
	/// </summary>
	public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc2x3.IfcDuctFittingTypeEnum> result)
	{
		data = data.Trim();
			
		if(data == "$" || data == "INLINE(-1)")
		{
			result = new Entry<NotIfc.Ifc2x3.IfcDuctFittingTypeEnum>(DataEntry.Null, default);
			return true;
		}
		if(data == "*")
		{
			result = new Entry<NotIfc.Ifc2x3.IfcDuctFittingTypeEnum>(DataEntry.Inheritance, default);
			return true;
		}
		if(data == "..")
		{
			result = new Entry<NotIfc.Ifc2x3.IfcDuctFittingTypeEnum>(DataEntry.Value, NotIfc.Ifc2x3.IfcDuctFittingTypeEnum.NOTDEFINED);
			return true;
		}

		

		bool parsed = System.Enum.TryParse<NotIfc.Ifc2x3.IfcDuctFittingTypeEnum>(data.Trim('.'), out NotIfc.Ifc2x3.IfcDuctFittingTypeEnum value);
		result = new Entry<NotIfc.Ifc2x3.IfcDuctFittingTypeEnum>(parsed? DataEntry.Value : DataEntry.Invalid, value);
		return parsed;
	}

	
	/// <summary>
	/// Same state-to-token mapping as every other writer in this class.
	/// </summary>
	public static string ToIfcString(this Entry<NotIfc.Ifc2x3.IfcDuctFittingTypeEnum> data)
	{
		switch (data.Data)
		{
			case DataEntry.Null: 
				return "$";
			case DataEntry.Inheritance:
				return "*";
			case DataEntry.Value:
				return data.Value == default ? "$" : "." + data.Value.ToString() + ".";
			default:
				return "ERROR";
		}
	}
	
	/// <summary>
	/// Follows the same steps as the covering overload, including the ".." to NOTDEFINED branch.
	/// </summary>
	public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc2x3.IfcDuctSegmentTypeEnum> result)
	{
		data = data.Trim();
			
		if(data == "$" || data == "INLINE(-1)")
		{
			result = new Entry<NotIfc.Ifc2x3.IfcDuctSegmentTypeEnum>(DataEntry.Null, default);
			return true;
		}
		if(data == "*")
		{
			result = new Entry<NotIfc.Ifc2x3.IfcDuctSegmentTypeEnum>(DataEntry.Inheritance, default);
			return true;
		}
		if(data == "..")
		{
			result = new Entry<NotIfc.Ifc2x3.IfcDuctSegmentTypeEnum>(DataEntry.Value, NotIfc.Ifc2x3.IfcDuctSegmentTypeEnum.NOTDEFINED);
			return true;
		}

		

		bool parsed = System.Enum.TryParse<NotIfc.Ifc2x3.IfcDuctSegmentTypeEnum>(data.Trim('.'), out NotIfc.Ifc2x3.IfcDuctSegmentTypeEnum value);
		result = new Entry<NotIfc.Ifc2x3.IfcDuctSegmentTypeEnum>(parsed? DataEntry.Value : DataEntry.Invalid, value);
		return parsed;
	}

	
	/// <summary>
	/// A value equal to default is written as "$", and only nonzero values are wrapped in dots.
	/// </summary>
	public static string ToIfcString(this Entry<NotIfc.Ifc2x3.IfcDuctSegmentTypeEnum> data)
	{
		switch (data.Data)
		{
			case DataEntry.Null: 
				return "$";
			case DataEntry.Inheritance:
				return "*";
			case DataEntry.Value:
				return data.Value == default ? "$" : "." + data.Value.ToString() + ".";
			default:
				return "ERROR";
		}
	}

}
}
