/*
 * Wraps five parameterized profile kinds (rectangle, rounded rectangle, T-shape, trapezium and
 * U-shape) in one schema-neutral form, each backed by an entity in one of three IFC schema
 * databases. Data moves two ways. The public constructors read an existing schema-specific entity
 * and unwrap its optional attributes into nullable fields. Each static Spawn writes a new entity
 * into the database whose Version selects the schema, then returns a wrapper built from the
 * caller's arguments and the new entity's id. Absent values are null in the wrappers, IfcId.Null
 * for the position, and entries flagged DataEntry.Null when written; every wrapper is immutable
 * once built.
 */
using System;
using NotIfc.IfcCommon;

namespace NotIfc.Geometry
{
    /// <summary>
    /// Rectangle profile with optional X and Y dimensions. It is left unsealed with a protected
    /// core constructor so the rounded variant can add its radius on top of these fields instead of
    /// repeating them.
    /// </summary>
    public class RectangleProfileDef : ParameterizedProfileDef
    {
        /// <summary>
        /// Nullable because an entity read from a file may leave the attribute unset; wrappers made
        /// by Spawn always have both dimensions set, since Spawn takes plain doubles.
        /// </summary>
        public readonly double? XDim;
        public readonly double? YDim;

        /// <summary>
        /// Discriminator that lets callers tell profile kinds apart without type tests; subclasses
        /// override it, so a rounded rectangle reports its own kind rather than this one even
        /// though it derives from this class.
        /// </summary>
        public override ProfileDefId ProfileDefId => ProfileDefId.RectangleProfileDef;

		/// <summary>
		/// Reads an existing 2x3 entity. The profile name is stored as a reference to a string
		/// entity and is resolved to text through the item's own database; an unset position
		/// becomes IfcId.Null and each unset dimension becomes null, never zero. The IFC4 and 4x3
		/// constructors below follow the same rules against their schema's types and differ only in
		/// the version tag.
		/// </summary>
		public RectangleProfileDef(Ifc2x3.IfcRectangleProfileDef item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.ProfileType.Convert(), item.ProfileName.HasValue ? item.Database.GetString(item.ProfileName.Value) : null, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.XDim.HasValue ? item.XDim.Value : null, item.YDim.HasValue ? item.YDim.Value : null) { }
		public RectangleProfileDef(Ifc4.IfcRectangleProfileDef item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.ProfileType.Convert(), item.ProfileName.HasValue ? item.Database.GetString(item.ProfileName.Value) : null, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.XDim.HasValue ? item.XDim.Value : null, item.YDim.HasValue ? item.YDim.Value : null) { }
		public RectangleProfileDef(Ifc4x3Add2.IfcRectangleProfileDef item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.ProfileType.Convert(), item.ProfileName.HasValue ? item.Database.GetString(item.ProfileName.Value) : null, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.XDim.HasValue ? item.XDim.Value : null, item.YDim.HasValue ? item.YDim.Value : null) { }
		/// <summary>
		/// Shared target of all readers and of Spawn. Version and id identify the backing entity;
		/// the remaining values are copied as given, with no range or sign checks.
		/// </summary>
		protected RectangleProfileDef(Obtevia.MicroIfc.IfcVersion version,
                                      IfcId ifcId,
                                      IfcCommon.IfcProfileTypeEnum profileType,
                                      string? profileName,
                                      IfcId position,
                                      double? xDim,
                                      double? yDim)
            : base(version, ifcId, profileType, profileName, position)
		{
            XDim = xDim;
            YDim = yDim;
		}

		/// <summary>
		/// Writes a new rectangle profile into the schema that db.Version selects and returns a
		/// wrapper for it. A null profileName writes no name at all, while a non-null one first
		/// creates a string entity in the same schema database and stores its id. A position of
		/// IfcId.Null is written as an unset attribute. For example, Spawn(db, type, null,
		/// IfcId.Null, 2.0, 1.0) on a 2x3 database writes an entity with name and position unset
		/// and dimensions 2.0 and 1.0, and the wrapper has XDim 2.0 and YDim 1.0.
		/// </summary>
		public static RectangleProfileDef Spawn(Database db,
                                                IfcCommon.IfcProfileTypeEnum profileType,
                                                string? profileName,
                                                IfcId position,
                                                double xDim,
                                                double yDim)
        {
            // Each case reaches the schema-specific database through its own property, so the
            // version tag given to the wrapper and the database written to agree within every
            // branch.
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    Ifc2x3.IfcDatabase db2x3 = db.Database2x3;
                    // The common profile type is converted to the 2x3 enum only for the entity,
                    // while the wrapper below keeps the common value. When a name is given, the
                    // string entity is created first because its id is one of the arguments.
                    Ifc2x3.IfcRectangleProfileDef def2x3 = Ifc2x3.IfcRectangleProfileDef.Spawn(
                        db2x3,
                        profileType.ConvertTo2x3(),
                        profileName == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc2x3.ObteviaString.Spawn(db2x3, profileName).IfcId),
                        position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position),
                        new Entry<double>(DataEntry.Value, xDim),
                        new Entry<double>(DataEntry.Value, yDim));
                    // The wrapper is built from the caller's arguments rather than re-read from
                    // the database; only the id comes from the new entity.
                    return new RectangleProfileDef(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, def2x3.IfcId, profileType, profileName, position, xDim, yDim);
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    Ifc4.IfcDatabase db4 = db.Database4;
                    // Same entries as the 2x3 branch, with the profile type converted for IFC4 and
                    // the name string created in the IFC4 database.
                    Ifc4.IfcRectangleProfileDef def4 = Ifc4.IfcRectangleProfileDef.Spawn(
                        db4,
                        profileType.ConvertTo4(),
                        profileName == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc4.ObteviaString.Spawn(db4, profileName).IfcId),
                        position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position),
                        new Entry<double>(DataEntry.Value, xDim),
                        new Entry<double>(DataEntry.Value, yDim));
                    return new RectangleProfileDef(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, def4.IfcId, profileType, profileName, position, xDim, yDim);
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    Ifc4x3Add2.IfcDatabase db4x3Add2 = db.Database4x3Add2;
                    // The 4x3 branch converts the profile type for that schema and creates the
                    // name string in the 4x3 database, so the name reference never crosses
                    // schemas.
                    Ifc4x3Add2.IfcRectangleProfileDef def4x3Add2 = Ifc4x3Add2.IfcRectangleProfileDef.Spawn(
                        db4x3Add2,
                        profileType.ConvertTo4x3Add2(),
                        profileName == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc4x3Add2.ObteviaString.Spawn(db4x3Add2, profileName).IfcId),
                        position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position),
                        new Entry<double>(DataEntry.Value, xDim),
                        new Entry<double>(DataEntry.Value, yDim));
                    return new RectangleProfileDef(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, def4x3Add2.IfcId, profileType, profileName, position, xDim, yDim);
                // Any database version other than the three handled cases throws with the
                // version's name, before anything is written.
                default:
                    throw new NotImplementedException(db.Version.ToString());
            }
        }
    }

    /// <summary>
    /// Rectangle profile with an added corner rounding radius; sealed, so the inheritance chain
    /// ends here.
    /// </summary>
    public sealed class RoundedRectangleProfileDef : RectangleProfileDef
    {
        /// <summary>
        /// Null only when read from an entity that leaves the radius unset; Spawn always sets it.
        /// </summary>
        public readonly double? RoundingRadius;

        /// <summary>
        /// Overrides the rectangle's kind so code that switches on ProfileDefId treats this as a
        /// distinct profile.
        /// </summary>
        public override ProfileDefId ProfileDefId => ProfileDefId.RoundedRectangleProfileDef;

        /// <summary>
        /// Same reading rules as the rectangle constructors, plus the rounding radius, which
        /// becomes null when unset.
        /// </summary>
        public RoundedRectangleProfileDef(Ifc2x3.IfcRoundedRectangleProfileDef item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.ProfileType.Convert(), item.ProfileName.HasValue ? item.Database.GetString(item.ProfileName.Value) : null, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.XDim.HasValue ? item.XDim.Value : null, item.YDim.HasValue ? item.YDim.Value : null, item.RoundingRadius.HasValue ? item.RoundingRadius.Value : null) { }
        public RoundedRectangleProfileDef(Ifc4.IfcRoundedRectangleProfileDef item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.ProfileType.Convert(), item.ProfileName.HasValue ? item.Database.GetString(item.ProfileName.Value) : null, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.XDim.HasValue ? item.XDim.Value : null, item.YDim.HasValue ? item.YDim.Value : null, item.RoundingRadius.HasValue ? item.RoundingRadius.Value : null) { }
        public RoundedRectangleProfileDef(Ifc4x3Add2.IfcRoundedRectangleProfileDef item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.ProfileType.Convert(), item.ProfileName.HasValue ? item.Database.GetString(item.ProfileName.Value) : null, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.XDim.HasValue ? item.XDim.Value : null, item.YDim.HasValue ? item.YDim.Value : null, item.RoundingRadius.HasValue ? item.RoundingRadius.Value : null) { }
        /// <summary>
        /// Chains to RectangleProfileDef's protected constructor, so XDim and YDim live in the base
        /// and only the radius is stored here.
        /// </summary>
        private RoundedRectangleProfileDef(Obtevia.MicroIfc.IfcVersion version,
                                           IfcId ifcId,
                                           IfcCommon.IfcProfileTypeEnum profileType,
                                           string? profileName,
                                           IfcId position,
                                           double? xDim,
                                           double? yDim,
                                           double? roundingRadius)
            : base(version, ifcId, profileType, profileName, position, xDim, yDim)
        {
            RoundingRadius = roundingRadius;
        }

        /// <summary>
        /// Same flow as RectangleProfileDef.Spawn, with the radius added as the last attribute,
        /// which is always set. It calls the rounded entity's own schema Spawn rather than the
        /// rectangle's, so the database gets a single rounded-rectangle entity and no separate
        /// plain rectangle.
        /// </summary>
        public static RoundedRectangleProfileDef Spawn(Database db,
                                                       IfcCommon.IfcProfileTypeEnum profileType,
                                                       string? profileName,
                                                       IfcId position,
                                                       double xDim,
                                                       double yDim,
                                                       double roundingRadius)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    Ifc2x3.IfcDatabase db2x3 = db.Database2x3;
                    // The entries are passed by position, so rounding radius must stay after the
                    // two dimensions to match this Spawn's parameter order.
                    Ifc2x3.IfcRoundedRectangleProfileDef def2x3 = Ifc2x3.IfcRoundedRectangleProfileDef.Spawn(
                        db2x3,
                        profileType.ConvertTo2x3(),
                        profileName == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc2x3.ObteviaString.Spawn(db2x3, profileName).IfcId),
                        position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position),
                        new Entry<double>(DataEntry.Value, xDim),
                        new Entry<double>(DataEntry.Value, yDim),
                        new Entry<double>(DataEntry.Value, roundingRadius));
                    // Returns the rounded wrapper built from the arguments;
                    // RectangleProfileDef.Spawn is not called on this path.
                    return new RoundedRectangleProfileDef(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, def2x3.IfcId, profileType, profileName, position, xDim, yDim, roundingRadius);
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    Ifc4.IfcDatabase db4 = db.Database4;
                    Ifc4.IfcRoundedRectangleProfileDef def4 = Ifc4.IfcRoundedRectangleProfileDef.Spawn(
                        db4,
                        profileType.ConvertTo4(),
                        profileName == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc4.ObteviaString.Spawn(db4, profileName).IfcId),
                        position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position),
                        new Entry<double>(DataEntry.Value, xDim),
                        new Entry<double>(DataEntry.Value, yDim),
                        new Entry<double>(DataEntry.Value, roundingRadius));
                    return new RoundedRectangleProfileDef(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, def4.IfcId, profileType, profileName, position, xDim, yDim, roundingRadius);
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    Ifc4x3Add2.IfcDatabase db4x3Add2 = db.Database4x3Add2;
                    Ifc4x3Add2.IfcRoundedRectangleProfileDef def4x3Add2 = Ifc4x3Add2.IfcRoundedRectangleProfileDef.Spawn(
                        db4x3Add2,
                        profileType.ConvertTo4x3Add2(),
                        profileName == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc4x3Add2.ObteviaString.Spawn(db4x3Add2, profileName).IfcId),
                        position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position),
                        new Entry<double>(DataEntry.Value, xDim),
                        new Entry<double>(DataEntry.Value, yDim),
                        new Entry<double>(DataEntry.Value, roundingRadius));
                    return new RoundedRectangleProfileDef(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, def4x3Add2.IfcId, profileType, profileName, position, xDim, yDim, roundingRadius);
                default:
                    // Unsupported versions throw before any entity or name string is written.
                    throw new NotImplementedException(db.Version.ToString());
            }
        }
    }

    /// <summary>
    /// T-shaped profile with four main dimensions plus five optional radius and slope values, all
    /// read and written through the same three-schema pattern as the rectangle.
    /// </summary>
    public sealed class TShapeProfileDef : ParameterizedProfileDef
    {
        /// <summary>
        /// Every field is nullable. Depth, FlangeWidth, WebThickness and FlangeThickness are always
        /// set on wrappers from Spawn, while the remaining five may be null whichever way the
        /// wrapper was made.
        /// </summary>
        public readonly double? Depth;
        public readonly double? FlangeWidth;
        public readonly double? WebThickness;
        public readonly double? FlangeThickness;
        public readonly double? FilletRadius;
        public readonly double? FlangeEdgeRadius;
        public readonly double? WebEdgeRadius;
        /// <summary>
        /// Slopes are stored as given; this class applies no unit or angle conversion in either
        /// direction.
        /// </summary>
        public readonly double? WebSlope;
        public readonly double? FlangeSlope;

        public override ProfileDefId ProfileDefId => ProfileDefId.TShapeProfileDef;

		/// <summary>
		/// Unwraps all nine numeric attributes one at a time; an unset attribute in the entity
		/// becomes null here, never a default number.
		/// </summary>
		public TShapeProfileDef(Ifc2x3.IfcTShapeProfileDef item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.ProfileType.Convert(), item.ProfileName.HasValue ? item.Database.GetString(item.ProfileName.Value) : null, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.Depth.HasValue ? item.Depth.Value : null, item.FlangeWidth.HasValue ? item.FlangeWidth.Value : null, item.WebThickness.HasValue ? item.WebThickness.Value : null, item.FlangeThickness.HasValue ? item.FlangeThickness.Value : null, item.FilletRadius.HasValue ? item.FilletRadius.Value : null, item.FlangeEdgeRadius.HasValue ? item.FlangeEdgeRadius.Value : null, item.WebEdgeRadius.HasValue ? item.WebEdgeRadius.Value : null, item.WebSlope.HasValue ? item.WebSlope.Value : null, item.FlangeSlope.HasValue ? item.FlangeSlope.Value : null) { }
		public TShapeProfileDef(Ifc4.IfcTShapeProfileDef item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.ProfileType.Convert(), item.ProfileName.HasValue ? item.Database.GetString(item.ProfileName.Value) : null, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.Depth.HasValue ? item.Depth.Value : null, item.FlangeWidth.HasValue ? item.FlangeWidth.Value : null, item.WebThickness.HasValue ? item.WebThickness.Value : null, item.FlangeThickness.HasValue ? item.FlangeThickness.Value : null, item.FilletRadius.HasValue ? item.FilletRadius.Value : null, item.FlangeEdgeRadius.HasValue ? item.FlangeEdgeRadius.Value : null, item.WebEdgeRadius.HasValue ? item.WebEdgeRadius.Value : null, item.WebSlope.HasValue ? item.WebSlope.Value : null, item.FlangeSlope.HasValue ? item.FlangeSlope.Value : null) { }
		public TShapeProfileDef(Ifc4x3Add2.IfcTShapeProfileDef item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.ProfileType.Convert(), item.ProfileName.HasValue ? item.Database.GetString(item.ProfileName.Value) : null, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.Depth.HasValue ? item.Depth.Value : null, item.FlangeWidth.HasValue ? item.FlangeWidth.Value : null, item.WebThickness.HasValue ? item.WebThickness.Value : null, item.FlangeThickness.HasValue ? item.FlangeThickness.Value : null, item.FilletRadius.HasValue ? item.FilletRadius.Value : null, item.FlangeEdgeRadius.HasValue ? item.FlangeEdgeRadius.Value : null, item.WebEdgeRadius.HasValue ? item.WebEdgeRadius.Value : null, item.WebSlope.HasValue ? item.WebSlope.Value : null, item.FlangeSlope.HasValue ? item.FlangeSlope.Value : null) { }
		/// <summary>
		/// Private, since this sealed class has no subclasses and every outside caller goes through
		/// a reading constructor or Spawn.
		/// </summary>
		private TShapeProfileDef(Obtevia.MicroIfc.IfcVersion version,
                                 IfcId ifcId,
                                 IfcCommon.IfcProfileTypeEnum profileType,
                                 string? profileName,
                                 IfcId position,
                                 double? depth,
                                 double? flangeWidth,
                                 double? webThickness,
                                 double? flangeThickness,
                                 double? filletRadius,
                                 double? flangeEdgeRadius,
                                 double? webEdgeRadius,
                                 double? webSlope,
                                 double? flangeSlope)
            : base(version, ifcId, profileType, profileName, position)
		{
            Depth = depth;
            FlangeWidth = flangeWidth;
            WebThickness = webThickness;
            FlangeThickness = flangeThickness;
            FilletRadius = filletRadius;
            FlangeEdgeRadius = flangeEdgeRadius;
            WebEdgeRadius = webEdgeRadius;
            WebSlope = webSlope;
            FlangeSlope = flangeSlope;
		}

		/// <summary>
		/// The four main dimensions are required doubles. The five radius and slope values are
		/// nullable, and a null one is written as an unset attribute that carries 0 as a
		/// placeholder next to the DataEntry.Null flag. For example, filletRadius 5.0 and webSlope
		/// null produce a set fillet entry and an unset web slope entry, and the wrapper keeps
		/// FilletRadius 5.0 and WebSlope null.
		/// </summary>
		public static TShapeProfileDef Spawn(Database db,
                                             IfcCommon.IfcProfileTypeEnum profileType,
                                             string? profileName,
                                             IfcId position,
                                             double depth,
                                             double flangeWidth,
                                             double webThickness,
                                             double flangeThickness,
                                             double? filletRadius,
                                             double? flangeEdgeRadius,
                                             double? webEdgeRadius,
                                             double? webSlope,
                                             double? flangeSlope)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    Ifc2x3.IfcDatabase db2x3 = db.Database2x3;
                    // The 2x3 entity takes one more trailing attribute than the IFC4 and 4x3 ones.
                    // No parameter here maps to it, so it is always written unset, and the 2x3
                    // reading constructor does not read it back either.
                    Ifc2x3.IfcTShapeProfileDef def2x3 = Ifc2x3.IfcTShapeProfileDef.Spawn(
                        db2x3,
                        profileType.ConvertTo2x3(),
                        profileName == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc2x3.ObteviaString.Spawn(db2x3, profileName).IfcId),
                        position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position),
                        new Entry<double>(DataEntry.Value, depth),
                        new Entry<double>(DataEntry.Value, flangeWidth),
                        new Entry<double>(DataEntry.Value, webThickness),
                        new Entry<double>(DataEntry.Value, flangeThickness),
                        filletRadius.HasValue ? new Entry<double>(DataEntry.Value, filletRadius.Value) : new Entry<double>(DataEntry.Null, 0),
                        flangeEdgeRadius.HasValue ? new Entry<double>(DataEntry.Value, flangeEdgeRadius.Value) : new Entry<double>(DataEntry.Null, 0),
                        webEdgeRadius.HasValue ? new Entry<double>(DataEntry.Value, webEdgeRadius.Value) : new Entry<double>(DataEntry.Null, 0),
                        webSlope.HasValue ? new Entry<double>(DataEntry.Value, webSlope.Value) : new Entry<double>(DataEntry.Null, 0),
                        flangeSlope.HasValue ? new Entry<double>(DataEntry.Value, flangeSlope.Value) : new Entry<double>(DataEntry.Null, 0),
                        new Entry<double>(DataEntry.Null, 0));
                    // The nullable arguments pass straight through, so a value written unset is
                    // also null in the returned wrapper.
                    return new TShapeProfileDef(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, def2x3.IfcId, profileType, profileName, position, depth, flangeWidth, webThickness, flangeThickness, filletRadius, flangeEdgeRadius, webEdgeRadius, webSlope, flangeSlope);
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    Ifc4.IfcDatabase db4 = db.Database4;
                    // Unlike the 2x3 branch, the list ends with flangeSlope. The five optional
                    // entries are passed by position, so their order has to match this Spawn's
                    // parameter order.
                    Ifc4.IfcTShapeProfileDef def4 = Ifc4.IfcTShapeProfileDef.Spawn(
                        db4,
                        profileType.ConvertTo4(),
                        profileName == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc4.ObteviaString.Spawn(db4, profileName).IfcId),
                        position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position),
                        new Entry<double>(DataEntry.Value, depth),
                        new Entry<double>(DataEntry.Value, flangeWidth),
                        new Entry<double>(DataEntry.Value, webThickness),
                        new Entry<double>(DataEntry.Value, flangeThickness),
                        filletRadius.HasValue ? new Entry<double>(DataEntry.Value, filletRadius.Value) : new Entry<double>(DataEntry.Null, 0),
                        flangeEdgeRadius.HasValue ? new Entry<double>(DataEntry.Value, flangeEdgeRadius.Value) : new Entry<double>(DataEntry.Null, 0),
                        webEdgeRadius.HasValue ? new Entry<double>(DataEntry.Value, webEdgeRadius.Value) : new Entry<double>(DataEntry.Null, 0),
                        webSlope.HasValue ? new Entry<double>(DataEntry.Value, webSlope.Value) : new Entry<double>(DataEntry.Null, 0),
                        flangeSlope.HasValue ? new Entry<double>(DataEntry.Value, flangeSlope.Value) : new Entry<double>(DataEntry.Null, 0));
                    return new TShapeProfileDef(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, def4.IfcId, profileType, profileName, position, depth, flangeWidth, webThickness, flangeThickness, filletRadius, flangeEdgeRadius, webEdgeRadius, webSlope, flangeSlope);
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    Ifc4x3Add2.IfcDatabase db4x3Add2 = db.Database4x3Add2;
                    Ifc4x3Add2.IfcTShapeProfileDef def4x3Add2 = Ifc4x3Add2.IfcTShapeProfileDef.Spawn(
                        db4x3Add2,
                        profileType.ConvertTo4x3Add2(),
                        profileName == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc4x3Add2.ObteviaString.Spawn(db4x3Add2, profileName).IfcId),
                        position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position),
                        new Entry<double>(DataEntry.Value, depth),
                        new Entry<double>(DataEntry.Value, flangeWidth),
                        new Entry<double>(DataEntry.Value, webThickness),
                        new Entry<double>(DataEntry.Value, flangeThickness),
                        filletRadius.HasValue ? new Entry<double>(DataEntry.Value, filletRadius.Value) : new Entry<double>(DataEntry.Null, 0),
                        flangeEdgeRadius.HasValue ? new Entry<double>(DataEntry.Value, flangeEdgeRadius.Value) : new Entry<double>(DataEntry.Null, 0),
                        webEdgeRadius.HasValue ? new Entry<double>(DataEntry.Value, webEdgeRadius.Value) : new Entry<double>(DataEntry.Null, 0),
                        webSlope.HasValue ? new Entry<double>(DataEntry.Value, webSlope.Value) : new Entry<double>(DataEntry.Null, 0),
                        flangeSlope.HasValue ? new Entry<double>(DataEntry.Value, flangeSlope.Value) : new Entry<double>(DataEntry.Null, 0));
                    return new TShapeProfileDef(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, def4x3Add2.IfcId, profileType, profileName, position, depth, flangeWidth, webThickness, flangeThickness, filletRadius, flangeEdgeRadius, webEdgeRadius, webSlope, flangeSlope);
                default:
                    // Unsupported versions throw with the version name and write nothing.
                    throw new NotImplementedException(db.Version.ToString());
            }
        }
    }

    /// <summary>
    /// Trapezium profile with bottom and top widths, a height and a top offset. All four values are
    /// required when written and optional when read.
    /// </summary>
    public sealed class TrapeziumProfileDef : ParameterizedProfileDef
    {
        public readonly double? BottomXDim;
        public readonly double? TopXDim;
        public readonly double? YDim;
        /// <summary>
        /// Stored as given; no sign or range check is made, so any double passed to Spawn is
        /// written unchanged.
        /// </summary>
        public readonly double? TopXOffset;

        public override ProfileDefId ProfileDefId => ProfileDefId.TrapeziumProfileDef;

        /// <summary>
        /// Reads a 2x3 trapezium, turning each unset dimension into null and an unset position into
        /// IfcId.Null; the two readers below differ only in schema and version tag.
        /// </summary>
        public TrapeziumProfileDef(Ifc2x3.IfcTrapeziumProfileDef item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.ProfileType.Convert(), item.ProfileName.HasValue ? item.Database.GetString(item.ProfileName.Value) : null, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.BottomXDim.HasValue ? item.BottomXDim.Value : null, item.TopXDim.HasValue ? item.TopXDim.Value : null, item.YDim.HasValue ? item.YDim.Value : null, item.TopXOffset.HasValue ? item.TopXOffset.Value : null) { }
        public TrapeziumProfileDef(Ifc4.IfcTrapeziumProfileDef item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.ProfileType.Convert(), item.ProfileName.HasValue ? item.Database.GetString(item.ProfileName.Value) : null, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.BottomXDim.HasValue ? item.BottomXDim.Value : null, item.TopXDim.HasValue ? item.TopXDim.Value : null, item.YDim.HasValue ? item.YDim.Value : null, item.TopXOffset.HasValue ? item.TopXOffset.Value : null) { }
        public TrapeziumProfileDef(Ifc4x3Add2.IfcTrapeziumProfileDef item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.ProfileType.Convert(), item.ProfileName.HasValue ? item.Database.GetString(item.ProfileName.Value) : null, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.BottomXDim.HasValue ? item.BottomXDim.Value : null, item.TopXDim.HasValue ? item.TopXDim.Value : null, item.YDim.HasValue ? item.YDim.Value : null, item.TopXOffset.HasValue ? item.TopXOffset.Value : null) { }
        private TrapeziumProfileDef(Obtevia.MicroIfc.IfcVersion version,
                                    IfcId ifcId,
                                    IfcCommon.IfcProfileTypeEnum profileType,
                                    string? profileName,
                                    IfcId position,
                                    double? bottomXDim,
                                    double? topXDim,
                                    double? yDim,
                                    double? topXOffset)
            : base(version, ifcId, profileType, profileName, position)
        {
            BottomXDim = bottomXDim;
            TopXDim = topXDim;
            YDim = yDim;
            TopXOffset = topXOffset;
        }

        /// <summary>
        /// Writes all four dimensions as set attributes, so a wrapper from here never has a null
        /// dimension. Name and position follow the same null rules as the other Spawn methods: a
        /// null name writes no string entity, and IfcId.Null writes an unset position.
        /// </summary>
        public static TrapeziumProfileDef Spawn(Database db,
                                                IfcCommon.IfcProfileTypeEnum profileType,
                                                string? profileName,
                                                IfcId position,
                                                double bottomXDim,
                                                double topXDim,
                                                double yDim,
                                                double topXOffset)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    Ifc2x3.IfcDatabase db2x3 = db.Database2x3;
                    // The 2x3 trapezium takes no extra trailing attribute, unlike the T-shape and
                    // U-shape entities in that schema.
                    Ifc2x3.IfcTrapeziumProfileDef def2x3 = Ifc2x3.IfcTrapeziumProfileDef.Spawn(
                        db2x3,
                        profileType.ConvertTo2x3(),
                        profileName == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc2x3.ObteviaString.Spawn(db2x3, profileName).IfcId),
                        position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position),
                        new Entry<double>(DataEntry.Value, bottomXDim),
                        new Entry<double>(DataEntry.Value, topXDim),
                        new Entry<double>(DataEntry.Value, yDim),
                        new Entry<double>(DataEntry.Value, topXOffset));
                    return new TrapeziumProfileDef(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, def2x3.IfcId, profileType, profileName, position, bottomXDim, topXDim, yDim, topXOffset);
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    Ifc4.IfcDatabase db4 = db.Database4;
                    Ifc4.IfcTrapeziumProfileDef def4 = Ifc4.IfcTrapeziumProfileDef.Spawn(
                        db4,
                        profileType.ConvertTo4(),
                        profileName == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc4.ObteviaString.Spawn(db4, profileName).IfcId),
                        position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position),
                        new Entry<double>(DataEntry.Value, bottomXDim),
                        new Entry<double>(DataEntry.Value, topXDim),
                        new Entry<double>(DataEntry.Value, yDim),
                        new Entry<double>(DataEntry.Value, topXOffset));
                    return new TrapeziumProfileDef(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, def4.IfcId, profileType, profileName, position, bottomXDim, topXDim, yDim, topXOffset);
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    Ifc4x3Add2.IfcDatabase db4x3Add2 = db.Database4x3Add2;
                    Ifc4x3Add2.IfcTrapeziumProfileDef def4x3Add2 = Ifc4x3Add2.IfcTrapeziumProfileDef.Spawn(
                        db4x3Add2,
                        profileType.ConvertTo4x3Add2(),
                        profileName == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc4x3Add2.ObteviaString.Spawn(db4x3Add2, profileName).IfcId),
                        position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position),
                        new Entry<double>(DataEntry.Value, bottomXDim),
                        new Entry<double>(DataEntry.Value, topXDim),
                        new Entry<double>(DataEntry.Value, yDim),
                        new Entry<double>(DataEntry.Value, topXOffset));
                    return new TrapeziumProfileDef(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, def4x3Add2.IfcId, profileType, profileName, position, bottomXDim, topXDim, yDim, topXOffset);
                default:
                    // Unsupported versions throw with the version name.
                    throw new NotImplementedException(db.Version.ToString());
            }
        }
    }

    /// <summary>
    /// U-shaped profile, read and written like the T-shape but with a single edge radius and only a
    /// flange slope.
    /// </summary>
    public sealed class UShapeProfileDef : ParameterizedProfileDef
    {
        public readonly double? Depth;
        public readonly double? FlangeWidth;
        public readonly double? WebThickness;
        public readonly double? FlangeThickness;
        public readonly double? FilletRadius;
        /// <summary>
        /// One edge radius here, where the T-shape keeps separate flange and web edge radii.
        /// </summary>
        public readonly double? EdgeRadius;
        public readonly double? FlangeSlope;

        public override ProfileDefId ProfileDefId => ProfileDefId.UShapeProfileDef;

        /// <summary>
        /// Unwraps seven numeric attributes, turning each unset one into null, and resolves the
        /// name and position like the other readers.
        /// </summary>
        public UShapeProfileDef(Ifc2x3.IfcUShapeProfileDef item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.ProfileType.Convert(), item.ProfileName.HasValue ? item.Database.GetString(item.ProfileName.Value) : null, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.Depth.HasValue ? item.Depth.Value : null, item.FlangeWidth.HasValue ? item.FlangeWidth.Value : null, item.WebThickness.HasValue ? item.WebThickness.Value : null, item.FlangeThickness.HasValue ? item.FlangeThickness.Value : null, item.FilletRadius.HasValue ? item.FilletRadius.Value : null, item.EdgeRadius.HasValue ? item.EdgeRadius.Value : null, item.FlangeSlope.HasValue ? item.FlangeSlope.Value : null) { }
        public UShapeProfileDef(Ifc4.IfcUShapeProfileDef item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.ProfileType.Convert(), item.ProfileName.HasValue ? item.Database.GetString(item.ProfileName.Value) : null, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.Depth.HasValue ? item.Depth.Value : null, item.FlangeWidth.HasValue ? item.FlangeWidth.Value : null, item.WebThickness.HasValue ? item.WebThickness.Value : null, item.FlangeThickness.HasValue ? item.FlangeThickness.Value : null, item.FilletRadius.HasValue ? item.FilletRadius.Value : null, item.EdgeRadius.HasValue ? item.EdgeRadius.Value : null, item.FlangeSlope.HasValue ? item.FlangeSlope.Value : null) { }
        public UShapeProfileDef(Ifc4x3Add2.IfcUShapeProfileDef item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.ProfileType.Convert(), item.ProfileName.HasValue ? item.Database.GetString(item.ProfileName.Value) : null, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.Depth.HasValue ? item.Depth.Value : null, item.FlangeWidth.HasValue ? item.FlangeWidth.Value : null, item.WebThickness.HasValue ? item.WebThickness.Value : null, item.FlangeThickness.HasValue ? item.FlangeThickness.Value : null, item.FilletRadius.HasValue ? item.FilletRadius.Value : null, item.EdgeRadius.HasValue ? item.EdgeRadius.Value : null, item.FlangeSlope.HasValue ? item.FlangeSlope.Value : null) { }
        private UShapeProfileDef(Obtevia.MicroIfc.IfcVersion version,
                                 IfcId ifcId,
                                 IfcCommon.IfcProfileTypeEnum profileType,
                                 string? profileName,
                                 IfcId position,
                                 double? depth,
                                 double? flangeWidth,
                                 double? webThickness,
                                 double? flangeThickness,
                                 double? filletRadius,
                                 double? edgeRadius,
                                 double? flangeSlope)
            : base(version, ifcId, profileType, profileName, position)
        {
            Depth = depth;
            FlangeWidth = flangeWidth;
            WebThickness = webThickness;
            FlangeThickness = flangeThickness;
            FilletRadius = filletRadius;
            EdgeRadius = edgeRadius;
            FlangeSlope = flangeSlope;
        }

		/// <summary>
		/// Depth, flange width and both thicknesses are required; fillet radius, edge radius and
		/// flange slope are nullable and are written unset when null, with 0 as the placeholder.
		/// For example, edgeRadius null and flangeSlope 2.0 give an unset edge entry and a set
		/// slope entry of 2.0.
		/// </summary>
		public static UShapeProfileDef Spawn(Database db,
                                             IfcCommon.IfcProfileTypeEnum profileType,
                                             string? profileName,
                                             IfcId position,
                                             double depth,
                                             double flangeWidth,
                                             double webThickness,
                                             double flangeThickness,
                                             double? filletRadius,
                                             double? edgeRadius,
                                             double? flangeSlope)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    Ifc2x3.IfcDatabase db2x3 = db.Database2x3;
                    // As with the T-shape, the 2x3 entity gets one extra trailing attribute that
                    // is always unset and has no parameter here.
                    Ifc2x3.IfcUShapeProfileDef def2x3 = Ifc2x3.IfcUShapeProfileDef.Spawn(
                        db2x3,
                        profileType.ConvertTo2x3(),
                        profileName == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc2x3.ObteviaString.Spawn(db2x3, profileName).IfcId),
                        position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position),
                        new Entry<double>(DataEntry.Value, depth),
                        new Entry<double>(DataEntry.Value, flangeWidth),
                        new Entry<double>(DataEntry.Value, webThickness),
                        new Entry<double>(DataEntry.Value, flangeThickness),
                        filletRadius.HasValue ? new Entry<double>(DataEntry.Value, filletRadius.Value) : new Entry<double>(DataEntry.Null, 0),
                        edgeRadius.HasValue ? new Entry<double>(DataEntry.Value, edgeRadius.Value) : new Entry<double>(DataEntry.Null, 0),
                        flangeSlope.HasValue ? new Entry<double>(DataEntry.Value, flangeSlope.Value) : new Entry<double>(DataEntry.Null, 0),
                        new Entry<double>(DataEntry.Null, 0));
                    // The wrapper mirrors the arguments, so nulls passed in stay null here
                    // whichever schema was written.
                    return new UShapeProfileDef(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, def2x3.IfcId, profileType, profileName, position, depth, flangeWidth, webThickness, flangeThickness, filletRadius, edgeRadius, flangeSlope);
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    Ifc4.IfcDatabase db4 = db.Database4;
                    // The IFC4 branch writes the same entries without the extra trailing one.
                    Ifc4.IfcUShapeProfileDef def4 = Ifc4.IfcUShapeProfileDef.Spawn(
                        db4,
                        profileType.ConvertTo4(),
                        profileName == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc4.ObteviaString.Spawn(db4, profileName).IfcId),
                        position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position),
                        new Entry<double>(DataEntry.Value, depth),
                        new Entry<double>(DataEntry.Value, flangeWidth),
                        new Entry<double>(DataEntry.Value, webThickness),
                        new Entry<double>(DataEntry.Value, flangeThickness),
                        filletRadius.HasValue ? new Entry<double>(DataEntry.Value, filletRadius.Value) : new Entry<double>(DataEntry.Null, 0),
                        edgeRadius.HasValue ? new Entry<double>(DataEntry.Value, edgeRadius.Value) : new Entry<double>(DataEntry.Null, 0),
                        flangeSlope.HasValue ? new Entry<double>(DataEntry.Value, flangeSlope.Value) : new Entry<double>(DataEntry.Null, 0));
                    return new UShapeProfileDef(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, def4.IfcId, profileType, profileName, position, depth, flangeWidth, webThickness, flangeThickness, filletRadius, edgeRadius, flangeSlope);
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    Ifc4x3Add2.IfcDatabase db4x3Add2 = db.Database4x3Add2;
                    // The 4x3 branch matches the IFC4 branch entry for entry, differing only in
                    // the schema types, the enum conversion and the database the name string goes
                    // into.
                    Ifc4x3Add2.IfcUShapeProfileDef def4x3Add2 = Ifc4x3Add2.IfcUShapeProfileDef.Spawn(
                        db4x3Add2,
                        profileType.ConvertTo4x3Add2(),
                        profileName == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc4x3Add2.ObteviaString.Spawn(db4x3Add2, profileName).IfcId),
                        position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position),
                        new Entry<double>(DataEntry.Value, depth),
                        new Entry<double>(DataEntry.Value, flangeWidth),
                        new Entry<double>(DataEntry.Value, webThickness),
                        new Entry<double>(DataEntry.Value, flangeThickness),
                        filletRadius.HasValue ? new Entry<double>(DataEntry.Value, filletRadius.Value) : new Entry<double>(DataEntry.Null, 0),
                        edgeRadius.HasValue ? new Entry<double>(DataEntry.Value, edgeRadius.Value) : new Entry<double>(DataEntry.Null, 0),
                        flangeSlope.HasValue ? new Entry<double>(DataEntry.Value, flangeSlope.Value) : new Entry<double>(DataEntry.Null, 0));
                    return new UShapeProfileDef(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, def4x3Add2.IfcId, profileType, profileName, position, depth, flangeWidth, webThickness, flangeThickness, filletRadius, edgeRadius, flangeSlope);
                default:
                    // Unsupported versions throw with the version name and write nothing.
                    throw new NotImplementedException(db.Version.ToString());
            }
        }
    }
}
