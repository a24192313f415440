/*
 * Converts text path directions (DOWN, LEFT, RIGHT, UP) between the shared IfcCommon enum and the
 * Ifc2x3, Ifc4 and Ifc4x3Add2 schema enums. Reading goes through the Convert overloads, which turn
 * a schema Entry into a bare common value and collapse an empty entry or an unrecognised member to
 * NULL. Writing goes through ConvertTo2x3, ConvertTo4 and ConvertTo4x3Add2. These allocate a new
 * Entry whose DataEntry flag says whether one of the four directions was present. Nothing is
 * cached or shared between calls.
 */
using System;

namespace NotIfc.IfcCommon
{
    public static class TextPathExtensions
    {
        /// <summary>
        /// Value is read only on the HasValue branch of the conditional. For example, an Ifc2x3
        /// entry holding LEFT yields LEFT, while an entry without a value yields NULL.
        /// </summary>
        public static IfcTextPath Convert(this Entry<Ifc2x3.IfcTextPath> data)
        {
            return data.HasValue ?
                data.Value switch {
                    Ifc2x3.IfcTextPath.DOWN => IfcTextPath.DOWN,
                    Ifc2x3.IfcTextPath.LEFT => IfcTextPath.LEFT,
                    Ifc2x3.IfcTextPath.RIGHT => IfcTextPath.RIGHT,
                    Ifc2x3.IfcTextPath.UP => IfcTextPath.UP,
                    _ => IfcTextPath.NULL
                }
        : IfcTextPath.NULL;
        }

        /// <summary>
        /// The fallback arm builds an entry whose flag is DataEntry.Null but whose payload is still
        /// set, to the Ifc2x3 NULL member.
        /// </summary>
        public static Entry<Ifc2x3.IfcTextPath> ConvertTo2x3(this IfcTextPath data)
        {
            return data switch {
                IfcTextPath.DOWN => new Entry<Ifc2x3.IfcTextPath>(DataEntry.Value, Ifc2x3.IfcTextPath.DOWN),
                IfcTextPath.LEFT => new Entry<Ifc2x3.IfcTextPath>(DataEntry.Value, Ifc2x3.IfcTextPath.LEFT),
                IfcTextPath.RIGHT => new Entry<Ifc2x3.IfcTextPath>(DataEntry.Value, Ifc2x3.IfcTextPath.RIGHT),
                IfcTextPath.UP => new Entry<Ifc2x3.IfcTextPath>(DataEntry.Value, Ifc2x3.IfcTextPath.UP),
                _ => new Entry<Ifc2x3.IfcTextPath>(DataEntry.Null, Ifc2x3.IfcTextPath.NULL)
            };
        }

        public static IfcTextPath Convert(this Entry<Ifc4.IfcTextPath> data)
        {
            return data.HasValue ?
                data.Value switch {
                    Ifc4.IfcTextPath.DOWN => IfcTextPath.DOWN,
                    Ifc4.IfcTextPath.LEFT => IfcTextPath.LEFT,
                    Ifc4.IfcTextPath.RIGHT => IfcTextPath.RIGHT,
                    Ifc4.IfcTextPath.UP => IfcTextPath.UP,
                    _ => IfcTextPath.NULL
                }
        : IfcTextPath.NULL;
        }

        /// <summary>
        /// A valued Ifc4 entry holding NULL, passed through Convert and then ConvertTo4, comes back
        /// flagged DataEntry.Null instead of DataEntry.Value.
        /// </summary>
        public static Entry<Ifc4.IfcTextPath> ConvertTo4(this IfcTextPath data)
        {
            return data switch {
                IfcTextPath.DOWN => new Entry<Ifc4.IfcTextPath>(DataEntry.Value, Ifc4.IfcTextPath.DOWN),
                IfcTextPath.LEFT => new Entry<Ifc4.IfcTextPath>(DataEntry.Value, Ifc4.IfcTextPath.LEFT),
                IfcTextPath.RIGHT => new Entry<Ifc4.IfcTextPath>(DataEntry.Value, Ifc4.IfcTextPath.RIGHT),
                IfcTextPath.UP => new Entry<Ifc4.IfcTextPath>(DataEntry.Value, Ifc4.IfcTextPath.UP),
                _ => new Entry<Ifc4.IfcTextPath>(DataEntry.Null, Ifc4.IfcTextPath.NULL)
            };
        }

        public static IfcTextPath Convert(this Entry<Ifc4x3Add2.IfcTextPath> data)
        {
            return data.HasValue ?
                data.Value switch {
                    Ifc4x3Add2.IfcTextPath.DOWN => IfcTextPath.DOWN,
                    Ifc4x3Add2.IfcTextPath.LEFT => IfcTextPath.LEFT,
                    Ifc4x3Add2.IfcTextPath.RIGHT => IfcTextPath.RIGHT,
                    Ifc4x3Add2.IfcTextPath.UP => IfcTextPath.UP,
                    _ => IfcTextPath.NULL
                }
        : IfcTextPath.NULL;
        }

        /// <summary>
        /// Gives the same four-way mapping for the Ifc4x3Add2 schema. A direction added to the
        /// common enum needs a new arm here and in each of the three Convert overloads, or it falls
        /// through to the NULL entry.
        /// </summary>
        public static Entry<Ifc4x3Add2.IfcTextPath> ConvertTo4x3Add2(this IfcTextPath data)
        {
            return data switch {
                IfcTextPath.DOWN => new Entry<Ifc4x3Add2.IfcTextPath>(DataEntry.Value, Ifc4x3Add2.IfcTextPath.DOWN),
                IfcTextPath.LEFT => new Entry<Ifc4x3Add2.IfcTextPath>(DataEntry.Value, Ifc4x3Add2.IfcTextPath.LEFT),
                IfcTextPath.RIGHT => new Entry<Ifc4x3Add2.IfcTextPath>(DataEntry.Value, Ifc4x3Add2.IfcTextPath.RIGHT),
                IfcTextPath.UP => new Entry<Ifc4x3Add2.IfcTextPath>(DataEntry.Value, Ifc4x3Add2.IfcTextPath.UP),
                _ => new Entry<Ifc4x3Add2.IfcTextPath>(DataEntry.Null, Ifc4x3Add2.IfcTextPath.NULL)
            };
        }
    }// class TextPathExtensions
} // namespace
