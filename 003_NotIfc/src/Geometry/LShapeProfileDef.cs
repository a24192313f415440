/*
 * Wraps an L-shaped (angle) profile entity, keeping depth, width, thickness, two radii and the leg
 * slope beside the shared profile type, name and placement, across three IFC schema versions. The
 * public constructors read an existing schema entity and turn each unset attribute into null
 * before reaching the private constructor. Spawn writes a new entity into the database chosen by
 * db.Version and returns a wrapper made from the caller's arguments and the entity's id. Depth and
 * thickness are required on creation; the rest may be absent and are then written as Null entries.
 */
using System;
using NotIfc.IfcCommon;
using Obtevia.MicroIfc;

namespace NotIfc.Geometry
{
    public sealed class LShapeProfileDef : ParameterizedProfileDef
    {
        /// <summary>
        /// Nullable because read entities may leave dimensions unset. After Spawn, only Depth and
        /// Thickness are guaranteed to hold a number.
        /// </summary>
        public readonly double? Depth;
        public readonly double? Width;
        public readonly double? Thickness;
        public readonly double? FilletRadius;
        public readonly double? EdgeRadius;
        public readonly double? LegSlope;

        /// <summary>
        /// Overrides the ParameterizedProfileDef value so callers switching on ProfileDefId can
        /// recognise an L-shape.
        /// </summary>
        public override ProfileDefId ProfileDefId => ProfileDefId.LShapeProfileDef;

        /// <summary>
        /// Each of the three schema readers maps the same six dimensions, giving null for every
        /// attribute the entity leaves unset. The name is resolved through the entity's Database.
        /// </summary>
        public LShapeProfileDef(Ifc2x3.IfcLShapeProfileDef item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.ProfileType.Convert(), item.ProfileName.HasValue ? item.Database.GetString(item.ProfileName.Value) : null, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.Depth.HasValue ? item.Depth.Value : null, item.Width.HasValue ? item.Width.Value : null, item.Thickness.HasValue ? item.Thickness.Value : null, item.FilletRadius.HasValue ? item.FilletRadius.Value : null, item.EdgeRadius.HasValue ? item.EdgeRadius.Value : null, item.LegSlope.HasValue ? item.LegSlope.Value : null) { }
        public LShapeProfileDef(Ifc4.IfcLShapeProfileDef item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.ProfileType.Convert(), item.ProfileName.HasValue ? item.Database.GetString(item.ProfileName.Value) : null, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.Depth.HasValue ? item.Depth.Value : null, item.Width.HasValue ? item.Width.Value : null, item.Thickness.HasValue ? item.Thickness.Value : null, item.FilletRadius.HasValue ? item.FilletRadius.Value : null, item.EdgeRadius.HasValue ? item.EdgeRadius.Value : null, item.LegSlope.HasValue ? item.LegSlope.Value : null) { }
        public LShapeProfileDef(Ifc4x3Add2.IfcLShapeProfileDef item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.ProfileType.Convert(), item.ProfileName.HasValue ? item.Database.GetString(item.ProfileName.Value) : null, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.Depth.HasValue ? item.Depth.Value : null, item.Width.HasValue ? item.Width.Value : null, item.Thickness.HasValue ? item.Thickness.Value : null, item.FilletRadius.HasValue ? item.FilletRadius.Value : null, item.EdgeRadius.HasValue ? item.EdgeRadius.Value : null, item.LegSlope.HasValue ? item.LegSlope.Value : null) { }
        /// <summary>
        /// Shared by the readers and by Spawn. It stores the values without validating them against
        /// each other.
        /// </summary>
        LShapeProfileDef(Obtevia.MicroIfc.IfcVersion version,
            IfcId ifcId,
            IfcProfileTypeEnum profileType,
            string? profileName,
            IfcId position,
            double? depth, double? width, double? thickness,
            double? filletRadius, double? edgeRadius, double? legSlope)
            : base(version, ifcId, profileType, profileName, position)
        {
            Depth = depth;
            Width = width;
            Thickness = thickness;
            FilletRadius = filletRadius;
            EdgeRadius = edgeRadius;
            LegSlope = legSlope;
        }

        /// <summary>
        /// Width is optional here, unlike depth and thickness. For example, depth 100, width null
        /// and thickness 8 write Value 100, then Null with a 0 payload, then Value 8, in that
        /// order.
        /// </summary>
        public new static LShapeProfileDef Spawn
            (Database db,
            IfcProfileTypeEnum profileType, string? profileName, IfcId position,
            double depth, double? width, double thickness,
            double? filletRadius, double? edgeRadius, double? legSlope)
        {
            // The switch picks the schema-specific database view. The name string entity is
            // spawned in the same view as the profile that refers to it.
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    {
                        var sdb = db.Database2x3;
                        // The 2x3 entity takes two more double attributes after the leg slope.
                        // This branch always writes both as Null, and they are not kept on the
                        // wrapper.
                        var pdef = Ifc2x3.IfcLShapeProfileDef
                            .Spawn
                                (sdb,
                                profileType.ConvertTo2x3(),
                                profileName == null ?
                                    new Entry<IfcId>(DataEntry.Null, IfcId.Null) :
                                    new Entry<IfcId>(DataEntry.Value, Ifc2x3.ObteviaString.Spawn(sdb, profileName).IfcId),
                                position.IsNull ?
                                    new Entry<IfcId>(DataEntry.Null, IfcId.Null) :
                                    new Entry<IfcId>(DataEntry.Value, position),
                                new Entry<double>(DataEntry.Value, depth),
                                width.HasValue ?
                                    new Entry<double>(DataEntry.Value, width!.Value) :
                                    new Entry<double>(DataEntry.Null, 0),
                                new Entry<double>(DataEntry.Value, thickness),
                                filletRadius.HasValue ?
                                    new Entry<double>(DataEntry.Value, filletRadius!.Value) :
                                    new Entry<double>(DataEntry.Null, 0),
                                edgeRadius.HasValue ?
                                    new Entry<double>(DataEntry.Value, edgeRadius!.Value) :
                                    new Entry<double>(DataEntry.Null, 0),
                                legSlope.HasValue ? 
                                    new Entry<double>(DataEntry.Value, legSlope!.Value) : 
                                    new Entry<double>(DataEntry.Null, 0),
                                new Entry<double>(DataEntry.Null, 0),
                                new Entry<double>(DataEntry.Null, 0));
                        // The wrapper repeats the caller's arguments; pdef supplies only the
                        // IfcId.
                        return new LShapeProfileDef
                            (db.Version, pdef.IfcId, profileType, profileName, position,
                            depth, width, thickness,
                            filletRadius, edgeRadius, legSlope);
                    }

                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    {
                        var sdb = db.Database4;
                        // The Ifc4 entity ends at the leg slope, so no trailing Null entries
                        // follow it.
                        var pdef = Ifc4.IfcLShapeProfileDef.Spawn
                            (sdb,
                            profileType.ConvertTo4(),
                            profileName == null ?
                                new Entry<IfcId>(DataEntry.Null, IfcId.Null) :
                                new Entry<IfcId>(DataEntry.Value, Ifc4.ObteviaString.Spawn(sdb, profileName).IfcId),
                            position.IsNull ?
                                new Entry<IfcId>(DataEntry.Null, IfcId.Null) :
                                new Entry<IfcId>(DataEntry.Value, position),
                            new Entry<double>(DataEntry.Value, depth),
                            width.HasValue ?
                                new Entry<double>(DataEntry.Value, width!.Value) :
                                new Entry<double>(DataEntry.Null, 0),
                            new Entry<double>(DataEntry.Value, thickness),
                            filletRadius.HasValue ?
                                new Entry<double>(DataEntry.Value, filletRadius!.Value) :
                                new Entry<double>(DataEntry.Null, 0),
                            edgeRadius.HasValue ?
                                new Entry<double>(DataEntry.Value, edgeRadius!.Value) :
                                new Entry<double>(DataEntry.Null, 0),
                            legSlope.HasValue ?
                                new Entry<double>(DataEntry.Value, legSlope!.Value) :
                                new Entry<double>(DataEntry.Null, 0));
                        // Same construction as the 2x3 branch. The wrapper holds exactly the
                        // values passed in.
                        return new LShapeProfileDef
                            (db.Version, pdef.IfcId, profileType, profileName, position,
                            depth, width, thickness,
                            filletRadius, edgeRadius, legSlope);
                    }

                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    {
                        var sdb = db.Database4x3Add2;
                        // Mirrors the Ifc4 branch attribute for attribute, using the Ifc4x3Add2
                        // view and converters.
                        var pdef = Ifc4x3Add2.IfcLShapeProfileDef.Spawn
                            (sdb,
                            profileType.ConvertTo4x3Add2(),
                            profileName == null ?
                                new Entry<IfcId>(DataEntry.Null, IfcId.Null) :
                                new Entry<IfcId>(DataEntry.Value, Ifc4x3Add2.ObteviaString.Spawn(sdb, profileName).IfcId),
                            position.IsNull ?
                                new Entry<IfcId>(DataEntry.Null, IfcId.Null) :
                                new Entry<IfcId>(DataEntry.Value, position),
                            new Entry<double>(DataEntry.Value, depth),
                            width.HasValue ?
                                new Entry<double>(DataEntry.Value, width!.Value) :
                                new Entry<double>(DataEntry.Null, 0),
                            new Entry<double>(DataEntry.Value, thickness),
                            filletRadius.HasValue ?
                                new Entry<double>(DataEntry.Value, filletRadius!.Value) :
                                new Entry<double>(DataEntry.Null, 0),
                            edgeRadius.HasValue ?
                                new Entry<double>(DataEntry.Value, edgeRadius!.Value) :
                                new Entry<double>(DataEntry.Null, 0),
                            legSlope.HasValue ?
                                new Entry<double>(DataEntry.Value, legSlope!.Value) :
                                new Entry<double>(DataEntry.Null, 0));
                        // The id comes from the newly spawned entity, and everything else comes
                        // from the arguments.
                        return new LShapeProfileDef
                            (db.Version, pdef.IfcId, profileType, profileName, position,
                            depth, width, thickness,
                            filletRadius, edgeRadius, legSlope);
                    }

                // Any version without a branch throws, with the version name as the message.
                default: throw new NotImplementedException(db.Version.ToString());
            }
        }
    }
}
