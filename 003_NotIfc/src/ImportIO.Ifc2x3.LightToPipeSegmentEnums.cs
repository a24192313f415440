/*
 * Converts between text tokens and Entry values that pair a DataEntry state with a member of one
 * Ifc2x3 enum, using extension methods on string (TryFromIfcString) and on Entry<T> (ToIfcString)
 * that are overloaded by enum type. Parsing trims the text and maps "$" or "INLINE(-1)" to the
 * Null state and "*" to Inheritance. For most enums it also turns ".." into Value with NOTDEFINED.
 * Any other text has its surrounding dots stripped and goes to Enum.TryParse, and a failure is
 * reported as Invalid. Writing goes the other way and emits "$", "*" or the member name wrapped in
 * dots, with "ERROR" for any other state. The methods keep no shared state, so they can be called
 * in any order.
 */
using System;

namespace NotIfc
{
public static partial class ImportIO
{
    /// <summary>
    /// Writes an entry as a token: Null gives "$", Inheritance gives "*", and Value gives the
    /// member name between dots, so a value named NOTDEFINED becomes ".NOTDEFINED.". A Value entry
    /// whose member is NULL is also written as "$", so the Value state is not kept: a parser that
    /// reads "$" as Null, as the ones in this file do, returns DataEntry.Null for it.
    /// </summary>
    public static string ToIfcString(this Entry<NotIfc.Ifc2x3.IfcLightDistributionCurveEnum> data)
    {
        // The branch is chosen by the entry's state alone. The enum value is read only in the
        // Value case, so Null and Inheritance entries write their marker whatever value they
        // carry.
        switch (data.Data)
        {
            case DataEntry.Null:
                return "$";
            case DataEntry.Inheritance:
                return "*";
            case DataEntry.Value:
                {
                    // NULL is the placeholder value the parsers store for the Null and Inheritance
                    // states, so here it is written as the null marker instead of as a dotted
                    // name.
                    if (data.Value != NotIfc.Ifc2x3.IfcLightDistributionCurveEnum.NULL)
                    {
                        return "." + data.Value.ToString() + ".";
                    }
                    else
                    {
                        return "$";
                    }
                }
            // Any other state, including DataEntry.Invalid as set by a failed parse, becomes the
            // literal text "ERROR" rather than an exception, so code that writes this output
            // anywhere has to test for that string itself.
            default:
                return "ERROR";
        }
    }
    /// <summary>
    /// Reads one token into an entry and returns true when it was recognised. The out value is
    /// assigned on every path; on failure the state is DataEntry.Invalid and the value is whatever
    /// Enum.TryParse left behind, the enum's zero value. The input must not be null, because the
    /// first step calls Trim on it and would throw.
    /// </summary>
    public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc2x3.IfcLightEmissionSourceEnum> result)
    {
        // Only whitespace at the two ends is removed, so " * " matches the inheritance marker
        // below, but "* *" does not and falls through to Enum.TryParse, where it fails.
        data = data.Trim();
        // Both spellings give the same result, the Null state with NULL as placeholder, and both
        // count as success. The comparison is exact and case-sensitive, so "inline(-1)" is not a
        // marker and ends up Invalid.
        if (data == "$" || data == "INLINE(-1)")
        {
            result = new Entry<NotIfc.Ifc2x3.IfcLightEmissionSourceEnum>(DataEntry.Null, NotIfc.Ifc2x3.IfcLightEmissionSourceEnum.NULL);
            return true;
        }
        // Inheritance carries no value of its own, so NULL is stored as the placeholder, just as
        // for Null.
        if (data == "*")
        {
            result = new Entry<NotIfc.Ifc2x3.IfcLightEmissionSourceEnum>(DataEntry.Inheritance, NotIfc.Ifc2x3.IfcLightEmissionSourceEnum.NULL);
            return true;
        }
        // This test must come before the generic path. Trim('.') would reduce ".." to an empty
        // string, which Enum.TryParse rejects, so without it an empty dotted value would end up
        // Invalid instead of Value with NOTDEFINED.
        if (data == "..")
        {
            result = new Entry<NotIfc.Ifc2x3.IfcLightEmissionSourceEnum>(DataEntry.Value, NotIfc.Ifc2x3.IfcLightEmissionSourceEnum.NOTDEFINED);
            return true;
        }
        // Trim('.') removes every leading and trailing dot, so ".X." and "...X..." both reduce to
        // "X", while a lone "." becomes empty and fails. This overload of Enum.TryParse is
        // case-sensitive and also accepts plain numbers, so ".3." succeeds with the value 3 even
        // when no member is declared with it.
        bool parsed = Enum.TryParse(data.Trim('.'), out NotIfc.Ifc2x3.IfcLightEmissionSourceEnum enum_result);
        // The state mirrors the returned flag, so callers can test either one. On failure the
        // stored value is only the enum's default and names no parsed member.
        result = new Entry<NotIfc.Ifc2x3.IfcLightEmissionSourceEnum>(
            parsed ? DataEntry.Value : DataEntry.Invalid,
            enum_result);
        return parsed;
    }
    /// <summary>
    /// Writer for the enum parsed just above. As a round trip, Value/NOTDEFINED writes
    /// ".NOTDEFINED." and parses back to the same entry. A parsed ".." is also written as
    /// ".NOTDEFINED.", so the two-dot spelling is not reproduced.
    /// </summary>
    public static string ToIfcString(this Entry<NotIfc.Ifc2x3.IfcLightEmissionSourceEnum> data)
    {
        switch (data.Data)
        {
            case DataEntry.Null:
                return "$";
            case DataEntry.Inheritance:
                return "*";
            case DataEntry.Value:
                {
                    if (data.Value != NotIfc.Ifc2x3.IfcLightEmissionSourceEnum.NULL)
                    {
                        return "." + data.Value.ToString() + ".";
                    }
                    else
                    {
                        return "$";
                    }
                }
            default:
                return "ERROR";
        }
    }
    /// <summary>
    /// Example through the steps: "  .NOTDEFINED.  " trims to ".NOTDEFINED.", matches none of the
    /// markers or "..", strips to "NOTDEFINED", and returns true with Value/NOTDEFINED. By
    /// contrast, ".notdefined." reaches the same case-sensitive parse and fails unless the enum
    /// declares that exact spelling.
    /// </summary>
    public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc2x3.IfcLightFixtureTypeEnum> result)
    {
        data = data.Trim();
        if (data == "$" || data == "INLINE(-1)")
        {
            result = new Entry<NotIfc.Ifc2x3.IfcLightFixtureTypeEnum>(DataEntry.Null, NotIfc.Ifc2x3.IfcLightFixtureTypeEnum.NULL);
            return true;
        }
        if (data == "*")
        {
            result = new Entry<NotIfc.Ifc2x3.IfcLightFixtureTypeEnum>(DataEntry.Inheritance, NotIfc.Ifc2x3.IfcLightFixtureTypeEnum.NULL);
            return true;
        }
        if (data == "..")
        {
            result = new Entry<NotIfc.Ifc2x3.IfcLightFixtureTypeEnum>(DataEntry.Value, NotIfc.Ifc2x3.IfcLightFixtureTypeEnum.NOTDEFINED);
            return true;
        }
        // Empty or all-blank input passes the marker checks untouched, becomes "" here and fails,
        // so blank text comes back as Invalid with false rather than as Null.
        bool parsed = Enum.TryParse(data.Trim('.'), out NotIfc.Ifc2x3.IfcLightFixtureTypeEnum enum_result);
        result = new Entry<NotIfc.Ifc2x3.IfcLightFixtureTypeEnum>(
            parsed ? DataEntry.Value : DataEntry.Invalid,
            enum_result);
        return parsed;
    }
    /// <summary>
    /// Enum.ToString gives the member name for a declared value but the bare number for a value
    /// without a member, so such an entry is written like ".7.". The paired parser accepts that
    /// text again, because TryParse takes numeric text, and gives back the same value.
    /// </summary>
    public static string ToIfcString(this Entry<NotIfc.Ifc2x3.IfcLightFixtureTypeEnum> data)
    {
        switch (data.Data)
        {
            case DataEntry.Null:
                return "$";
            case DataEntry.Inheritance:
                return "*";
            case DataEntry.Value:
                {
                    if (data.Value != NotIfc.Ifc2x3.IfcLightFixtureTypeEnum.NULL)
                    {
                        return "." + data.Value.ToString() + ".";
                    }
                    else
                    {
                        return "$";
                    }
                }
            default:
                return "ERROR";
        }
    }
    public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc2x3.IfcLoadGroupTypeEnum> result)
    {
        data = data.Trim();
        if (data == "$" || data == "INLINE(-1)")
        {
            result = new Entry<NotIfc.Ifc2x3.IfcLoadGroupTypeEnum>(DataEntry.Null, NotIfc.Ifc2x3.IfcLoadGroupTypeEnum.NULL);
            return true;
        }
        if (data == "*")
        {
            result = new Entry<NotIfc.Ifc2x3.IfcLoadGroupTypeEnum>(DataEntry.Inheritance, NotIfc.Ifc2x3.IfcLoadGroupTypeEnum.NULL);
            return true;
        }
        if (data == "..")
        {
            // The state here is Value, not Null, so the writer below later emits ".NOTDEFINED."
            // for this entry rather than "$".
            result = new Entry<NotIfc.Ifc2x3.IfcLoadGroupTypeEnum>(DataEntry.Value, NotIfc.Ifc2x3.IfcLoadGroupTypeEnum.NOTDEFINED);
            return true;
        }
        bool parsed = Enum.TryParse(data.Trim('.'), out NotIfc.Ifc2x3.IfcLoadGroupTypeEnum enum_result);
        result = new Entry<NotIfc.Ifc2x3.IfcLoadGroupTypeEnum>(
            parsed ? DataEntry.Value : DataEntry.Invalid,
            enum_result);
        return parsed;
    }
    public static string ToIfcString(this Entry<NotIfc.Ifc2x3.IfcLoadGroupTypeEnum> data)
    {
        switch (data.Data)
        {
            case DataEntry.Null:
                return "$";
            case DataEntry.Inheritance:
                return "*";
            case DataEntry.Value:
                {
                    if (data.Value != NotIfc.Ifc2x3.IfcLoadGroupTypeEnum.NULL)
                    {
                        return "." + data.Value.ToString() + ".";
                    }
                    else
                    {
                        return "$";
                    }
                }
            default:
                return "ERROR";
        }
    }
    /// <summary>
    /// Unlike most parsers in this file, this one has no ".." test: ".." is stripped to an empty
    /// string, Enum.TryParse fails, and the result is Invalid with false. The null and inheritance
    /// markers behave as in the others.
    /// </summary>
    public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc2x3.IfcLogicalOperatorEnum> result)
    {
        data = data.Trim();
        if (data == "$" || data == "INLINE(-1)")
        {
            result = new Entry<NotIfc.Ifc2x3.IfcLogicalOperatorEnum>(DataEntry.Null, NotIfc.Ifc2x3.IfcLogicalOperatorEnum.NULL);
            return true;
        }
        if (data == "*")
        {
            result = new Entry<NotIfc.Ifc2x3.IfcLogicalOperatorEnum>(DataEntry.Inheritance, NotIfc.Ifc2x3.IfcLogicalOperatorEnum.NULL);
            return true;
        }
        // The dot trim is the only handling of dotted text here, so "." and ".." both fail, while
        // a dotted member name parses to Value as usual.
        bool parsed = Enum.TryParse(data.Trim('.'), out NotIfc.Ifc2x3.IfcLogicalOperatorEnum enum_result);
        result = new Entry<NotIfc.Ifc2x3.IfcLogicalOperatorEnum>(
            parsed ? DataEntry.Value : DataEntry.Invalid,
            enum_result);
        return parsed;
    }
    public static string ToIfcString(this Entry<NotIfc.Ifc2x3.IfcLogicalOperatorEnum> data)
    {
        switch (data.Data)
        {
            case DataEntry.Null:
                return "$";
            case DataEntry.Inheritance:
                return "*";
            case DataEntry.Value:
                {
                    // The NULL guard is kept for this enum, so Value/NULL is written as "$" and
                    // reads back as the Null state.
                    if (data.Value != NotIfc.Ifc2x3.IfcLogicalOperatorEnum.NULL)
                    {
                        return "." + data.Value.ToString() + ".";
                    }
                    else
                    {
                        return "$";
                    }
                }
            default:
                return "ERROR";
        }
    }
    public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc2x3.IfcMemberTypeEnum> result)
    {
        data = data.Trim();
        if (data == "$" || data == "INLINE(-1)")
        {
            result = new Entry<NotIfc.Ifc2x3.IfcMemberTypeEnum>(DataEntry.Null, NotIfc.Ifc2x3.IfcMemberTypeEnum.NULL);
            return true;
        }
        if (data == "*")
        {
            result = new Entry<NotIfc.Ifc2x3.IfcMemberTypeEnum>(DataEntry.Inheritance, NotIfc.Ifc2x3.IfcMemberTypeEnum.NULL);
            return true;
        }
        if (data == "..")
        {
            result = new Entry<NotIfc.Ifc2x3.IfcMemberTypeEnum>(DataEntry.Value, NotIfc.Ifc2x3.IfcMemberTypeEnum.NOTDEFINED);
            return true;
        }
        // On failure enum_result holds the enum's zero value, whichever member that is, so the
        // state, not the value, decides whether the entry is usable.
        bool parsed = Enum.TryParse(data.Trim('.'), out NotIfc.Ifc2x3.IfcMemberTypeEnum enum_result);
        result = new Entry<NotIfc.Ifc2x3.IfcMemberTypeEnum>(
            parsed ? DataEntry.Value : DataEntry.Invalid,
            enum_result);
        return parsed;
    }
    public static string ToIfcString(this Entry<NotIfc.Ifc2x3.IfcMemberTypeEnum> data)
    {
        switch (data.Data)
        {
            case DataEntry.Null:
                return "$";
            case DataEntry.Inheritance:
                return "*";
            case DataEntry.Value:
                {
                    if (data.Value != NotIfc.Ifc2x3.IfcMemberTypeEnum.NULL)
                    {
                        return "." + data.Value.ToString() + ".";
                    }
                    else
                    {
                        return "$";
                    }
                }
            default:
                return "ERROR";
        }
    }
    public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc2x3.IfcMotorConnectionTypeEnum> result)
    {
        data = data.Trim();
        if (data == "$" || data == "INLINE(-1)")
        {
            result = new Entry<NotIfc.Ifc2x3.IfcMotorConnectionTypeEnum>(DataEntry.Null, NotIfc.Ifc2x3.IfcMotorConnectionTypeEnum.NULL);
            return true;
        }
        if (data == "*")
        {
            result = new Entry<NotIfc.Ifc2x3.IfcMotorConnectionTypeEnum>(DataEntry.Inheritance, NotIfc.Ifc2x3.IfcMotorConnectionTypeEnum.NULL);
            return true;
        }
        if (data == "..")
        {
            result = new Entry<NotIfc.Ifc2x3.IfcMotorConnectionTypeEnum>(DataEntry.Value, NotIfc.Ifc2x3.IfcMotorConnectionTypeEnum.NOTDEFINED);
            return true;
        }
        bool parsed = Enum.TryParse(data.Trim('.'), out NotIfc.Ifc2x3.IfcMotorConnectionTypeEnum enum_result);
        result = new Entry<NotIfc.Ifc2x3.IfcMotorConnectionTypeEnum>(
            parsed ? DataEntry.Value : DataEntry.Invalid,
            enum_result);
        return parsed;
    }
    public static string ToIfcString(this Entry<NotIfc.Ifc2x3.IfcMotorConnectionTypeEnum> data)
    {
        switch (data.Data)
        {
            case DataEntry.Null:
                return "$";
            case DataEntry.Inheritance:
                return "*";
            case DataEntry.Value:
                {
                    if (data.Value != NotIfc.Ifc2x3.IfcMotorConnectionTypeEnum.NULL)
                    {
                        // The name comes from ToString, so it has exactly the casing of the
                        // declared member, which is what the case-sensitive parse expects when the
                        // text is read back.
                        return "." + data.Value.ToString() + ".";
                    }
                    else
                    {
                        return "$";
                    }
                }
            default:
                return "ERROR";
        }
    }
    /// <summary>
    /// Like the logical-operator parser, this one has no ".." test, so an empty dotted value fails
    /// and yields Invalid.
    /// </summary>
    public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc2x3.IfcNullStyle> result)
    {
        data = data.Trim();
        if (data == "$" || data == "INLINE(-1)")
        {
            result = new Entry<NotIfc.Ifc2x3.IfcNullStyle>(DataEntry.Null, NotIfc.Ifc2x3.IfcNullStyle.NULL);
            return true;
        }
        if (data == "*")
        {
            result = new Entry<NotIfc.Ifc2x3.IfcNullStyle>(DataEntry.Inheritance, NotIfc.Ifc2x3.IfcNullStyle.NULL);
            return true;
        }
        // NULL is a declared member of this enum, so ".NULL." strips to "NULL" and parses as Value
        // holding NULL. That differs from the Null state that "$" produces, even though both carry
        // the same member.
        bool parsed = Enum.TryParse(data.Trim('.'), out NotIfc.Ifc2x3.IfcNullStyle enum_result);
        result = new Entry<NotIfc.Ifc2x3.IfcNullStyle>(
            parsed ? DataEntry.Value : DataEntry.Invalid,
            enum_result);
        return parsed;
    }
    /// <summary>
    /// This writer has no NULL guard in the Value case, so Value/NULL is written as ".NULL." rather
    /// than "$". Read back by the parser above, that text returns Value/NULL, so for this enum the
    /// Value state survives the round trip, unlike for the other writers here.
    /// </summary>
    public static string ToIfcString(this Entry<NotIfc.Ifc2x3.IfcNullStyle> data)
    {
        switch (data.Data)
        {
            case DataEntry.Null:
                return "$";
            case DataEntry.Inheritance:
                return "*";
            case DataEntry.Value:
                {
                    return "." + data.Value.ToString() + ".";
                }
            // As in the other writers, Invalid and any further state fall through to "ERROR".
            default:
                return "ERROR";
        }
    }
    public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc2x3.IfcObjectiveEnum> result)
    {
        data = data.Trim();
        if (data == "$" || data == "INLINE(-1)")
        {
            result = new Entry<NotIfc.Ifc2x3.IfcObjectiveEnum>(DataEntry.Null, NotIfc.Ifc2x3.IfcObjectiveEnum.NULL);
            return true;
        }
        if (data == "*")
        {
            result = new Entry<NotIfc.Ifc2x3.IfcObjectiveEnum>(DataEntry.Inheritance, NotIfc.Ifc2x3.IfcObjectiveEnum.NULL);
            return true;
        }
        if (data == "..")
        {
            // The two-dot form counts as a successful parse and returns true, even though
            // Enum.TryParse on its dot-stripped text would reject it.
            result = new Entry<NotIfc.Ifc2x3.IfcObjectiveEnum>(DataEntry.Value, NotIfc.Ifc2x3.IfcObjectiveEnum.NOTDEFINED);
            return true;
        }
        bool parsed = Enum.TryParse(data.Trim('.'), out NotIfc.Ifc2x3.IfcObjectiveEnum enum_result);
        result = new Entry<NotIfc.Ifc2x3.IfcObjectiveEnum>(
            parsed ? DataEntry.Value : DataEntry.Invalid,
            enum_result);
        return parsed;
    }
    public static string ToIfcString(this Entry<NotIfc.Ifc2x3.IfcObjectiveEnum> data)
    {
        switch (data.Data)
        {
            case DataEntry.Null:
                return "$";
            case DataEntry.Inheritance:
                return "*";
            case DataEntry.Value:
                {
                    if (data.Value != NotIfc.Ifc2x3.IfcObjectiveEnum.NULL)
                    {
                        return "." + data.Value.ToString() + ".";
                    }
                    else
                    {
                        return "$";
                    }
                }
            default:
                return "ERROR";
        }
    }
    public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc2x3.IfcObjectTypeEnum> result)
    {
        data = data.Trim();
        if (data == "$" || data == "INLINE(-1)")
        {
            result = new Entry<NotIfc.Ifc2x3.IfcObjectTypeEnum>(DataEntry.Null, NotIfc.Ifc2x3.IfcObjectTypeEnum.NULL);
            return true;
        }
        if (data == "*")
        {
            result = new Entry<NotIfc.Ifc2x3.IfcObjectTypeEnum>(DataEntry.Inheritance, NotIfc.Ifc2x3.IfcObjectTypeEnum.NULL);
            return true;
        }
        if (data == "..")
        {
            result = new Entry<NotIfc.Ifc2x3.IfcObjectTypeEnum>(DataEntry.Value, NotIfc.Ifc2x3.IfcObjectTypeEnum.NOTDEFINED);
            return true;
        }
        bool parsed = Enum.TryParse(data.Trim('.'), out NotIfc.Ifc2x3.IfcObjectTypeEnum enum_result);
        result = new Entry<NotIfc.Ifc2x3.IfcObjectTypeEnum>(
            parsed ? DataEntry.Value : DataEntry.Invalid,
            enum_result);
        return parsed;
    }
    public static string ToIfcString(this Entry<NotIfc.Ifc2x3.IfcObjectTypeEnum> data)
    {
        switch (data.Data)
        {
            case DataEntry.Null:
                return "$";
            case DataEntry.Inheritance:
                return "*";
            case DataEntry.Value:
                {
                    if (data.Value != NotIfc.Ifc2x3.IfcObjectTypeEnum.NULL)
                    {
                        return "." + data.Value.ToString() + ".";
                    }
                    else
                    {
                        return "$";
                    }
                }
            default:
                return "ERROR";
        }
    }
    public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc2x3.IfcOccupantTypeEnum> result)
    {
        data = data.Trim();
        if (data == "$" || data == "INLINE(-1)")
        {
            result = new Entry<NotIfc.Ifc2x3.IfcOccupantTypeEnum>(DataEntry.Null, NotIfc.Ifc2x3.IfcOccupantTypeEnum.NULL);
            return true;
        }
        if (data == "*")
        {
            result = new Entry<NotIfc.Ifc2x3.IfcOccupantTypeEnum>(DataEntry.Inheritance, NotIfc.Ifc2x3.IfcOccupantTypeEnum.NULL);
            return true;
        }
        if (data == "..")
        {
            result = new Entry<NotIfc.Ifc2x3.IfcOccupantTypeEnum>(DataEntry.Value, NotIfc.Ifc2x3.IfcOccupantTypeEnum.NOTDEFINED);
            return true;
        }
        // Enum.TryParse also accepts a comma-separated list of names and combines them bitwise, so
        // text such as ".A,B." can succeed with a value that is no single member. The writer then
        // emits whatever ToString produces for that value.
        bool parsed = Enum.TryParse(data.Trim('.'), out NotIfc.Ifc2x3.IfcOccupantTypeEnum enum_result);
        result = new Entry<NotIfc.Ifc2x3.IfcOccupantTypeEnum>(
            parsed ? DataEntry.Value : DataEntry.Invalid,
            enum_result);
        return parsed;
    }
    public static string ToIfcString(this Entry<NotIfc.Ifc2x3.IfcOccupantTypeEnum> data)
    {
        switch (data.Data)
        {
            case DataEntry.Null:
                return "$";
            case DataEntry.Inheritance:
                return "*";
            case DataEntry.Value:
                {
                    if (data.Value != NotIfc.Ifc2x3.IfcOccupantTypeEnum.NULL)
                    {
                        return "." + data.Value.ToString() + ".";
                    }
                    else
                    {
                        return "$";
                    }
                }
            default:
                return "ERROR";
        }
    }
    public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc2x3.IfcOutletTypeEnum> result)
    {
        data = data.Trim();
        if (data == "$" || data == "INLINE(-1)")
        {
            result = new Entry<NotIfc.Ifc2x3.IfcOutletTypeEnum>(DataEntry.Null, NotIfc.Ifc2x3.IfcOutletTypeEnum.NULL);
            return true;
        }
        if (data == "*")
        {
            result = new Entry<NotIfc.Ifc2x3.IfcOutletTypeEnum>(DataEntry.Inheritance, NotIfc.Ifc2x3.IfcOutletTypeEnum.NULL);
            return true;
        }
        if (data == "..")
        {
            result = new Entry<NotIfc.Ifc2x3.IfcOutletTypeEnum>(DataEntry.Value, NotIfc.Ifc2x3.IfcOutletTypeEnum.NOTDEFINED);
            return true;
        }
        bool parsed = Enum.TryParse(data.Trim('.'), out NotIfc.Ifc2x3.IfcOutletTypeEnum enum_result);
        result = new Entry<NotIfc.Ifc2x3.IfcOutletTypeEnum>(
            parsed ? DataEntry.Value : DataEntry.Invalid,
            enum_result);
        return parsed;
    }
    public static string ToIfcString(this Entry<NotIfc.Ifc2x3.IfcOutletTypeEnum> data)
    {
        switch (data.Data)
        {
            case DataEntry.Null:
                return "$";
            case DataEntry.Inheritance:
                return "*";
            case DataEntry.Value:
                {
                    if (data.Value != NotIfc.Ifc2x3.IfcOutletTypeEnum.NULL)
                    {
                        return "." + data.Value.ToString() + ".";
                    }
                    else
                    {
                        // The written text is the same as for a Null entry, so output alone cannot
                        // tell a Value entry holding NULL apart from a Null one.
                        return "$";
                    }
                }
            default:
                return "ERROR";
        }
    }
    public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc2x3.IfcPermeableCoveringOperationEnum> result)
    {
        data = data.Trim();
        if (data == "$" || data == "INLINE(-1)")
        {
            result = new Entry<NotIfc.Ifc2x3.IfcPermeableCoveringOperationEnum>(DataEntry.Null, NotIfc.Ifc2x3.IfcPermeableCoveringOperationEnum.NULL);
            return true;
        }
        if (data == "*")
        {
            result = new Entry<NotIfc.Ifc2x3.IfcPermeableCoveringOperationEnum>(DataEntry.Inheritance, NotIfc.Ifc2x3.IfcPermeableCoveringOperationEnum.NULL);
            return true;
        }
        if (data == "..")
        {
            result = new Entry<NotIfc.Ifc2x3.IfcPermeableCoveringOperationEnum>(DataEntry.Value, NotIfc.Ifc2x3.IfcPermeableCoveringOperationEnum.NOTDEFINED);
            return true;
        }
        bool parsed = Enum.TryParse(data.Trim('.'), out NotIfc.Ifc2x3.IfcPermeableCoveringOperationEnum enum_result);
        result = new Entry<NotIfc.Ifc2x3.IfcPermeableCoveringOperationEnum>(
            parsed ? DataEntry.Value : DataEntry.Invalid,
            enum_result);
        return parsed;
    }
    public static string ToIfcString(this Entry<NotIfc.Ifc2x3.IfcPermeableCoveringOperationEnum> data)
    {
        switch (data.Data)
        {
            case DataEntry.Null:
                return "$";
            case DataEntry.Inheritance:
                return "*";
            case DataEntry.Value:
                {
                    if (data.Value != NotIfc.Ifc2x3.IfcPermeableCoveringOperationEnum.NULL)
                    {
                        return "." + data.Value.ToString() + ".";
                    }
                    else
                    {
                        return "$";
                    }
                }
            default:
                return "ERROR";
        }
    }
    public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc2x3.IfcPhysicalOrVirtualEnum> result)
    {
        data = data.Trim();
        if (data == "$" || data == "INLINE(-1)")
        {
            result = new Entry<NotIfc.Ifc2x3.IfcPhysicalOrVirtualEnum>(DataEntry.Null, NotIfc.Ifc2x3.IfcPhysicalOrVirtualEnum.NULL);
            return true;
        }
        if (data == "*")
        {
            result = new Entry<NotIfc.Ifc2x3.IfcPhysicalOrVirtualEnum>(DataEntry.Inheritance, NotIfc.Ifc2x3.IfcPhysicalOrVirtualEnum.NULL);
            return true;
        }
        if (data == "..")
        {
            result = new Entry<NotIfc.Ifc2x3.IfcPhysicalOrVirtualEnum>(DataEntry.Value, NotIfc.Ifc2x3.IfcPhysicalOrVirtualEnum.NOTDEFINED);
            return true;
        }
        bool parsed = Enum.TryParse(data.Trim('.'), out NotIfc.Ifc2x3.IfcPhysicalOrVirtualEnum enum_result);
        result = new Entry<NotIfc.Ifc2x3.IfcPhysicalOrVirtualEnum>(
            parsed ? DataEntry.Value : DataEntry.Invalid,
            enum_result);
        return parsed;
    }
    public static string ToIfcString(this Entry<NotIfc.Ifc2x3.IfcPhysicalOrVirtualEnum> data)
    {
        switch (data.Data)
        {
            case DataEntry.Null:
                return "$";
            case DataEntry.Inheritance:
                return "*";
            case DataEntry.Value:
                {
                    if (data.Value != NotIfc.Ifc2x3.IfcPhysicalOrVirtualEnum.NULL)
                    {
                        return "." + data.Value.ToString() + ".";
                    }
                    else
                    {
                        return "$";
                    }
                }
            default:
                return "ERROR";
        }
    }
    public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc2x3.IfcPileConstructionEnum> result)
    {
        data = data.Trim();
        // Only these exact texts are null markers. "$$" or "$ $" go on to Enum.TryParse and fail,
        // giving Invalid.
        if (data == "$" || data == "INLINE(-1)")
        {
            result = new Entry<NotIfc.Ifc2x3.IfcPileConstructionEnum>(DataEntry.Null, NotIfc.Ifc2x3.IfcPileConstructionEnum.NULL);
            return true;
        }
        if (data == "*")
        {
            result = new Entry<NotIfc.Ifc2x3.IfcPileConstructionEnum>(DataEntry.Inheritance, NotIfc.Ifc2x3.IfcPileConstructionEnum.NULL);
            return true;
        }
        if (data == "..")
        {
            result = new Entry<NotIfc.Ifc2x3.IfcPileConstructionEnum>(DataEntry.Value, NotIfc.Ifc2x3.IfcPileConstructionEnum.NOTDEFINED);
            return true;
        }
        bool parsed = Enum.TryParse(data.Trim('.'), out NotIfc.Ifc2x3.IfcPileConstructionEnum enum_result);
        result = new Entry<NotIfc.Ifc2x3.IfcPileConstructionEnum>(
            parsed ? DataEntry.Value : DataEntry.Invalid,
            enum_result);
        return parsed;
    }
    public static string ToIfcString(this Entry<NotIfc.Ifc2x3.IfcPileConstructionEnum> data)
    {
        switch (data.Data)
        {
            case DataEntry.Null:
                return "$";
            case DataEntry.Inheritance:
                return "*";
            case DataEntry.Value:
                {
                    if (data.Value != NotIfc.Ifc2x3.IfcPileConstructionEnum.NULL)
                    {
                        return "." + data.Value.ToString() + ".";
                    }
                    else
                    {
                        return "$";
                    }
                }
            default:
                return "ERROR";
        }
    }
    public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc2x3.IfcPileTypeEnum> result)
    {
        data = data.Trim();
        if (data == "$" || data == "INLINE(-1)")
        {
            result = new Entry<NotIfc.Ifc2x3.IfcPileTypeEnum>(DataEntry.Null, NotIfc.Ifc2x3.IfcPileTypeEnum.NULL);
            return true;
        }
        if (data == "*")
        {
            result = new Entry<NotIfc.Ifc2x3.IfcPileTypeEnum>(DataEntry.Inheritance, NotIfc.Ifc2x3.IfcPileTypeEnum.NULL);
            return true;
        }
        if (data == "..")
        {
            result = new Entry<NotIfc.Ifc2x3.IfcPileTypeEnum>(DataEntry.Value, NotIfc.Ifc2x3.IfcPileTypeEnum.NOTDEFINED);
            return true;
        }
        // Whitespace is trimmed before the dots, not after, so ". X ." keeps its inner spaces
        // after the dot strip and is left to Enum.TryParse to accept or reject.
        bool parsed = Enum.TryParse(data.Trim('.'), out NotIfc.Ifc2x3.IfcPileTypeEnum enum_result);
        result = new Entry<NotIfc.Ifc2x3.IfcPileTypeEnum>(
            parsed ? DataEntry.Value : DataEntry.Invalid,
            enum_result);
        return parsed;
    }
    public static string ToIfcString(this Entry<NotIfc.Ifc2x3.IfcPileTypeEnum> data)
    {
        switch (data.Data)
        {
            case DataEntry.Null:
                return "$";
            case DataEntry.Inheritance:
                return "*";
            case DataEntry.Value:
                {
                    if (data.Value != NotIfc.Ifc2x3.IfcPileTypeEnum.NULL)
                    {
                        return "." + data.Value.ToString() + ".";
                    }
                    else
                    {
                        return "$";
                    }
                }
            default:
                return "ERROR";
        }
    }
    public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc2x3.IfcPipeFittingTypeEnum> result)
    {
        data = data.Trim();
        if (data == "$" || data == "INLINE(-1)")
        {
            result = new Entry<NotIfc.Ifc2x3.IfcPipeFittingTypeEnum>(DataEntry.Null, NotIfc.Ifc2x3.IfcPipeFittingTypeEnum.NULL);
            return true;
        }
        if (data == "*")
        {
            result = new Entry<NotIfc.Ifc2x3.IfcPipeFittingTypeEnum>(DataEntry.Inheritance, NotIfc.Ifc2x3.IfcPipeFittingTypeEnum.NULL);
            return true;
        }
        if (data == "..")
        {
            result = new Entry<NotIfc.Ifc2x3.IfcPipeFittingTypeEnum>(DataEntry.Value, NotIfc.Ifc2x3.IfcPipeFittingTypeEnum.NOTDEFINED);
            return true;
        }
        bool parsed = Enum.TryParse(data.Trim('.'), out NotIfc.Ifc2x3.IfcPipeFittingTypeEnum enum_result);
        result = new Entry<NotIfc.Ifc2x3.IfcPipeFittingTypeEnum>(
            parsed ? DataEntry.Value : DataEntry.Invalid,
            enum_result);
        return parsed;
    }
    /// <summary>
    /// The output has no surrounding whitespace, so passing it back through TryFromIfcString for
    /// this enum takes the same branches as already-trimmed input.
    /// </summary>
    public static string ToIfcString(this Entry<NotIfc.Ifc2x3.IfcPipeFittingTypeEnum> data)
    {
        switch (data.Data)
        {
            case DataEntry.Null:
                return "$";
            case DataEntry.Inheritance:
                return "*";
            case DataEntry.Value:
                {
                    if (data.Value != NotIfc.Ifc2x3.IfcPipeFittingTypeEnum.NULL)
                    {
                        return "." + data.Value.ToString() + ".";
                    }
                    else
                    {
                        return "$";
                    }
                }
            default:
                return "ERROR";
        }
    }
    /// <summary>
    /// This parser has the full set of branches: null markers, inheritance, the empty-dots case
    /// mapped to NOTDEFINED, and then the dot-stripped TryParse.
    /// </summary>
    public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc2x3.IfcPipeSegmentTypeEnum> result)
    {
        data = data.Trim();
        if (data == "$" || data == "INLINE(-1)")
        {
            result = new Entry<NotIfc.Ifc2x3.IfcPipeSegmentTypeEnum>(DataEntry.Null, NotIfc.Ifc2x3.IfcPipeSegmentTypeEnum.NULL);
            return true;
        }
        if (data == "*")
        {
            result = new Entry<NotIfc.Ifc2x3.IfcPipeSegmentTypeEnum>(DataEntry.Inheritance, NotIfc.Ifc2x3.IfcPipeSegmentTypeEnum.NULL);
            return true;
        }
        if (data == "..")
        {
            // Only the exact two-dot text reaches this branch. " . . " trims to ". .", misses it,
            // strips to " ", and then fails in Enum.TryParse.
            result = new Entry<NotIfc.Ifc2x3.IfcPipeSegmentTypeEnum>(DataEntry.Value, NotIfc.Ifc2x3.IfcPipeSegmentTypeEnum.NOTDEFINED);
            return true;
        }
        // For ordinary names the parsed flag is the only success signal, and a false return leaves
        // result in the Invalid state for the caller to discard or report.
        bool parsed = Enum.TryParse(data.Trim('.'), out NotIfc.Ifc2x3.IfcPipeSegmentTypeEnum enum_result);
        result = new Entry<NotIfc.Ifc2x3.IfcPipeSegmentTypeEnum>(
            parsed ? DataEntry.Value : DataEntry.Invalid,
            enum_result);
        return parsed;
    }
}
}
