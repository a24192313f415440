/*
 * Carries the transition code, from DISCONTINUOUS through CONTSAMEGRADIENTSAMECURVATURE, between
 * the shared IfcCommon enum and the Ifc2x3, Ifc4 and Ifc4x3Add2 schema enums. Each schema has a
 * Convert overload that unwraps an Entry into a plain common value, and a ConvertTo method that
 * wraps a common value back into a new Entry of that schema. Both directions match the four codes
 * by name, so the schema enums need not share numeric values with the common one. Any code outside
 * the four, and any entry without a value, ends up as NULL, and the write side marks that case
 * with DataEntry.Null.
 */
using System;

namespace NotIfc.IfcCommon
{
    public static class TransitionCodeExtensions
    {
        /// <summary>
        /// The ternary guards the read of Value with HasValue. For example, an Ifc2x3 entry holding
        /// CONTSAMEGRADIENT becomes the common CONTSAMEGRADIENT, and an empty entry becomes NULL.
        /// </summary>
        public static IfcTransitionCode Convert(this Entry<Ifc2x3.IfcTransitionCode> data)
        {
            return data.HasValue ?
                data.Value switch {
                    Ifc2x3.IfcTransitionCode.CONTINUOUS => IfcTransitionCode.CONTINUOUS,
                    Ifc2x3.IfcTransitionCode.CONTSAMEGRADIENT => IfcTransitionCode.CONTSAMEGRADIENT,
                    Ifc2x3.IfcTransitionCode.CONTSAMEGRADIENTSAMECURVATURE => IfcTransitionCode.CONTSAMEGRADIENTSAMECURVATURE,
                    Ifc2x3.IfcTransitionCode.DISCONTINUOUS => IfcTransitionCode.DISCONTINUOUS,
                    _ => IfcTransitionCode.NULL
                }
        : IfcTransitionCode.NULL;
        }

        /// <summary>
        /// Each named code gives an entry flagged DataEntry.Value. The common NULL, or an integer
        /// cast outside the four codes, gives a DataEntry.Null entry carrying the Ifc2x3 NULL
        /// member.
        /// </summary>
        public static Entry<Ifc2x3.IfcTransitionCode> ConvertTo2x3(this IfcTransitionCode data)
        {
            return data switch {
                IfcTransitionCode.CONTINUOUS => new Entry<Ifc2x3.IfcTransitionCode>(DataEntry.Value, Ifc2x3.IfcTransitionCode.CONTINUOUS),
                IfcTransitionCode.CONTSAMEGRADIENT => new Entry<Ifc2x3.IfcTransitionCode>(DataEntry.Value, Ifc2x3.IfcTransitionCode.CONTSAMEGRADIENT),
                IfcTransitionCode.CONTSAMEGRADIENTSAMECURVATURE => new Entry<Ifc2x3.IfcTransitionCode>(DataEntry.Value, Ifc2x3.IfcTransitionCode.CONTSAMEGRADIENTSAMECURVATURE),
                IfcTransitionCode.DISCONTINUOUS => new Entry<Ifc2x3.IfcTransitionCode>(DataEntry.Value, Ifc2x3.IfcTransitionCode.DISCONTINUOUS),
                _ => new Entry<Ifc2x3.IfcTransitionCode>(DataEntry.Null, Ifc2x3.IfcTransitionCode.NULL)
            };
        }

        /// <summary>
        /// Applies the same mapping for Ifc4. The three codes starting with CONT stay distinct, so
        /// CONTSAMEGRADIENT is never widened to CONTSAMEGRADIENTSAMECURVATURE or narrowed to
        /// CONTINUOUS.
        /// </summary>
        public static IfcTransitionCode Convert(this Entry<Ifc4.IfcTransitionCode> data)
        {
            return data.HasValue ?
                data.Value switch {
                    Ifc4.IfcTransitionCode.CONTINUOUS => IfcTransitionCode.CONTINUOUS,
                    Ifc4.IfcTransitionCode.CONTSAMEGRADIENT => IfcTransitionCode.CONTSAMEGRADIENT,
                    Ifc4.IfcTransitionCode.CONTSAMEGRADIENTSAMECURVATURE => IfcTransitionCode.CONTSAMEGRADIENTSAMECURVATURE,
                    Ifc4.IfcTransitionCode.DISCONTINUOUS => IfcTransitionCode.DISCONTINUOUS,
                    _ => IfcTransitionCode.NULL
                }
        : IfcTransitionCode.NULL;
        }

        /// <summary>
        /// For any of the four codes, ConvertTo4 followed by Convert returns the starting code.
        /// </summary>
        public static Entry<Ifc4.IfcTransitionCode> ConvertTo4(this IfcTransitionCode data)
        {
            return data switch {
                IfcTransitionCode.CONTINUOUS => new Entry<Ifc4.IfcTransitionCode>(DataEntry.Value, Ifc4.IfcTransitionCode.CONTINUOUS),
                IfcTransitionCode.CONTSAMEGRADIENT => new Entry<Ifc4.IfcTransitionCode>(DataEntry.Value, Ifc4.IfcTransitionCode.CONTSAMEGRADIENT),
                IfcTransitionCode.CONTSAMEGRADIENTSAMECURVATURE => new Entry<Ifc4.IfcTransitionCode>(DataEntry.Value, Ifc4.IfcTransitionCode.CONTSAMEGRADIENTSAMECURVATURE),
                IfcTransitionCode.DISCONTINUOUS => new Entry<Ifc4.IfcTransitionCode>(DataEntry.Value, Ifc4.IfcTransitionCode.DISCONTINUOUS),
                _ => new Entry<Ifc4.IfcTransitionCode>(DataEntry.Null, Ifc4.IfcTransitionCode.NULL)
            };
        }

        /// <summary>
        /// Reads Ifc4x3Add2 entries. A valued entry whose member matches none of the four arms is
        /// treated exactly like an empty one.
        /// </summary>
        public static IfcTransitionCode Convert(this Entry<Ifc4x3Add2.IfcTransitionCode> data)
        {
            return data.HasValue ?
                data.Value switch {
                    Ifc4x3Add2.IfcTransitionCode.CONTINUOUS => IfcTransitionCode.CONTINUOUS,
                    Ifc4x3Add2.IfcTransitionCode.CONTSAMEGRADIENT => IfcTransitionCode.CONTSAMEGRADIENT,
                    Ifc4x3Add2.IfcTransitionCode.CONTSAMEGRADIENTSAMECURVATURE => IfcTransitionCode.CONTSAMEGRADIENTSAMECURVATURE,
                    Ifc4x3Add2.IfcTransitionCode.DISCONTINUOUS => IfcTransitionCode.DISCONTINUOUS,
                    _ => IfcTransitionCode.NULL
                }
        : IfcTransitionCode.NULL;
        }

        /// <summary>
        /// Each reader and writer lists the codes by hand, so a code added to one enum but not to
        /// its switch arm converts to NULL instead of failing.
        /// </summary>
        public static Entry<Ifc4x3Add2.IfcTransitionCode> ConvertTo4x3Add2(this IfcTransitionCode data)
        {
            return data switch {
                IfcTransitionCode.CONTINUOUS => new Entry<Ifc4x3Add2.IfcTransitionCode>(DataEntry.Value, Ifc4x3Add2.IfcTransitionCode.CONTINUOUS),
                IfcTransitionCode.CONTSAMEGRADIENT => new Entry<Ifc4x3Add2.IfcTransitionCode>(DataEntry.Value, Ifc4x3Add2.IfcTransitionCode.CONTSAMEGRADIENT),
                IfcTransitionCode.CONTSAMEGRADIENTSAMECURVATURE => new Entry<Ifc4x3Add2.IfcTransitionCode>(DataEntry.Value, Ifc4x3Add2.IfcTransitionCode.CONTSAMEGRADIENTSAMECURVATURE),
                IfcTransitionCode.DISCONTINUOUS => new Entry<Ifc4x3Add2.IfcTransitionCode>(DataEntry.Value, Ifc4x3Add2.IfcTransitionCode.DISCONTINUOUS),
                _ => new Entry<Ifc4x3Add2.IfcTransitionCode>(DataEntry.Null, Ifc4x3Add2.IfcTransitionCode.NULL)
            };
        }
    }// class TransitionCodeExtensions
} // namespace
