/*
 * Wraps an ellipse profile entity from an IFC model held in one of three schema versions, keeping
 * its two semi-axis lengths beside the shared profile type, name and placement. The three public
 * constructors read an existing schema entity and pass its values to the private constructor,
 * turning unset optional attributes into null or IfcId.Null. Spawn works the other way. It writes
 * a new entity into the database for db.Version, then builds the wrapper from the caller's own
 * arguments and the new entity's id.
 */
using System;
using NotIfc.IfcCommon;
using Obtevia.MicroIfc;

namespace NotIfc.Geometry
{
    public sealed class EllipseProfileDef : ParameterizedProfileDef
    {
        /// <summary>
        /// Null when the source entity leaves the attribute unset. Objects built by Spawn always
        /// carry a number here, because Spawn takes plain doubles.
        /// </summary>
        public readonly double? SemiAxis1;
        public readonly double? SemiAxis2;

        /// <summary>
        /// Overrides the ParameterizedProfileDef value with the concrete kind, so code that
        /// switches on ProfileDefId can tell an ellipse from other profiles.
        /// </summary>
        public override ProfileDefId ProfileDefId => ProfileDefId.EllipseProfileDef;

        /// <summary>
        /// The name is stored as a reference to a separate string entity, so it is resolved through
        /// the entity's Database. An unset name gives null, and an unset position gives IfcId.Null.
        /// </summary>
        public EllipseProfileDef(Ifc2x3.IfcEllipseProfileDef item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.ProfileType.Convert(), item.ProfileName.HasValue ? item.Database.GetString(item.ProfileName.Value) : null, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.SemiAxis1.HasValue ? item.SemiAxis1.Value : null, item.SemiAxis2.HasValue ? item.SemiAxis2.Value : null) { }
        public EllipseProfileDef(Ifc4.IfcEllipseProfileDef item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.ProfileType.Convert(), item.ProfileName.HasValue ? item.Database.GetString(item.ProfileName.Value) : null, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.SemiAxis1.HasValue ? item.SemiAxis1.Value : null, item.SemiAxis2.HasValue ? item.SemiAxis2.Value : null) { }
        public EllipseProfileDef(Ifc4x3Add2.IfcEllipseProfileDef item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.ProfileType.Convert(), item.ProfileName.HasValue ? item.Database.GetString(item.ProfileName.Value) : null, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.SemiAxis1.HasValue ? item.SemiAxis1.Value : null, item.SemiAxis2.HasValue ? item.SemiAxis2.Value : null) { }
        /// <summary>
        /// Shared by every constructor and by Spawn. It does no checking, so any mix of nulls is
        /// kept exactly as given.
        /// </summary>
        EllipseProfileDef(
            Obtevia.MicroIfc.IfcVersion version,
            IfcId ifcId,
            IfcProfileTypeEnum profileType,
            string profileName,
            IfcId position,
            double? semiAxis1,
            double? semiAxis2)
            : base(version, ifcId, profileType, profileName, position)
        {
            SemiAxis1 = semiAxis1;
            SemiAxis2 = semiAxis2;
        }

        /// <summary>
        /// Because of new, this hides the inherited Spawn instead of overriding it, so the method
        /// that runs depends on the static type named at the call site. Both semi-axes are required
        /// and are always written as Value entries.
        /// </summary>
        public new static EllipseProfileDef Spawn
            (Database db,
            IfcProfileTypeEnum profileType, string? profileName, IfcId position,
            double semiAxis1, double semiAxis2)
        {
            // Each branch uses the database view for its own schema. The name string and the
            // profile entity are spawned into that same view, so the name reference stays inside
            // it.
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    {
                        var sdb = db.Database2x3;
                        // A non-null name is first spawned as its own string entity, and that
                        // entity's id becomes the name attribute. This means even an empty string
                        // creates an entity, while null writes a Null entry. A null position
                        // likewise becomes a Null entry rather than a reference.
                        var pdef = Ifc2x3.IfcEllipseProfileDef
                            .Spawn
                                (sdb,
                                profileType.ConvertTo2x3(),
                                profileName == null ?
                                    new Entry<IfcId>(DataEntry.Null, IfcId.Null) :
                                    new Entry<IfcId>(DataEntry.Value,
                                        Ifc2x3.ObteviaString.Spawn(sdb, profileName).IfcId),
                                position.IsNull ?
                                    new Entry<IfcId>(DataEntry.Null, IfcId.Null) :
                                    new Entry<IfcId>(DataEntry.Value, position),
                                new Entry<double>(DataEntry.Value, semiAxis1),
                                new Entry<double>(DataEntry.Value, semiAxis2));
                        // The wrapper reuses the caller's arguments instead of reading the new
                        // entity back. Only its IfcId comes from pdef.
                        return new EllipseProfileDef
                            (db.Version, pdef.IfcId, profileType, profileName,
                            position, semiAxis1, semiAxis2);
                    }

                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    {
                        var sdb = db.Database4;
                        var pdef = Ifc4.IfcEllipseProfileDef.Spawn
                            (sdb,
                            profileType.ConvertTo4(),
                            profileName == null ?
                                new Entry<IfcId>(DataEntry.Null, IfcId.Null) :
                                new Entry<IfcId>(DataEntry.Value, Ifc4.ObteviaString.Spawn(sdb, profileName).IfcId),
                            position.IsNull ?
                                new Entry<IfcId>(DataEntry.Null, IfcId.Null) :
                                new Entry<IfcId>(DataEntry.Value, position),
                            new Entry<double>(DataEntry.Value, semiAxis1),
                            new Entry<double>(DataEntry.Value, semiAxis2));
                        return new EllipseProfileDef(db.Version, pdef.IfcId, profileType, profileName, position, semiAxis1, semiAxis2);
                    }

                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    {
                        var sdb = db.Database4x3Add2;
                        var pdef = Ifc4x3Add2.IfcEllipseProfileDef.Spawn
                            (sdb,
                            profileType.ConvertTo4x3Add2(),
                            profileName == null ?
                                new Entry<IfcId>(DataEntry.Null, IfcId.Null) :
                                new Entry<IfcId>(DataEntry.Value,
                                    Ifc4x3Add2.ObteviaString.Spawn(sdb, profileName).IfcId),
                            position.IsNull ?
                                new Entry<IfcId>(DataEntry.Null, IfcId.Null) :
                                new Entry<IfcId>(DataEntry.Value, position),
                            new Entry<double>(DataEntry.Value, semiAxis1),
                            new Entry<double>(DataEntry.Value, semiAxis2));
                        return new EllipseProfileDef
                            (db.Version, pdef.IfcId, profileType, profileName,
                            position, semiAxis1, semiAxis2);
                    }

                // Any version without a branch fails, with the version name as the message.
                default: throw new NotImplementedException(db.Version.ToString());
            }
        }
    }
}
