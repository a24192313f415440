/*
 * Converts single IFC attribute tokens to and from Entry values that wrap Ifc2x3 enumerations,
 * with one TryFromIfcString and ToIfcString overload pair for each of seventeen enum types.
 * Parsing trims the token and then checks for special tokens: '$' and 'INLINE(-1)' become a Null
 * entry, '*' becomes an Inheritance entry, and, for all but two of the types, '..' becomes
 * NOTDEFINED. Any other token has its surrounding dots removed and is passed to Enum.TryParse, and
 * the entry is tagged Value or Invalid. Writing reverses this by switching on the entry's
 * DataEntry tag. The methods share no state, so they can be called in any order.
 */
using System;
using System.Buffers;
using System.Buffers.Text;
using System.Runtime.CompilerServices;

namespace NotIfc
{
#pragma warning disable CS8073, CS1591, RCS1037, RCS1243, RCS1029
	public static partial class ImportIO
	{
		/// <summary>
		/// Reads one token into an IfcBSplineCurveForm entry. It returns true for every recognised
		/// token, including the Null and Inheritance markers, and false only when the final name
		/// parse fails; result is assigned on that path too, as an Invalid entry.
		/// </summary>
		public static bool TryFromIfcString(string? data, out Entry<Ifc2x3.IfcBSplineCurveForm> result)
		{
			// Whitespace is removed first, so ' $ ' or ' .NULL. ' reach the same branches as their
			// bare forms. Every later comparison uses the trimmed text.
			data = data?.Trim();
			// 'INLINE(-1)' is handled exactly like '$'. Both give a Null entry carrying the enum's
			// NULL member, so a caller cannot tell afterwards which spelling was read.
			if (data == "$" || data == "INLINE(-1)")
			{
				result = new Entry<Ifc2x3.IfcBSplineCurveForm>(DataEntry.Null, Ifc2x3.IfcBSplineCurveForm.NULL);
				return true;
			}
			if (data == "*")
			{
				// The value stored here does not matter when writing: ToIfcString emits '*' from
				// the Inheritance tag alone.
				result = new Entry<Ifc2x3.IfcBSplineCurveForm>(DataEntry.Inheritance, Ifc2x3.IfcBSplineCurveForm.NULL);
				return true;
			}

			// This overload has no '..' branch, so '..' goes through the same dot-stripping parse
			// as any other token. Trim('.') removes every leading and trailing dot, so '.NULL.'
			// becomes 'NULL'. This Enum.TryParse overload matches names case-sensitively. It also
			// accepts a decimal number, so '.7.' parses to the value 7 whether or not a member has
			// that number.
			var valid = Enum.TryParse<Ifc2x3.IfcBSplineCurveForm>(data.Trim('.'), out var val);
			// On failure Enum.TryParse leaves val at the enum's default value, so an Invalid entry
			// still carries a value. Only the tag, or the return value, says whether parsing
			// worked.
			result = new Entry<Ifc2x3.IfcBSplineCurveForm>(valid ? DataEntry.Value : DataEntry.Invalid, val);
			return valid;
		}

		/// <summary>
		/// Writes an IfcBSplineCurveForm entry back as token text. The DataEntry tag decides the
		/// output, and the stored value is read only for Value entries.
		/// </summary>
		public static string ToIfcString(this Entry<Ifc2x3.IfcBSplineCurveForm> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null:
					return "$";
				case DataEntry.Inheritance:
					return "*";
				case DataEntry.Value:
					// A Value entry holding NULL is written as '$', the same as a Null entry, so
					// parsing '.NULL.' and writing it back yields '$'. Other values are wrapped in
					// dots using ToString: a named member gives '.NAME.', and an unnamed number
					// such as 7 gives '.7.'.
					return data.Value == Ifc2x3.IfcBSplineCurveForm.NULL ? "$" : $".{data.Value.ToString()}.";
				case DataEntry.Invalid:
				// Invalid entries, and any tag outside the three handled above, produce the
				// literal 'ERROR' instead of throwing. A failed parse therefore shows up in the
				// written text.
				default:
					return "ERROR";
			}
		}

		/// <summary>
		/// Follows the same token rules as the IfcBSplineCurveForm reader, plus a '..' shortcut,
		/// here for IfcBuildingElementProxyTypeEnum.
		/// </summary>
		public static bool TryFromIfcString(string? data, out Entry<Ifc2x3.IfcBuildingElementProxyTypeEnum> result)
		{
			data = data?.Trim();
			if (data == "$" || data == "INLINE(-1)")
			{
				result = new Entry<Ifc2x3.IfcBuildingElementProxyTypeEnum>(DataEntry.Null, Ifc2x3.IfcBuildingElementProxyTypeEnum.NULL);
				return true;
			}
			if (data == "*")
			{
				result = new Entry<Ifc2x3.IfcBuildingElementProxyTypeEnum>(DataEntry.Inheritance, Ifc2x3.IfcBuildingElementProxyTypeEnum.NULL);
				return true;
			}
			// '..' has no name between its dots, so it is read as the NOTDEFINED member, tagged
			// Value, and returns true. Writing that entry gives '.NOTDEFINED.', not '..', so this
			// token does not round-trip character for character.
			if (data == "..")
			{
				result = new Entry<Ifc2x3.IfcBuildingElementProxyTypeEnum>(DataEntry.Value, Ifc2x3.IfcBuildingElementProxyTypeEnum.NOTDEFINED);
				return true;
			}

			// Only tokens not matched by the special cases above reach this path. A name that
			// matches no member returns false with an Invalid entry.
			var valid = Enum.TryParse<Ifc2x3.IfcBuildingElementProxyTypeEnum>(data.Trim('.'), out var val);
			result = new Entry<Ifc2x3.IfcBuildingElementProxyTypeEnum>(valid ? DataEntry.Value : DataEntry.Invalid, val);
			return valid;
		}

		/// <summary>
		/// A Value entry read from '..' comes out of this writer as '.NOTDEFINED.'. Null and
		/// Inheritance entries come out as '$' and '*' whatever value they carry.
		/// </summary>
		public static string ToIfcString(this Entry<Ifc2x3.IfcBuildingElementProxyTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null:
					return "$";
				case DataEntry.Inheritance:
					return "*";
				case DataEntry.Value:
					return data.Value == Ifc2x3.IfcBuildingElementProxyTypeEnum.NULL ? "$" : $".{data.Value.ToString()}.";
				case DataEntry.Invalid:
				default:
					return "ERROR";
			}
		}

		/// <summary>
		/// IfcCableCarrierFittingTypeEnum reader. ' .. ' with surrounding spaces is trimmed before
		/// the '..' test, so it also yields a NOTDEFINED Value entry and returns true.
		/// </summary>
		public static bool TryFromIfcString(string? data, out Entry<Ifc2x3.IfcCableCarrierFittingTypeEnum> result)
		{
			data = data?.Trim();
			if (data == "$" || data == "INLINE(-1)")
			{
				result = new Entry<Ifc2x3.IfcCableCarrierFittingTypeEnum>(DataEntry.Null, Ifc2x3.IfcCableCarrierFittingTypeEnum.NULL);
				return true;
			}
			if (data == "*")
			{
				result = new Entry<Ifc2x3.IfcCableCarrierFittingTypeEnum>(DataEntry.Inheritance, Ifc2x3.IfcCableCarrierFittingTypeEnum.NULL);
				return true;
			}
			if (data == "..")
			{
				result = new Entry<Ifc2x3.IfcCableCarrierFittingTypeEnum>(DataEntry.Value, Ifc2x3.IfcCableCarrierFittingTypeEnum.NOTDEFINED);
				return true;
			}

			var valid = Enum.TryParse<Ifc2x3.IfcCableCarrierFittingTypeEnum>(data.Trim('.'), out var val);
			result = new Entry<Ifc2x3.IfcCableCarrierFittingTypeEnum>(valid ? DataEntry.Value : DataEntry.Invalid, val);
			return valid;
		}

		/// <summary>
		/// The output is always '$', '*', 'ERROR' or a dot-wrapped value; the
		/// IfcCableCarrierFittingTypeEnum writer produces no other shape.
		/// </summary>
		public static string ToIfcString(this Entry<Ifc2x3.IfcCableCarrierFittingTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null:
					return "$";
				case DataEntry.Inheritance:
					return "*";
				case DataEntry.Value:
					return data.Value == Ifc2x3.IfcCableCarrierFittingTypeEnum.NULL ? "$" : $".{data.Value.ToString()}.";
				case DataEntry.Invalid:
				default:
					return "ERROR";
			}
		}

		/// <summary>
		/// IfcCableCarrierSegmentTypeEnum reader. Because Trim('.') removes whole runs of dots,
		/// '...NOTDEFINED...' parses the same as '.NOTDEFINED.'.
		/// </summary>
		public static bool TryFromIfcString(string? data, out Entry<Ifc2x3.IfcCableCarrierSegmentTypeEnum> result)
		{
			data = data?.Trim();
			if (data == "$" || data == "INLINE(-1)")
			{
				result = new Entry<Ifc2x3.IfcCableCarrierSegmentTypeEnum>(DataEntry.Null, Ifc2x3.IfcCableCarrierSegmentTypeEnum.NULL);
				return true;
			}
			if (data == "*")
			{
				result = new Entry<Ifc2x3.IfcCableCarrierSegmentTypeEnum>(DataEntry.Inheritance, Ifc2x3.IfcCableCarrierSegmentTypeEnum.NULL);
				return true;
			}
			if (data == "..")
			{
				result = new Entry<Ifc2x3.IfcCableCarrierSegmentTypeEnum>(DataEntry.Value, Ifc2x3.IfcCableCarrierSegmentTypeEnum.NOTDEFINED);
				return true;
			}

			var valid = Enum.TryParse<Ifc2x3.IfcCableCarrierSegmentTypeEnum>(data.Trim('.'), out var val);
			result = new Entry<Ifc2x3.IfcCableCarrierSegmentTypeEnum>(valid ? DataEntry.Value : DataEntry.Invalid, val);
			return valid;
		}

		/// <summary>
		/// IfcCableCarrierSegmentTypeEnum writer. An Invalid entry's leftover default value is
		/// never printed, because that tag maps straight to 'ERROR'.
		/// </summary>
		public static string ToIfcString(this Entry<Ifc2x3.IfcCableCarrierSegmentTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null:
					return "$";
				case DataEntry.Inheritance:
					return "*";
				case DataEntry.Value:
					return data.Value == Ifc2x3.IfcCableCarrierSegmentTypeEnum.NULL ? "$" : $".{data.Value.ToString()}.";
				case DataEntry.Invalid:
				default:
					return "ERROR";
			}
		}

		/// <summary>
		/// IfcCableSegmentTypeEnum reader. A lowercase '.notdefined.' does not match, because
		/// Enum.TryParse compares names case-sensitively here; it returns false with an Invalid
		/// entry.
		/// </summary>
		public static bool TryFromIfcString(string? data, out Entry<Ifc2x3.IfcCableSegmentTypeEnum> result)
		{
			data = data?.Trim();
			if (data == "$" || data == "INLINE(-1)")
			{
				result = new Entry<Ifc2x3.IfcCableSegmentTypeEnum>(DataEntry.Null, Ifc2x3.IfcCableSegmentTypeEnum.NULL);
				return true;
			}
			if (data == "*")
			{
				result = new Entry<Ifc2x3.IfcCableSegmentTypeEnum>(DataEntry.Inheritance, Ifc2x3.IfcCableSegmentTypeEnum.NULL);
				return true;
			}
			if (data == "..")
			{
				result = new Entry<Ifc2x3.IfcCableSegmentTypeEnum>(DataEntry.Value, Ifc2x3.IfcCableSegmentTypeEnum.NOTDEFINED);
				return true;
			}

			var valid = Enum.TryParse<Ifc2x3.IfcCableSegmentTypeEnum>(data.Trim('.'), out var val);
			result = new Entry<Ifc2x3.IfcCableSegmentTypeEnum>(valid ? DataEntry.Value : DataEntry.Invalid, val);
			return valid;
		}

		/// <summary>
		/// A Value entry holding NOTDEFINED is written as '.NOTDEFINED.'. Only NULL collapses to
		/// '$'.
		/// </summary>
		public static string ToIfcString(this Entry<Ifc2x3.IfcCableSegmentTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null:
					return "$";
				case DataEntry.Inheritance:
					return "*";
				case DataEntry.Value:
					return data.Value == Ifc2x3.IfcCableSegmentTypeEnum.NULL ? "$" : $".{data.Value.ToString()}.";
				case DataEntry.Invalid:
				default:
					return "ERROR";
			}
		}

		/// <summary>
		/// Like the IfcBSplineCurveForm reader, this IfcChangeActionEnum reader has no '..' branch.
		/// '..' goes through the dot-stripping parse and is not mapped to a NOTDEFINED member.
		/// </summary>
		public static bool TryFromIfcString(string? data, out Entry<Ifc2x3.IfcChangeActionEnum> result)
		{
			data = data?.Trim();
			if (data == "$" || data == "INLINE(-1)")
			{
				result = new Entry<Ifc2x3.IfcChangeActionEnum>(DataEntry.Null, Ifc2x3.IfcChangeActionEnum.NULL);
				return true;
			}
			if (data == "*")
			{
				result = new Entry<Ifc2x3.IfcChangeActionEnum>(DataEntry.Inheritance, Ifc2x3.IfcChangeActionEnum.NULL);
				return true;
			}

			var valid = Enum.TryParse<Ifc2x3.IfcChangeActionEnum>(data.Trim('.'), out var val);
			result = new Entry<Ifc2x3.IfcChangeActionEnum>(valid ? DataEntry.Value : DataEntry.Invalid, val);
			return valid;
		}

		/// <summary>
		/// IfcChangeActionEnum writer. It uses the same tag-first switch, so the Null, Inheritance
		/// and Invalid tags never look at the stored value.
		/// </summary>
		public static string ToIfcString(this Entry<Ifc2x3.IfcChangeActionEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null:
					return "$";
				case DataEntry.Inheritance:
					return "*";
				case DataEntry.Value:
					return data.Value == Ifc2x3.IfcChangeActionEnum.NULL ? "$" : $".{data.Value.ToString()}.";
				case DataEntry.Invalid:
				default:
					return "ERROR";
			}
		}

		/// <summary>
		/// IfcChillerTypeEnum reader. The '$' check is made on the trimmed text, so '$' with
		/// trailing spaces is Null. '.$.', however, reaches Enum.TryParse as '$' and fails.
		/// </summary>
		public static bool TryFromIfcString(string? data, out Entry<Ifc2x3.IfcChillerTypeEnum> result)
		{
			data = data?.Trim();
			if (data == "$" || data == "INLINE(-1)")
			{
				result = new Entry<Ifc2x3.IfcChillerTypeEnum>(DataEntry.Null, Ifc2x3.IfcChillerTypeEnum.NULL);
				return true;
			}
			if (data == "*")
			{
				result = new Entry<Ifc2x3.IfcChillerTypeEnum>(DataEntry.Inheritance, Ifc2x3.IfcChillerTypeEnum.NULL);
				return true;
			}
			if (data == "..")
			{
				result = new Entry<Ifc2x3.IfcChillerTypeEnum>(DataEntry.Value, Ifc2x3.IfcChillerTypeEnum.NOTDEFINED);
				return true;
			}

			var valid = Enum.TryParse<Ifc2x3.IfcChillerTypeEnum>(data.Trim('.'), out var val);
			result = new Entry<Ifc2x3.IfcChillerTypeEnum>(valid ? DataEntry.Value : DataEntry.Invalid, val);
			return valid;
		}

		/// <summary>
		/// IfcChillerTypeEnum writer. Parsing '$' or '*' and writing the entry back gives the same
		/// token again.
		/// </summary>
		public static string ToIfcString(this Entry<Ifc2x3.IfcChillerTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null:
					return "$";
				case DataEntry.Inheritance:
					return "*";
				case DataEntry.Value:
					return data.Value == Ifc2x3.IfcChillerTypeEnum.NULL ? "$" : $".{data.Value.ToString()}.";
				case DataEntry.Invalid:
				default:
					return "ERROR";
			}
		}

		/// <summary>
		/// IfcCoilTypeEnum reader. Every early branch returns true; false can come only from the
		/// final Enum.TryParse.
		/// </summary>
		public static bool TryFromIfcString(string? data, out Entry<Ifc2x3.IfcCoilTypeEnum> result)
		{
			data = data?.Trim();
			if (data == "$" || data == "INLINE(-1)")
			{
				result = new Entry<Ifc2x3.IfcCoilTypeEnum>(DataEntry.Null, Ifc2x3.IfcCoilTypeEnum.NULL);
				return true;
			}
			if (data == "*")
			{
				result = new Entry<Ifc2x3.IfcCoilTypeEnum>(DataEntry.Inheritance, Ifc2x3.IfcCoilTypeEnum.NULL);
				return true;
			}
			if (data == "..")
			{
				result = new Entry<Ifc2x3.IfcCoilTypeEnum>(DataEntry.Value, Ifc2x3.IfcCoilTypeEnum.NOTDEFINED);
				return true;
			}

			var valid = Enum.TryParse<Ifc2x3.IfcCoilTypeEnum>(data.Trim('.'), out var val);
			result = new Entry<Ifc2x3.IfcCoilTypeEnum>(valid ? DataEntry.Value : DataEntry.Invalid, val);
			return valid;
		}

		/// <summary>
		/// IfcCoilTypeEnum writer. A parsed '.NULL.' comes back as '$', because the Value case
		/// checks for NULL before adding dots.
		/// </summary>
		public static string ToIfcString(this Entry<Ifc2x3.IfcCoilTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null:
					return "$";
				case DataEntry.Inheritance:
					return "*";
				case DataEntry.Value:
					return data.Value == Ifc2x3.IfcCoilTypeEnum.NULL ? "$" : $".{data.Value.ToString()}.";
				case DataEntry.Invalid:
				default:
					return "ERROR";
			}
		}

		/// <summary>
		/// IfcColumnTypeEnum reader. The special tokens are tested before dots are stripped, so
		/// '*', '$' and 'INLINE(-1)' never reach Enum.TryParse.
		/// </summary>
		public static bool TryFromIfcString(string? data, out Entry<Ifc2x3.IfcColumnTypeEnum> result)
		{
			data = data?.Trim();
			if (data == "$" || data == "INLINE(-1)")
			{
				result = new Entry<Ifc2x3.IfcColumnTypeEnum>(DataEntry.Null, Ifc2x3.IfcColumnTypeEnum.NULL);
				return true;
			}
			if (data == "*")
			{
				result = new Entry<Ifc2x3.IfcColumnTypeEnum>(DataEntry.Inheritance, Ifc2x3.IfcColumnTypeEnum.NULL);
				return true;
			}
			if (data == "..")
			{
				result = new Entry<Ifc2x3.IfcColumnTypeEnum>(DataEntry.Value, Ifc2x3.IfcColumnTypeEnum.NOTDEFINED);
				return true;
			}

			var valid = Enum.TryParse<Ifc2x3.IfcColumnTypeEnum>(data.Trim('.'), out var val);
			result = new Entry<Ifc2x3.IfcColumnTypeEnum>(valid ? DataEntry.Value : DataEntry.Invalid, val);
			return valid;
		}

		/// <summary>
		/// IfcColumnTypeEnum writer. The Null and Inheritance tags take priority over the stored
		/// value, so an Inheritance entry holding any value still writes '*'.
		/// </summary>
		public static string ToIfcString(this Entry<Ifc2x3.IfcColumnTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null:
					return "$";
				case DataEntry.Inheritance:
					return "*";
				case DataEntry.Value:
					return data.Value == Ifc2x3.IfcColumnTypeEnum.NULL ? "$" : $".{data.Value.ToString()}.";
				case DataEntry.Invalid:
				default:
					return "ERROR";
			}
		}

		/// <summary>
		/// IfcCompressorTypeEnum reader. result is assigned on every path, including failure, so
		/// the out value is always defined when the call returns.
		/// </summary>
		public static bool TryFromIfcString(string? data, out Entry<Ifc2x3.IfcCompressorTypeEnum> result)
		{
			data = data?.Trim();
			if (data == "$" || data == "INLINE(-1)")
			{
				result = new Entry<Ifc2x3.IfcCompressorTypeEnum>(DataEntry.Null, Ifc2x3.IfcCompressorTypeEnum.NULL);
				return true;
			}
			if (data == "*")
			{
				result = new Entry<Ifc2x3.IfcCompressorTypeEnum>(DataEntry.Inheritance, Ifc2x3.IfcCompressorTypeEnum.NULL);
				return true;
			}
			if (data == "..")
			{
				result = new Entry<Ifc2x3.IfcCompressorTypeEnum>(DataEntry.Value, Ifc2x3.IfcCompressorTypeEnum.NOTDEFINED);
				return true;
			}

			var valid = Enum.TryParse<Ifc2x3.IfcCompressorTypeEnum>(data.Trim('.'), out var val);
			result = new Entry<Ifc2x3.IfcCompressorTypeEnum>(valid ? DataEntry.Value : DataEntry.Invalid, val);
			return valid;
		}

		/// <summary>
		/// IfcCompressorTypeEnum writer. A token parsed from '.NAME.', where NAME is a member, is
		/// written back as '.NAME.'.
		/// </summary>
		public static string ToIfcString(this Entry<Ifc2x3.IfcCompressorTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null:
					return "$";
				case DataEntry.Inheritance:
					return "*";
				case DataEntry.Value:
					return data.Value == Ifc2x3.IfcCompressorTypeEnum.NULL ? "$" : $".{data.Value.ToString()}.";
				case DataEntry.Invalid:
				default:
					return "ERROR";
			}
		}

		/// <summary>
		/// IfcCondenserTypeEnum reader. A bare name without dots, such as 'NOTDEFINED', is also
		/// accepted, because Trim('.') has nothing to remove and the name parses as is.
		/// </summary>
		public static bool TryFromIfcString(string? data, out Entry<Ifc2x3.IfcCondenserTypeEnum> result)
		{
			data = data?.Trim();
			if (data == "$" || data == "INLINE(-1)")
			{
				result = new Entry<Ifc2x3.IfcCondenserTypeEnum>(DataEntry.Null, Ifc2x3.IfcCondenserTypeEnum.NULL);
				return true;
			}
			if (data == "*")
			{
				result = new Entry<Ifc2x3.IfcCondenserTypeEnum>(DataEntry.Inheritance, Ifc2x3.IfcCondenserTypeEnum.NULL);
				return true;
			}
			if (data == "..")
			{
				result = new Entry<Ifc2x3.IfcCondenserTypeEnum>(DataEntry.Value, Ifc2x3.IfcCondenserTypeEnum.NOTDEFINED);
				return true;
			}

			var valid = Enum.TryParse<Ifc2x3.IfcCondenserTypeEnum>(data.Trim('.'), out var val);
			result = new Entry<Ifc2x3.IfcCondenserTypeEnum>(valid ? DataEntry.Value : DataEntry.Invalid, val);
			return valid;
		}

		/// <summary>
		/// IfcCondenserTypeEnum writer. Because of the dot wrapping, the bare-name input accepted
		/// by the reader is written back as '.NOTDEFINED.'.
		/// </summary>
		public static string ToIfcString(this Entry<Ifc2x3.IfcCondenserTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null:
					return "$";
				case DataEntry.Inheritance:
					return "*";
				case DataEntry.Value:
					return data.Value == Ifc2x3.IfcCondenserTypeEnum.NULL ? "$" : $".{data.Value.ToString()}.";
				case DataEntry.Invalid:
				default:
					return "ERROR";
			}
		}

		/// <summary>
		/// IfcConnectionTypeEnum reader. Its checks run in the same order as in the other readers:
		/// Null spellings, '*', '..', then the name parse.
		/// </summary>
		public static bool TryFromIfcString(string? data, out Entry<Ifc2x3.IfcConnectionTypeEnum> result)
		{
			data = data?.Trim();
			if (data == "$" || data == "INLINE(-1)")
			{
				result = new Entry<Ifc2x3.IfcConnectionTypeEnum>(DataEntry.Null, Ifc2x3.IfcConnectionTypeEnum.NULL);
				return true;
			}
			if (data == "*")
			{
				result = new Entry<Ifc2x3.IfcConnectionTypeEnum>(DataEntry.Inheritance, Ifc2x3.IfcConnectionTypeEnum.NULL);
				return true;
			}
			if (data == "..")
			{
				result = new Entry<Ifc2x3.IfcConnectionTypeEnum>(DataEntry.Value, Ifc2x3.IfcConnectionTypeEnum.NOTDEFINED);
				return true;
			}

			var valid = Enum.TryParse<Ifc2x3.IfcConnectionTypeEnum>(data.Trim('.'), out var val);
			result = new Entry<Ifc2x3.IfcConnectionTypeEnum>(valid ? DataEntry.Value : DataEntry.Invalid, val);
			return valid;
		}

		/// <summary>
		/// IfcConnectionTypeEnum writer. Any NOTDEFINED entry, whether read from '..' or
		/// '.NOTDEFINED.', is written as '.NOTDEFINED.'.
		/// </summary>
		public static string ToIfcString(this Entry<Ifc2x3.IfcConnectionTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null:
					return "$";
				case DataEntry.Inheritance:
					return "*";
				case DataEntry.Value:
					return data.Value == Ifc2x3.IfcConnectionTypeEnum.NULL ? "$" : $".{data.Value.ToString()}.";
				case DataEntry.Invalid:
				default:
					return "ERROR";
			}
		}

		/// <summary>
		/// IfcConstraintEnum reader. '.NULL.' is a valid name for Enum.TryParse, so it returns true
		/// with a Value entry rather than a Null entry.
		/// </summary>
		public static bool TryFromIfcString(string? data, out Entry<Ifc2x3.IfcConstraintEnum> result)
		{
			data = data?.Trim();
			if (data == "$" || data == "INLINE(-1)")
			{
				result = new Entry<Ifc2x3.IfcConstraintEnum>(DataEntry.Null, Ifc2x3.IfcConstraintEnum.NULL);
				return true;
			}
			if (data == "*")
			{
				result = new Entry<Ifc2x3.IfcConstraintEnum>(DataEntry.Inheritance, Ifc2x3.IfcConstraintEnum.NULL);
				return true;
			}
			if (data == "..")
			{
				result = new Entry<Ifc2x3.IfcConstraintEnum>(DataEntry.Value, Ifc2x3.IfcConstraintEnum.NOTDEFINED);
				return true;
			}

			var valid = Enum.TryParse<Ifc2x3.IfcConstraintEnum>(data.Trim('.'), out var val);
			result = new Entry<Ifc2x3.IfcConstraintEnum>(valid ? DataEntry.Value : DataEntry.Invalid, val);
			return valid;
		}

		/// <summary>
		/// IfcConstraintEnum writer. The Value entry produced from '.NULL.' is written as '$',
		/// identical to the output of a true Null entry.
		/// </summary>
		public static string ToIfcString(this Entry<Ifc2x3.IfcConstraintEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null:
					return "$";
				case DataEntry.Inheritance:
					return "*";
				case DataEntry.Value:
					return data.Value == Ifc2x3.IfcConstraintEnum.NULL ? "$" : $".{data.Value.ToString()}.";
				case DataEntry.Invalid:
				default:
					return "ERROR";
			}
		}

		/// <summary>
		/// IfcControllerTypeEnum reader. 'INLINE(-1)' is matched only as exact text after trimming;
		/// any other INLINE form goes to Enum.TryParse.
		/// </summary>
		public static bool TryFromIfcString(string? data, out Entry<Ifc2x3.IfcControllerTypeEnum> result)
		{
			data = data?.Trim();
			if (data == "$" || data == "INLINE(-1)")
			{
				result = new Entry<Ifc2x3.IfcControllerTypeEnum>(DataEntry.Null, Ifc2x3.IfcControllerTypeEnum.NULL);
				return true;
			}
			if (data == "*")
			{
				result = new Entry<Ifc2x3.IfcControllerTypeEnum>(DataEntry.Inheritance, Ifc2x3.IfcControllerTypeEnum.NULL);
				return true;
			}
			if (data == "..")
			{
				result = new Entry<Ifc2x3.IfcControllerTypeEnum>(DataEntry.Value, Ifc2x3.IfcControllerTypeEnum.NOTDEFINED);
				return true;
			}

			var valid = Enum.TryParse<Ifc2x3.IfcControllerTypeEnum>(data.Trim('.'), out var val);
			result = new Entry<Ifc2x3.IfcControllerTypeEnum>(valid ? DataEntry.Value : DataEntry.Invalid, val);
			return valid;
		}

		/// <summary>
		/// IfcControllerTypeEnum writer. 'INLINE(-1)' is never produced; entries read from it are
		/// written as '$'.
		/// </summary>
		public static string ToIfcString(this Entry<Ifc2x3.IfcControllerTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null:
					return "$";
				case DataEntry.Inheritance:
					return "*";
				case DataEntry.Value:
					return data.Value == Ifc2x3.IfcControllerTypeEnum.NULL ? "$" : $".{data.Value.ToString()}.";
				case DataEntry.Invalid:
				default:
					return "ERROR";
			}
		}

		/// <summary>
		/// IfcCooledBeamTypeEnum reader. A numeric token such as '.2.' is tagged Value and returns
		/// true, even if no member has that number.
		/// </summary>
		public static bool TryFromIfcString(string? data, out Entry<Ifc2x3.IfcCooledBeamTypeEnum> result)
		{
			data = data?.Trim();
			if (data == "$" || data == "INLINE(-1)")
			{
				result = new Entry<Ifc2x3.IfcCooledBeamTypeEnum>(DataEntry.Null, Ifc2x3.IfcCooledBeamTypeEnum.NULL);
				return true;
			}
			if (data == "*")
			{
				result = new Entry<Ifc2x3.IfcCooledBeamTypeEnum>(DataEntry.Inheritance, Ifc2x3.IfcCooledBeamTypeEnum.NULL);
				return true;
			}
			if (data == "..")
			{
				result = new Entry<Ifc2x3.IfcCooledBeamTypeEnum>(DataEntry.Value, Ifc2x3.IfcCooledBeamTypeEnum.NOTDEFINED);
				return true;
			}

			var valid = Enum.TryParse<Ifc2x3.IfcCooledBeamTypeEnum>(data.Trim('.'), out var val);
			result = new Entry<Ifc2x3.IfcCooledBeamTypeEnum>(valid ? DataEntry.Value : DataEntry.Invalid, val);
			return valid;
		}

		/// <summary>
		/// IfcCooledBeamTypeEnum writer. A Value entry holding an unnamed number such as 2 comes
		/// back as '.2.', because ToString falls back to the digits.
		/// </summary>
		public static string ToIfcString(this Entry<Ifc2x3.IfcCooledBeamTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null:
					return "$";
				case DataEntry.Inheritance:
					return "*";
				case DataEntry.Value:
					return data.Value == Ifc2x3.IfcCooledBeamTypeEnum.NULL ? "$" : $".{data.Value.ToString()}.";
				case DataEntry.Invalid:
				default:
					return "ERROR";
			}
		}

		/// <summary>
		/// IfcCoolingTowerTypeEnum reader. It has the same five outcomes as the other readers with
		/// a '..' branch: Null, Inheritance, NOTDEFINED, a parsed Value, or Invalid.
		/// </summary>
		public static bool TryFromIfcString(string? data, out Entry<Ifc2x3.IfcCoolingTowerTypeEnum> result)
		{
			data = data?.Trim();
			if (data == "$" || data == "INLINE(-1)")
			{
				result = new Entry<Ifc2x3.IfcCoolingTowerTypeEnum>(DataEntry.Null, Ifc2x3.IfcCoolingTowerTypeEnum.NULL);
				return true;
			}
			if (data == "*")
			{
				result = new Entry<Ifc2x3.IfcCoolingTowerTypeEnum>(DataEntry.Inheritance, Ifc2x3.IfcCoolingTowerTypeEnum.NULL);
				return true;
			}
			if (data == "..")
			{
				result = new Entry<Ifc2x3.IfcCoolingTowerTypeEnum>(DataEntry.Value, Ifc2x3.IfcCoolingTowerTypeEnum.NOTDEFINED);
				return true;
			}

			var valid = Enum.TryParse<Ifc2x3.IfcCoolingTowerTypeEnum>(data.Trim('.'), out var val);
			result = new Entry<Ifc2x3.IfcCoolingTowerTypeEnum>(valid ? DataEntry.Value : DataEntry.Invalid, val);
			return valid;
		}

		/// <summary>
		/// IfcCoolingTowerTypeEnum writer. Each DataEntry tag maps to one fixed token, except
		/// Value, whose text depends on the stored member.
		/// </summary>
		public static string ToIfcString(this Entry<Ifc2x3.IfcCoolingTowerTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null:
					return "$";
				case DataEntry.Inheritance:
					return "*";
				case DataEntry.Value:
					return data.Value == Ifc2x3.IfcCoolingTowerTypeEnum.NULL ? "$" : $".{data.Value.ToString()}.";
				case DataEntry.Invalid:
				default:
					return "ERROR";
			}
		}

		/// <summary>
		/// IfcCostScheduleTypeEnum reader. Whitespace inside the dots is left for Enum.TryParse to
		/// handle; only whitespace outside the dots is removed by the first Trim.
		/// </summary>
		public static bool TryFromIfcString(string? data, out Entry<Ifc2x3.IfcCostScheduleTypeEnum> result)
		{
			data = data?.Trim();
			if (data == "$" || data == "INLINE(-1)")
			{
				result = new Entry<Ifc2x3.IfcCostScheduleTypeEnum>(DataEntry.Null, Ifc2x3.IfcCostScheduleTypeEnum.NULL);
				return true;
			}
			if (data == "*")
			{
				result = new Entry<Ifc2x3.IfcCostScheduleTypeEnum>(DataEntry.Inheritance, Ifc2x3.IfcCostScheduleTypeEnum.NULL);
				return true;
			}
			if (data == "..")
			{
				result = new Entry<Ifc2x3.IfcCostScheduleTypeEnum>(DataEntry.Value, Ifc2x3.IfcCostScheduleTypeEnum.NOTDEFINED);
				return true;
			}

			var valid = Enum.TryParse<Ifc2x3.IfcCostScheduleTypeEnum>(data.Trim('.'), out var val);
			result = new Entry<Ifc2x3.IfcCostScheduleTypeEnum>(valid ? DataEntry.Value : DataEntry.Invalid, val);
			return valid;
		}

		/// <summary>
		/// IfcCostScheduleTypeEnum writer. As in every writer here, 'ERROR' marks an entry that
		/// could not be written as a real token.
		/// </summary>
		public static string ToIfcString(this Entry<Ifc2x3.IfcCostScheduleTypeEnum> data)
		{
			switch (data.Data)
			{
				case DataEntry.Null:
					return "$";
				case DataEntry.Inheritance:
					return "*";
				case DataEntry.Value:
					return data.Value == Ifc2x3.IfcCostScheduleTypeEnum.NULL ? "$" : $".{data.Value.ToString()}.";
				case DataEntry.Invalid:
				default:
					return "ERROR";
			}
		}
	}
#pragma warning restore CS8073, CS1591, RCS1037, RCS1243, RCS1029
}
