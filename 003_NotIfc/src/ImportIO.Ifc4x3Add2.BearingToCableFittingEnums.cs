/*
 * Converts between STEP-style attribute text and Entry values for sixteen enumerations, with one
 * TryFromIfcString/ToIfcString extension pair per enum in the shared ImportIO partial class.
 * Reading trims the token and maps "$" and "INLINE(-1)" to a null entry and "*" to an inheritance
 * entry. For enums that have NOTDEFINED, it also maps an empty ".." literal to that member. Any
 * other token has its surrounding dots stripped and is parsed by name through Enum.TryParse.
 * Writing reverses this by wrapping the member name in dots, or by emitting "$", "*" or "ERROR"
 * according to the entry's DataEntry state; the pairs share no state and need no call order.
 */
using System;
using System.Runtime.InteropServices;
using NotIfc;
using NotIfc.Ifc4x3Add2;

namespace NotIfc;
public static partial class ImportIO
{
    /// <summary>
    /// Returns true for each recognized marker and for any name Enum.TryParse accepts, and false
    /// only when that parse fails. On false the out entry is still assigned: it carries
    /// DataEntry.Invalid and default(T), so callers must check the return value or the Data field
    /// rather than trusting the value alone.
    /// </summary>
    public static bool TryFromIfcString(this string data, out Entry<IfcBearingTypeEnum> result)
    {
        // The input must be non-null because Trim is called on it directly. Trimming first lets a
        // token cut from a comma-separated attribute list, such as " $" with a leading space,
        // match the exact literal comparisons below.
        data = data.Trim();
        // The comparisons are exact and case-sensitive, so "inline(-1)" or "INLINE( -1)" miss this
        // branch and fall through to Enum.TryParse, which rejects them as Invalid.
        if (data == "$" || data == "INLINE(-1)")
        {
            // The NULL member is stored as the value so a null entry holds a named placeholder
            // rather than whatever member has the underlying value zero.
            result = new(DataEntry.Null, IfcBearingTypeEnum.NULL);
            return true;
        }
        // The inheritance marker must be caught here: Trim('.') would leave "*" unchanged and
        // Enum.TryParse would reject it.
        if (data == "*")
        {
            result = new(DataEntry.Inheritance, IfcBearingTypeEnum.NULL);
            return true;
        }
        // This check must run before the dot stripping. Trim('.') turns ".." into an empty string,
        // which Enum.TryParse rejects, so without this branch an empty enumeration literal would
        // come back as Invalid instead of NOTDEFINED.
        if (data == "..")
        {
            result = new(DataEntry.Value, IfcBearingTypeEnum.NOTDEFINED);
            return true;
        }
        // Trim('.') removes every leading and trailing dot, so ".ABC." and "..ABC" both become
        // "ABC". Parsing is case-sensitive, so ".abc." fails when the member is upper-case.
        // Enum.TryParse also accepts a numeric string such as ".2.".
        var cont = Enum.TryParse(data.Trim('.') ?? "", out IfcBearingTypeEnum enumValue);
        // The literal ".NULL." parses successfully and lands here as a Value entry holding the
        // NULL member, which is distinct from the Null entry produced by "$".
        result = new(cont ? DataEntry.Value : DataEntry.Invalid, enumValue);
        return cont;
    }
    /// <summary>
    /// Produces the text form read by the matching TryFromIfcString. Null gives "$", Inheritance
    /// gives "*", and a Value gives its member name between dots, so NOTDEFINED becomes
    /// ".NOTDEFINED.". Any other DataEntry, including the Invalid state left by a failed parse,
    /// yields "ERROR".
    /// </summary>
    public static string ToIfcString(this Entry<IfcBearingTypeEnum> data)
    {
        // A Value entry holding NULL is written as "$". Reading that text back gives
        // DataEntry.Null, so the Data state changes across a round trip while the stored value
        // stays NULL.
        return
            (data.Data switch
            {
                DataEntry.Null => "$",
                DataEntry.Inheritance => "*",
                DataEntry.Value =>
                    data.Value switch
                    {
                        IfcBearingTypeEnum.NULL => "$",
                        _ => $".{data.Value}.",
                    },
                _ => $"ERROR",
            });
    }

    /// <summary>
    /// This enum has no ".." branch. The empty literal is trimmed to "", Enum.TryParse fails, and
    /// the caller receives false with an Invalid entry.
    /// </summary>
    public static bool TryFromIfcString(this string data, out Entry<IfcBenchmarkEnum> result)
    {
        data = data.Trim();
        if (data == "$" || data == "INLINE(-1)")
        {
            result = new(DataEntry.Null, IfcBenchmarkEnum.NULL);
            return true;
        }
        if (data == "*")
        {
            result = new(DataEntry.Inheritance, IfcBenchmarkEnum.NULL);
            return true;
        }
        // With no NOTDEFINED shortcut, every non-marker token reaches this parse. For example, "
        // .ABC. " is trimmed to ".ABC.", then to "ABC", and succeeds only if the enum declares a
        // member with exactly that spelling.
        var cont = Enum.TryParse(data.Trim('.') ?? "", out IfcBenchmarkEnum enumValue);
        result = new(cont ? DataEntry.Value : DataEntry.Invalid, enumValue);
        return cont;
    }
    /// <summary>
    /// An Invalid entry is written as the text "ERROR" rather than raising an exception, so a
    /// failed parse shows up in the output instead of stopping serialization.
    /// </summary>
    public static string ToIfcString(this Entry<IfcBenchmarkEnum> data)
    {
        return
            (data.Data switch
            {
                DataEntry.Null => "$",
                DataEntry.Inheritance => "*",
                DataEntry.Value =>
                    data.Value switch
                    {
                        IfcBenchmarkEnum.NULL => "$",
                        _ => $".{data.Value}.",
                    },
                _ => $"ERROR",
            });
    }

    /// <summary>
    /// Input ".." reads as NOTDEFINED but is written back by the paired ToIfcString as
    /// ".NOTDEFINED.". The value survives a round trip while the text changes.
    /// </summary>
    public static bool TryFromIfcString(this string data, out Entry<IfcBoilerTypeEnum> result)
    {
        data = data.Trim();
        if (data == "$" || data == "INLINE(-1)")
        {
            result = new(DataEntry.Null, IfcBoilerTypeEnum.NULL);
            return true;
        }
        if (data == "*")
        {
            result = new(DataEntry.Inheritance, IfcBoilerTypeEnum.NULL);
            return true;
        }
        // An empty enumeration literal is taken as NOTDEFINED with DataEntry.Value, not as a null
        // entry. It therefore serializes as a real member, not as "$".
        if (data == "..")
        {
            result = new(DataEntry.Value, IfcBoilerTypeEnum.NOTDEFINED);
            return true;
        }
        var cont = Enum.TryParse(data.Trim('.') ?? "", out IfcBoilerTypeEnum enumValue);
        result = new(cont ? DataEntry.Value : DataEntry.Invalid, enumValue);
        return cont;
    }
    /// <summary>
    /// The member name comes from the enum's own ToString, so renaming a member changes the text
    /// this writes for it.
    /// </summary>
    public static string ToIfcString(this Entry<IfcBoilerTypeEnum> data)
    {
        return
            (data.Data switch
            {
                DataEntry.Null => "$",
                DataEntry.Inheritance => "*",
                DataEntry.Value =>
                    data.Value switch
                    {
                        IfcBoilerTypeEnum.NULL => "$",
                        _ => $".{data.Value}.",
                    },
                _ => $"ERROR",
            });
    }

    /// <summary>
    /// This enum has no ".." branch, so only "$", "INLINE(-1)", "*" and parseable names return
    /// true.
    /// </summary>
    public static bool TryFromIfcString(this string data, out Entry<IfcBooleanOperator> result)
    {
        data = data.Trim();
        if (data == "$" || data == "INLINE(-1)")
        {
            result = new(DataEntry.Null, IfcBooleanOperator.NULL);
            return true;
        }
        if (data == "*")
        {
            result = new(DataEntry.Inheritance, IfcBooleanOperator.NULL);
            return true;
        }
        // On failure Enum.TryParse leaves enumValue at default(T). The Invalid flag, not the
        // value, is what marks the entry as unusable.
        var cont = Enum.TryParse(data.Trim('.') ?? "", out IfcBooleanOperator enumValue);
        result = new(cont ? DataEntry.Value : DataEntry.Invalid, enumValue);
        return cont;
    }
    /// <summary>
    /// Writing an entry whose Data is Inheritance ignores its value completely, so any member
    /// stored alongside it is lost in the text.
    /// </summary>
    public static string ToIfcString(this Entry<IfcBooleanOperator> data)
    {
        return
            (data.Data switch
            {
                DataEntry.Null => "$",
                DataEntry.Inheritance => "*",
                DataEntry.Value =>
                    data.Value switch
                    {
                        IfcBooleanOperator.NULL => "$",
                        _ => $".{data.Value}.",
                    },
                _ => $"ERROR",
            });
    }

    /// <summary>
    /// Markers are tested in a fixed order: null, then inheritance, then the empty literal, and
    /// only then the name parse. Each early branch returns true without calling Enum.TryParse.
    /// </summary>
    public static bool TryFromIfcString(this string data, out Entry<IfcBridgePartTypeEnum> result)
    {
        data = data.Trim();
        if (data == "$" || data == "INLINE(-1)")
        {
            result = new(DataEntry.Null, IfcBridgePartTypeEnum.NULL);
            return true;
        }
        if (data == "*")
        {
            result = new(DataEntry.Inheritance, IfcBridgePartTypeEnum.NULL);
            return true;
        }
        if (data == "..")
        {
            result = new(DataEntry.Value, IfcBridgePartTypeEnum.NOTDEFINED);
            return true;
        }
        // Because dots are trimmed from both ends independently, an unbalanced token such as
        // ".ABC" still parses like ".ABC.".
        var cont = Enum.TryParse(data.Trim('.') ?? "", out IfcBridgePartTypeEnum enumValue);
        result = new(cont ? DataEntry.Value : DataEntry.Invalid, enumValue);
        return cont;
    }
    /// <summary>
    /// For a Value entry the inner switch picks "$" only for the NULL member. Every other member,
    /// including NOTDEFINED, is written in dotted form.
    /// </summary>
    public static string ToIfcString(this Entry<IfcBridgePartTypeEnum> data)
    {
        return
            (data.Data switch
            {
                DataEntry.Null => "$",
                DataEntry.Inheritance => "*",
                DataEntry.Value =>
                    data.Value switch
                    {
                        IfcBridgePartTypeEnum.NULL => "$",
                        _ => $".{data.Value}.",
                    },
                _ => $"ERROR",
            });
    }

    /// <summary>
    /// The result follows the same rules as the other TypeEnum parsers here: the markers return
    /// true with NULL stored, ".." returns NOTDEFINED, and everything else depends on
    /// Enum.TryParse.
    /// </summary>
    public static bool TryFromIfcString(this string data, out Entry<IfcBridgeTypeEnum> result)
    {
        data = data.Trim();
        if (data == "$" || data == "INLINE(-1)")
        {
            result = new(DataEntry.Null, IfcBridgeTypeEnum.NULL);
            return true;
        }
        if (data == "*")
        {
            result = new(DataEntry.Inheritance, IfcBridgeTypeEnum.NULL);
            return true;
        }
        if (data == "..")
        {
            result = new(DataEntry.Value, IfcBridgeTypeEnum.NOTDEFINED);
            return true;
        }
        // Surrounding whitespace was removed before the dots were stripped, so whitespace inside
        // the dots, as in ". ABC .", reaches Enum.TryParse unchanged.
        var cont = Enum.TryParse(data.Trim('.') ?? "", out IfcBridgeTypeEnum enumValue);
        result = new(cont ? DataEntry.Value : DataEntry.Invalid, enumValue);
        return cont;
    }
    /// <summary>
    /// Output is the text as built here, with no padding or separators. Callers join these tokens
    /// into attribute lists.
    /// </summary>
    public static string ToIfcString(this Entry<IfcBridgeTypeEnum> data)
    {
        return
            (data.Data switch
            {
                DataEntry.Null => "$",
                DataEntry.Inheritance => "*",
                DataEntry.Value =>
                    data.Value switch
                    {
                        IfcBridgeTypeEnum.NULL => "$",
                        _ => $".{data.Value}.",
                    },
                _ => $"ERROR",
            });
    }

    /// <summary>
    /// This form enum has no ".." branch, so an empty literal is rejected and returns false.
    /// </summary>
    public static bool TryFromIfcString(this string data, out Entry<IfcBSplineCurveForm> result)
    {
        data = data.Trim();
        if (data == "$" || data == "INLINE(-1)")
        {
            result = new(DataEntry.Null, IfcBSplineCurveForm.NULL);
            return true;
        }
        if (data == "*")
        {
            result = new(DataEntry.Inheritance, IfcBSplineCurveForm.NULL);
            return true;
        }
        // A successful parse sets DataEntry.Value even for the NULL member. A numeric token such
        // as ".1." also succeeds here because Enum.TryParse accepts digits.
        var cont = Enum.TryParse(data.Trim('.') ?? "", out IfcBSplineCurveForm enumValue);
        result = new(cont ? DataEntry.Value : DataEntry.Invalid, enumValue);
        return cont;
    }
    /// <summary>
    /// Only three text shapes can appear for a readable entry: "$", "*" or a dotted name. "ERROR"
    /// is the fallback for every other Data state.
    /// </summary>
    public static string ToIfcString(this Entry<IfcBSplineCurveForm> data)
    {
        return
            (data.Data switch
            {
                DataEntry.Null => "$",
                DataEntry.Inheritance => "*",
                DataEntry.Value =>
                    data.Value switch
                    {
                        IfcBSplineCurveForm.NULL => "$",
                        _ => $".{data.Value}.",
                    },
                _ => $"ERROR",
            });
    }

    /// <summary>
    /// Same rules as the curve form parser: "$", "INLINE(-1)" and "*" return true, and other tokens
    /// depend only on Enum.TryParse succeeding.
    /// </summary>
    public static bool TryFromIfcString(this string data, out Entry<IfcBSplineSurfaceForm> result)
    {
        data = data.Trim();
        if (data == "$" || data == "INLINE(-1)")
        {
            result = new(DataEntry.Null, IfcBSplineSurfaceForm.NULL);
            return true;
        }
        if (data == "*")
        {
            result = new(DataEntry.Inheritance, IfcBSplineSurfaceForm.NULL);
            return true;
        }
        var cont = Enum.TryParse(data.Trim('.') ?? "", out IfcBSplineSurfaceForm enumValue);
        result = new(cont ? DataEntry.Value : DataEntry.Invalid, enumValue);
        return cont;
    }
    /// <summary>
    /// Serializes with the same switch as the other enums, so the null marker "$" is produced both
    /// for DataEntry.Null and for a Value holding NULL.
    /// </summary>
    public static string ToIfcString(this Entry<IfcBSplineSurfaceForm> data)
    {
        return
            (data.Data switch
            {
                DataEntry.Null => "$",
                DataEntry.Inheritance => "*",
                DataEntry.Value =>
                    data.Value switch
                    {
                        IfcBSplineSurfaceForm.NULL => "$",
                        _ => $".{data.Value}.",
                    },
                _ => $"ERROR",
            });
    }

    /// <summary>
    /// A null input string throws at the first Trim rather than returning false, so the bool result
    /// covers only malformed text.
    /// </summary>
    public static bool TryFromIfcString(this string data, out Entry<IfcBuildingElementPartTypeEnum> result)
    {
        data = data.Trim();
        if (data == "$" || data == "INLINE(-1)")
        {
            result = new(DataEntry.Null, IfcBuildingElementPartTypeEnum.NULL);
            return true;
        }
        if (data == "*")
        {
            result = new(DataEntry.Inheritance, IfcBuildingElementPartTypeEnum.NULL);
            return true;
        }
        // For this enum ".." is accepted as valid and returns true, so it never reaches the
        // Invalid path.
        if (data == "..")
        {
            result = new(DataEntry.Value, IfcBuildingElementPartTypeEnum.NOTDEFINED);
            return true;
        }
        var cont = Enum.TryParse(data.Trim('.') ?? "", out IfcBuildingElementPartTypeEnum enumValue);
        result = new(cont ? DataEntry.Value : DataEntry.Invalid, enumValue);
        return cont;
    }
    public static string ToIfcString(this Entry<IfcBuildingElementPartTypeEnum> data)
    {
        return
            (data.Data switch
            {
                DataEntry.Null => "$",
                DataEntry.Inheritance => "*",
                DataEntry.Value =>
                    data.Value switch
                    {
                        IfcBuildingElementPartTypeEnum.NULL => "$",
                        _ => $".{data.Value}.",
                    },
                _ => $"ERROR",
            });
    }

    /// <summary>
    /// An empty token left after whitespace trimming matches none of the markers and fails
    /// Enum.TryParse, returning false with an Invalid entry.
    /// </summary>
    public static bool TryFromIfcString(this string data, out Entry<IfcBuildingElementProxyTypeEnum> result)
    {
        data = data.Trim();
        if (data == "$" || data == "INLINE(-1)")
        {
            result = new(DataEntry.Null, IfcBuildingElementProxyTypeEnum.NULL);
            return true;
        }
        if (data == "*")
        {
            result = new(DataEntry.Inheritance, IfcBuildingElementProxyTypeEnum.NULL);
            return true;
        }
        if (data == "..")
        {
            result = new(DataEntry.Value, IfcBuildingElementProxyTypeEnum.NOTDEFINED);
            return true;
        }
        var cont = Enum.TryParse(data.Trim('.') ?? "", out IfcBuildingElementProxyTypeEnum enumValue);
        result = new(cont ? DataEntry.Value : DataEntry.Invalid, enumValue);
        return cont;
    }
    /// <summary>
    /// The dotted form keeps the member's exact casing, matching the case-sensitive parse in the
    /// paired reader so written names read back unchanged.
    /// </summary>
    public static string ToIfcString(this Entry<IfcBuildingElementProxyTypeEnum> data)
    {
        return
            (data.Data switch
            {
                DataEntry.Null => "$",
                DataEntry.Inheritance => "*",
                DataEntry.Value =>
                    data.Value switch
                    {
                        IfcBuildingElementProxyTypeEnum.NULL => "$",
                        _ => $".{data.Value}.",
                    },
                _ => $"ERROR",
            });
    }

    /// <summary>
    /// Returns the same three marker results as its sibling parsers. Only the enumeration type of
    /// the stored NULL or NOTDEFINED differs.
    /// </summary>
    public static bool TryFromIfcString(this string data, out Entry<IfcBuildingSystemTypeEnum> result)
    {
        data = data.Trim();
        if (data == "$" || data == "INLINE(-1)")
        {
            result = new(DataEntry.Null, IfcBuildingSystemTypeEnum.NULL);
            return true;
        }
        if (data == "*")
        {
            result = new(DataEntry.Inheritance, IfcBuildingSystemTypeEnum.NULL);
            return true;
        }
        if (data == "..")
        {
            result = new(DataEntry.Value, IfcBuildingSystemTypeEnum.NOTDEFINED);
            return true;
        }
        var cont = Enum.TryParse(data.Trim('.') ?? "", out IfcBuildingSystemTypeEnum enumValue);
        result = new(cont ? DataEntry.Value : DataEntry.Invalid, enumValue);
        return cont;
    }
    /// <summary>
    /// The outer switch looks only at the DataEntry state and the inner switch looks only at the
    /// enum value. The value is consulted only when the state is Value.
    /// </summary>
    public static string ToIfcString(this Entry<IfcBuildingSystemTypeEnum> data)
    {
        return
            (data.Data switch
            {
                DataEntry.Null => "$",
                DataEntry.Inheritance => "*",
                DataEntry.Value =>
                    data.Value switch
                    {
                        IfcBuildingSystemTypeEnum.NULL => "$",
                        _ => $".{data.Value}.",
                    },
                _ => $"ERROR",
            });
    }

    /// <summary>
    /// Tokens such as ".ABC., .DEF." should not be passed whole: Trim('.') would leave "ABC., .DEF"
    /// in the middle for Enum.TryParse to judge.
    /// </summary>
    public static bool TryFromIfcString(this string data, out Entry<IfcBuiltSystemTypeEnum> result)
    {
        data = data.Trim();
        if (data == "$" || data == "INLINE(-1)")
        {
            result = new(DataEntry.Null, IfcBuiltSystemTypeEnum.NULL);
            return true;
        }
        if (data == "*")
        {
            result = new(DataEntry.Inheritance, IfcBuiltSystemTypeEnum.NULL);
            return true;
        }
        if (data == "..")
        {
            result = new(DataEntry.Value, IfcBuiltSystemTypeEnum.NOTDEFINED);
            return true;
        }
        var cont = Enum.TryParse(data.Trim('.') ?? "", out IfcBuiltSystemTypeEnum enumValue);
        result = new(cont ? DataEntry.Value : DataEntry.Invalid, enumValue);
        return cont;
    }
    /// <summary>
    /// An entry read from "INLINE(-1)" is written back as "$", because both inputs produce the same
    /// Null state.
    /// </summary>
    public static string ToIfcString(this Entry<IfcBuiltSystemTypeEnum> data)
    {
        return
            (data.Data switch
            {
                DataEntry.Null => "$",
                DataEntry.Inheritance => "*",
                DataEntry.Value =>
                    data.Value switch
                    {
                        IfcBuiltSystemTypeEnum.NULL => "$",
                        _ => $".{data.Value}.",
                    },
                _ => $"ERROR",
            });
    }

    /// <summary>
    /// A single dot "." also trims to an empty string and fails the parse. Only the exact two-dot
    /// form ".." maps to NOTDEFINED.
    /// </summary>
    public static bool TryFromIfcString(this string data, out Entry<IfcBurnerTypeEnum> result)
    {
        data = data.Trim();
        if (data == "$" || data == "INLINE(-1)")
        {
            result = new(DataEntry.Null, IfcBurnerTypeEnum.NULL);
            return true;
        }
        if (data == "*")
        {
            result = new(DataEntry.Inheritance, IfcBurnerTypeEnum.NULL);
            return true;
        }
        if (data == "..")
        {
            result = new(DataEntry.Value, IfcBurnerTypeEnum.NOTDEFINED);
            return true;
        }
        var cont = Enum.TryParse(data.Trim('.') ?? "", out IfcBurnerTypeEnum enumValue);
        result = new(cont ? DataEntry.Value : DataEntry.Invalid, enumValue);
        return cont;
    }
    /// <summary>
    /// Writes "ERROR" for Invalid entries, so an unparsed token read earlier stays visible in the
    /// output instead of being silently replaced.
    /// </summary>
    public static string ToIfcString(this Entry<IfcBurnerTypeEnum> data)
    {
        return
            (data.Data switch
            {
                DataEntry.Null => "$",
                DataEntry.Inheritance => "*",
                DataEntry.Value =>
                    data.Value switch
                    {
                        IfcBurnerTypeEnum.NULL => "$",
                        _ => $".{data.Value}.",
                    },
                _ => $"ERROR",
            });
    }

    /// <summary>
    /// The out parameter is assigned on every path, which lets callers use the entry even when they
    /// ignore the boolean result.
    /// </summary>
    public static bool TryFromIfcString(this string data, out Entry<IfcCableCarrierFittingTypeEnum> result)
    {
        data = data.Trim();
        if (data == "$" || data == "INLINE(-1)")
        {
            result = new(DataEntry.Null, IfcCableCarrierFittingTypeEnum.NULL);
            return true;
        }
        if (data == "*")
        {
            result = new(DataEntry.Inheritance, IfcCableCarrierFittingTypeEnum.NULL);
            return true;
        }
        if (data == "..")
        {
            result = new(DataEntry.Value, IfcCableCarrierFittingTypeEnum.NOTDEFINED);
            return true;
        }
        // After the dots are trimmed, the stripped name must match a member exactly, so
        // ".NOTDEFINED." reaches NOTDEFINED by this parse, separately from the ".." shortcut
        // above.
        var cont = Enum.TryParse(data.Trim('.') ?? "", out IfcCableCarrierFittingTypeEnum enumValue);
        result = new(cont ? DataEntry.Value : DataEntry.Invalid, enumValue);
        return cont;
    }
    /// <summary>
    /// The result contains no surrounding whitespace, even if the text originally read had some.
    /// </summary>
    public static string ToIfcString(this Entry<IfcCableCarrierFittingTypeEnum> data)
    {
        return
            (data.Data switch
            {
                DataEntry.Null => "$",
                DataEntry.Inheritance => "*",
                DataEntry.Value =>
                    data.Value switch
                    {
                        IfcCableCarrierFittingTypeEnum.NULL => "$",
                        _ => $".{data.Value}.",
                    },
                _ => $"ERROR",
            });
    }

    /// <summary>
    /// The checks run in sequence on the trimmed string, and the first match wins; no later branch
    /// reinspects a token once a marker has matched.
    /// </summary>
    public static bool TryFromIfcString(this string data, out Entry<IfcCableCarrierSegmentTypeEnum> result)
    {
        data = data.Trim();
        if (data == "$" || data == "INLINE(-1)")
        {
            result = new(DataEntry.Null, IfcCableCarrierSegmentTypeEnum.NULL);
            return true;
        }
        if (data == "*")
        {
            result = new(DataEntry.Inheritance, IfcCableCarrierSegmentTypeEnum.NULL);
            return true;
        }
        if (data == "..")
        {
            result = new(DataEntry.Value, IfcCableCarrierSegmentTypeEnum.NOTDEFINED);
            return true;
        }
        var cont = Enum.TryParse(data.Trim('.') ?? "", out IfcCableCarrierSegmentTypeEnum enumValue);
        result = new(cont ? DataEntry.Value : DataEntry.Invalid, enumValue);
        return cont;
    }
    /// <summary>
    /// Produces text that the paired reader accepts for every Null, Inheritance and Value state.
    /// Invalid entries produce "ERROR", which that reader rejects.
    /// </summary>
    public static string ToIfcString(this Entry<IfcCableCarrierSegmentTypeEnum> data)
    {
        return
            (data.Data switch
            {
                DataEntry.Null => "$",
                DataEntry.Inheritance => "*",
                DataEntry.Value =>
                    data.Value switch
                    {
                        IfcCableCarrierSegmentTypeEnum.NULL => "$",
                        _ => $".{data.Value}.",
                    },
                _ => $"ERROR",
            });
    }

    /// <summary>
    /// For this enum a Value entry is produced either by ".." or by a successful name parse. Both
    /// paths return true.
    /// </summary>
    public static bool TryFromIfcString(this string data, out Entry<IfcCableFittingTypeEnum> result)
    {
        data = data.Trim();
        if (data == "$" || data == "INLINE(-1)")
        {
            result = new(DataEntry.Null, IfcCableFittingTypeEnum.NULL);
            return true;
        }
        if (data == "*")
        {
            result = new(DataEntry.Inheritance, IfcCableFittingTypeEnum.NULL);
            return true;
        }
        if (data == "..")
        {
            result = new(DataEntry.Value, IfcCableFittingTypeEnum.NOTDEFINED);
            return true;
        }
        // Lower-case or misspelled names fail here and return false with DataEntry.Invalid and
        // enumValue left at default(T).
        var cont = Enum.TryParse(data.Trim('.') ?? "", out IfcCableFittingTypeEnum enumValue);
        result = new(cont ? DataEntry.Value : DataEntry.Invalid, enumValue);
        return cont;
    }
    /// <summary>
    /// A Value entry read from ".." is written as ".NOTDEFINED.", while a Null entry holding the
    /// same NULL placeholder as inheritance is written as "$".
    /// </summary>
    public static string ToIfcString(this Entry<IfcCableFittingTypeEnum> data)
    {
        return
            (data.Data switch
            {
                DataEntry.Null => "$",
                DataEntry.Inheritance => "*",
                DataEntry.Value =>
                    data.Value switch
                    {
                        IfcCableFittingTypeEnum.NULL => "$",
                        _ => $".{data.Value}.",
                    },
                _ => $"ERROR",
            });
    }
}
