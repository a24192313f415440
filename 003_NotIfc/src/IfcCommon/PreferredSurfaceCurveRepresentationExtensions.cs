/*
 * Translates the preferred surface curve representation between the shared IfcCommon enum and the
 * Ifc4 and Ifc4x3Add2 schema enums, in both directions. The Convert overloads read a schema Entry
 * and return a plain common value. An entry without a value and any unlisted schema member both
 * become NULL. The ConvertTo methods wrap a common value in a new Entry, flagged DataEntry.Value
 * for CURVE3D, PCURVE_S1 and PCURVE_S2 and DataEntry.Null otherwise. Members are matched by name,
 * so the enums need not share numeric values, and no state is kept between calls.
 */
using System;

namespace NotIfc.IfcCommon
{
    public static class PreferredSurfaceCurveRepresentationExtensions
    {
        /// <summary>
        /// HasValue is checked before Value is read, and when it is false the result is NULL
        /// without entering the switch. For example, an Ifc4 entry holding PCURVE_S2 becomes the
        /// common PCURVE_S2.
        /// </summary>
        public static IfcPreferredSurfaceCurveRepresentation Convert(this Entry<Ifc4.IfcPreferredSurfaceCurveRepresentation> data)
        {
            return data.HasValue ?
                data.Value switch {
                    Ifc4.IfcPreferredSurfaceCurveRepresentation.CURVE3D => IfcPreferredSurfaceCurveRepresentation.CURVE3D,
                    Ifc4.IfcPreferredSurfaceCurveRepresentation.PCURVE_S1 => IfcPreferredSurfaceCurveRepresentation.PCURVE_S1,
                    Ifc4.IfcPreferredSurfaceCurveRepresentation.PCURVE_S2 => IfcPreferredSurfaceCurveRepresentation.PCURVE_S2,
                    _ => IfcPreferredSurfaceCurveRepresentation.NULL
                }
        : IfcPreferredSurfaceCurveRepresentation.NULL;
        }

        /// <summary>
        /// The discard arm catches the common NULL and any integer cast into the enum outside the
        /// three named members. It returns an entry flagged DataEntry.Null that still carries the
        /// Ifc4 NULL member as its value.
        /// </summary>
        public static Entry<Ifc4.IfcPreferredSurfaceCurveRepresentation> ConvertTo4(this IfcPreferredSurfaceCurveRepresentation data)
        {
            return data switch {
                IfcPreferredSurfaceCurveRepresentation.CURVE3D => new Entry<Ifc4.IfcPreferredSurfaceCurveRepresentation>(DataEntry.Value, Ifc4.IfcPreferredSurfaceCurveRepresentation.CURVE3D),
                IfcPreferredSurfaceCurveRepresentation.PCURVE_S1 => new Entry<Ifc4.IfcPreferredSurfaceCurveRepresentation>(DataEntry.Value, Ifc4.IfcPreferredSurfaceCurveRepresentation.PCURVE_S1),
                IfcPreferredSurfaceCurveRepresentation.PCURVE_S2 => new Entry<Ifc4.IfcPreferredSurfaceCurveRepresentation>(DataEntry.Value, Ifc4.IfcPreferredSurfaceCurveRepresentation.PCURVE_S2),
                _ => new Entry<Ifc4.IfcPreferredSurfaceCurveRepresentation>(DataEntry.Null, Ifc4.IfcPreferredSurfaceCurveRepresentation.NULL)
            };
        }

        /// <summary>
        /// Mirrors the Ifc4 reader for Ifc4x3Add2 entries. A valued entry whose member is not one
        /// of the three listed ones converts to NULL, just like an empty entry.
        /// </summary>
        public static IfcPreferredSurfaceCurveRepresentation Convert(this Entry<Ifc4x3Add2.IfcPreferredSurfaceCurveRepresentation> data)
        {
            return data.HasValue ?
                data.Value switch {
                    Ifc4x3Add2.IfcPreferredSurfaceCurveRepresentation.CURVE3D => IfcPreferredSurfaceCurveRepresentation.CURVE3D,
                    Ifc4x3Add2.IfcPreferredSurfaceCurveRepresentation.PCURVE_S1 => IfcPreferredSurfaceCurveRepresentation.PCURVE_S1,
                    Ifc4x3Add2.IfcPreferredSurfaceCurveRepresentation.PCURVE_S2 => IfcPreferredSurfaceCurveRepresentation.PCURVE_S2,
                    _ => IfcPreferredSurfaceCurveRepresentation.NULL
                }
        : IfcPreferredSurfaceCurveRepresentation.NULL;
        }

        /// <summary>
        /// ConvertTo4x3Add2 followed by Convert returns the starting member for CURVE3D, PCURVE_S1
        /// and PCURVE_S2, while NULL comes back as NULL through the empty-entry branch.
        /// </summary>
        public static Entry<Ifc4x3Add2.IfcPreferredSurfaceCurveRepresentation> ConvertTo4x3Add2(this IfcPreferredSurfaceCurveRepresentation data)
        {
            return data switch {
                IfcPreferredSurfaceCurveRepresentation.CURVE3D => new Entry<Ifc4x3Add2.IfcPreferredSurfaceCurveRepresentation>(DataEntry.Value, Ifc4x3Add2.IfcPreferredSurfaceCurveRepresentation.CURVE3D),
                IfcPreferredSurfaceCurveRepresentation.PCURVE_S1 => new Entry<Ifc4x3Add2.IfcPreferredSurfaceCurveRepresentation>(DataEntry.Value, Ifc4x3Add2.IfcPreferredSurfaceCurveRepresentation.PCURVE_S1),
                IfcPreferredSurfaceCurveRepresentation.PCURVE_S2 => new Entry<Ifc4x3Add2.IfcPreferredSurfaceCurveRepresentation>(DataEntry.Value, Ifc4x3Add2.IfcPreferredSurfaceCurveRepresentation.PCURVE_S2),
                _ => new Entry<Ifc4x3Add2.IfcPreferredSurfaceCurveRepresentation>(DataEntry.Null, Ifc4x3Add2.IfcPreferredSurfaceCurveRepresentation.NULL)
            };
        }
    }// class PreferredSurfaceCurveRepresentationExtensions
} // namespace
