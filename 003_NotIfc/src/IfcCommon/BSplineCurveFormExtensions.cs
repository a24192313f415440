/*
 * Translates B-spline curve form values in both directions between one shared enumeration and the
 * per-schema enumerations of the Ifc2x3, Ifc4 and Ifc4x3Add2 namespaces, reached through the three
 * aliases above. Each schema has a pair of methods: a Convert overload reads a schema Entry and
 * yields the shared value, and a ConvertTo method builds a schema Entry from the shared value. The
 * six named forms pass through by name. Absence on either side collapses to the NULL member, so
 * the shared enum carries "no value" in place of the Entry wrapper. The methods share no state and
 * can be called in any order.
 */
using NotIfc4x3Add2 = NotIfc.Ifc4x3Add2;
using NotIfc4 = NotIfc.Ifc4;
using NotIfc2x3 = NotIfc.Ifc2x3;

namespace NotIfc.IfcCommon
{
    /// <summary>
    /// Every switch matches members by name rather than by numeric value, so the schema enums and
    /// the shared enum need not number their members alike; a form missing from one of these
    /// switches turns into NULL for that schema and direction.
    /// </summary>
    public static class BSplineCurveFormExtensions
    {
        /// <summary>
        /// The switch runs only when the entry reports HasValue, and a present value outside the
        /// six listed forms gets the same NULL result as an absent entry, so callers cannot tell
        /// those two cases apart from the return value.
        /// </summary>
        public static IfcBSplineCurveForm Convert(this Entry<NotIfc2x3.IfcBSplineCurveForm> data)
        {
            if (data.HasValue)
            {
                switch (data.Value)
                {
                    case NotIfc2x3.IfcBSplineCurveForm.CIRCULAR_ARC:
                        return IfcBSplineCurveForm.CIRCULAR_ARC;
                    case NotIfc2x3.IfcBSplineCurveForm.ELLIPTIC_ARC:
                        return IfcBSplineCurveForm.ELLIPTIC_ARC;
                    case NotIfc2x3.IfcBSplineCurveForm.HYPERBOLIC_ARC:
                        return IfcBSplineCurveForm.HYPERBOLIC_ARC;
                    case NotIfc2x3.IfcBSplineCurveForm.PARABOLIC_ARC:
                        return IfcBSplineCurveForm.PARABOLIC_ARC;
                    case NotIfc2x3.IfcBSplineCurveForm.POLYLINE_FORM:
                        return IfcBSplineCurveForm.POLYLINE_FORM;
                    case NotIfc2x3.IfcBSplineCurveForm.UNSPECIFIED:
                        return IfcBSplineCurveForm.UNSPECIFIED;
                }
            }
            // Reached for a missing entry and for any value no case matched; an entry without a
            // value returns IfcBSplineCurveForm.NULL rather than throwing.
            return IfcBSplineCurveForm.NULL;
        }
        /// <summary>
        /// Each of the six named forms is written with DataEntry.Value, so the resulting entry is
        /// marked as present.
        /// </summary>
        public static Entry<NotIfc2x3.IfcBSplineCurveForm> ConvertTo2x3(this IfcBSplineCurveForm data)
        {
            switch (data)
            {
                case IfcBSplineCurveForm.CIRCULAR_ARC:
                    return new Entry<NotIfc2x3.IfcBSplineCurveForm>(DataEntry.Value, NotIfc2x3.IfcBSplineCurveForm.CIRCULAR_ARC);
                case IfcBSplineCurveForm.ELLIPTIC_ARC:
                    return new Entry<NotIfc2x3.IfcBSplineCurveForm>(DataEntry.Value, NotIfc2x3.IfcBSplineCurveForm.ELLIPTIC_ARC);
                case IfcBSplineCurveForm.HYPERBOLIC_ARC:
                    return new Entry<NotIfc2x3.IfcBSplineCurveForm>(DataEntry.Value, NotIfc2x3.IfcBSplineCurveForm.HYPERBOLIC_ARC);
                case IfcBSplineCurveForm.PARABOLIC_ARC:
                    return new Entry<NotIfc2x3.IfcBSplineCurveForm>(DataEntry.Value, NotIfc2x3.IfcBSplineCurveForm.PARABOLIC_ARC);
                case IfcBSplineCurveForm.POLYLINE_FORM:
                    return new Entry<NotIfc2x3.IfcBSplineCurveForm>(DataEntry.Value, NotIfc2x3.IfcBSplineCurveForm.POLYLINE_FORM);
                case IfcBSplineCurveForm.UNSPECIFIED:
                    return new Entry<NotIfc2x3.IfcBSplineCurveForm>(DataEntry.Value, NotIfc2x3.IfcBSplineCurveForm.UNSPECIFIED);
                // IfcBSplineCurveForm.NULL and any unlisted value land here and produce an entry
                // flagged DataEntry.Null that holds the schema's NULL member; reading that entry
                // back with Convert gives NULL, because NULL is not one of its cases.
                default:
                    return new Entry<NotIfc2x3.IfcBSplineCurveForm>(DataEntry.Null, NotIfc2x3.IfcBSplineCurveForm.NULL);
            }
        }

        /// <summary>
        /// This is the same mapping for Ifc4. For example, reading ELLIPTIC_ARC from an Ifc4 entry
        /// and passing the result to ConvertTo2x3 carries the form from one schema to the other
        /// through the shared enum.
        /// </summary>
        public static IfcBSplineCurveForm Convert(this Entry<NotIfc4.IfcBSplineCurveForm> data)
        {
            if (data.HasValue)
            {
                switch (data.Value)
                {
                    case NotIfc4.IfcBSplineCurveForm.CIRCULAR_ARC:
                        return IfcBSplineCurveForm.CIRCULAR_ARC;
                    case NotIfc4.IfcBSplineCurveForm.ELLIPTIC_ARC:
                        return IfcBSplineCurveForm.ELLIPTIC_ARC;
                    case NotIfc4.IfcBSplineCurveForm.HYPERBOLIC_ARC:
                        return IfcBSplineCurveForm.HYPERBOLIC_ARC;
                    case NotIfc4.IfcBSplineCurveForm.PARABOLIC_ARC:
                        return IfcBSplineCurveForm.PARABOLIC_ARC;
                    case NotIfc4.IfcBSplineCurveForm.POLYLINE_FORM:
                        return IfcBSplineCurveForm.POLYLINE_FORM;
                    case NotIfc4.IfcBSplineCurveForm.UNSPECIFIED:
                        return IfcBSplineCurveForm.UNSPECIFIED;
                }
            }
            return IfcBSplineCurveForm.NULL;
        }
        /// <summary>
        /// Mirrors ConvertTo2x3 for Ifc4: the named forms become present entries, and everything
        /// else becomes a DataEntry.Null entry holding the Ifc4 NULL member.
        /// </summary>
        public static Entry<NotIfc4.IfcBSplineCurveForm> ConvertTo4(this IfcBSplineCurveForm data)
        {
            switch (data)
            {
                case IfcBSplineCurveForm.CIRCULAR_ARC:
                    return new Entry<NotIfc4.IfcBSplineCurveForm>(DataEntry.Value, NotIfc4.IfcBSplineCurveForm.CIRCULAR_ARC);
                case IfcBSplineCurveForm.ELLIPTIC_ARC:
                    return new Entry<NotIfc4.IfcBSplineCurveForm>(DataEntry.Value, NotIfc4.IfcBSplineCurveForm.ELLIPTIC_ARC);
                case IfcBSplineCurveForm.HYPERBOLIC_ARC:
                    return new Entry<NotIfc4.IfcBSplineCurveForm>(DataEntry.Value, NotIfc4.IfcBSplineCurveForm.HYPERBOLIC_ARC);
                case IfcBSplineCurveForm.PARABOLIC_ARC:
                    return new Entry<NotIfc4.IfcBSplineCurveForm>(DataEntry.Value, NotIfc4.IfcBSplineCurveForm.PARABOLIC_ARC);
                case IfcBSplineCurveForm.POLYLINE_FORM:
                    return new Entry<NotIfc4.IfcBSplineCurveForm>(DataEntry.Value, NotIfc4.IfcBSplineCurveForm.POLYLINE_FORM);
                case IfcBSplineCurveForm.UNSPECIFIED:
                    return new Entry<NotIfc4.IfcBSplineCurveForm>(DataEntry.Value, NotIfc4.IfcBSplineCurveForm.UNSPECIFIED);
                default:
                    return new Entry<NotIfc4.IfcBSplineCurveForm>(DataEntry.Null, NotIfc4.IfcBSplineCurveForm.NULL);
            }
        }

        /// <summary>
        /// Overload resolution picks this reader from the Entry's generic type argument, so a call
        /// site writes entry.Convert() for all three schemas alike.
        /// </summary>
        public static IfcBSplineCurveForm Convert(this Entry<NotIfc4x3Add2.IfcBSplineCurveForm> data)
        {
            if (data.HasValue)
            {
                switch (data.Value)
                {
                    case NotIfc4x3Add2.IfcBSplineCurveForm.CIRCULAR_ARC:
                        return IfcBSplineCurveForm.CIRCULAR_ARC;
                    case NotIfc4x3Add2.IfcBSplineCurveForm.ELLIPTIC_ARC:
                        return IfcBSplineCurveForm.ELLIPTIC_ARC;
                    case NotIfc4x3Add2.IfcBSplineCurveForm.HYPERBOLIC_ARC:
                        return IfcBSplineCurveForm.HYPERBOLIC_ARC;
                    case NotIfc4x3Add2.IfcBSplineCurveForm.PARABOLIC_ARC:
                        return IfcBSplineCurveForm.PARABOLIC_ARC;
                    case NotIfc4x3Add2.IfcBSplineCurveForm.POLYLINE_FORM:
                        return IfcBSplineCurveForm.POLYLINE_FORM;
                    case NotIfc4x3Add2.IfcBSplineCurveForm.UNSPECIFIED:
                        return IfcBSplineCurveForm.UNSPECIFIED;
                }
            }
            return IfcBSplineCurveForm.NULL;
        }
        /// <summary>
        /// Combined with the Convert overloads, this turns an Ifc2x3 POLYLINE_FORM entry into an
        /// Ifc4x3Add2 entry flagged DataEntry.Value that holds POLYLINE_FORM.
        /// </summary>
        public static Entry<NotIfc4x3Add2.IfcBSplineCurveForm> ConvertTo4x3Add2(this IfcBSplineCurveForm data)
        {
            switch (data)
            {
                case IfcBSplineCurveForm.CIRCULAR_ARC:
                    return new Entry<NotIfc4x3Add2.IfcBSplineCurveForm>(DataEntry.Value, NotIfc4x3Add2.IfcBSplineCurveForm.CIRCULAR_ARC);
                case IfcBSplineCurveForm.ELLIPTIC_ARC:
                    return new Entry<NotIfc4x3Add2.IfcBSplineCurveForm>(DataEntry.Value, NotIfc4x3Add2.IfcBSplineCurveForm.ELLIPTIC_ARC);
                case IfcBSplineCurveForm.HYPERBOLIC_ARC:
                    return new Entry<NotIfc4x3Add2.IfcBSplineCurveForm>(DataEntry.Value, NotIfc4x3Add2.IfcBSplineCurveForm.HYPERBOLIC_ARC);
                case IfcBSplineCurveForm.PARABOLIC_ARC:
                    return new Entry<NotIfc4x3Add2.IfcBSplineCurveForm>(DataEntry.Value, NotIfc4x3Add2.IfcBSplineCurveForm.PARABOLIC_ARC);
                case IfcBSplineCurveForm.POLYLINE_FORM:
                    return new Entry<NotIfc4x3Add2.IfcBSplineCurveForm>(DataEntry.Value, NotIfc4x3Add2.IfcBSplineCurveForm.POLYLINE_FORM);
                case IfcBSplineCurveForm.UNSPECIFIED:
                    return new Entry<NotIfc4x3Add2.IfcBSplineCurveForm>(DataEntry.Value, NotIfc4x3Add2.IfcBSplineCurveForm.UNSPECIFIED);
                // Shared NULL is written as a null entry, not as a present entry that holds NULL.
                default:
                    return new Entry<NotIfc4x3Add2.IfcBSplineCurveForm>(DataEntry.Null, NotIfc4x3Add2.IfcBSplineCurveForm.NULL);
            }
        }
    }
}
