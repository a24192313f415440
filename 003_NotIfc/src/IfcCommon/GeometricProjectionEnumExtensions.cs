/*
 * Translates geometric projection values between the schema-neutral IfcGeometricProjectionEnum and
 * its Ifc2x3, Ifc4 and Ifc4x3Add2 counterparts, with one inbound Convert overload and one outbound
 * ConvertTo method per schema. Each inbound overload checks the Entry's HasValue, switches on the
 * wrapped value and returns the neutral member of the same name, falling back to NULL. Each
 * outbound method wraps the same-named schema member in a new Entry flagged DataEntry.Value, or
 * returns an entry flagged DataEntry.Null holding that schema's NULL. All six methods list the
 * same nine members, so a value can move between two schemas by passing through the neutral enum.
 * For example, an Ifc2x3 entry with value PLAN_VIEW gives neutral PLAN_VIEW, which ConvertTo4 then
 * turns into Ifc4 PLAN_VIEW.
 */
namespace NotIfc.IfcCommon
{
    /// <summary>
    /// Extension operations for <see cref="IfcGeometricProjectionEnum"/>.
    /// </summary>
    public static class GeometricProjectionEnumExtensions
    {

        /// <summary>
        /// Convert from <see cref="NotIfc.Ifc2x3.IfcGeometricProjectionEnum"/>.
        /// </summary>
        /// <param name="data">
        /// The Ifc2x3 version of this object.
        /// </param>
        /// <returns>
        /// A new object if parameter <paramref name="data"/> has a value; otherwise <see cref="IfcGeometricProjectionEnum.NULL"/>.
        /// </returns>
        public static IfcGeometricProjectionEnum Convert(this Entry<NotIfc.Ifc2x3.IfcGeometricProjectionEnum> data)
        {
            // HasValue is tested first so that data.Value is only read for a present entry. An
            // absent entry skips the switch and falls through to the final NULL return.
            if (data.HasValue)
            {
                // The switch maps each Ifc2x3 member to the neutral member of the same name. For
                // example, Ifc2x3 SECTION_VIEW returns IfcGeometricProjectionEnum.SECTION_VIEW.
                switch (data.Value)
                {
                    case NotIfc.Ifc2x3.IfcGeometricProjectionEnum.ELEVATION_VIEW:
                        return IfcGeometricProjectionEnum.ELEVATION_VIEW;
                    case NotIfc.Ifc2x3.IfcGeometricProjectionEnum.GRAPH_VIEW:
                        return IfcGeometricProjectionEnum.GRAPH_VIEW;
                    case NotIfc.Ifc2x3.IfcGeometricProjectionEnum.MODEL_VIEW:
                        return IfcGeometricProjectionEnum.MODEL_VIEW;
                    // NOTDEFINED is an ordinary member here, not an absence marker, so it maps to
                    // neutral NOTDEFINED rather than to NULL.
                    case NotIfc.Ifc2x3.IfcGeometricProjectionEnum.NOTDEFINED:
                        return IfcGeometricProjectionEnum.NOTDEFINED;
                    case NotIfc.Ifc2x3.IfcGeometricProjectionEnum.PLAN_VIEW:
                        return IfcGeometricProjectionEnum.PLAN_VIEW;
                    case NotIfc.Ifc2x3.IfcGeometricProjectionEnum.REFLECTED_PLAN_VIEW:
                        return IfcGeometricProjectionEnum.REFLECTED_PLAN_VIEW;
                    case NotIfc.Ifc2x3.IfcGeometricProjectionEnum.SECTION_VIEW:
                        return IfcGeometricProjectionEnum.SECTION_VIEW;
                    case NotIfc.Ifc2x3.IfcGeometricProjectionEnum.SKETCH_VIEW:
                        return IfcGeometricProjectionEnum.SKETCH_VIEW;
                    // USERDEFINED also passes through as itself, leaving NULL reserved for absent
                    // or unmatched input.
                    case NotIfc.Ifc2x3.IfcGeometricProjectionEnum.USERDEFINED:
                        return IfcGeometricProjectionEnum.USERDEFINED;
                    // This branch handles a present value outside the nine cases, such as Ifc2x3
                    // NULL or an integer cast to the enum with no named member. It returns the
                    // same NULL as an absent entry, so the two cases look alike to the caller.
                    default:
                        return IfcGeometricProjectionEnum.NULL;
                }
            }

            // An entry whose HasValue is false reaches this line and returns NULL without its
            // wrapped value being inspected.
            return IfcGeometricProjectionEnum.NULL;
        }

        /// <summary>
        /// Convert to <see cref="NotIfc.Ifc2x3.IfcGeometricProjectionEnum"/>.
        /// </summary>
        /// <param name="data">
        /// The value to convert.
        /// </param>
        /// <returns>
        /// A new object.
        /// </returns>
        public static Entry<NotIfc.Ifc2x3.IfcGeometricProjectionEnum> ConvertTo2x3(this IfcGeometricProjectionEnum data)
        {
            // Each schema target gets its own method name (ConvertTo2x3, ConvertTo4,
            // ConvertTo4x3Add2) because all three take the same neutral enum and differ only in
            // return type, which C# cannot overload on.
            switch (data)
            {
                // For example, ELEVATION_VIEW yields a new Entry built from DataEntry.Value and
                // Ifc2x3 ELEVATION_VIEW. Every named case uses DataEntry.Value, including
                // NOTDEFINED and USERDEFINED.
                case IfcGeometricProjectionEnum.ELEVATION_VIEW:
                    return new Entry<NotIfc.Ifc2x3.IfcGeometricProjectionEnum>(DataEntry.Value, NotIfc.Ifc2x3.IfcGeometricProjectionEnum.ELEVATION_VIEW);
                case IfcGeometricProjectionEnum.GRAPH_VIEW:
                    return new Entry<NotIfc.Ifc2x3.IfcGeometricProjectionEnum>(DataEntry.Value, NotIfc.Ifc2x3.IfcGeometricProjectionEnum.GRAPH_VIEW);
                case IfcGeometricProjectionEnum.MODEL_VIEW:
                    return new Entry<NotIfc.Ifc2x3.IfcGeometricProjectionEnum>(DataEntry.Value, NotIfc.Ifc2x3.IfcGeometricProjectionEnum.MODEL_VIEW);
                // NOTDEFINED is sent as a present value, which keeps it distinct from the null
                // entry produced by the default branch.
                case IfcGeometricProjectionEnum.NOTDEFINED:
                    return new Entry<NotIfc.Ifc2x3.IfcGeometricProjectionEnum>(DataEntry.Value, NotIfc.Ifc2x3.IfcGeometricProjectionEnum.NOTDEFINED);
                case IfcGeometricProjectionEnum.PLAN_VIEW:
                    return new Entry<NotIfc.Ifc2x3.IfcGeometricProjectionEnum>(DataEntry.Value, NotIfc.Ifc2x3.IfcGeometricProjectionEnum.PLAN_VIEW);
                case IfcGeometricProjectionEnum.REFLECTED_PLAN_VIEW:
                    return new Entry<NotIfc.Ifc2x3.IfcGeometricProjectionEnum>(DataEntry.Value, NotIfc.Ifc2x3.IfcGeometricProjectionEnum.REFLECTED_PLAN_VIEW);
                case IfcGeometricProjectionEnum.SECTION_VIEW:
                    return new Entry<NotIfc.Ifc2x3.IfcGeometricProjectionEnum>(DataEntry.Value, NotIfc.Ifc2x3.IfcGeometricProjectionEnum.SECTION_VIEW);
                case IfcGeometricProjectionEnum.SKETCH_VIEW:
                    return new Entry<NotIfc.Ifc2x3.IfcGeometricProjectionEnum>(DataEntry.Value, NotIfc.Ifc2x3.IfcGeometricProjectionEnum.SKETCH_VIEW);
                case IfcGeometricProjectionEnum.USERDEFINED:
                    return new Entry<NotIfc.Ifc2x3.IfcGeometricProjectionEnum>(DataEntry.Value, NotIfc.Ifc2x3.IfcGeometricProjectionEnum.USERDEFINED);
                // The neutral NULL, or any value without a named member, becomes an entry flagged
                // DataEntry.Null that carries Ifc2x3 NULL in its value slot.
                default:
                    return new Entry<NotIfc.Ifc2x3.IfcGeometricProjectionEnum>(DataEntry.Null, NotIfc.Ifc2x3.IfcGeometricProjectionEnum.NULL);
            }
        }

        /// <summary>
        /// Convert from <see cref="NotIfc.Ifc4.IfcGeometricProjectionEnum"/>.
        /// </summary>
        /// <param name="data">
        /// The Ifc4 version of this object.
        /// </param>
        /// <returns>
        /// A new object if parameter <paramref name="data"/> has a value; otherwise <see cref="IfcGeometricProjectionEnum.NULL"/>.
        /// </returns>
        public static IfcGeometricProjectionEnum Convert(this Entry<NotIfc.Ifc4.IfcGeometricProjectionEnum> data)
        {
            // The compiler picks this overload from the Entry's Ifc4 type argument. The body
            // mirrors the Ifc2x3 overload, with HasValue gating access to data.Value.
            if (data.HasValue)
            {
                // The switch lists the same nine members as the Ifc2x3 overload. For example, Ifc4
                // REFLECTED_PLAN_VIEW returns neutral REFLECTED_PLAN_VIEW.
                switch (data.Value)
                {
                    case NotIfc.Ifc4.IfcGeometricProjectionEnum.ELEVATION_VIEW:
                        return IfcGeometricProjectionEnum.ELEVATION_VIEW;
                    case NotIfc.Ifc4.IfcGeometricProjectionEnum.GRAPH_VIEW:
                        return IfcGeometricProjectionEnum.GRAPH_VIEW;
                    case NotIfc.Ifc4.IfcGeometricProjectionEnum.MODEL_VIEW:
                        return IfcGeometricProjectionEnum.MODEL_VIEW;
                    case NotIfc.Ifc4.IfcGeometricProjectionEnum.NOTDEFINED:
                        return IfcGeometricProjectionEnum.NOTDEFINED;
                    case NotIfc.Ifc4.IfcGeometricProjectionEnum.PLAN_VIEW:
                        return IfcGeometricProjectionEnum.PLAN_VIEW;
                    case NotIfc.Ifc4.IfcGeometricProjectionEnum.REFLECTED_PLAN_VIEW:
                        return IfcGeometricProjectionEnum.REFLECTED_PLAN_VIEW;
                    case NotIfc.Ifc4.IfcGeometricProjectionEnum.SECTION_VIEW:
                        return IfcGeometricProjectionEnum.SECTION_VIEW;
                    case NotIfc.Ifc4.IfcGeometricProjectionEnum.SKETCH_VIEW:
                        return IfcGeometricProjectionEnum.SKETCH_VIEW;
                    case NotIfc.Ifc4.IfcGeometricProjectionEnum.USERDEFINED:
                        // USERDEFINED maps to itself, just as in the other two inbound overloads.
                        return IfcGeometricProjectionEnum.USERDEFINED;
                    default:
                        // Ifc4 NULL and unnamed integer values end here as the neutral NULL.
                        return IfcGeometricProjectionEnum.NULL;
                }
            }

            // This line is reached only when HasValue is false, and it returns NULL.
            return IfcGeometricProjectionEnum.NULL;
        }

        /// <summary>
        /// Convert to <see cref="NotIfc.Ifc4.IfcGeometricProjectionEnum"/>.
        /// </summary>
        /// <param name="data">
        /// The value to convert.
        /// </param>
        /// <returns>
        /// A new object.
        /// </returns>
        public static Entry<NotIfc.Ifc4.IfcGeometricProjectionEnum> ConvertTo4(this IfcGeometricProjectionEnum data)
        {
            // The outbound method for Ifc4 lists the same nine cases as ConvertTo2x3, so a neutral
            // value maps to the identically named member in both schemas.
            switch (data)
            {
                case IfcGeometricProjectionEnum.ELEVATION_VIEW:
                    return new Entry<NotIfc.Ifc4.IfcGeometricProjectionEnum>(DataEntry.Value, NotIfc.Ifc4.IfcGeometricProjectionEnum.ELEVATION_VIEW);
                case IfcGeometricProjectionEnum.GRAPH_VIEW:
                    return new Entry<NotIfc.Ifc4.IfcGeometricProjectionEnum>(DataEntry.Value, NotIfc.Ifc4.IfcGeometricProjectionEnum.GRAPH_VIEW);
                case IfcGeometricProjectionEnum.MODEL_VIEW:
                    return new Entry<NotIfc.Ifc4.IfcGeometricProjectionEnum>(DataEntry.Value, NotIfc.Ifc4.IfcGeometricProjectionEnum.MODEL_VIEW);
                case IfcGeometricProjectionEnum.NOTDEFINED:
                    return new Entry<NotIfc.Ifc4.IfcGeometricProjectionEnum>(DataEntry.Value, NotIfc.Ifc4.IfcGeometricProjectionEnum.NOTDEFINED);
                case IfcGeometricProjectionEnum.PLAN_VIEW:
                    return new Entry<NotIfc.Ifc4.IfcGeometricProjectionEnum>(DataEntry.Value, NotIfc.Ifc4.IfcGeometricProjectionEnum.PLAN_VIEW);
                case IfcGeometricProjectionEnum.REFLECTED_PLAN_VIEW:
                    return new Entry<NotIfc.Ifc4.IfcGeometricProjectionEnum>(DataEntry.Value, NotIfc.Ifc4.IfcGeometricProjectionEnum.REFLECTED_PLAN_VIEW);
                case IfcGeometricProjectionEnum.SECTION_VIEW:
                    return new Entry<NotIfc.Ifc4.IfcGeometricProjectionEnum>(DataEntry.Value, NotIfc.Ifc4.IfcGeometricProjectionEnum.SECTION_VIEW);
                case IfcGeometricProjectionEnum.SKETCH_VIEW:
                    return new Entry<NotIfc.Ifc4.IfcGeometricProjectionEnum>(DataEntry.Value, NotIfc.Ifc4.IfcGeometricProjectionEnum.SKETCH_VIEW);
                case IfcGeometricProjectionEnum.USERDEFINED:
                    return new Entry<NotIfc.Ifc4.IfcGeometricProjectionEnum>(DataEntry.Value, NotIfc.Ifc4.IfcGeometricProjectionEnum.USERDEFINED);
                // The neutral NULL or an unnamed value yields an entry flagged DataEntry.Null
                // holding Ifc4 NULL.
                default:
                    return new Entry<NotIfc.Ifc4.IfcGeometricProjectionEnum>(DataEntry.Null, NotIfc.Ifc4.IfcGeometricProjectionEnum.NULL);
            }
        }

        /// <summary>
        /// Convert from <see cref="NotIfc.Ifc4x3Add2.IfcGeometricProjectionEnum"/>.
        /// </summary>
        /// <param name="data">
        /// The Ifc4x3_add2 version of this object.
        /// </param>
        /// <returns>
        /// A new object if parameter <paramref name="data"/> has a value; otherwise <see cref="IfcGeometricProjectionEnum.NULL"/>.
        /// </returns>
        public static IfcGeometricProjectionEnum Convert(this Entry<NotIfc.Ifc4x3Add2.IfcGeometricProjectionEnum> data)
        {
            // This overload is selected for Entry values of the Ifc4x3Add2 enum and follows the
            // same HasValue-first pattern as the other two inbound overloads.
            if (data.HasValue)
            {
                switch (data.Value)
                {
                    // For example, an entry holding Ifc4x3Add2 MODEL_VIEW returns neutral
                    // MODEL_VIEW. The cases here must stay in step with ConvertTo4x3Add2 below so
                    // that named values map the same way in both directions.
                    case NotIfc.Ifc4x3Add2.IfcGeometricProjectionEnum.ELEVATION_VIEW:
                        return IfcGeometricProjectionEnum.ELEVATION_VIEW;
                    case NotIfc.Ifc4x3Add2.IfcGeometricProjectionEnum.GRAPH_VIEW:
                        return IfcGeometricProjectionEnum.GRAPH_VIEW;
                    case NotIfc.Ifc4x3Add2.IfcGeometricProjectionEnum.MODEL_VIEW:
                        return IfcGeometricProjectionEnum.MODEL_VIEW;
                    case NotIfc.Ifc4x3Add2.IfcGeometricProjectionEnum.NOTDEFINED:
                        return IfcGeometricProjectionEnum.NOTDEFINED;
                    case NotIfc.Ifc4x3Add2.IfcGeometricProjectionEnum.PLAN_VIEW:
                        return IfcGeometricProjectionEnum.PLAN_VIEW;
                    case NotIfc.Ifc4x3Add2.IfcGeometricProjectionEnum.REFLECTED_PLAN_VIEW:
                        return IfcGeometricProjectionEnum.REFLECTED_PLAN_VIEW;
                    case NotIfc.Ifc4x3Add2.IfcGeometricProjectionEnum.SECTION_VIEW:
                        return IfcGeometricProjectionEnum.SECTION_VIEW;
                    case NotIfc.Ifc4x3Add2.IfcGeometricProjectionEnum.SKETCH_VIEW:
                        return IfcGeometricProjectionEnum.SKETCH_VIEW;
                    case NotIfc.Ifc4x3Add2.IfcGeometricProjectionEnum.USERDEFINED:
                        return IfcGeometricProjectionEnum.USERDEFINED;
                    // Ifc4x3Add2 NULL, or any value outside the nine named cases, collapses to the
                    // neutral NULL.
                    default:
                        return IfcGeometricProjectionEnum.NULL;
                }
            }

            // An absent entry returns NULL here without its value being read.
            return IfcGeometricProjectionEnum.NULL;
        }

        /// <summary>
        /// Convert to <see cref="NotIfc.Ifc4x3Add2.IfcGeometricProjectionEnum"/>.
        /// </summary>
        /// <param name="data">
        /// The value to convert.
        /// </param>
        /// <returns>
        /// A new object.
        /// </returns>
        public static Entry<NotIfc.Ifc4x3Add2.IfcGeometricProjectionEnum> ConvertTo4x3Add2(this IfcGeometricProjectionEnum data)
        {
            // This method converts a neutral value into an Ifc4x3Add2 entry using the same nine
            // name-for-name cases as the other outbound methods.
            switch (data)
            {
                case IfcGeometricProjectionEnum.ELEVATION_VIEW:
                    return new Entry<NotIfc.Ifc4x3Add2.IfcGeometricProjectionEnum>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcGeometricProjectionEnum.ELEVATION_VIEW);
                case IfcGeometricProjectionEnum.GRAPH_VIEW:
                    return new Entry<NotIfc.Ifc4x3Add2.IfcGeometricProjectionEnum>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcGeometricProjectionEnum.GRAPH_VIEW);
                case IfcGeometricProjectionEnum.MODEL_VIEW:
                    return new Entry<NotIfc.Ifc4x3Add2.IfcGeometricProjectionEnum>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcGeometricProjectionEnum.MODEL_VIEW);
                case IfcGeometricProjectionEnum.NOTDEFINED:
                    return new Entry<NotIfc.Ifc4x3Add2.IfcGeometricProjectionEnum>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcGeometricProjectionEnum.NOTDEFINED);
                case IfcGeometricProjectionEnum.PLAN_VIEW:
                    return new Entry<NotIfc.Ifc4x3Add2.IfcGeometricProjectionEnum>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcGeometricProjectionEnum.PLAN_VIEW);
                case IfcGeometricProjectionEnum.REFLECTED_PLAN_VIEW:
                    return new Entry<NotIfc.Ifc4x3Add2.IfcGeometricProjectionEnum>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcGeometricProjectionEnum.REFLECTED_PLAN_VIEW);
                case IfcGeometricProjectionEnum.SECTION_VIEW:
                    return new Entry<NotIfc.Ifc4x3Add2.IfcGeometricProjectionEnum>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcGeometricProjectionEnum.SECTION_VIEW);
                case IfcGeometricProjectionEnum.SKETCH_VIEW:
                    return new Entry<NotIfc.Ifc4x3Add2.IfcGeometricProjectionEnum>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcGeometricProjectionEnum.SKETCH_VIEW);
                case IfcGeometricProjectionEnum.USERDEFINED:
                    return new Entry<NotIfc.Ifc4x3Add2.IfcGeometricProjectionEnum>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcGeometricProjectionEnum.USERDEFINED);
                // This branch receives the neutral NULL and unnamed values and returns an entry
                // flagged DataEntry.Null that carries Ifc4x3Add2 NULL.
                default:
                    return new Entry<NotIfc.Ifc4x3Add2.IfcGeometricProjectionEnum>(DataEntry.Null, NotIfc.Ifc4x3Add2.IfcGeometricProjectionEnum.NULL);
            }
        }
    };
}
