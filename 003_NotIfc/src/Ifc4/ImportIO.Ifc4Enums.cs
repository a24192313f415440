/*
 * Converts single enumeration attribute tokens of STEP data to and from Entry values, which pair a
 * DataEntry state with an enum member. Each reader trims whitespace, tests the special tokens in a
 * fixed order, and only then passes the dot-stripped text to Enum.TryParse. Each writer switches
 * on the state and wraps a member name in single dots. Overload resolution picks the method from
 * the Entry type argument of the out variable or receiver. Round trips are not exact: ".." comes
 * back as ".NOTDEFINED.", and ".NULL." comes back as "$".
 */
using System;

namespace NotIfc
{
    /// <summary>
    /// STEP readers and writers of the IFC4 enumerations from IfcDistributionPortTypeEnum to
    /// IfcElectricGeneratorTypeEnum, written like the other enumeration parts of ImportIO: "$" (and
    /// INLINE(-1)) reads as a null entry, "*" as inherited, ".." as NOTDEFINED, any other token by its
    /// exact member name between dots; an unknown name gives an Invalid entry and false. NULL writes
    /// as "$". (The IfcElectricGeneratorTypeEnum writer is in ImportIO.Ifc4.ElectricGeneratorTypeEnumWriter.cs.)
    /// </summary>
    public static partial class ImportIO
    {
        /// <summary>
        /// Reads one attribute token. The string must not be null, because Trim on a null receiver
        /// throws NullReferenceException instead of returning false. The method returns false only
        /// when Enum.TryParse rejects the text; every special token succeeds.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4.IfcDistributionPortTypeEnum> result)
        {
            // Whitespace is dropped first so that a token such as " $ ", taken from a split
            // attribute list, still matches the exact comparisons below.
            data = data.Trim();
            // INLINE(-1) is a second spelling of an unset value and gives the same Null entry as
            // $. The Value slot holds NULL, so a caller that reads Value without checking Data
            // sees NULL.
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4.IfcDistributionPortTypeEnum>(DataEntry.Null, Ifc4.IfcDistributionPortTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<Ifc4.IfcDistributionPortTypeEnum>(DataEntry.Inheritance, Ifc4.IfcDistributionPortTypeEnum.NULL);
                return true;
            }
            // This check must come before the parse. Trim('.') would reduce ".." to an empty
            // string, which Enum.TryParse rejects, so without it the token would come back Invalid
            // instead of NOTDEFINED.
            if (data == "..")
            {
                result = new Entry<Ifc4.IfcDistributionPortTypeEnum>(DataEntry.Value, Ifc4.IfcDistributionPortTypeEnum.NOTDEFINED);
                return true;
            }
            // Trim('.') strips every leading and trailing dot, not just one pair, so
            // ".NOTDEFINED." and "..NOTDEFINED.." both give NOTDEFINED. The parse is
            // case-sensitive, and a lone "." trims to empty and fails.
            if (!Enum.TryParse<Ifc4.IfcDistributionPortTypeEnum>(data.Trim('.'), out var enumData))
            {
                // On failure Enum.TryParse leaves enumData at the enum's zero value, not NULL. The
                // Data state, not Value, is what marks the failure.
                result = new Entry<Ifc4.IfcDistributionPortTypeEnum>(DataEntry.Invalid, enumData);
                return false;
            }
            result = new Entry<Ifc4.IfcDistributionPortTypeEnum>(DataEntry.Value, enumData);
            return true;
        }

        /// <summary>
        /// Writes an entry back as one STEP token. For the Null and Inheritance states only Data is
        /// looked at, and whatever Value they carry is ignored.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4.IfcDistributionPortTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                // A Value entry holding NULL is written as $. Reading ".NULL." gives Value NULL,
                // because Enum.TryParse finds that name; it writes back as $ and is then read as a
                // Null entry.
                case DataEntry.Value: return data.Value == Ifc4.IfcDistributionPortTypeEnum.NULL ? "$" : $".{data.Value.ToString()}.";
                // Invalid and every other state land here, so an entry from a failed parse writes
                // the text ERROR in place of a token.
                default: return "ERROR";
            }
        }

        /// <summary>
        /// Uses the same four-way decision as the port-type reader, in the same order: null forms,
        /// inheritance, the empty enumeration, then a member name.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4.IfcDistributionSystemEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4.IfcDistributionSystemEnum>(DataEntry.Null, Ifc4.IfcDistributionSystemEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<Ifc4.IfcDistributionSystemEnum>(DataEntry.Inheritance, Ifc4.IfcDistributionSystemEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<Ifc4.IfcDistributionSystemEnum>(DataEntry.Value, Ifc4.IfcDistributionSystemEnum.NOTDEFINED);
                return true;
            }
            // Enum.TryParse also accepts integer text. A token like ".5." succeeds here with the
            // underlying value 5 whether or not a member declares that number, and the writer
            // prints it back as ".5.", because ToString of an undeclared value gives its digits.
            if (!Enum.TryParse<Ifc4.IfcDistributionSystemEnum>(data.Trim('.'), out var enumData))
            {
                // An empty string, or a run of three or more dots such as "...", trims to "" and
                // ends up here with false.
                result = new Entry<Ifc4.IfcDistributionSystemEnum>(DataEntry.Invalid, enumData);
                return false;
            }
            result = new Entry<Ifc4.IfcDistributionSystemEnum>(DataEntry.Value, enumData);
            return true;
        }

        /// <summary>
        /// Inheritance is written as * regardless of Value. This matches the reader, which stores
        /// NULL beside the Inheritance state.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4.IfcDistributionSystemEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                // NOTDEFINED is written out as ".NOTDEFINED." even when it was read from "..", so
                // that short form is not preserved.
                case DataEntry.Value: return data.Value == Ifc4.IfcDistributionSystemEnum.NULL ? "$" : $".{data.Value.ToString()}.";
                default: return "ERROR";
            }
        }

        /// <summary>
        /// The order of checks decides precedence. $, INLINE(-1), * and .. are compared before any
        /// parse, so none of them can reach Enum.TryParse.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4.IfcDocumentConfidentialityEnum> result)
        {
            // Only whitespace is removed here; the dots come off later. " .NOTDEFINED. " becomes
            // ".NOTDEFINED." at this point and NOTDEFINED after the parse step.
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4.IfcDocumentConfidentialityEnum>(DataEntry.Null, Ifc4.IfcDocumentConfidentialityEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<Ifc4.IfcDocumentConfidentialityEnum>(DataEntry.Inheritance, Ifc4.IfcDocumentConfidentialityEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<Ifc4.IfcDocumentConfidentialityEnum>(DataEntry.Value, Ifc4.IfcDocumentConfidentialityEnum.NOTDEFINED);
                return true;
            }
            // Enum.TryParse also accepts comma-separated names. A token like ".A,B." parses when
            // both A and B are members, yields their bitwise OR, and is marked as a Value entry.
            if (!Enum.TryParse<Ifc4.IfcDocumentConfidentialityEnum>(data.Trim('.'), out var enumData))
            {
                result = new Entry<Ifc4.IfcDocumentConfidentialityEnum>(DataEntry.Invalid, enumData);
                return false;
            }
            result = new Entry<Ifc4.IfcDocumentConfidentialityEnum>(DataEntry.Value, enumData);
            return true;
        }

        /// <summary>
        /// The output inverts the reader for $, *, and named members other than NULL. Null,
        /// Inheritance and those Value entries survive a write-then-read unchanged.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4.IfcDocumentConfidentialityEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == Ifc4.IfcDocumentConfidentialityEnum.NULL ? "$" : $".{data.Value.ToString()}.";
                default: return "ERROR";
            }
        }

        /// <summary>
        /// The result is always assigned before returning, as an out parameter requires. Only its
        /// Data state tells a caller which branch produced it.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4.IfcDocumentStatusEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4.IfcDocumentStatusEnum>(DataEntry.Null, Ifc4.IfcDocumentStatusEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<Ifc4.IfcDocumentStatusEnum>(DataEntry.Inheritance, Ifc4.IfcDocumentStatusEnum.NULL);
                return true;
            }
            // ".." is read as a real value, NOTDEFINED with the Value state, not as a null. It is
            // therefore written back as a dotted name rather than $.
            if (data == "..")
            {
                result = new Entry<Ifc4.IfcDocumentStatusEnum>(DataEntry.Value, Ifc4.IfcDocumentStatusEnum.NOTDEFINED);
                return true;
            }
            if (!Enum.TryParse<Ifc4.IfcDocumentStatusEnum>(data.Trim('.'), out var enumData))
            {
                // Returning false together with a filled-in Invalid entry lets callers either test
                // the bool or keep the entry and inspect Data later.
                result = new Entry<Ifc4.IfcDocumentStatusEnum>(DataEntry.Invalid, enumData);
                return false;
            }
            result = new Entry<Ifc4.IfcDocumentStatusEnum>(DataEntry.Value, enumData);
            return true;
        }

        /// <summary>
        /// For example, an entry with Data Value and member NOTDEFINED writes ".NOTDEFINED.", while
        /// Data Null with any member writes "$".
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4.IfcDocumentStatusEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == Ifc4.IfcDocumentStatusEnum.NULL ? "$" : $".{data.Value.ToString()}.";
                default: return "ERROR";
            }
        }

        /// <summary>
        /// The dots are optional. "NOTDEFINED" with no dots parses the same as ".NOTDEFINED.",
        /// because Trim('.') has nothing to remove and Enum.TryParse sees the bare name.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4.IfcDoorPanelOperationEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4.IfcDoorPanelOperationEnum>(DataEntry.Null, Ifc4.IfcDoorPanelOperationEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                // The inherited marker keeps NULL as its Value. Nothing here resolves what the
                // inherited value actually is.
                result = new Entry<Ifc4.IfcDoorPanelOperationEnum>(DataEntry.Inheritance, Ifc4.IfcDoorPanelOperationEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<Ifc4.IfcDoorPanelOperationEnum>(DataEntry.Value, Ifc4.IfcDoorPanelOperationEnum.NOTDEFINED);
                return true;
            }
            if (!Enum.TryParse<Ifc4.IfcDoorPanelOperationEnum>(data.Trim('.'), out var enumData))
            {
                result = new Entry<Ifc4.IfcDoorPanelOperationEnum>(DataEntry.Invalid, enumData);
                return false;
            }
            result = new Entry<Ifc4.IfcDoorPanelOperationEnum>(DataEntry.Value, enumData);
            return true;
        }

        public static string ToIfcString(this Entry<Ifc4.IfcDoorPanelOperationEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                // data.Value.ToString() gives the declared member name. Renaming an enum member
                // therefore changes both the text written here and the text the reader accepts.
                case DataEntry.Value: return data.Value == Ifc4.IfcDoorPanelOperationEnum.NULL ? "$" : $".{data.Value.ToString()}.";
                default: return "ERROR";
            }
        }

        /// <summary>
        /// Enum.TryParse is called without its ignore-case flag. ".notdefined." fails and comes
        /// back Invalid, while ".NOTDEFINED." succeeds.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4.IfcDoorPanelPositionEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4.IfcDoorPanelPositionEnum>(DataEntry.Null, Ifc4.IfcDoorPanelPositionEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<Ifc4.IfcDoorPanelPositionEnum>(DataEntry.Inheritance, Ifc4.IfcDoorPanelPositionEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<Ifc4.IfcDoorPanelPositionEnum>(DataEntry.Value, Ifc4.IfcDoorPanelPositionEnum.NOTDEFINED);
                return true;
            }
            if (!Enum.TryParse<Ifc4.IfcDoorPanelPositionEnum>(data.Trim('.'), out var enumData))
            {
                // The Invalid entry still holds a real number in Value, the zero value
                // Enum.TryParse left behind. Data is the only reliable signal.
                result = new Entry<Ifc4.IfcDoorPanelPositionEnum>(DataEntry.Invalid, enumData);
                return false;
            }
            result = new Entry<Ifc4.IfcDoorPanelPositionEnum>(DataEntry.Value, enumData);
            return true;
        }

        /// <summary>
        /// An entry from a failed read of this type writes as ERROR because its state is Invalid,
        /// even though its Value holds a concrete number.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4.IfcDoorPanelPositionEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == Ifc4.IfcDoorPanelPositionEnum.NULL ? "$" : $".{data.Value.ToString()}.";
                default: return "ERROR";
            }
        }

        /// <summary>
        /// The returned bool and the Entry state always agree: true goes with Null, Inheritance or
        /// Value, and false goes only with Invalid.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4.IfcDoorStyleConstructionEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4.IfcDoorStyleConstructionEnum>(DataEntry.Null, Ifc4.IfcDoorStyleConstructionEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<Ifc4.IfcDoorStyleConstructionEnum>(DataEntry.Inheritance, Ifc4.IfcDoorStyleConstructionEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<Ifc4.IfcDoorStyleConstructionEnum>(DataEntry.Value, Ifc4.IfcDoorStyleConstructionEnum.NOTDEFINED);
                return true;
            }
            if (!Enum.TryParse<Ifc4.IfcDoorStyleConstructionEnum>(data.Trim('.'), out var enumData))
            {
                result = new Entry<Ifc4.IfcDoorStyleConstructionEnum>(DataEntry.Invalid, enumData);
                return false;
            }
            result = new Entry<Ifc4.IfcDoorStyleConstructionEnum>(DataEntry.Value, enumData);
            return true;
        }

        /// <summary>
        /// Each state maps to exactly one kind of output. The result is a single token with no
        /// surrounding whitespace or separator.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4.IfcDoorStyleConstructionEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == Ifc4.IfcDoorStyleConstructionEnum.NULL ? "$" : $".{data.Value.ToString()}.";
                default: return "ERROR";
            }
        }

        /// <summary>
        /// For example, "  *  " trims to "*" and returns true with an Inheritance entry. "$" and
        /// "INLINE(-1)" return the same Null entry, and ".." returns Value NOTDEFINED.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4.IfcDoorStyleOperationEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4.IfcDoorStyleOperationEnum>(DataEntry.Null, Ifc4.IfcDoorStyleOperationEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<Ifc4.IfcDoorStyleOperationEnum>(DataEntry.Inheritance, Ifc4.IfcDoorStyleOperationEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<Ifc4.IfcDoorStyleOperationEnum>(DataEntry.Value, Ifc4.IfcDoorStyleOperationEnum.NOTDEFINED);
                return true;
            }
            // Digits with a sign are read as a number. ".-1." parses to the underlying value -1
            // when the underlying type allows negatives. This is separate from INLINE(-1), which
            // only matches as that whole literal.
            if (!Enum.TryParse<Ifc4.IfcDoorStyleOperationEnum>(data.Trim('.'), out var enumData))
            {
                result = new Entry<Ifc4.IfcDoorStyleOperationEnum>(DataEntry.Invalid, enumData);
                return false;
            }
            result = new Entry<Ifc4.IfcDoorStyleOperationEnum>(DataEntry.Value, enumData);
            return true;
        }

        public static string ToIfcString(this Entry<Ifc4.IfcDoorStyleOperationEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == Ifc4.IfcDoorStyleOperationEnum.NULL ? "$" : $".{data.Value.ToString()}.";
                default: return "ERROR";
            }
        }

        /// <summary>
        /// The whole trimmed string is compared, so the input must be exactly one attribute token.
        /// A string still holding a trailing comma or closing parenthesis fails both the special
        /// checks and the parse.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4.IfcDoorTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4.IfcDoorTypeEnum>(DataEntry.Null, Ifc4.IfcDoorTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<Ifc4.IfcDoorTypeEnum>(DataEntry.Inheritance, Ifc4.IfcDoorTypeEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<Ifc4.IfcDoorTypeEnum>(DataEntry.Value, Ifc4.IfcDoorTypeEnum.NOTDEFINED);
                return true;
            }
            // For example, ".NOTDEFINED." strips to "NOTDEFINED" and returns Value NOTDEFINED with
            // true. "$," reaches this line, strips to "$," and fails.
            if (!Enum.TryParse<Ifc4.IfcDoorTypeEnum>(data.Trim('.'), out var enumData))
            {
                result = new Entry<Ifc4.IfcDoorTypeEnum>(DataEntry.Invalid, enumData);
                return false;
            }
            result = new Entry<Ifc4.IfcDoorTypeEnum>(DataEntry.Value, enumData);
            return true;
        }

        public static string ToIfcString(this Entry<Ifc4.IfcDoorTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                // The NULL test keeps the NULL member from ever being written as ".NULL.", so the
                // only null spelling this writer emits is $.
                case DataEntry.Value: return data.Value == Ifc4.IfcDoorTypeEnum.NULL ? "$" : $".{data.Value.ToString()}.";
                default: return "ERROR";
            }
        }

        /// <summary>
        /// INLINE(-1) must match with exact spacing and case after the outer trim. "INLINE( -1 )"
        /// is not recognised and falls through to the parse.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4.IfcDoorTypeOperationEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4.IfcDoorTypeOperationEnum>(DataEntry.Null, Ifc4.IfcDoorTypeOperationEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<Ifc4.IfcDoorTypeOperationEnum>(DataEntry.Inheritance, Ifc4.IfcDoorTypeOperationEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<Ifc4.IfcDoorTypeOperationEnum>(DataEntry.Value, Ifc4.IfcDoorTypeOperationEnum.NOTDEFINED);
                return true;
            }
            if (!Enum.TryParse<Ifc4.IfcDoorTypeOperationEnum>(data.Trim('.'), out var enumData))
            {
                result = new Entry<Ifc4.IfcDoorTypeOperationEnum>(DataEntry.Invalid, enumData);
                return false;
            }
            result = new Entry<Ifc4.IfcDoorTypeOperationEnum>(DataEntry.Value, enumData);
            return true;
        }

        public static string ToIfcString(this Entry<Ifc4.IfcDoorTypeOperationEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == Ifc4.IfcDoorTypeOperationEnum.NULL ? "$" : $".{data.Value.ToString()}.";
                // This default also catches a DataEntry value cast from an integer outside its
                // named members, since the switch has no other fallback.
                default: return "ERROR";
            }
        }

        /// <summary>
        /// For example, " .NULL. " trims to ".NULL.", passes all the special checks, strips to
        /// "NULL", and parses as a Value entry with member NULL. That is distinct from the Null
        /// state produced by "$".
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4.IfcDuctFittingTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4.IfcDuctFittingTypeEnum>(DataEntry.Null, Ifc4.IfcDuctFittingTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<Ifc4.IfcDuctFittingTypeEnum>(DataEntry.Inheritance, Ifc4.IfcDuctFittingTypeEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<Ifc4.IfcDuctFittingTypeEnum>(DataEntry.Value, Ifc4.IfcDuctFittingTypeEnum.NOTDEFINED);
                return true;
            }
            if (!Enum.TryParse<Ifc4.IfcDuctFittingTypeEnum>(data.Trim('.'), out var enumData))
            {
                result = new Entry<Ifc4.IfcDuctFittingTypeEnum>(DataEntry.Invalid, enumData);
                return false;
            }
            result = new Entry<Ifc4.IfcDuctFittingTypeEnum>(DataEntry.Value, enumData);
            return true;
        }

        /// <summary>
        /// Trace: Value NULL gives "$", Null gives "$", Inheritance gives "*", and Invalid gives
        /// "ERROR".
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4.IfcDuctFittingTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == Ifc4.IfcDuctFittingTypeEnum.NULL ? "$" : $".{data.Value.ToString()}.";
                default: return "ERROR";
            }
        }

        /// <summary>
        /// Only the outer dots are removed before parsing, so inner dots stay. ".A.B." becomes
        /// "A.B", which cannot be an identifier and returns Invalid.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4.IfcDuctSegmentTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4.IfcDuctSegmentTypeEnum>(DataEntry.Null, Ifc4.IfcDuctSegmentTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<Ifc4.IfcDuctSegmentTypeEnum>(DataEntry.Inheritance, Ifc4.IfcDuctSegmentTypeEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<Ifc4.IfcDuctSegmentTypeEnum>(DataEntry.Value, Ifc4.IfcDuctSegmentTypeEnum.NOTDEFINED);
                return true;
            }
            if (!Enum.TryParse<Ifc4.IfcDuctSegmentTypeEnum>(data.Trim('.'), out var enumData))
            {
                result = new Entry<Ifc4.IfcDuctSegmentTypeEnum>(DataEntry.Invalid, enumData);
                return false;
            }
            result = new Entry<Ifc4.IfcDuctSegmentTypeEnum>(DataEntry.Value, enumData);
            return true;
        }

        public static string ToIfcString(this Entry<Ifc4.IfcDuctSegmentTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                // The dotted form is built by interpolation around the member name. No escaping is
                // needed, because member names hold only identifier characters.
                case DataEntry.Value: return data.Value == Ifc4.IfcDuctSegmentTypeEnum.NULL ? "$" : $".{data.Value.ToString()}.";
                default: return "ERROR";
            }
        }

        /// <summary>
        /// The result keeps no link to the input text. After a successful read a caller cannot tell
        /// ".." from ".NOTDEFINED.", since both give Value NOTDEFINED.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4.IfcDuctSilencerTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4.IfcDuctSilencerTypeEnum>(DataEntry.Null, Ifc4.IfcDuctSilencerTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<Ifc4.IfcDuctSilencerTypeEnum>(DataEntry.Inheritance, Ifc4.IfcDuctSilencerTypeEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<Ifc4.IfcDuctSilencerTypeEnum>(DataEntry.Value, Ifc4.IfcDuctSilencerTypeEnum.NOTDEFINED);
                return true;
            }
            if (!Enum.TryParse<Ifc4.IfcDuctSilencerTypeEnum>(data.Trim('.'), out var enumData))
            {
                result = new Entry<Ifc4.IfcDuctSilencerTypeEnum>(DataEntry.Invalid, enumData);
                return false;
            }
            result = new Entry<Ifc4.IfcDuctSilencerTypeEnum>(DataEntry.Value, enumData);
            return true;
        }

        /// <summary>
        /// The written text depends only on Data and Value, so two entries equal in both always
        /// produce the same token.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4.IfcDuctSilencerTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == Ifc4.IfcDuctSilencerTypeEnum.NULL ? "$" : $".{data.Value.ToString()}.";
                default: return "ERROR";
            }
        }

        /// <summary>
        /// Each branch returns as soon as it assigns result. At most one Entry is built per call,
        /// and later checks never override an earlier match.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4.IfcElectricApplianceTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4.IfcElectricApplianceTypeEnum>(DataEntry.Null, Ifc4.IfcElectricApplianceTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<Ifc4.IfcElectricApplianceTypeEnum>(DataEntry.Inheritance, Ifc4.IfcElectricApplianceTypeEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<Ifc4.IfcElectricApplianceTypeEnum>(DataEntry.Value, Ifc4.IfcElectricApplianceTypeEnum.NOTDEFINED);
                return true;
            }
            if (!Enum.TryParse<Ifc4.IfcElectricApplianceTypeEnum>(data.Trim('.'), out var enumData))
            {
                result = new Entry<Ifc4.IfcElectricApplianceTypeEnum>(DataEntry.Invalid, enumData);
                return false;
            }
            result = new Entry<Ifc4.IfcElectricApplianceTypeEnum>(DataEntry.Value, enumData);
            return true;
        }

        public static string ToIfcString(this Entry<Ifc4.IfcElectricApplianceTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                // NULL as a Value and the Null state both collapse to "$" here, so the reader
                // never needs to produce Value NULL from "$".
                case DataEntry.Value: return data.Value == Ifc4.IfcElectricApplianceTypeEnum.NULL ? "$" : $".{data.Value.ToString()}.";
                default: return "ERROR";
            }
        }

        /// <summary>
        /// The dots on each end are stripped independently. ".NOTDEFINED", with the closing dot
        /// missing, still parses as NOTDEFINED because only the text between them is checked.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4.IfcElectricDistributionBoardTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4.IfcElectricDistributionBoardTypeEnum>(DataEntry.Null, Ifc4.IfcElectricDistributionBoardTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<Ifc4.IfcElectricDistributionBoardTypeEnum>(DataEntry.Inheritance, Ifc4.IfcElectricDistributionBoardTypeEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<Ifc4.IfcElectricDistributionBoardTypeEnum>(DataEntry.Value, Ifc4.IfcElectricDistributionBoardTypeEnum.NOTDEFINED);
                return true;
            }
            if (!Enum.TryParse<Ifc4.IfcElectricDistributionBoardTypeEnum>(data.Trim('.'), out var enumData))
            {
                result = new Entry<Ifc4.IfcElectricDistributionBoardTypeEnum>(DataEntry.Invalid, enumData);
                return false;
            }
            result = new Entry<Ifc4.IfcElectricDistributionBoardTypeEnum>(DataEntry.Value, enumData);
            return true;
        }

        /// <summary>
        /// The Inheritance case has to stay distinct from Null. Folding it into $ would make an
        /// inherited attribute read back as unset.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4.IfcElectricDistributionBoardTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == Ifc4.IfcElectricDistributionBoardTypeEnum.NULL ? "$" : $".{data.Value.ToString()}.";
                default: return "ERROR";
            }
        }

        /// <summary>
        /// An empty or whitespace-only string trims to "", skips every special case, and fails the
        /// parse. It returns false with an Invalid entry, not a Null entry.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4.IfcElectricFlowStorageDeviceTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4.IfcElectricFlowStorageDeviceTypeEnum>(DataEntry.Null, Ifc4.IfcElectricFlowStorageDeviceTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<Ifc4.IfcElectricFlowStorageDeviceTypeEnum>(DataEntry.Inheritance, Ifc4.IfcElectricFlowStorageDeviceTypeEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<Ifc4.IfcElectricFlowStorageDeviceTypeEnum>(DataEntry.Value, Ifc4.IfcElectricFlowStorageDeviceTypeEnum.NOTDEFINED);
                return true;
            }
            if (!Enum.TryParse<Ifc4.IfcElectricFlowStorageDeviceTypeEnum>(data.Trim('.'), out var enumData))
            {
                result = new Entry<Ifc4.IfcElectricFlowStorageDeviceTypeEnum>(DataEntry.Invalid, enumData);
                return false;
            }
            result = new Entry<Ifc4.IfcElectricFlowStorageDeviceTypeEnum>(DataEntry.Value, enumData);
            return true;
        }

        public static string ToIfcString(this Entry<Ifc4.IfcElectricFlowStorageDeviceTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                // Undeclared numeric values pass the NULL test and come out as their digits
                // between dots, matching what the reader accepts for numbers.
                case DataEntry.Value: return data.Value == Ifc4.IfcElectricFlowStorageDeviceTypeEnum.NULL ? "$" : $".{data.Value.ToString()}.";
                default: return "ERROR";
            }
        }

        /// <summary>
        /// Uses the same branch order as the readers above. A caller that treats false as fatal
        /// stops on any token outside the null, inheritance, empty and member-name forms handled
        /// here.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4.IfcElectricGeneratorTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4.IfcElectricGeneratorTypeEnum>(DataEntry.Null, Ifc4.IfcElectricGeneratorTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<Ifc4.IfcElectricGeneratorTypeEnum>(DataEntry.Inheritance, Ifc4.IfcElectricGeneratorTypeEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<Ifc4.IfcElectricGeneratorTypeEnum>(DataEntry.Value, Ifc4.IfcElectricGeneratorTypeEnum.NOTDEFINED);
                return true;
            }
            // Trim('.') runs after the ".." check, so only tokens that still have text between
            // their dots get this far.
            if (!Enum.TryParse<Ifc4.IfcElectricGeneratorTypeEnum>(data.Trim('.'), out var enumData))
            {
                // The Invalid entry's Value is the enum's zero value left by Enum.TryParse, not
                // NULL as in the special-token branches.
                result = new Entry<Ifc4.IfcElectricGeneratorTypeEnum>(DataEntry.Invalid, enumData);
                return false;
            }
            result = new Entry<Ifc4.IfcElectricGeneratorTypeEnum>(DataEntry.Value, enumData);
            return true;
        }

    }
}
