/*
 * Converts Entry values that wrap IFC4 enumerations to and from their text tokens, as extension
 * methods on ImportIO, with one reader and one writer per enumeration. Each reader trims the
 * input. It maps "$" and "INLINE(-1)" to a Null entry and "*" to an Inheritance entry. Any other
 * token has its surrounding dots stripped and goes to Enum.TryParse, which marks the entry Value
 * or Invalid. Most readers also accept ".." as the NOTDEFINED member. The writers reverse this:
 * Inheritance gives "*", Null or a Value whose underlying number is 0 gives "$", any other Value
 * gives the member between dots, and anything else gives "ERROR".
 */
namespace NotIfc
{
    using System;
    using NotIfc.Ifc4;

    public static partial class ImportIO
    {
        /// <summary>
        /// Writes a flow meter type entry as a token. The switch is on the entry's state flag, not
        /// on the enum value, so a Null or Inheritance entry gives "$" or "*" whatever member it
        /// holds.
        /// </summary>
        public static string ToIfcString(this Entry<NotIfc.Ifc4.IfcFlowMeterTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Inheritance:
                    {
                        return "*";
                    }

                case DataEntry.Null:
                    {
                        return "$";
                    }

                case DataEntry.Value:
                    {
                        // A Value entry whose underlying number is 0 is written as "$", exactly
                        // like a Null entry. Reading "$" back yields state Null, not Value, so an
                        // enum value of 0 cannot be written by name.
                        if (data.Value == 0)
                        {
                            return "$";
                        }

                        // Enum.ToString yields the member name for a defined value and the decimal
                        // number otherwise. An undefined value such as 42 would therefore come out
                        // as ".42.".
                        return "." + data.Value.ToString() + ".";
                    }

                // Invalid entries, and any state value outside the four named ones, produce the
                // literal "ERROR" instead of throwing. A caller that needs a well-formed token has
                // to check for it.
                case DataEntry.Invalid:
                default:
                    {
                        return "ERROR";
                    }
            }
        }

        /// <summary>
        /// Parses one token into a footing type entry. The bool result reports success, and the out
        /// entry is assigned on every path, with state Invalid when parsing fails. Calling it on a
        /// null string throws, because Trim is the first call.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4.IfcFootingTypeEnum> result)
        {
            // Surrounding whitespace is removed before any comparison, so " * " counts as "*". The
            // string comparisons that follow are exact and case-sensitive, so "inline(-1)" does
            // not match.
            data = data.Trim();
            // Both spellings give a Null entry. The NULL member only fills the value slot, because
            // the state flag is what marks the field as absent.
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<NotIfc.Ifc4.IfcFootingTypeEnum>(DataEntry.Null, NotIfc.Ifc4.IfcFootingTypeEnum.NULL);
                return true;
            }
            else if (data == "*")
            {
                // Inheritance entries also carry NULL as their value. The writer returns "*" for
                // this state without looking at the value.
                result = new Entry<NotIfc.Ifc4.IfcFootingTypeEnum>(DataEntry.Inheritance, NotIfc.Ifc4.IfcFootingTypeEnum.NULL);
                return true;
            }
            else if (data == "..")
            {
                // ".." needs its own branch because trimming the dots leaves an empty string,
                // which Enum.TryParse rejects. Here it becomes a Value entry holding NOTDEFINED,
                // which the writer later emits as ".NOTDEFINED." if its number is nonzero, not as
                // "..".
                result = new Entry<NotIfc.Ifc4.IfcFootingTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcFootingTypeEnum.NOTDEFINED);
                return true;
            }
            else
            {
                // Trim with a dot array removes every leading and trailing dot, so ".X." and "..X"
                // both become "X". This overload of Enum.TryParse is case-sensitive and also
                // accepts numeric text such as "7", even when no member has that value.
                var resultSucess = Enum.TryParse<NotIfc.Ifc4.IfcFootingTypeEnum>(data.Trim(new char[] { '.' }), out var item);
                // On failure Enum.TryParse leaves item at default, the value 0. An Invalid entry
                // therefore still carries a value, and only the state flag says it is unusable.
                result = new Entry<NotIfc.Ifc4.IfcFootingTypeEnum>(resultSucess ? DataEntry.Value : DataEntry.Invalid, item);
                return resultSucess;
            }
        }

        /// <summary>
        /// Inverse of the footing reader above. A token read by it as "*", "$" or ".X." comes back
        /// as the same text, except that "INLINE(-1)" is written as "$" and a member with number 0
        /// is also written as "$".
        /// </summary>
        public static string ToIfcString(this Entry<NotIfc.Ifc4.IfcFootingTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Inheritance:
                    {
                        return "*";
                    }

                case DataEntry.Null:
                    {
                        return "$";
                    }

                case DataEntry.Value:
                    {
                        // Comparing the enum against literal 0 checks its underlying number, not
                        // any particular member name. Whichever member has number 0 is output as
                        // the absent marker.
                        if (data.Value == 0)
                        {
                            return "$";
                        }

                        return "." + data.Value.ToString() + ".";
                    }

                // A reader failure produces an Invalid entry, and this branch turns it into
                // "ERROR", so an unparseable token does not survive a read-write round trip.
                case DataEntry.Invalid:
                default:
                    {
                        return "ERROR";
                    }
            }
        }

        /// <summary>
        /// Reads a furniture type token. Order matters: the "$", "INLINE(-1)", "*" and ".." checks
        /// run before the dot-trimming parse, because trimming dots from ".." would leave "" and
        /// make the parse fail.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4.IfcFurnitureTypeEnum> result)
        {
            // Without this trim, a token such as " .X. " would keep its spaces after the dot trim
            // and fail the exact "$" and "*" comparisons.
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<NotIfc.Ifc4.IfcFurnitureTypeEnum>(DataEntry.Null, NotIfc.Ifc4.IfcFurnitureTypeEnum.NULL);
                return true;
            }
            else if (data == "*")
            {
                result = new Entry<NotIfc.Ifc4.IfcFurnitureTypeEnum>(DataEntry.Inheritance, NotIfc.Ifc4.IfcFurnitureTypeEnum.NULL);
                return true;
            }
            else if (data == "..")
            {
                // A bare pair of dots is taken as NOTDEFINED and reported as success, although
                // Enum.TryParse would reject the empty string left after trimming.
                result = new Entry<NotIfc.Ifc4.IfcFurnitureTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcFurnitureTypeEnum.NOTDEFINED);
                return true;
            }
            else
            {
                // Example trace: ".X." is trimmed to "X"; if the enum has a member X, item holds
                // it and resultSucess is true; otherwise item is 0 and resultSucess is false.
                var resultSucess = Enum.TryParse<NotIfc.Ifc4.IfcFurnitureTypeEnum>(data.Trim(new char[] { '.' }), out var item);
                result = new Entry<NotIfc.Ifc4.IfcFurnitureTypeEnum>(resultSucess ? DataEntry.Value : DataEntry.Invalid, item);
                return resultSucess;
            }
        }

        /// <summary>
        /// Writes a furniture type entry. For state Value with a nonzero member named N the result
        /// is ".N."; for state Null it is "$" whatever member the entry holds.
        /// </summary>
        public static string ToIfcString(this Entry<NotIfc.Ifc4.IfcFurnitureTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Inheritance:
                    {
                        return "*";
                    }

                case DataEntry.Null:
                    {
                        return "$";
                    }

                case DataEntry.Value:
                    {
                        // Value 0 is folded into "$" here. That matches the reader only when the
                        // member with number 0 is the one used for absent data; otherwise that
                        // member is lost as Null on re-read.
                        if (data.Value == 0)
                        {
                            return "$";
                        }

                        return "." + data.Value.ToString() + ".";
                    }

                case DataEntry.Invalid:
                default:
                    {
                        return "ERROR";
                    }
            }
        }

        /// <summary>
        /// Reads a geographic element type token. It returns true for the three marker tokens and
        /// for any text Enum.TryParse accepts, and false only when the parse fails, for example on
        /// ".", which trims to "".
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4.IfcGeographicElementTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<NotIfc.Ifc4.IfcGeographicElementTypeEnum>(DataEntry.Null, NotIfc.Ifc4.IfcGeographicElementTypeEnum.NULL);
                return true;
            }
            else if (data == "*")
            {
                result = new Entry<NotIfc.Ifc4.IfcGeographicElementTypeEnum>(DataEntry.Inheritance, NotIfc.Ifc4.IfcGeographicElementTypeEnum.NULL);
                return true;
            }
            else if (data == "..")
            {
                // The ".." form maps to NOTDEFINED with state Value, so it counts as real data
                // rather than as absent.
                result = new Entry<NotIfc.Ifc4.IfcGeographicElementTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcGeographicElementTypeEnum.NOTDEFINED);
                return true;
            }
            else
            {
                // Because only dots are trimmed here, inner text must match a member name exactly,
                // in case as well. Lower-case ".x." fails when the member is "X".
                var resultSucess = Enum.TryParse<NotIfc.Ifc4.IfcGeographicElementTypeEnum>(data.Trim(new char[] { '.' }), out var item);
                result = new Entry<NotIfc.Ifc4.IfcGeographicElementTypeEnum>(resultSucess ? DataEntry.Value : DataEntry.Invalid, item);
                return resultSucess;
            }
        }

        /// <summary>
        /// Writes a geographic element type entry. The order of the checks inside the Value case
        /// means that a 0 value never reaches the dotted form.
        /// </summary>
        public static string ToIfcString(this Entry<NotIfc.Ifc4.IfcGeographicElementTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Inheritance:
                    {
                        return "*";
                    }

                case DataEntry.Null:
                    {
                        return "$";
                    }

                case DataEntry.Value:
                    {
                        // With underlying number 0 the output is "$". Any other value, defined or
                        // not, goes through ToString and gets dots on both sides.
                        if (data.Value == 0)
                        {
                            return "$";
                        }

                        return "." + data.Value.ToString() + ".";
                    }

                case DataEntry.Invalid:
                default:
                    {
                        return "ERROR";
                    }
            }
        }

        /// <summary>
        /// Reads a geometric projection token into an entry. The out parameter is set on every
        /// branch before return, so callers may read it even when false comes back.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4.IfcGeometricProjectionEnum> result)
        {
            data = data.Trim();
            // "INLINE(-1)" is matched only in this exact form after trimming. Other INLINE forms
            // fall through to Enum.TryParse and, unless it accepts them, end as Invalid.
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<NotIfc.Ifc4.IfcGeometricProjectionEnum>(DataEntry.Null, NotIfc.Ifc4.IfcGeometricProjectionEnum.NULL);
                return true;
            }
            else if (data == "*")
            {
                result = new Entry<NotIfc.Ifc4.IfcGeometricProjectionEnum>(DataEntry.Inheritance, NotIfc.Ifc4.IfcGeometricProjectionEnum.NULL);
                return true;
            }
            else if (data == "..")
            {
                // NOTDEFINED for ".." is the only value this reader sets directly; every other
                // member comes from Enum.TryParse.
                result = new Entry<NotIfc.Ifc4.IfcGeometricProjectionEnum>(DataEntry.Value, NotIfc.Ifc4.IfcGeometricProjectionEnum.NOTDEFINED);
                return true;
            }
            else
            {
                // A token like ".5." trims to "5", which Enum.TryParse accepts as the number 5, so
                // the result is a Value entry even if the enum defines no member with that number.
                var resultSucess = Enum.TryParse<NotIfc.Ifc4.IfcGeometricProjectionEnum>(data.Trim(new char[] { '.' }), out var item);
                result = new Entry<NotIfc.Ifc4.IfcGeometricProjectionEnum>(resultSucess ? DataEntry.Value : DataEntry.Invalid, item);
                return resultSucess;
            }
        }

        /// <summary>
        /// Writes a geometric projection entry. An Invalid entry yields "ERROR", so the output is a
        /// usable token only for the Inheritance, Null and Value states.
        /// </summary>
        public static string ToIfcString(this Entry<NotIfc.Ifc4.IfcGeometricProjectionEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Inheritance:
                    {
                        return "*";
                    }

                case DataEntry.Null:
                    {
                        return "$";
                    }

                case DataEntry.Value:
                    {
                        if (data.Value == 0)
                        {
                            return "$";
                        }

                        // Concatenation puts one dot on each side of the enum's ToString result,
                        // the same shape the reader strips with Trim.
                        return "." + data.Value.ToString() + ".";
                    }

                case DataEntry.Invalid:
                default:
                    {
                        return "ERROR";
                    }
            }
        }

        /// <summary>
        /// Unlike most readers here, this one has no ".." branch. ".." trims to the empty string,
        /// Enum.TryParse fails, and the method returns false with an Invalid entry holding 0.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4.IfcGlobalOrLocalEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                // As elsewhere, the absent markers "$" and "INLINE(-1)" both succeed with the NULL
                // member as placeholder.
                result = new Entry<NotIfc.Ifc4.IfcGlobalOrLocalEnum>(DataEntry.Null, NotIfc.Ifc4.IfcGlobalOrLocalEnum.NULL);
                return true;
            }
            else if (data == "*")
            {
                result = new Entry<NotIfc.Ifc4.IfcGlobalOrLocalEnum>(DataEntry.Inheritance, NotIfc.Ifc4.IfcGlobalOrLocalEnum.NULL);
                return true;
            }
            else
            {
                // Every token other than the three markers ends here. Surrounding dots are
                // optional, since "X" and ".X." trim to the same text.
                var resultSucess = Enum.TryParse<NotIfc.Ifc4.IfcGlobalOrLocalEnum>(data.Trim(new char[] { '.' }), out var item);
                result = new Entry<NotIfc.Ifc4.IfcGlobalOrLocalEnum>(resultSucess ? DataEntry.Value : DataEntry.Invalid, item);
                return resultSucess;
            }
        }

        /// <summary>
        /// Writes a global-or-local entry. A NOTDEFINED-like value never has a ".." form in the
        /// writers; a Value entry is always written by name or number unless it is 0.
        /// </summary>
        public static string ToIfcString(this Entry<NotIfc.Ifc4.IfcGlobalOrLocalEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Inheritance:
                    {
                        return "*";
                    }

                case DataEntry.Null:
                    {
                        return "$";
                    }

                case DataEntry.Value:
                    {
                        // An entry holding number 0 in state Value becomes "$" and is read back as
                        // state Null, so the state does not survive a round trip for that value.
                        if (data.Value == 0)
                        {
                            return "$";
                        }

                        return "." + data.Value.ToString() + ".";
                    }

                case DataEntry.Invalid:
                default:
                    {
                        return "ERROR";
                    }
            }
        }

        /// <summary>
        /// Reads a grid type token. The four plain string checks run before the parse, so a token
        /// like "*" never reaches Enum.TryParse.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4.IfcGridTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<NotIfc.Ifc4.IfcGridTypeEnum>(DataEntry.Null, NotIfc.Ifc4.IfcGridTypeEnum.NULL);
                return true;
            }
            else if (data == "*")
            {
                result = new Entry<NotIfc.Ifc4.IfcGridTypeEnum>(DataEntry.Inheritance, NotIfc.Ifc4.IfcGridTypeEnum.NULL);
                return true;
            }
            else if (data == "..")
            {
                // The same ".." shortcut as the other TypeEnum readers: success with NOTDEFINED.
                result = new Entry<NotIfc.Ifc4.IfcGridTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcGridTypeEnum.NOTDEFINED);
                return true;
            }
            else
            {
                // Trimming runs on the already whitespace-trimmed text, so only dots at the ends
                // are removed; inner spaces and dots stay and usually make Enum.TryParse fail.
                var resultSucess = Enum.TryParse<NotIfc.Ifc4.IfcGridTypeEnum>(data.Trim(new char[] { '.' }), out var item);
                result = new Entry<NotIfc.Ifc4.IfcGridTypeEnum>(resultSucess ? DataEntry.Value : DataEntry.Invalid, item);
                return resultSucess;
            }
        }

        /// <summary>
        /// Writes a grid type entry. Example trace: state Inheritance holding any member returns
        /// "*"; state Value holding a member whose number is 3 and name is N returns ".N.".
        /// </summary>
        public static string ToIfcString(this Entry<NotIfc.Ifc4.IfcGridTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Inheritance:
                    {
                        return "*";
                    }

                case DataEntry.Null:
                    {
                        return "$";
                    }

                case DataEntry.Value:
                    {
                        // Zero is checked before formatting, so the dotted output never has number
                        // 0 inside it.
                        if (data.Value == 0)
                        {
                            return "$";
                        }

                        return "." + data.Value.ToString() + ".";
                    }

                case DataEntry.Invalid:
                default:
                    {
                        return "ERROR";
                    }
            }
        }

        /// <summary>
        /// Reads a heat exchanger type token and reports whether it was recognised. Invalid results
        /// still come back as an entry, so callers can keep the state rather than drop the field.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4.IfcHeatExchangerTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<NotIfc.Ifc4.IfcHeatExchangerTypeEnum>(DataEntry.Null, NotIfc.Ifc4.IfcHeatExchangerTypeEnum.NULL);
                return true;
            }
            else if (data == "*")
            {
                result = new Entry<NotIfc.Ifc4.IfcHeatExchangerTypeEnum>(DataEntry.Inheritance, NotIfc.Ifc4.IfcHeatExchangerTypeEnum.NULL);
                return true;
            }
            else if (data == "..")
            {
                // ".." gives a Value entry with NOTDEFINED and returns true.
                result = new Entry<NotIfc.Ifc4.IfcHeatExchangerTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcHeatExchangerTypeEnum.NOTDEFINED);
                return true;
            }
            else
            {
                // If Enum.TryParse fails, the entry takes state Invalid and the method returns
                // false. That Invalid state is what the writer later turns into "ERROR".
                var resultSucess = Enum.TryParse<NotIfc.Ifc4.IfcHeatExchangerTypeEnum>(data.Trim(new char[] { '.' }), out var item);
                result = new Entry<NotIfc.Ifc4.IfcHeatExchangerTypeEnum>(resultSucess ? DataEntry.Value : DataEntry.Invalid, item);
                return resultSucess;
            }
        }

        /// <summary>
        /// Writes a heat exchanger type entry. It gives "*" for Inheritance, "$" for Null and for a
        /// Value of 0, the dotted ToString text for other values, and "ERROR" otherwise.
        /// </summary>
        public static string ToIfcString(this Entry<NotIfc.Ifc4.IfcHeatExchangerTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Inheritance:
                    {
                        return "*";
                    }

                case DataEntry.Null:
                    {
                        return "$";
                    }

                case DataEntry.Value:
                    {
                        // Reading "$" gives a Null entry, so a Value entry with number 0 written
                        // here comes back Null.
                        if (data.Value == 0)
                        {
                            return "$";
                        }

                        return "." + data.Value.ToString() + ".";
                    }

                case DataEntry.Invalid:
                default:
                    {
                        return "ERROR";
                    }
            }
        }

        /// <summary>
        /// Reads a humidifier type token. A null input string throws when Trim is called, so
        /// callers must pass at least an empty string, which ends as Invalid.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4.IfcHumidifierTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<NotIfc.Ifc4.IfcHumidifierTypeEnum>(DataEntry.Null, NotIfc.Ifc4.IfcHumidifierTypeEnum.NULL);
                return true;
            }
            else if (data == "*")
            {
                result = new Entry<NotIfc.Ifc4.IfcHumidifierTypeEnum>(DataEntry.Inheritance, NotIfc.Ifc4.IfcHumidifierTypeEnum.NULL);
                return true;
            }
            else if (data == "..")
            {
                // ".." becomes NOTDEFINED in state Value, so writing this entry back gives
                // ".NOTDEFINED." rather than "..", unless that member's number is 0.
                result = new Entry<NotIfc.Ifc4.IfcHumidifierTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcHumidifierTypeEnum.NOTDEFINED);
                return true;
            }
            else
            {
                // Example: "..X.." trims to "X"; if X is a member, the result is a Value entry
                // with return true, else an Invalid entry holding 0 with return false.
                var resultSucess = Enum.TryParse<NotIfc.Ifc4.IfcHumidifierTypeEnum>(data.Trim(new char[] { '.' }), out var item);
                result = new Entry<NotIfc.Ifc4.IfcHumidifierTypeEnum>(resultSucess ? DataEntry.Value : DataEntry.Invalid, item);
                return resultSucess;
            }
        }

        /// <summary>
        /// Writes a humidifier type entry. It returns "ERROR" for Invalid and for any unlisted
        /// state value rather than throwing.
        /// </summary>
        public static string ToIfcString(this Entry<NotIfc.Ifc4.IfcHumidifierTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Inheritance:
                    {
                        return "*";
                    }

                case DataEntry.Null:
                    {
                        return "$";
                    }

                case DataEntry.Value:
                    {
                        // The zero test makes a 0 value indistinguishable from a Null entry in the
                        // output.
                        if (data.Value == 0)
                        {
                            return "$";
                        }

                        return "." + data.Value.ToString() + ".";
                    }

                case DataEntry.Invalid:
                default:
                    {
                        return "ERROR";
                    }
            }
        }

        /// <summary>
        /// Reads an interceptor type token. The marker checks are exact string matches on the
        /// trimmed text, so "$ " matches but "$$" does not and goes on to the parse.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4.IfcInterceptorTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<NotIfc.Ifc4.IfcInterceptorTypeEnum>(DataEntry.Null, NotIfc.Ifc4.IfcInterceptorTypeEnum.NULL);
                return true;
            }
            else if (data == "*")
            {
                result = new Entry<NotIfc.Ifc4.IfcInterceptorTypeEnum>(DataEntry.Inheritance, NotIfc.Ifc4.IfcInterceptorTypeEnum.NULL);
                return true;
            }
            else if (data == "..")
            {
                // The ".." case returns true with NOTDEFINED, which Enum.TryParse alone could not
                // produce from the empty trimmed string.
                result = new Entry<NotIfc.Ifc4.IfcInterceptorTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcInterceptorTypeEnum.NOTDEFINED);
                return true;
            }
            else
            {
                // Enum.TryParse without an ignoreCase argument is case-sensitive, so token case
                // must match the member names.
                var resultSucess = Enum.TryParse<NotIfc.Ifc4.IfcInterceptorTypeEnum>(data.Trim(new char[] { '.' }), out var item);
                result = new Entry<NotIfc.Ifc4.IfcInterceptorTypeEnum>(resultSucess ? DataEntry.Value : DataEntry.Invalid, item);
                return resultSucess;
            }
        }

        /// <summary>
        /// Writes an interceptor type entry. An entry read from "INLINE(-1)" is in state Null, so
        /// it is written as "$", not in its original form.
        /// </summary>
        public static string ToIfcString(this Entry<NotIfc.Ifc4.IfcInterceptorTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Inheritance:
                    {
                        return "*";
                    }

                case DataEntry.Null:
                    {
                        return "$";
                    }

                case DataEntry.Value:
                    {
                        // Any Value entry with underlying number 0 is written as "$", which the
                        // reader turns into state Null.
                        if (data.Value == 0)
                        {
                            return "$";
                        }

                        return "." + data.Value.ToString() + ".";
                    }

                case DataEntry.Invalid:
                default:
                    {
                        return "ERROR";
                    }
            }
        }

        /// <summary>
        /// Reads an internal-or-external token. It returns true for "$", "INLINE(-1)", "*" and
        /// "..", true for any text Enum.TryParse accepts, and false otherwise.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4.IfcInternalOrExternalEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<NotIfc.Ifc4.IfcInternalOrExternalEnum>(DataEntry.Null, NotIfc.Ifc4.IfcInternalOrExternalEnum.NULL);
                return true;
            }
            else if (data == "*")
            {
                result = new Entry<NotIfc.Ifc4.IfcInternalOrExternalEnum>(DataEntry.Inheritance, NotIfc.Ifc4.IfcInternalOrExternalEnum.NULL);
                return true;
            }
            else if (data == "..")
            {
                // ".." is mapped directly to NOTDEFINED with state Value.
                result = new Entry<NotIfc.Ifc4.IfcInternalOrExternalEnum>(DataEntry.Value, NotIfc.Ifc4.IfcInternalOrExternalEnum.NOTDEFINED);
                return true;
            }
            else
            {
                // A numeric token such as ".2." is accepted as the number 2 even if no member has
                // it, and the writer would then emit ".2." from ToString.
                var resultSucess = Enum.TryParse<NotIfc.Ifc4.IfcInternalOrExternalEnum>(data.Trim(new char[] { '.' }), out var item);
                result = new Entry<NotIfc.Ifc4.IfcInternalOrExternalEnum>(resultSucess ? DataEntry.Value : DataEntry.Invalid, item);
                return resultSucess;
            }
        }

        /// <summary>
        /// Writes an internal-or-external entry. The output depends on the state flag first and the
        /// value second; only the Value state looks at the value.
        /// </summary>
        public static string ToIfcString(this Entry<NotIfc.Ifc4.IfcInternalOrExternalEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Inheritance:
                    {
                        return "*";
                    }

                case DataEntry.Null:
                    {
                        return "$";
                    }

                case DataEntry.Value:
                    {
                        // Number 0 is written as the absent marker here, not by name.
                        if (data.Value == 0)
                        {
                            return "$";
                        }

                        return "." + data.Value.ToString() + ".";
                    }

                case DataEntry.Invalid:
                default:
                    {
                        return "ERROR";
                    }
            }
        }

        /// <summary>
        /// Reads an inventory type token. The entry's state records which path was taken: Null,
        /// Inheritance, Value (including "..") or Invalid.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4.IfcInventoryTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<NotIfc.Ifc4.IfcInventoryTypeEnum>(DataEntry.Null, NotIfc.Ifc4.IfcInventoryTypeEnum.NULL);
                return true;
            }
            else if (data == "*")
            {
                result = new Entry<NotIfc.Ifc4.IfcInventoryTypeEnum>(DataEntry.Inheritance, NotIfc.Ifc4.IfcInventoryTypeEnum.NULL);
                return true;
            }
            else if (data == "..")
            {
                // Treating ".." as NOTDEFINED keeps such tokens from being flagged Invalid, since
                // trimming would leave nothing to parse.
                result = new Entry<NotIfc.Ifc4.IfcInventoryTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcInventoryTypeEnum.NOTDEFINED);
                return true;
            }
            else
            {
                // Both ends lose all their dots, so "...X" is accepted the same as ".X.".
                var resultSucess = Enum.TryParse<NotIfc.Ifc4.IfcInventoryTypeEnum>(data.Trim(new char[] { '.' }), out var item);
                result = new Entry<NotIfc.Ifc4.IfcInventoryTypeEnum>(resultSucess ? DataEntry.Value : DataEntry.Invalid, item);
                return resultSucess;
            }
        }

        /// <summary>
        /// Writes an inventory type entry. Example: a Value entry holding NOTDEFINED with nonzero
        /// number gives ".NOTDEFINED.", which this file's reader parses back to the same Value
        /// entry.
        /// </summary>
        public static string ToIfcString(this Entry<NotIfc.Ifc4.IfcInventoryTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Inheritance:
                    {
                        return "*";
                    }

                case DataEntry.Null:
                    {
                        return "$";
                    }

                case DataEntry.Value:
                    {
                        // When the value is 0 the output is "$", so state Value is not kept for
                        // that value.
                        if (data.Value == 0)
                        {
                            return "$";
                        }

                        return "." + data.Value.ToString() + ".";
                    }

                case DataEntry.Invalid:
                default:
                    {
                        return "ERROR";
                    }
            }
        }

        /// <summary>
        /// Reads a junction box type token. Each branch sets the out entry before returning, and
        /// only the final parse branch can return false.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4.IfcJunctionBoxTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<NotIfc.Ifc4.IfcJunctionBoxTypeEnum>(DataEntry.Null, NotIfc.Ifc4.IfcJunctionBoxTypeEnum.NULL);
                return true;
            }
            else if (data == "*")
            {
                result = new Entry<NotIfc.Ifc4.IfcJunctionBoxTypeEnum>(DataEntry.Inheritance, NotIfc.Ifc4.IfcJunctionBoxTypeEnum.NULL);
                return true;
            }
            else if (data == "..")
            {
                // ".." yields NOTDEFINED with a true result.
                result = new Entry<NotIfc.Ifc4.IfcJunctionBoxTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcJunctionBoxTypeEnum.NOTDEFINED);
                return true;
            }
            else
            {
                // If the trimmed text is empty, as for ".", Enum.TryParse fails and the entry is
                // Invalid with value 0.
                var resultSucess = Enum.TryParse<NotIfc.Ifc4.IfcJunctionBoxTypeEnum>(data.Trim(new char[] { '.' }), out var item);
                result = new Entry<NotIfc.Ifc4.IfcJunctionBoxTypeEnum>(resultSucess ? DataEntry.Value : DataEntry.Invalid, item);
                return resultSucess;
            }
        }

        /// <summary>
        /// Writes a junction box type entry. A Value entry read from ".." comes out as the dotted
        /// NOTDEFINED name unless its number is 0.
        /// </summary>
        public static string ToIfcString(this Entry<NotIfc.Ifc4.IfcJunctionBoxTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Inheritance:
                    {
                        return "*";
                    }

                case DataEntry.Null:
                    {
                        return "$";
                    }

                case DataEntry.Value:
                    {
                        // Zero is output as "$" before any ToString call.
                        if (data.Value == 0)
                        {
                            return "$";
                        }

                        return "." + data.Value.ToString() + ".";
                    }

                case DataEntry.Invalid:
                default:
                    {
                        return "ERROR";
                    }
            }
        }

        /// <summary>
        /// Reads a knot type token. There is no ".." branch here, so ".." fails the parse and gives
        /// an Invalid entry with a false result.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4.IfcKnotType> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<NotIfc.Ifc4.IfcKnotType>(DataEntry.Null, NotIfc.Ifc4.IfcKnotType.NULL);
                return true;
            }
            else if (data == "*")
            {
                result = new Entry<NotIfc.Ifc4.IfcKnotType>(DataEntry.Inheritance, NotIfc.Ifc4.IfcKnotType.NULL);
                return true;
            }
            else
            {
                // Any token other than the markers is parsed only after its surrounding dots are
                // removed, so ".X." and "X" give the same result.
                var resultSucess = Enum.TryParse<NotIfc.Ifc4.IfcKnotType>(data.Trim(new char[] { '.' }), out var item);
                result = new Entry<NotIfc.Ifc4.IfcKnotType>(resultSucess ? DataEntry.Value : DataEntry.Invalid, item);
                return resultSucess;
            }
        }

        /// <summary>
        /// Writes a knot type entry. It returns "*" for Inheritance, "$" for Null, and "ERROR" for
        /// Invalid or unknown states.
        /// </summary>
        public static string ToIfcString(this Entry<NotIfc.Ifc4.IfcKnotType> data)
        {
            switch (data.Data)
            {
                case DataEntry.Inheritance:
                    {
                        return "*";
                    }

                case DataEntry.Null:
                    {
                        return "$";
                    }

                case DataEntry.Value:
                    {
                        // A Value with underlying number 0 is output as "$", which reads back as
                        // state Null.
                        if (data.Value == 0)
                        {
                            return "$";
                        }

                        return "." + data.Value.ToString() + ".";
                    }

                case DataEntry.Invalid:
                default:
                    {
                        return "ERROR";
                    }
            }
        }

        /// <summary>
        /// Reads a labor resource type token. The marker checks come first so that "*", "$" and
        /// ".." never reach Enum.TryParse.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4.IfcLaborResourceTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<NotIfc.Ifc4.IfcLaborResourceTypeEnum>(DataEntry.Null, NotIfc.Ifc4.IfcLaborResourceTypeEnum.NULL);
                return true;
            }
            else if (data == "*")
            {
                result = new Entry<NotIfc.Ifc4.IfcLaborResourceTypeEnum>(DataEntry.Inheritance, NotIfc.Ifc4.IfcLaborResourceTypeEnum.NULL);
                return true;
            }
            else if (data == "..")
            {
                // ".." gives the NOTDEFINED member with state Value and returns true.
                result = new Entry<NotIfc.Ifc4.IfcLaborResourceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcLaborResourceTypeEnum.NOTDEFINED);
                return true;
            }
            else
            {
                // The case-sensitive parse means ".x." fails for a member named "X", giving an
                // Invalid entry holding 0.
                var resultSucess = Enum.TryParse<NotIfc.Ifc4.IfcLaborResourceTypeEnum>(data.Trim(new char[] { '.' }), out var item);
                result = new Entry<NotIfc.Ifc4.IfcLaborResourceTypeEnum>(resultSucess ? DataEntry.Value : DataEntry.Invalid, item);
                return resultSucess;
            }
        }

        /// <summary>
        /// Writes a labor resource type entry. The Invalid state from a failed read becomes "ERROR"
        /// here.
        /// </summary>
        public static string ToIfcString(this Entry<NotIfc.Ifc4.IfcLaborResourceTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Inheritance:
                    {
                        return "*";
                    }

                case DataEntry.Null:
                    {
                        return "$";
                    }

                case DataEntry.Value:
                    {
                        // Value entries with number 0 are written as "$" instead of by name.
                        if (data.Value == 0)
                        {
                            return "$";
                        }

                        return "." + data.Value.ToString() + ".";
                    }

                case DataEntry.Invalid:
                default:
                    {
                        return "ERROR";
                    }
            }
        }

        /// <summary>
        /// Reads a lamp type token. Leading and trailing whitespace is ignored, so " .X. " is
        /// handled like ".X.".
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4.IfcLampTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<NotIfc.Ifc4.IfcLampTypeEnum>(DataEntry.Null, NotIfc.Ifc4.IfcLampTypeEnum.NULL);
                return true;
            }
            else if (data == "*")
            {
                result = new Entry<NotIfc.Ifc4.IfcLampTypeEnum>(DataEntry.Inheritance, NotIfc.Ifc4.IfcLampTypeEnum.NULL);
                return true;
            }
            else if (data == "..")
            {
                // ".." maps to NOTDEFINED and counts as a successful read.
                result = new Entry<NotIfc.Ifc4.IfcLampTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcLampTypeEnum.NOTDEFINED);
                return true;
            }
            else
            {
                // Text that Enum.TryParse accepts, including a bare number, gives a Value entry;
                // anything else gives an Invalid entry holding 0.
                var resultSucess = Enum.TryParse<NotIfc.Ifc4.IfcLampTypeEnum>(data.Trim(new char[] { '.' }), out var item);
                result = new Entry<NotIfc.Ifc4.IfcLampTypeEnum>(resultSucess ? DataEntry.Value : DataEntry.Invalid, item);
                return resultSucess;
            }
        }

        /// <summary>
        /// Writes a lamp type entry. Example: state Null with any member gives "$", and state Value
        /// with a nonzero member N gives ".N.".
        /// </summary>
        public static string ToIfcString(this Entry<NotIfc.Ifc4.IfcLampTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Inheritance:
                    {
                        return "*";
                    }

                case DataEntry.Null:
                    {
                        return "$";
                    }

                case DataEntry.Value:
                    {
                        // The 0 check means a Value entry and a Null entry give the same text when
                        // the value's number is 0.
                        if (data.Value == 0)
                        {
                            return "$";
                        }

                        return "." + data.Value.ToString() + ".";
                    }

                case DataEntry.Invalid:
                default:
                    {
                        return "ERROR";
                    }
            }
        }

        /// <summary>
        /// Reads a layer set direction token. Like the global-or-local and knot readers, it has no
        /// ".." branch, so ".." ends as Invalid with a false result.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4.IfcLayerSetDirectionEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<NotIfc.Ifc4.IfcLayerSetDirectionEnum>(DataEntry.Null, NotIfc.Ifc4.IfcLayerSetDirectionEnum.NULL);
                return true;
            }
            else if (data == "*")
            {
                result = new Entry<NotIfc.Ifc4.IfcLayerSetDirectionEnum>(DataEntry.Inheritance, NotIfc.Ifc4.IfcLayerSetDirectionEnum.NULL);
                return true;
            }
            else
            {
                // After the marker checks, the token's surrounding dots are removed and the
                // remainder must match a member name or a number exactly.
                var resultSucess = Enum.TryParse<NotIfc.Ifc4.IfcLayerSetDirectionEnum>(data.Trim(new char[] { '.' }), out var item);
                result = new Entry<NotIfc.Ifc4.IfcLayerSetDirectionEnum>(resultSucess ? DataEntry.Value : DataEntry.Invalid, item);
                return resultSucess;
            }
        }

        /// <summary>
        /// Writes a layer set direction entry. The cases follow the same order as the other
        /// writers: Inheritance, Null, Value, then Invalid and any unlisted state.
        /// </summary>
        public static string ToIfcString(this Entry<NotIfc.Ifc4.IfcLayerSetDirectionEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Inheritance:
                    {
                        return "*";
                    }

                case DataEntry.Null:
                    {
                        return "$";
                    }

                case DataEntry.Value:
                    {
                        // A Value entry with number 0 is emitted as "$" and read back as Null.
                        if (data.Value == 0)
                        {
                            return "$";
                        }

                        return "." + data.Value.ToString() + ".";
                    }

                case DataEntry.Invalid:
                default:
                    {
                        return "ERROR";
                    }
            }
        }

        /// <summary>
        /// Reads a light distribution curve token. It returns true for the markers, for "..", and
        /// for any text Enum.TryParse accepts after dot trimming.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4.IfcLightDistributionCurveEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<NotIfc.Ifc4.IfcLightDistributionCurveEnum>(DataEntry.Null, NotIfc.Ifc4.IfcLightDistributionCurveEnum.NULL);
                return true;
            }
            else if (data == "*")
            {
                result = new Entry<NotIfc.Ifc4.IfcLightDistributionCurveEnum>(DataEntry.Inheritance, NotIfc.Ifc4.IfcLightDistributionCurveEnum.NULL);
                return true;
            }
            else if (data == "..")
            {
                // ".." becomes NOTDEFINED in state Value, since trimming dots would leave the
                // empty string and the parse would fail.
                result = new Entry<NotIfc.Ifc4.IfcLightDistributionCurveEnum>(DataEntry.Value, NotIfc.Ifc4.IfcLightDistributionCurveEnum.NOTDEFINED);
                return true;
            }
            else
            {
                // Example: ".N." trims to "N". A defined member N gives a Value entry and true; an
                // unknown name gives Invalid with 0 and false.
                var resultSucess = Enum.TryParse<NotIfc.Ifc4.IfcLightDistributionCurveEnum>(data.Trim(new char[] { '.' }), out var item);
                result = new Entry<NotIfc.Ifc4.IfcLightDistributionCurveEnum>(resultSucess ? DataEntry.Value : DataEntry.Invalid, item);
                return resultSucess;
            }
        }

        /// <summary>
        /// Writes a light distribution curve entry. It gives "*" for Inheritance, "$" for Null, the
        /// dotted ToString text for a nonzero Value, and "ERROR" for anything else.
        /// </summary>
        public static string ToIfcString(this Entry<NotIfc.Ifc4.IfcLightDistributionCurveEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Inheritance:
                    {
                        return "*";
                    }

                case DataEntry.Null:
                    {
                        return "$";
                    }

                case DataEntry.Value:
                    {
                        // Number 0 is output as "$", so that value reads back in state Null rather
                        // than Value.
                        if (data.Value == 0)
                        {
                            return "$";
                        }

                        return "." + data.Value.ToString() + ".";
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
