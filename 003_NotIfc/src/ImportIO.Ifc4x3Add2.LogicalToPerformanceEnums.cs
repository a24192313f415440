/*
 * Converts single attribute tokens to and from Entry wrappers for a series of Ifc4x3Add2
 * enumerations, with one TryFromIfcString reader per enum type and ToIfcString writers paired with
 * them, chosen by overload resolution on the out parameter or receiver type. Each reader trims
 * whitespace and reads "$" and "INLINE(-1)" as a Null entry and "*" as an Inheritance entry. All
 * readers except the logical operator one also read ".." as NOTDEFINED. Any other token has its
 * surrounding dots removed and goes to Enum.TryParse. Each writer turns the DataEntry flag back
 * into a token: "$" for Null, "*" for Inheritance, the member name wrapped in dots for a Value,
 * and "ERROR" for anything else. The methods keep no state of their own, so readers and writers
 * can be called in any order.
 */
using System;

namespace NotIfc
{
	/// <summary>
	/// IO definitions for the classes in namespace NotIfc, creating entries with nullability handling.
	/// </summary>
	public static partial class ImportIO
	{
		/// <summary>
		/// Reads one token as a logical operator entry. It returns true for the null and
		/// inheritance markers and for any token whose dot-stripped text Enum.TryParse accepts.
		/// This reader has no ".." branch, so ".." strips to an empty string, fails to parse, and
		/// yields an Invalid entry with a false return.
		/// </summary>
		public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcLogicalOperatorEnum> result)
		{
			// Whitespace is removed before any comparison, so " $ " still counts as the null
			// marker. A null string throws here, because Trim is called on it directly.
			data = data.Trim();
			// Both spellings of an absent value collapse to the same Null entry, so the writer
			// later emits "$" for either; "INLINE(-1)" does not survive a round trip.
			if (data == "$" || data == "INLINE(-1)")
			{
				// NULL is stored only as a placeholder, so callers must read the DataEntry flag,
				// not the enum, to learn that no value was given.
				result = new Entry<Ifc4x3Add2.IfcLogicalOperatorEnum>(DataEntry.Null, Ifc4x3Add2.IfcLogicalOperatorEnum.NULL);
				return true;
			}
			if (data == "*")
			{
				// The inherited marker also carries the NULL placeholder, and the writer ignores
				// the value whenever this flag is set.
				result = new Entry<Ifc4x3Add2.IfcLogicalOperatorEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcLogicalOperatorEnum.NULL);
				return true;
			}

			// Trim('.') strips every leading and trailing dot, so ".X." and "..X.." both become
			// "X". This overload is case-sensitive, so a lowercase name fails. Enum.TryParse also
			// accepts numeric text, so ".5." parses to the underlying value 5 even if no member
			// has it. On failure v holds the enum's default value, which is why the flag, not v,
			// tells whether the data is valid.
			bool success = Enum.TryParse(data.Trim('.'), out Ifc4x3Add2.IfcLogicalOperatorEnum v);
			// Parsing the text "NULL", for example from ".NULL.", gives a Value entry holding
			// NULL, which the writer turns back into "$".
			result = new Entry<Ifc4x3Add2.IfcLogicalOperatorEnum>(success ? DataEntry.Value : DataEntry.Invalid, v);
			return success;
		}

		/// <summary>
		/// Writes an entry back as a token. The flag decides the form, and the enum value is looked
		/// at only for Value entries.
		/// </summary>
		public static string ToIfcString(this Entry<Ifc4x3Add2.IfcLogicalOperatorEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null: return "$";
				case DataEntry.Inheritance: return "*";
				// A value named X becomes ".X.". A Value entry that holds the NULL placeholder is
				// written as "$", the same as a Null entry.
				case DataEntry.Value: return data.Value != Ifc4x3Add2.IfcLogicalOperatorEnum.NULL ? "." + data.Value.ToString() + "." : "$";
				// Invalid entries, and any flag not listed above, give the literal "ERROR" instead
				// of throwing, so callers that must reject bad data have to test for that string
				// or the flag.
				case DataEntry.Invalid:
				default: return "ERROR";
			}
		}

		/// <summary>
		/// Reads a marine facility type token with the same marker handling as the logical operator
		/// reader, plus the ".." case.
		/// </summary>
		public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcMarineFacilityTypeEnum> result)
		{
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)")
			{
				result = new Entry<Ifc4x3Add2.IfcMarineFacilityTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcMarineFacilityTypeEnum.NULL);
				return true;
			}
			if (data == "*")
			{
				result = new Entry<Ifc4x3Add2.IfcMarineFacilityTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcMarineFacilityTypeEnum.NULL);
				return true;
			}
			// ".." must be checked before the Enum.TryParse step, because stripping its dots would
			// leave an empty string that fails to parse.
			if (data == "..")
			{
				// The entry is flagged Value, so the writer emits ".NOTDEFINED." for it, and ".."
				// never round-trips verbatim.
				result = new Entry<Ifc4x3Add2.IfcMarineFacilityTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcMarineFacilityTypeEnum.NOTDEFINED);
				return true;
			}

			// A run of three dots, "...", misses the exact ".." check and arrives here as an empty
			// string, so it fails and yields Invalid.
			bool success = Enum.TryParse(data.Trim('.'), out Ifc4x3Add2.IfcMarineFacilityTypeEnum v);
			result = new Entry<Ifc4x3Add2.IfcMarineFacilityTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, v);
			return success;
		}

		/// <summary>
		/// Mirrors the reader: ".." read earlier comes back here as ".NOTDEFINED.", and
		/// "INLINE(-1)" comes back as "$".
		/// </summary>
		public static string ToIfcString(this Entry<Ifc4x3Add2.IfcMarineFacilityTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null: return "$";
				case DataEntry.Inheritance: return "*";
				case DataEntry.Value: return data.Value != Ifc4x3Add2.IfcMarineFacilityTypeEnum.NULL ? "." + data.Value.ToString() + "." : "$";
				case DataEntry.Invalid:
				default: return "ERROR";
			}
		}

		/// <summary>
		/// Reads a marine part type token. Trimming happens once at the start, so " .. " with
		/// spaces still reaches the NOTDEFINED branch.
		/// </summary>
		public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcMarinePartTypeEnum> result)
		{
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)")
			{
				result = new Entry<Ifc4x3Add2.IfcMarinePartTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcMarinePartTypeEnum.NULL);
				return true;
			}
			if (data == "*")
			{
				result = new Entry<Ifc4x3Add2.IfcMarinePartTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcMarinePartTypeEnum.NULL);
				return true;
			}
			if (data == "..")
			{
				result = new Entry<Ifc4x3Add2.IfcMarinePartTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcMarinePartTypeEnum.NOTDEFINED);
				return true;
			}

			// An empty or all-whitespace token trims to "" and falls through every marker check,
			// so it ends up Invalid with a false return.
			bool success = Enum.TryParse(data.Trim('.'), out Ifc4x3Add2.IfcMarinePartTypeEnum v);
			result = new Entry<Ifc4x3Add2.IfcMarinePartTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, v);
			return success;
		}

		/// <summary>
		/// Emits "$", "*", a dotted member name or "ERROR" for a marine part entry, following the
		/// flag first.
		/// </summary>
		public static string ToIfcString(this Entry<Ifc4x3Add2.IfcMarinePartTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null: return "$";
				case DataEntry.Inheritance: return "*";
				case DataEntry.Value: return data.Value != Ifc4x3Add2.IfcMarinePartTypeEnum.NULL ? "." + data.Value.ToString() + "." : "$";
				case DataEntry.Invalid:
				default: return "ERROR";
			}
		}

		/// <summary>
		/// Reads a mechanical fastener type token. The marker checks run in order and each returns
		/// early, so only one branch ever builds the result.
		/// </summary>
		public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcMechanicalFastenerTypeEnum> result)
		{
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)")
			{
				result = new Entry<Ifc4x3Add2.IfcMechanicalFastenerTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcMechanicalFastenerTypeEnum.NULL);
				return true;
			}
			if (data == "*")
			{
				result = new Entry<Ifc4x3Add2.IfcMechanicalFastenerTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcMechanicalFastenerTypeEnum.NULL);
				return true;
			}
			if (data == "..")
			{
				result = new Entry<Ifc4x3Add2.IfcMechanicalFastenerTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcMechanicalFastenerTypeEnum.NOTDEFINED);
				return true;
			}

			// Only tokens that name or number an enum member succeed; the out entry is assigned on
			// every path, even on failure.
			bool success = Enum.TryParse(data.Trim('.'), out Ifc4x3Add2.IfcMechanicalFastenerTypeEnum v);
			result = new Entry<Ifc4x3Add2.IfcMechanicalFastenerTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, v);
			return success;
		}

		/// <summary>
		/// A fastener entry flagged Value with NOTDEFINED is written as ".NOTDEFINED.".
		/// </summary>
		public static string ToIfcString(this Entry<Ifc4x3Add2.IfcMechanicalFastenerTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null: return "$";
				case DataEntry.Inheritance: return "*";
				case DataEntry.Value: return data.Value != Ifc4x3Add2.IfcMechanicalFastenerTypeEnum.NULL ? "." + data.Value.ToString() + "." : "$";
				case DataEntry.Invalid:
				default: return "ERROR";
			}
		}

		/// <summary>
		/// Reads a medical device type token, reading "$" and "INLINE(-1)" as Null, "*" as
		/// Inheritance and ".." as NOTDEFINED.
		/// </summary>
		public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcMedicalDeviceTypeEnum> result)
		{
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)")
			{
				result = new Entry<Ifc4x3Add2.IfcMedicalDeviceTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcMedicalDeviceTypeEnum.NULL);
				return true;
			}
			if (data == "*")
			{
				result = new Entry<Ifc4x3Add2.IfcMedicalDeviceTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcMedicalDeviceTypeEnum.NULL);
				return true;
			}
			if (data == "..")
			{
				result = new Entry<Ifc4x3Add2.IfcMedicalDeviceTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcMedicalDeviceTypeEnum.NOTDEFINED);
				return true;
			}

			// Dots inside the text are kept, because Trim('.') touches only the ends, so ".A.B."
			// is tried as "A.B" and fails unless the enum has such a name.
			bool success = Enum.TryParse(data.Trim('.'), out Ifc4x3Add2.IfcMedicalDeviceTypeEnum v);
			result = new Entry<Ifc4x3Add2.IfcMedicalDeviceTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, v);
			return success;
		}

		/// <summary>
		/// Writes a medical device entry; the NULL check means a parsed ".NULL." and a real "$"
		/// give identical output.
		/// </summary>
		public static string ToIfcString(this Entry<Ifc4x3Add2.IfcMedicalDeviceTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null: return "$";
				case DataEntry.Inheritance: return "*";
				case DataEntry.Value: return data.Value != Ifc4x3Add2.IfcMedicalDeviceTypeEnum.NULL ? "." + data.Value.ToString() + "." : "$";
				case DataEntry.Invalid:
				default: return "ERROR";
			}
		}

		/// <summary>
		/// Reads a member type token. The return value is false only when the final parse fails.
		/// </summary>
		public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcMemberTypeEnum> result)
		{
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)")
			{
				result = new Entry<Ifc4x3Add2.IfcMemberTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcMemberTypeEnum.NULL);
				return true;
			}
			if (data == "*")
			{
				result = new Entry<Ifc4x3Add2.IfcMemberTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcMemberTypeEnum.NULL);
				return true;
			}
			if (data == "..")
			{
				result = new Entry<Ifc4x3Add2.IfcMemberTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcMemberTypeEnum.NOTDEFINED);
				return true;
			}

			// Parsing is exact on letter case, so ".notdefined." fails here, although ".." and
			// ".NOTDEFINED." both succeed.
			bool success = Enum.TryParse(data.Trim('.'), out Ifc4x3Add2.IfcMemberTypeEnum v);
			result = new Entry<Ifc4x3Add2.IfcMemberTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, v);
			return success;
		}

		/// <summary>
		/// Writes a member type entry by its flag. Only the Value case calls ToString on the enum.
		/// </summary>
		public static string ToIfcString(this Entry<Ifc4x3Add2.IfcMemberTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null: return "$";
				case DataEntry.Inheritance: return "*";
				case DataEntry.Value: return data.Value != Ifc4x3Add2.IfcMemberTypeEnum.NULL ? "." + data.Value.ToString() + "." : "$";
				case DataEntry.Invalid:
				default: return "ERROR";
			}
		}

		/// <summary>
		/// Reads a mobile telecommunications appliance type token with the shared marker rules.
		/// </summary>
		public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcMobileTelecommunicationsApplianceTypeEnum> result)
		{
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)")
			{
				result = new Entry<Ifc4x3Add2.IfcMobileTelecommunicationsApplianceTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcMobileTelecommunicationsApplianceTypeEnum.NULL);
				return true;
			}
			if (data == "*")
			{
				result = new Entry<Ifc4x3Add2.IfcMobileTelecommunicationsApplianceTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcMobileTelecommunicationsApplianceTypeEnum.NULL);
				return true;
			}
			if (data == "..")
			{
				result = new Entry<Ifc4x3Add2.IfcMobileTelecommunicationsApplianceTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcMobileTelecommunicationsApplianceTypeEnum.NOTDEFINED);
				return true;
			}

			// If a numeric token parses but matches no member, ToString in the writer prints the
			// number, so ".7." would come back as ".7.".
			bool success = Enum.TryParse(data.Trim('.'), out Ifc4x3Add2.IfcMobileTelecommunicationsApplianceTypeEnum v);
			result = new Entry<Ifc4x3Add2.IfcMobileTelecommunicationsApplianceTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, v);
			return success;
		}

		/// <summary>
		/// Writes a mobile telecommunications appliance entry. Invalid entries become "ERROR".
		/// </summary>
		public static string ToIfcString(this Entry<Ifc4x3Add2.IfcMobileTelecommunicationsApplianceTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null: return "$";
				case DataEntry.Inheritance: return "*";
				case DataEntry.Value: return data.Value != Ifc4x3Add2.IfcMobileTelecommunicationsApplianceTypeEnum.NULL ? "." + data.Value.ToString() + "." : "$";
				case DataEntry.Invalid:
				default: return "ERROR";
			}
		}

		/// <summary>
		/// Reads a mooring device type token. The "*" check compares the whole trimmed token, so
		/// "**" is not read as inherited and goes to Enum.TryParse, where it fails.
		/// </summary>
		public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcMooringDeviceTypeEnum> result)
		{
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)")
			{
				result = new Entry<Ifc4x3Add2.IfcMooringDeviceTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcMooringDeviceTypeEnum.NULL);
				return true;
			}
			if (data == "*")
			{
				result = new Entry<Ifc4x3Add2.IfcMooringDeviceTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcMooringDeviceTypeEnum.NULL);
				return true;
			}
			if (data == "..")
			{
				result = new Entry<Ifc4x3Add2.IfcMooringDeviceTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcMooringDeviceTypeEnum.NOTDEFINED);
				return true;
			}

			// The flag comes straight from the parse result: Value on success, Invalid otherwise.
			bool success = Enum.TryParse(data.Trim('.'), out Ifc4x3Add2.IfcMooringDeviceTypeEnum v);
			result = new Entry<Ifc4x3Add2.IfcMooringDeviceTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, v);
			return success;
		}

		/// <summary>
		/// Writes a mooring device entry. An Inheritance entry gives "*" whatever value it carries.
		/// </summary>
		public static string ToIfcString(this Entry<Ifc4x3Add2.IfcMooringDeviceTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null: return "$";
				case DataEntry.Inheritance: return "*";
				case DataEntry.Value: return data.Value != Ifc4x3Add2.IfcMooringDeviceTypeEnum.NULL ? "." + data.Value.ToString() + "." : "$";
				case DataEntry.Invalid:
				default: return "ERROR";
			}
		}

		/// <summary>
		/// Reads a motor connection type token. A null input throws at the first Trim instead of
		/// returning false.
		/// </summary>
		public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcMotorConnectionTypeEnum> result)
		{
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)")
			{
				result = new Entry<Ifc4x3Add2.IfcMotorConnectionTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcMotorConnectionTypeEnum.NULL);
				return true;
			}
			if (data == "*")
			{
				result = new Entry<Ifc4x3Add2.IfcMotorConnectionTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcMotorConnectionTypeEnum.NULL);
				return true;
			}
			if (data == "..")
			{
				result = new Entry<Ifc4x3Add2.IfcMotorConnectionTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcMotorConnectionTypeEnum.NOTDEFINED);
				return true;
			}

			// Enum.TryParse does not require the dots, so a bare "NOTDEFINED" without them is also
			// accepted as a Value.
			bool success = Enum.TryParse(data.Trim('.'), out Ifc4x3Add2.IfcMotorConnectionTypeEnum v);
			result = new Entry<Ifc4x3Add2.IfcMotorConnectionTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, v);
			return success;
		}

		/// <summary>
		/// Writes a motor connection entry. Output always wraps a Value in dots, even when the
		/// input had none.
		/// </summary>
		public static string ToIfcString(this Entry<Ifc4x3Add2.IfcMotorConnectionTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null: return "$";
				case DataEntry.Inheritance: return "*";
				case DataEntry.Value: return data.Value != Ifc4x3Add2.IfcMotorConnectionTypeEnum.NULL ? "." + data.Value.ToString() + "." : "$";
				case DataEntry.Invalid:
				default: return "ERROR";
			}
		}

		/// <summary>
		/// Reads a navigation element type token with the shared marker rules.
		/// </summary>
		public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcNavigationElementTypeEnum> result)
		{
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)")
			{
				result = new Entry<Ifc4x3Add2.IfcNavigationElementTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcNavigationElementTypeEnum.NULL);
				return true;
			}
			if (data == "*")
			{
				result = new Entry<Ifc4x3Add2.IfcNavigationElementTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcNavigationElementTypeEnum.NULL);
				return true;
			}
			if (data == "..")
			{
				result = new Entry<Ifc4x3Add2.IfcNavigationElementTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcNavigationElementTypeEnum.NOTDEFINED);
				return true;
			}

			// Surrounding dots are optional on input; both ".NOTDEFINED." and "NOTDEFINED" give
			// the same Value entry.
			bool success = Enum.TryParse(data.Trim('.'), out Ifc4x3Add2.IfcNavigationElementTypeEnum v);
			result = new Entry<Ifc4x3Add2.IfcNavigationElementTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, v);
			return success;
		}

		/// <summary>
		/// Writes a navigation element entry. Null and a Value holding NULL both print "$".
		/// </summary>
		public static string ToIfcString(this Entry<Ifc4x3Add2.IfcNavigationElementTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null: return "$";
				case DataEntry.Inheritance: return "*";
				case DataEntry.Value: return data.Value != Ifc4x3Add2.IfcNavigationElementTypeEnum.NULL ? "." + data.Value.ToString() + "." : "$";
				case DataEntry.Invalid:
				default: return "ERROR";
			}
		}

		/// <summary>
		/// Reads an objective token with the same null, inheritance and ".." handling as the other
		/// type readers.
		/// </summary>
		public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcObjectiveEnum> result)
		{
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)")
			{
				result = new Entry<Ifc4x3Add2.IfcObjectiveEnum>(DataEntry.Null, Ifc4x3Add2.IfcObjectiveEnum.NULL);
				return true;
			}
			if (data == "*")
			{
				result = new Entry<Ifc4x3Add2.IfcObjectiveEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcObjectiveEnum.NULL);
				return true;
			}
			if (data == "..")
			{
				result = new Entry<Ifc4x3Add2.IfcObjectiveEnum>(DataEntry.Value, Ifc4x3Add2.IfcObjectiveEnum.NOTDEFINED);
				return true;
			}

			// A failed parse still stores v in the entry, but with the Invalid flag, which makes
			// the writer print "ERROR".
			bool success = Enum.TryParse(data.Trim('.'), out Ifc4x3Add2.IfcObjectiveEnum v);
			result = new Entry<Ifc4x3Add2.IfcObjectiveEnum>(success ? DataEntry.Value : DataEntry.Invalid, v);
			return success;
		}

		/// <summary>
		/// Writes an objective entry by its flag, falling back to "ERROR".
		/// </summary>
		public static string ToIfcString(this Entry<Ifc4x3Add2.IfcObjectiveEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null: return "$";
				case DataEntry.Inheritance: return "*";
				case DataEntry.Value: return data.Value != Ifc4x3Add2.IfcObjectiveEnum.NULL ? "." + data.Value.ToString() + "." : "$";
				case DataEntry.Invalid:
				default: return "ERROR";
			}
		}

		/// <summary>
		/// Reads an occupant type token. The out entry is set on every return path.
		/// </summary>
		public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcOccupantTypeEnum> result)
		{
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)")
			{
				result = new Entry<Ifc4x3Add2.IfcOccupantTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcOccupantTypeEnum.NULL);
				return true;
			}
			if (data == "*")
			{
				result = new Entry<Ifc4x3Add2.IfcOccupantTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcOccupantTypeEnum.NULL);
				return true;
			}
			if (data == "..")
			{
				result = new Entry<Ifc4x3Add2.IfcOccupantTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcOccupantTypeEnum.NOTDEFINED);
				return true;
			}

			// Any leftover whitespace between the dots, as in ". X .", is handed to Enum.TryParse.
			bool success = Enum.TryParse(data.Trim('.'), out Ifc4x3Add2.IfcOccupantTypeEnum v);
			result = new Entry<Ifc4x3Add2.IfcOccupantTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, v);
			return success;
		}

		/// <summary>
		/// Writes an occupant entry; a Value entry becomes the dotted name unless it holds NULL.
		/// </summary>
		public static string ToIfcString(this Entry<Ifc4x3Add2.IfcOccupantTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null: return "$";
				case DataEntry.Inheritance: return "*";
				case DataEntry.Value: return data.Value != Ifc4x3Add2.IfcOccupantTypeEnum.NULL ? "." + data.Value.ToString() + "." : "$";
				case DataEntry.Invalid:
				default: return "ERROR";
			}
		}

		/// <summary>
		/// Reads an opening element type token with the shared marker rules.
		/// </summary>
		public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcOpeningElementTypeEnum> result)
		{
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)")
			{
				result = new Entry<Ifc4x3Add2.IfcOpeningElementTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcOpeningElementTypeEnum.NULL);
				return true;
			}
			if (data == "*")
			{
				result = new Entry<Ifc4x3Add2.IfcOpeningElementTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcOpeningElementTypeEnum.NULL);
				return true;
			}
			if (data == "..")
			{
				result = new Entry<Ifc4x3Add2.IfcOpeningElementTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcOpeningElementTypeEnum.NOTDEFINED);
				return true;
			}

			// The parse step runs only after all three marker checks have failed.
			bool success = Enum.TryParse(data.Trim('.'), out Ifc4x3Add2.IfcOpeningElementTypeEnum v);
			result = new Entry<Ifc4x3Add2.IfcOpeningElementTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, v);
			return success;
		}

		/// <summary>
		/// Writes an opening element entry. A flag outside the listed cases takes the default
		/// branch and gives "ERROR".
		/// </summary>
		public static string ToIfcString(this Entry<Ifc4x3Add2.IfcOpeningElementTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null: return "$";
				case DataEntry.Inheritance: return "*";
				case DataEntry.Value: return data.Value != Ifc4x3Add2.IfcOpeningElementTypeEnum.NULL ? "." + data.Value.ToString() + "." : "$";
				case DataEntry.Invalid:
				default: return "ERROR";
			}
		}

		/// <summary>
		/// Reads an outlet type token; ".." and ".NOTDEFINED." give equal entries.
		/// </summary>
		public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcOutletTypeEnum> result)
		{
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)")
			{
				result = new Entry<Ifc4x3Add2.IfcOutletTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcOutletTypeEnum.NULL);
				return true;
			}
			if (data == "*")
			{
				result = new Entry<Ifc4x3Add2.IfcOutletTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcOutletTypeEnum.NULL);
				return true;
			}
			if (data == "..")
			{
				result = new Entry<Ifc4x3Add2.IfcOutletTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcOutletTypeEnum.NOTDEFINED);
				return true;
			}

			// A successful parse returns true with a Value flag; a failed one returns false with
			// an Invalid flag.
			bool success = Enum.TryParse(data.Trim('.'), out Ifc4x3Add2.IfcOutletTypeEnum v);
			result = new Entry<Ifc4x3Add2.IfcOutletTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, v);
			return success;
		}

		/// <summary>
		/// Writes an outlet entry using the same flag-to-token mapping as the other writers.
		/// </summary>
		public static string ToIfcString(this Entry<Ifc4x3Add2.IfcOutletTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null: return "$";
				case DataEntry.Inheritance: return "*";
				case DataEntry.Value: return data.Value != Ifc4x3Add2.IfcOutletTypeEnum.NULL ? "." + data.Value.ToString() + "." : "$";
				case DataEntry.Invalid:
				default: return "ERROR";
			}
		}

		/// <summary>
		/// Reads a pavement type token. "INLINE(-1)" must match exactly, apart from surrounding
		/// whitespace, to be read as Null.
		/// </summary>
		public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcPavementTypeEnum> result)
		{
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)")
			{
				result = new Entry<Ifc4x3Add2.IfcPavementTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcPavementTypeEnum.NULL);
				return true;
			}
			if (data == "*")
			{
				result = new Entry<Ifc4x3Add2.IfcPavementTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcPavementTypeEnum.NULL);
				return true;
			}
			if (data == "..")
			{
				result = new Entry<Ifc4x3Add2.IfcPavementTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcPavementTypeEnum.NOTDEFINED);
				return true;
			}

			// Text such as "INLINE(-2)" is not a marker and reaches this parse, where it fails as
			// Invalid.
			bool success = Enum.TryParse(data.Trim('.'), out Ifc4x3Add2.IfcPavementTypeEnum v);
			result = new Entry<Ifc4x3Add2.IfcPavementTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, v);
			return success;
		}

		/// <summary>
		/// Writes a pavement entry. Inheritance entries print "*".
		/// </summary>
		public static string ToIfcString(this Entry<Ifc4x3Add2.IfcPavementTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null: return "$";
				case DataEntry.Inheritance: return "*";
				case DataEntry.Value: return data.Value != Ifc4x3Add2.IfcPavementTypeEnum.NULL ? "." + data.Value.ToString() + "." : "$";
				case DataEntry.Invalid:
				default: return "ERROR";
			}
		}

		/// <summary>
		/// Reads a performance history type token with the shared marker rules, including ".." as
		/// NOTDEFINED.
		/// </summary>
		public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcPerformanceHistoryTypeEnum> result)
		{
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)")
			{
				result = new Entry<Ifc4x3Add2.IfcPerformanceHistoryTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcPerformanceHistoryTypeEnum.NULL);
				return true;
			}
			if (data == "*")
			{
				result = new Entry<Ifc4x3Add2.IfcPerformanceHistoryTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcPerformanceHistoryTypeEnum.NULL);
				return true;
			}
			if (data == "..")
			{
				result = new Entry<Ifc4x3Add2.IfcPerformanceHistoryTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcPerformanceHistoryTypeEnum.NOTDEFINED);
				return true;
			}

			// Case-sensitive parse after dot stripping; a failure leaves an Invalid entry and a
			// false return.
			bool success = Enum.TryParse(data.Trim('.'), out Ifc4x3Add2.IfcPerformanceHistoryTypeEnum v);
			result = new Entry<Ifc4x3Add2.IfcPerformanceHistoryTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, v);
			return success;
		}
	}
}
