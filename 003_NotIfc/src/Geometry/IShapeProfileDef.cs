/*
 * Wraps an I-shaped profile entity, keeping up to seven section dimensions beside the shared
 * profile type, name and placement, for models in three IFC schema versions. The public
 * constructors read an existing schema entity, map each unset attribute to null, and hand
 * everything to the private constructor. Spawn creates a new entity in the database matching
 * db.Version, spawning the name as a string entity first. It then returns a wrapper built from the
 * caller's arguments plus the new entity's id. Required dimensions are always written as values;
 * optional ones become Null entries when absent.
 */
using System;
using NotIfc.IfcCommon;
using Obtevia.MicroIfc;

namespace NotIfc.Geometry
{
    public sealed class IShapeProfileDef : ParameterizedProfileDef
    {
        /// <summary>
        /// All seven dimensions are nullable, so a wrapper read from a model can report unset
        /// attributes. Spawn requires the first four and treats the last three as optional.
        /// </summary>
        public readonly double? OverallWidth;
        public readonly double? OverallDepth;
        public readonly double? WebThickness;
        public readonly double? FlangeThickness;
        public readonly double? FilletRadius;
        /// <summary>
        /// Never filled from an Ifc2x3 entity; that constructor passes null for this field and for
        /// FlangeSlope.
        /// </summary>
        public readonly double? FlangeEdgeRadius;
        public readonly double? FlangeSlope;

        /// <summary>
        /// Overrides the ParameterizedProfileDef value so callers switching on ProfileDefId can
        /// recognise an I-shape.
        /// </summary>
        public override ProfileDefId ProfileDefId => ProfileDefId.IShapeProfileDef;

        /// <summary>
        /// The Ifc2x3 entity is read only up to FilletRadius. The last two arguments are null
        /// literals, so a wrapper built from a 2x3 entity always reports FlangeEdgeRadius and
        /// FlangeSlope as null.
        /// </summary>
        public IShapeProfileDef(Ifc2x3.IfcIShapeProfileDef item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.ProfileType.Convert(), item.ProfileName.HasValue ? item.Database.GetString(item.ProfileName.Value) : null, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.OverallWidth.HasValue ? item.OverallWidth.Value : null, item.OverallDepth.HasValue ? item.OverallDepth.Value : null, item.WebThickness.HasValue ? item.WebThickness.Value : null, item.FlangeThickness.HasValue ? item.FlangeThickness.Value : null, item.FilletRadius.HasValue ? item.FilletRadius.Value : null, null, null) { }
        /// <summary>
        /// The Ifc4 and Ifc4x3Add2 readers map all seven dimensions, each to null when unset on the
        /// entity.
        /// </summary>
        public IShapeProfileDef(Ifc4.IfcIShapeProfileDef item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.ProfileType.Convert(), item.ProfileName.HasValue ? item.Database.GetString(item.ProfileName.Value) : null, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.OverallWidth.HasValue ? item.OverallWidth.Value : null, item.OverallDepth.HasValue ? item.OverallDepth.Value : null, item.WebThickness.HasValue ? item.WebThickness.Value : null, item.FlangeThickness.HasValue ? item.FlangeThickness.Value : null, item.FilletRadius.HasValue ? item.FilletRadius.Value : null, item.FlangeEdgeRadius.HasValue ? item.FlangeEdgeRadius.Value : null, item.FlangeSlope.HasValue ? item.FlangeSlope.Value : null) { }
        public IShapeProfileDef(Ifc4x3Add2.IfcIShapeProfileDef item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.ProfileType.Convert(), item.ProfileName.HasValue ? item.Database.GetString(item.ProfileName.Value) : null, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.OverallWidth.HasValue ? item.OverallWidth.Value : null, item.OverallDepth.HasValue ? item.OverallDepth.Value : null, item.WebThickness.HasValue ? item.WebThickness.Value : null, item.FlangeThickness.HasValue ? item.FlangeThickness.Value : null, item.FilletRadius.HasValue ? item.FilletRadius.Value : null, item.FlangeEdgeRadius.HasValue ? item.FlangeEdgeRadius.Value : null, item.FlangeSlope.HasValue ? item.FlangeSlope.Value : null) { }
        /// <summary>
        /// Common sink for all three readers and for Spawn. It stores values as given, without
        /// range or consistency checks.
        /// </summary>
        IShapeProfileDef(Obtevia.MicroIfc.IfcVersion version,
            IfcId ifcId,
            IfcProfileTypeEnum profileType,
            string? profileName,
            IfcId position,
            double? overallWidth,
            double? overallDepth,
            double? webThickness,
            double? flangeThickness,
            double? filletRadius,
            double? flangeEdgeRadius,
            double? flangeSlope)
            : base(version, ifcId, profileType, profileName, position)
        {
            OverallWidth = overallWidth;
            OverallDepth = overallDepth;
            WebThickness = webThickness;
            FlangeThickness = flangeThickness;
            FilletRadius = filletRadius;
            FlangeEdgeRadius = flangeEdgeRadius;
            FlangeSlope = flangeSlope;
        }

        /// <summary>
        /// Overall width, overall depth, web thickness and flange thickness are plain doubles and
        /// always become Value entries. The fillet radius, flange edge radius and flange slope are
        /// nullable. For example, filletRadius 10 writes Entry(Value, 10), while filletRadius null
        /// writes Entry(Null, 0), with 0 only filling the payload slot.
        /// </summary>
        public new static IShapeProfileDef Spawn
            (Database db,
            IfcProfileTypeEnum profileType, string? profileName, IfcId position,
            double overallWidth, double overallDepth, double webThickness,
            double flangeThickness, double? filletRadius, double? flangeEdgeRadius, double? flangeSlope)
        {
            // Each branch pairs one schema's database view with that schema's entity and string
            // types. Mixing views across branches would place the name entity in a different store
            // from the profile.
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    {
                        var sdb = db.Database2x3;
                        // In this schema the entity is spawned with the fillet radius as its last
                        // attribute.
                        var pdef = Ifc2x3.IfcIShapeProfileDef
                            .Spawn
                                (sdb,
                                profileType.ConvertTo2x3(),
                                profileName == null ?
                                    new Entry<IfcId>(DataEntry.Null, IfcId.Null) :
                                    new Entry<IfcId>(DataEntry.Value, Ifc2x3.ObteviaString.Spawn(sdb, profileName).IfcId),
                                position.IsNull ?
                                    new Entry<IfcId>(DataEntry.Null, IfcId.Null) :
                                    new Entry<IfcId>(DataEntry.Value, position),
                                new Entry<double>(DataEntry.Value, overallWidth),
                                new Entry<double>(DataEntry.Value, overallDepth),
                                new Entry<double>(DataEntry.Value, webThickness),
                                new Entry<double>(DataEntry.Value, flangeThickness),
                                filletRadius.HasValue ?
                                    new Entry<double>(DataEntry.Value, filletRadius.Value) :
                                    new Entry<double>(DataEntry.Null, 0));
                        // Built from the caller's arguments, not read back from pdef; only IfcId
                        // comes from the new entity.
                        return new IShapeProfileDef
                            (db.Version, pdef.IfcId, profileType, profileName, position,
                            overallWidth, overallDepth, webThickness, flangeThickness,
                            filletRadius, flangeEdgeRadius, flangeSlope);
                    }

                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    {
                        var sdb = db.Database4;
                        // Nine shared entries, then flange edge radius and flange slope, each
                        // becoming a Null entry with a 0 payload when the caller passes null.
                        var pdef = Ifc4.IfcIShapeProfileDef.Spawn
                            (sdb,
                            profileType.ConvertTo4(),
                            profileName == null ?
                                new Entry<IfcId>(DataEntry.Null, IfcId.Null) :
                                new Entry<IfcId>(DataEntry.Value, Ifc4.ObteviaString.Spawn(sdb, profileName).IfcId),
                            position.IsNull ?
                                new Entry<IfcId>(DataEntry.Null, IfcId.Null) :
                                new Entry<IfcId>(DataEntry.Value, position),
                            new Entry<double>(DataEntry.Value, overallWidth),
                            new Entry<double>(DataEntry.Value, overallDepth),
                            new Entry<double>(DataEntry.Value, webThickness),
                            new Entry<double>(DataEntry.Value, flangeThickness),
                            filletRadius.HasValue ? 
                                new Entry<double>(DataEntry.Value, filletRadius!.Value) :
                                new Entry<double>(DataEntry.Null, 0),
                            flangeEdgeRadius.HasValue ?
                                new Entry<double>(DataEntry.Value, flangeEdgeRadius!.Value) :
                                new Entry<double>(DataEntry.Null, 0),
                            flangeSlope.HasValue ?
                                new Entry<double>(DataEntry.Value, flangeSlope!.Value) :
                                new Entry<double>(DataEntry.Null, 0));
                        // The wrapper mirrors the caller's inputs, so nullable fields stay null
                        // exactly where Null entries were written.
                        return new IShapeProfileDef
                            (db.Version, pdef.IfcId, profileType, profileName, position,
                            overallWidth, overallDepth, webThickness, flangeThickness,
                            filletRadius, flangeEdgeRadius, flangeSlope);
                    }

                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    {
                        var sdb = db.Database4x3Add2;
                        // Same attribute order and null handling as the Ifc4 branch, but using the
                        // Ifc4x3Add2 view and types.
                        var pdef = Ifc4x3Add2.IfcIShapeProfileDef.Spawn
                            (sdb,
                            profileType.ConvertTo4x3Add2(),
                            profileName == null ?
                                new Entry<IfcId>(DataEntry.Null, IfcId.Null) :
                                new Entry<IfcId>(DataEntry.Value, Ifc4x3Add2.ObteviaString.Spawn(sdb, profileName).IfcId),
                            position.IsNull ?
                                new Entry<IfcId>(DataEntry.Null, IfcId.Null) :
                                new Entry<IfcId>(DataEntry.Value, position),
                            new Entry<double>(DataEntry.Value, overallWidth),
                            new Entry<double>(DataEntry.Value, overallDepth),
                            new Entry<double>(DataEntry.Value, webThickness),
                            new Entry<double>(DataEntry.Value, flangeThickness),
                            filletRadius.HasValue ?
                                new Entry<double>(DataEntry.Value, filletRadius!.Value) :
                                new Entry<double>(DataEntry.Null, 0),
                            flangeEdgeRadius.HasValue ?
                                new Entry<double>(DataEntry.Value, flangeEdgeRadius!.Value) :
                                new Entry<double>(DataEntry.Null, 0),
                            flangeSlope.HasValue ?
                                new Entry<double>(DataEntry.Value, flangeSlope!.Value) :
                                new Entry<double>(DataEntry.Null, 0));
                        // Only the id of the spawned entity is taken from pdef.
                        return new IShapeProfileDef
                            (db.Version, pdef.IfcId, profileType, profileName, position,
                            overallWidth, overallDepth, webThickness, flangeThickness,
                            filletRadius, flangeEdgeRadius, flangeSlope);
                    }

                // A version with no branch throws, naming the version in the message.
                default: throw new NotImplementedException(db.Version.ToString());
            }
        }
    }
}
