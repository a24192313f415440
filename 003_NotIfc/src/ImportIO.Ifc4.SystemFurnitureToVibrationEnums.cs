/*
 * Converts between text tokens and Entry wrappers for a run of Ifc4 enumeration types, using
 * TryFromIfcString parsers and ToIfcString writers that are all extension methods on the partial
 * ImportIO class. A parser trims whitespace, maps $ and INLINE(-1) to a Null entry and * to an
 * Inheritance entry, and maps .. to NOTDEFINED for the types that have that branch. Any other
 * token has its surrounding dots stripped and goes to Enum.TryParse, giving a Value entry on
 * success or an Invalid entry and false otherwise. A writer reverses this, choosing by the
 * DataEntry tag: Null gives $, Inheritance gives *, a value is wrapped in dots and anything else
 * gives ERROR. The methods share no state, and each call depends only on its argument.
 */
using NotIfc.Ifc4;
using System;

namespace NotIfc
{
    public static partial class ImportIO
    {
        /// <summary>
        /// Reads one token into an entry for this enum. It returns false only when the token is not
        /// a marker and does not parse as a member, and even then result is filled with an Invalid
        /// entry rather than left unset.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcSystemFurnitureElementTypeEnum> result)
        {
            // Outer whitespace is removed first so the exact comparisons below also match padded
            // tokens such as " $ "; a null string throws here because Trim is called on it.
            data = data.Trim();
            // Only exact matches count, so a token like .$. is not a marker; it falls through to
            // Enum.TryParse and comes back Invalid.
            if (data == "$" || data == "INLINE(-1)")
            {
                // Null and Inheritance entries both carry the NULL member as their value, so
                // callers must read the DataEntry tag, not the value, to tell them apart.
                result = new Entry<IfcSystemFurnitureElementTypeEnum>(DataEntry.Null, IfcSystemFurnitureElementTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcSystemFurnitureElementTypeEnum>(DataEntry.Inheritance, IfcSystemFurnitureElementTypeEnum.NULL);
                return true;
            }
            // This check must come before the dot trimming below: Trim('.') turns .. into an empty
            // string, which Enum.TryParse rejects, so without it an empty enum token would be
            // reported as Invalid instead of NOTDEFINED.
            if (data == "..")
            {
                result = new Entry<IfcSystemFurnitureElementTypeEnum>(DataEntry.Value, IfcSystemFurnitureElementTypeEnum.NOTDEFINED);
                return true;
            }

            // Trim('.') strips every leading and trailing dot, so .NOTDEFINED., NOTDEFINED and
            // ...NOTDEFINED... all reach TryParse as NOTDEFINED, while dots inside the text are
            // kept. The generic TryParse overload used here is case-sensitive, so .notdefined.
            // fails.
            var success = Enum.TryParse(data.Trim('.'), out IfcSystemFurnitureElementTypeEnum r);
            // On failure r holds the enum's zero value, which is stored next to the Invalid tag
            // and carries no parsed meaning.
            result = new Entry<IfcSystemFurnitureElementTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, r);
            return success;
        }

        /// <summary>
        /// Chooses the output from the DataEntry tag first and looks at the value only for Value
        /// entries. Example: " .NOTDEFINED. " parses to Value/NOTDEFINED and writes back as
        /// .NOTDEFINED.; .. parses to the same entry, so it also writes .NOTDEFINED. and not ..
        /// again.
        /// </summary>
        public static string ToIfcString(this Entry<IfcSystemFurnitureElementTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    // A Value entry holding the NULL member is written as $, the same as a Null
                    // entry, so .NULL. read in comes back out as $.
                    if (data.Value == IfcSystemFurnitureElementTypeEnum.NULL)
                        return "$";
                    // The member name from the enum's ToString goes verbatim between the dots, so
                    // renaming a member changes the written token.
                    return "." + data.Value + ".";
                case DataEntry.Invalid:
                // Any tag outside the three handled ones, including Invalid, gives the text ERROR
                // rather than throwing.
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Enum.TryParse also accepts a plain number, so .3. succeeds as a Value entry even when no
        /// member has that number.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcTankTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcTankTypeEnum>(DataEntry.Null, IfcTankTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcTankTypeEnum>(DataEntry.Inheritance, IfcTankTypeEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<IfcTankTypeEnum>(DataEntry.Value, IfcTankTypeEnum.NOTDEFINED);
                return true;
            }

            var success = Enum.TryParse(data.Trim('.'), out IfcTankTypeEnum r);
            result = new Entry<IfcTankTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, r);
            return success;
        }

        /// <summary>
        /// For a Value entry holding a number that is not a defined member, the enum's ToString
        /// gives the digits, so it is written as a dotted number such as .3., which the parser
        /// accepts again.
        /// </summary>
        public static string ToIfcString(this Entry<IfcTankTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    if (data.Value == IfcTankTypeEnum.NULL)
                        return "$";
                    return "." + data.Value + ".";
                case DataEntry.Invalid:
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Enum.TryParse also accepts a comma-separated list of names and combines their values, so
        /// a token such as .A,B. can succeed here if both names are members.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcTaskDurationEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcTaskDurationEnum>(DataEntry.Null, IfcTaskDurationEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcTaskDurationEnum>(DataEntry.Inheritance, IfcTaskDurationEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<IfcTaskDurationEnum>(DataEntry.Value, IfcTaskDurationEnum.NOTDEFINED);
                return true;
            }

            var success = Enum.TryParse(data.Trim('.'), out IfcTaskDurationEnum r);
            result = new Entry<IfcTaskDurationEnum>(success ? DataEntry.Value : DataEntry.Invalid, r);
            return success;
        }

        /// <summary>
        /// Invalid entries come out as ERROR, so the text that failed to parse is not kept and
        /// cannot be written back.
        /// </summary>
        public static string ToIfcString(this Entry<IfcTaskDurationEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    if (data.Value == IfcTaskDurationEnum.NULL)
                        return "$";
                    return "." + data.Value + ".";
                case DataEntry.Invalid:
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Returns true for all three marker tokens even though none of them passed through
        /// Enum.TryParse; the result reports that the token was accepted, not that a member name
        /// was present.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcTaskTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcTaskTypeEnum>(DataEntry.Null, IfcTaskTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcTaskTypeEnum>(DataEntry.Inheritance, IfcTaskTypeEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<IfcTaskTypeEnum>(DataEntry.Value, IfcTaskTypeEnum.NOTDEFINED);
                return true;
            }

            var success = Enum.TryParse(data.Trim('.'), out IfcTaskTypeEnum r);
            result = new Entry<IfcTaskTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, r);
            return success;
        }

        /// <summary>
        /// Null and Inheritance are decided by the tag alone, so the NULL value stored with them is
        /// never consulted.
        /// </summary>
        public static string ToIfcString(this Entry<IfcTaskTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    if (data.Value == IfcTaskTypeEnum.NULL)
                        return "$";
                    return "." + data.Value + ".";
                case DataEntry.Invalid:
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Markers are compared after whitespace trimming but before dot trimming, so " * " is
        /// Inheritance while .*. goes to TryParse and is Invalid.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcTendonAnchorTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcTendonAnchorTypeEnum>(DataEntry.Null, IfcTendonAnchorTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcTendonAnchorTypeEnum>(DataEntry.Inheritance, IfcTendonAnchorTypeEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<IfcTendonAnchorTypeEnum>(DataEntry.Value, IfcTendonAnchorTypeEnum.NOTDEFINED);
                return true;
            }

            var success = Enum.TryParse(data.Trim('.'), out IfcTendonAnchorTypeEnum r);
            result = new Entry<IfcTendonAnchorTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, r);
            return success;
        }

        /// <summary>
        /// Only the Value branch depends on the stored member; two entries with the same value but
        /// different tags write different text.
        /// </summary>
        public static string ToIfcString(this Entry<IfcTendonAnchorTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    if (data.Value == IfcTendonAnchorTypeEnum.NULL)
                        return "$";
                    return "." + data.Value + ".";
                case DataEntry.Invalid:
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// An empty or all-whitespace string trims to empty, matches no marker, and fails in
        /// TryParse, giving Invalid and false.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcTendonTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcTendonTypeEnum>(DataEntry.Null, IfcTendonTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcTendonTypeEnum>(DataEntry.Inheritance, IfcTendonTypeEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<IfcTendonTypeEnum>(DataEntry.Value, IfcTendonTypeEnum.NOTDEFINED);
                return true;
            }

            var success = Enum.TryParse(data.Trim('.'), out IfcTendonTypeEnum r);
            result = new Entry<IfcTendonTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, r);
            return success;
        }

        /// <summary>
        /// The writer adds exactly one dot on each side and the parser strips any number of dots,
        /// so reading a written member token gives back the same Value entry.
        /// </summary>
        public static string ToIfcString(this Entry<IfcTendonTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    if (data.Value == IfcTendonTypeEnum.NULL)
                        return "$";
                    return "." + data.Value + ".";
                case DataEntry.Invalid:
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Has no .. branch, so .. trims to an empty string, TryParse fails, and the result is
        /// Invalid with false; no marker token yields a Value entry here.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcTextPath> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcTextPath>(DataEntry.Null, IfcTextPath.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcTextPath>(DataEntry.Inheritance, IfcTextPath.NULL);
                return true;
            }
            

            // Any named member, NULL included, parses with the Value tag, so .NULL. becomes a
            // Value entry that the writer later emits as $.
            var success = Enum.TryParse(data.Trim('.'), out IfcTextPath r);
            result = new Entry<IfcTextPath>(success ? DataEntry.Value : DataEntry.Invalid, r);
            return success;
        }

        /// <summary>
        /// Every token the matching parser accepts, other than the markers and .NULL., writes back
        /// in dotted form.
        /// </summary>
        public static string ToIfcString(this Entry<IfcTextPath> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    if (data.Value == IfcTextPath.NULL)
                        return "$";
                    return "." + data.Value + ".";
                case DataEntry.Invalid:
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// INLINE(-1) must match exactly with no inner spaces; INLINE( -1 ) is not a marker, goes
        /// to TryParse and fails.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcTimeSeriesDataTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcTimeSeriesDataTypeEnum>(DataEntry.Null, IfcTimeSeriesDataTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcTimeSeriesDataTypeEnum>(DataEntry.Inheritance, IfcTimeSeriesDataTypeEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<IfcTimeSeriesDataTypeEnum>(DataEntry.Value, IfcTimeSeriesDataTypeEnum.NOTDEFINED);
                return true;
            }

            var success = Enum.TryParse(data.Trim('.'), out IfcTimeSeriesDataTypeEnum r);
            result = new Entry<IfcTimeSeriesDataTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, r);
            return success;
        }

        /// <summary>
        /// Every path ends in $, *, ERROR or a dotted token, so the result is never empty.
        /// </summary>
        public static string ToIfcString(this Entry<IfcTimeSeriesDataTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    if (data.Value == IfcTimeSeriesDataTypeEnum.NULL)
                        return "$";
                    return "." + data.Value + ".";
                case DataEntry.Invalid:
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// The out parameter is assigned on every path, as C# requires, so callers may read result
        /// even when the method returns false.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcTransformerTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcTransformerTypeEnum>(DataEntry.Null, IfcTransformerTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcTransformerTypeEnum>(DataEntry.Inheritance, IfcTransformerTypeEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<IfcTransformerTypeEnum>(DataEntry.Value, IfcTransformerTypeEnum.NOTDEFINED);
                return true;
            }

            var success = Enum.TryParse(data.Trim('.'), out IfcTransformerTypeEnum r);
            result = new Entry<IfcTransformerTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, r);
            return success;
        }

        /// <summary>
        /// Null and a Value entry holding NULL both produce $, so the written text cannot tell
        /// those two entries apart.
        /// </summary>
        public static string ToIfcString(this Entry<IfcTransformerTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    if (data.Value == IfcTransformerTypeEnum.NULL)
                        return "$";
                    return "." + data.Value + ".";
                case DataEntry.Invalid:
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Without a .. shortcut, only a member name or number, dotted or bare, or one of the
        /// markers is accepted.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcTransitionCode> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcTransitionCode>(DataEntry.Null, IfcTransitionCode.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcTransitionCode>(DataEntry.Inheritance, IfcTransitionCode.NULL);
                return true;
            }
            

            var success = Enum.TryParse(data.Trim('.'), out IfcTransitionCode r);
            result = new Entry<IfcTransitionCode>(success ? DataEntry.Value : DataEntry.Invalid, r);
            return success;
        }

        /// <summary>
        /// Tokens use the member name exactly as declared, so they match the case-sensitive parse
        /// above.
        /// </summary>
        public static string ToIfcString(this Entry<IfcTransitionCode> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    if (data.Value == IfcTransitionCode.NULL)
                        return "$";
                    return "." + data.Value + ".";
                case DataEntry.Invalid:
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// The .. shortcut applies here, mapping an empty enum token to NOTDEFINED with the Value
        /// tag rather than to a Null entry.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcTransportElementTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcTransportElementTypeEnum>(DataEntry.Null, IfcTransportElementTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcTransportElementTypeEnum>(DataEntry.Inheritance, IfcTransportElementTypeEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<IfcTransportElementTypeEnum>(DataEntry.Value, IfcTransportElementTypeEnum.NOTDEFINED);
                return true;
            }

            var success = Enum.TryParse(data.Trim('.'), out IfcTransportElementTypeEnum r);
            result = new Entry<IfcTransportElementTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, r);
            return success;
        }

        /// <summary>
        /// Its $ and * outputs are read back by the matching parser as Null and Inheritance
        /// entries.
        /// </summary>
        public static string ToIfcString(this Entry<IfcTransportElementTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    if (data.Value == IfcTransportElementTypeEnum.NULL)
                        return "$";
                    return "." + data.Value + ".";
                case DataEntry.Invalid:
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Has no .. branch, so for this type the empty dotted token is rejected as Invalid.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcTrimmingPreference> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcTrimmingPreference>(DataEntry.Null, IfcTrimmingPreference.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcTrimmingPreference>(DataEntry.Inheritance, IfcTrimmingPreference.NULL);
                return true;
            }
            

            var success = Enum.TryParse(data.Trim('.'), out IfcTrimmingPreference r);
            result = new Entry<IfcTrimmingPreference>(success ? DataEntry.Value : DataEntry.Invalid, r);
            return success;
        }

        /// <summary>
        /// Output depends only on the tag and member held by the entry.
        /// </summary>
        public static string ToIfcString(this Entry<IfcTrimmingPreference> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    if (data.Value == IfcTrimmingPreference.NULL)
                        return "$";
                    return "." + data.Value + ".";
                case DataEntry.Invalid:
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// False can only come from the final return; each marker branch exits early with true.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcTubeBundleTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcTubeBundleTypeEnum>(DataEntry.Null, IfcTubeBundleTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcTubeBundleTypeEnum>(DataEntry.Inheritance, IfcTubeBundleTypeEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<IfcTubeBundleTypeEnum>(DataEntry.Value, IfcTubeBundleTypeEnum.NOTDEFINED);
                return true;
            }

            var success = Enum.TryParse(data.Trim('.'), out IfcTubeBundleTypeEnum r);
            result = new Entry<IfcTubeBundleTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, r);
            return success;
        }

        /// <summary>
        /// Invalid and the default label share one return, so a DataEntry tag with no case of its
        /// own also yields ERROR.
        /// </summary>
        public static string ToIfcString(this Entry<IfcTubeBundleTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    if (data.Value == IfcTubeBundleTypeEnum.NULL)
                        return "$";
                    return "." + data.Value + ".";
                case DataEntry.Invalid:
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Surrounding quotes are not removed, so a quoted token such as 'X' reaches TryParse with
        /// its quotes and fails.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcUnitaryControlElementTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcUnitaryControlElementTypeEnum>(DataEntry.Null, IfcUnitaryControlElementTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcUnitaryControlElementTypeEnum>(DataEntry.Inheritance, IfcUnitaryControlElementTypeEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<IfcUnitaryControlElementTypeEnum>(DataEntry.Value, IfcUnitaryControlElementTypeEnum.NOTDEFINED);
                return true;
            }

            var success = Enum.TryParse(data.Trim('.'), out IfcUnitaryControlElementTypeEnum r);
            result = new Entry<IfcUnitaryControlElementTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, r);
            return success;
        }

        /// <summary>
        /// The name is joined with + and no escaping is applied, so the member name appears as-is.
        /// </summary>
        public static string ToIfcString(this Entry<IfcUnitaryControlElementTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    if (data.Value == IfcUnitaryControlElementTypeEnum.NULL)
                        return "$";
                    return "." + data.Value + ".";
                case DataEntry.Invalid:
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// The NOTDEFINED shortcut covers exactly two dots; ... does not match it, trims to an
        /// empty string and comes back Invalid.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcUnitaryEquipmentTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcUnitaryEquipmentTypeEnum>(DataEntry.Null, IfcUnitaryEquipmentTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcUnitaryEquipmentTypeEnum>(DataEntry.Inheritance, IfcUnitaryEquipmentTypeEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<IfcUnitaryEquipmentTypeEnum>(DataEntry.Value, IfcUnitaryEquipmentTypeEnum.NOTDEFINED);
                return true;
            }

            var success = Enum.TryParse(data.Trim('.'), out IfcUnitaryEquipmentTypeEnum r);
            result = new Entry<IfcUnitaryEquipmentTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, r);
            return success;
        }

        /// <summary>
        /// A Value entry whose member is not NULL always gets exactly one dot on each side.
        /// </summary>
        public static string ToIfcString(this Entry<IfcUnitaryEquipmentTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    if (data.Value == IfcUnitaryEquipmentTypeEnum.NULL)
                        return "$";
                    return "." + data.Value + ".";
                case DataEntry.Invalid:
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// With no .. shortcut for units, both .. and ... end up as Invalid entries with false.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcUnitEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcUnitEnum>(DataEntry.Null, IfcUnitEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcUnitEnum>(DataEntry.Inheritance, IfcUnitEnum.NULL);
                return true;
            }
            

            var success = Enum.TryParse(data.Trim('.'), out IfcUnitEnum r);
            result = new Entry<IfcUnitEnum>(success ? DataEntry.Value : DataEntry.Invalid, r);
            return success;
        }

        /// <summary>
        /// Units read from $ or INLINE(-1) carry the Null tag and are written as $, so the
        /// INLINE(-1) form does not survive a round trip.
        /// </summary>
        public static string ToIfcString(this Entry<IfcUnitEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    if (data.Value == IfcUnitEnum.NULL)
                        return "$";
                    return "." + data.Value + ".";
                case DataEntry.Invalid:
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Whitespace inside a name is not removed, so a name containing an inner space fails in
        /// TryParse.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcValveTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcValveTypeEnum>(DataEntry.Null, IfcValveTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcValveTypeEnum>(DataEntry.Inheritance, IfcValveTypeEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<IfcValveTypeEnum>(DataEntry.Value, IfcValveTypeEnum.NOTDEFINED);
                return true;
            }

            var success = Enum.TryParse(data.Trim('.'), out IfcValveTypeEnum r);
            result = new Entry<IfcValveTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, r);
            return success;
        }

        /// <summary>
        /// NOTDEFINED is always spelled out between dots; this writer never emits .. for it.
        /// </summary>
        public static string ToIfcString(this Entry<IfcValveTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    if (data.Value == IfcValveTypeEnum.NULL)
                        return "$";
                    return "." + data.Value + ".";
                case DataEntry.Invalid:
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Applies the same order as the parsers above: whitespace trim, marker checks, the ..
        /// shortcut, then dot trim and a case-sensitive TryParse that gives Value on success or
        /// Invalid with false.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcVibrationIsolatorTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcVibrationIsolatorTypeEnum>(DataEntry.Null, IfcVibrationIsolatorTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcVibrationIsolatorTypeEnum>(DataEntry.Inheritance, IfcVibrationIsolatorTypeEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<IfcVibrationIsolatorTypeEnum>(DataEntry.Value, IfcVibrationIsolatorTypeEnum.NOTDEFINED);
                return true;
            }

            var success = Enum.TryParse(data.Trim('.'), out IfcVibrationIsolatorTypeEnum r);
            result = new Entry<IfcVibrationIsolatorTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, r);
            return success;
        }
    }
}
