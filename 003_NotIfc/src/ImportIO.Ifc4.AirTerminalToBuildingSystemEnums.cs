/*
 * Converts enum attribute values between typed Entry objects and the tokens of the IFC text
 * format. Each enum type gets one ToIfcString writer, and most also get a TryFromIfcString reader.
 * An Entry pairs a DataEntry state with an enum value. The writer turns the state into "$", "*" or
 * a dot-wrapped member name, and the reader maps those tokens back to states. Readers always trim
 * whitespace and test the special tokens before enum parsing, and a failed parse is stored as
 * DataEntry.Invalid and returned as false.
 */
using System;
namespace NotIfc {
	public static partial class ImportIO {
		/// <summary>
		/// Every writer in this class uses the same switch. For example, a Value entry holding
		/// NOTDEFINED becomes ".NOTDEFINED.". A Value entry holding the NULL member is written as
		/// "$", the same token as the Null state, so reading it back gives state Null, not Value.
		/// Any other state, such as Invalid, falls to the default branch and produces the literal
		/// "ERROR".
		/// </summary>
		public static string ToIfcString(this Entry<global::NotIfc.Ifc4.IfcAirTerminalBoxTypeEnum> data) {switch (data.Data) {case DataEntry.Null : return "$"; case DataEntry.Inheritance : return "*"; case DataEntry.Value : if (data.Value != global::NotIfc.Ifc4.IfcAirTerminalBoxTypeEnum.NULL) return $"." + data.Value.ToString() +"."; return "$"; default: return "ERROR"; }}
		/// <summary>
		/// The state is checked before the value. An Inheritance entry returns "*" whatever its
		/// Value holds, and a Null entry returns "$" even if its Value is not NULL.
		/// </summary>
		public static string ToIfcString(this Entry<global::NotIfc.Ifc4.IfcAirTerminalTypeEnum> data) {switch (data.Data) {case DataEntry.Null : return "$"; case DataEntry.Inheritance : return "*"; case DataEntry.Value : if (data.Value != global::NotIfc.Ifc4.IfcAirTerminalTypeEnum.NULL) return $"." + data.Value.ToString() +"."; return "$"; default: return "ERROR"; }}
		/// <summary>
		/// Reads one token into an Entry. The result is assigned on every path, so callers can read
		/// it even when false is returned. True means the token was a special marker or a member
		/// that parsed.
		/// </summary>
		public static bool TryFromIfcString(this string data, out Entry<global::NotIfc.Ifc4.IfcAirTerminalTypeEnum> result) {
			// Whitespace is removed first so that padded tokens such as " $ " still match the
			// exact comparisons below. A null string throws a NullReferenceException here, before
			// any check runs.
			data = data.Trim();
			// "INLINE(-1)" is treated the same as "$". Both produce state Null with the NULL
			// member, so writing the entry back gives "$", not "INLINE(-1)".
			if (data == "$" || data == "INLINE(-1)") { result = new Entry<global::NotIfc.Ifc4.IfcAirTerminalTypeEnum>(DataEntry.Null, global::NotIfc.Ifc4.IfcAirTerminalTypeEnum.NULL); return true;}
			// The NULL member is only a placeholder for the Inheritance state. The writer ignores
			// the value and emits "*".
			if (data == "*") { result = new Entry<global::NotIfc.Ifc4.IfcAirTerminalTypeEnum>(DataEntry.Inheritance, global::NotIfc.Ifc4.IfcAirTerminalTypeEnum.NULL); return true;}
			// An empty enum literal becomes a Value of NOTDEFINED, so writing it back gives
			// ".NOTDEFINED." rather than "..". This test must run before TryParse, because
			// trimming the dots from ".." leaves an empty string, which does not parse.
			if (data == "..") {
				result = new Entry<global::NotIfc.Ifc4.IfcAirTerminalTypeEnum>(DataEntry.Value, global::NotIfc.Ifc4.IfcAirTerminalTypeEnum.NOTDEFINED);
				return true;
			}
			// Trim('.') removes any number of dots from both ends, so ".NOTDEFINED.", "NOTDEFINED"
			// and "..NOTDEFINED.." all reach TryParse as "NOTDEFINED". This overload is
			// case-sensitive, so ".notdefined." fails. It also accepts numeric text: ".7." parses
			// to the value 7 even if no member has it, and the writer then emits ".7.".
			var tryEnum = Enum.TryParse<global::NotIfc.Ifc4.IfcAirTerminalTypeEnum>(data.Trim('.'), out var resultEnum);
			// When parsing fails, resultEnum holds the enum's zero value. Pairing it with Invalid
			// lets callers spot a bad token by its state rather than by a value that may look
			// legitimate.
			result = new Entry<global::NotIfc.Ifc4.IfcAirTerminalTypeEnum>(tryEnum ? DataEntry.Value : DataEntry.Invalid, resultEnum);
			// The return value always agrees with the state: true for Value, false for Invalid.
			return tryEnum;}
		/// <summary>
		/// Same mapping as the writers above. A Null entry gives "$" and an Invalid entry gives
		/// "ERROR", whatever value it stores.
		/// </summary>
		public static string ToIfcString(this Entry<global::NotIfc.Ifc4.IfcAirToAirHeatRecoveryTypeEnum> data) {switch (data.Data) {case DataEntry.Null : return "$"; case DataEntry.Inheritance : return "*"; case DataEntry.Value : if (data.Value != global::NotIfc.Ifc4.IfcAirToAirHeatRecoveryTypeEnum.NULL) return $"." + data.Value.ToString() +"."; return "$"; default: return "ERROR"; }}
		/// <summary>
		/// The checks run in a fixed order: null markers, then "*", then "..", then enum parsing. A
		/// token that is exactly one of the markers never reaches TryParse.
		/// </summary>
		public static bool TryFromIfcString(this string data, out Entry<global::NotIfc.Ifc4.IfcAirToAirHeatRecoveryTypeEnum> result) {
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)") { result = new Entry<global::NotIfc.Ifc4.IfcAirToAirHeatRecoveryTypeEnum>(DataEntry.Null, global::NotIfc.Ifc4.IfcAirToAirHeatRecoveryTypeEnum.NULL); return true;}
			if (data == "*") { result = new Entry<global::NotIfc.Ifc4.IfcAirToAirHeatRecoveryTypeEnum>(DataEntry.Inheritance, global::NotIfc.Ifc4.IfcAirToAirHeatRecoveryTypeEnum.NULL); return true;}
			// Trace: " .. " is trimmed to "..", matches here, and yields Value with NOTDEFINED and
			// a return of true.
			if (data == "..") {
				result = new Entry<global::NotIfc.Ifc4.IfcAirToAirHeatRecoveryTypeEnum>(DataEntry.Value, global::NotIfc.Ifc4.IfcAirToAirHeatRecoveryTypeEnum.NOTDEFINED);
				return true;
			}
			// Trace: ". NOTDEFINED ." keeps its inner spaces after both trims, so TryParse sees "
			// NOTDEFINED ". That parses, because Enum.TryParse ignores surrounding whitespace.
			var tryEnum = Enum.TryParse<global::NotIfc.Ifc4.IfcAirToAirHeatRecoveryTypeEnum>(data.Trim('.'), out var resultEnum);
			result = new Entry<global::NotIfc.Ifc4.IfcAirToAirHeatRecoveryTypeEnum>(tryEnum ? DataEntry.Value : DataEntry.Invalid, resultEnum);
			return tryEnum;}
		/// <summary>
		/// A stored NULL in the Value state is written as "$" here as well, so that entry's state
		/// is not preserved through a write and read.
		/// </summary>
		public static string ToIfcString(this Entry<global::NotIfc.Ifc4.IfcAlarmTypeEnum> data) {switch (data.Data) {case DataEntry.Null : return "$"; case DataEntry.Inheritance : return "*"; case DataEntry.Value : if (data.Value != global::NotIfc.Ifc4.IfcAlarmTypeEnum.NULL) return $"." + data.Value.ToString() +"."; return "$"; default: return "ERROR"; }}
		/// <summary>
		/// Tokens that are not markers are not checked for their dots. A bare name without dots
		/// parses just like the dotted form.
		/// </summary>
		public static bool TryFromIfcString(this string data, out Entry<global::NotIfc.Ifc4.IfcAlarmTypeEnum> result) {
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)") { result = new Entry<global::NotIfc.Ifc4.IfcAlarmTypeEnum>(DataEntry.Null, global::NotIfc.Ifc4.IfcAlarmTypeEnum.NULL); return true;}
			if (data == "*") { result = new Entry<global::NotIfc.Ifc4.IfcAlarmTypeEnum>(DataEntry.Inheritance, global::NotIfc.Ifc4.IfcAlarmTypeEnum.NULL); return true;}
			// Empty literal check. It applies only to the exact text ".." after whitespace
			// trimming, so "..." is not caught here. It falls through, trims to an empty string
			// and ends as Invalid.
			if (data == "..") {
				result = new Entry<global::NotIfc.Ifc4.IfcAlarmTypeEnum>(DataEntry.Value, global::NotIfc.Ifc4.IfcAlarmTypeEnum.NOTDEFINED);
				return true;
			}
			var tryEnum = Enum.TryParse<global::NotIfc.Ifc4.IfcAlarmTypeEnum>(data.Trim('.'), out var resultEnum);
			result = new Entry<global::NotIfc.Ifc4.IfcAlarmTypeEnum>(tryEnum ? DataEntry.Value : DataEntry.Invalid, resultEnum);
			return tryEnum;}
		/// <summary>
		/// Uses the same token rules as the writers above. The output is always "$", "*", "ERROR"
		/// or a name wrapped in single dots.
		/// </summary>
		public static string ToIfcString(this Entry<global::NotIfc.Ifc4.IfcAnalysisModelTypeEnum> data) {switch (data.Data) {case DataEntry.Null : return "$"; case DataEntry.Inheritance : return "*"; case DataEntry.Value : if (data.Value != global::NotIfc.Ifc4.IfcAnalysisModelTypeEnum.NULL) return $"." + data.Value.ToString() +"."; return "$"; default: return "ERROR"; }}
		/// <summary>
		/// Trace: "$" gives Null with the NULL member and returns true without calling TryParse.
		/// </summary>
		public static bool TryFromIfcString(this string data, out Entry<global::NotIfc.Ifc4.IfcAnalysisModelTypeEnum> result) {
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)") { result = new Entry<global::NotIfc.Ifc4.IfcAnalysisModelTypeEnum>(DataEntry.Null, global::NotIfc.Ifc4.IfcAnalysisModelTypeEnum.NULL); return true;}
			if (data == "*") { result = new Entry<global::NotIfc.Ifc4.IfcAnalysisModelTypeEnum>(DataEntry.Inheritance, global::NotIfc.Ifc4.IfcAnalysisModelTypeEnum.NULL); return true;}
			if (data == "..") {
				result = new Entry<global::NotIfc.Ifc4.IfcAnalysisModelTypeEnum>(DataEntry.Value, global::NotIfc.Ifc4.IfcAnalysisModelTypeEnum.NOTDEFINED);
				return true;
			}
			var tryEnum = Enum.TryParse<global::NotIfc.Ifc4.IfcAnalysisModelTypeEnum>(data.Trim('.'), out var resultEnum);
			result = new Entry<global::NotIfc.Ifc4.IfcAnalysisModelTypeEnum>(tryEnum ? DataEntry.Value : DataEntry.Invalid, resultEnum);
			return tryEnum;}
		/// <summary>
		/// Writes the enum's own member name through ToString, so the text depends only on that
		/// member's identifier.
		/// </summary>
		public static string ToIfcString(this Entry<global::NotIfc.Ifc4.IfcAnalysisTheoryTypeEnum> data) {switch (data.Data) {case DataEntry.Null : return "$"; case DataEntry.Inheritance : return "*"; case DataEntry.Value : if (data.Value != global::NotIfc.Ifc4.IfcAnalysisTheoryTypeEnum.NULL) return $"." + data.Value.ToString() +"."; return "$"; default: return "ERROR"; }}
		/// <summary>
		/// Trace: "*" gives Inheritance and returns true. The stored NULL value carries no meaning
		/// for that state.
		/// </summary>
		public static bool TryFromIfcString(this string data, out Entry<global::NotIfc.Ifc4.IfcAnalysisTheoryTypeEnum> result) {
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)") { result = new Entry<global::NotIfc.Ifc4.IfcAnalysisTheoryTypeEnum>(DataEntry.Null, global::NotIfc.Ifc4.IfcAnalysisTheoryTypeEnum.NULL); return true;}
			if (data == "*") { result = new Entry<global::NotIfc.Ifc4.IfcAnalysisTheoryTypeEnum>(DataEntry.Inheritance, global::NotIfc.Ifc4.IfcAnalysisTheoryTypeEnum.NULL); return true;}
			// Trace: ".." gives NOTDEFINED in the Value state, which the writer above emits as
			// ".NOTDEFINED.".
			if (data == "..") {
				result = new Entry<global::NotIfc.Ifc4.IfcAnalysisTheoryTypeEnum>(DataEntry.Value, global::NotIfc.Ifc4.IfcAnalysisTheoryTypeEnum.NOTDEFINED);
				return true;
			}
			var tryEnum = Enum.TryParse<global::NotIfc.Ifc4.IfcAnalysisTheoryTypeEnum>(data.Trim('.'), out var resultEnum);
			result = new Entry<global::NotIfc.Ifc4.IfcAnalysisTheoryTypeEnum>(tryEnum ? DataEntry.Value : DataEntry.Invalid, resultEnum);
			return tryEnum;}
		/// <summary>
		/// Same switch. The NULL member is the only Value that is written as a null token.
		/// </summary>
		public static string ToIfcString(this Entry<global::NotIfc.Ifc4.IfcArithmeticOperatorEnum> data) {switch (data.Data) {case DataEntry.Null : return "$"; case DataEntry.Inheritance : return "*"; case DataEntry.Value : if (data.Value != global::NotIfc.Ifc4.IfcArithmeticOperatorEnum.NULL) return $"." + data.Value.ToString() +"."; return "$"; default: return "ERROR"; }}
		/// <summary>
		/// This reader has no ".." branch. An empty literal goes straight to TryParse.
		/// </summary>
		public static bool TryFromIfcString(this string data, out Entry<global::NotIfc.Ifc4.IfcArithmeticOperatorEnum> result) {
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)") { result = new Entry<global::NotIfc.Ifc4.IfcArithmeticOperatorEnum>(DataEntry.Null, global::NotIfc.Ifc4.IfcArithmeticOperatorEnum.NULL); return true;}
			if (data == "*") { result = new Entry<global::NotIfc.Ifc4.IfcArithmeticOperatorEnum>(DataEntry.Inheritance, global::NotIfc.Ifc4.IfcArithmeticOperatorEnum.NULL); return true;}
			// Trace: ".." trims to an empty string, TryParse fails, and the result is Invalid with
			// the zero value, returning false.
			var tryEnum = Enum.TryParse<global::NotIfc.Ifc4.IfcArithmeticOperatorEnum>(data.Trim('.'), out var resultEnum);
			result = new Entry<global::NotIfc.Ifc4.IfcArithmeticOperatorEnum>(tryEnum ? DataEntry.Value : DataEntry.Invalid, resultEnum);
			return tryEnum;}
		/// <summary>
		/// Trace: a Value entry holding NOTDEFINED is written as ".NOTDEFINED.", which the reader
		/// below parses back to the same state and value.
		/// </summary>
		public static string ToIfcString(this Entry<global::NotIfc.Ifc4.IfcAssemblyPlaceEnum> data) {switch (data.Data) {case DataEntry.Null : return "$"; case DataEntry.Inheritance : return "*"; case DataEntry.Value : if (data.Value != global::NotIfc.Ifc4.IfcAssemblyPlaceEnum.NULL) return $"." + data.Value.ToString() +"."; return "$"; default: return "ERROR"; }}
		/// <summary>
		/// Uses the same four-step order as the readers above, including the ".." shortcut to
		/// NOTDEFINED.
		/// </summary>
		public static bool TryFromIfcString(this string data, out Entry<global::NotIfc.Ifc4.IfcAssemblyPlaceEnum> result) {
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)") { result = new Entry<global::NotIfc.Ifc4.IfcAssemblyPlaceEnum>(DataEntry.Null, global::NotIfc.Ifc4.IfcAssemblyPlaceEnum.NULL); return true;}
			if (data == "*") { result = new Entry<global::NotIfc.Ifc4.IfcAssemblyPlaceEnum>(DataEntry.Inheritance, global::NotIfc.Ifc4.IfcAssemblyPlaceEnum.NULL); return true;}
			// Because of this branch, an empty literal is accepted here even though it names no
			// member.
			if (data == "..") {
				result = new Entry<global::NotIfc.Ifc4.IfcAssemblyPlaceEnum>(DataEntry.Value, global::NotIfc.Ifc4.IfcAssemblyPlaceEnum.NOTDEFINED);
				return true;
			}
			var tryEnum = Enum.TryParse<global::NotIfc.Ifc4.IfcAssemblyPlaceEnum>(data.Trim('.'), out var resultEnum);
			result = new Entry<global::NotIfc.Ifc4.IfcAssemblyPlaceEnum>(tryEnum ? DataEntry.Value : DataEntry.Invalid, resultEnum);
			return tryEnum;}
		/// <summary>
		/// Same switch. An Inheritance entry is always written as "*".
		/// </summary>
		public static string ToIfcString(this Entry<global::NotIfc.Ifc4.IfcAudioVisualApplianceTypeEnum> data) {switch (data.Data) {case DataEntry.Null : return "$"; case DataEntry.Inheritance : return "*"; case DataEntry.Value : if (data.Value != global::NotIfc.Ifc4.IfcAudioVisualApplianceTypeEnum.NULL) return $"." + data.Value.ToString() +"."; return "$"; default: return "ERROR"; }}
		/// <summary>
		/// Trace: "INLINE(-1)" gives Null with NULL and returns true, the same as "$".
		/// </summary>
		public static bool TryFromIfcString(this string data, out Entry<global::NotIfc.Ifc4.IfcAudioVisualApplianceTypeEnum> result) {
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)") { result = new Entry<global::NotIfc.Ifc4.IfcAudioVisualApplianceTypeEnum>(DataEntry.Null, global::NotIfc.Ifc4.IfcAudioVisualApplianceTypeEnum.NULL); return true;}
			if (data == "*") { result = new Entry<global::NotIfc.Ifc4.IfcAudioVisualApplianceTypeEnum>(DataEntry.Inheritance, global::NotIfc.Ifc4.IfcAudioVisualApplianceTypeEnum.NULL); return true;}
			// The empty literal maps to NOTDEFINED. A later write therefore emits ".NOTDEFINED.",
			// not the original "..".
			if (data == "..") {
				result = new Entry<global::NotIfc.Ifc4.IfcAudioVisualApplianceTypeEnum>(DataEntry.Value, global::NotIfc.Ifc4.IfcAudioVisualApplianceTypeEnum.NOTDEFINED);
				return true;
			}
			var tryEnum = Enum.TryParse<global::NotIfc.Ifc4.IfcAudioVisualApplianceTypeEnum>(data.Trim('.'), out var resultEnum);
			result = new Entry<global::NotIfc.Ifc4.IfcAudioVisualApplianceTypeEnum>(tryEnum ? DataEntry.Value : DataEntry.Invalid, resultEnum);
			return tryEnum;}
		/// <summary>
		/// Same switch. An Invalid entry produced by a failed read below is written back as
		/// "ERROR".
		/// </summary>
		public static string ToIfcString(this Entry<global::NotIfc.Ifc4.IfcBeamTypeEnum> data) {switch (data.Data) {case DataEntry.Null : return "$"; case DataEntry.Inheritance : return "*"; case DataEntry.Value : if (data.Value != global::NotIfc.Ifc4.IfcBeamTypeEnum.NULL) return $"." + data.Value.ToString() +"."; return "$"; default: return "ERROR"; }}
		/// <summary>
		/// Trace: ".UNKNOWNNAME." trims to "UNKNOWNNAME". If no member has that exact name,
		/// TryParse fails and the result is Invalid.
		/// </summary>
		public static bool TryFromIfcString(this string data, out Entry<global::NotIfc.Ifc4.IfcBeamTypeEnum> result) {
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)") { result = new Entry<global::NotIfc.Ifc4.IfcBeamTypeEnum>(DataEntry.Null, global::NotIfc.Ifc4.IfcBeamTypeEnum.NULL); return true;}
			if (data == "*") { result = new Entry<global::NotIfc.Ifc4.IfcBeamTypeEnum>(DataEntry.Inheritance, global::NotIfc.Ifc4.IfcBeamTypeEnum.NULL); return true;}
			// Must stay before the TryParse call, because ".." cannot pass through Trim('.') and
			// parse.
			if (data == "..") {
				result = new Entry<global::NotIfc.Ifc4.IfcBeamTypeEnum>(DataEntry.Value, global::NotIfc.Ifc4.IfcBeamTypeEnum.NOTDEFINED);
				return true;
			}
			var tryEnum = Enum.TryParse<global::NotIfc.Ifc4.IfcBeamTypeEnum>(data.Trim('.'), out var resultEnum);
			result = new Entry<global::NotIfc.Ifc4.IfcBeamTypeEnum>(tryEnum ? DataEntry.Value : DataEntry.Invalid, resultEnum);
			return tryEnum;}
		/// <summary>
		/// Same switch as the writers above.
		/// </summary>
		public static string ToIfcString(this Entry<global::NotIfc.Ifc4.IfcBenchmarkEnum> data) {switch (data.Data) {case DataEntry.Null : return "$"; case DataEntry.Inheritance : return "*"; case DataEntry.Value : if (data.Value != global::NotIfc.Ifc4.IfcBenchmarkEnum.NULL) return $"." + data.Value.ToString() +"."; return "$"; default: return "ERROR"; }}
		/// <summary>
		/// Like the reader above, this one has no ".." branch. Only the null and inheritance
		/// markers are handled before parsing.
		/// </summary>
		public static bool TryFromIfcString(this string data, out Entry<global::NotIfc.Ifc4.IfcBenchmarkEnum> result) {
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)") { result = new Entry<global::NotIfc.Ifc4.IfcBenchmarkEnum>(DataEntry.Null, global::NotIfc.Ifc4.IfcBenchmarkEnum.NULL); return true;}
			if (data == "*") { result = new Entry<global::NotIfc.Ifc4.IfcBenchmarkEnum>(DataEntry.Inheritance, global::NotIfc.Ifc4.IfcBenchmarkEnum.NULL); return true;}
			// Trace: ".." becomes an empty string here and returns false with state Invalid, while
			// "$" and "*" still succeed.
			var tryEnum = Enum.TryParse<global::NotIfc.Ifc4.IfcBenchmarkEnum>(data.Trim('.'), out var resultEnum);
			result = new Entry<global::NotIfc.Ifc4.IfcBenchmarkEnum>(tryEnum ? DataEntry.Value : DataEntry.Invalid, resultEnum);
			return tryEnum;}
		/// <summary>
		/// Same switch. For example, a Null entry is written as "$".
		/// </summary>
		public static string ToIfcString(this Entry<global::NotIfc.Ifc4.IfcBoilerTypeEnum> data) {switch (data.Data) {case DataEntry.Null : return "$"; case DataEntry.Inheritance : return "*"; case DataEntry.Value : if (data.Value != global::NotIfc.Ifc4.IfcBoilerTypeEnum.NULL) return $"." + data.Value.ToString() +"."; return "$"; default: return "ERROR"; }}
		/// <summary>
		/// Trace: "  .NOTDEFINED.  " is trimmed of spaces, then of dots, and parses to NOTDEFINED
		/// as a Value.
		/// </summary>
		public static bool TryFromIfcString(this string data, out Entry<global::NotIfc.Ifc4.IfcBoilerTypeEnum> result) {
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)") { result = new Entry<global::NotIfc.Ifc4.IfcBoilerTypeEnum>(DataEntry.Null, global::NotIfc.Ifc4.IfcBoilerTypeEnum.NULL); return true;}
			if (data == "*") { result = new Entry<global::NotIfc.Ifc4.IfcBoilerTypeEnum>(DataEntry.Inheritance, global::NotIfc.Ifc4.IfcBoilerTypeEnum.NULL); return true;}
			// Maps the empty literal to NOTDEFINED, as the other readers with this branch do.
			if (data == "..") {
				result = new Entry<global::NotIfc.Ifc4.IfcBoilerTypeEnum>(DataEntry.Value, global::NotIfc.Ifc4.IfcBoilerTypeEnum.NOTDEFINED);
				return true;
			}
			var tryEnum = Enum.TryParse<global::NotIfc.Ifc4.IfcBoilerTypeEnum>(data.Trim('.'), out var resultEnum);
			result = new Entry<global::NotIfc.Ifc4.IfcBoilerTypeEnum>(tryEnum ? DataEntry.Value : DataEntry.Invalid, resultEnum);
			return tryEnum;}
		/// <summary>
		/// Same switch. The member name is taken from ToString, wrapped in single dots.
		/// </summary>
		public static string ToIfcString(this Entry<global::NotIfc.Ifc4.IfcBooleanOperator> data) {switch (data.Data) {case DataEntry.Null : return "$"; case DataEntry.Inheritance : return "*"; case DataEntry.Value : if (data.Value != global::NotIfc.Ifc4.IfcBooleanOperator.NULL) return $"." + data.Value.ToString() +"."; return "$"; default: return "ERROR"; }}
		/// <summary>
		/// This reader also has no ".." branch. Any token other than the three markers must name a
		/// member or be numeric to succeed.
		/// </summary>
		public static bool TryFromIfcString(this string data, out Entry<global::NotIfc.Ifc4.IfcBooleanOperator> result) {
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)") { result = new Entry<global::NotIfc.Ifc4.IfcBooleanOperator>(DataEntry.Null, global::NotIfc.Ifc4.IfcBooleanOperator.NULL); return true;}
			if (data == "*") { result = new Entry<global::NotIfc.Ifc4.IfcBooleanOperator>(DataEntry.Inheritance, global::NotIfc.Ifc4.IfcBooleanOperator.NULL); return true;}
			// Trace: ".1." trims to "1", and TryParse accepts it as the numeric value 1 whether or
			// not a member has that value.
			var tryEnum = Enum.TryParse<global::NotIfc.Ifc4.IfcBooleanOperator>(data.Trim('.'), out var resultEnum);
			result = new Entry<global::NotIfc.Ifc4.IfcBooleanOperator>(tryEnum ? DataEntry.Value : DataEntry.Invalid, resultEnum);
			return tryEnum;}
		/// <summary>
		/// Same switch. "ERROR" is returned for any state other than Null, Inheritance and Value.
		/// </summary>
		public static string ToIfcString(this Entry<global::NotIfc.Ifc4.IfcBSplineCurveForm> data) {switch (data.Data) {case DataEntry.Null : return "$"; case DataEntry.Inheritance : return "*"; case DataEntry.Value : if (data.Value != global::NotIfc.Ifc4.IfcBSplineCurveForm.NULL) return $"." + data.Value.ToString() +"."; return "$"; default: return "ERROR"; }}
		/// <summary>
		/// Reader without a ".." branch. An empty literal is rejected as Invalid.
		/// </summary>
		public static bool TryFromIfcString(this string data, out Entry<global::NotIfc.Ifc4.IfcBSplineCurveForm> result) {
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)") { result = new Entry<global::NotIfc.Ifc4.IfcBSplineCurveForm>(DataEntry.Null, global::NotIfc.Ifc4.IfcBSplineCurveForm.NULL); return true;}
			if (data == "*") { result = new Entry<global::NotIfc.Ifc4.IfcBSplineCurveForm>(DataEntry.Inheritance, global::NotIfc.Ifc4.IfcBSplineCurveForm.NULL); return true;}
			// A comma-separated name list is also accepted by Enum.TryParse, which combines the
			// listed members' values into one.
			var tryEnum = Enum.TryParse<global::NotIfc.Ifc4.IfcBSplineCurveForm>(data.Trim('.'), out var resultEnum);
			result = new Entry<global::NotIfc.Ifc4.IfcBSplineCurveForm>(tryEnum ? DataEntry.Value : DataEntry.Invalid, resultEnum);
			return tryEnum;}
		/// <summary>
		/// Same switch. A Value entry holding NULL is written as "$".
		/// </summary>
		public static string ToIfcString(this Entry<global::NotIfc.Ifc4.IfcBSplineSurfaceForm> data) {switch (data.Data) {case DataEntry.Null : return "$"; case DataEntry.Inheritance : return "*"; case DataEntry.Value : if (data.Value != global::NotIfc.Ifc4.IfcBSplineSurfaceForm.NULL) return $"." + data.Value.ToString() +"."; return "$"; default: return "ERROR"; }}
		/// <summary>
		/// Reader without a ".." branch. "$", "INLINE(-1)" and "*" are the only tokens accepted
		/// without parsing.
		/// </summary>
		public static bool TryFromIfcString(this string data, out Entry<global::NotIfc.Ifc4.IfcBSplineSurfaceForm> result) {
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)") { result = new Entry<global::NotIfc.Ifc4.IfcBSplineSurfaceForm>(DataEntry.Null, global::NotIfc.Ifc4.IfcBSplineSurfaceForm.NULL); return true;}
			if (data == "*") { result = new Entry<global::NotIfc.Ifc4.IfcBSplineSurfaceForm>(DataEntry.Inheritance, global::NotIfc.Ifc4.IfcBSplineSurfaceForm.NULL); return true;}
			// Trace: a token such as "ABC.DEF" keeps its inner dot after trimming and fails to
			// parse, so the result is Invalid.
			var tryEnum = Enum.TryParse<global::NotIfc.Ifc4.IfcBSplineSurfaceForm>(data.Trim('.'), out var resultEnum);
			result = new Entry<global::NotIfc.Ifc4.IfcBSplineSurfaceForm>(tryEnum ? DataEntry.Value : DataEntry.Invalid, resultEnum);
			return tryEnum;}
		/// <summary>
		/// Same switch. Only the DataEntry state and the NULL member decide whether a value token
		/// is written.
		/// </summary>
		public static string ToIfcString(this Entry<global::NotIfc.Ifc4.IfcBuildingElementPartTypeEnum> data) {switch (data.Data) {case DataEntry.Null : return "$"; case DataEntry.Inheritance : return "*"; case DataEntry.Value : if (data.Value != global::NotIfc.Ifc4.IfcBuildingElementPartTypeEnum.NULL) return $"." + data.Value.ToString() +"."; return "$"; default: return "ERROR"; }}
		/// <summary>
		/// Readers with the ".." branch accept one more token than those without it.
		/// </summary>
		public static bool TryFromIfcString(this string data, out Entry<global::NotIfc.Ifc4.IfcBuildingElementPartTypeEnum> result) {
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)") { result = new Entry<global::NotIfc.Ifc4.IfcBuildingElementPartTypeEnum>(DataEntry.Null, global::NotIfc.Ifc4.IfcBuildingElementPartTypeEnum.NULL); return true;}
			if (data == "*") { result = new Entry<global::NotIfc.Ifc4.IfcBuildingElementPartTypeEnum>(DataEntry.Inheritance, global::NotIfc.Ifc4.IfcBuildingElementPartTypeEnum.NULL); return true;}
			// Trace: ".." gives NOTDEFINED in the Value state with a return of true.
			if (data == "..") {
				result = new Entry<global::NotIfc.Ifc4.IfcBuildingElementPartTypeEnum>(DataEntry.Value, global::NotIfc.Ifc4.IfcBuildingElementPartTypeEnum.NOTDEFINED);
				return true;
			}
			var tryEnum = Enum.TryParse<global::NotIfc.Ifc4.IfcBuildingElementPartTypeEnum>(data.Trim('.'), out var resultEnum);
			result = new Entry<global::NotIfc.Ifc4.IfcBuildingElementPartTypeEnum>(tryEnum ? DataEntry.Value : DataEntry.Invalid, resultEnum);
			return tryEnum;}
		/// <summary>
		/// Same switch. A stored NOTDEFINED is written as ".NOTDEFINED.", which the reader below
		/// turns back into the same entry.
		/// </summary>
		public static string ToIfcString(this Entry<global::NotIfc.Ifc4.IfcBuildingElementProxyTypeEnum> data) {switch (data.Data) {case DataEntry.Null : return "$"; case DataEntry.Inheritance : return "*"; case DataEntry.Value : if (data.Value != global::NotIfc.Ifc4.IfcBuildingElementProxyTypeEnum.NULL) return $"." + data.Value.ToString() +"."; return "$"; default: return "ERROR"; }}
		/// <summary>
		/// Trace: " * " is trimmed to "*" and gives Inheritance without any enum parsing.
		/// </summary>
		public static bool TryFromIfcString(this string data, out Entry<global::NotIfc.Ifc4.IfcBuildingElementProxyTypeEnum> result) {
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)") { result = new Entry<global::NotIfc.Ifc4.IfcBuildingElementProxyTypeEnum>(DataEntry.Null, global::NotIfc.Ifc4.IfcBuildingElementProxyTypeEnum.NULL); return true;}
			if (data == "*") { result = new Entry<global::NotIfc.Ifc4.IfcBuildingElementProxyTypeEnum>(DataEntry.Inheritance, global::NotIfc.Ifc4.IfcBuildingElementProxyTypeEnum.NULL); return true;}
			// The empty literal shortcut, identical to the other readers that have it.
			if (data == "..") {
				result = new Entry<global::NotIfc.Ifc4.IfcBuildingElementProxyTypeEnum>(DataEntry.Value, global::NotIfc.Ifc4.IfcBuildingElementProxyTypeEnum.NOTDEFINED);
				return true;
			}
			var tryEnum = Enum.TryParse<global::NotIfc.Ifc4.IfcBuildingElementProxyTypeEnum>(data.Trim('.'), out var resultEnum);
			result = new Entry<global::NotIfc.Ifc4.IfcBuildingElementProxyTypeEnum>(tryEnum ? DataEntry.Value : DataEntry.Invalid, resultEnum);
			return tryEnum;}
		/// <summary>
		/// Same switch as every writer in this class.
		/// </summary>
		public static string ToIfcString(this Entry<global::NotIfc.Ifc4.IfcBuildingSystemTypeEnum> data) {switch (data.Data) {case DataEntry.Null : return "$"; case DataEntry.Inheritance : return "*"; case DataEntry.Value : if (data.Value != global::NotIfc.Ifc4.IfcBuildingSystemTypeEnum.NULL) return $"." + data.Value.ToString() +"."; return "$"; default: return "ERROR"; }}
		/// <summary>
		/// Trace: "INLINE(-1)" and "$" give the same Null entry, so the two spellings cannot be
		/// told apart after reading.
		/// </summary>
		public static bool TryFromIfcString(this string data, out Entry<global::NotIfc.Ifc4.IfcBuildingSystemTypeEnum> result) {
			data = data.Trim();
			if (data == "$" || data == "INLINE(-1)") { result = new Entry<global::NotIfc.Ifc4.IfcBuildingSystemTypeEnum>(DataEntry.Null, global::NotIfc.Ifc4.IfcBuildingSystemTypeEnum.NULL); return true;}
			if (data == "*") { result = new Entry<global::NotIfc.Ifc4.IfcBuildingSystemTypeEnum>(DataEntry.Inheritance, global::NotIfc.Ifc4.IfcBuildingSystemTypeEnum.NULL); return true;}
			// Trace: ".." gives NOTDEFINED, which a later write emits as ".NOTDEFINED.".
			if (data == "..") {
				result = new Entry<global::NotIfc.Ifc4.IfcBuildingSystemTypeEnum>(DataEntry.Value, global::NotIfc.Ifc4.IfcBuildingSystemTypeEnum.NOTDEFINED);
				return true;
			}
			// Trace: ".NOTDEFINED." parses to NOTDEFINED. On failure the zero value is stored with
			// Invalid and false is returned.
			var tryEnum = Enum.TryParse<global::NotIfc.Ifc4.IfcBuildingSystemTypeEnum>(data.Trim('.'), out var resultEnum);
			result = new Entry<global::NotIfc.Ifc4.IfcBuildingSystemTypeEnum>(tryEnum ? DataEntry.Value : DataEntry.Invalid, resultEnum);
			return tryEnum;}
	}
}
