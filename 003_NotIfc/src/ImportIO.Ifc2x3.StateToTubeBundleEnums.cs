/*
 * Converts values of a set of Ifc2x3 enumerations to and from STEP-style attribute tokens. Each
 * enum has a TryFromIfcString extension on string that builds an Entry pairing a DataEntry state
 * with an enum value, and a ToIfcString extension on that Entry that writes a token back. The
 * reader maps "$" and "INLINE(-1)" to Null and "*" to Inheritance; otherwise it strips surrounding
 * dots and parses a member name. The writer maps Null to "$", Inheritance to "*", a value to
 * ".NAME." and every other state to "ERROR". The methods share no state and can be called in any
 * order.
 */
using System;

namespace NotIfc
{
	public static partial class ImportIO
	{
			/// <summary>
			/// The DataEntry state alone picks the branch, and Value is read only in the Value
			/// state, so a Null or Inheritance entry writes "$" or "*" whatever its value field
			/// holds.
			/// </summary>
			public static string ToIfcString(this Entry<NotIfc.Ifc2x3.IfcStateEnum> data)
			{
				switch (data.Data)
				{
					case DataEntry.Null:
						{
							return "$";
						}
					case DataEntry.Inheritance:
						{
							return "*";
						}
					case DataEntry.Value:
						{
							// The NULL member counts as absent even in the Value state, so an
							// entry (Value, NULL) writes "$" rather than ".NULL.", and reading
							// that back gives the Null state.
							if (data.Value != Ifc2x3.IfcStateEnum.NULL)
							{
								// Interpolating the enum writes its member name, so a member X
								// becomes ".X."; a numeric value with no named member would print
								// as digits, for example ".7.".
								return $".{data.Value}.";
							}
							return "$";
						}
					// Invalid shares the default branch, so both a failed parse and any DataEntry
					// value not named above produce the ERROR marker instead of a dotted token.
					case DataEntry.Invalid:
					default:
						{
							return "ERROR";
						}
				}
			}
			
			/// <summary>
			/// Reads one attribute token into an entry. It returns true for the null, inheritance
			/// and empty-enumeration tokens and whenever Enum.TryParse succeeds, and false only for
			/// a failed parse; result is assigned on every path.
			/// </summary>
			public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc2x3.IfcStructuralCurveTypeEnum> result)
			{
				// Surrounding whitespace is dropped first so " $ " still matches below; a null
				// string throws NullReferenceException here, because the extension call does not
				// guard against it.
				data = data.Trim();
				// Both tokens give the Null state with the NULL member, so a caller testing either
				// the state or the value sees the attribute as absent.
				if (data == "$" || data == "INLINE(-1)")
				{
					result = new Entry<Ifc2x3.IfcStructuralCurveTypeEnum>(DataEntry.Null, Ifc2x3.IfcStructuralCurveTypeEnum.NULL);
					return true;
				}
				if (data == "*")
				{
					// The * token carries no enumeration value, so NULL fills the value slot
					// beside the Inheritance state.
					result = new Entry<Ifc2x3.IfcStructuralCurveTypeEnum>(DataEntry.Inheritance, Ifc2x3.IfcStructuralCurveTypeEnum.NULL);
					return true;
				}
				// Two dots with nothing between them are read as NOTDEFINED in the Value state;
				// without this check Trim('.') would leave an empty string and TryParse would
				// fail.
				if (data == "..")
				{
					result = new Entry<Ifc2x3.IfcStructuralCurveTypeEnum>(DataEntry.Value, Ifc2x3.IfcStructuralCurveTypeEnum.NOTDEFINED);
					return true;
				}
				// Trim('.') strips every leading and trailing dot, so ".NOTDEFINED." and
				// "NOTDEFINED" parse alike; matching is case-sensitive, and a digit string such as
				// "1" also parses, as that numeric value.
				bool success = Enum.TryParse<Ifc2x3.IfcStructuralCurveTypeEnum>(data.Trim('.'), out var e);
				// On failure TryParse leaves e at the enum's default value, so the entry still
				// holds a value; its Invalid state and the false return are what mark it unusable.
				result = new Entry<Ifc2x3.IfcStructuralCurveTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, e);
				return success;
			}
			
			/// <summary>
			/// Counterpart of the structural-curve reader: a (Value, NOTDEFINED) entry writes
			/// ".NOTDEFINED.", which that reader maps back to the same entry through TryParse
			/// rather than through its ".." branch.
			/// </summary>
			public static string ToIfcString(this Entry<NotIfc.Ifc2x3.IfcStructuralCurveTypeEnum> data)
			{
				switch (data.Data)
				{
					case DataEntry.Null:
						{
							return "$";
						}
					case DataEntry.Inheritance:
						{
							return "*";
						}
					case DataEntry.Value:
						{
							if (data.Value != Ifc2x3.IfcStructuralCurveTypeEnum.NULL)
							{
								return $".{data.Value}.";
							}
							return "$";
						}
					// An entry stored with state Invalid after a failed read is written as ERROR,
					// not from its value field.
					case DataEntry.Invalid:
					default:
						{
							return "ERROR";
						}
				}
			}
			
			/// <summary>
			/// Checks run in a fixed order: null, inheritance, empty enumeration, then parse. The
			/// first match returns, so " * " trims to "*" and returns true with state Inheritance
			/// and value NULL.
			/// </summary>
			public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc2x3.IfcStructuralSurfaceTypeEnum> result)
			{
				data = data.Trim();
				if (data == "$" || data == "INLINE(-1)")
				{
					result = new Entry<Ifc2x3.IfcStructuralSurfaceTypeEnum>(DataEntry.Null, Ifc2x3.IfcStructuralSurfaceTypeEnum.NULL);
					return true;
				}
				if (data == "*")
				{
					result = new Entry<Ifc2x3.IfcStructuralSurfaceTypeEnum>(DataEntry.Inheritance, Ifc2x3.IfcStructuralSurfaceTypeEnum.NULL);
					return true;
				}
				if (data == "..")
				{
					result = new Entry<Ifc2x3.IfcStructuralSurfaceTypeEnum>(DataEntry.Value, Ifc2x3.IfcStructuralSurfaceTypeEnum.NOTDEFINED);
					return true;
				}
				// Example: ".NULL." trims to "NULL" and parses to the NULL member with state
				// Value, which the writer below then turns into "$".
				bool success = Enum.TryParse<Ifc2x3.IfcStructuralSurfaceTypeEnum>(data.Trim('.'), out var e);
				result = new Entry<Ifc2x3.IfcStructuralSurfaceTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, e);
				return success;
			}
			
			/// <summary>
			/// For a (Value, NOTDEFINED) entry this gives ".NOTDEFINED.", the dotted name form, not
			/// the ".." shorthand that the reader also accepts.
			/// </summary>
			public static string ToIfcString(this Entry<NotIfc.Ifc2x3.IfcStructuralSurfaceTypeEnum> data)
			{
				switch (data.Data)
				{
					case DataEntry.Null:
						{
							return "$";
						}
					case DataEntry.Inheritance:
						{
							return "*";
						}
					case DataEntry.Value:
						{
							if (data.Value != Ifc2x3.IfcStructuralSurfaceTypeEnum.NULL)
							{
								return $".{data.Value}.";
							}
							return "$";
						}
					case DataEntry.Invalid:
					default:
						{
							return "ERROR";
						}
				}
			}
			
			/// <summary>
			/// This reader has no ".." check, unlike the readers for the type enumerations: ".."
			/// trims to an empty string, TryParse fails, and the result is Invalid with false
			/// returned.
			/// </summary>
			public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc2x3.IfcSurfaceSide> result)
			{
				data = data.Trim();
				if (data == "$" || data == "INLINE(-1)")
				{
					result = new Entry<Ifc2x3.IfcSurfaceSide>(DataEntry.Null, Ifc2x3.IfcSurfaceSide.NULL);
					return true;
				}
				if (data == "*")
				{
					result = new Entry<Ifc2x3.IfcSurfaceSide>(DataEntry.Inheritance, Ifc2x3.IfcSurfaceSide.NULL);
					return true;
				}
				// Member names must match as declared, because Enum.TryParse is called here
				// without an ignoreCase argument.
				bool success = Enum.TryParse<Ifc2x3.IfcSurfaceSide>(data.Trim('.'), out var e);
				result = new Entry<Ifc2x3.IfcSurfaceSide>(success ? DataEntry.Value : DataEntry.Invalid, e);
				return success;
			}
			
			/// <summary>
			/// Writes the parsed side back between dots, so an entry read from ".X." with state
			/// Value writes ".X." again, unless it holds the NULL member, which becomes "$".
			/// </summary>
			public static string ToIfcString(this Entry<NotIfc.Ifc2x3.IfcSurfaceSide> data)
			{
				switch (data.Data)
				{
					case DataEntry.Null:
						{
							return "$";
						}
					case DataEntry.Inheritance:
						{
							return "*";
						}
					case DataEntry.Value:
						{
							if (data.Value != Ifc2x3.IfcSurfaceSide.NULL)
							{
								return $".{data.Value}.";
							}
							return "$";
						}
					case DataEntry.Invalid:
					default:
						{
							return "ERROR";
						}
				}
			}
			
			/// <summary>
			/// The trimmed text is assigned back to data, so each comparison below and the parse
			/// see the same string; for example "\t..\n" matches the empty-enumeration branch.
			/// </summary>
			public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc2x3.IfcSurfaceTextureEnum> result)
			{
				data = data.Trim();
				if (data == "$" || data == "INLINE(-1)")
				{
					result = new Entry<Ifc2x3.IfcSurfaceTextureEnum>(DataEntry.Null, Ifc2x3.IfcSurfaceTextureEnum.NULL);
					return true;
				}
				if (data == "*")
				{
					result = new Entry<Ifc2x3.IfcSurfaceTextureEnum>(DataEntry.Inheritance, Ifc2x3.IfcSurfaceTextureEnum.NULL);
					return true;
				}
				if (data == "..")
				{
					result = new Entry<Ifc2x3.IfcSurfaceTextureEnum>(DataEntry.Value, Ifc2x3.IfcSurfaceTextureEnum.NOTDEFINED);
					return true;
				}
				bool success = Enum.TryParse<Ifc2x3.IfcSurfaceTextureEnum>(data.Trim('.'), out var e);
				// e is meaningful only when success is true; the conditional keeps the entry's
				// state in step with the return value.
				result = new Entry<Ifc2x3.IfcSurfaceTextureEnum>(success ? DataEntry.Value : DataEntry.Invalid, e);
				return success;
			}
			
			/// <summary>
			/// Reverses the reader's state mapping, so a token read from "INLINE(-1)" is written
			/// back as "$", not in its original form.
			/// </summary>
			public static string ToIfcString(this Entry<NotIfc.Ifc2x3.IfcSurfaceTextureEnum> data)
			{
				switch (data.Data)
				{
					case DataEntry.Null:
						{
							return "$";
						}
					case DataEntry.Inheritance:
						{
							return "*";
						}
					case DataEntry.Value:
						{
							if (data.Value != Ifc2x3.IfcSurfaceTextureEnum.NULL)
							{
								return $".{data.Value}.";
							}
							return "$";
						}
					case DataEntry.Invalid:
					default:
						{
							return "ERROR";
						}
				}
			}
			
			/// <summary>
			/// Returns true with state Value both for ".." and for any name TryParse accepts;
			/// ".NOTDEFINED." and ".." therefore yield equal entries, Value with NOTDEFINED.
			/// </summary>
			public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc2x3.IfcSwitchingDeviceTypeEnum> result)
			{
				data = data.Trim();
				if (data == "$" || data == "INLINE(-1)")
				{
					result = new Entry<Ifc2x3.IfcSwitchingDeviceTypeEnum>(DataEntry.Null, Ifc2x3.IfcSwitchingDeviceTypeEnum.NULL);
					return true;
				}
				if (data == "*")
				{
					result = new Entry<Ifc2x3.IfcSwitchingDeviceTypeEnum>(DataEntry.Inheritance, Ifc2x3.IfcSwitchingDeviceTypeEnum.NULL);
					return true;
				}
				if (data == "..")
				{
					result = new Entry<Ifc2x3.IfcSwitchingDeviceTypeEnum>(DataEntry.Value, Ifc2x3.IfcSwitchingDeviceTypeEnum.NOTDEFINED);
					return true;
				}
				// A token like "'X'" keeps its quotes after Trim('.'), so TryParse rejects it and
				// the entry comes back Invalid with false.
				bool success = Enum.TryParse<Ifc2x3.IfcSwitchingDeviceTypeEnum>(data.Trim('.'), out var e);
				result = new Entry<Ifc2x3.IfcSwitchingDeviceTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, e);
				return success;
			}
			
			/// <summary>
			/// Every branch returns, so each entry maps to exactly one of "$", "*", a dotted name
			/// or ERROR.
			/// </summary>
			public static string ToIfcString(this Entry<NotIfc.Ifc2x3.IfcSwitchingDeviceTypeEnum> data)
			{
				switch (data.Data)
				{
					case DataEntry.Null:
						{
							return "$";
						}
					case DataEntry.Inheritance:
						{
							return "*";
						}
					case DataEntry.Value:
						{
							if (data.Value != Ifc2x3.IfcSwitchingDeviceTypeEnum.NULL)
							{
								return $".{data.Value}.";
							}
							return "$";
						}
					case DataEntry.Invalid:
					default:
						{
							return "ERROR";
						}
				}
			}
			
			/// <summary>
			/// An empty string after Trim matches none of the fixed tokens and stays empty after
			/// Trim('.'), so blank input fails in TryParse and gives Invalid and false.
			/// </summary>
			public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc2x3.IfcTankTypeEnum> result)
			{
				data = data.Trim();
				if (data == "$" || data == "INLINE(-1)")
				{
					result = new Entry<Ifc2x3.IfcTankTypeEnum>(DataEntry.Null, Ifc2x3.IfcTankTypeEnum.NULL);
					return true;
				}
				if (data == "*")
				{
					result = new Entry<Ifc2x3.IfcTankTypeEnum>(DataEntry.Inheritance, Ifc2x3.IfcTankTypeEnum.NULL);
					return true;
				}
				if (data == "..")
				{
					result = new Entry<Ifc2x3.IfcTankTypeEnum>(DataEntry.Value, Ifc2x3.IfcTankTypeEnum.NOTDEFINED);
					return true;
				}
				// Dots are removed from the ends only, so "A.B" reaches TryParse with its inner
				// dot and fails, since no member name contains a dot.
				bool success = Enum.TryParse<Ifc2x3.IfcTankTypeEnum>(data.Trim('.'), out var e);
				result = new Entry<Ifc2x3.IfcTankTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, e);
				return success;
			}
			
			public static string ToIfcString(this Entry<NotIfc.Ifc2x3.IfcTankTypeEnum> data)
			{
				switch (data.Data)
				{
					case DataEntry.Null:
						{
							return "$";
						}
					case DataEntry.Inheritance:
						{
							return "*";
						}
					case DataEntry.Value:
						{
							// This check compares the value with the NULL member rather than
							// testing the state, and it is the only path by which a Value entry
							// becomes "$".
							if (data.Value != Ifc2x3.IfcTankTypeEnum.NULL)
							{
								return $".{data.Value}.";
							}
							return "$";
						}
					case DataEntry.Invalid:
					default:
						{
							return "ERROR";
						}
				}
			}
			
			/// <summary>
			/// The null and inheritance tokens also return true, so a true return alone does not
			/// mean a member was read; result's state tells which case occurred.
			/// </summary>
			public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc2x3.IfcTendonTypeEnum> result)
			{
				data = data.Trim();
				if (data == "$" || data == "INLINE(-1)")
				{
					result = new Entry<Ifc2x3.IfcTendonTypeEnum>(DataEntry.Null, Ifc2x3.IfcTendonTypeEnum.NULL);
					return true;
				}
				if (data == "*")
				{
					result = new Entry<Ifc2x3.IfcTendonTypeEnum>(DataEntry.Inheritance, Ifc2x3.IfcTendonTypeEnum.NULL);
					return true;
				}
				if (data == "..")
				{
					result = new Entry<Ifc2x3.IfcTendonTypeEnum>(DataEntry.Value, Ifc2x3.IfcTendonTypeEnum.NOTDEFINED);
					return true;
				}
				// Runs of dots collapse as well: "...NOTDEFINED..." trims to "NOTDEFINED" and
				// parses with state Value.
				bool success = Enum.TryParse<Ifc2x3.IfcTendonTypeEnum>(data.Trim('.'), out var e);
				result = new Entry<Ifc2x3.IfcTendonTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, e);
				return success;
			}
			
			public static string ToIfcString(this Entry<NotIfc.Ifc2x3.IfcTendonTypeEnum> data)
			{
				switch (data.Data)
				{
					case DataEntry.Null:
						{
							return "$";
						}
					// The Inheritance state writes "*" even when Value holds a real member,
					// because the value field is not consulted in this branch.
					case DataEntry.Inheritance:
						{
							return "*";
						}
					case DataEntry.Value:
						{
							if (data.Value != Ifc2x3.IfcTendonTypeEnum.NULL)
							{
								return $".{data.Value}.";
							}
							return "$";
						}
					case DataEntry.Invalid:
					default:
						{
							return "ERROR";
						}
				}
			}
			
			/// <summary>
			/// The text-path reader likewise has no ".." branch, so an empty enumeration token
			/// reaches TryParse as an empty string and is reported as Invalid with a false return.
			/// </summary>
			public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc2x3.IfcTextPath> result)
			{
				data = data.Trim();
				if (data == "$" || data == "INLINE(-1)")
				{
					result = new Entry<Ifc2x3.IfcTextPath>(DataEntry.Null, Ifc2x3.IfcTextPath.NULL);
					return true;
				}
				if (data == "*")
				{
					result = new Entry<Ifc2x3.IfcTextPath>(DataEntry.Inheritance, Ifc2x3.IfcTextPath.NULL);
					return true;
				}
				// "$" never reaches this line because it returns Null above; the NULL member
				// arrives here only from text such as ".NULL.".
				bool success = Enum.TryParse<Ifc2x3.IfcTextPath>(data.Trim('.'), out var e);
				result = new Entry<Ifc2x3.IfcTextPath>(success ? DataEntry.Value : DataEntry.Invalid, e);
				return success;
			}
			
			/// <summary>
			/// An Invalid text-path entry, which the reader above creates for unparsed tokens,
			/// becomes ERROR here.
			/// </summary>
			public static string ToIfcString(this Entry<NotIfc.Ifc2x3.IfcTextPath> data)
			{
				switch (data.Data)
				{
					case DataEntry.Null:
						{
							return "$";
						}
					case DataEntry.Inheritance:
						{
							return "*";
						}
					case DataEntry.Value:
						{
							if (data.Value != Ifc2x3.IfcTextPath.NULL)
							{
								return $".{data.Value}.";
							}
							return "$";
						}
					case DataEntry.Invalid:
					default:
						{
							return "ERROR";
						}
				}
			}
			
			public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc2x3.IfcThermalLoadSourceEnum> result)
			{
				data = data.Trim();
				if (data == "$" || data == "INLINE(-1)")
				{
					result = new Entry<Ifc2x3.IfcThermalLoadSourceEnum>(DataEntry.Null, Ifc2x3.IfcThermalLoadSourceEnum.NULL);
					return true;
				}
				if (data == "*")
				{
					result = new Entry<Ifc2x3.IfcThermalLoadSourceEnum>(DataEntry.Inheritance, Ifc2x3.IfcThermalLoadSourceEnum.NULL);
					return true;
				}
				// The ".." test compares the whole trimmed string, so "..." skips it but still
				// trims to an empty string, fails in TryParse and gives Invalid.
				if (data == "..")
				{
					result = new Entry<Ifc2x3.IfcThermalLoadSourceEnum>(DataEntry.Value, Ifc2x3.IfcThermalLoadSourceEnum.NOTDEFINED);
					return true;
				}
				bool success = Enum.TryParse<Ifc2x3.IfcThermalLoadSourceEnum>(data.Trim('.'), out var e);
				result = new Entry<Ifc2x3.IfcThermalLoadSourceEnum>(success ? DataEntry.Value : DataEntry.Invalid, e);
				return success;
			}
			
			/// <summary>
			/// Writing "$" for both the Null state and the NULL member means the two cannot be told
			/// apart from the output.
			/// </summary>
			public static string ToIfcString(this Entry<NotIfc.Ifc2x3.IfcThermalLoadSourceEnum> data)
			{
				switch (data.Data)
				{
					case DataEntry.Null:
						{
							return "$";
						}
					case DataEntry.Inheritance:
						{
							return "*";
						}
					case DataEntry.Value:
						{
							if (data.Value != Ifc2x3.IfcThermalLoadSourceEnum.NULL)
							{
								return $".{data.Value}.";
							}
							return "$";
						}
					case DataEntry.Invalid:
					default:
						{
							return "ERROR";
						}
				}
			}
			
			/// <summary>
			/// Once the fixed tokens miss, the outcome rests on TryParse alone; a declared name
			/// between dots succeeds and returns true with state Value.
			/// </summary>
			public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc2x3.IfcThermalLoadTypeEnum> result)
			{
				data = data.Trim();
				if (data == "$" || data == "INLINE(-1)")
				{
					result = new Entry<Ifc2x3.IfcThermalLoadTypeEnum>(DataEntry.Null, Ifc2x3.IfcThermalLoadTypeEnum.NULL);
					return true;
				}
				if (data == "*")
				{
					result = new Entry<Ifc2x3.IfcThermalLoadTypeEnum>(DataEntry.Inheritance, Ifc2x3.IfcThermalLoadTypeEnum.NULL);
					return true;
				}
				if (data == "..")
				{
					result = new Entry<Ifc2x3.IfcThermalLoadTypeEnum>(DataEntry.Value, Ifc2x3.IfcThermalLoadTypeEnum.NOTDEFINED);
					return true;
				}
				bool success = Enum.TryParse<Ifc2x3.IfcThermalLoadTypeEnum>(data.Trim('.'), out var e);
				result = new Entry<Ifc2x3.IfcThermalLoadTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, e);
				return success;
			}
			
			public static string ToIfcString(this Entry<NotIfc.Ifc2x3.IfcThermalLoadTypeEnum> data)
			{
				switch (data.Data)
				{
					case DataEntry.Null:
						{
							return "$";
						}
					case DataEntry.Inheritance:
						{
							return "*";
						}
					case DataEntry.Value:
						{
							if (data.Value != Ifc2x3.IfcThermalLoadTypeEnum.NULL)
							{
								return $".{data.Value}.";
							}
							return "$";
						}
					case DataEntry.Invalid:
					default:
						{
							return "ERROR";
						}
				}
			}
			
			/// <summary>
			/// "INLINE(-1)" is compared after Trim and case-sensitively, so "inline(-1)" falls
			/// through to TryParse and fails as Invalid.
			/// </summary>
			public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc2x3.IfcTimeSeriesDataTypeEnum> result)
			{
				data = data.Trim();
				if (data == "$" || data == "INLINE(-1)")
				{
					result = new Entry<Ifc2x3.IfcTimeSeriesDataTypeEnum>(DataEntry.Null, Ifc2x3.IfcTimeSeriesDataTypeEnum.NULL);
					return true;
				}
				if (data == "*")
				{
					result = new Entry<Ifc2x3.IfcTimeSeriesDataTypeEnum>(DataEntry.Inheritance, Ifc2x3.IfcTimeSeriesDataTypeEnum.NULL);
					return true;
				}
				if (data == "..")
				{
					result = new Entry<Ifc2x3.IfcTimeSeriesDataTypeEnum>(DataEntry.Value, Ifc2x3.IfcTimeSeriesDataTypeEnum.NOTDEFINED);
					return true;
				}
				bool success = Enum.TryParse<Ifc2x3.IfcTimeSeriesDataTypeEnum>(data.Trim('.'), out var e);
				result = new Entry<Ifc2x3.IfcTimeSeriesDataTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, e);
				return success;
			}
			
			/// <summary>
			/// "$", "*" and ".NAME." written here are all accepted by the reader above; ERROR is
			/// only produced and matches none of its fixed tokens.
			/// </summary>
			public static string ToIfcString(this Entry<NotIfc.Ifc2x3.IfcTimeSeriesDataTypeEnum> data)
			{
				switch (data.Data)
				{
					case DataEntry.Null:
						{
							return "$";
						}
					case DataEntry.Inheritance:
						{
							return "*";
						}
					case DataEntry.Value:
						{
							if (data.Value != Ifc2x3.IfcTimeSeriesDataTypeEnum.NULL)
							{
								return $".{data.Value}.";
							}
							return "$";
						}
					case DataEntry.Invalid:
					default:
						{
							return "ERROR";
						}
				}
			}
			
			/// <summary>
			/// result is assigned before every return, as C# requires for an out parameter; on the
			/// fixed-token paths the value field holds NULL or NOTDEFINED, never a TryParse result.
			/// </summary>
			public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc2x3.IfcTimeSeriesScheduleTypeEnum> result)
			{
				data = data.Trim();
				if (data == "$" || data == "INLINE(-1)")
				{
					result = new Entry<Ifc2x3.IfcTimeSeriesScheduleTypeEnum>(DataEntry.Null, Ifc2x3.IfcTimeSeriesScheduleTypeEnum.NULL);
					return true;
				}
				if (data == "*")
				{
					result = new Entry<Ifc2x3.IfcTimeSeriesScheduleTypeEnum>(DataEntry.Inheritance, Ifc2x3.IfcTimeSeriesScheduleTypeEnum.NULL);
					return true;
				}
				if (data == "..")
				{
					result = new Entry<Ifc2x3.IfcTimeSeriesScheduleTypeEnum>(DataEntry.Value, Ifc2x3.IfcTimeSeriesScheduleTypeEnum.NOTDEFINED);
					return true;
				}
				bool success = Enum.TryParse<Ifc2x3.IfcTimeSeriesScheduleTypeEnum>(data.Trim('.'), out var e);
				result = new Entry<Ifc2x3.IfcTimeSeriesScheduleTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, e);
				return success;
			}
			
			public static string ToIfcString(this Entry<NotIfc.Ifc2x3.IfcTimeSeriesScheduleTypeEnum> data)
			{
				switch (data.Data)
				{
					case DataEntry.Null:
						{
							return "$";
						}
					case DataEntry.Inheritance:
						{
							return "*";
						}
					case DataEntry.Value:
						{
							if (data.Value != Ifc2x3.IfcTimeSeriesScheduleTypeEnum.NULL)
							{
								return $".{data.Value}.";
							}
							return "$";
						}
					case DataEntry.Invalid:
					default:
						{
							return "ERROR";
						}
				}
			}
			
			/// <summary>
			/// Example: " .NOTDEFINED. " trims to ".NOTDEFINED.", misses the three fixed tokens,
			/// trims to "NOTDEFINED" and returns true with (Value, NOTDEFINED).
			/// </summary>
			public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc2x3.IfcTransformerTypeEnum> result)
			{
				data = data.Trim();
				if (data == "$" || data == "INLINE(-1)")
				{
					result = new Entry<Ifc2x3.IfcTransformerTypeEnum>(DataEntry.Null, Ifc2x3.IfcTransformerTypeEnum.NULL);
					return true;
				}
				if (data == "*")
				{
					result = new Entry<Ifc2x3.IfcTransformerTypeEnum>(DataEntry.Inheritance, Ifc2x3.IfcTransformerTypeEnum.NULL);
					return true;
				}
				if (data == "..")
				{
					result = new Entry<Ifc2x3.IfcTransformerTypeEnum>(DataEntry.Value, Ifc2x3.IfcTransformerTypeEnum.NOTDEFINED);
					return true;
				}
				bool success = Enum.TryParse<Ifc2x3.IfcTransformerTypeEnum>(data.Trim('.'), out var e);
				result = new Entry<Ifc2x3.IfcTransformerTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, e);
				return success;
			}
			
			public static string ToIfcString(this Entry<NotIfc.Ifc2x3.IfcTransformerTypeEnum> data)
			{
				switch (data.Data)
				{
					case DataEntry.Null:
						{
							return "$";
						}
					case DataEntry.Inheritance:
						{
							return "*";
						}
					case DataEntry.Value:
						{
							if (data.Value != Ifc2x3.IfcTransformerTypeEnum.NULL)
							{
								return $".{data.Value}.";
							}
							return "$";
						}
					// A transformer entry whose state is neither Null, Inheritance nor Value also
					// lands here and writes ERROR.
					case DataEntry.Invalid:
					default:
						{
							return "ERROR";
						}
				}
			}
			
			/// <summary>
			/// Only the null and inheritance shortcuts exist here; every other token, ".."
			/// included, goes to TryParse, so an empty code is reported as Invalid rather than as a
			/// member.
			/// </summary>
			public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc2x3.IfcTransitionCode> result)
			{
				data = data.Trim();
				if (data == "$" || data == "INLINE(-1)")
				{
					result = new Entry<Ifc2x3.IfcTransitionCode>(DataEntry.Null, Ifc2x3.IfcTransitionCode.NULL);
					return true;
				}
				if (data == "*")
				{
					result = new Entry<Ifc2x3.IfcTransitionCode>(DataEntry.Inheritance, Ifc2x3.IfcTransitionCode.NULL);
					return true;
				}
				bool success = Enum.TryParse<Ifc2x3.IfcTransitionCode>(data.Trim('.'), out var e);
				result = new Entry<Ifc2x3.IfcTransitionCode>(success ? DataEntry.Value : DataEntry.Invalid, e);
				return success;
			}
			
			public static string ToIfcString(this Entry<NotIfc.Ifc2x3.IfcTransitionCode> data)
			{
				switch (data.Data)
				{
					case DataEntry.Null:
						{
							return "$";
						}
					case DataEntry.Inheritance:
						{
							return "*";
						}
					case DataEntry.Value:
						{
							if (data.Value != Ifc2x3.IfcTransitionCode.NULL)
							{
								return $".{data.Value}.";
							}
							return "$";
						}
					case DataEntry.Invalid:
					default:
						{
							return "ERROR";
						}
				}
			}
			
			/// <summary>
			/// Follows the full four-step order, so ".." gives (Value, NOTDEFINED) and returns true
			/// without calling TryParse.
			/// </summary>
			public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc2x3.IfcTransportElementTypeEnum> result)
			{
				data = data.Trim();
				if (data == "$" || data == "INLINE(-1)")
				{
					result = new Entry<Ifc2x3.IfcTransportElementTypeEnum>(DataEntry.Null, Ifc2x3.IfcTransportElementTypeEnum.NULL);
					return true;
				}
				if (data == "*")
				{
					result = new Entry<Ifc2x3.IfcTransportElementTypeEnum>(DataEntry.Inheritance, Ifc2x3.IfcTransportElementTypeEnum.NULL);
					return true;
				}
				if (data == "..")
				{
					result = new Entry<Ifc2x3.IfcTransportElementTypeEnum>(DataEntry.Value, Ifc2x3.IfcTransportElementTypeEnum.NOTDEFINED);
					return true;
				}
				bool success = Enum.TryParse<Ifc2x3.IfcTransportElementTypeEnum>(data.Trim('.'), out var e);
				result = new Entry<Ifc2x3.IfcTransportElementTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, e);
				return success;
			}
			
			public static string ToIfcString(this Entry<NotIfc.Ifc2x3.IfcTransportElementTypeEnum> data)
			{
				switch (data.Data)
				{
					case DataEntry.Null:
						{
							return "$";
						}
					case DataEntry.Inheritance:
						{
							return "*";
						}
					case DataEntry.Value:
						{
							if (data.Value != Ifc2x3.IfcTransportElementTypeEnum.NULL)
							{
								return $".{data.Value}.";
							}
							return "$";
						}
					case DataEntry.Invalid:
					default:
						{
							return "ERROR";
						}
				}
			}
			
			/// <summary>
			/// Like the surface-side, text-path and transition-code readers, this one lacks the
			/// ".." branch, so an empty preference token fails with state Invalid.
			/// </summary>
			public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc2x3.IfcTrimmingPreference> result)
			{
				data = data.Trim();
				if (data == "$" || data == "INLINE(-1)")
				{
					result = new Entry<Ifc2x3.IfcTrimmingPreference>(DataEntry.Null, Ifc2x3.IfcTrimmingPreference.NULL);
					return true;
				}
				if (data == "*")
				{
					result = new Entry<Ifc2x3.IfcTrimmingPreference>(DataEntry.Inheritance, Ifc2x3.IfcTrimmingPreference.NULL);
					return true;
				}
				bool success = Enum.TryParse<Ifc2x3.IfcTrimmingPreference>(data.Trim('.'), out var e);
				result = new Entry<Ifc2x3.IfcTrimmingPreference>(success ? DataEntry.Value : DataEntry.Invalid, e);
				return success;
			}
			
			public static string ToIfcString(this Entry<NotIfc.Ifc2x3.IfcTrimmingPreference> data)
			{
				switch (data.Data)
				{
					case DataEntry.Null:
						{
							return "$";
						}
					case DataEntry.Inheritance:
						{
							return "*";
						}
					case DataEntry.Value:
						{
							if (data.Value != Ifc2x3.IfcTrimmingPreference.NULL)
							{
								return $".{data.Value}.";
							}
							return "$";
						}
					case DataEntry.Invalid:
					default:
						{
							return "ERROR";
						}
				}
			}
			
			/// <summary>
			/// Trim, then "$" or "INLINE(-1)", then "*", then "..", then TryParse on the
			/// dot-stripped text; any token that fails the parse leaves result Invalid and returns
			/// false.
			/// </summary>
			public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc2x3.IfcTubeBundleTypeEnum> result)
			{
				data = data.Trim();
				if (data == "$" || data == "INLINE(-1)")
				{
					result = new Entry<Ifc2x3.IfcTubeBundleTypeEnum>(DataEntry.Null, Ifc2x3.IfcTubeBundleTypeEnum.NULL);
					return true;
				}
				if (data == "*")
				{
					result = new Entry<Ifc2x3.IfcTubeBundleTypeEnum>(DataEntry.Inheritance, Ifc2x3.IfcTubeBundleTypeEnum.NULL);
					return true;
				}
				if (data == "..")
				{
					result = new Entry<Ifc2x3.IfcTubeBundleTypeEnum>(DataEntry.Value, Ifc2x3.IfcTubeBundleTypeEnum.NOTDEFINED);
					return true;
				}
				bool success = Enum.TryParse<Ifc2x3.IfcTubeBundleTypeEnum>(data.Trim('.'), out var e);
				result = new Entry<Ifc2x3.IfcTubeBundleTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, e);
				return success;
			}
			
			/// <summary>
			/// A Value entry read by the reader above, other than the NULL member, writes back as
			/// its name between dots, and the fixed tokens return as "$" or "*".
			/// </summary>
			public static string ToIfcString(this Entry<NotIfc.Ifc2x3.IfcTubeBundleTypeEnum> data)
			{
				switch (data.Data)
				{
					case DataEntry.Null:
						{
							return "$";
						}
					case DataEntry.Inheritance:
						{
							return "*";
						}
					case DataEntry.Value:
						{
							if (data.Value != Ifc2x3.IfcTubeBundleTypeEnum.NULL)
							{
								return $".{data.Value}.";
							}
							return "$";
						}
					case DataEntry.Invalid:
					default:
						{
							return "ERROR";
						}
				}
			}
	}
}
