/*
 * Maps the profile type, AREA or CURVE, between the shared IfcCommon enum and the Ifc2x3, Ifc4 and
 * Ifc4x3Add2 schema enums. The Convert overloads take a schema Entry and yield a common value,
 * with NULL for an entry lacking a value or holding any other member. ConvertTo2x3, ConvertTo4 and
 * ConvertTo4x3Add2 build a fresh Entry, flagged DataEntry.Value for AREA and CURVE and
 * DataEntry.Null otherwise. The methods are stateless and independent of one another.
 */
using System;

namespace NotIfc.IfcCommon
{
    public static class ProfileTypeEnumExtensions
    {
        /// <summary>
        /// A valued entry holding the schema's own NULL member also reaches the discard arm, so it
        /// becomes the same common NULL as an empty entry.
        /// </summary>
        public static IfcProfileTypeEnum Convert(this Entry<Ifc2x3.IfcProfileTypeEnum> data)
        {
            return data.HasValue ?
                data.Value switch {
                    Ifc2x3.IfcProfileTypeEnum.CURVE => IfcProfileTypeEnum.CURVE,
                    Ifc2x3.IfcProfileTypeEnum.AREA => IfcProfileTypeEnum.AREA,
                    _ => IfcProfileTypeEnum.NULL
                }
        : IfcProfileTypeEnum.NULL;
        }

        /// <summary>
        /// Arm order does not matter here because each pattern is a distinct constant. A common
        /// NULL turns into a DataEntry.Null entry rather than a valued one.
        /// </summary>
        public static Entry<Ifc2x3.IfcProfileTypeEnum> ConvertTo2x3(this IfcProfileTypeEnum data)
        {
            return data switch {
                IfcProfileTypeEnum.AREA => new Entry<Ifc2x3.IfcProfileTypeEnum>(DataEntry.Value, Ifc2x3.IfcProfileTypeEnum.AREA),
                IfcProfileTypeEnum.CURVE => new Entry<Ifc2x3.IfcProfileTypeEnum>(DataEntry.Value, Ifc2x3.IfcProfileTypeEnum.CURVE),
                _ => new Entry<Ifc2x3.IfcProfileTypeEnum>(DataEntry.Null, Ifc2x3.IfcProfileTypeEnum.NULL)
            };
        }

        public static IfcProfileTypeEnum Convert(this Entry<Ifc4.IfcProfileTypeEnum> data)
        {
            return data.HasValue ?
                data.Value switch {
                    Ifc4.IfcProfileTypeEnum.CURVE => IfcProfileTypeEnum.CURVE,
                    Ifc4.IfcProfileTypeEnum.AREA => IfcProfileTypeEnum.AREA,
                    _ => IfcProfileTypeEnum.NULL
                }
        : IfcProfileTypeEnum.NULL;
        }

        public static Entry<Ifc4.IfcProfileTypeEnum> ConvertTo4(this IfcProfileTypeEnum data)
        {
            return data switch {
                IfcProfileTypeEnum.AREA => new Entry<Ifc4.IfcProfileTypeEnum>(DataEntry.Value, Ifc4.IfcProfileTypeEnum.AREA),
                IfcProfileTypeEnum.CURVE => new Entry<Ifc4.IfcProfileTypeEnum>(DataEntry.Value, Ifc4.IfcProfileTypeEnum.CURVE),
                _ => new Entry<Ifc4.IfcProfileTypeEnum>(DataEntry.Null, Ifc4.IfcProfileTypeEnum.NULL)
            };
        }

        /// <summary>
        /// Lists AREA before CURVE, unlike the other two readers, but gives the same mapping.
        /// </summary>
        public static IfcProfileTypeEnum Convert(this Entry<Ifc4x3Add2.IfcProfileTypeEnum> data)
        {
            return data.HasValue ?
                data.Value switch {
                    Ifc4x3Add2.IfcProfileTypeEnum.AREA => IfcProfileTypeEnum.AREA,
                    Ifc4x3Add2.IfcProfileTypeEnum.CURVE => IfcProfileTypeEnum.CURVE,
                    _ => IfcProfileTypeEnum.NULL
                }
        : IfcProfileTypeEnum.NULL;
        }

        /// <summary>
        /// Feeding the result back into the Ifc4x3Add2 Convert returns AREA or CURVE unchanged, and
        /// NULL stays NULL.
        /// </summary>
        public static Entry<Ifc4x3Add2.IfcProfileTypeEnum> ConvertTo4x3Add2(this IfcProfileTypeEnum data)
        {
            return data switch {
                IfcProfileTypeEnum.AREA => new Entry<Ifc4x3Add2.IfcProfileTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcProfileTypeEnum.AREA),
                IfcProfileTypeEnum.CURVE => new Entry<Ifc4x3Add2.IfcProfileTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcProfileTypeEnum.CURVE),
                _ => new Entry<Ifc4x3Add2.IfcProfileTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcProfileTypeEnum.NULL)
            };
        }
    }// class ProfileTypeEnumExtensions
} // namespace
