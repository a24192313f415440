/*
 * Translates three enumerations between the per-schema Entry wrappers of the Ifc2x3, Ifc4 and
 * Ifc4x3Add2 namespaces and one shared enum type for each, so a value read under one schema can be
 * written under another. Each Convert overload checks HasValue, then maps the member by name to
 * the shared enum, turning absence and unknown members into that enum's NULL. Each ConvertTo
 * method goes the other way and rebuilds an Entry flagged DataEntry.Value for known members or
 * DataEntry.Null otherwise. Moving a value across schemas takes two calls in order: Convert on the
 * source entry, then the ConvertTo method for the target schema. No state is held, and each method
 * is a single expression.
 */
using System;

namespace NotIfc.IfcCommon
{
    /// <summary>
    /// Upstream comment:
    /// Flag to specify whether the coordinates are defined in an object's coordinate system or in the global world coordinate system.
    /// </summary>
    public static class GlobalOrLocalEnumExtensions
    {
        /// <summary>
        /// The flag is read only when HasValue is true, so an absent entry becomes NULL without its
        /// stored Value being examined. Matching is by enum member rather than by underlying
        /// number, so the result stays correct even if the two enums number their members
        /// differently. The discard arm catches anything else, such as an integer cast into the
        /// Ifc2x3 enum or that enum's own NULL member, and returns NULL instead of letting the
        /// switch throw SwitchExpressionException.
        /// </summary>
        public static IfcGlobalOrLocalEnum Convert(this Entry<NotIfc.Ifc2x3.IfcGlobalOrLocalEnum> data) => data.HasValue ? data.Value switch
        {
            NotIfc.Ifc2x3.IfcGlobalOrLocalEnum.GLOBAL_COORDS => IfcGlobalOrLocalEnum.GLOBAL_COORDS,
            NotIfc.Ifc2x3.IfcGlobalOrLocalEnum.LOCAL_COORDS => IfcGlobalOrLocalEnum.LOCAL_COORDS,
            _ => IfcGlobalOrLocalEnum.NULL
        } : IfcGlobalOrLocalEnum.NULL;
        /// <summary>
        /// Inverse of the Convert overload above. Known members come back flagged DataEntry.Value,
        /// while NULL and any value outside the named members produce an entry flagged
        /// DataEntry.Null that carries the Ifc2x3 NULL member. Example: an Ifc2x3 entry holding
        /// LOCAL_COORDS passes through Convert to the shared LOCAL_COORDS and back here to
        /// Entry(DataEntry.Value, LOCAL_COORDS), so known values survive the round trip. An entry
        /// that was present but held NULL comes back flagged DataEntry.Null instead. Each target
        /// schema needs its own method name because these methods take the same parameter and
        /// differ only in return type, which C# cannot overload on.
        /// </summary>
        public static Entry<NotIfc.Ifc2x3.IfcGlobalOrLocalEnum> ConvertTo2x3(this IfcGlobalOrLocalEnum data) => data switch
        {
            IfcGlobalOrLocalEnum.GLOBAL_COORDS => new Entry<NotIfc.Ifc2x3.IfcGlobalOrLocalEnum>(DataEntry.Value, NotIfc.Ifc2x3.IfcGlobalOrLocalEnum.GLOBAL_COORDS),
            IfcGlobalOrLocalEnum.LOCAL_COORDS => new Entry<NotIfc.Ifc2x3.IfcGlobalOrLocalEnum>(DataEntry.Value, NotIfc.Ifc2x3.IfcGlobalOrLocalEnum.LOCAL_COORDS),
            _ => new Entry<NotIfc.Ifc2x3.IfcGlobalOrLocalEnum>(DataEntry.Null, NotIfc.Ifc2x3.IfcGlobalOrLocalEnum.NULL)
        };


        /// <summary>
        /// The rules match the Ifc2x3 overload. The compiler picks this overload from the Entry's
        /// type argument, so callers write Convert whatever the source schema. Example:
        /// Entry(DataEntry.Value, Ifc4 GLOBAL_COORDS) yields the shared GLOBAL_COORDS, which
        /// ConvertTo2x3 or ConvertTo4x3Add2 can then wrap for another schema.
        /// </summary>
        public static IfcGlobalOrLocalEnum Convert(this Entry<NotIfc.Ifc4.IfcGlobalOrLocalEnum> data) => data.HasValue ? data.Value switch
        {
            NotIfc.Ifc4.IfcGlobalOrLocalEnum.GLOBAL_COORDS => IfcGlobalOrLocalEnum.GLOBAL_COORDS,
            NotIfc.Ifc4.IfcGlobalOrLocalEnum.LOCAL_COORDS => IfcGlobalOrLocalEnum.LOCAL_COORDS,
            _ => IfcGlobalOrLocalEnum.NULL
        } : IfcGlobalOrLocalEnum.NULL;
        /// <summary>
        /// Produces Ifc4 entries by the same rule as ConvertTo2x3. The two coordinate members are
        /// flagged DataEntry.Value, and everything else, including the shared NULL, becomes a
        /// DataEntry.Null entry carrying the Ifc4 NULL member.
        /// </summary>
        public static Entry<NotIfc.Ifc4.IfcGlobalOrLocalEnum> ConvertTo4(this IfcGlobalOrLocalEnum data) => data switch
        {
            IfcGlobalOrLocalEnum.GLOBAL_COORDS => new Entry<NotIfc.Ifc4.IfcGlobalOrLocalEnum>(DataEntry.Value, NotIfc.Ifc4.IfcGlobalOrLocalEnum.GLOBAL_COORDS),
            IfcGlobalOrLocalEnum.LOCAL_COORDS => new Entry<NotIfc.Ifc4.IfcGlobalOrLocalEnum>(DataEntry.Value, NotIfc.Ifc4.IfcGlobalOrLocalEnum.LOCAL_COORDS),
            _ => new Entry<NotIfc.Ifc4.IfcGlobalOrLocalEnum>(DataEntry.Null, NotIfc.Ifc4.IfcGlobalOrLocalEnum.NULL)
        };


        /// <summary>
        /// Ifc4x3Add2 counterpart of the readers above. A missing entry, that schema's NULL member
        /// and an unlisted value all give the shared NULL, so after this call a caller can no
        /// longer tell those three cases apart.
        /// </summary>
        public static IfcGlobalOrLocalEnum Convert(this Entry<NotIfc.Ifc4x3Add2.IfcGlobalOrLocalEnum> data) => data.HasValue ? data.Value switch
        {
            NotIfc.Ifc4x3Add2.IfcGlobalOrLocalEnum.GLOBAL_COORDS => IfcGlobalOrLocalEnum.GLOBAL_COORDS,
            NotIfc.Ifc4x3Add2.IfcGlobalOrLocalEnum.LOCAL_COORDS => IfcGlobalOrLocalEnum.LOCAL_COORDS,
            _ => IfcGlobalOrLocalEnum.NULL
        } : IfcGlobalOrLocalEnum.NULL;
        /// <summary>
        /// Completes the conversions for IfcGlobalOrLocalEnum. If a member is added to the shared
        /// enum, this switch and the other two ConvertTo methods route it to the discard arm and
        /// write a DataEntry.Null entry until a matching arm is added.
        /// </summary>
        public static Entry<NotIfc.Ifc4x3Add2.IfcGlobalOrLocalEnum> ConvertTo4x3Add2(this IfcGlobalOrLocalEnum data) => data switch
        {
            IfcGlobalOrLocalEnum.GLOBAL_COORDS => new Entry<NotIfc.Ifc4x3Add2.IfcGlobalOrLocalEnum>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcGlobalOrLocalEnum.GLOBAL_COORDS),
            IfcGlobalOrLocalEnum.LOCAL_COORDS => new Entry<NotIfc.Ifc4x3Add2.IfcGlobalOrLocalEnum>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcGlobalOrLocalEnum.LOCAL_COORDS),
            _ => new Entry<NotIfc.Ifc4x3Add2.IfcGlobalOrLocalEnum>(DataEntry.Null, NotIfc.Ifc4x3Add2.IfcGlobalOrLocalEnum.NULL)
        };

    }


    /// <summary>
    /// Upstream comment:
    /// The flag aims to control recalculations of the control points coordinates after the knots were changed. It identifies whether sentences on the calculations connecting the location of control points with the changed knots coordinates have been taken into account. Note, that for UNIFORM_KNOTS and QUASI_UNIFORM_KNOTS the knots are recalculated automatically, after the change of the knots multiplicity. NOTE The following image shows the above cases, as in the image below, in which the red line indicates the Bezier distribution and black indicates uniform distribution. The yellow triangles are the knots. The image on the left shows the control points linked to the knots with a Bezier relationship, with buttons in the viewer to add a knot either manually at a location along the distribution or automatically with a Bezier algorithm. The middle image shows the uniform behaviour, with buttons to add a knot automatically or manually, the manually entered knot appears in the middle of the two knots it was inserted between and the automatically entered knot appears at an equal spacing between the existing knots. The right hand image shows the behaviour of the Quasi Uniform option. It should be noted that the behaviour of the knots for Uniform and Quasi Uniform are the same but the start and the end knots are the equivalent of the intermediate knots along the length.
    /// </summary>
    public static class KnotTypeExtensions
    {
        /// <summary>
        /// Reads knot types from Ifc4; this class converts only the Ifc4 and Ifc4x3Add2 schemas.
        /// UNSPECIFIED is a real member carried across as a value and kept distinct from NULL. NULL
        /// comes only from an absent entry, the Ifc4 NULL member or an unlisted value. Example:
        /// Entry(DataEntry.Value, UNSPECIFIED) gives IfcKnotType.UNSPECIFIED, while an entry
        /// without a value gives IfcKnotType.NULL.
        /// </summary>
        public static IfcKnotType Convert(this Entry<NotIfc.Ifc4.IfcKnotType> data) => data.HasValue ? data.Value switch
        {
            NotIfc.Ifc4.IfcKnotType.PIECEWISE_BEZIER_KNOTS => IfcKnotType.PIECEWISE_BEZIER_KNOTS,
            NotIfc.Ifc4.IfcKnotType.QUASI_UNIFORM_KNOTS => IfcKnotType.QUASI_UNIFORM_KNOTS,
            NotIfc.Ifc4.IfcKnotType.UNIFORM_KNOTS => IfcKnotType.UNIFORM_KNOTS,
            NotIfc.Ifc4.IfcKnotType.UNSPECIFIED => IfcKnotType.UNSPECIFIED,
            _ => IfcKnotType.NULL
        } : IfcKnotType.NULL;
        /// <summary>
        /// The four named arms map one to one onto the Ifc4 members and are flagged
        /// DataEntry.Value. The discard arm turns IfcKnotType.NULL, or any value that is none of
        /// the four, into Entry(DataEntry.Null, Ifc4 NULL). UNSPECIFIED needs its own arm: without
        /// it, that member would fall to the discard arm and be written as a null entry.
        /// </summary>
        public static Entry<NotIfc.Ifc4.IfcKnotType> ConvertTo4(this IfcKnotType data) => data switch
        {
            IfcKnotType.PIECEWISE_BEZIER_KNOTS => new Entry<NotIfc.Ifc4.IfcKnotType>(DataEntry.Value, NotIfc.Ifc4.IfcKnotType.PIECEWISE_BEZIER_KNOTS),
            IfcKnotType.QUASI_UNIFORM_KNOTS => new Entry<NotIfc.Ifc4.IfcKnotType>(DataEntry.Value, NotIfc.Ifc4.IfcKnotType.QUASI_UNIFORM_KNOTS),
            IfcKnotType.UNIFORM_KNOTS => new Entry<NotIfc.Ifc4.IfcKnotType>(DataEntry.Value, NotIfc.Ifc4.IfcKnotType.UNIFORM_KNOTS),
            IfcKnotType.UNSPECIFIED => new Entry<NotIfc.Ifc4.IfcKnotType>(DataEntry.Value, NotIfc.Ifc4.IfcKnotType.UNSPECIFIED),
            _ => new Entry<NotIfc.Ifc4.IfcKnotType>(DataEntry.Null, NotIfc.Ifc4.IfcKnotType.NULL)
        };


        /// <summary>
        /// Mirrors the Ifc4 reader for Ifc4x3Add2 knot types. Together with ConvertTo4 it lets an
        /// Ifc4x3Add2 entry be rewritten for Ifc4. Example: QUASI_UNIFORM_KNOTS becomes the shared
        /// QUASI_UNIFORM_KNOTS here, then Entry(DataEntry.Value, Ifc4 QUASI_UNIFORM_KNOTS) after
        /// ConvertTo4.
        /// </summary>
        public static IfcKnotType Convert(this Entry<NotIfc.Ifc4x3Add2.IfcKnotType> data) => data.HasValue ? data.Value switch
        {
            NotIfc.Ifc4x3Add2.IfcKnotType.PIECEWISE_BEZIER_KNOTS => IfcKnotType.PIECEWISE_BEZIER_KNOTS,
            NotIfc.Ifc4x3Add2.IfcKnotType.QUASI_UNIFORM_KNOTS => IfcKnotType.QUASI_UNIFORM_KNOTS,
            NotIfc.Ifc4x3Add2.IfcKnotType.UNIFORM_KNOTS => IfcKnotType.UNIFORM_KNOTS,
            NotIfc.Ifc4x3Add2.IfcKnotType.UNSPECIFIED => IfcKnotType.UNSPECIFIED,
            _ => IfcKnotType.NULL
        } : IfcKnotType.NULL;
        /// <summary>
        /// Writes knot types for Ifc4x3Add2 using the same four arms as ConvertTo4. A shared NULL
        /// comes back as Entry(DataEntry.Null, Ifc4x3Add2 NULL), so a null stays a null when moved
        /// between schemas.
        /// </summary>
        public static Entry<NotIfc.Ifc4x3Add2.IfcKnotType> ConvertTo4x3Add2(this IfcKnotType data) => data switch
        {
            IfcKnotType.PIECEWISE_BEZIER_KNOTS => new Entry<NotIfc.Ifc4x3Add2.IfcKnotType>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcKnotType.PIECEWISE_BEZIER_KNOTS),
            IfcKnotType.QUASI_UNIFORM_KNOTS => new Entry<NotIfc.Ifc4x3Add2.IfcKnotType>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcKnotType.QUASI_UNIFORM_KNOTS),
            IfcKnotType.UNIFORM_KNOTS => new Entry<NotIfc.Ifc4x3Add2.IfcKnotType>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcKnotType.UNIFORM_KNOTS),
            IfcKnotType.UNSPECIFIED => new Entry<NotIfc.Ifc4x3Add2.IfcKnotType>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcKnotType.UNSPECIFIED),
            _ => new Entry<NotIfc.Ifc4x3Add2.IfcKnotType>(DataEntry.Null, NotIfc.Ifc4x3Add2.IfcKnotType.NULL)
        };

    }


    /// <summary>
    /// Upstream comment:
    /// Spectral characteristics of the emitting surfaces of lamp HISTORY New IFC2x2 Addendum 1
    /// </summary>
    public static class LightEmissionSourceEnumExtensions
    {
        /// <summary>
        /// Eleven named members, from COMPACTFLUORESCENT through TUNGSTENFILAMENT, map by name onto
        /// the shared light emission enum; each member matches exactly one arm, so arm order has no
        /// effect. NOTDEFINED is an ordinary member here and is kept as a value. A missing entry or
        /// anything outside the eleven yields the shared NULL.
        /// </summary>
        public static IfcLightEmissionSourceEnum Convert(this Entry<NotIfc.Ifc2x3.IfcLightEmissionSourceEnum> data) => data.HasValue ? data.Value switch
        {
            NotIfc.Ifc2x3.IfcLightEmissionSourceEnum.COMPACTFLUORESCENT => IfcLightEmissionSourceEnum.COMPACTFLUORESCENT,
            NotIfc.Ifc2x3.IfcLightEmissionSourceEnum.FLUORESCENT => IfcLightEmissionSourceEnum.FLUORESCENT,
            NotIfc.Ifc2x3.IfcLightEmissionSourceEnum.HIGHPRESSUREMERCURY => IfcLightEmissionSourceEnum.HIGHPRESSUREMERCURY,
            NotIfc.Ifc2x3.IfcLightEmissionSourceEnum.HIGHPRESSURESODIUM => IfcLightEmissionSourceEnum.HIGHPRESSURESODIUM,
            NotIfc.Ifc2x3.IfcLightEmissionSourceEnum.LIGHTEMITTINGDIODE => IfcLightEmissionSourceEnum.LIGHTEMITTINGDIODE,
            NotIfc.Ifc2x3.IfcLightEmissionSourceEnum.LOWPRESSURESODIUM => IfcLightEmissionSourceEnum.LOWPRESSURESODIUM,
            NotIfc.Ifc2x3.IfcLightEmissionSourceEnum.LOWVOLTAGEHALOGEN => IfcLightEmissionSourceEnum.LOWVOLTAGEHALOGEN,
            NotIfc.Ifc2x3.IfcLightEmissionSourceEnum.MAINVOLTAGEHALOGEN => IfcLightEmissionSourceEnum.MAINVOLTAGEHALOGEN,
            NotIfc.Ifc2x3.IfcLightEmissionSourceEnum.METALHALIDE => IfcLightEmissionSourceEnum.METALHALIDE,
            NotIfc.Ifc2x3.IfcLightEmissionSourceEnum.NOTDEFINED => IfcLightEmissionSourceEnum.NOTDEFINED,
            NotIfc.Ifc2x3.IfcLightEmissionSourceEnum.TUNGSTENFILAMENT => IfcLightEmissionSourceEnum.TUNGSTENFILAMENT,
            _ => IfcLightEmissionSourceEnum.NULL
        } : IfcLightEmissionSourceEnum.NULL;
        /// <summary>
        /// Writes each of the eleven shared members back as an Ifc2x3 entry flagged
        /// DataEntry.Value. Example: LIGHTEMITTINGDIODE read from an Ifc4 entry by the Ifc4 Convert
        /// overload comes out here as Entry(DataEntry.Value, Ifc2x3 LIGHTEMITTINGDIODE). The shared
        /// NULL, and any number cast into the enum outside the named members, give
        /// Entry(DataEntry.Null, Ifc2x3 NULL).
        /// </summary>
        public static Entry<NotIfc.Ifc2x3.IfcLightEmissionSourceEnum> ConvertTo2x3(this IfcLightEmissionSourceEnum data) => data switch
        {
            IfcLightEmissionSourceEnum.COMPACTFLUORESCENT => new Entry<NotIfc.Ifc2x3.IfcLightEmissionSourceEnum>(DataEntry.Value, NotIfc.Ifc2x3.IfcLightEmissionSourceEnum.COMPACTFLUORESCENT),
            IfcLightEmissionSourceEnum.FLUORESCENT => new Entry<NotIfc.Ifc2x3.IfcLightEmissionSourceEnum>(DataEntry.Value, NotIfc.Ifc2x3.IfcLightEmissionSourceEnum.FLUORESCENT),
            IfcLightEmissionSourceEnum.HIGHPRESSUREMERCURY => new Entry<NotIfc.Ifc2x3.IfcLightEmissionSourceEnum>(DataEntry.Value, NotIfc.Ifc2x3.IfcLightEmissionSourceEnum.HIGHPRESSUREMERCURY),
            IfcLightEmissionSourceEnum.HIGHPRESSURESODIUM => new Entry<NotIfc.Ifc2x3.IfcLightEmissionSourceEnum>(DataEntry.Value, NotIfc.Ifc2x3.IfcLightEmissionSourceEnum.HIGHPRESSURESODIUM),
            IfcLightEmissionSourceEnum.LIGHTEMITTINGDIODE => new Entry<NotIfc.Ifc2x3.IfcLightEmissionSourceEnum>(DataEntry.Value, NotIfc.Ifc2x3.IfcLightEmissionSourceEnum.LIGHTEMITTINGDIODE),
            IfcLightEmissionSourceEnum.LOWPRESSURESODIUM => new Entry<NotIfc.Ifc2x3.IfcLightEmissionSourceEnum>(DataEntry.Value, NotIfc.Ifc2x3.IfcLightEmissionSourceEnum.LOWPRESSURESODIUM),
            IfcLightEmissionSourceEnum.LOWVOLTAGEHALOGEN => new Entry<NotIfc.Ifc2x3.IfcLightEmissionSourceEnum>(DataEntry.Value, NotIfc.Ifc2x3.IfcLightEmissionSourceEnum.LOWVOLTAGEHALOGEN),
            IfcLightEmissionSourceEnum.MAINVOLTAGEHALOGEN => new Entry<NotIfc.Ifc2x3.IfcLightEmissionSourceEnum>(DataEntry.Value, NotIfc.Ifc2x3.IfcLightEmissionSourceEnum.MAINVOLTAGEHALOGEN),
            IfcLightEmissionSourceEnum.METALHALIDE => new Entry<NotIfc.Ifc2x3.IfcLightEmissionSourceEnum>(DataEntry.Value, NotIfc.Ifc2x3.IfcLightEmissionSourceEnum.METALHALIDE),
            IfcLightEmissionSourceEnum.NOTDEFINED => new Entry<NotIfc.Ifc2x3.IfcLightEmissionSourceEnum>(DataEntry.Value, NotIfc.Ifc2x3.IfcLightEmissionSourceEnum.NOTDEFINED),
            IfcLightEmissionSourceEnum.TUNGSTENFILAMENT => new Entry<NotIfc.Ifc2x3.IfcLightEmissionSourceEnum>(DataEntry.Value, NotIfc.Ifc2x3.IfcLightEmissionSourceEnum.TUNGSTENFILAMENT),
            _ => new Entry<NotIfc.Ifc2x3.IfcLightEmissionSourceEnum>(DataEntry.Null, NotIfc.Ifc2x3.IfcLightEmissionSourceEnum.NULL)
        };


        /// <summary>
        /// The arms use the same member names as the Ifc2x3 reader. Because matching is by member,
        /// differing numeric values between the Ifc2x3 and Ifc4 enums would not change the result.
        /// </summary>
        public static IfcLightEmissionSourceEnum Convert(this Entry<NotIfc.Ifc4.IfcLightEmissionSourceEnum> data) => data.HasValue ? data.Value switch
        {
            NotIfc.Ifc4.IfcLightEmissionSourceEnum.COMPACTFLUORESCENT => IfcLightEmissionSourceEnum.COMPACTFLUORESCENT,
            NotIfc.Ifc4.IfcLightEmissionSourceEnum.FLUORESCENT => IfcLightEmissionSourceEnum.FLUORESCENT,
            NotIfc.Ifc4.IfcLightEmissionSourceEnum.HIGHPRESSUREMERCURY => IfcLightEmissionSourceEnum.HIGHPRESSUREMERCURY,
            NotIfc.Ifc4.IfcLightEmissionSourceEnum.HIGHPRESSURESODIUM => IfcLightEmissionSourceEnum.HIGHPRESSURESODIUM,
            NotIfc.Ifc4.IfcLightEmissionSourceEnum.LIGHTEMITTINGDIODE => IfcLightEmissionSourceEnum.LIGHTEMITTINGDIODE,
            NotIfc.Ifc4.IfcLightEmissionSourceEnum.LOWPRESSURESODIUM => IfcLightEmissionSourceEnum.LOWPRESSURESODIUM,
            NotIfc.Ifc4.IfcLightEmissionSourceEnum.LOWVOLTAGEHALOGEN => IfcLightEmissionSourceEnum.LOWVOLTAGEHALOGEN,
            NotIfc.Ifc4.IfcLightEmissionSourceEnum.MAINVOLTAGEHALOGEN => IfcLightEmissionSourceEnum.MAINVOLTAGEHALOGEN,
            NotIfc.Ifc4.IfcLightEmissionSourceEnum.METALHALIDE => IfcLightEmissionSourceEnum.METALHALIDE,
            NotIfc.Ifc4.IfcLightEmissionSourceEnum.NOTDEFINED => IfcLightEmissionSourceEnum.NOTDEFINED,
            NotIfc.Ifc4.IfcLightEmissionSourceEnum.TUNGSTENFILAMENT => IfcLightEmissionSourceEnum.TUNGSTENFILAMENT,
            _ => IfcLightEmissionSourceEnum.NULL
        } : IfcLightEmissionSourceEnum.NULL;
        /// <summary>
        /// Follows the same rule as ConvertTo2x3. A shared NOTDEFINED is written as
        /// Entry(DataEntry.Value, Ifc4 NOTDEFINED), not as a null entry, so later readers can still
        /// tell a value declared as not defined apart from no value at all.
        /// </summary>
        public static Entry<NotIfc.Ifc4.IfcLightEmissionSourceEnum> ConvertTo4(this IfcLightEmissionSourceEnum data) => data switch
        {
            IfcLightEmissionSourceEnum.COMPACTFLUORESCENT => new Entry<NotIfc.Ifc4.IfcLightEmissionSourceEnum>(DataEntry.Value, NotIfc.Ifc4.IfcLightEmissionSourceEnum.COMPACTFLUORESCENT),
            IfcLightEmissionSourceEnum.FLUORESCENT => new Entry<NotIfc.Ifc4.IfcLightEmissionSourceEnum>(DataEntry.Value, NotIfc.Ifc4.IfcLightEmissionSourceEnum.FLUORESCENT),
            IfcLightEmissionSourceEnum.HIGHPRESSUREMERCURY => new Entry<NotIfc.Ifc4.IfcLightEmissionSourceEnum>(DataEntry.Value, NotIfc.Ifc4.IfcLightEmissionSourceEnum.HIGHPRESSUREMERCURY),
            IfcLightEmissionSourceEnum.HIGHPRESSURESODIUM => new Entry<NotIfc.Ifc4.IfcLightEmissionSourceEnum>(DataEntry.Value, NotIfc.Ifc4.IfcLightEmissionSourceEnum.HIGHPRESSURESODIUM),
            IfcLightEmissionSourceEnum.LIGHTEMITTINGDIODE => new Entry<NotIfc.Ifc4.IfcLightEmissionSourceEnum>(DataEntry.Value, NotIfc.Ifc4.IfcLightEmissionSourceEnum.LIGHTEMITTINGDIODE),
            IfcLightEmissionSourceEnum.LOWPRESSURESODIUM => new Entry<NotIfc.Ifc4.IfcLightEmissionSourceEnum>(DataEntry.Value, NotIfc.Ifc4.IfcLightEmissionSourceEnum.LOWPRESSURESODIUM),
            IfcLightEmissionSourceEnum.LOWVOLTAGEHALOGEN => new Entry<NotIfc.Ifc4.IfcLightEmissionSourceEnum>(DataEntry.Value, NotIfc.Ifc4.IfcLightEmissionSourceEnum.LOWVOLTAGEHALOGEN),
            IfcLightEmissionSourceEnum.MAINVOLTAGEHALOGEN => new Entry<NotIfc.Ifc4.IfcLightEmissionSourceEnum>(DataEntry.Value, NotIfc.Ifc4.IfcLightEmissionSourceEnum.MAINVOLTAGEHALOGEN),
            IfcLightEmissionSourceEnum.METALHALIDE => new Entry<NotIfc.Ifc4.IfcLightEmissionSourceEnum>(DataEntry.Value, NotIfc.Ifc4.IfcLightEmissionSourceEnum.METALHALIDE),
            IfcLightEmissionSourceEnum.NOTDEFINED => new Entry<NotIfc.Ifc4.IfcLightEmissionSourceEnum>(DataEntry.Value, NotIfc.Ifc4.IfcLightEmissionSourceEnum.NOTDEFINED),
            IfcLightEmissionSourceEnum.TUNGSTENFILAMENT => new Entry<NotIfc.Ifc4.IfcLightEmissionSourceEnum>(DataEntry.Value, NotIfc.Ifc4.IfcLightEmissionSourceEnum.TUNGSTENFILAMENT),
            _ => new Entry<NotIfc.Ifc4.IfcLightEmissionSourceEnum>(DataEntry.Null, NotIfc.Ifc4.IfcLightEmissionSourceEnum.NULL)
        };


        /// <summary>
        /// Reads Ifc4x3Add2 light emission sources with the same eleven arms. A present entry whose
        /// payload is the Ifc4x3Add2 NULL member falls to the discard arm and gives the shared
        /// NULL, the same result as an absent entry.
        /// </summary>
        public static IfcLightEmissionSourceEnum Convert(this Entry<NotIfc.Ifc4x3Add2.IfcLightEmissionSourceEnum> data) => data.HasValue ? data.Value switch
        {
            NotIfc.Ifc4x3Add2.IfcLightEmissionSourceEnum.COMPACTFLUORESCENT => IfcLightEmissionSourceEnum.COMPACTFLUORESCENT,
            NotIfc.Ifc4x3Add2.IfcLightEmissionSourceEnum.FLUORESCENT => IfcLightEmissionSourceEnum.FLUORESCENT,
            NotIfc.Ifc4x3Add2.IfcLightEmissionSourceEnum.HIGHPRESSUREMERCURY => IfcLightEmissionSourceEnum.HIGHPRESSUREMERCURY,
            NotIfc.Ifc4x3Add2.IfcLightEmissionSourceEnum.HIGHPRESSURESODIUM => IfcLightEmissionSourceEnum.HIGHPRESSURESODIUM,
            NotIfc.Ifc4x3Add2.IfcLightEmissionSourceEnum.LIGHTEMITTINGDIODE => IfcLightEmissionSourceEnum.LIGHTEMITTINGDIODE,
            NotIfc.Ifc4x3Add2.IfcLightEmissionSourceEnum.LOWPRESSURESODIUM => IfcLightEmissionSourceEnum.LOWPRESSURESODIUM,
            NotIfc.Ifc4x3Add2.IfcLightEmissionSourceEnum.LOWVOLTAGEHALOGEN => IfcLightEmissionSourceEnum.LOWVOLTAGEHALOGEN,
            NotIfc.Ifc4x3Add2.IfcLightEmissionSourceEnum.MAINVOLTAGEHALOGEN => IfcLightEmissionSourceEnum.MAINVOLTAGEHALOGEN,
            NotIfc.Ifc4x3Add2.IfcLightEmissionSourceEnum.METALHALIDE => IfcLightEmissionSourceEnum.METALHALIDE,
            NotIfc.Ifc4x3Add2.IfcLightEmissionSourceEnum.NOTDEFINED => IfcLightEmissionSourceEnum.NOTDEFINED,
            NotIfc.Ifc4x3Add2.IfcLightEmissionSourceEnum.TUNGSTENFILAMENT => IfcLightEmissionSourceEnum.TUNGSTENFILAMENT,
            _ => IfcLightEmissionSourceEnum.NULL
        } : IfcLightEmissionSourceEnum.NULL;
        /// <summary>
        /// With this writer, any pair among Ifc2x3, Ifc4 and Ifc4x3Add2 can be bridged by calling
        /// the source's Convert overload and then the target's ConvertTo method. Example:
        /// METALHALIDE read from Ifc2x3 becomes Entry(DataEntry.Value, Ifc4x3Add2 METALHALIDE). A
        /// member added to the shared enum needs an arm here and in each of the other readers and
        /// writers; otherwise it reads as NULL and is written as a DataEntry.Null entry.
        /// </summary>
        public static Entry<NotIfc.Ifc4x3Add2.IfcLightEmissionSourceEnum> ConvertTo4x3Add2(this IfcLightEmissionSourceEnum data) => data switch
        {
            IfcLightEmissionSourceEnum.COMPACTFLUORESCENT => new Entry<NotIfc.Ifc4x3Add2.IfcLightEmissionSourceEnum>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcLightEmissionSourceEnum.COMPACTFLUORESCENT),
            IfcLightEmissionSourceEnum.FLUORESCENT => new Entry<NotIfc.Ifc4x3Add2.IfcLightEmissionSourceEnum>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcLightEmissionSourceEnum.FLUORESCENT),
            IfcLightEmissionSourceEnum.HIGHPRESSUREMERCURY => new Entry<NotIfc.Ifc4x3Add2.IfcLightEmissionSourceEnum>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcLightEmissionSourceEnum.HIGHPRESSUREMERCURY),
            IfcLightEmissionSourceEnum.HIGHPRESSURESODIUM => new Entry<NotIfc.Ifc4x3Add2.IfcLightEmissionSourceEnum>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcLightEmissionSourceEnum.HIGHPRESSURESODIUM),
            IfcLightEmissionSourceEnum.LIGHTEMITTINGDIODE => new Entry<NotIfc.Ifc4x3Add2.IfcLightEmissionSourceEnum>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcLightEmissionSourceEnum.LIGHTEMITTINGDIODE),
            IfcLightEmissionSourceEnum.LOWPRESSURESODIUM => new Entry<NotIfc.Ifc4x3Add2.IfcLightEmissionSourceEnum>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcLightEmissionSourceEnum.LOWPRESSURESODIUM),
            IfcLightEmissionSourceEnum.LOWVOLTAGEHALOGEN => new Entry<NotIfc.Ifc4x3Add2.IfcLightEmissionSourceEnum>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcLightEmissionSourceEnum.LOWVOLTAGEHALOGEN),
            IfcLightEmissionSourceEnum.MAINVOLTAGEHALOGEN => new Entry<NotIfc.Ifc4x3Add2.IfcLightEmissionSourceEnum>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcLightEmissionSourceEnum.MAINVOLTAGEHALOGEN),
            IfcLightEmissionSourceEnum.METALHALIDE => new Entry<NotIfc.Ifc4x3Add2.IfcLightEmissionSourceEnum>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcLightEmissionSourceEnum.METALHALIDE),
            IfcLightEmissionSourceEnum.NOTDEFINED => new Entry<NotIfc.Ifc4x3Add2.IfcLightEmissionSourceEnum>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcLightEmissionSourceEnum.NOTDEFINED),
            IfcLightEmissionSourceEnum.TUNGSTENFILAMENT => new Entry<NotIfc.Ifc4x3Add2.IfcLightEmissionSourceEnum>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcLightEmissionSourceEnum.TUNGSTENFILAMENT),
            _ => new Entry<NotIfc.Ifc4x3Add2.IfcLightEmissionSourceEnum>(DataEntry.Null, NotIfc.Ifc4x3Add2.IfcLightEmissionSourceEnum.NULL)
        };

    }


}
