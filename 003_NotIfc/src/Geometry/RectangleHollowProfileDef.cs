/*
 * Wraps a hollow rectangular profile entity, adding wall thickness and inner and outer fillet
 * radii on top of RectangleProfileDef's two dimensions, for models in three IFC schema versions.
 * The public constructors read an existing entity, map unset attributes to null, and pass XDim and
 * YDim on to the base class. Spawn creates the entity in the database selected by db.Version, with
 * the name spawned first as its own string entity. It returns a wrapper built from the caller's
 * arguments and the new entity's id.
 */
using System;
using NotIfc.IfcCommon;
using Obtevia.MicroIfc;

namespace NotIfc.Geometry
{
    public sealed class RectangleHollowProfileDef : RectangleProfileDef
    {
        /// <summary>
        /// Nullable when read from a model. Spawn always supplies WallThickness and leaves both
        /// fillet radii optional.
        /// </summary>
        public readonly double? WallThickness;
        public readonly double? InnerFilletRadius;
        public readonly double? OuterFilletRadius;

        /// <summary>
        /// Overrides RectangleProfileDef's value so a hollow rectangle is reported as its own kind.
        /// </summary>
        public override ProfileDefId ProfileDefId => ProfileDefId.RectangleHollowProfileDef;

        /// <summary>
        /// XDim and YDim are read here but stored by RectangleProfileDef, which receives them
        /// through the private constructor's base call.
        /// </summary>
        public RectangleHollowProfileDef(Ifc2x3.IfcRectangleHollowProfileDef item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.ProfileType.Convert(), item.ProfileName.HasValue ? item.Database.GetString(item.ProfileName.Value) : null, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.XDim.HasValue ? item.XDim.Value : null, item.YDim.HasValue ? item.YDim.Value : null, item.WallThickness.HasValue ? item.WallThickness.Value : null, item.InnerFilletRadius.HasValue ? item.InnerFilletRadius.Value : null, item.OuterFilletRadius.HasValue ? item.OuterFilletRadius.Value : null) { }
        public RectangleHollowProfileDef(Ifc4.IfcRectangleHollowProfileDef item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.ProfileType.Convert(), item.ProfileName.HasValue ? item.Database.GetString(item.ProfileName.Value) : null, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.XDim.HasValue ? item.XDim.Value : null, item.YDim.HasValue ? item.YDim.Value : null, item.WallThickness.HasValue ? item.WallThickness.Value : null, item.InnerFilletRadius.HasValue ? item.InnerFilletRadius.Value : null, item.OuterFilletRadius.HasValue ? item.OuterFilletRadius.Value : null) { }
        public RectangleHollowProfileDef(Ifc4x3Add2.IfcRectangleHollowProfileDef item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.ProfileType.Convert(), item.ProfileName.HasValue ? item.Database.GetString(item.ProfileName.Value) : null, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.XDim.HasValue ? item.XDim.Value : null, item.YDim.HasValue ? item.YDim.Value : null, item.WallThickness.HasValue ? item.WallThickness.Value : null, item.InnerFilletRadius.HasValue ? item.InnerFilletRadius.Value : null, item.OuterFilletRadius.HasValue ? item.OuterFilletRadius.Value : null) { }
        /// <summary>
        /// Passes the two outer dimensions to the base class and keeps only the hollow-specific
        /// values here.
        /// </summary>
        RectangleHollowProfileDef(Obtevia.MicroIfc.IfcVersion version,
            IfcId ifcId,
            IfcProfileTypeEnum profileType,
            string? profileName,
            IfcId position,
            double? xDim,
            double? yDim,
            double? wallThickness,
            double? innerFilletRadius,
            double? outerFilletRadius)
            : base(version, ifcId, profileType, profileName, position, xDim, yDim)
        {
            WallThickness = wallThickness;
            InnerFilletRadius = innerFilletRadius;
            OuterFilletRadius = outerFilletRadius;
        }

        /// <summary>
        /// The outer dimensions and the wall thickness are required. Each fillet radius becomes a
        /// Null entry when null, so innerFilletRadius 5 writes Entry(Value, 5) while null writes
        /// Entry(Null, 0).
        /// </summary>
        public new static RectangleHollowProfileDef Spawn
            (Database db,
            IfcProfileTypeEnum profileType, string? profileName,
            IfcId position, 
            double xDim, double yDim, double wallThickness,
            double? innerFilletRadius, double? outerFilletRadius)
        {
            // Each case spawns into its schema's own view, and the converters map the profile type
            // into that schema's enum.
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    {
                        var sdb = db.Database2x3;
                        // Entries follow the entity's attribute order: type, name, position, the
                        // two dimensions, wall thickness, then the inner and outer fillet radii.
                        var pdef = Ifc2x3.IfcRectangleHollowProfileDef
                            .Spawn
                                (sdb,
                                profileType.ConvertTo2x3(),
                                profileName == null ?
                                    new Entry<IfcId>(DataEntry.Null, IfcId.Null) :
                                    new Entry<IfcId>(DataEntry.Value, Ifc2x3.ObteviaString.Spawn(sdb, profileName).IfcId),
                                position.IsNull ?
                                    new Entry<IfcId>(DataEntry.Null, IfcId.Null) :
                                    new Entry<IfcId>(DataEntry.Value, position),
                                new Entry<double>(DataEntry.Value, xDim),
                                new Entry<double>(DataEntry.Value, yDim),
                                new Entry<double>(DataEntry.Value, wallThickness),
                                innerFilletRadius.HasValue ?
                                    new Entry<double>(DataEntry.Value, innerFilletRadius!.Value) :
                                    new Entry<double>(DataEntry.Null, 0),
                                outerFilletRadius.HasValue ?
                                    new Entry<double>(DataEntry.Value, outerFilletRadius!.Value) :
                                    new Entry<double>(DataEntry.Null, 0));
                        // The wrapper takes its values from the arguments; only IfcId is read from
                        // pdef.
                        return new RectangleHollowProfileDef
                            (db.Version, pdef.IfcId, profileType, profileName, position,
                            xDim, yDim, wallThickness, innerFilletRadius, outerFilletRadius);
                    }

                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    {
                        var sdb = db.Database4;
                        // Same seven entries and null handling as the 2x3 branch, using the Ifc4
                        // view and types.
                        var pdef = Ifc4.IfcRectangleHollowProfileDef.Spawn
                            (sdb,
                            profileType.ConvertTo4(),
                            profileName == null ?
                                new Entry<IfcId>(DataEntry.Null, IfcId.Null) :
                                new Entry<IfcId>(DataEntry.Value, Ifc4.ObteviaString.Spawn(sdb, profileName).IfcId),
                            position.IsNull ?
                                new Entry<IfcId>(DataEntry.Null, IfcId.Null) :
                                new Entry<IfcId>(DataEntry.Value, position),
                            new Entry<double>(DataEntry.Value, xDim),
                            new Entry<double>(DataEntry.Value, yDim),
                            new Entry<double>(DataEntry.Value, wallThickness),
                            innerFilletRadius.HasValue ?
                                new Entry<double>(DataEntry.Value, innerFilletRadius!.Value) :
                                new Entry<double>(DataEntry.Null, 0),
                            outerFilletRadius.HasValue ?
                                new Entry<double>(DataEntry.Value, outerFilletRadius!.Value) :
                                new Entry<double>(DataEntry.Null, 0));
                        // The nullable radii pass through unchanged, so the wrapper shows null
                        // exactly where a Null entry was written.
                        return new RectangleHollowProfileDef
                            (db.Version, pdef.IfcId, profileType, profileName, position,
                            xDim, yDim, wallThickness, innerFilletRadius, outerFilletRadius);
                    }

                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    {
                        var sdb = db.Database4x3Add2;
                        // Identical layout to the other branches, using the Ifc4x3Add2 view and
                        // converters.
                        var pdef = Ifc4x3Add2.IfcRectangleHollowProfileDef.Spawn
                            (sdb,
                            profileType.ConvertTo4x3Add2(),
                            profileName == null ?
                                new Entry<IfcId>(DataEntry.Null, IfcId.Null) :
                                new Entry<IfcId>(DataEntry.Value, Ifc4x3Add2.ObteviaString.Spawn(sdb, profileName).IfcId),
                            position.IsNull ?
                                new Entry<IfcId>(DataEntry.Null, IfcId.Null) :
                                new Entry<IfcId>(DataEntry.Value, position),
                            new Entry<double>(DataEntry.Value, xDim),
                            new Entry<double>(DataEntry.Value, yDim),
                            new Entry<double>(DataEntry.Value, wallThickness),
                            innerFilletRadius.HasValue ?
                                new Entry<double>(DataEntry.Value, innerFilletRadius!.Value) :
                                new Entry<double>(DataEntry.Null, 0),
                            outerFilletRadius.HasValue ?
                                new Entry<double>(DataEntry.Value, outerFilletRadius!.Value) :
                                new Entry<double>(DataEntry.Null, 0));
                        // Only the new entity's id comes from pdef.
                        return new RectangleHollowProfileDef
                            (db.Version, pdef.IfcId, profileType, profileName, position,
                            xDim, yDim, wallThickness, innerFilletRadius, outerFilletRadius);
                    }

                // Any version without a branch throws, with the version name as the message.
                default: throw new NotImplementedException(db.Version.ToString());
            }
        }
    }
}
