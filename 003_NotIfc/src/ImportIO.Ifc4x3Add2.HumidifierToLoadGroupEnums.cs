/*
 * Converts between the text tokens used for enumeration attributes and Entry wrappers for a series
 * of Ifc4x3Add2 enumerations. Each enum type gets one TryFromIfcString overload and one
 * ToIfcString extension overload, all in the partial ImportIO class. Reading trims the text, maps
 * "$" and "INLINE(-1)" to a Null entry and "*" to an Inheritance entry, maps ".." to NOTDEFINED
 * for most types, and otherwise strips the dots and hands the name to Enum.TryParse. Writing
 * reverses this by switching on the entry's DataEntry state. The overloads share no state and can
 * be called in any order; the Entry type of the out parameter decides which overload the compiler
 * picks.
 */
using System;
namespace NotIfc
{
	public static partial class ImportIO
	{
		/// <summary>
		/// Parses one token into a humidifier-type entry. It returns false only when the token is
		/// none of the special markers and Enum.TryParse rejects the remaining name. Even then
		/// result is assigned and tagged Invalid, so callers can check either the return value or
		/// result.Data.
		/// </summary>
		public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4x3Add2.IfcHumidifierTypeEnum> result)
		{
			// Whitespace is removed first so that " $ " or ".X. " still match the literal
			// comparisons below. A null string throws NullReferenceException here, because Trim is
			// an instance call on the extension's receiver.
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)")
			{
				// "$" and "INLINE(-1)" give the same Null entry. NULL is stored only as a
				// placeholder, so a Null entry never carries a real member.
				result = new Entry<NotIfc.Ifc4x3Add2.IfcHumidifierTypeEnum>(DataEntry.Null, NotIfc.Ifc4x3Add2.IfcHumidifierTypeEnum.NULL);
				return true;
			}
			else if (data == "*")
			{
				// An Inheritance entry also keeps NULL as its value. ToIfcString looks only at
				// Data for this state, so that value is never written out.
				result = new Entry<NotIfc.Ifc4x3Add2.IfcHumidifierTypeEnum>(DataEntry.Inheritance, NotIfc.Ifc4x3Add2.IfcHumidifierTypeEnum.NULL);
				return true;
			}
			else if (data == "..")
			{
				// An empty dotted token is read as NOTDEFINED with state Value, not as Null.
				// Writing it back therefore yields ".NOTDEFINED." rather than the original "..".
				result = new Entry<NotIfc.Ifc4x3Add2.IfcHumidifierTypeEnum>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcHumidifierTypeEnum.NOTDEFINED);
				return true;
			}
			else
			{
				// Trim('.') removes every leading and trailing dot, so ".X." and "..X.." both
				// become "X". Enum.TryParse without the ignoreCase argument is case-sensitive. It
				// also accepts a plain integer such as "2", even one matching no member, and
				// comma-separated names. On failure it leaves target at the type's default value.
				var parsed = System.Enum.TryParse(data.Trim('.'), out NotIfc.Ifc4x3Add2.IfcHumidifierTypeEnum target);
				// A failed parse keeps the default value but tags it Invalid. ToIfcString later
				// writes that state as "ERROR", not as the default member.
				result = new Entry<NotIfc.Ifc4x3Add2.IfcHumidifierTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, target);
				// The return value mirrors the parse result alone. All three marker branches above
				// return true without calling Enum.TryParse.
				return parsed;
			}
		}

		/// <summary>
		/// Formats a humidifier-type entry as token text: "$" for Null, "*" for Inheritance, a
		/// dotted name for Value, and "ERROR" for every other state.
		/// </summary>
		public static string ToIfcString(this Entry<NotIfc.Ifc4x3Add2.IfcHumidifierTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null:
					return "$";
				case DataEntry.Inheritance:
					return "*";
				case DataEntry.Value:
					// A Value entry holding NULL is written as "$", the same as a Null entry, so
					// the two cannot be told apart after output. Any other value is wrapped in
					// dots, e.g. NOTDEFINED becomes ".NOTDEFINED.". ToString yields the member
					// name, or digits for a numeric value that names no member.
					return data.Value == NotIfc.Ifc4x3Add2.IfcHumidifierTypeEnum.NULL ? "$" : $".{data.Value.ToString()}.";
				default:
					// Reached by Invalid and by any other DataEntry state that has no case above.
					return "ERROR";
			}
		}
		/// <summary>
		/// Follows the same steps as the humidifier overload and is chosen when result is an
		/// impact-protection-device entry. Trace: "  .X.  " trims to ".X.", which matches no
		/// marker, so it goes to Enum.TryParse as "X".
		/// </summary>
		public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4x3Add2.IfcImpactProtectionDeviceTypeEnum> result)
		{
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)")
			{
				result = new Entry<NotIfc.Ifc4x3Add2.IfcImpactProtectionDeviceTypeEnum>(DataEntry.Null, NotIfc.Ifc4x3Add2.IfcImpactProtectionDeviceTypeEnum.NULL);
				return true;
			}
			else if (data == "*")
			{
				result = new Entry<NotIfc.Ifc4x3Add2.IfcImpactProtectionDeviceTypeEnum>(DataEntry.Inheritance, NotIfc.Ifc4x3Add2.IfcImpactProtectionDeviceTypeEnum.NULL);
				return true;
			}
			else if (data == "..")
			{
				result = new Entry<NotIfc.Ifc4x3Add2.IfcImpactProtectionDeviceTypeEnum>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcImpactProtectionDeviceTypeEnum.NOTDEFINED);
				return true;
			}
			else
			{
				// Succeeds only if the stripped text is a member name of this enum or a number.
				// Lowercase input fails because matching is case-sensitive.
				var parsed = System.Enum.TryParse(data.Trim('.'), out NotIfc.Ifc4x3Add2.IfcImpactProtectionDeviceTypeEnum target);
				result = new Entry<NotIfc.Ifc4x3Add2.IfcImpactProtectionDeviceTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, target);
				return parsed;
			}
		}

		/// <summary>
		/// Mirrors the reader above, apart from ".." and "INLINE(-1)", which never come back out.
		/// Those two are written as ".NOTDEFINED." and "$".
		/// </summary>
		public static string ToIfcString(this Entry<NotIfc.Ifc4x3Add2.IfcImpactProtectionDeviceTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null:
					return "$";
				case DataEntry.Inheritance:
					return "*";
				case DataEntry.Value:
					return data.Value == NotIfc.Ifc4x3Add2.IfcImpactProtectionDeviceTypeEnum.NULL ? "$" : $".{data.Value.ToString()}.";
				default:
					return "ERROR";
			}
		}
		/// <summary>
		/// Parses interceptor-type tokens with the same marker handling. "*" succeeds as
		/// Inheritance even though no value is read.
		/// </summary>
		public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4x3Add2.IfcInterceptorTypeEnum> result)
		{
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)")
			{
				result = new Entry<NotIfc.Ifc4x3Add2.IfcInterceptorTypeEnum>(DataEntry.Null, NotIfc.Ifc4x3Add2.IfcInterceptorTypeEnum.NULL);
				return true;
			}
			else if (data == "*")
			{
				result = new Entry<NotIfc.Ifc4x3Add2.IfcInterceptorTypeEnum>(DataEntry.Inheritance, NotIfc.Ifc4x3Add2.IfcInterceptorTypeEnum.NULL);
				return true;
			}
			else if (data == "..")
			{
				result = new Entry<NotIfc.Ifc4x3Add2.IfcInterceptorTypeEnum>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcInterceptorTypeEnum.NOTDEFINED);
				return true;
			}
			else
			{
				// After the dots are stripped, the text goes to the generic Enum.TryParse. The
				// enum type comes from the declared type of target.
				var parsed = System.Enum.TryParse(data.Trim('.'), out NotIfc.Ifc4x3Add2.IfcInterceptorTypeEnum target);
				result = new Entry<NotIfc.Ifc4x3Add2.IfcInterceptorTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, target);
				return parsed;
			}
		}

		/// <summary>
		/// Writes an interceptor-type entry. Only the Value state reads data.Value; the other
		/// states depend on Data alone.
		/// </summary>
		public static string ToIfcString(this Entry<NotIfc.Ifc4x3Add2.IfcInterceptorTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null:
					return "$";
				case DataEntry.Inheritance:
					return "*";
				case DataEntry.Value:
					return data.Value == NotIfc.Ifc4x3Add2.IfcInterceptorTypeEnum.NULL ? "$" : $".{data.Value.ToString()}.";
				default:
					return "ERROR";
			}
		}
		/// <summary>
		/// Parses internal-or-external tokens; the branches and return rules match the overloads
		/// above.
		/// </summary>
		public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4x3Add2.IfcInternalOrExternalEnum> result)
		{
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)")
			{
				result = new Entry<NotIfc.Ifc4x3Add2.IfcInternalOrExternalEnum>(DataEntry.Null, NotIfc.Ifc4x3Add2.IfcInternalOrExternalEnum.NULL);
				return true;
			}
			else if (data == "*")
			{
				result = new Entry<NotIfc.Ifc4x3Add2.IfcInternalOrExternalEnum>(DataEntry.Inheritance, NotIfc.Ifc4x3Add2.IfcInternalOrExternalEnum.NULL);
				return true;
			}
			else if (data == "..")
			{
				// ".." becomes NOTDEFINED here as well, so an empty dotted token counts as a
				// successful value read.
				result = new Entry<NotIfc.Ifc4x3Add2.IfcInternalOrExternalEnum>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcInternalOrExternalEnum.NOTDEFINED);
				return true;
			}
			else
			{
				var parsed = System.Enum.TryParse(data.Trim('.'), out NotIfc.Ifc4x3Add2.IfcInternalOrExternalEnum target);
				result = new Entry<NotIfc.Ifc4x3Add2.IfcInternalOrExternalEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, target);
				return parsed;
			}
		}

		/// <summary>
		/// Writes internal-or-external entries, using "$" for both Null entries and Value entries
		/// that hold NULL.
		/// </summary>
		public static string ToIfcString(this Entry<NotIfc.Ifc4x3Add2.IfcInternalOrExternalEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null:
					return "$";
				case DataEntry.Inheritance:
					return "*";
				case DataEntry.Value:
					return data.Value == NotIfc.Ifc4x3Add2.IfcInternalOrExternalEnum.NULL ? "$" : $".{data.Value.ToString()}.";
				default:
					return "ERROR";
			}
		}
		/// <summary>
		/// Parses inventory-type tokens. Leading and trailing whitespace is ignored, but inner
		/// spaces go on to Enum.TryParse.
		/// </summary>
		public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4x3Add2.IfcInventoryTypeEnum> result)
		{
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)")
			{
				result = new Entry<NotIfc.Ifc4x3Add2.IfcInventoryTypeEnum>(DataEntry.Null, NotIfc.Ifc4x3Add2.IfcInventoryTypeEnum.NULL);
				return true;
			}
			else if (data == "*")
			{
				result = new Entry<NotIfc.Ifc4x3Add2.IfcInventoryTypeEnum>(DataEntry.Inheritance, NotIfc.Ifc4x3Add2.IfcInventoryTypeEnum.NULL);
				return true;
			}
			else if (data == "..")
			{
				result = new Entry<NotIfc.Ifc4x3Add2.IfcInventoryTypeEnum>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcInventoryTypeEnum.NOTDEFINED);
				return true;
			}
			else
			{
				var parsed = System.Enum.TryParse(data.Trim('.'), out NotIfc.Ifc4x3Add2.IfcInventoryTypeEnum target);
				// An unknown name such as ".Y." yields an Invalid entry with the default value,
				// and the method returns false.
				result = new Entry<NotIfc.Ifc4x3Add2.IfcInventoryTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, target);
				return parsed;
			}
		}

		/// <summary>
		/// Writes inventory-type entries; an Invalid entry from a failed parse comes out as
		/// "ERROR".
		/// </summary>
		public static string ToIfcString(this Entry<NotIfc.Ifc4x3Add2.IfcInventoryTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null:
					return "$";
				case DataEntry.Inheritance:
					return "*";
				case DataEntry.Value:
					return data.Value == NotIfc.Ifc4x3Add2.IfcInventoryTypeEnum.NULL ? "$" : $".{data.Value.ToString()}.";
				default:
					return "ERROR";
			}
		}
		/// <summary>
		/// Parses junction-box-type tokens with the same four marker checks, tried in the same
		/// order.
		/// </summary>
		public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4x3Add2.IfcJunctionBoxTypeEnum> result)
		{
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)")
			{
				result = new Entry<NotIfc.Ifc4x3Add2.IfcJunctionBoxTypeEnum>(DataEntry.Null, NotIfc.Ifc4x3Add2.IfcJunctionBoxTypeEnum.NULL);
				return true;
			}
			else if (data == "*")
			{
				result = new Entry<NotIfc.Ifc4x3Add2.IfcJunctionBoxTypeEnum>(DataEntry.Inheritance, NotIfc.Ifc4x3Add2.IfcJunctionBoxTypeEnum.NULL);
				return true;
			}
			else if (data == "..")
			{
				result = new Entry<NotIfc.Ifc4x3Add2.IfcJunctionBoxTypeEnum>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcJunctionBoxTypeEnum.NOTDEFINED);
				return true;
			}
			else
			{
				var parsed = System.Enum.TryParse(data.Trim('.'), out NotIfc.Ifc4x3Add2.IfcJunctionBoxTypeEnum target);
				result = new Entry<NotIfc.Ifc4x3Add2.IfcJunctionBoxTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, target);
				return parsed;
			}
		}

		/// <summary>
		/// Writes junction-box-type entries. A Value entry of NOTDEFINED comes out as
		/// ".NOTDEFINED.".
		/// </summary>
		public static string ToIfcString(this Entry<NotIfc.Ifc4x3Add2.IfcJunctionBoxTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null:
					return "$";
				case DataEntry.Inheritance:
					return "*";
				case DataEntry.Value:
					return data.Value == NotIfc.Ifc4x3Add2.IfcJunctionBoxTypeEnum.NULL ? "$" : $".{data.Value.ToString()}.";
				default:
					return "ERROR";
			}
		}
		/// <summary>
		/// Parses kerb-type tokens. Any text outside the markers must match a member name once its
		/// dots are stripped.
		/// </summary>
		public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4x3Add2.IfcKerbTypeEnum> result)
		{
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)")
			{
				result = new Entry<NotIfc.Ifc4x3Add2.IfcKerbTypeEnum>(DataEntry.Null, NotIfc.Ifc4x3Add2.IfcKerbTypeEnum.NULL);
				return true;
			}
			else if (data == "*")
			{
				result = new Entry<NotIfc.Ifc4x3Add2.IfcKerbTypeEnum>(DataEntry.Inheritance, NotIfc.Ifc4x3Add2.IfcKerbTypeEnum.NULL);
				return true;
			}
			else if (data == "..")
			{
				result = new Entry<NotIfc.Ifc4x3Add2.IfcKerbTypeEnum>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcKerbTypeEnum.NOTDEFINED);
				return true;
			}
			else
			{
				var parsed = System.Enum.TryParse(data.Trim('.'), out NotIfc.Ifc4x3Add2.IfcKerbTypeEnum target);
				result = new Entry<NotIfc.Ifc4x3Add2.IfcKerbTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, target);
				return parsed;
			}
		}

		/// <summary>
		/// Writes kerb-type entries, with the same mapping from DataEntry state to text as the
		/// other writers.
		/// </summary>
		public static string ToIfcString(this Entry<NotIfc.Ifc4x3Add2.IfcKerbTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null:
					return "$";
				case DataEntry.Inheritance:
					return "*";
				case DataEntry.Value:
					return data.Value == NotIfc.Ifc4x3Add2.IfcKerbTypeEnum.NULL ? "$" : $".{data.Value.ToString()}.";
				default:
					return "ERROR";
			}
		}
		/// <summary>
		/// Unlike most overloads here, the knot-type reader has no ".." branch. A ".." token
		/// therefore reaches Enum.TryParse as an empty string, which it rejects.
		/// </summary>
		public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4x3Add2.IfcKnotType> result)
		{
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)")
			{
				result = new Entry<NotIfc.Ifc4x3Add2.IfcKnotType>(DataEntry.Null, NotIfc.Ifc4x3Add2.IfcKnotType.NULL);
				return true;
			}
			else if (data == "*")
			{
				result = new Entry<NotIfc.Ifc4x3Add2.IfcKnotType>(DataEntry.Inheritance, NotIfc.Ifc4x3Add2.IfcKnotType.NULL);
				return true;
			}
			else
			{
				// Trace for "..": Trim('.') leaves "", Enum.TryParse returns false, result becomes
				// Invalid with the default value, and the method returns false.
				var parsed = System.Enum.TryParse(data.Trim('.'), out NotIfc.Ifc4x3Add2.IfcKnotType target);
				result = new Entry<NotIfc.Ifc4x3Add2.IfcKnotType>(parsed ? DataEntry.Value : DataEntry.Invalid, target);
				return parsed;
			}
		}

		/// <summary>
		/// Writes knot-type entries. An entry made from ".." by the reader is Invalid, so it comes
		/// out as "ERROR".
		/// </summary>
		public static string ToIfcString(this Entry<NotIfc.Ifc4x3Add2.IfcKnotType> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null:
					return "$";
				case DataEntry.Inheritance:
					return "*";
				case DataEntry.Value:
					return data.Value == NotIfc.Ifc4x3Add2.IfcKnotType.NULL ? "$" : $".{data.Value.ToString()}.";
				default:
					return "ERROR";
			}
		}
		/// <summary>
		/// Parses labor-resource-type tokens; here ".." again maps to NOTDEFINED with state Value.
		/// </summary>
		public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4x3Add2.IfcLaborResourceTypeEnum> result)
		{
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)")
			{
				result = new Entry<NotIfc.Ifc4x3Add2.IfcLaborResourceTypeEnum>(DataEntry.Null, NotIfc.Ifc4x3Add2.IfcLaborResourceTypeEnum.NULL);
				return true;
			}
			else if (data == "*")
			{
				result = new Entry<NotIfc.Ifc4x3Add2.IfcLaborResourceTypeEnum>(DataEntry.Inheritance, NotIfc.Ifc4x3Add2.IfcLaborResourceTypeEnum.NULL);
				return true;
			}
			else if (data == "..")
			{
				result = new Entry<NotIfc.Ifc4x3Add2.IfcLaborResourceTypeEnum>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcLaborResourceTypeEnum.NOTDEFINED);
				return true;
			}
			else
			{
				var parsed = System.Enum.TryParse(data.Trim('.'), out NotIfc.Ifc4x3Add2.IfcLaborResourceTypeEnum target);
				result = new Entry<NotIfc.Ifc4x3Add2.IfcLaborResourceTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, target);
				return parsed;
			}
		}

		/// <summary>
		/// Writes labor-resource-type entries; it ignores data.Value for every state except Value.
		/// </summary>
		public static string ToIfcString(this Entry<NotIfc.Ifc4x3Add2.IfcLaborResourceTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null:
					return "$";
				case DataEntry.Inheritance:
					return "*";
				case DataEntry.Value:
					return data.Value == NotIfc.Ifc4x3Add2.IfcLaborResourceTypeEnum.NULL ? "$" : $".{data.Value.ToString()}.";
				default:
					return "ERROR";
			}
		}
		/// <summary>
		/// Parses lamp-type tokens. "INLINE(-1)" must match exactly after trimming; other spacing
		/// or letter case inside it is not recognised.
		/// </summary>
		public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4x3Add2.IfcLampTypeEnum> result)
		{
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)")
			{
				result = new Entry<NotIfc.Ifc4x3Add2.IfcLampTypeEnum>(DataEntry.Null, NotIfc.Ifc4x3Add2.IfcLampTypeEnum.NULL);
				return true;
			}
			else if (data == "*")
			{
				result = new Entry<NotIfc.Ifc4x3Add2.IfcLampTypeEnum>(DataEntry.Inheritance, NotIfc.Ifc4x3Add2.IfcLampTypeEnum.NULL);
				return true;
			}
			else if (data == "..")
			{
				result = new Entry<NotIfc.Ifc4x3Add2.IfcLampTypeEnum>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcLampTypeEnum.NOTDEFINED);
				return true;
			}
			else
			{
				var parsed = System.Enum.TryParse(data.Trim('.'), out NotIfc.Ifc4x3Add2.IfcLampTypeEnum target);
				result = new Entry<NotIfc.Ifc4x3Add2.IfcLampTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, target);
				return parsed;
			}
		}

		/// <summary>
		/// Writes lamp-type entries; dots are added around the member name for output.
		/// </summary>
		public static string ToIfcString(this Entry<NotIfc.Ifc4x3Add2.IfcLampTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null:
					return "$";
				case DataEntry.Inheritance:
					return "*";
				case DataEntry.Value:
					return data.Value == NotIfc.Ifc4x3Add2.IfcLampTypeEnum.NULL ? "$" : $".{data.Value.ToString()}.";
				default:
					return "ERROR";
			}
		}
		/// <summary>
		/// The layer-set-direction reader has no ".." branch either. An empty dotted token
		/// therefore fails and returns an Invalid entry instead of a value.
		/// </summary>
		public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4x3Add2.IfcLayerSetDirectionEnum> result)
		{
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)")
			{
				result = new Entry<NotIfc.Ifc4x3Add2.IfcLayerSetDirectionEnum>(DataEntry.Null, NotIfc.Ifc4x3Add2.IfcLayerSetDirectionEnum.NULL);
				return true;
			}
			else if (data == "*")
			{
				result = new Entry<NotIfc.Ifc4x3Add2.IfcLayerSetDirectionEnum>(DataEntry.Inheritance, NotIfc.Ifc4x3Add2.IfcLayerSetDirectionEnum.NULL);
				return true;
			}
			else
			{
				// Only a member name or a number makes this succeed; the "$" and "*" markers were
				// already handled above.
				var parsed = System.Enum.TryParse(data.Trim('.'), out NotIfc.Ifc4x3Add2.IfcLayerSetDirectionEnum target);
				result = new Entry<NotIfc.Ifc4x3Add2.IfcLayerSetDirectionEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, target);
				return parsed;
			}
		}

		/// <summary>
		/// Writes layer-set-direction entries using the same state-to-text mapping as the other
		/// writers.
		/// </summary>
		public static string ToIfcString(this Entry<NotIfc.Ifc4x3Add2.IfcLayerSetDirectionEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null:
					return "$";
				case DataEntry.Inheritance:
					return "*";
				case DataEntry.Value:
					return data.Value == NotIfc.Ifc4x3Add2.IfcLayerSetDirectionEnum.NULL ? "$" : $".{data.Value.ToString()}.";
				default:
					return "ERROR";
			}
		}
		/// <summary>
		/// Parses light-distribution-curve tokens; the marker branches return true before any enum
		/// lookup.
		/// </summary>
		public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4x3Add2.IfcLightDistributionCurveEnum> result)
		{
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)")
			{
				result = new Entry<NotIfc.Ifc4x3Add2.IfcLightDistributionCurveEnum>(DataEntry.Null, NotIfc.Ifc4x3Add2.IfcLightDistributionCurveEnum.NULL);
				return true;
			}
			else if (data == "*")
			{
				result = new Entry<NotIfc.Ifc4x3Add2.IfcLightDistributionCurveEnum>(DataEntry.Inheritance, NotIfc.Ifc4x3Add2.IfcLightDistributionCurveEnum.NULL);
				return true;
			}
			else if (data == "..")
			{
				result = new Entry<NotIfc.Ifc4x3Add2.IfcLightDistributionCurveEnum>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcLightDistributionCurveEnum.NOTDEFINED);
				return true;
			}
			else
			{
				var parsed = System.Enum.TryParse(data.Trim('.'), out NotIfc.Ifc4x3Add2.IfcLightDistributionCurveEnum target);
				result = new Entry<NotIfc.Ifc4x3Add2.IfcLightDistributionCurveEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, target);
				return parsed;
			}
		}

		/// <summary>
		/// Writes light-distribution-curve entries; a Value entry holding NULL is written as "$".
		/// </summary>
		public static string ToIfcString(this Entry<NotIfc.Ifc4x3Add2.IfcLightDistributionCurveEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null:
					return "$";
				case DataEntry.Inheritance:
					return "*";
				case DataEntry.Value:
					return data.Value == NotIfc.Ifc4x3Add2.IfcLightDistributionCurveEnum.NULL ? "$" : $".{data.Value.ToString()}.";
				default:
					return "ERROR";
			}
		}
		/// <summary>
		/// Parses light-emission-source tokens. Comma-separated text such as ".A,B." is passed to
		/// Enum.TryParse unchanged except for the outer dots.
		/// </summary>
		public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4x3Add2.IfcLightEmissionSourceEnum> result)
		{
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)")
			{
				result = new Entry<NotIfc.Ifc4x3Add2.IfcLightEmissionSourceEnum>(DataEntry.Null, NotIfc.Ifc4x3Add2.IfcLightEmissionSourceEnum.NULL);
				return true;
			}
			else if (data == "*")
			{
				result = new Entry<NotIfc.Ifc4x3Add2.IfcLightEmissionSourceEnum>(DataEntry.Inheritance, NotIfc.Ifc4x3Add2.IfcLightEmissionSourceEnum.NULL);
				return true;
			}
			else if (data == "..")
			{
				result = new Entry<NotIfc.Ifc4x3Add2.IfcLightEmissionSourceEnum>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcLightEmissionSourceEnum.NOTDEFINED);
				return true;
			}
			else
			{
				var parsed = System.Enum.TryParse(data.Trim('.'), out NotIfc.Ifc4x3Add2.IfcLightEmissionSourceEnum target);
				result = new Entry<NotIfc.Ifc4x3Add2.IfcLightEmissionSourceEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, target);
				return parsed;
			}
		}

		/// <summary>
		/// Writes light-emission-source entries; ToString decides the text between the dots.
		/// </summary>
		public static string ToIfcString(this Entry<NotIfc.Ifc4x3Add2.IfcLightEmissionSourceEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null:
					return "$";
				case DataEntry.Inheritance:
					return "*";
				case DataEntry.Value:
					return data.Value == NotIfc.Ifc4x3Add2.IfcLightEmissionSourceEnum.NULL ? "$" : $".{data.Value.ToString()}.";
				default:
					return "ERROR";
			}
		}
		/// <summary>
		/// Parses light-fixture-type tokens; a failed name lookup still assigns result, tagged
		/// Invalid.
		/// </summary>
		public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4x3Add2.IfcLightFixtureTypeEnum> result)
		{
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)")
			{
				result = new Entry<NotIfc.Ifc4x3Add2.IfcLightFixtureTypeEnum>(DataEntry.Null, NotIfc.Ifc4x3Add2.IfcLightFixtureTypeEnum.NULL);
				return true;
			}
			else if (data == "*")
			{
				result = new Entry<NotIfc.Ifc4x3Add2.IfcLightFixtureTypeEnum>(DataEntry.Inheritance, NotIfc.Ifc4x3Add2.IfcLightFixtureTypeEnum.NULL);
				return true;
			}
			else if (data == "..")
			{
				result = new Entry<NotIfc.Ifc4x3Add2.IfcLightFixtureTypeEnum>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcLightFixtureTypeEnum.NOTDEFINED);
				return true;
			}
			else
			{
				var parsed = System.Enum.TryParse(data.Trim('.'), out NotIfc.Ifc4x3Add2.IfcLightFixtureTypeEnum target);
				result = new Entry<NotIfc.Ifc4x3Add2.IfcLightFixtureTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, target);
				return parsed;
			}
		}

		/// <summary>
		/// Writes light-fixture-type entries; "ERROR" covers every state other than Null,
		/// Inheritance and Value.
		/// </summary>
		public static string ToIfcString(this Entry<NotIfc.Ifc4x3Add2.IfcLightFixtureTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null:
					return "$";
				case DataEntry.Inheritance:
					return "*";
				case DataEntry.Value:
					return data.Value == NotIfc.Ifc4x3Add2.IfcLightFixtureTypeEnum.NULL ? "$" : $".{data.Value.ToString()}.";
				default:
					return "ERROR";
			}
		}
		/// <summary>
		/// Parses liquid-terminal-type tokens; "*" gives an Inheritance entry whose value is NULL.
		/// </summary>
		public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4x3Add2.IfcLiquidTerminalTypeEnum> result)
		{
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)")
			{
				result = new Entry<NotIfc.Ifc4x3Add2.IfcLiquidTerminalTypeEnum>(DataEntry.Null, NotIfc.Ifc4x3Add2.IfcLiquidTerminalTypeEnum.NULL);
				return true;
			}
			else if (data == "*")
			{
				result = new Entry<NotIfc.Ifc4x3Add2.IfcLiquidTerminalTypeEnum>(DataEntry.Inheritance, NotIfc.Ifc4x3Add2.IfcLiquidTerminalTypeEnum.NULL);
				return true;
			}
			else if (data == "..")
			{
				result = new Entry<NotIfc.Ifc4x3Add2.IfcLiquidTerminalTypeEnum>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcLiquidTerminalTypeEnum.NOTDEFINED);
				return true;
			}
			else
			{
				var parsed = System.Enum.TryParse(data.Trim('.'), out NotIfc.Ifc4x3Add2.IfcLiquidTerminalTypeEnum target);
				result = new Entry<NotIfc.Ifc4x3Add2.IfcLiquidTerminalTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, target);
				return parsed;
			}
		}

		/// <summary>
		/// Writes liquid-terminal-type entries. Parsing ".NOTDEFINED." and writing it again returns
		/// the same text.
		/// </summary>
		public static string ToIfcString(this Entry<NotIfc.Ifc4x3Add2.IfcLiquidTerminalTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null:
					return "$";
				case DataEntry.Inheritance:
					return "*";
				case DataEntry.Value:
					return data.Value == NotIfc.Ifc4x3Add2.IfcLiquidTerminalTypeEnum.NULL ? "$" : $".{data.Value.ToString()}.";
				default:
					return "ERROR";
			}
		}
		/// <summary>
		/// Parses load-group-type tokens; ".." maps to NOTDEFINED, and unknown names give Invalid
		/// and false.
		/// </summary>
		public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4x3Add2.IfcLoadGroupTypeEnum> result)
		{
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)")
			{
				result = new Entry<NotIfc.Ifc4x3Add2.IfcLoadGroupTypeEnum>(DataEntry.Null, NotIfc.Ifc4x3Add2.IfcLoadGroupTypeEnum.NULL);
				return true;
			}
			else if (data == "*")
			{
				result = new Entry<NotIfc.Ifc4x3Add2.IfcLoadGroupTypeEnum>(DataEntry.Inheritance, NotIfc.Ifc4x3Add2.IfcLoadGroupTypeEnum.NULL);
				return true;
			}
			else if (data == "..")
			{
				result = new Entry<NotIfc.Ifc4x3Add2.IfcLoadGroupTypeEnum>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcLoadGroupTypeEnum.NOTDEFINED);
				return true;
			}
			else
			{
				// Dots are stripped from both ends before lookup, so "X." and ".X" parse the same
				// as ".X.".
				var parsed = System.Enum.TryParse(data.Trim('.'), out NotIfc.Ifc4x3Add2.IfcLoadGroupTypeEnum target);
				result = new Entry<NotIfc.Ifc4x3Add2.IfcLoadGroupTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, target);
				return parsed;
			}
		}

		/// <summary>
		/// Writes load-group-type entries; Null, and a Value entry holding NULL, both produce "$".
		/// </summary>
		public static string ToIfcString(this Entry<NotIfc.Ifc4x3Add2.IfcLoadGroupTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null:
					return "$";
				case DataEntry.Inheritance:
					return "*";
				case DataEntry.Value:
					return data.Value == NotIfc.Ifc4x3Add2.IfcLoadGroupTypeEnum.NULL ? "$" : $".{data.Value.ToString()}.";
				default:
					return "ERROR";
			}
		}
	}
}
