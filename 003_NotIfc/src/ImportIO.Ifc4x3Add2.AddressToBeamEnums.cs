using System;
using NotIfc.Ifc4x3Add2;

namespace NotIfc;
public static partial class ImportIO
{
public static bool TryFromIfcString(this string data, out Entry<IfcAddressTypeEnum> result)
{
// Surrounding whitespace is dropped first, so a token cut out with spaces around it, such as " $
// ", still matches the exact string comparisons below.
data = data.Trim();
// Both the unset marker "$" and the literal "INLINE(-1)" map to DataEntry.Null, with the NULL
// member as a placeholder value, and both count as success.
if (data == "$" || data == "INLINE(-1)")
{
result = new Entry<IfcAddressTypeEnum>(DataEntry.Null, IfcAddressTypeEnum.NULL);
return true;
}
// "*" is stored as DataEntry.Inheritance, again with NULL as the placeholder value. The writer
// later emits "*" for it regardless of that value.
if (data == "*")
{
result = new Entry<IfcAddressTypeEnum>(DataEntry.Inheritance, IfcAddressTypeEnum.NULL);
return true;
}

// Trim('.') strips every leading and trailing dot, so ".X." and "..X.." both reach the lookup as
// "X". Generic Enum.TryParse without an ignoreCase argument is case-sensitive. It also accepts a
// digit string such as "2", yielding the value 2 even when no member has it.
var success = Enum.TryParse<IfcAddressTypeEnum>(data.Trim('.'), out var parsedResult);
// On failure parsedResult holds the enum's default value and the entry is tagged Invalid. Callers
// must therefore rely on the tag or the returned bool, never on the stored value alone.
result = new Entry<IfcAddressTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, parsedResult);
return success;
}


/// <summary>
/// Turns an Entry back into a STEP token, the inverse of the parser above: Null becomes "$",
/// Inheritance becomes "*", and a real value is wrapped in dots, e.g. ".X.".
/// </summary>
public static string ToIfcString(this Entry<IfcAddressTypeEnum> data) {
switch (data.Data)
{
case DataEntry.Null:
return "$";
case DataEntry.Inheritance:
return "*";
case DataEntry.Value:
// A Value entry that holds the NULL member is written as "$". On the next read it comes back as
// DataEntry.Null, not as a Value.
if (data.Value == IfcAddressTypeEnum.NULL)
return "$";
return "." + data.Value + ".";
// DataEntry.Invalid, or any other tag, produces the literal "ERROR" rather than the text that
// failed to parse, so the original token is not reproduced.
default:
return "ERROR";
}
}
/// <summary>
/// Same parsing scheme for IfcAirTerminalBoxTypeEnum, plus one extra rule for an empty enumeration
/// token.
/// </summary>
public static bool TryFromIfcString(this string data, out Entry<IfcAirTerminalBoxTypeEnum> result)
{
data = data.Trim();
if (data == "$" || data == "INLINE(-1)")
{
result = new Entry<IfcAirTerminalBoxTypeEnum>(DataEntry.Null, IfcAirTerminalBoxTypeEnum.NULL);
return true;
}
if (data == "*")
{
result = new Entry<IfcAirTerminalBoxTypeEnum>(DataEntry.Inheritance, IfcAirTerminalBoxTypeEnum.NULL);
return true;
}

        // An empty enumeration ".." is read as an explicit NOTDEFINED value rather than as
        // invalid. Without this check, Trim('.') would leave an empty string, which Enum.TryParse
        // rejects.
        if (data == "..") {
            result = new Entry<IfcAirTerminalBoxTypeEnum>(DataEntry.Value, IfcAirTerminalBoxTypeEnum.NOTDEFINED);
            return true;
        }

// Only a token of exactly two dots takes the branch above. "..." still trims to an empty string
// here and comes back Invalid with false.
var success = Enum.TryParse<IfcAirTerminalBoxTypeEnum>(data.Trim('.'), out var parsedResult);
result = new Entry<IfcAirTerminalBoxTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, parsedResult);
return success;
}


/// <summary>
/// Worked round trip: ".." parsed above becomes Value/NOTDEFINED, which this method writes as
/// ".NOTDEFINED.", not as "..".
/// </summary>
public static string ToIfcString(this Entry<IfcAirTerminalBoxTypeEnum> data) {
switch (data.Data)
{
case DataEntry.Null:
return "$";
case DataEntry.Inheritance:
return "*";
case DataEntry.Value:
if (data.Value == IfcAirTerminalBoxTypeEnum.NULL)
return "$";
return "." + data.Value + ".";
default:
return "ERROR";
}
}
/// <summary>
/// Parser for IfcAirTerminalTypeEnum. The checks run in a fixed order (null markers, inheritance,
/// empty enumeration, then name lookup), and the first match returns.
/// </summary>
public static bool TryFromIfcString(this string data, out Entry<IfcAirTerminalTypeEnum> result)
{
data = data.Trim();
if (data == "$" || data == "INLINE(-1)")
{
result = new Entry<IfcAirTerminalTypeEnum>(DataEntry.Null, IfcAirTerminalTypeEnum.NULL);
return true;
}
if (data == "*")
{
result = new Entry<IfcAirTerminalTypeEnum>(DataEntry.Inheritance, IfcAirTerminalTypeEnum.NULL);
return true;
}

        // This check must stay ahead of the TryParse call, because the two dots would otherwise be
        // trimmed away and the empty remainder would fail as Invalid.
        if (data == "..") {
            result = new Entry<IfcAirTerminalTypeEnum>(DataEntry.Value, IfcAirTerminalTypeEnum.NOTDEFINED);
            return true;
        }

// A name without dots, such as "X", parses just as ".X." does, because the dots are trimmed rather
// than required.
var success = Enum.TryParse<IfcAirTerminalTypeEnum>(data.Trim('.'), out var parsedResult);
result = new Entry<IfcAirTerminalTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, parsedResult);
return success;
}


/// <summary>
/// Writer for IfcAirTerminalTypeEnum. A Null entry and a Value holding NULL both produce "$".
/// </summary>
public static string ToIfcString(this Entry<IfcAirTerminalTypeEnum> data) {
switch (data.Data)
{
case DataEntry.Null:
return "$";
case DataEntry.Inheritance:
return "*";
case DataEntry.Value:
if (data.Value == IfcAirTerminalTypeEnum.NULL)
return "$";
return "." + data.Value + ".";
default:
return "ERROR";
}
}
/// <summary>
/// Parser for IfcAirToAirHeatRecoveryTypeEnum. It returns true for "$", "INLINE(-1)", "*" and "..",
/// and otherwise only when the name lookup succeeds.
/// </summary>
public static bool TryFromIfcString(this string data, out Entry<IfcAirToAirHeatRecoveryTypeEnum> result)
{
data = data.Trim();
if (data == "$" || data == "INLINE(-1)")
{
result = new Entry<IfcAirToAirHeatRecoveryTypeEnum>(DataEntry.Null, IfcAirToAirHeatRecoveryTypeEnum.NULL);
return true;
}
if (data == "*")
{
result = new Entry<IfcAirToAirHeatRecoveryTypeEnum>(DataEntry.Inheritance, IfcAirToAirHeatRecoveryTypeEnum.NULL);
return true;
}

        if (data == "..") {
            result = new Entry<IfcAirToAirHeatRecoveryTypeEnum>(DataEntry.Value, IfcAirToAirHeatRecoveryTypeEnum.NOTDEFINED);
            return true;
        }

// A lowercase name such as ".x." fails here because the lookup is case-sensitive. The result is an
// Invalid entry and a false return.
var success = Enum.TryParse<IfcAirToAirHeatRecoveryTypeEnum>(data.Trim('.'), out var parsedResult);
result = new Entry<IfcAirToAirHeatRecoveryTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, parsedResult);
return success;
}


/// <summary>
/// Writer for IfcAirToAirHeatRecoveryTypeEnum. Its output feeds back into the parser above, except
/// for "ERROR", which the parser tags Invalid.
/// </summary>
public static string ToIfcString(this Entry<IfcAirToAirHeatRecoveryTypeEnum> data) {
switch (data.Data)
{
case DataEntry.Null:
return "$";
case DataEntry.Inheritance:
return "*";
case DataEntry.Value:
if (data.Value == IfcAirToAirHeatRecoveryTypeEnum.NULL)
return "$";
return "." + data.Value + ".";
default:
return "ERROR";
}
}
/// <summary>
/// Parser for IfcAlarmTypeEnum, which also includes the ".." to NOTDEFINED rule.
/// </summary>
public static bool TryFromIfcString(this string data, out Entry<IfcAlarmTypeEnum> result)
{
data = data.Trim();
if (data == "$" || data == "INLINE(-1)")
{
result = new Entry<IfcAlarmTypeEnum>(DataEntry.Null, IfcAlarmTypeEnum.NULL);
return true;
}
if (data == "*")
{
result = new Entry<IfcAlarmTypeEnum>(DataEntry.Inheritance, IfcAlarmTypeEnum.NULL);
return true;
}

        if (data == "..") {
            result = new Entry<IfcAlarmTypeEnum>(DataEntry.Value, IfcAlarmTypeEnum.NOTDEFINED);
            return true;
        }

var success = Enum.TryParse<IfcAlarmTypeEnum>(data.Trim('.'), out var parsedResult);
result = new Entry<IfcAlarmTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, parsedResult);
return success;
}


/// <summary>
/// Writer for IfcAlarmTypeEnum. The enum's ToString supplies the text placed between the two dots.
/// </summary>
public static string ToIfcString(this Entry<IfcAlarmTypeEnum> data) {
switch (data.Data)
{
case DataEntry.Null:
return "$";
case DataEntry.Inheritance:
return "*";
case DataEntry.Value:
if (data.Value == IfcAlarmTypeEnum.NULL)
return "$";
return "." + data.Value + ".";
default:
return "ERROR";
}
}
/// <summary>
/// The IfcAlignmentCantSegmentTypeEnum parser has no empty-enumeration rule. Here ".." trims to an
/// empty string and ends as Invalid with false.
/// </summary>
public static bool TryFromIfcString(this string data, out Entry<IfcAlignmentCantSegmentTypeEnum> result)
{
data = data.Trim();
if (data == "$" || data == "INLINE(-1)")
{
result = new Entry<IfcAlignmentCantSegmentTypeEnum>(DataEntry.Null, IfcAlignmentCantSegmentTypeEnum.NULL);
return true;
}
if (data == "*")
{
result = new Entry<IfcAlignmentCantSegmentTypeEnum>(DataEntry.Inheritance, IfcAlignmentCantSegmentTypeEnum.NULL);
return true;
}

// Inheritance and null markers never reach this lookup, since the earlier branches return first.
var success = Enum.TryParse<IfcAlignmentCantSegmentTypeEnum>(data.Trim('.'), out var parsedResult);
result = new Entry<IfcAlignmentCantSegmentTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, parsedResult);
return success;
}


public static string ToIfcString(this Entry<IfcAlignmentCantSegmentTypeEnum> data) {
switch (data.Data)
{
case DataEntry.Null:
return "$";
case DataEntry.Inheritance:
return "*";
case DataEntry.Value:
if (data.Value == IfcAlignmentCantSegmentTypeEnum.NULL)
return "$";
return "." + data.Value + ".";
default:
return "ERROR";
}
}
/// <summary>
/// The IfcAlignmentHorizontalSegmentTypeEnum parser likewise lacks the ".." rule, so an empty
/// enumeration is rejected rather than read as NOTDEFINED.
/// </summary>
public static bool TryFromIfcString(this string data, out Entry<IfcAlignmentHorizontalSegmentTypeEnum> result)
{
data = data.Trim();
if (data == "$" || data == "INLINE(-1)")
{
result = new Entry<IfcAlignmentHorizontalSegmentTypeEnum>(DataEntry.Null, IfcAlignmentHorizontalSegmentTypeEnum.NULL);
return true;
}
if (data == "*")
{
result = new Entry<IfcAlignmentHorizontalSegmentTypeEnum>(DataEntry.Inheritance, IfcAlignmentHorizontalSegmentTypeEnum.NULL);
return true;
}

var success = Enum.TryParse<IfcAlignmentHorizontalSegmentTypeEnum>(data.Trim('.'), out var parsedResult);
result = new Entry<IfcAlignmentHorizontalSegmentTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, parsedResult);
return success;
}


/// <summary>
/// Writer for IfcAlignmentHorizontalSegmentTypeEnum, with the same tag-to-token mapping as the
/// other writers.
/// </summary>
public static string ToIfcString(this Entry<IfcAlignmentHorizontalSegmentTypeEnum> data) {
switch (data.Data)
{
case DataEntry.Null:
return "$";
case DataEntry.Inheritance:
return "*";
case DataEntry.Value:
if (data.Value == IfcAlignmentHorizontalSegmentTypeEnum.NULL)
return "$";
return "." + data.Value + ".";
default:
return "ERROR";
}
}
/// <summary>
/// The IfcAlignmentTypeEnum parser does include the ".." rule, mapping an empty enumeration to
/// Value/NOTDEFINED.
/// </summary>
public static bool TryFromIfcString(this string data, out Entry<IfcAlignmentTypeEnum> result)
{
data = data.Trim();
if (data == "$" || data == "INLINE(-1)")
{
result = new Entry<IfcAlignmentTypeEnum>(DataEntry.Null, IfcAlignmentTypeEnum.NULL);
return true;
}
if (data == "*")
{
result = new Entry<IfcAlignmentTypeEnum>(DataEntry.Inheritance, IfcAlignmentTypeEnum.NULL);
return true;
}

        if (data == "..") {
            result = new Entry<IfcAlignmentTypeEnum>(DataEntry.Value, IfcAlignmentTypeEnum.NOTDEFINED);
            return true;
        }

var success = Enum.TryParse<IfcAlignmentTypeEnum>(data.Trim('.'), out var parsedResult);
result = new Entry<IfcAlignmentTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, parsedResult);
return success;
}


public static string ToIfcString(this Entry<IfcAlignmentTypeEnum> data) {
switch (data.Data)
{
case DataEntry.Null:
return "$";
case DataEntry.Inheritance:
return "*";
case DataEntry.Value:
if (data.Value == IfcAlignmentTypeEnum.NULL)
return "$";
return "." + data.Value + ".";
default:
return "ERROR";
}
}
/// <summary>
/// Parser for IfcAlignmentVerticalSegmentTypeEnum, without an empty-enumeration rule. Here ".."
/// gives Invalid and false.
/// </summary>
public static bool TryFromIfcString(this string data, out Entry<IfcAlignmentVerticalSegmentTypeEnum> result)
{
data = data.Trim();
if (data == "$" || data == "INLINE(-1)")
{
result = new Entry<IfcAlignmentVerticalSegmentTypeEnum>(DataEntry.Null, IfcAlignmentVerticalSegmentTypeEnum.NULL);
return true;
}
if (data == "*")
{
result = new Entry<IfcAlignmentVerticalSegmentTypeEnum>(DataEntry.Inheritance, IfcAlignmentVerticalSegmentTypeEnum.NULL);
return true;
}

var success = Enum.TryParse<IfcAlignmentVerticalSegmentTypeEnum>(data.Trim('.'), out var parsedResult);
result = new Entry<IfcAlignmentVerticalSegmentTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, parsedResult);
return success;
}


/// <summary>
/// Writer for IfcAlignmentVerticalSegmentTypeEnum. An Invalid entry, as produced by "..", is
/// written as "ERROR".
/// </summary>
public static string ToIfcString(this Entry<IfcAlignmentVerticalSegmentTypeEnum> data) {
switch (data.Data)
{
case DataEntry.Null:
return "$";
case DataEntry.Inheritance:
return "*";
case DataEntry.Value:
if (data.Value == IfcAlignmentVerticalSegmentTypeEnum.NULL)
return "$";
return "." + data.Value + ".";
default:
return "ERROR";
}
}
/// <summary>
/// Parser for IfcAnalysisModelTypeEnum, with the ".." to NOTDEFINED rule.
/// </summary>
public static bool TryFromIfcString(this string data, out Entry<IfcAnalysisModelTypeEnum> result)
{
data = data.Trim();
if (data == "$" || data == "INLINE(-1)")
{
result = new Entry<IfcAnalysisModelTypeEnum>(DataEntry.Null, IfcAnalysisModelTypeEnum.NULL);
return true;
}
if (data == "*")
{
result = new Entry<IfcAnalysisModelTypeEnum>(DataEntry.Inheritance, IfcAnalysisModelTypeEnum.NULL);
return true;
}

        if (data == "..") {
            result = new Entry<IfcAnalysisModelTypeEnum>(DataEntry.Value, IfcAnalysisModelTypeEnum.NOTDEFINED);
            return true;
        }

var success = Enum.TryParse<IfcAnalysisModelTypeEnum>(data.Trim('.'), out var parsedResult);
result = new Entry<IfcAnalysisModelTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, parsedResult);
return success;
}


public static string ToIfcString(this Entry<IfcAnalysisModelTypeEnum> data) {
switch (data.Data)
{
case DataEntry.Null:
return "$";
case DataEntry.Inheritance:
return "*";
case DataEntry.Value:
if (data.Value == IfcAnalysisModelTypeEnum.NULL)
return "$";
return "." + data.Value + ".";
default:
return "ERROR";
}
}
/// <summary>
/// Parser for IfcAnalysisTheoryTypeEnum, with the ".." to NOTDEFINED rule. A null string argument
/// throws at the Trim call.
/// </summary>
public static bool TryFromIfcString(this string data, out Entry<IfcAnalysisTheoryTypeEnum> result)
{
data = data.Trim();
if (data == "$" || data == "INLINE(-1)")
{
result = new Entry<IfcAnalysisTheoryTypeEnum>(DataEntry.Null, IfcAnalysisTheoryTypeEnum.NULL);
return true;
}
if (data == "*")
{
result = new Entry<IfcAnalysisTheoryTypeEnum>(DataEntry.Inheritance, IfcAnalysisTheoryTypeEnum.NULL);
return true;
}

        if (data == "..") {
            result = new Entry<IfcAnalysisTheoryTypeEnum>(DataEntry.Value, IfcAnalysisTheoryTypeEnum.NOTDEFINED);
            return true;
        }

var success = Enum.TryParse<IfcAnalysisTheoryTypeEnum>(data.Trim('.'), out var parsedResult);
result = new Entry<IfcAnalysisTheoryTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, parsedResult);
return success;
}


public static string ToIfcString(this Entry<IfcAnalysisTheoryTypeEnum> data) {
switch (data.Data)
{
case DataEntry.Null:
return "$";
case DataEntry.Inheritance:
return "*";
case DataEntry.Value:
if (data.Value == IfcAnalysisTheoryTypeEnum.NULL)
return "$";
return "." + data.Value + ".";
default:
return "ERROR";
}
}
/// <summary>
/// Parser for IfcAnnotationTypeEnum, with the ".." to NOTDEFINED rule.
/// </summary>
public static bool TryFromIfcString(this string data, out Entry<IfcAnnotationTypeEnum> result)
{
data = data.Trim();
if (data == "$" || data == "INLINE(-1)")
{
result = new Entry<IfcAnnotationTypeEnum>(DataEntry.Null, IfcAnnotationTypeEnum.NULL);
return true;
}
if (data == "*")
{
result = new Entry<IfcAnnotationTypeEnum>(DataEntry.Inheritance, IfcAnnotationTypeEnum.NULL);
return true;
}

        if (data == "..") {
            result = new Entry<IfcAnnotationTypeEnum>(DataEntry.Value, IfcAnnotationTypeEnum.NOTDEFINED);
            return true;
        }

var success = Enum.TryParse<IfcAnnotationTypeEnum>(data.Trim('.'), out var parsedResult);
result = new Entry<IfcAnnotationTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, parsedResult);
return success;
}


public static string ToIfcString(this Entry<IfcAnnotationTypeEnum> data) {
switch (data.Data)
{
case DataEntry.Null:
return "$";
case DataEntry.Inheritance:
return "*";
case DataEntry.Value:
if (data.Value == IfcAnnotationTypeEnum.NULL)
return "$";
return "." + data.Value + ".";
default:
return "ERROR";
}
}
/// <summary>
/// The IfcArithmeticOperatorEnum parser has no ".." rule, so an empty enumeration ends as Invalid
/// and false.
/// </summary>
public static bool TryFromIfcString(this string data, out Entry<IfcArithmeticOperatorEnum> result)
{
data = data.Trim();
if (data == "$" || data == "INLINE(-1)")
{
result = new Entry<IfcArithmeticOperatorEnum>(DataEntry.Null, IfcArithmeticOperatorEnum.NULL);
return true;
}
if (data == "*")
{
result = new Entry<IfcArithmeticOperatorEnum>(DataEntry.Inheritance, IfcArithmeticOperatorEnum.NULL);
return true;
}

var success = Enum.TryParse<IfcArithmeticOperatorEnum>(data.Trim('.'), out var parsedResult);
result = new Entry<IfcArithmeticOperatorEnum>(success ? DataEntry.Value : DataEntry.Invalid, parsedResult);
return success;
}


/// <summary>
/// Writer for IfcArithmeticOperatorEnum. For example, DataEntry.Inheritance gives "*" whatever
/// value it carries.
/// </summary>
public static string ToIfcString(this Entry<IfcArithmeticOperatorEnum> data) {
switch (data.Data)
{
case DataEntry.Null:
return "$";
case DataEntry.Inheritance:
return "*";
case DataEntry.Value:
if (data.Value == IfcArithmeticOperatorEnum.NULL)
return "$";
return "." + data.Value + ".";
default:
return "ERROR";
}
}
/// <summary>
/// Parser for IfcAssemblyPlaceEnum, with the ".." to NOTDEFINED rule.
/// </summary>
public static bool TryFromIfcString(this string data, out Entry<IfcAssemblyPlaceEnum> result)
{
data = data.Trim();
if (data == "$" || data == "INLINE(-1)")
{
result = new Entry<IfcAssemblyPlaceEnum>(DataEntry.Null, IfcAssemblyPlaceEnum.NULL);
return true;
}
if (data == "*")
{
result = new Entry<IfcAssemblyPlaceEnum>(DataEntry.Inheritance, IfcAssemblyPlaceEnum.NULL);
return true;
}

        if (data == "..") {
            result = new Entry<IfcAssemblyPlaceEnum>(DataEntry.Value, IfcAssemblyPlaceEnum.NOTDEFINED);
            return true;
        }

var success = Enum.TryParse<IfcAssemblyPlaceEnum>(data.Trim('.'), out var parsedResult);
result = new Entry<IfcAssemblyPlaceEnum>(success ? DataEntry.Value : DataEntry.Invalid, parsedResult);
return success;
}


public static string ToIfcString(this Entry<IfcAssemblyPlaceEnum> data) {
switch (data.Data)
{
case DataEntry.Null:
return "$";
case DataEntry.Inheritance:
return "*";
case DataEntry.Value:
if (data.Value == IfcAssemblyPlaceEnum.NULL)
return "$";
return "." + data.Value + ".";
default:
return "ERROR";
}
}
/// <summary>
/// Parser for IfcAudioVisualApplianceTypeEnum, with the ".." to NOTDEFINED rule.
/// </summary>
public static bool TryFromIfcString(this string data, out Entry<IfcAudioVisualApplianceTypeEnum> result)
{
data = data.Trim();
if (data == "$" || data == "INLINE(-1)")
{
result = new Entry<IfcAudioVisualApplianceTypeEnum>(DataEntry.Null, IfcAudioVisualApplianceTypeEnum.NULL);
return true;
}
if (data == "*")
{
result = new Entry<IfcAudioVisualApplianceTypeEnum>(DataEntry.Inheritance, IfcAudioVisualApplianceTypeEnum.NULL);
return true;
}

        if (data == "..") {
            result = new Entry<IfcAudioVisualApplianceTypeEnum>(DataEntry.Value, IfcAudioVisualApplianceTypeEnum.NOTDEFINED);
            return true;
        }

var success = Enum.TryParse<IfcAudioVisualApplianceTypeEnum>(data.Trim('.'), out var parsedResult);
result = new Entry<IfcAudioVisualApplianceTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, parsedResult);
return success;
}


public static string ToIfcString(this Entry<IfcAudioVisualApplianceTypeEnum> data) {
switch (data.Data)
{
case DataEntry.Null:
return "$";
case DataEntry.Inheritance:
return "*";
case DataEntry.Value:
if (data.Value == IfcAudioVisualApplianceTypeEnum.NULL)
return "$";
return "." + data.Value + ".";
default:
return "ERROR";
}
}
/// <summary>
/// Parser for IfcBeamTypeEnum. For example, " .NOTDEFINED. " is trimmed of spaces and then of dots,
/// and parses to Value/NOTDEFINED with true.
/// </summary>
public static bool TryFromIfcString(this string data, out Entry<IfcBeamTypeEnum> result)
{
data = data.Trim();
if (data == "$" || data == "INLINE(-1)")
{
result = new Entry<IfcBeamTypeEnum>(DataEntry.Null, IfcBeamTypeEnum.NULL);
return true;
}
if (data == "*")
{
result = new Entry<IfcBeamTypeEnum>(DataEntry.Inheritance, IfcBeamTypeEnum.NULL);
return true;
}

        if (data == "..") {
            result = new Entry<IfcBeamTypeEnum>(DataEntry.Value, IfcBeamTypeEnum.NOTDEFINED);
            return true;
        }

// When parsing fails, the out value is still assigned, so callers always receive an Entry, even on
// a false return.
var success = Enum.TryParse<IfcBeamTypeEnum>(data.Trim('.'), out var parsedResult);
result = new Entry<IfcBeamTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, parsedResult);
return success;
}


/// <summary>
/// Writer for IfcBeamTypeEnum. Value/NOTDEFINED is written as ".NOTDEFINED.", which parses back to
/// the same entry.
/// </summary>
public static string ToIfcString(this Entry<IfcBeamTypeEnum> data) {
switch (data.Data)
{
case DataEntry.Null:
return "$";
case DataEntry.Inheritance:
return "*";
case DataEntry.Value:
if (data.Value == IfcBeamTypeEnum.NULL)
return "$";
return "." + data.Value + ".";
// Unknown tags, including DataEntry.Invalid, fall through to "ERROR".
default:
return "ERROR";
}
}
}
