/*
 * Translates B-spline surface form values between the schema-neutral IfcBSplineSurfaceForm enum
 * and its Ifc4 and Ifc4x3Add2 counterparts, with one pair of methods per schema. The Convert
 * overloads take an Entry wrapping a schema enum, check HasValue, then switch on the wrapped value
 * and return the neutral member with the same name. The ConvertTo methods go the other way and
 * wrap the same-named schema member in a new Entry flagged DataEntry.Value. In both directions, a
 * value with no listed counterpart falls to a default branch that yields NULL. Members are paired
 * by name, never by numeric value, so the enums' underlying numbers need not line up.
 */
namespace NotIfc.IfcCommon
{
    /// <summary>
    /// Extension operations for <see cref="IfcBSplineSurfaceForm"/>.
    /// </summary>
    public static class BSplineSurfaceFormExtensions
    {

        /// <summary>
        /// Convert from <see cref="NotIfc.Ifc4.IfcBSplineSurfaceForm"/>.
        /// </summary>
        /// <param name="data">
        /// The Ifc4 version of this object.
        /// </param>
        /// <returns>
        /// A new object if parameter <paramref name="data"/> has a value; otherwise <see cref="IfcBSplineSurfaceForm.NULL"/>.
        /// </returns>
        public static IfcBSplineSurfaceForm Convert(this Entry<NotIfc.Ifc4.IfcBSplineSurfaceForm> data)
        {
            // HasValue is checked before data.Value is read, so an absent entry never reaches the
            // switch and ends at the final return with NULL.
            if (data.HasValue)
            {
                // Each case maps one Ifc4 member to the neutral member of the same name. For
                // example, an entry holding Ifc4 RULED_SURF returns
                // IfcBSplineSurfaceForm.RULED_SURF.
                switch (data.Value)
                {
                    case NotIfc.Ifc4.IfcBSplineSurfaceForm.CONICAL_SURF:
                        return IfcBSplineSurfaceForm.CONICAL_SURF;
                    case NotIfc.Ifc4.IfcBSplineSurfaceForm.CYLINDRICAL_SURF:
                        return IfcBSplineSurfaceForm.CYLINDRICAL_SURF;
                    case NotIfc.Ifc4.IfcBSplineSurfaceForm.GENERALISED_CONE:
                        return IfcBSplineSurfaceForm.GENERALISED_CONE;
                    case NotIfc.Ifc4.IfcBSplineSurfaceForm.PLANE_SURF:
                        return IfcBSplineSurfaceForm.PLANE_SURF;
                    case NotIfc.Ifc4.IfcBSplineSurfaceForm.QUADRIC_SURF:
                        return IfcBSplineSurfaceForm.QUADRIC_SURF;
                    case NotIfc.Ifc4.IfcBSplineSurfaceForm.RULED_SURF:
                        return IfcBSplineSurfaceForm.RULED_SURF;
                    case NotIfc.Ifc4.IfcBSplineSurfaceForm.SPHERICAL_SURF:
                        return IfcBSplineSurfaceForm.SPHERICAL_SURF;
                    case NotIfc.Ifc4.IfcBSplineSurfaceForm.SURF_OF_LINEAR_EXTRUSION:
                        return IfcBSplineSurfaceForm.SURF_OF_LINEAR_EXTRUSION;
                    case NotIfc.Ifc4.IfcBSplineSurfaceForm.SURF_OF_REVOLUTION:
                        return IfcBSplineSurfaceForm.SURF_OF_REVOLUTION;
                    case NotIfc.Ifc4.IfcBSplineSurfaceForm.TOROIDAL_SURF:
                        return IfcBSplineSurfaceForm.TOROIDAL_SURF;
                    // UNSPECIFIED is a real member and maps to itself, so a present but
                    // unspecified form stays distinct from NULL.
                    case NotIfc.Ifc4.IfcBSplineSurfaceForm.UNSPECIFIED:
                        return IfcBSplineSurfaceForm.UNSPECIFIED;
                    // This branch is reached when the entry has a value outside the eleven cases
                    // above, such as Ifc4 NULL or an integer cast to the enum with no named
                    // member. It collapses to the neutral NULL, the same result as an absent
                    // entry, so a caller cannot tell the two cases apart from the return value.
                    default:
                        return IfcBSplineSurfaceForm.NULL;
                }
            }

            // This is the only path for an entry whose HasValue is false, and the wrapped value is
            // never inspected.
            return IfcBSplineSurfaceForm.NULL;
        }

        /// <summary>
        /// Convert to <see cref="NotIfc.Ifc4.IfcBSplineSurfaceForm"/>.
        /// </summary>
        /// <param name="data">
        /// The value to convert.
        /// </param>
        /// <returns>
        /// A new object.
        /// </returns>
        public static Entry<NotIfc.Ifc4.IfcBSplineSurfaceForm> ConvertTo4(this IfcBSplineSurfaceForm data)
        {
            // The method is named ConvertTo4 rather than overloading a shared name because it
            // takes the same neutral enum as ConvertTo4x3Add2 and differs only in return type,
            // which C# cannot overload on.
            switch (data)
            {
                // For example, CONICAL_SURF becomes a new Entry built from DataEntry.Value and
                // Ifc4 CONICAL_SURF. A member added to either enum needs a case here and in the
                // matching Convert overload, otherwise it falls to the default branch.
                case IfcBSplineSurfaceForm.CONICAL_SURF:
                    return new Entry<NotIfc.Ifc4.IfcBSplineSurfaceForm>(DataEntry.Value, NotIfc.Ifc4.IfcBSplineSurfaceForm.CONICAL_SURF);
                case IfcBSplineSurfaceForm.CYLINDRICAL_SURF:
                    return new Entry<NotIfc.Ifc4.IfcBSplineSurfaceForm>(DataEntry.Value, NotIfc.Ifc4.IfcBSplineSurfaceForm.CYLINDRICAL_SURF);
                case IfcBSplineSurfaceForm.GENERALISED_CONE:
                    return new Entry<NotIfc.Ifc4.IfcBSplineSurfaceForm>(DataEntry.Value, NotIfc.Ifc4.IfcBSplineSurfaceForm.GENERALISED_CONE);
                case IfcBSplineSurfaceForm.PLANE_SURF:
                    return new Entry<NotIfc.Ifc4.IfcBSplineSurfaceForm>(DataEntry.Value, NotIfc.Ifc4.IfcBSplineSurfaceForm.PLANE_SURF);
                case IfcBSplineSurfaceForm.QUADRIC_SURF:
                    return new Entry<NotIfc.Ifc4.IfcBSplineSurfaceForm>(DataEntry.Value, NotIfc.Ifc4.IfcBSplineSurfaceForm.QUADRIC_SURF);
                case IfcBSplineSurfaceForm.RULED_SURF:
                    return new Entry<NotIfc.Ifc4.IfcBSplineSurfaceForm>(DataEntry.Value, NotIfc.Ifc4.IfcBSplineSurfaceForm.RULED_SURF);
                case IfcBSplineSurfaceForm.SPHERICAL_SURF:
                    return new Entry<NotIfc.Ifc4.IfcBSplineSurfaceForm>(DataEntry.Value, NotIfc.Ifc4.IfcBSplineSurfaceForm.SPHERICAL_SURF);
                case IfcBSplineSurfaceForm.SURF_OF_LINEAR_EXTRUSION:
                    return new Entry<NotIfc.Ifc4.IfcBSplineSurfaceForm>(DataEntry.Value, NotIfc.Ifc4.IfcBSplineSurfaceForm.SURF_OF_LINEAR_EXTRUSION);
                case IfcBSplineSurfaceForm.SURF_OF_REVOLUTION:
                    return new Entry<NotIfc.Ifc4.IfcBSplineSurfaceForm>(DataEntry.Value, NotIfc.Ifc4.IfcBSplineSurfaceForm.SURF_OF_REVOLUTION);
                case IfcBSplineSurfaceForm.TOROIDAL_SURF:
                    return new Entry<NotIfc.Ifc4.IfcBSplineSurfaceForm>(DataEntry.Value, NotIfc.Ifc4.IfcBSplineSurfaceForm.TOROIDAL_SURF);
                // UNSPECIFIED is carried across with DataEntry.Value like any other named form, so
                // it is not treated as an absent value.
                case IfcBSplineSurfaceForm.UNSPECIFIED:
                    return new Entry<NotIfc.Ifc4.IfcBSplineSurfaceForm>(DataEntry.Value, NotIfc.Ifc4.IfcBSplineSurfaceForm.UNSPECIFIED);
                // This branch catches the neutral NULL and any value with no named member. The
                // entry is flagged DataEntry.Null and still carries Ifc4 NULL in its value slot,
                // so the caller always receives a constructed Entry.
                default:
                    return new Entry<NotIfc.Ifc4.IfcBSplineSurfaceForm>(DataEntry.Null, NotIfc.Ifc4.IfcBSplineSurfaceForm.NULL);
            }
        }

        /// <summary>
        /// Convert from <see cref="NotIfc.Ifc4x3Add2.IfcBSplineSurfaceForm"/>.
        /// </summary>
        /// <param name="data">
        /// The Ifc4x3_add2 version of this object.
        /// </param>
        /// <returns>
        /// A new object if parameter <paramref name="data"/> has a value; otherwise <see cref="IfcBSplineSurfaceForm.NULL"/>.
        /// </returns>
        public static IfcBSplineSurfaceForm Convert(this Entry<NotIfc.Ifc4x3Add2.IfcBSplineSurfaceForm> data)
        {
            // C# picks this overload over the Ifc4 one from the Entry's type argument. As in the
            // Ifc4 overload, HasValue gates access to data.Value.
            if (data.HasValue)
            {
                switch (data.Value)
                {
                    // For example, an entry holding Ifc4x3Add2 SURF_OF_REVOLUTION returns the
                    // neutral SURF_OF_REVOLUTION. The cases match the Ifc4 overload one for one.
                    case NotIfc.Ifc4x3Add2.IfcBSplineSurfaceForm.CONICAL_SURF:
                        return IfcBSplineSurfaceForm.CONICAL_SURF;
                    case NotIfc.Ifc4x3Add2.IfcBSplineSurfaceForm.CYLINDRICAL_SURF:
                        return IfcBSplineSurfaceForm.CYLINDRICAL_SURF;
                    case NotIfc.Ifc4x3Add2.IfcBSplineSurfaceForm.GENERALISED_CONE:
                        return IfcBSplineSurfaceForm.GENERALISED_CONE;
                    case NotIfc.Ifc4x3Add2.IfcBSplineSurfaceForm.PLANE_SURF:
                        return IfcBSplineSurfaceForm.PLANE_SURF;
                    case NotIfc.Ifc4x3Add2.IfcBSplineSurfaceForm.QUADRIC_SURF:
                        return IfcBSplineSurfaceForm.QUADRIC_SURF;
                    case NotIfc.Ifc4x3Add2.IfcBSplineSurfaceForm.RULED_SURF:
                        return IfcBSplineSurfaceForm.RULED_SURF;
                    case NotIfc.Ifc4x3Add2.IfcBSplineSurfaceForm.SPHERICAL_SURF:
                        return IfcBSplineSurfaceForm.SPHERICAL_SURF;
                    case NotIfc.Ifc4x3Add2.IfcBSplineSurfaceForm.SURF_OF_LINEAR_EXTRUSION:
                        return IfcBSplineSurfaceForm.SURF_OF_LINEAR_EXTRUSION;
                    case NotIfc.Ifc4x3Add2.IfcBSplineSurfaceForm.SURF_OF_REVOLUTION:
                        return IfcBSplineSurfaceForm.SURF_OF_REVOLUTION;
                    case NotIfc.Ifc4x3Add2.IfcBSplineSurfaceForm.TOROIDAL_SURF:
                        return IfcBSplineSurfaceForm.TOROIDAL_SURF;
                    case NotIfc.Ifc4x3Add2.IfcBSplineSurfaceForm.UNSPECIFIED:
                        return IfcBSplineSurfaceForm.UNSPECIFIED;
                    // Ifc4x3Add2 NULL, or any integer cast to the enum without a named member,
                    // ends here as the neutral NULL.
                    default:
                        return IfcBSplineSurfaceForm.NULL;
                }
            }

            // An entry whose HasValue is false reaches this line and yields NULL without its value
            // being read.
            return IfcBSplineSurfaceForm.NULL;
        }

        /// <summary>
        /// Convert to <see cref="NotIfc.Ifc4x3Add2.IfcBSplineSurfaceForm"/>.
        /// </summary>
        /// <param name="data">
        /// The value to convert.
        /// </param>
        /// <returns>
        /// A new object.
        /// </returns>
        public static Entry<NotIfc.Ifc4x3Add2.IfcBSplineSurfaceForm> ConvertTo4x3Add2(this IfcBSplineSurfaceForm data)
        {
            // This is the counterpart of ConvertTo4 for Ifc4x3Add2 and has the same eleven cases,
            // so a neutral form converts to the identically named member under either schema.
            switch (data)
            {
                case IfcBSplineSurfaceForm.CONICAL_SURF:
                    return new Entry<NotIfc.Ifc4x3Add2.IfcBSplineSurfaceForm>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcBSplineSurfaceForm.CONICAL_SURF);
                case IfcBSplineSurfaceForm.CYLINDRICAL_SURF:
                    return new Entry<NotIfc.Ifc4x3Add2.IfcBSplineSurfaceForm>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcBSplineSurfaceForm.CYLINDRICAL_SURF);
                case IfcBSplineSurfaceForm.GENERALISED_CONE:
                    return new Entry<NotIfc.Ifc4x3Add2.IfcBSplineSurfaceForm>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcBSplineSurfaceForm.GENERALISED_CONE);
                case IfcBSplineSurfaceForm.PLANE_SURF:
                    return new Entry<NotIfc.Ifc4x3Add2.IfcBSplineSurfaceForm>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcBSplineSurfaceForm.PLANE_SURF);
                case IfcBSplineSurfaceForm.QUADRIC_SURF:
                    return new Entry<NotIfc.Ifc4x3Add2.IfcBSplineSurfaceForm>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcBSplineSurfaceForm.QUADRIC_SURF);
                case IfcBSplineSurfaceForm.RULED_SURF:
                    return new Entry<NotIfc.Ifc4x3Add2.IfcBSplineSurfaceForm>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcBSplineSurfaceForm.RULED_SURF);
                case IfcBSplineSurfaceForm.SPHERICAL_SURF:
                    return new Entry<NotIfc.Ifc4x3Add2.IfcBSplineSurfaceForm>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcBSplineSurfaceForm.SPHERICAL_SURF);
                case IfcBSplineSurfaceForm.SURF_OF_LINEAR_EXTRUSION:
                    return new Entry<NotIfc.Ifc4x3Add2.IfcBSplineSurfaceForm>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcBSplineSurfaceForm.SURF_OF_LINEAR_EXTRUSION);
                case IfcBSplineSurfaceForm.SURF_OF_REVOLUTION:
                    return new Entry<NotIfc.Ifc4x3Add2.IfcBSplineSurfaceForm>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcBSplineSurfaceForm.SURF_OF_REVOLUTION);
                case IfcBSplineSurfaceForm.TOROIDAL_SURF:
                    return new Entry<NotIfc.Ifc4x3Add2.IfcBSplineSurfaceForm>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcBSplineSurfaceForm.TOROIDAL_SURF);
                case IfcBSplineSurfaceForm.UNSPECIFIED:
                    return new Entry<NotIfc.Ifc4x3Add2.IfcBSplineSurfaceForm>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcBSplineSurfaceForm.UNSPECIFIED);
                // The neutral NULL and unnamed values produce an entry flagged DataEntry.Null that
                // holds Ifc4x3Add2 NULL.
                default:
                    return new Entry<NotIfc.Ifc4x3Add2.IfcBSplineSurfaceForm>(DataEntry.Null, NotIfc.Ifc4x3Add2.IfcBSplineSurfaceForm.NULL);
            }
        }
    };
}
