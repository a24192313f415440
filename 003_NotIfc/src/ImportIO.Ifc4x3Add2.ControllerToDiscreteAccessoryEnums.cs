/*
 * Converts between attribute text in the ISO 10303-21 (STEP) style and Entry wrappers for sixteen
 * Ifc4x3Add2 enumerations, with one TryFromIfcString and one ToIfcString extension method per
 * enumeration on the partial ImportIO class. Reading trims whitespace and turns "$" or
 * "INLINE(-1)" into a Null entry and "*" into an Inheritance entry. All but the DerivedUnit and
 * DirectionSense readers also turn ".." into a Value entry holding NOTDEFINED. Any other text has
 * its dots stripped and goes to Enum.TryParse. Writing switches on the entry's DataEntry state, so
 * the pairs share no state and can be called in any order.
 */
using System;

namespace NotIfc
{
	public static partial class ImportIO
	{
		/// <summary>
		/// Reads one attribute token into an Entry. It returns true for the Null, Inheritance and
		/// NOTDEFINED shortcuts and for any text Enum.TryParse accepts. Otherwise the entry is
		/// marked Invalid and false is returned, so callers can check either the bool or the entry
		/// state.
		/// </summary>
		public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcControllerTypeEnum> result)
		{
			// Surrounding whitespace goes first so that " * " still matches the literal checks
			// below. A null string throws here because Trim is called on it.
			data = data.Trim();
			// Both spellings give the same Null entry with NULL as its placeholder value, so later
			// code cannot tell which spelling the file used.
			if (data == "$" || data == "INLINE(-1)")
			{
				result = new Entry<Ifc4x3Add2.IfcControllerTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcControllerTypeEnum.NULL);
				return true;
			}
			// The inheritance marker is kept apart from Null through the DataEntry state, while
			// the stored value is the same NULL placeholder.
			if (data == "*")
			{
				result = new Entry<Ifc4x3Add2.IfcControllerTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcControllerTypeEnum.NULL);
				return true;
			}
			// An empty enumeration literal counts as an explicit NOTDEFINED value, not a failure.
			// Without this check Trim('.') would leave an empty string, which Enum.TryParse
			// rejects.
			if (data == "..")
			{
				result = new Entry<Ifc4x3Add2.IfcControllerTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcControllerTypeEnum.NOTDEFINED);
				return true;
			}
			// Trim('.') strips every leading and trailing dot, so ".ABC." and "..ABC.." both
			// become "ABC". Matching is case-sensitive, and numeric text also parses: ".7."
			// becomes "7" and gives a Value entry with underlying number 7 even if no member has
			// it.
			bool parsed = Enum.TryParse<Ifc4x3Add2.IfcControllerTypeEnum>(data.Trim('.'), out var enumVal);
			// When parsing fails, Enum.TryParse leaves enumVal at its default, so an Invalid entry
			// carries the zero-valued member and the token itself is lost.
			result = new Entry<Ifc4x3Add2.IfcControllerTypeEnum>(
				parsed ? DataEntry.Value : DataEntry.Invalid,
				enumVal
				);
			return parsed;
		}
		/// <summary>
		/// Writes an entry back as a token. Null and Inheritance round-trip through
		/// TryFromIfcString unchanged, while Value entries round-trip only when their underlying
		/// number is non-zero.
		/// </summary>
		public static string ToIfcString(this Entry<Ifc4x3Add2.IfcControllerTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null: return "$";
				case DataEntry.Inheritance: return "*";
				// A value with underlying number 0 is written as "$" and so reads back as a Null
				// entry. Any other value is wrapped in dots using the enum's own text, so
				// NOTDEFINED gives ".NOTDEFINED." and an unnamed number such as 7 gives ".7.".
				case DataEntry.Value: return data.Value == 0 ? "$" : $".{data.Value}.";
				// Invalid and any unlisted state both give the literal ERROR text rather than
				// throwing, so bad entries show up in the output instead of stopping it.
				case DataEntry.Invalid:
				default: return "ERROR";
			}
		}
	}
}
namespace NotIfc
{
	public static partial class ImportIO
	{
		/// <summary>
		/// Same reading steps as the controller reader, here for conveyor segment types. Only text
		/// that fails Enum.TryParse returns false.
		/// </summary>
		public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcConveyorSegmentTypeEnum> result)
		{
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)")
			{
				result = new Entry<Ifc4x3Add2.IfcConveyorSegmentTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcConveyorSegmentTypeEnum.NULL);
				return true;
			}
			if (data == "*")
			{
				result = new Entry<Ifc4x3Add2.IfcConveyorSegmentTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcConveyorSegmentTypeEnum.NULL);
				return true;
			}
			// For example, " .. " is trimmed to ".." and stored as Value with NOTDEFINED,
			// returning true.
			if (data == "..")
			{
				result = new Entry<Ifc4x3Add2.IfcConveyorSegmentTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcConveyorSegmentTypeEnum.NOTDEFINED);
				return true;
			}
			// For example, ".foo." becomes "foo". If no member matches that exact case, the result
			// is Invalid with the zero-valued member and the method returns false.
			bool parsed = Enum.TryParse<Ifc4x3Add2.IfcConveyorSegmentTypeEnum>(data.Trim('.'), out var enumVal);
			result = new Entry<Ifc4x3Add2.IfcConveyorSegmentTypeEnum>(
				parsed ? DataEntry.Value : DataEntry.Invalid,
				enumVal
				);
			return parsed;
		}
		public static string ToIfcString(this Entry<Ifc4x3Add2.IfcConveyorSegmentTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null: return "$";
				case DataEntry.Inheritance: return "*";
				// The zero check compares the enum against the literal 0, so it depends on which
				// member sits at underlying number zero, not on its name.
				case DataEntry.Value: return data.Value == 0 ? "$" : $".{data.Value}.";
				case DataEntry.Invalid:
				default: return "ERROR";
			}
		}
	}
}
namespace NotIfc
{
	public static partial class ImportIO
	{
		/// <summary>
		/// Reader for cooled beam types. The order of checks matters, because "$" and "*" must be
		/// caught before the dot-trimming parse, which would reject them.
		/// </summary>
		public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcCooledBeamTypeEnum> result)
		{
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)")
			{
				result = new Entry<Ifc4x3Add2.IfcCooledBeamTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcCooledBeamTypeEnum.NULL);
				return true;
			}
			if (data == "*")
			{
				result = new Entry<Ifc4x3Add2.IfcCooledBeamTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcCooledBeamTypeEnum.NULL);
				return true;
			}
			if (data == "..")
			{
				result = new Entry<Ifc4x3Add2.IfcCooledBeamTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcCooledBeamTypeEnum.NOTDEFINED);
				return true;
			}
			// Comma-separated names such as ".A,B." reach Enum.TryParse as "A,B", which it reads
			// as a combination of both members' numbers when both names exist.
			bool parsed = Enum.TryParse<Ifc4x3Add2.IfcCooledBeamTypeEnum>(data.Trim('.'), out var enumVal);
			result = new Entry<Ifc4x3Add2.IfcCooledBeamTypeEnum>(
				parsed ? DataEntry.Value : DataEntry.Invalid,
				enumVal
				);
			return parsed;
		}
		/// <summary>
		/// Writer for cooled beam entries. Invalid input gives ERROR, never an empty string.
		/// </summary>
		public static string ToIfcString(this Entry<Ifc4x3Add2.IfcCooledBeamTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null: return "$";
				case DataEntry.Inheritance: return "*";
				case DataEntry.Value: return data.Value == 0 ? "$" : $".{data.Value}.";
				case DataEntry.Invalid:
				default: return "ERROR";
			}
		}
	}
}
namespace NotIfc
{
	public static partial class ImportIO
	{
		/// <summary>
		/// Reader for cooling tower types. It follows the controller version check for check,
		/// including the ".." shortcut to NOTDEFINED.
		/// </summary>
		public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcCoolingTowerTypeEnum> result)
		{
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)")
			{
				result = new Entry<Ifc4x3Add2.IfcCoolingTowerTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcCoolingTowerTypeEnum.NULL);
				return true;
			}
			if (data == "*")
			{
				result = new Entry<Ifc4x3Add2.IfcCoolingTowerTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcCoolingTowerTypeEnum.NULL);
				return true;
			}
			if (data == "..")
			{
				result = new Entry<Ifc4x3Add2.IfcCoolingTowerTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcCoolingTowerTypeEnum.NOTDEFINED);
				return true;
			}
			// An empty or dot-only token such as "." or "..." trims to an empty string here and
			// comes back Invalid with false. Only the exact ".." reaches NOTDEFINED.
			bool parsed = Enum.TryParse<Ifc4x3Add2.IfcCoolingTowerTypeEnum>(data.Trim('.'), out var enumVal);
			result = new Entry<Ifc4x3Add2.IfcCoolingTowerTypeEnum>(
				parsed ? DataEntry.Value : DataEntry.Invalid,
				enumVal
				);
			return parsed;
		}
		public static string ToIfcString(this Entry<Ifc4x3Add2.IfcCoolingTowerTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null: return "$";
				case DataEntry.Inheritance: return "*";
				// Enum formatting yields the member name, so a parsed ".ABC." is written back as
				// ".ABC." when the name matches a member.
				case DataEntry.Value: return data.Value == 0 ? "$" : $".{data.Value}.";
				case DataEntry.Invalid:
				default: return "ERROR";
			}
		}
	}
}
namespace NotIfc
{
	public static partial class ImportIO
	{
		/// <summary>
		/// Reader for cost item types. A true return does not mean the entry holds a value: Null
		/// and Inheritance entries also return true.
		/// </summary>
		public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcCostItemTypeEnum> result)
		{
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)")
			{
				result = new Entry<Ifc4x3Add2.IfcCostItemTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcCostItemTypeEnum.NULL);
				return true;
			}
			if (data == "*")
			{
				result = new Entry<Ifc4x3Add2.IfcCostItemTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcCostItemTypeEnum.NULL);
				return true;
			}
			if (data == "..")
			{
				result = new Entry<Ifc4x3Add2.IfcCostItemTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcCostItemTypeEnum.NOTDEFINED);
				return true;
			}
			// Whitespace inside the dots is not removed, because the outer Trim ran before the
			// dots were stripped. So ". ABC ." reaches Enum.TryParse as " ABC ".
			bool parsed = Enum.TryParse<Ifc4x3Add2.IfcCostItemTypeEnum>(data.Trim('.'), out var enumVal);
			result = new Entry<Ifc4x3Add2.IfcCostItemTypeEnum>(
				parsed ? DataEntry.Value : DataEntry.Invalid,
				enumVal
				);
			return parsed;
		}
		public static string ToIfcString(this Entry<Ifc4x3Add2.IfcCostItemTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null: return "$";
				case DataEntry.Inheritance: return "*";
				// Reading ".." and writing the result gives ".NOTDEFINED.", not "..", unless
				// NOTDEFINED has underlying number 0, in which case it gives "$".
				case DataEntry.Value: return data.Value == 0 ? "$" : $".{data.Value}.";
				case DataEntry.Invalid:
				default: return "ERROR";
			}
		}
	}
}
namespace NotIfc
{
	public static partial class ImportIO
	{
		/// <summary>
		/// Reader for cost schedule types, with the same Null, Inheritance, NOTDEFINED and parse
		/// branches as the others.
		/// </summary>
		public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcCostScheduleTypeEnum> result)
		{
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)")
			{
				result = new Entry<Ifc4x3Add2.IfcCostScheduleTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcCostScheduleTypeEnum.NULL);
				return true;
			}
			if (data == "*")
			{
				result = new Entry<Ifc4x3Add2.IfcCostScheduleTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcCostScheduleTypeEnum.NULL);
				return true;
			}
			if (data == "..")
			{
				result = new Entry<Ifc4x3Add2.IfcCostScheduleTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcCostScheduleTypeEnum.NOTDEFINED);
				return true;
			}
			// The DataEntry state is derived only from the parse result, so a numeric token with
			// no matching member is still a Value.
			bool parsed = Enum.TryParse<Ifc4x3Add2.IfcCostScheduleTypeEnum>(data.Trim('.'), out var enumVal);
			result = new Entry<Ifc4x3Add2.IfcCostScheduleTypeEnum>(
				parsed ? DataEntry.Value : DataEntry.Invalid,
				enumVal
				);
			return parsed;
		}
		public static string ToIfcString(this Entry<Ifc4x3Add2.IfcCostScheduleTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null: return "$";
				case DataEntry.Inheritance: return "*";
				case DataEntry.Value: return data.Value == 0 ? "$" : $".{data.Value}.";
				case DataEntry.Invalid:
				default: return "ERROR";
			}
		}
	}
}
namespace NotIfc
{
	public static partial class ImportIO
	{
		/// <summary>
		/// Reader for course types. Each early return sets result before returning, as the out
		/// parameter requires.
		/// </summary>
		public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcCourseTypeEnum> result)
		{
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)")
			{
				result = new Entry<Ifc4x3Add2.IfcCourseTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcCourseTypeEnum.NULL);
				return true;
			}
			if (data == "*")
			{
				result = new Entry<Ifc4x3Add2.IfcCourseTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcCourseTypeEnum.NULL);
				return true;
			}
			if (data == "..")
			{
				result = new Entry<Ifc4x3Add2.IfcCourseTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcCourseTypeEnum.NOTDEFINED);
				return true;
			}
			// A failed parse still assigns result, so callers always get an entry whose Data field
			// says whether it can be used.
			bool parsed = Enum.TryParse<Ifc4x3Add2.IfcCourseTypeEnum>(data.Trim('.'), out var enumVal);
			result = new Entry<Ifc4x3Add2.IfcCourseTypeEnum>(
				parsed ? DataEntry.Value : DataEntry.Invalid,
				enumVal
				);
			return parsed;
		}
		public static string ToIfcString(this Entry<Ifc4x3Add2.IfcCourseTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null: return "$";
				case DataEntry.Inheritance: return "*";
				// The writer does not check Enum.IsDefined, so an out-of-range number stored as a
				// Value is written as its digits between dots.
				case DataEntry.Value: return data.Value == 0 ? "$" : $".{data.Value}.";
				case DataEntry.Invalid:
				default: return "ERROR";
			}
		}
	}
}
namespace NotIfc
{
	public static partial class ImportIO
	{
		/// <summary>
		/// Reader for covering types. INLINE(-1) is matched only as that exact text after trimming,
		/// so other spacing or case falls through to the parse and fails.
		/// </summary>
		public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcCoveringTypeEnum> result)
		{
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)")
			{
				result = new Entry<Ifc4x3Add2.IfcCoveringTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcCoveringTypeEnum.NULL);
				return true;
			}
			if (data == "*")
			{
				result = new Entry<Ifc4x3Add2.IfcCoveringTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcCoveringTypeEnum.NULL);
				return true;
			}
			if (data == "..")
			{
				result = new Entry<Ifc4x3Add2.IfcCoveringTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcCoveringTypeEnum.NOTDEFINED);
				return true;
			}
			// For example, "$" never reaches this line, but "$$" does, trims to "$$" and fails,
			// giving Invalid and false.
			bool parsed = Enum.TryParse<Ifc4x3Add2.IfcCoveringTypeEnum>(data.Trim('.'), out var enumVal);
			result = new Entry<Ifc4x3Add2.IfcCoveringTypeEnum>(
				parsed ? DataEntry.Value : DataEntry.Invalid,
				enumVal
				);
			return parsed;
		}
		public static string ToIfcString(this Entry<Ifc4x3Add2.IfcCoveringTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null: return "$";
				case DataEntry.Inheritance: return "*";
				// Null and zero-valued entries both write "$", so the writer maps two states to
				// one token.
				case DataEntry.Value: return data.Value == 0 ? "$" : $".{data.Value}.";
				case DataEntry.Invalid:
				default: return "ERROR";
			}
		}
	}
}
namespace NotIfc
{
	public static partial class ImportIO
	{
		/// <summary>
		/// Reader for crew resource types, with the same steps and return rules as the controller
		/// reader.
		/// </summary>
		public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcCrewResourceTypeEnum> result)
		{
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)")
			{
				result = new Entry<Ifc4x3Add2.IfcCrewResourceTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcCrewResourceTypeEnum.NULL);
				return true;
			}
			if (data == "*")
			{
				result = new Entry<Ifc4x3Add2.IfcCrewResourceTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcCrewResourceTypeEnum.NULL);
				return true;
			}
			if (data == "..")
			{
				result = new Entry<Ifc4x3Add2.IfcCrewResourceTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcCrewResourceTypeEnum.NOTDEFINED);
				return true;
			}
			// Parsing needs the dots only on the outside, so an undotted "ABC" is accepted just
			// like ".ABC.".
			bool parsed = Enum.TryParse<Ifc4x3Add2.IfcCrewResourceTypeEnum>(data.Trim('.'), out var enumVal);
			result = new Entry<Ifc4x3Add2.IfcCrewResourceTypeEnum>(
				parsed ? DataEntry.Value : DataEntry.Invalid,
				enumVal
				);
			return parsed;
		}
		public static string ToIfcString(this Entry<Ifc4x3Add2.IfcCrewResourceTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null: return "$";
				case DataEntry.Inheritance: return "*";
				// Inheritance always writes "*" whatever value the entry carries.
				case DataEntry.Value: return data.Value == 0 ? "$" : $".{data.Value}.";
				case DataEntry.Invalid:
				default: return "ERROR";
			}
		}
	}
}
namespace NotIfc
{
	public static partial class ImportIO
	{
		/// <summary>
		/// Reader for curtain wall types. It needs a non-null string and returns false only from
		/// the final parse.
		/// </summary>
		public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcCurtainWallTypeEnum> result)
		{
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)")
			{
				result = new Entry<Ifc4x3Add2.IfcCurtainWallTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcCurtainWallTypeEnum.NULL);
				return true;
			}
			if (data == "*")
			{
				result = new Entry<Ifc4x3Add2.IfcCurtainWallTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcCurtainWallTypeEnum.NULL);
				return true;
			}
			if (data == "..")
			{
				result = new Entry<Ifc4x3Add2.IfcCurtainWallTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcCurtainWallTypeEnum.NOTDEFINED);
				return true;
			}
			// Leading and trailing dots are removed together, so a lopsided token like ".ABC" also
			// parses.
			bool parsed = Enum.TryParse<Ifc4x3Add2.IfcCurtainWallTypeEnum>(data.Trim('.'), out var enumVal);
			result = new Entry<Ifc4x3Add2.IfcCurtainWallTypeEnum>(
				parsed ? DataEntry.Value : DataEntry.Invalid,
				enumVal
				);
			return parsed;
		}
		public static string ToIfcString(this Entry<Ifc4x3Add2.IfcCurtainWallTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null: return "$";
				case DataEntry.Inheritance: return "*";
				case DataEntry.Value: return data.Value == 0 ? "$" : $".{data.Value}.";
				case DataEntry.Invalid:
				default: return "ERROR";
			}
		}
	}
}
namespace NotIfc
{
	public static partial class ImportIO
	{
		/// <summary>
		/// Reader for curve interpolation types, including the ".." shortcut to NOTDEFINED.
		/// </summary>
		public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcCurveInterpolationEnum> result)
		{
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)")
			{
				result = new Entry<Ifc4x3Add2.IfcCurveInterpolationEnum>(DataEntry.Null, Ifc4x3Add2.IfcCurveInterpolationEnum.NULL);
				return true;
			}
			if (data == "*")
			{
				result = new Entry<Ifc4x3Add2.IfcCurveInterpolationEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcCurveInterpolationEnum.NULL);
				return true;
			}
			if (data == "..")
			{
				result = new Entry<Ifc4x3Add2.IfcCurveInterpolationEnum>(DataEntry.Value, Ifc4x3Add2.IfcCurveInterpolationEnum.NOTDEFINED);
				return true;
			}
			// Any text Enum.TryParse accepts, whether a name or a number, makes the entry a Value.
			bool parsed = Enum.TryParse<Ifc4x3Add2.IfcCurveInterpolationEnum>(data.Trim('.'), out var enumVal);
			result = new Entry<Ifc4x3Add2.IfcCurveInterpolationEnum>(
				parsed ? DataEntry.Value : DataEntry.Invalid,
				enumVal
				);
			return parsed;
		}
		public static string ToIfcString(this Entry<Ifc4x3Add2.IfcCurveInterpolationEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null: return "$";
				case DataEntry.Inheritance: return "*";
				case DataEntry.Value: return data.Value == 0 ? "$" : $".{data.Value}.";
				case DataEntry.Invalid:
				default: return "ERROR";
			}
		}
	}
}
namespace NotIfc
{
	public static partial class ImportIO
	{
		/// <summary>
		/// Reader for damper types. It keeps the same order of literal checks before the parse.
		/// </summary>
		public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcDamperTypeEnum> result)
		{
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)")
			{
				result = new Entry<Ifc4x3Add2.IfcDamperTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcDamperTypeEnum.NULL);
				return true;
			}
			if (data == "*")
			{
				result = new Entry<Ifc4x3Add2.IfcDamperTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcDamperTypeEnum.NULL);
				return true;
			}
			if (data == "..")
			{
				result = new Entry<Ifc4x3Add2.IfcDamperTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcDamperTypeEnum.NOTDEFINED);
				return true;
			}
			// A failed parse still produces an entry, so callers that ignore the bool must check
			// Data for Invalid.
			bool parsed = Enum.TryParse<Ifc4x3Add2.IfcDamperTypeEnum>(data.Trim('.'), out var enumVal);
			result = new Entry<Ifc4x3Add2.IfcDamperTypeEnum>(
				parsed ? DataEntry.Value : DataEntry.Invalid,
				enumVal
				);
			return parsed;
		}
		public static string ToIfcString(this Entry<Ifc4x3Add2.IfcDamperTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null: return "$";
				case DataEntry.Inheritance: return "*";
				case DataEntry.Value: return data.Value == 0 ? "$" : $".{data.Value}.";
				case DataEntry.Invalid:
				default: return "ERROR";
			}
		}
	}
}
namespace NotIfc
{
	public static partial class ImportIO
	{
		/// <summary>
		/// Reader for data origin types, mapping ".." to NOTDEFINED like the others above.
		/// </summary>
		public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcDataOriginEnum> result)
		{
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)")
			{
				result = new Entry<Ifc4x3Add2.IfcDataOriginEnum>(DataEntry.Null, Ifc4x3Add2.IfcDataOriginEnum.NULL);
				return true;
			}
			if (data == "*")
			{
				result = new Entry<Ifc4x3Add2.IfcDataOriginEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcDataOriginEnum.NULL);
				return true;
			}
			if (data == "..")
			{
				result = new Entry<Ifc4x3Add2.IfcDataOriginEnum>(DataEntry.Value, Ifc4x3Add2.IfcDataOriginEnum.NOTDEFINED);
				return true;
			}
			// A token such as ".-1." parses as the number -1, so it is a Value, not Invalid.
			bool parsed = Enum.TryParse<Ifc4x3Add2.IfcDataOriginEnum>(data.Trim('.'), out var enumVal);
			result = new Entry<Ifc4x3Add2.IfcDataOriginEnum>(
				parsed ? DataEntry.Value : DataEntry.Invalid,
				enumVal
				);
			return parsed;
		}
		public static string ToIfcString(this Entry<Ifc4x3Add2.IfcDataOriginEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null: return "$";
				case DataEntry.Inheritance: return "*";
				case DataEntry.Value: return data.Value == 0 ? "$" : $".{data.Value}.";
				case DataEntry.Invalid:
				default: return "ERROR";
			}
		}
	}
}
namespace NotIfc
{
	public static partial class ImportIO
	{
		/// <summary>
		/// Reader for derived unit types. It has no ".." branch, so ".." trims to an empty string
		/// and comes back Invalid with false instead of NOTDEFINED.
		/// </summary>
		public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcDerivedUnitEnum> result)
		{
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)")
			{
				result = new Entry<Ifc4x3Add2.IfcDerivedUnitEnum>(DataEntry.Null, Ifc4x3Add2.IfcDerivedUnitEnum.NULL);
				return true;
			}
			if (data == "*")
			{
				result = new Entry<Ifc4x3Add2.IfcDerivedUnitEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcDerivedUnitEnum.NULL);
				return true;
			}
			// Only Null, Inheritance and successful parses return true here. Everything else, an
			// empty literal included, returns false.
			bool parsed = Enum.TryParse<Ifc4x3Add2.IfcDerivedUnitEnum>(data.Trim('.'), out var enumVal);
			result = new Entry<Ifc4x3Add2.IfcDerivedUnitEnum>(
				parsed ? DataEntry.Value : DataEntry.Invalid,
				enumVal
				);
			return parsed;
		}
		public static string ToIfcString(this Entry<Ifc4x3Add2.IfcDerivedUnitEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null: return "$";
				case DataEntry.Inheritance: return "*";
				// Written the same way as the other types: "$" for zero, otherwise the dotted enum
				// text.
				case DataEntry.Value: return data.Value == 0 ? "$" : $".{data.Value}.";
				case DataEntry.Invalid:
				default: return "ERROR";
			}
		}
	}
}
namespace NotIfc
{
	public static partial class ImportIO
	{
		/// <summary>
		/// Reader for direction sense types. Like the derived unit reader, it has no ".." branch,
		/// so an empty literal is Invalid here.
		/// </summary>
		public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcDirectionSenseEnum> result)
		{
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)")
			{
				result = new Entry<Ifc4x3Add2.IfcDirectionSenseEnum>(DataEntry.Null, Ifc4x3Add2.IfcDirectionSenseEnum.NULL);
				return true;
			}
			if (data == "*")
			{
				result = new Entry<Ifc4x3Add2.IfcDirectionSenseEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcDirectionSenseEnum.NULL);
				return true;
			}
			// A dotted name that matches a member exactly gives a Value. For example, ".ABC."
			// succeeds only if a member is spelled ABC in that case.
			bool parsed = Enum.TryParse<Ifc4x3Add2.IfcDirectionSenseEnum>(data.Trim('.'), out var enumVal);
			result = new Entry<Ifc4x3Add2.IfcDirectionSenseEnum>(
				parsed ? DataEntry.Value : DataEntry.Invalid,
				enumVal
				);
			return parsed;
		}
		public static string ToIfcString(this Entry<Ifc4x3Add2.IfcDirectionSenseEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null: return "$";
				case DataEntry.Inheritance: return "*";
				// Non-zero values round-trip: a token read as ".ABC." is written back identically.
				case DataEntry.Value: return data.Value == 0 ? "$" : $".{data.Value}.";
				case DataEntry.Invalid:
				default: return "ERROR";
			}
		}
	}
}
namespace NotIfc
{
	public static partial class ImportIO
	{
		/// <summary>
		/// Reader for discrete accessory types, with the ".." shortcut to NOTDEFINED restored after
		/// the two readers that lack it.
		/// </summary>
		public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcDiscreteAccessoryTypeEnum> result)
		{
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)")
			{
				result = new Entry<Ifc4x3Add2.IfcDiscreteAccessoryTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcDiscreteAccessoryTypeEnum.NULL);
				return true;
			}
			if (data == "*")
			{
				result = new Entry<Ifc4x3Add2.IfcDiscreteAccessoryTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcDiscreteAccessoryTypeEnum.NULL);
				return true;
			}
			if (data == "..")
			{
				result = new Entry<Ifc4x3Add2.IfcDiscreteAccessoryTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcDiscreteAccessoryTypeEnum.NOTDEFINED);
				return true;
			}
			// Strips dots and parses as in the readers above, with the same zero default on
			// failure.
			bool parsed = Enum.TryParse<Ifc4x3Add2.IfcDiscreteAccessoryTypeEnum>(data.Trim('.'), out var enumVal);
			result = new Entry<Ifc4x3Add2.IfcDiscreteAccessoryTypeEnum>(
				parsed ? DataEntry.Value : DataEntry.Invalid,
				enumVal
				);
			return parsed;
		}
		public static string ToIfcString(this Entry<Ifc4x3Add2.IfcDiscreteAccessoryTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null: return "$";
				case DataEntry.Inheritance: return "*";
				// The last writer follows the same rules: "$" for Null or zero, "*" for
				// Inheritance, the dotted name otherwise, and ERROR for anything else.
				case DataEntry.Value: return data.Value == 0 ? "$" : $".{data.Value}.";
				case DataEntry.Invalid:
				default: return "ERROR";
			}
		}
	}
}
