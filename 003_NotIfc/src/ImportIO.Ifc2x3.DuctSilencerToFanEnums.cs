/*
 * Converts between IFC text tokens and Entry wrappers for sixteen Ifc2x3 enumeration types, with
 * one TryFromIfcString and one ToIfcString extension per type. Reading trims whitespace and maps
 * '$' or 'INLINE(-1)' to a Null entry and '*' to an Inheritance entry. In every parser but the
 * element composition one, '..' maps to NOTDEFINED. Any other token has its dots stripped and goes
 * through Enum.TryParse, and a failure is marked Invalid. Writing reverses this, and the methods
 * share no state, so they can be called in any order.
 */
using System;

namespace NotIfc
{
	public static partial class ImportIO
	{
		/// <summary>
		/// Parses one attribute token into an entry. It returns true for the Null, Inheritance and
		/// NOTDEFINED shortcuts and for any text Enum.TryParse accepts. Otherwise it returns false,
		/// but result is still assigned, marked Invalid.
		/// </summary>
		public static bool TryFromIfcString (this string data, out Entry<Ifc2x3.IfcDuctSilencerTypeEnum> result)
		{
			// Whitespace is removed first so the exact comparisons below also match padded tokens
			// such as ' $ '. A null string throws here instead of returning false.
			data = data.Trim ();

			// Both spellings become a Null entry holding the NULL member, so they cannot be told
			// apart after parsing, and both write back as '$'.
			if (data == "$" || data == "INLINE(-1)") {
				result = new Entry<Ifc2x3.IfcDuctSilencerTypeEnum> (DataEntry.Null, Ifc2x3.IfcDuctSilencerTypeEnum.NULL);
				return true;
			}

			// NULL is only a placeholder here: ToIfcString switches on Data first and writes '*'
			// whatever Value holds.
			if (data == "*") {
				result = new Entry<Ifc2x3.IfcDuctSilencerTypeEnum> (DataEntry.Inheritance, Ifc2x3.IfcDuctSilencerTypeEnum.NULL);
				return true;
			}

			// This must run before the general parse, because Trim('.') would turn '..' into an
			// empty string. Enum.TryParse rejects that, so without this branch an empty enum token
			// would come back Invalid instead of NOTDEFINED.
			if (data == "..") {
				result = new Entry<Ifc2x3.IfcDuctSilencerTypeEnum> (DataEntry.Value, Ifc2x3.IfcDuctSilencerTypeEnum.NOTDEFINED);
				return true;
			}

			// Trim('.') strips every leading and trailing dot, so '.NOTDEFINED.' and
			// '..NOTDEFINED...' both become 'NOTDEFINED'. This Enum.TryParse overload is
			// case-sensitive and also accepts plain integers, so '.3.' succeeds with numeric value
			// 3 even if no member has that value.
			var parsed = Enum.TryParse (data.Trim ('.'), out Ifc2x3.IfcDuctSilencerTypeEnum enm);
			// On failure enm is the enum's default, numeric 0, and is stored alongside Invalid.
			// Callers must check the return value or Data rather than trust Value alone.
			result = new Entry<Ifc2x3.IfcDuctSilencerTypeEnum> (parsed ? DataEntry.Value : DataEntry.Invalid, enm);
			return parsed;
		}
		
		/// <summary>
		/// Writes an entry back as a token. The switch keys on Data, so the stored Value only
		/// matters for Value entries.
		/// </summary>
		public static string ToIfcString (this Entry<Ifc2x3.IfcDuctSilencerTypeEnum> data)
		{
			switch (data.Data) {
			case DataEntry.Null:
				return "$";
			case DataEntry.Inheritance:
				return "*";
			case DataEntry.Value:
				// A Value entry becomes its name between dots, so NOTDEFINED gives '.NOTDEFINED.'
				// unless its numeric value is 0. Numeric 0 gives '$', the same token as Null, so
				// such an entry reads back as Null, not Value. An undefined number prints as
				// digits, for example '.3.'.
				return data.Value != 0 ? "." + data.Value + "." : "$";
			// Invalid and any Data value not listed above fall through to 'ERROR'. None of the
			// parser's shortcut branches handles that token, so callers have to look for it.
			case DataEntry.Invalid:
			default:
				return "ERROR";
			}
		}
		/// <summary>
		/// Same order of checks as the parser above: trim, then the Null tokens, '*', '..', and
		/// finally a name parse. For example, '  .NOTDEFINED. ' ends as a Value entry and returns
		/// true.
		/// </summary>
		public static bool TryFromIfcString (this string data, out Entry<Ifc2x3.IfcElectricApplianceTypeEnum> result)
		{
			data = data.Trim ();

			if (data == "$" || data == "INLINE(-1)") {
				result = new Entry<Ifc2x3.IfcElectricApplianceTypeEnum> (DataEntry.Null, Ifc2x3.IfcElectricApplianceTypeEnum.NULL);
				return true;
			}

			if (data == "*") {
				result = new Entry<Ifc2x3.IfcElectricApplianceTypeEnum> (DataEntry.Inheritance, Ifc2x3.IfcElectricApplianceTypeEnum.NULL);
				return true;
			}

			if (data == "..") {
				result = new Entry<Ifc2x3.IfcElectricApplianceTypeEnum> (DataEntry.Value, Ifc2x3.IfcElectricApplianceTypeEnum.NOTDEFINED);
				return true;
			}

			// A lower-case token such as '.notdefined.' fails this case-sensitive parse and yields
			// Invalid with numeric 0 and a false return.
			var parsed = Enum.TryParse (data.Trim ('.'), out Ifc2x3.IfcElectricApplianceTypeEnum enm);
			result = new Entry<Ifc2x3.IfcElectricApplianceTypeEnum> (parsed ? DataEntry.Value : DataEntry.Invalid, enm);
			return parsed;
		}
		
		/// <summary>
		/// For '$', '*' and any non-zero Value, the text written here parses back through the
		/// method above to the same Data.
		/// </summary>
		public static string ToIfcString (this Entry<Ifc2x3.IfcElectricApplianceTypeEnum> data)
		{
			switch (data.Data) {
			case DataEntry.Null:
				return "$";
			case DataEntry.Inheritance:
				return "*";
			case DataEntry.Value:
				return data.Value != 0 ? "." + data.Value + "." : "$";
			case DataEntry.Invalid:
			default:
				return "ERROR";
			}
		}
		public static bool TryFromIfcString (this string data, out Entry<Ifc2x3.IfcElectricCurrentEnum> result)
		{
			data = data.Trim ();

			// These early exits test distinct tokens, so their order among themselves does not
			// matter. Moving them after the general parse would, though: '$' and '*' survive
			// Trim('.') unchanged and fail Enum.TryParse, which turns them Invalid.
			if (data == "$" || data == "INLINE(-1)") {
				result = new Entry<Ifc2x3.IfcElectricCurrentEnum> (DataEntry.Null, Ifc2x3.IfcElectricCurrentEnum.NULL);
				return true;
			}

			if (data == "*") {
				result = new Entry<Ifc2x3.IfcElectricCurrentEnum> (DataEntry.Inheritance, Ifc2x3.IfcElectricCurrentEnum.NULL);
				return true;
			}

			if (data == "..") {
				result = new Entry<Ifc2x3.IfcElectricCurrentEnum> (DataEntry.Value, Ifc2x3.IfcElectricCurrentEnum.NOTDEFINED);
				return true;
			}

			// Enum.TryParse also accepts a comma-separated list of member names and combines their
			// values by bitwise OR, so such a list parses as one Value entry.
			var parsed = Enum.TryParse (data.Trim ('.'), out Ifc2x3.IfcElectricCurrentEnum enm);
			result = new Entry<Ifc2x3.IfcElectricCurrentEnum> (parsed ? DataEntry.Value : DataEntry.Invalid, enm);
			return parsed;
		}
		
		/// <summary>
		/// Writer for the electric current entry. Its output follows the same mapping as the
		/// writers above.
		/// </summary>
		public static string ToIfcString (this Entry<Ifc2x3.IfcElectricCurrentEnum> data)
		{
			switch (data.Data) {
			case DataEntry.Null:
				return "$";
			case DataEntry.Inheritance:
				return "*";
			case DataEntry.Value:
				return data.Value != 0 ? "." + data.Value + "." : "$";
			case DataEntry.Invalid:
			default:
				return "ERROR";
			}
		}
		public static bool TryFromIfcString (this string data, out Entry<Ifc2x3.IfcElectricDistributionPointFunctionEnum> result)
		{
			data = data.Trim ();

			// 'INLINE(-1)' is compared only after trimming and must match exactly, so any other
			// casing or spacing inside it falls through to the name parse and fails.
			if (data == "$" || data == "INLINE(-1)") {
				result = new Entry<Ifc2x3.IfcElectricDistributionPointFunctionEnum> (DataEntry.Null, Ifc2x3.IfcElectricDistributionPointFunctionEnum.NULL);
				return true;
			}

			if (data == "*") {
				result = new Entry<Ifc2x3.IfcElectricDistributionPointFunctionEnum> (DataEntry.Inheritance, Ifc2x3.IfcElectricDistributionPointFunctionEnum.NULL);
				return true;
			}

			if (data == "..") {
				result = new Entry<Ifc2x3.IfcElectricDistributionPointFunctionEnum> (DataEntry.Value, Ifc2x3.IfcElectricDistributionPointFunctionEnum.NOTDEFINED);
				return true;
			}

			// The dots are only stripped from the ends, so a token with a dot in the middle keeps
			// it and fails the parse.
			var parsed = Enum.TryParse (data.Trim ('.'), out Ifc2x3.IfcElectricDistributionPointFunctionEnum enm);
			result = new Entry<Ifc2x3.IfcElectricDistributionPointFunctionEnum> (parsed ? DataEntry.Value : DataEntry.Invalid, enm);
			return parsed;
		}
		
		/// <summary>
		/// Writer for the distribution point function entry. A Value entry reaching here with
		/// numeric 0, for example one built from a failed parse but relabelled Value, is written as
		/// '$'.
		/// </summary>
		public static string ToIfcString (this Entry<Ifc2x3.IfcElectricDistributionPointFunctionEnum> data)
		{
			switch (data.Data) {
			case DataEntry.Null:
				return "$";
			case DataEntry.Inheritance:
				return "*";
			case DataEntry.Value:
				return data.Value != 0 ? "." + data.Value + "." : "$";
			case DataEntry.Invalid:
			default:
				return "ERROR";
			}
		}
		public static bool TryFromIfcString (this string data, out Entry<Ifc2x3.IfcElectricFlowStorageDeviceTypeEnum> result)
		{
			// data is a by-value string parameter, so reassigning it to the trimmed text leaves
			// the caller's string unchanged.
			data = data.Trim ();

			if (data == "$" || data == "INLINE(-1)") {
				result = new Entry<Ifc2x3.IfcElectricFlowStorageDeviceTypeEnum> (DataEntry.Null, Ifc2x3.IfcElectricFlowStorageDeviceTypeEnum.NULL);
				return true;
			}

			if (data == "*") {
				result = new Entry<Ifc2x3.IfcElectricFlowStorageDeviceTypeEnum> (DataEntry.Inheritance, Ifc2x3.IfcElectricFlowStorageDeviceTypeEnum.NULL);
				return true;
			}

			if (data == "..") {
				result = new Entry<Ifc2x3.IfcElectricFlowStorageDeviceTypeEnum> (DataEntry.Value, Ifc2x3.IfcElectricFlowStorageDeviceTypeEnum.NOTDEFINED);
				return true;
			}

			var parsed = Enum.TryParse (data.Trim ('.'), out Ifc2x3.IfcElectricFlowStorageDeviceTypeEnum enm);
			result = new Entry<Ifc2x3.IfcElectricFlowStorageDeviceTypeEnum> (parsed ? DataEntry.Value : DataEntry.Invalid, enm);
			// true is returned only when Enum.TryParse succeeded, which matches the Data chosen on
			// the line above.
			return parsed;
		}
		
		public static string ToIfcString (this Entry<Ifc2x3.IfcElectricFlowStorageDeviceTypeEnum> data)
		{
			switch (data.Data) {
			case DataEntry.Null:
				return "$";
			case DataEntry.Inheritance:
				return "*";
			case DataEntry.Value:
				// The literal 0 converts implicitly to any enum type in C#, so this compares the
				// stored member's numeric value against zero without a cast.
				return data.Value != 0 ? "." + data.Value + "." : "$";
			case DataEntry.Invalid:
			default:
				return "ERROR";
			}
		}
		/// <summary>
		/// Parser for the generator type enum. A bare name without dots, such as 'NOTDEFINED', also
		/// parses, because Trim('.') leaves it unchanged.
		/// </summary>
		public static bool TryFromIfcString (this string data, out Entry<Ifc2x3.IfcElectricGeneratorTypeEnum> result)
		{
			data = data.Trim ();

			if (data == "$" || data == "INLINE(-1)") {
				result = new Entry<Ifc2x3.IfcElectricGeneratorTypeEnum> (DataEntry.Null, Ifc2x3.IfcElectricGeneratorTypeEnum.NULL);
				return true;
			}

			if (data == "*") {
				result = new Entry<Ifc2x3.IfcElectricGeneratorTypeEnum> (DataEntry.Inheritance, Ifc2x3.IfcElectricGeneratorTypeEnum.NULL);
				return true;
			}

			if (data == "..") {
				result = new Entry<Ifc2x3.IfcElectricGeneratorTypeEnum> (DataEntry.Value, Ifc2x3.IfcElectricGeneratorTypeEnum.NOTDEFINED);
				return true;
			}

			var parsed = Enum.TryParse (data.Trim ('.'), out Ifc2x3.IfcElectricGeneratorTypeEnum enm);
			result = new Entry<Ifc2x3.IfcElectricGeneratorTypeEnum> (parsed ? DataEntry.Value : DataEntry.Invalid, enm);
			// Callers can branch on this bool alone. The Null, Inheritance and NOTDEFINED cases
			// have already returned true above.
			return parsed;
		}
		
		/// <summary>
		/// Writer for the generator type entry. Concatenating data.Value calls the enum's ToString,
		/// which yields the member name for defined values.
		/// </summary>
		public static string ToIfcString (this Entry<Ifc2x3.IfcElectricGeneratorTypeEnum> data)
		{
			switch (data.Data) {
			case DataEntry.Null:
				return "$";
			case DataEntry.Inheritance:
				return "*";
			case DataEntry.Value:
				return data.Value != 0 ? "." + data.Value + "." : "$";
			case DataEntry.Invalid:
			default:
				return "ERROR";
			}
		}
		/// <summary>
		/// Parser for the heater type enum. Empty or all-whitespace input trims to '', skips every
		/// shortcut and fails Enum.TryParse, so it returns false.
		/// </summary>
		public static bool TryFromIfcString (this string data, out Entry<Ifc2x3.IfcElectricHeaterTypeEnum> result)
		{
			data = data.Trim ();

			if (data == "$" || data == "INLINE(-1)") {
				result = new Entry<Ifc2x3.IfcElectricHeaterTypeEnum> (DataEntry.Null, Ifc2x3.IfcElectricHeaterTypeEnum.NULL);
				return true;
			}

			if (data == "*") {
				result = new Entry<Ifc2x3.IfcElectricHeaterTypeEnum> (DataEntry.Inheritance, Ifc2x3.IfcElectricHeaterTypeEnum.NULL);
				return true;
			}

			if (data == "..") {
				result = new Entry<Ifc2x3.IfcElectricHeaterTypeEnum> (DataEntry.Value, Ifc2x3.IfcElectricHeaterTypeEnum.NOTDEFINED);
				return true;
			}

			var parsed = Enum.TryParse (data.Trim ('.'), out Ifc2x3.IfcElectricHeaterTypeEnum enm);
			result = new Entry<Ifc2x3.IfcElectricHeaterTypeEnum> (parsed ? DataEntry.Value : DataEntry.Invalid, enm);
			return parsed;
		}
		
		/// <summary>
		/// Writer for the heater type entry. Null and Inheritance ignore Value entirely.
		/// </summary>
		public static string ToIfcString (this Entry<Ifc2x3.IfcElectricHeaterTypeEnum> data)
		{
			switch (data.Data) {
			case DataEntry.Null:
				return "$";
			case DataEntry.Inheritance:
				return "*";
			case DataEntry.Value:
				return data.Value != 0 ? "." + data.Value + "." : "$";
			case DataEntry.Invalid:
			default:
				return "ERROR";
			}
		}
		/// <summary>
		/// Parser for the motor type enum. A token like '.3.' is accepted as numeric value 3, and
		/// the writer later prints it back as '.3.' if no member has that value.
		/// </summary>
		public static bool TryFromIfcString (this string data, out Entry<Ifc2x3.IfcElectricMotorTypeEnum> result)
		{
			data = data.Trim ();

			if (data == "$" || data == "INLINE(-1)") {
				result = new Entry<Ifc2x3.IfcElectricMotorTypeEnum> (DataEntry.Null, Ifc2x3.IfcElectricMotorTypeEnum.NULL);
				return true;
			}

			if (data == "*") {
				result = new Entry<Ifc2x3.IfcElectricMotorTypeEnum> (DataEntry.Inheritance, Ifc2x3.IfcElectricMotorTypeEnum.NULL);
				return true;
			}

			if (data == "..") {
				result = new Entry<Ifc2x3.IfcElectricMotorTypeEnum> (DataEntry.Value, Ifc2x3.IfcElectricMotorTypeEnum.NOTDEFINED);
				return true;
			}

			var parsed = Enum.TryParse (data.Trim ('.'), out Ifc2x3.IfcElectricMotorTypeEnum enm);
			result = new Entry<Ifc2x3.IfcElectricMotorTypeEnum> (parsed ? DataEntry.Value : DataEntry.Invalid, enm);
			return parsed;
		}
		
		/// <summary>
		/// Writer for the motor type entry. An entry whose Data is Invalid always yields 'ERROR',
		/// even if Value holds a real member.
		/// </summary>
		public static string ToIfcString (this Entry<Ifc2x3.IfcElectricMotorTypeEnum> data)
		{
			switch (data.Data) {
			case DataEntry.Null:
				return "$";
			case DataEntry.Inheritance:
				return "*";
			case DataEntry.Value:
				return data.Value != 0 ? "." + data.Value + "." : "$";
			case DataEntry.Invalid:
			default:
				return "ERROR";
			}
		}
		/// <summary>
		/// Parser for the time control type enum. Its flow matches the others: the three shortcuts,
		/// then a dot-stripped name parse.
		/// </summary>
		public static bool TryFromIfcString (this string data, out Entry<Ifc2x3.IfcElectricTimeControlTypeEnum> result)
		{
			data = data.Trim ();

			if (data == "$" || data == "INLINE(-1)") {
				result = new Entry<Ifc2x3.IfcElectricTimeControlTypeEnum> (DataEntry.Null, Ifc2x3.IfcElectricTimeControlTypeEnum.NULL);
				return true;
			}

			if (data == "*") {
				result = new Entry<Ifc2x3.IfcElectricTimeControlTypeEnum> (DataEntry.Inheritance, Ifc2x3.IfcElectricTimeControlTypeEnum.NULL);
				return true;
			}

			if (data == "..") {
				result = new Entry<Ifc2x3.IfcElectricTimeControlTypeEnum> (DataEntry.Value, Ifc2x3.IfcElectricTimeControlTypeEnum.NOTDEFINED);
				return true;
			}

			var parsed = Enum.TryParse (data.Trim ('.'), out Ifc2x3.IfcElectricTimeControlTypeEnum enm);
			result = new Entry<Ifc2x3.IfcElectricTimeControlTypeEnum> (parsed ? DataEntry.Value : DataEntry.Invalid, enm);
			return parsed;
		}
		
		/// <summary>
		/// Writer for the time control type entry.
		/// </summary>
		public static string ToIfcString (this Entry<Ifc2x3.IfcElectricTimeControlTypeEnum> data)
		{
			switch (data.Data) {
			case DataEntry.Null:
				return "$";
			case DataEntry.Inheritance:
				return "*";
			case DataEntry.Value:
				return data.Value != 0 ? "." + data.Value + "." : "$";
			case DataEntry.Invalid:
			default:
				return "ERROR";
			}
		}
		/// <summary>
		/// Parser for the element assembly type enum. The '..' shortcut stores NOTDEFINED as a
		/// Value entry, so it writes back as '.NOTDEFINED.' unless that member is numeric 0.
		/// </summary>
		public static bool TryFromIfcString (this string data, out Entry<Ifc2x3.IfcElementAssemblyTypeEnum> result)
		{
			data = data.Trim ();

			if (data == "$" || data == "INLINE(-1)") {
				result = new Entry<Ifc2x3.IfcElementAssemblyTypeEnum> (DataEntry.Null, Ifc2x3.IfcElementAssemblyTypeEnum.NULL);
				return true;
			}

			if (data == "*") {
				result = new Entry<Ifc2x3.IfcElementAssemblyTypeEnum> (DataEntry.Inheritance, Ifc2x3.IfcElementAssemblyTypeEnum.NULL);
				return true;
			}

			if (data == "..") {
				result = new Entry<Ifc2x3.IfcElementAssemblyTypeEnum> (DataEntry.Value, Ifc2x3.IfcElementAssemblyTypeEnum.NOTDEFINED);
				return true;
			}

			var parsed = Enum.TryParse (data.Trim ('.'), out Ifc2x3.IfcElementAssemblyTypeEnum enm);
			result = new Entry<Ifc2x3.IfcElementAssemblyTypeEnum> (parsed ? DataEntry.Value : DataEntry.Invalid, enm);
			return parsed;
		}
		
		/// <summary>
		/// Writer for the element assembly type entry.
		/// </summary>
		public static string ToIfcString (this Entry<Ifc2x3.IfcElementAssemblyTypeEnum> data)
		{
			switch (data.Data) {
			case DataEntry.Null:
				return "$";
			case DataEntry.Inheritance:
				return "*";
			case DataEntry.Value:
				return data.Value != 0 ? "." + data.Value + "." : "$";
			case DataEntry.Invalid:
			default:
				return "ERROR";
			}
		}
		/// <summary>
		/// Unlike the other parsers in this class, this one has no '..' branch. '..' therefore
		/// trims to an empty string, fails Enum.TryParse and returns false with an Invalid entry.
		/// </summary>
		public static bool TryFromIfcString (this string data, out Entry<Ifc2x3.IfcElementCompositionEnum> result)
		{
			data = data.Trim ();

			if (data == "$" || data == "INLINE(-1)") {
				result = new Entry<Ifc2x3.IfcElementCompositionEnum> (DataEntry.Null, Ifc2x3.IfcElementCompositionEnum.NULL);
				return true;
			}

			if (data == "*") {
				result = new Entry<Ifc2x3.IfcElementCompositionEnum> (DataEntry.Inheritance, Ifc2x3.IfcElementCompositionEnum.NULL);
				return true;
			}

			// Only Null, Inheritance and successfully named or numeric tokens reach a true result
			// for this enum.
			var parsed = Enum.TryParse (data.Trim ('.'), out Ifc2x3.IfcElementCompositionEnum enm);
			result = new Entry<Ifc2x3.IfcElementCompositionEnum> (parsed ? DataEntry.Value : DataEntry.Invalid, enm);
			return parsed;
		}
		
		/// <summary>
		/// Writer for the element composition entry. Its mapping is the same as the other writers
		/// even though its parser handles '..' differently.
		/// </summary>
		public static string ToIfcString (this Entry<Ifc2x3.IfcElementCompositionEnum> data)
		{
			switch (data.Data) {
			case DataEntry.Null:
				return "$";
			case DataEntry.Inheritance:
				return "*";
			case DataEntry.Value:
				return data.Value != 0 ? "." + data.Value + "." : "$";
			case DataEntry.Invalid:
			default:
				return "ERROR";
			}
		}
		/// <summary>
		/// Parser for the energy sequence enum, with the same trim, shortcut and name-parse order
		/// as the others.
		/// </summary>
		public static bool TryFromIfcString (this string data, out Entry<Ifc2x3.IfcEnergySequenceEnum> result)
		{
			data = data.Trim ();

			if (data == "$" || data == "INLINE(-1)") {
				result = new Entry<Ifc2x3.IfcEnergySequenceEnum> (DataEntry.Null, Ifc2x3.IfcEnergySequenceEnum.NULL);
				return true;
			}

			if (data == "*") {
				result = new Entry<Ifc2x3.IfcEnergySequenceEnum> (DataEntry.Inheritance, Ifc2x3.IfcEnergySequenceEnum.NULL);
				return true;
			}

			if (data == "..") {
				result = new Entry<Ifc2x3.IfcEnergySequenceEnum> (DataEntry.Value, Ifc2x3.IfcEnergySequenceEnum.NOTDEFINED);
				return true;
			}

			var parsed = Enum.TryParse (data.Trim ('.'), out Ifc2x3.IfcEnergySequenceEnum enm);
			result = new Entry<Ifc2x3.IfcEnergySequenceEnum> (parsed ? DataEntry.Value : DataEntry.Invalid, enm);
			return parsed;
		}
		
		/// <summary>
		/// Writer for the energy sequence entry.
		/// </summary>
		public static string ToIfcString (this Entry<Ifc2x3.IfcEnergySequenceEnum> data)
		{
			switch (data.Data) {
			case DataEntry.Null:
				return "$";
			case DataEntry.Inheritance:
				return "*";
			case DataEntry.Value:
				return data.Value != 0 ? "." + data.Value + "." : "$";
			case DataEntry.Invalid:
			default:
				return "ERROR";
			}
		}
		/// <summary>
		/// Parser for the environmental impact category enum. Leading and trailing whitespace is
		/// stripped before the dots, so ' .NOTDEFINED. ' works, but '. NOTDEFINED .' does not match
		/// any shortcut.
		/// </summary>
		public static bool TryFromIfcString (this string data, out Entry<Ifc2x3.IfcEnvironmentalImpactCategoryEnum> result)
		{
			data = data.Trim ();

			if (data == "$" || data == "INLINE(-1)") {
				result = new Entry<Ifc2x3.IfcEnvironmentalImpactCategoryEnum> (DataEntry.Null, Ifc2x3.IfcEnvironmentalImpactCategoryEnum.NULL);
				return true;
			}

			if (data == "*") {
				result = new Entry<Ifc2x3.IfcEnvironmentalImpactCategoryEnum> (DataEntry.Inheritance, Ifc2x3.IfcEnvironmentalImpactCategoryEnum.NULL);
				return true;
			}

			if (data == "..") {
				result = new Entry<Ifc2x3.IfcEnvironmentalImpactCategoryEnum> (DataEntry.Value, Ifc2x3.IfcEnvironmentalImpactCategoryEnum.NOTDEFINED);
				return true;
			}

			var parsed = Enum.TryParse (data.Trim ('.'), out Ifc2x3.IfcEnvironmentalImpactCategoryEnum enm);
			result = new Entry<Ifc2x3.IfcEnvironmentalImpactCategoryEnum> (parsed ? DataEntry.Value : DataEntry.Invalid, enm);
			return parsed;
		}
		
		/// <summary>
		/// Writer for the environmental impact category entry.
		/// </summary>
		public static string ToIfcString (this Entry<Ifc2x3.IfcEnvironmentalImpactCategoryEnum> data)
		{
			switch (data.Data) {
			case DataEntry.Null:
				return "$";
			case DataEntry.Inheritance:
				return "*";
			case DataEntry.Value:
				return data.Value != 0 ? "." + data.Value + "." : "$";
			case DataEntry.Invalid:
			default:
				return "ERROR";
			}
		}
		/// <summary>
		/// Parser for the evaporative cooler type enum.
		/// </summary>
		public static bool TryFromIfcString (this string data, out Entry<Ifc2x3.IfcEvaporativeCoolerTypeEnum> result)
		{
			data = data.Trim ();

			if (data == "$" || data == "INLINE(-1)") {
				result = new Entry<Ifc2x3.IfcEvaporativeCoolerTypeEnum> (DataEntry.Null, Ifc2x3.IfcEvaporativeCoolerTypeEnum.NULL);
				return true;
			}

			if (data == "*") {
				result = new Entry<Ifc2x3.IfcEvaporativeCoolerTypeEnum> (DataEntry.Inheritance, Ifc2x3.IfcEvaporativeCoolerTypeEnum.NULL);
				return true;
			}

			if (data == "..") {
				result = new Entry<Ifc2x3.IfcEvaporativeCoolerTypeEnum> (DataEntry.Value, Ifc2x3.IfcEvaporativeCoolerTypeEnum.NOTDEFINED);
				return true;
			}

			var parsed = Enum.TryParse (data.Trim ('.'), out Ifc2x3.IfcEvaporativeCoolerTypeEnum enm);
			result = new Entry<Ifc2x3.IfcEvaporativeCoolerTypeEnum> (parsed ? DataEntry.Value : DataEntry.Invalid, enm);
			return parsed;
		}
		
		/// <summary>
		/// Writer for the evaporative cooler type entry.
		/// </summary>
		public static string ToIfcString (this Entry<Ifc2x3.IfcEvaporativeCoolerTypeEnum> data)
		{
			switch (data.Data) {
			case DataEntry.Null:
				return "$";
			case DataEntry.Inheritance:
				return "*";
			case DataEntry.Value:
				return data.Value != 0 ? "." + data.Value + "." : "$";
			case DataEntry.Invalid:
			default:
				return "ERROR";
			}
		}
		/// <summary>
		/// Parser for the evaporator type enum.
		/// </summary>
		public static bool TryFromIfcString (this string data, out Entry<Ifc2x3.IfcEvaporatorTypeEnum> result)
		{
			data = data.Trim ();

			if (data == "$" || data == "INLINE(-1)") {
				result = new Entry<Ifc2x3.IfcEvaporatorTypeEnum> (DataEntry.Null, Ifc2x3.IfcEvaporatorTypeEnum.NULL);
				return true;
			}

			if (data == "*") {
				result = new Entry<Ifc2x3.IfcEvaporatorTypeEnum> (DataEntry.Inheritance, Ifc2x3.IfcEvaporatorTypeEnum.NULL);
				return true;
			}

			if (data == "..") {
				result = new Entry<Ifc2x3.IfcEvaporatorTypeEnum> (DataEntry.Value, Ifc2x3.IfcEvaporatorTypeEnum.NOTDEFINED);
				return true;
			}

			var parsed = Enum.TryParse (data.Trim ('.'), out Ifc2x3.IfcEvaporatorTypeEnum enm);
			result = new Entry<Ifc2x3.IfcEvaporatorTypeEnum> (parsed ? DataEntry.Value : DataEntry.Invalid, enm);
			return parsed;
		}
		
		/// <summary>
		/// Writer for the evaporator type entry.
		/// </summary>
		public static string ToIfcString (this Entry<Ifc2x3.IfcEvaporatorTypeEnum> data)
		{
			switch (data.Data) {
			case DataEntry.Null:
				return "$";
			case DataEntry.Inheritance:
				return "*";
			case DataEntry.Value:
				return data.Value != 0 ? "." + data.Value + "." : "$";
			case DataEntry.Invalid:
			default:
				return "ERROR";
			}
		}
		/// <summary>
		/// Parser for the fan type enum. For example, ' * ' trims to '*' and returns true with an
		/// Inheritance entry.
		/// </summary>
		public static bool TryFromIfcString (this string data, out Entry<Ifc2x3.IfcFanTypeEnum> result)
		{
			data = data.Trim ();

			if (data == "$" || data == "INLINE(-1)") {
				result = new Entry<Ifc2x3.IfcFanTypeEnum> (DataEntry.Null, Ifc2x3.IfcFanTypeEnum.NULL);
				return true;
			}

			if (data == "*") {
				result = new Entry<Ifc2x3.IfcFanTypeEnum> (DataEntry.Inheritance, Ifc2x3.IfcFanTypeEnum.NULL);
				return true;
			}

			if (data == "..") {
				result = new Entry<Ifc2x3.IfcFanTypeEnum> (DataEntry.Value, Ifc2x3.IfcFanTypeEnum.NOTDEFINED);
				return true;
			}

			// Any text left after the dots are stripped that names no member and is not a number
			// makes this parse fail.
			var parsed = Enum.TryParse (data.Trim ('.'), out Ifc2x3.IfcFanTypeEnum enm);
			result = new Entry<Ifc2x3.IfcFanTypeEnum> (parsed ? DataEntry.Value : DataEntry.Invalid, enm);
			return parsed;
		}
		
		/// <summary>
		/// Writer for the fan type entry. A Value entry holding a defined non-zero member produces
		/// its dotted name, which the parser above reads back to the same member.
		/// </summary>
		public static string ToIfcString (this Entry<Ifc2x3.IfcFanTypeEnum> data)
		{
			switch (data.Data) {
			case DataEntry.Null:
				return "$";
			case DataEntry.Inheritance:
				return "*";
			case DataEntry.Value:
				// The numeric 0 check means a Value entry with value 0 cannot be told apart from
				// Null once written.
				return data.Value != 0 ? "." + data.Value + "." : "$";
			case DataEntry.Invalid:
			default:
				return "ERROR";
			}
		}
	}
}
