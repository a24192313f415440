/*
 * Creates a mirrored profile record in the schema store that matches the database's version, then
 * wraps the new record's id and the caller's arguments in a MirroredProfileDef. Optional inputs
 * become Null entries: a null string or a null id both do. A non-null name or label is first
 * stored as its own string record, and the profile then refers to that record's id. The 2x3 schema
 * has no such entity, so that version throws, and any version without a case throws
 * NotImplementedException.
 */
using System;
using NotIfc.IfcCommon;
using Ifc = Obtevia.MicroIfc;

namespace NotIfc.Geometry
{
    public sealed partial class MirroredProfileDef
    {
        /// <summary>
        /// The returned object keeps the caller's own strings and ids rather than reading them back
        /// from the record it just created.
        /// </summary>
        public static MirroredProfileDef Spawn(Database db, IfcCommon.IfcProfileTypeEnum profileType, string? profileName, IfcId parentProfile, IfcId operator_, string? label)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    // A plain Exception is thrown here, not NotImplementedException, because this
                    // schema version cannot hold a mirrored profile at all.
                    throw new Exception("Ifc2x3Tc1.IfcMirroredProfileDef does not exist.");
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    {
                        var database4 = db.Database4;
                        // Arguments are evaluated left to right, so the name's string record is
                        // spawned before the label's, and both before the profile record itself.
                        var item = Ifc4.IfcMirroredProfileDef.Spawn(
                            database4,
                            profileType.ConvertTo4(),
                            profileName == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc4.ObteviaString.Spawn(database4, profileName).IfcId),
                            parentProfile.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, parentProfile),
                            operator_.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, operator_),
                            label == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc4.ObteviaString.Spawn(database4, label).IfcId)
                        );
                        return new MirroredProfileDef(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, profileType, profileName, parentProfile, operator_, label);
                    }
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    {
                        var database4x3add2 = db.Database4x3Add2;
                        // This branch follows the same path as the 4 branch, but uses the 4x3
                        // store, the 4x3 type conversion and the 4x3 string records.
                        var item = Ifc4x3Add2.IfcMirroredProfileDef.Spawn(
                            database4x3add2,
                            profileType.ConvertTo4x3Add2(),
                            profileName == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc4x3Add2.ObteviaString.Spawn(database4x3add2, profileName).IfcId),
                            parentProfile.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, parentProfile),
                            operator_.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, operator_),
                            label == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc4x3Add2.ObteviaString.Spawn(database4x3add2, label).IfcId)
                        );
                        return new MirroredProfileDef(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, profileType, profileName, parentProfile, operator_, label);
                    }
                default:
                    // Any version without a case above ends up here, and the exception message
                    // carries the version's name.
                    throw new NotImplementedException(db.Version.ToString());
            }
        }
    }
}
