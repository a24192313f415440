/*
 * Maps boolean operator values between a shared enumeration and the Ifc2x3, Ifc4 and Ifc4x3Add2
 * enumerations. For each schema, a Convert overload reads an Entry into the shared value and a
 * ConvertTo method writes the shared value back as an Entry. DIFFERENCE, INTERSECTION and UNION
 * carry over by name, while an absent entry or any other value becomes NULL.
 */
using NotIfc4x3Add2 = NotIfc.Ifc4x3Add2;
using NotIfc4 = NotIfc.Ifc4;
using NotIfc2x3 = NotIfc.Ifc2x3;

namespace NotIfc.IfcCommon
{

    /// <summary>
    /// Each of the six methods must list the same three operators; an operator left out of one
    /// switch silently turns into NULL for that schema and direction only.
    /// </summary>
    public static class BooleanOperatorExtensions
    {
        /// <summary>
        /// Returns NULL both when the entry has no value and when its value is none of the three
        /// operators, so NULL here means "nothing usable" rather than one specific input.
        /// </summary>
        public static IfcBooleanOperator Convert(this Entry<NotIfc2x3.IfcBooleanOperator> data)
        {
            if (data.HasValue)
            {
                switch (data.Value)
                {
                    case NotIfc2x3.IfcBooleanOperator.DIFFERENCE:
                        return IfcBooleanOperator.DIFFERENCE;
                    case NotIfc2x3.IfcBooleanOperator.INTERSECTION:
                        return IfcBooleanOperator.INTERSECTION;
                    case NotIfc2x3.IfcBooleanOperator.UNION:
                        return IfcBooleanOperator.UNION;
                }
            }
            return IfcBooleanOperator.NULL;
        }
        /// <summary>
        /// Each named operator becomes a present entry; for example, UNION gives an entry flagged
        /// DataEntry.Value that holds Ifc2x3 UNION.
        /// </summary>
        public static Entry<NotIfc2x3.IfcBooleanOperator> ConvertTo2x3(this IfcBooleanOperator data)
        {
            switch (data)
            {
                case IfcBooleanOperator.DIFFERENCE:
                    return new Entry<NotIfc2x3.IfcBooleanOperator>(DataEntry.Value, NotIfc2x3.IfcBooleanOperator.DIFFERENCE);
                case IfcBooleanOperator.INTERSECTION:
                    return new Entry<NotIfc2x3.IfcBooleanOperator>(DataEntry.Value, NotIfc2x3.IfcBooleanOperator.INTERSECTION);
                case IfcBooleanOperator.UNION:
                    return new Entry<NotIfc2x3.IfcBooleanOperator>(DataEntry.Value, NotIfc2x3.IfcBooleanOperator.UNION);
                // NULL and unlisted shared values give a DataEntry.Null entry; Convert turns it
                // back into NULL, because the schema's NULL member is not among its cases.
                default:
                    return new Entry<NotIfc2x3.IfcBooleanOperator>(DataEntry.Null, NotIfc2x3.IfcBooleanOperator.NULL);
            }
        }

        /// <summary>
        /// Used together with ConvertTo4x3Add2, this moves an Ifc4 INTERSECTION entry to an
        /// Ifc4x3Add2 INTERSECTION entry by way of the shared enum.
        /// </summary>
        public static IfcBooleanOperator Convert(this Entry<NotIfc4.IfcBooleanOperator> data)
        {
            if (data.HasValue)
            {
                switch (data.Value)
                {
                    case NotIfc4.IfcBooleanOperator.DIFFERENCE:
                        return IfcBooleanOperator.DIFFERENCE;
                    case NotIfc4.IfcBooleanOperator.INTERSECTION:
                        return IfcBooleanOperator.INTERSECTION;
                    case NotIfc4.IfcBooleanOperator.UNION:
                        return IfcBooleanOperator.UNION;
                }
            }
            return IfcBooleanOperator.NULL;
        }
        public static Entry<NotIfc4.IfcBooleanOperator> ConvertTo4(this IfcBooleanOperator data)
        {
            switch (data)
            {
                case IfcBooleanOperator.DIFFERENCE:
                    return new Entry<NotIfc4.IfcBooleanOperator>(DataEntry.Value, NotIfc4.IfcBooleanOperator.DIFFERENCE);
                case IfcBooleanOperator.INTERSECTION:
                    return new Entry<NotIfc4.IfcBooleanOperator>(DataEntry.Value, NotIfc4.IfcBooleanOperator.INTERSECTION);
                case IfcBooleanOperator.UNION:
                    return new Entry<NotIfc4.IfcBooleanOperator>(DataEntry.Value, NotIfc4.IfcBooleanOperator.UNION);
                default:
                    return new Entry<NotIfc4.IfcBooleanOperator>(DataEntry.Null, NotIfc4.IfcBooleanOperator.NULL);
            }
        }

        /// <summary>
        /// The schema type of the Entry argument selects this overload over the Ifc2x3 and Ifc4
        /// readers.
        /// </summary>
        public static IfcBooleanOperator Convert(this Entry<NotIfc4x3Add2.IfcBooleanOperator> data)
        {
            if (data.HasValue)
            {
                switch (data.Value)
                {
                    case NotIfc4x3Add2.IfcBooleanOperator.DIFFERENCE:
                        return IfcBooleanOperator.DIFFERENCE;
                    case NotIfc4x3Add2.IfcBooleanOperator.INTERSECTION:
                        return IfcBooleanOperator.INTERSECTION;
                    case NotIfc4x3Add2.IfcBooleanOperator.UNION:
                        return IfcBooleanOperator.UNION;
                }
            }
            return IfcBooleanOperator.NULL;
        }
        /// <summary>
        /// Like the other writers, this marks only the three named operators as present.
        /// </summary>
        public static Entry<NotIfc4x3Add2.IfcBooleanOperator> ConvertTo4x3Add2(this IfcBooleanOperator data)
        {
            switch (data)
            {
                case IfcBooleanOperator.DIFFERENCE:
                    return new Entry<NotIfc4x3Add2.IfcBooleanOperator>(DataEntry.Value, NotIfc4x3Add2.IfcBooleanOperator.DIFFERENCE);
                case IfcBooleanOperator.INTERSECTION:
                    return new Entry<NotIfc4x3Add2.IfcBooleanOperator>(DataEntry.Value, NotIfc4x3Add2.IfcBooleanOperator.INTERSECTION);
                case IfcBooleanOperator.UNION:
                    return new Entry<NotIfc4x3Add2.IfcBooleanOperator>(DataEntry.Value, NotIfc4x3Add2.IfcBooleanOperator.UNION);
                default:
                    return new Entry<NotIfc4x3Add2.IfcBooleanOperator>(DataEntry.Null, NotIfc4x3Add2.IfcBooleanOperator.NULL);
            }
        }
    }

}
