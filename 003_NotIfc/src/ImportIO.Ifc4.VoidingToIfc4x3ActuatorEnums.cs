/*
 * Converts between text tokens and Entry values for a set of Ifc4 and Ifc4x3Add2 enumerations, and
 * also tests whether one Ifc4 class id falls inside another's id range. Each TryFromIfcString
 * trims the input and maps "$" and "INLINE(-1)" to a Null entry, "*" to an Inheritance entry and
 * ".." to the NOTDEFINED member. Any other text has its dots stripped and goes to Enum.TryParse.
 * Each ToIfcString reverses this: a Value entry becomes its dotted name, Null (or a Value holding
 * the NULL member) becomes "$", Inheritance becomes "*", and any other state becomes "ERROR". None
 * of the methods keeps state, so they can be called in any order.
 */
using System;
using System.Runtime.CompilerServices;

namespace NotIfc;

public static partial class ImportIO
{
	/// <summary>
	/// Writes a vibration isolator entry as a token. A Value entry holding the NULL member prints
	/// "$", the same text a Null entry gives, so the written text no longer tells those two cases
	/// apart.
	/// </summary>
	public static string ToIfcString(this Entry<Ifc4.IfcVibrationIsolatorTypeEnum> data)
	{
		return data.Data switch
		{
			DataEntry.Null => "$",
			DataEntry.Inheritance => "*",
			DataEntry.Value when data.Value != Ifc4.IfcVibrationIsolatorTypeEnum.NULL => $".{data.Value}.",
			DataEntry.Value => "$",
			_ => "ERROR"
		};
	}
	/// <summary>
	/// Parses one token into a voiding feature entry. It returns true for the three fixed tokens
	/// and for any text Enum.TryParse accepts after dot stripping, and false otherwise.
	/// </summary>
	public static bool TryFromIfcString(this string data, out Entry<Ifc4.IfcVoidingFeatureTypeEnum> result)
	{
		// Whitespace is removed first so that padded tokens such as " $ " still match the fixed
		// checks below. A null string throws here, because Trim is called on it.
		data = data.Trim();
		// Both spellings produce a Null entry with the NULL member as a placeholder value, and
		// both count as success.
		if (data == "$" || data == "INLINE(-1)")
		{
			result = new Entry<Ifc4.IfcVoidingFeatureTypeEnum>(DataEntry.Null, Ifc4.IfcVoidingFeatureTypeEnum.NULL);
			return true;
		}
		// An asterisk becomes an Inheritance entry. The value slot holds NULL, which ToIfcString
		// never reads for this state.
		if (data == "*")
		{
			result = new Entry<Ifc4.IfcVoidingFeatureTypeEnum>(DataEntry.Inheritance, Ifc4.IfcVoidingFeatureTypeEnum.NULL);
			return true;
		}
		// An empty dotted name is read as the NOTDEFINED member, not as null. Writing it back
		// therefore gives ".NOTDEFINED." rather than "..".
		if (data == "..")
		{
			result = new Entry<Ifc4.IfcVoidingFeatureTypeEnum>(DataEntry.Value, Ifc4.IfcVoidingFeatureTypeEnum.NOTDEFINED);
			return true;
		}
		// Trim('.') removes every leading and trailing dot, so ".X.", "X" and "..X.." all parse
		// alike. Enum.TryParse is case-sensitive in this overload, and it also accepts numeric
		// text, so ".3." succeeds even when no member has that number.
		var success = (System.Enum.TryParse<Ifc4.IfcVoidingFeatureTypeEnum>(data.Trim('.'), out var value));
		// On failure the value is the enum default (zero) and the entry is marked Invalid, which
		// ToIfcString later writes as "ERROR".
		result = new Entry<Ifc4.IfcVoidingFeatureTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, value);
		return success;
	}
	/// <summary>
	/// Maps each entry state to one token. For example, Value NOTDEFINED gives ".NOTDEFINED.",
	/// Inheritance gives "*", and an Invalid entry falls to the discard arm and gives "ERROR".
	/// </summary>
	public static string ToIfcString(this Entry<Ifc4.IfcVoidingFeatureTypeEnum> data)
	{
		return data.Data switch
		{
			DataEntry.Null => "$",
			DataEntry.Inheritance => "*",
			DataEntry.Value when data.Value != Ifc4.IfcVoidingFeatureTypeEnum.NULL => $".{data.Value}.",
			DataEntry.Value => "$",
			_ => "ERROR"
		};
	}
	/// <summary>
	/// Uses the same token rules as the voiding feature parser. A false result always comes with an
	/// Invalid entry, and a true result with Null, Inheritance or Value.
	/// </summary>
	public static bool TryFromIfcString(this string data, out Entry<Ifc4.IfcWallTypeEnum> result)
	{
		data = data.Trim();
		if (data == "$" || data == "INLINE(-1)")
		{
			result = new Entry<Ifc4.IfcWallTypeEnum>(DataEntry.Null, Ifc4.IfcWallTypeEnum.NULL);
			return true;
		}
		if (data == "*")
		{
			result = new Entry<Ifc4.IfcWallTypeEnum>(DataEntry.Inheritance, Ifc4.IfcWallTypeEnum.NULL);
			return true;
		}
		// Only the exact two-dot token is caught here. A lone "." is trimmed to an empty string
		// further down, and TryParse rejects it.
		if (data == "..")
		{
			result = new Entry<Ifc4.IfcWallTypeEnum>(DataEntry.Value, Ifc4.IfcWallTypeEnum.NOTDEFINED);
			return true;
		}
		var success = (System.Enum.TryParse<Ifc4.IfcWallTypeEnum>(data.Trim('.'), out var value));
		result = new Entry<Ifc4.IfcWallTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, value);
		return success;
	}
	/// <summary>
	/// The guarded Value arm must stay ahead of the plain Value arm, because switch arms are tried
	/// in order. Swapping them would print "$" for every wall value.
	/// </summary>
	public static string ToIfcString(this Entry<Ifc4.IfcWallTypeEnum> data)
	{
		return data.Data switch
		{
			DataEntry.Null => "$",
			DataEntry.Inheritance => "*",
			DataEntry.Value when data.Value != Ifc4.IfcWallTypeEnum.NULL => $".{data.Value}.",
			DataEntry.Value => "$",
			_ => "ERROR"
		};
	}
	/// <summary>
	/// The fixed-token checks run before TryParse, so "$", "*" and "INLINE(-1)", which are not
	/// member names, never reach it.
	/// </summary>
	public static bool TryFromIfcString(this string data, out Entry<Ifc4.IfcWasteTerminalTypeEnum> result)
	{
		data = data.Trim();
		if (data == "$" || data == "INLINE(-1)")
		{
			result = new Entry<Ifc4.IfcWasteTerminalTypeEnum>(DataEntry.Null, Ifc4.IfcWasteTerminalTypeEnum.NULL);
			return true;
		}
		if (data == "*")
		{
			result = new Entry<Ifc4.IfcWasteTerminalTypeEnum>(DataEntry.Inheritance, Ifc4.IfcWasteTerminalTypeEnum.NULL);
			return true;
		}
		if (data == "..")
		{
			result = new Entry<Ifc4.IfcWasteTerminalTypeEnum>(DataEntry.Value, Ifc4.IfcWasteTerminalTypeEnum.NOTDEFINED);
			return true;
		}
		// Enum.TryParse also accepts comma-joined names and combines their values. A token such as
		// ".A,B." can therefore succeed with a value that matches no single member.
		var success = (System.Enum.TryParse<Ifc4.IfcWasteTerminalTypeEnum>(data.Trim('.'), out var value));
		result = new Entry<Ifc4.IfcWasteTerminalTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, value);
		return success;
	}
	/// <summary>
	/// The name comes from the value's ToString, so a parsed number with no named member prints as
	/// its digits inside dots, for example ".3.".
	/// </summary>
	public static string ToIfcString(this Entry<Ifc4.IfcWasteTerminalTypeEnum> data)
	{
		return data.Data switch
		{
			DataEntry.Null => "$",
			DataEntry.Inheritance => "*",
			DataEntry.Value when data.Value != Ifc4.IfcWasteTerminalTypeEnum.NULL => $".{data.Value}.",
			DataEntry.Value => "$",
			_ => "ERROR"
		};
	}
	/// <summary>
	/// Unlike "$", the ".." token produces a Value entry here, so a caller that checks only Data
	/// treats it as set.
	/// </summary>
	public static bool TryFromIfcString(this string data, out Entry<Ifc4.IfcWindowPanelOperationEnum> result)
	{
		data = data.Trim();
		if (data == "$" || data == "INLINE(-1)")
		{
			result = new Entry<Ifc4.IfcWindowPanelOperationEnum>(DataEntry.Null, Ifc4.IfcWindowPanelOperationEnum.NULL);
			return true;
		}
		if (data == "*")
		{
			result = new Entry<Ifc4.IfcWindowPanelOperationEnum>(DataEntry.Inheritance, Ifc4.IfcWindowPanelOperationEnum.NULL);
			return true;
		}
		if (data == "..")
		{
			result = new Entry<Ifc4.IfcWindowPanelOperationEnum>(DataEntry.Value, Ifc4.IfcWindowPanelOperationEnum.NOTDEFINED);
			return true;
		}
		// Even a failed parse assigns result, as the out parameter requires, so the caller always
		// receives an entry.
		var success = (System.Enum.TryParse<Ifc4.IfcWindowPanelOperationEnum>(data.Trim('.'), out var value));
		result = new Entry<Ifc4.IfcWindowPanelOperationEnum>(success ? DataEntry.Value : DataEntry.Invalid, value);
		return success;
	}
	/// <summary>
	/// Writes a window panel operation entry. Only Null, Inheritance and Value have tokens; every
	/// other DataEntry state becomes "ERROR".
	/// </summary>
	public static string ToIfcString(this Entry<Ifc4.IfcWindowPanelOperationEnum> data)
	{
		return data.Data switch
		{
			DataEntry.Null => "$",
			DataEntry.Inheritance => "*",
			DataEntry.Value when data.Value != Ifc4.IfcWindowPanelOperationEnum.NULL => $".{data.Value}.",
			DataEntry.Value => "$",
			_ => "ERROR"
		};
	}
	/// <summary>
	/// Parses a window panel position token using the same fixed-token order: null forms first,
	/// then "*", then "..", then the name lookup.
	/// </summary>
	public static bool TryFromIfcString(this string data, out Entry<Ifc4.IfcWindowPanelPositionEnum> result)
	{
		data = data.Trim();
		if (data == "$" || data == "INLINE(-1)")
		{
			result = new Entry<Ifc4.IfcWindowPanelPositionEnum>(DataEntry.Null, Ifc4.IfcWindowPanelPositionEnum.NULL);
			return true;
		}
		if (data == "*")
		{
			result = new Entry<Ifc4.IfcWindowPanelPositionEnum>(DataEntry.Inheritance, Ifc4.IfcWindowPanelPositionEnum.NULL);
			return true;
		}
		if (data == "..")
		{
			result = new Entry<Ifc4.IfcWindowPanelPositionEnum>(DataEntry.Value, Ifc4.IfcWindowPanelPositionEnum.NOTDEFINED);
			return true;
		}
		// Only dots are stripped at this step. Other punctuation around the name reaches TryParse
		// unchanged and makes it fail.
		var success = (System.Enum.TryParse<Ifc4.IfcWindowPanelPositionEnum>(data.Trim('.'), out var value));
		result = new Entry<Ifc4.IfcWindowPanelPositionEnum>(success ? DataEntry.Value : DataEntry.Invalid, value);
		return success;
	}
	/// <summary>
	/// Writes a window panel position entry. A round trip of ".X." through the parser and this
	/// method returns ".X." unchanged when X is a member name.
	/// </summary>
	public static string ToIfcString(this Entry<Ifc4.IfcWindowPanelPositionEnum> data)
	{
		return data.Data switch
		{
			DataEntry.Null => "$",
			DataEntry.Inheritance => "*",
			DataEntry.Value when data.Value != Ifc4.IfcWindowPanelPositionEnum.NULL => $".{data.Value}.",
			DataEntry.Value => "$",
			_ => "ERROR"
		};
	}
	/// <summary>
	/// Parses a window style construction token. "INLINE(-1)" is matched exactly, so any other
	/// INLINE form goes to TryParse and yields Invalid.
	/// </summary>
	public static bool TryFromIfcString(this string data, out Entry<Ifc4.IfcWindowStyleConstructionEnum> result)
	{
		data = data.Trim();
		if (data == "$" || data == "INLINE(-1)")
		{
			result = new Entry<Ifc4.IfcWindowStyleConstructionEnum>(DataEntry.Null, Ifc4.IfcWindowStyleConstructionEnum.NULL);
			return true;
		}
		if (data == "*")
		{
			result = new Entry<Ifc4.IfcWindowStyleConstructionEnum>(DataEntry.Inheritance, Ifc4.IfcWindowStyleConstructionEnum.NULL);
			return true;
		}
		if (data == "..")
		{
			result = new Entry<Ifc4.IfcWindowStyleConstructionEnum>(DataEntry.Value, Ifc4.IfcWindowStyleConstructionEnum.NOTDEFINED);
			return true;
		}
		// The result flag and the entry state come from the same TryParse outcome, so they always
		// agree.
		var success = (System.Enum.TryParse<Ifc4.IfcWindowStyleConstructionEnum>(data.Trim('.'), out var value));
		result = new Entry<Ifc4.IfcWindowStyleConstructionEnum>(success ? DataEntry.Value : DataEntry.Invalid, value);
		return success;
	}
	/// <summary>
	/// Writes a window style construction entry. The NULL guard keeps the placeholder member from
	/// ever being written as a dotted name.
	/// </summary>
	public static string ToIfcString(this Entry<Ifc4.IfcWindowStyleConstructionEnum> data)
	{
		return data.Data switch
		{
			DataEntry.Null => "$",
			DataEntry.Inheritance => "*",
			DataEntry.Value when data.Value != Ifc4.IfcWindowStyleConstructionEnum.NULL => $".{data.Value}.",
			DataEntry.Value => "$",
			_ => "ERROR"
		};
	}
	/// <summary>
	/// Parses a window style operation token; the rules are identical to those of the neighbouring
	/// enum parsers.
	/// </summary>
	public static bool TryFromIfcString(this string data, out Entry<Ifc4.IfcWindowStyleOperationEnum> result)
	{
		data = data.Trim();
		if (data == "$" || data == "INLINE(-1)")
		{
			result = new Entry<Ifc4.IfcWindowStyleOperationEnum>(DataEntry.Null, Ifc4.IfcWindowStyleOperationEnum.NULL);
			return true;
		}
		if (data == "*")
		{
			result = new Entry<Ifc4.IfcWindowStyleOperationEnum>(DataEntry.Inheritance, Ifc4.IfcWindowStyleOperationEnum.NULL);
			return true;
		}
		if (data == "..")
		{
			result = new Entry<Ifc4.IfcWindowStyleOperationEnum>(DataEntry.Value, Ifc4.IfcWindowStyleOperationEnum.NOTDEFINED);
			return true;
		}
		var success = (System.Enum.TryParse<Ifc4.IfcWindowStyleOperationEnum>(data.Trim('.'), out var value));
		result = new Entry<Ifc4.IfcWindowStyleOperationEnum>(success ? DataEntry.Value : DataEntry.Invalid, value);
		return success;
	}
	/// <summary>
	/// Writes a window style operation entry. An Inheritance entry prints "*" whatever its value
	/// slot holds.
	/// </summary>
	public static string ToIfcString(this Entry<Ifc4.IfcWindowStyleOperationEnum> data)
	{
		return data.Data switch
		{
			DataEntry.Null => "$",
			DataEntry.Inheritance => "*",
			DataEntry.Value when data.Value != Ifc4.IfcWindowStyleOperationEnum.NULL => $".{data.Value}.",
			DataEntry.Value => "$",
			_ => "ERROR"
		};
	}
	/// <summary>
	/// Parses a window type token. Trimming happens once, at the start, so later comparisons see
	/// the cleaned text.
	/// </summary>
	public static bool TryFromIfcString(this string data, out Entry<Ifc4.IfcWindowTypeEnum> result)
	{
		data = data.Trim();
		if (data == "$" || data == "INLINE(-1)")
		{
			result = new Entry<Ifc4.IfcWindowTypeEnum>(DataEntry.Null, Ifc4.IfcWindowTypeEnum.NULL);
			return true;
		}
		if (data == "*")
		{
			result = new Entry<Ifc4.IfcWindowTypeEnum>(DataEntry.Inheritance, Ifc4.IfcWindowTypeEnum.NULL);
			return true;
		}
		if (data == "..")
		{
			result = new Entry<Ifc4.IfcWindowTypeEnum>(DataEntry.Value, Ifc4.IfcWindowTypeEnum.NOTDEFINED);
			return true;
		}
		// Text such as ".notdefined." fails here, because the match is case-sensitive, even though
		// ".." maps to NOTDEFINED.
		var success = (System.Enum.TryParse<Ifc4.IfcWindowTypeEnum>(data.Trim('.'), out var value));
		result = new Entry<Ifc4.IfcWindowTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, value);
		return success;
	}
	/// <summary>
	/// Writes a window type entry by the same state-to-token table as the other writers.
	/// </summary>
	public static string ToIfcString(this Entry<Ifc4.IfcWindowTypeEnum> data)
	{
		return data.Data switch
		{
			DataEntry.Null => "$",
			DataEntry.Inheritance => "*",
			DataEntry.Value when data.Value != Ifc4.IfcWindowTypeEnum.NULL => $".{data.Value}.",
			DataEntry.Value => "$",
			_ => "ERROR"
		};
	}
	/// <summary>
	/// Parses a window type partitioning token. On success with a name, Data is Value and the value
	/// is the parsed member.
	/// </summary>
	public static bool TryFromIfcString(this string data, out Entry<Ifc4.IfcWindowTypePartitioningEnum> result)
	{
		data = data.Trim();
		if (data == "$" || data == "INLINE(-1)")
		{
			result = new Entry<Ifc4.IfcWindowTypePartitioningEnum>(DataEntry.Null, Ifc4.IfcWindowTypePartitioningEnum.NULL);
			return true;
		}
		if (data == "*")
		{
			result = new Entry<Ifc4.IfcWindowTypePartitioningEnum>(DataEntry.Inheritance, Ifc4.IfcWindowTypePartitioningEnum.NULL);
			return true;
		}
		if (data == "..")
		{
			result = new Entry<Ifc4.IfcWindowTypePartitioningEnum>(DataEntry.Value, Ifc4.IfcWindowTypePartitioningEnum.NOTDEFINED);
			return true;
		}
		var success = (System.Enum.TryParse<Ifc4.IfcWindowTypePartitioningEnum>(data.Trim('.'), out var value));
		result = new Entry<Ifc4.IfcWindowTypePartitioningEnum>(success ? DataEntry.Value : DataEntry.Invalid, value);
		return success;
	}
	/// <summary>
	/// Writes a window type partitioning entry. A Value entry holding NOTDEFINED is written as a
	/// name, not as "$".
	/// </summary>
	public static string ToIfcString(this Entry<Ifc4.IfcWindowTypePartitioningEnum> data)
	{
		return data.Data switch
		{
			DataEntry.Null => "$",
			DataEntry.Inheritance => "*",
			DataEntry.Value when data.Value != Ifc4.IfcWindowTypePartitioningEnum.NULL => $".{data.Value}.",
			DataEntry.Value => "$",
			_ => "ERROR"
		};
	}
	/// <summary>
	/// Parses a work calendar type token; "$" and "INLINE(-1)" are interchangeable inputs for a
	/// Null entry.
	/// </summary>
	public static bool TryFromIfcString(this string data, out Entry<Ifc4.IfcWorkCalendarTypeEnum> result)
	{
		data = data.Trim();
		if (data == "$" || data == "INLINE(-1)")
		{
			result = new Entry<Ifc4.IfcWorkCalendarTypeEnum>(DataEntry.Null, Ifc4.IfcWorkCalendarTypeEnum.NULL);
			return true;
		}
		if (data == "*")
		{
			result = new Entry<Ifc4.IfcWorkCalendarTypeEnum>(DataEntry.Inheritance, Ifc4.IfcWorkCalendarTypeEnum.NULL);
			return true;
		}
		if (data == "..")
		{
			result = new Entry<Ifc4.IfcWorkCalendarTypeEnum>(DataEntry.Value, Ifc4.IfcWorkCalendarTypeEnum.NOTDEFINED);
			return true;
		}
		var success = (System.Enum.TryParse<Ifc4.IfcWorkCalendarTypeEnum>(data.Trim('.'), out var value));
		result = new Entry<Ifc4.IfcWorkCalendarTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, value);
		return success;
	}
	/// <summary>
	/// Writes a work calendar type entry. An Invalid entry from a failed parse comes out as the
	/// literal "ERROR".
	/// </summary>
	public static string ToIfcString(this Entry<Ifc4.IfcWorkCalendarTypeEnum> data)
	{
		return data.Data switch
		{
			DataEntry.Null => "$",
			DataEntry.Inheritance => "*",
			DataEntry.Value when data.Value != Ifc4.IfcWorkCalendarTypeEnum.NULL => $".{data.Value}.",
			DataEntry.Value => "$",
			_ => "ERROR"
		};
	}
	/// <summary>
	/// Parses a work plan type token, with the fixed tokens checked before any enum lookup.
	/// </summary>
	public static bool TryFromIfcString(this string data, out Entry<Ifc4.IfcWorkPlanTypeEnum> result)
	{
		data = data.Trim();
		if (data == "$" || data == "INLINE(-1)")
		{
			result = new Entry<Ifc4.IfcWorkPlanTypeEnum>(DataEntry.Null, Ifc4.IfcWorkPlanTypeEnum.NULL);
			return true;
		}
		if (data == "*")
		{
			result = new Entry<Ifc4.IfcWorkPlanTypeEnum>(DataEntry.Inheritance, Ifc4.IfcWorkPlanTypeEnum.NULL);
			return true;
		}
		if (data == "..")
		{
			result = new Entry<Ifc4.IfcWorkPlanTypeEnum>(DataEntry.Value, Ifc4.IfcWorkPlanTypeEnum.NOTDEFINED);
			return true;
		}
		var success = (System.Enum.TryParse<Ifc4.IfcWorkPlanTypeEnum>(data.Trim('.'), out var value));
		result = new Entry<Ifc4.IfcWorkPlanTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, value);
		return success;
	}
	/// <summary>
	/// Writes a work plan type entry. Only the NULL member is suppressed; every other member value
	/// prints its name.
	/// </summary>
	public static string ToIfcString(this Entry<Ifc4.IfcWorkPlanTypeEnum> data)
	{
		return data.Data switch
		{
			DataEntry.Null => "$",
			DataEntry.Inheritance => "*",
			DataEntry.Value when data.Value != Ifc4.IfcWorkPlanTypeEnum.NULL => $".{data.Value}.",
			DataEntry.Value => "$",
			_ => "ERROR"
		};
	}
	/// <summary>
	/// Parses a work schedule type token. The final return mirrors the TryParse result, so true
	/// here means a member name or number was read.
	/// </summary>
	public static bool TryFromIfcString(this string data, out Entry<Ifc4.IfcWorkScheduleTypeEnum> result)
	{
		data = data.Trim();
		if (data == "$" || data == "INLINE(-1)")
		{
			result = new Entry<Ifc4.IfcWorkScheduleTypeEnum>(DataEntry.Null, Ifc4.IfcWorkScheduleTypeEnum.NULL);
			return true;
		}
		if (data == "*")
		{
			result = new Entry<Ifc4.IfcWorkScheduleTypeEnum>(DataEntry.Inheritance, Ifc4.IfcWorkScheduleTypeEnum.NULL);
			return true;
		}
		if (data == "..")
		{
			result = new Entry<Ifc4.IfcWorkScheduleTypeEnum>(DataEntry.Value, Ifc4.IfcWorkScheduleTypeEnum.NOTDEFINED);
			return true;
		}
		var success = (System.Enum.TryParse<Ifc4.IfcWorkScheduleTypeEnum>(data.Trim('.'), out var value));
		result = new Entry<Ifc4.IfcWorkScheduleTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, value);
		return success;
	}
	/// <summary>
	/// Writes a work schedule type entry, the last of the Ifc4 writers here, using the same arm
	/// order as the others.
	/// </summary>
	public static string ToIfcString(this Entry<Ifc4.IfcWorkScheduleTypeEnum> data)
	{
		return data.Data switch
		{
			DataEntry.Null => "$",
			DataEntry.Inheritance => "*",
			DataEntry.Value when data.Value != Ifc4.IfcWorkScheduleTypeEnum.NULL => $".{data.Value}.",
			DataEntry.Value => "$",
			_ => "ERROR"
		};
	}
	/// <summary>
	/// Tests class ancestry purely by numbers: the parent's id maps to a range of ids, and the
	/// child counts as a kind of the parent when its own id lies inside that range.
	/// </summary>
	public static bool IsAKindOf(this Ifc4.IfcClassId childClassId, Ifc4.IfcClassId parentClassId)
	{
		( ushort startRange, ushort endRange ) = Ifc4.ClassIdBounds.GetRange(parentClassId);
		// The child id is converted to ushort so it compares directly with the ushort bounds
		// returned by GetRange.
		var childClassIdValue = (ushort)childClassId;
		// The range is half-open. If GetRange returned (10, 15), child ids 10 to 14 would give
		// true and 15 would give false.
		return childClassIdValue >= startRange && childClassIdValue < endRange;
	}
	/// <summary>
	/// Parses an Ifc4x3Add2 action request type token. The token rules are the same as for the Ifc4
	/// enums, applied to this schema's enum.
	/// </summary>
	public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcActionRequestTypeEnum> result)
	{
		data = data.Trim();
		if (data == "$" || data == "INLINE(-1)")
		{
			result = new Entry<Ifc4x3Add2.IfcActionRequestTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcActionRequestTypeEnum.NULL);
			return true;
		}
		if (data == "*")
		{
			result = new Entry<Ifc4x3Add2.IfcActionRequestTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcActionRequestTypeEnum.NULL);
			return true;
		}
		if (data == "..")
		{
			result = new Entry<Ifc4x3Add2.IfcActionRequestTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcActionRequestTypeEnum.NOTDEFINED);
			return true;
		}
		// If an Ifc4x3Add2 enum and an Ifc4 enum share a name, each parser resolves only against
		// its own type, so the same text can give different numeric values.
		var success = (System.Enum.TryParse<Ifc4x3Add2.IfcActionRequestTypeEnum>(data.Trim('.'), out var value));
		result = new Entry<Ifc4x3Add2.IfcActionRequestTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, value);
		return success;
	}
	/// <summary>
	/// Writes an action request type entry, mapping the Null and Inheritance states and the NULL
	/// value to their fixed tokens.
	/// </summary>
	public static string ToIfcString(this Entry<Ifc4x3Add2.IfcActionRequestTypeEnum> data)
	{
		return data.Data switch
		{
			DataEntry.Null => "$",
			DataEntry.Inheritance => "*",
			DataEntry.Value when data.Value != Ifc4x3Add2.IfcActionRequestTypeEnum.NULL => $".{data.Value}.",
			DataEntry.Value => "$",
			_ => "ERROR"
		};
	}
	/// <summary>
	/// Parses an action source type token; a false result leaves an Invalid entry holding the
	/// enum's zero value.
	/// </summary>
	public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcActionSourceTypeEnum> result)
	{
		data = data.Trim();
		if (data == "$" || data == "INLINE(-1)")
		{
			result = new Entry<Ifc4x3Add2.IfcActionSourceTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcActionSourceTypeEnum.NULL);
			return true;
		}
		if (data == "*")
		{
			result = new Entry<Ifc4x3Add2.IfcActionSourceTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcActionSourceTypeEnum.NULL);
			return true;
		}
		if (data == "..")
		{
			result = new Entry<Ifc4x3Add2.IfcActionSourceTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcActionSourceTypeEnum.NOTDEFINED);
			return true;
		}
		var success = (System.Enum.TryParse<Ifc4x3Add2.IfcActionSourceTypeEnum>(data.Trim('.'), out var value));
		result = new Entry<Ifc4x3Add2.IfcActionSourceTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, value);
		return success;
	}
	/// <summary>
	/// Writes an action source type entry. The output for a Value entry is the member name between
	/// two dots.
	/// </summary>
	public static string ToIfcString(this Entry<Ifc4x3Add2.IfcActionSourceTypeEnum> data)
	{
		return data.Data switch
		{
			DataEntry.Null => "$",
			DataEntry.Inheritance => "*",
			DataEntry.Value when data.Value != Ifc4x3Add2.IfcActionSourceTypeEnum.NULL => $".{data.Value}.",
			DataEntry.Value => "$",
			_ => "ERROR"
		};
	}
	/// <summary>
	/// Parses an action type token. Padding is removed before the fixed-token checks, so " * " is
	/// treated as Inheritance.
	/// </summary>
	public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcActionTypeEnum> result)
	{
		data = data.Trim();
		if (data == "$" || data == "INLINE(-1)")
		{
			result = new Entry<Ifc4x3Add2.IfcActionTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcActionTypeEnum.NULL);
			return true;
		}
		if (data == "*")
		{
			result = new Entry<Ifc4x3Add2.IfcActionTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcActionTypeEnum.NULL);
			return true;
		}
		if (data == "..")
		{
			result = new Entry<Ifc4x3Add2.IfcActionTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcActionTypeEnum.NOTDEFINED);
			return true;
		}
		var success = (System.Enum.TryParse<Ifc4x3Add2.IfcActionTypeEnum>(data.Trim('.'), out var value));
		result = new Entry<Ifc4x3Add2.IfcActionTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, value);
		return success;
	}
	/// <summary>
	/// Writes an action type entry. States outside Null, Inheritance and Value reach the discard
	/// arm and print "ERROR".
	/// </summary>
	public static string ToIfcString(this Entry<Ifc4x3Add2.IfcActionTypeEnum> data)
	{
		return data.Data switch
		{
			DataEntry.Null => "$",
			DataEntry.Inheritance => "*",
			DataEntry.Value when data.Value != Ifc4x3Add2.IfcActionTypeEnum.NULL => $".{data.Value}.",
			DataEntry.Value => "$",
			_ => "ERROR"
		};
	}
	/// <summary>
	/// Parses an actuator type token, the last parser here, with the same four-step order as all
	/// the others.
	/// </summary>
	public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcActuatorTypeEnum> result)
	{
		data = data.Trim();
		if (data == "$" || data == "INLINE(-1)")
		{
			result = new Entry<Ifc4x3Add2.IfcActuatorTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcActuatorTypeEnum.NULL);
			return true;
		}
		if (data == "*")
		{
			result = new Entry<Ifc4x3Add2.IfcActuatorTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcActuatorTypeEnum.NULL);
			return true;
		}
		if (data == "..")
		{
			result = new Entry<Ifc4x3Add2.IfcActuatorTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcActuatorTypeEnum.NOTDEFINED);
			return true;
		}
		// Numeric text such as ".7." passes this step for this enum too, and the number is kept as
		// the value.
		var success = (System.Enum.TryParse<Ifc4x3Add2.IfcActuatorTypeEnum>(data.Trim('.'), out var value));
		result = new Entry<Ifc4x3Add2.IfcActuatorTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, value);
		return success;
	}
	/// <summary>
	/// Writes an actuator type entry. A Value entry holding NULL prints "$", which parses back as a
	/// Null entry rather than a Value.
	/// </summary>
	public static string ToIfcString(this Entry<Ifc4x3Add2.IfcActuatorTypeEnum> data)
	{
		return data.Data switch
		{
			DataEntry.Null => "$",
			DataEntry.Inheritance => "*",
			DataEntry.Value when data.Value != Ifc4x3Add2.IfcActuatorTypeEnum.NULL => $".{data.Value}.",
			DataEntry.Value => "$",
			_ => "ERROR"
		};
	}
}
