/*
 * Translates the trimming preference, CARTESIAN, PARAMETER or UNSPECIFIED, between the shared
 * IfcCommon enum and the Ifc2x3, Ifc4 and Ifc4x3Add2 schema enums. The Convert overloads unwrap a
 * schema Entry into a common value, and ConvertTo2x3, ConvertTo4 and ConvertTo4x3Add2 wrap a
 * common value in a new Entry. UNSPECIFIED is a real value here, distinct from NULL. It keeps
 * DataEntry.Value on the way out, while NULL stands for a missing or unrecognised value. The class
 * holds no state.
 */
using System;

namespace NotIfc.IfcCommon
{
    public static class TrimmingPreferenceExtensions
    {
        /// <summary>
        /// An entry without a value skips the switch and yields NULL. An entry holding the schema
        /// NULL member hits the discard arm and yields NULL as well.
        /// </summary>
        public static IfcTrimmingPreference Convert(this Entry<Ifc2x3.IfcTrimmingPreference> data)
        {
            return data.HasValue ?
                data.Value switch {
                    Ifc2x3.IfcTrimmingPreference.CARTESIAN => IfcTrimmingPreference.CARTESIAN,
                    Ifc2x3.IfcTrimmingPreference.PARAMETER => IfcTrimmingPreference.PARAMETER,
                    Ifc2x3.IfcTrimmingPreference.UNSPECIFIED => IfcTrimmingPreference.UNSPECIFIED,
                    _ => IfcTrimmingPreference.NULL
                }
        : IfcTrimmingPreference.NULL;
        }

        /// <summary>
        /// UNSPECIFIED becomes a valued entry, so its flag differs from the one NULL produces. NULL
        /// gives an entry flagged DataEntry.Null that carries the Ifc2x3 NULL member.
        /// </summary>
        public static Entry<Ifc2x3.IfcTrimmingPreference> ConvertTo2x3(this IfcTrimmingPreference data)
        {
            return data switch {
                IfcTrimmingPreference.CARTESIAN => new Entry<Ifc2x3.IfcTrimmingPreference>(DataEntry.Value, Ifc2x3.IfcTrimmingPreference.CARTESIAN),
                IfcTrimmingPreference.PARAMETER => new Entry<Ifc2x3.IfcTrimmingPreference>(DataEntry.Value, Ifc2x3.IfcTrimmingPreference.PARAMETER),
                IfcTrimmingPreference.UNSPECIFIED => new Entry<Ifc2x3.IfcTrimmingPreference>(DataEntry.Value, Ifc2x3.IfcTrimmingPreference.UNSPECIFIED),
                _ => new Entry<Ifc2x3.IfcTrimmingPreference>(DataEntry.Null, Ifc2x3.IfcTrimmingPreference.NULL)
            };
        }

        /// <summary>
        /// This is the Ifc4 counterpart of the Ifc2x3 reader. For example, a valued entry holding
        /// PARAMETER gives PARAMETER.
        /// </summary>
        public static IfcTrimmingPreference Convert(this Entry<Ifc4.IfcTrimmingPreference> data)
        {
            return data.HasValue ?
                data.Value switch {
                    Ifc4.IfcTrimmingPreference.CARTESIAN => IfcTrimmingPreference.CARTESIAN,
                    Ifc4.IfcTrimmingPreference.PARAMETER => IfcTrimmingPreference.PARAMETER,
                    Ifc4.IfcTrimmingPreference.UNSPECIFIED => IfcTrimmingPreference.UNSPECIFIED,
                    _ => IfcTrimmingPreference.NULL
                }
        : IfcTrimmingPreference.NULL;
        }

        /// <summary>
        /// Passing UNSPECIFIED gives an entry with DataEntry.Value and the Ifc4 UNSPECIFIED member,
        /// not a null entry.
        /// </summary>
        public static Entry<Ifc4.IfcTrimmingPreference> ConvertTo4(this IfcTrimmingPreference data)
        {
            return data switch {
                IfcTrimmingPreference.CARTESIAN => new Entry<Ifc4.IfcTrimmingPreference>(DataEntry.Value, Ifc4.IfcTrimmingPreference.CARTESIAN),
                IfcTrimmingPreference.PARAMETER => new Entry<Ifc4.IfcTrimmingPreference>(DataEntry.Value, Ifc4.IfcTrimmingPreference.PARAMETER),
                IfcTrimmingPreference.UNSPECIFIED => new Entry<Ifc4.IfcTrimmingPreference>(DataEntry.Value, Ifc4.IfcTrimmingPreference.UNSPECIFIED),
                _ => new Entry<Ifc4.IfcTrimmingPreference>(DataEntry.Null, Ifc4.IfcTrimmingPreference.NULL)
            };
        }

        /// <summary>
        /// Reads Ifc4x3Add2 entries with the same three-member mapping.
        /// </summary>
        public static IfcTrimmingPreference Convert(this Entry<Ifc4x3Add2.IfcTrimmingPreference> data)
        {
            return data.HasValue ?
                data.Value switch {
                    Ifc4x3Add2.IfcTrimmingPreference.CARTESIAN => IfcTrimmingPreference.CARTESIAN,
                    Ifc4x3Add2.IfcTrimmingPreference.PARAMETER => IfcTrimmingPreference.PARAMETER,
                    Ifc4x3Add2.IfcTrimmingPreference.UNSPECIFIED => IfcTrimmingPreference.UNSPECIFIED,
                    _ => IfcTrimmingPreference.NULL
                }
        : IfcTrimmingPreference.NULL;
        }

        /// <summary>
        /// ConvertTo4x3Add2 applied to the result of the Ifc4x3Add2 Convert restores each of the
        /// three named members. Only NULL changes form, from a possibly valued entry to a
        /// DataEntry.Null one.
        /// </summary>
        public static Entry<Ifc4x3Add2.IfcTrimmingPreference> ConvertTo4x3Add2(this IfcTrimmingPreference data)
        {
            return data switch {
                IfcTrimmingPreference.CARTESIAN => new Entry<Ifc4x3Add2.IfcTrimmingPreference>(DataEntry.Value, Ifc4x3Add2.IfcTrimmingPreference.CARTESIAN),
                IfcTrimmingPreference.PARAMETER => new Entry<Ifc4x3Add2.IfcTrimmingPreference>(DataEntry.Value, Ifc4x3Add2.IfcTrimmingPreference.PARAMETER),
                IfcTrimmingPreference.UNSPECIFIED => new Entry<Ifc4x3Add2.IfcTrimmingPreference>(DataEntry.Value, Ifc4x3Add2.IfcTrimmingPreference.UNSPECIFIED),
                _ => new Entry<Ifc4x3Add2.IfcTrimmingPreference>(DataEntry.Null, Ifc4x3Add2.IfcTrimmingPreference.NULL)
            };
        }
    }// class TrimmingPreferenceExtensions
} // namespace
