/*
 * Converts between STEP-style text tokens and Entry wrappers for a set of Ifc4x3Add2 enumerations.
 * There is one TryFromIfcString reader per enum type, and most also have a ToIfcString writer; C#
 * overload resolution picks the pair from the out parameter or receiver type. Readers trim
 * whitespace, then map "$" and "INLINE(-1)" to a Null entry and "*" to an Inheritance entry; ".."
 * becomes NOTDEFINED where handled, and any other token goes to Enum.TryParse after its dots are
 * stripped. Writers reverse this from the entry's DataEntry flag, so a token read and written
 * again keeps its meaning though not always its spelling. The methods share no state and need no
 * call order.
 */
using System;

namespace NotIfc;

public static partial class ImportIO
{
    /// <summary>
    /// Reads one space heater type token into an Entry. It always assigns result and returns true
    /// unless the token is an unknown name, so callers can test the bool or inspect result.Data.
    /// The receiver must not be null, since the Trim call below would throw on a null string.
    /// </summary>
    public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcSpaceHeaterTypeEnum> result)
    {
        // Trimming first lets padded tokens such as " $ " or " .NOTDEFINED. " match the exact
        // string comparisons below; without it they would fall through to Enum.TryParse and fail.
        data = data.Trim();
        // "INLINE(-1)" is read as equal to "$", so both produce a Null entry. The writer below
        // only ever emits "$", so an inline marker does not survive a read and write round trip.
        if (data == "$" || data == "INLINE(-1)")
        {
            // The NULL member serves only as a placeholder value here; the DataEntry.Null flag is
            // what the writer checks first.
            result = new Entry<Ifc4x3Add2.IfcSpaceHeaterTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcSpaceHeaterTypeEnum.NULL);
            return true;
        }
        // "*" is kept apart from "$" through DataEntry.Inheritance, and the writer turns it back
        // into "*".
        if (data == "*")
        {
            result = new Entry<Ifc4x3Add2.IfcSpaceHeaterTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcSpaceHeaterTypeEnum.NULL);
            return true;
        }
        // This check must come before Enum.TryParse: Trim('.') on ".." leaves an empty string,
        // which TryParse rejects, so without this branch an empty enumeration would be reported as
        // Invalid instead of NOTDEFINED.
        if (data == "..")
        {
            result = new Entry<Ifc4x3Add2.IfcSpaceHeaterTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcSpaceHeaterTypeEnum.NOTDEFINED);
            return true;
        }

        // Trim('.') removes every leading and trailing dot, for example ".NOTDEFINED." becomes
        // "NOTDEFINED" and parses to that member. Enum.TryParse is case-sensitive in this
        // overload, so ".notdefined." fails. On failure pValue is left at the enum's default
        // value.
        bool success = Enum.TryParse(data.Trim('.'), out Ifc4x3Add2.IfcSpaceHeaterTypeEnum pValue);
        // A failed parse still yields a usable Entry flagged Invalid, together with a false
        // return. The writer turns that entry into "ERROR" rather than a token.
        result = new Entry<Ifc4x3Add2.IfcSpaceHeaterTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, pValue);
        return success;
    }

    /// <summary>
    /// Writes a space heater type entry back as a token, choosing by the DataEntry flag first and
    /// then by the value.
    /// </summary>
    public static string ToIfcString(this Entry<Ifc4x3Add2.IfcSpaceHeaterTypeEnum> data)
    {
        // Traces: a Null entry gives "$", an Inheritance entry gives "*", and a Value of
        // NOTDEFINED gives ".NOTDEFINED.". A Value entry holding NULL (reachable by reading
        // ".NULL.") also gives "$", so on the next read it comes back as a Null entry. Invalid and
        // any other flag fall to "ERROR".
        return data.Data switch
        {
            DataEntry.Null => "$",
            DataEntry.Inheritance => "*",
            DataEntry.Value => data.Value switch
            {
                Ifc4x3Add2.IfcSpaceHeaterTypeEnum.NULL => "$",
                _ => $".{data.Value.ToString()}."
            },
            _ => "ERROR",
        };
    }

    /// <summary>
    /// Same reader rules for space type tokens: whitespace trimmed, "$" or "INLINE(-1)" to Null,
    /// "*" to Inheritance, ".." to NOTDEFINED, and the rest parsed by name.
    /// </summary>
    public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcSpaceTypeEnum> result)
    {
        data = data.Trim();
        if (data == "$" || data == "INLINE(-1)")
        {
            result = new Entry<Ifc4x3Add2.IfcSpaceTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcSpaceTypeEnum.NULL);
            return true;
        }
        if (data == "*")
        {
            result = new Entry<Ifc4x3Add2.IfcSpaceTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcSpaceTypeEnum.NULL);
            return true;
        }
        // Empty enumeration text maps to NOTDEFINED here. Written back it becomes ".NOTDEFINED.",
        // not "..".
        if (data == "..")
        {
            result = new Entry<Ifc4x3Add2.IfcSpaceTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcSpaceTypeEnum.NOTDEFINED);
            return true;
        }

        // Unrecognised names return false with an Invalid entry holding the enum's default value.
        bool success = Enum.TryParse(data.Trim('.'), out Ifc4x3Add2.IfcSpaceTypeEnum pValue);
        result = new Entry<Ifc4x3Add2.IfcSpaceTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, pValue);
        return success;
    }

    /// <summary>
    /// Writer for space type entries; the inner switch sends a NULL value to "$" even when the flag
    /// is Value.
    /// </summary>
    public static string ToIfcString(this Entry<Ifc4x3Add2.IfcSpaceTypeEnum> data)
    {
        return data.Data switch
        {
            DataEntry.Null => "$",
            DataEntry.Inheritance => "*",
            DataEntry.Value => data.Value switch
            {
                Ifc4x3Add2.IfcSpaceTypeEnum.NULL => "$",
                _ => $".{data.Value.ToString()}."
            },
            _ => "ERROR",
        };
    }

    /// <summary>
    /// Reader for spatial zone type tokens. The comparisons are exact and run on the trimmed
    /// string, so the order of the special cases does not matter, but all of them must precede the
    /// dot-stripping parse.
    /// </summary>
    public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcSpatialZoneTypeEnum> result)
    {
        data = data.Trim();
        if (data == "$" || data == "INLINE(-1)")
        {
            result = new Entry<Ifc4x3Add2.IfcSpatialZoneTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcSpatialZoneTypeEnum.NULL);
            return true;
        }
        if (data == "*")
        {
            result = new Entry<Ifc4x3Add2.IfcSpatialZoneTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcSpatialZoneTypeEnum.NULL);
            return true;
        }
        if (data == "..")
        {
            result = new Entry<Ifc4x3Add2.IfcSpatialZoneTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcSpatialZoneTypeEnum.NOTDEFINED);
            return true;
        }

        // Any run of dots is stripped, so "...NOTDEFINED..." parses the same as ".NOTDEFINED.".
        bool success = Enum.TryParse(data.Trim('.'), out Ifc4x3Add2.IfcSpatialZoneTypeEnum pValue);
        result = new Entry<Ifc4x3Add2.IfcSpatialZoneTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, pValue);
        return success;
    }

    /// <summary>
    /// Writer for spatial zone type entries, mirroring the reader's three special tokens and
    /// wrapping named values in dots.
    /// </summary>
    public static string ToIfcString(this Entry<Ifc4x3Add2.IfcSpatialZoneTypeEnum> data)
    {
        return data.Data switch
        {
            DataEntry.Null => "$",
            DataEntry.Inheritance => "*",
            DataEntry.Value => data.Value switch
            {
                Ifc4x3Add2.IfcSpatialZoneTypeEnum.NULL => "$",
                _ => $".{data.Value.ToString()}."
            },
            _ => "ERROR",
        };
    }

    /// <summary>
    /// Reader for stack terminal type tokens, following the same sequence: trim, null markers,
    /// inheritance marker, empty enumeration, then parse by name.
    /// </summary>
    public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcStackTerminalTypeEnum> result)
    {
        data = data.Trim();
        if (data == "$" || data == "INLINE(-1)")
        {
            result = new Entry<Ifc4x3Add2.IfcStackTerminalTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcStackTerminalTypeEnum.NULL);
            return true;
        }
        if (data == "*")
        {
            result = new Entry<Ifc4x3Add2.IfcStackTerminalTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcStackTerminalTypeEnum.NULL);
            return true;
        }
        if (data == "..")
        {
            result = new Entry<Ifc4x3Add2.IfcStackTerminalTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcStackTerminalTypeEnum.NOTDEFINED);
            return true;
        }

        // A token without dots such as "NOTDEFINED" is also accepted, because Trim('.') has
        // nothing to remove.
        bool success = Enum.TryParse(data.Trim('.'), out Ifc4x3Add2.IfcStackTerminalTypeEnum pValue);
        result = new Entry<Ifc4x3Add2.IfcStackTerminalTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, pValue);
        return success;
    }

    /// <summary>
    /// Writer for stack terminal type entries. Its output always carries surrounding dots for named
    /// values, even if the input had none.
    /// </summary>
    public static string ToIfcString(this Entry<Ifc4x3Add2.IfcStackTerminalTypeEnum> data)
    {
        return data.Data switch
        {
            DataEntry.Null => "$",
            DataEntry.Inheritance => "*",
            DataEntry.Value => data.Value switch
            {
                Ifc4x3Add2.IfcStackTerminalTypeEnum.NULL => "$",
                _ => $".{data.Value.ToString()}."
            },
            _ => "ERROR",
        };
    }

    /// <summary>
    /// Reader for stair flight type tokens; the result is Null, Inheritance or Value for the
    /// special tokens and Value or Invalid otherwise.
    /// </summary>
    public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcStairFlightTypeEnum> result)
    {
        data = data.Trim();
        if (data == "$" || data == "INLINE(-1)")
        {
            result = new Entry<Ifc4x3Add2.IfcStairFlightTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcStairFlightTypeEnum.NULL);
            return true;
        }
        if (data == "*")
        {
            result = new Entry<Ifc4x3Add2.IfcStairFlightTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcStairFlightTypeEnum.NULL);
            return true;
        }
        // The ".." case returns true with a Value entry, so callers cannot tell it apart from an
        // explicit ".NOTDEFINED." token.
        if (data == "..")
        {
            result = new Entry<Ifc4x3Add2.IfcStairFlightTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcStairFlightTypeEnum.NOTDEFINED);
            return true;
        }

        bool success = Enum.TryParse(data.Trim('.'), out Ifc4x3Add2.IfcStairFlightTypeEnum pValue);
        result = new Entry<Ifc4x3Add2.IfcStairFlightTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, pValue);
        return success;
    }

    /// <summary>
    /// Writer for stair flight type entries; an entry whose flag is Invalid produces the literal
    /// "ERROR".
    /// </summary>
    public static string ToIfcString(this Entry<Ifc4x3Add2.IfcStairFlightTypeEnum> data)
    {
        return data.Data switch
        {
            DataEntry.Null => "$",
            DataEntry.Inheritance => "*",
            DataEntry.Value => data.Value switch
            {
                Ifc4x3Add2.IfcStairFlightTypeEnum.NULL => "$",
                _ => $".{data.Value.ToString()}."
            },
            _ => "ERROR",
        };
    }

    /// <summary>
    /// Reader for stair type tokens, with the same special tokens as the readers above.
    /// </summary>
    public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcStairTypeEnum> result)
    {
        data = data.Trim();
        if (data == "$" || data == "INLINE(-1)")
        {
            result = new Entry<Ifc4x3Add2.IfcStairTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcStairTypeEnum.NULL);
            return true;
        }
        if (data == "*")
        {
            result = new Entry<Ifc4x3Add2.IfcStairTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcStairTypeEnum.NULL);
            return true;
        }
        if (data == "..")
        {
            result = new Entry<Ifc4x3Add2.IfcStairTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcStairTypeEnum.NOTDEFINED);
            return true;
        }

        // Whatever the parse outcome, result is assigned here, so the out parameter is defined on
        // every path.
        bool success = Enum.TryParse(data.Trim('.'), out Ifc4x3Add2.IfcStairTypeEnum pValue);
        result = new Entry<Ifc4x3Add2.IfcStairTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, pValue);
        return success;
    }

    /// <summary>
    /// Writer for stair type entries, dispatching first on the DataEntry flag and then on the
    /// value.
    /// </summary>
    public static string ToIfcString(this Entry<Ifc4x3Add2.IfcStairTypeEnum> data)
    {
        return data.Data switch
        {
            DataEntry.Null => "$",
            DataEntry.Inheritance => "*",
            DataEntry.Value => data.Value switch
            {
                Ifc4x3Add2.IfcStairTypeEnum.NULL => "$",
                _ => $".{data.Value.ToString()}."
            },
            _ => "ERROR",
        };
    }

    /// <summary>
    /// Reader for state tokens. Unlike most readers here it has no ".." branch, so only "$",
    /// "INLINE(-1)" and "*" are special-cased.
    /// </summary>
    public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcStateEnum> result)
    {
        data = data.Trim();
        if (data == "$" || data == "INLINE(-1)")
        {
            result = new Entry<Ifc4x3Add2.IfcStateEnum>(DataEntry.Null, Ifc4x3Add2.IfcStateEnum.NULL);
            return true;
        }
        if (data == "*")
        {
            result = new Entry<Ifc4x3Add2.IfcStateEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcStateEnum.NULL);
            return true;
        }

        // Here ".." reaches the parse as an empty string after Trim('.'), so Enum.TryParse fails
        // and the call returns false with an Invalid entry.
        bool success = Enum.TryParse(data.Trim('.'), out Ifc4x3Add2.IfcStateEnum pValue);
        result = new Entry<Ifc4x3Add2.IfcStateEnum>(success ? DataEntry.Value : DataEntry.Invalid, pValue);
        return success;
    }

    /// <summary>
    /// Writer for state entries, using the same mapping as the other writers: "$", "*", a dotted
    /// name, or "ERROR".
    /// </summary>
    public static string ToIfcString(this Entry<Ifc4x3Add2.IfcStateEnum> data)
    {
        return data.Data switch
        {
            DataEntry.Null => "$",
            DataEntry.Inheritance => "*",
            DataEntry.Value => data.Value switch
            {
                Ifc4x3Add2.IfcStateEnum.NULL => "$",
                _ => $".{data.Value.ToString()}."
            },
            _ => "ERROR",
        };
    }

    /// <summary>
    /// Reader for structural curve activity type tokens; ".." maps to NOTDEFINED and a successful
    /// name parse gives a Value entry.
    /// </summary>
    public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcStructuralCurveActivityTypeEnum> result)
    {
        data = data.Trim();
        if (data == "$" || data == "INLINE(-1)")
        {
            result = new Entry<Ifc4x3Add2.IfcStructuralCurveActivityTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcStructuralCurveActivityTypeEnum.NULL);
            return true;
        }
        if (data == "*")
        {
            result = new Entry<Ifc4x3Add2.IfcStructuralCurveActivityTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcStructuralCurveActivityTypeEnum.NULL);
            return true;
        }
        if (data == "..")
        {
            result = new Entry<Ifc4x3Add2.IfcStructuralCurveActivityTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcStructuralCurveActivityTypeEnum.NOTDEFINED);
            return true;
        }

        // The name must match a member exactly, including case, once dots and outer whitespace are
        // gone.
        bool success = Enum.TryParse(data.Trim('.'), out Ifc4x3Add2.IfcStructuralCurveActivityTypeEnum pValue);
        result = new Entry<Ifc4x3Add2.IfcStructuralCurveActivityTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, pValue);
        return success;
    }

    /// <summary>
    /// Writer for structural curve activity type entries; a NULL value under a Value flag is
    /// written as "$".
    /// </summary>
    public static string ToIfcString(this Entry<Ifc4x3Add2.IfcStructuralCurveActivityTypeEnum> data)
    {
        return data.Data switch
        {
            DataEntry.Null => "$",
            DataEntry.Inheritance => "*",
            DataEntry.Value => data.Value switch
            {
                Ifc4x3Add2.IfcStructuralCurveActivityTypeEnum.NULL => "$",
                _ => $".{data.Value.ToString()}."
            },
            _ => "ERROR",
        };
    }

    /// <summary>
    /// Reader for structural curve member type tokens, with the same special-token handling and a
    /// return value that is false only when the parse fails.
    /// </summary>
    public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcStructuralCurveMemberTypeEnum> result)
    {
        data = data.Trim();
        if (data == "$" || data == "INLINE(-1)")
        {
            result = new Entry<Ifc4x3Add2.IfcStructuralCurveMemberTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcStructuralCurveMemberTypeEnum.NULL);
            return true;
        }
        if (data == "*")
        {
            result = new Entry<Ifc4x3Add2.IfcStructuralCurveMemberTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcStructuralCurveMemberTypeEnum.NULL);
            return true;
        }
        if (data == "..")
        {
            result = new Entry<Ifc4x3Add2.IfcStructuralCurveMemberTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcStructuralCurveMemberTypeEnum.NOTDEFINED);
            return true;
        }

        // Dots inside the name are kept, because Trim('.') only touches the ends; such text then
        // depends on Enum.TryParse alone.
        bool success = Enum.TryParse(data.Trim('.'), out Ifc4x3Add2.IfcStructuralCurveMemberTypeEnum pValue);
        result = new Entry<Ifc4x3Add2.IfcStructuralCurveMemberTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, pValue);
        return success;
    }

    /// <summary>
    /// Writer for structural curve member type entries, the inverse of the reader for every flag
    /// except Invalid.
    /// </summary>
    public static string ToIfcString(this Entry<Ifc4x3Add2.IfcStructuralCurveMemberTypeEnum> data)
    {
        return data.Data switch
        {
            DataEntry.Null => "$",
            DataEntry.Inheritance => "*",
            DataEntry.Value => data.Value switch
            {
                Ifc4x3Add2.IfcStructuralCurveMemberTypeEnum.NULL => "$",
                _ => $".{data.Value.ToString()}."
            },
            _ => "ERROR",
        };
    }

    /// <summary>
    /// Reader for structural surface activity type tokens, following the same trim, special token
    /// and parse sequence.
    /// </summary>
    public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcStructuralSurfaceActivityTypeEnum> result)
    {
        data = data.Trim();
        if (data == "$" || data == "INLINE(-1)")
        {
            result = new Entry<Ifc4x3Add2.IfcStructuralSurfaceActivityTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcStructuralSurfaceActivityTypeEnum.NULL);
            return true;
        }
        if (data == "*")
        {
            result = new Entry<Ifc4x3Add2.IfcStructuralSurfaceActivityTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcStructuralSurfaceActivityTypeEnum.NULL);
            return true;
        }
        if (data == "..")
        {
            result = new Entry<Ifc4x3Add2.IfcStructuralSurfaceActivityTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcStructuralSurfaceActivityTypeEnum.NOTDEFINED);
            return true;
        }

        // On failure the entry's value is the enum's default, so callers should check the flag or
        // the return value rather than the value.
        bool success = Enum.TryParse(data.Trim('.'), out Ifc4x3Add2.IfcStructuralSurfaceActivityTypeEnum pValue);
        result = new Entry<Ifc4x3Add2.IfcStructuralSurfaceActivityTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, pValue);
        return success;
    }

    /// <summary>
    /// Writer for structural surface activity type entries.
    /// </summary>
    public static string ToIfcString(this Entry<Ifc4x3Add2.IfcStructuralSurfaceActivityTypeEnum> data)
    {
        return data.Data switch
        {
            DataEntry.Null => "$",
            DataEntry.Inheritance => "*",
            DataEntry.Value => data.Value switch
            {
                Ifc4x3Add2.IfcStructuralSurfaceActivityTypeEnum.NULL => "$",
                _ => $".{data.Value.ToString()}."
            },
            _ => "ERROR",
        };
    }

    /// <summary>
    /// Reader for structural surface member type tokens; "$" and "INLINE(-1)" both give a Null
    /// entry with the NULL placeholder value.
    /// </summary>
    public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcStructuralSurfaceMemberTypeEnum> result)
    {
        data = data.Trim();
        if (data == "$" || data == "INLINE(-1)")
        {
            result = new Entry<Ifc4x3Add2.IfcStructuralSurfaceMemberTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcStructuralSurfaceMemberTypeEnum.NULL);
            return true;
        }
        if (data == "*")
        {
            result = new Entry<Ifc4x3Add2.IfcStructuralSurfaceMemberTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcStructuralSurfaceMemberTypeEnum.NULL);
            return true;
        }
        if (data == "..")
        {
            result = new Entry<Ifc4x3Add2.IfcStructuralSurfaceMemberTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcStructuralSurfaceMemberTypeEnum.NOTDEFINED);
            return true;
        }

        // A token of only dots other than "..", such as "...", trims to an empty string and fails
        // here.
        bool success = Enum.TryParse(data.Trim('.'), out Ifc4x3Add2.IfcStructuralSurfaceMemberTypeEnum pValue);
        result = new Entry<Ifc4x3Add2.IfcStructuralSurfaceMemberTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, pValue);
        return success;
    }

    /// <summary>
    /// Writer for structural surface member type entries; Null and Inheritance flags ignore the
    /// stored value entirely.
    /// </summary>
    public static string ToIfcString(this Entry<Ifc4x3Add2.IfcStructuralSurfaceMemberTypeEnum> data)
    {
        return data.Data switch
        {
            DataEntry.Null => "$",
            DataEntry.Inheritance => "*",
            DataEntry.Value => data.Value switch
            {
                Ifc4x3Add2.IfcStructuralSurfaceMemberTypeEnum.NULL => "$",
                _ => $".{data.Value.ToString()}."
            },
            _ => "ERROR",
        };
    }

    /// <summary>
    /// Reader for sub-contract resource type tokens, with the same rules as the readers above,
    /// including the ".." case.
    /// </summary>
    public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcSubContractResourceTypeEnum> result)
    {
        data = data.Trim();
        if (data == "$" || data == "INLINE(-1)")
        {
            result = new Entry<Ifc4x3Add2.IfcSubContractResourceTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcSubContractResourceTypeEnum.NULL);
            return true;
        }
        if (data == "*")
        {
            result = new Entry<Ifc4x3Add2.IfcSubContractResourceTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcSubContractResourceTypeEnum.NULL);
            return true;
        }
        if (data == "..")
        {
            result = new Entry<Ifc4x3Add2.IfcSubContractResourceTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcSubContractResourceTypeEnum.NOTDEFINED);
            return true;
        }

        // The parsed value is stored as is; no range or membership check is made beyond
        // Enum.TryParse's own.
        bool success = Enum.TryParse(data.Trim('.'), out Ifc4x3Add2.IfcSubContractResourceTypeEnum pValue);
        result = new Entry<Ifc4x3Add2.IfcSubContractResourceTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, pValue);
        return success;
    }

    /// <summary>
    /// Writer for sub-contract resource type entries, producing dotted names for every value except
    /// NULL.
    /// </summary>
    public static string ToIfcString(this Entry<Ifc4x3Add2.IfcSubContractResourceTypeEnum> data)
    {
        return data.Data switch
        {
            DataEntry.Null => "$",
            DataEntry.Inheritance => "*",
            DataEntry.Value => data.Value switch
            {
                Ifc4x3Add2.IfcSubContractResourceTypeEnum.NULL => "$",
                _ => $".{data.Value.ToString()}."
            },
            _ => "ERROR",
        };
    }

    /// <summary>
    /// Reader for surface feature type tokens, with the same ordering of special cases before the
    /// name parse.
    /// </summary>
    public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcSurfaceFeatureTypeEnum> result)
    {
        data = data.Trim();
        if (data == "$" || data == "INLINE(-1)")
        {
            result = new Entry<Ifc4x3Add2.IfcSurfaceFeatureTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcSurfaceFeatureTypeEnum.NULL);
            return true;
        }
        if (data == "*")
        {
            result = new Entry<Ifc4x3Add2.IfcSurfaceFeatureTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcSurfaceFeatureTypeEnum.NULL);
            return true;
        }
        if (data == "..")
        {
            result = new Entry<Ifc4x3Add2.IfcSurfaceFeatureTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcSurfaceFeatureTypeEnum.NOTDEFINED);
            return true;
        }

        // The parse runs on the trimmed, dot-stripped copy; the caller's original string is not
        // changed.
        bool success = Enum.TryParse(data.Trim('.'), out Ifc4x3Add2.IfcSurfaceFeatureTypeEnum pValue);
        result = new Entry<Ifc4x3Add2.IfcSurfaceFeatureTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, pValue);
        return success;
    }

    /// <summary>
    /// Writer for surface feature type entries.
    /// </summary>
    public static string ToIfcString(this Entry<Ifc4x3Add2.IfcSurfaceFeatureTypeEnum> data)
    {
        return data.Data switch
        {
            DataEntry.Null => "$",
            DataEntry.Inheritance => "*",
            DataEntry.Value => data.Value switch
            {
                Ifc4x3Add2.IfcSurfaceFeatureTypeEnum.NULL => "$",
                _ => $".{data.Value.ToString()}."
            },
            _ => "ERROR",
        };
    }

    /// <summary>
    /// Reader for surface side tokens. Like the state reader it has no ".." branch, so an empty
    /// enumeration parses as an empty name and is reported as Invalid.
    /// </summary>
    public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcSurfaceSide> result)
    {
        data = data.Trim();
        if (data == "$" || data == "INLINE(-1)")
        {
            result = new Entry<Ifc4x3Add2.IfcSurfaceSide>(DataEntry.Null, Ifc4x3Add2.IfcSurfaceSide.NULL);
            return true;
        }
        if (data == "*")
        {
            result = new Entry<Ifc4x3Add2.IfcSurfaceSide>(DataEntry.Inheritance, Ifc4x3Add2.IfcSurfaceSide.NULL);
            return true;
        }

        // Only names that exist in the surface side enum succeed; "$" and "*" were already handled
        // above and never reach this line.
        bool success = Enum.TryParse(data.Trim('.'), out Ifc4x3Add2.IfcSurfaceSide pValue);
        result = new Entry<Ifc4x3Add2.IfcSurfaceSide>(success ? DataEntry.Value : DataEntry.Invalid, pValue);
        return success;
    }

    /// <summary>
    /// Writer for surface side entries, following the same flag-then-value mapping as the other
    /// writers.
    /// </summary>
    public static string ToIfcString(this Entry<Ifc4x3Add2.IfcSurfaceSide> data)
    {
        return data.Data switch
        {
            DataEntry.Null => "$",
            DataEntry.Inheritance => "*",
            DataEntry.Value => data.Value switch
            {
                Ifc4x3Add2.IfcSurfaceSide.NULL => "$",
                _ => $".{data.Value.ToString()}."
            },
            _ => "ERROR",
        };
    }

    /// <summary>
    /// Reader for switching device type tokens, with "$", "INLINE(-1)", "*" and ".." handled before
    /// the name parse.
    /// </summary>
    public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcSwitchingDeviceTypeEnum> result)
    {
        data = data.Trim();
        if (data == "$" || data == "INLINE(-1)")
        {
            result = new Entry<Ifc4x3Add2.IfcSwitchingDeviceTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcSwitchingDeviceTypeEnum.NULL);
            return true;
        }
        if (data == "*")
        {
            result = new Entry<Ifc4x3Add2.IfcSwitchingDeviceTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcSwitchingDeviceTypeEnum.NULL);
            return true;
        }
        if (data == "..")
        {
            result = new Entry<Ifc4x3Add2.IfcSwitchingDeviceTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcSwitchingDeviceTypeEnum.NOTDEFINED);
            return true;
        }

        // As in the other readers, the name is matched after trimming whitespace and dots,
        // case-sensitively.
        bool success = Enum.TryParse(data.Trim('.'), out Ifc4x3Add2.IfcSwitchingDeviceTypeEnum pValue);
        result = new Entry<Ifc4x3Add2.IfcSwitchingDeviceTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, pValue);
        return success;
    }

    /// <summary>
    /// Writer for switching device type entries; the returned string is the token text only,
    /// without any separators around it.
    /// </summary>
    public static string ToIfcString(this Entry<Ifc4x3Add2.IfcSwitchingDeviceTypeEnum> data)
    {
        return data.Data switch
        {
            DataEntry.Null => "$",
            DataEntry.Inheritance => "*",
            DataEntry.Value => data.Value switch
            {
                Ifc4x3Add2.IfcSwitchingDeviceTypeEnum.NULL => "$",
                _ => $".{data.Value.ToString()}."
            },
            _ => "ERROR",
        };
    }

    /// <summary>
    /// Reader for system furniture element type tokens, following the same rules as the readers
    /// above.
    /// </summary>
    public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcSystemFurnitureElementTypeEnum> result)
    {
        data = data.Trim();
        if (data == "$" || data == "INLINE(-1)")
        {
            result = new Entry<Ifc4x3Add2.IfcSystemFurnitureElementTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcSystemFurnitureElementTypeEnum.NULL);
            return true;
        }
        if (data == "*")
        {
            result = new Entry<Ifc4x3Add2.IfcSystemFurnitureElementTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcSystemFurnitureElementTypeEnum.NULL);
            return true;
        }
        // ".." gives a Value entry of NOTDEFINED and returns true, matching the other readers that
        // handle this case.
        if (data == "..")
        {
            result = new Entry<Ifc4x3Add2.IfcSystemFurnitureElementTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcSystemFurnitureElementTypeEnum.NOTDEFINED);
            return true;
        }

        // Unknown names yield an Invalid entry and a false return; known names yield a Value
        // entry.
        bool success = Enum.TryParse(data.Trim('.'), out Ifc4x3Add2.IfcSystemFurnitureElementTypeEnum pValue);
        result = new Entry<Ifc4x3Add2.IfcSystemFurnitureElementTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, pValue);
        return success;
    }
}
