/*
 * Creates a Z-shape profile record in whichever of the three schema stores the database's version
 * selects, and returns a ZShapeProfileDef carrying the new record's id and the caller's arguments.
 * The three branches differ only in the store, the profile type conversion and the string record
 * type they use. Depth, flange width, web thickness and flange thickness are always written as
 * Value entries. The two radii become Null entries when they are null. A name is stored as a
 * separate string record, while the position is passed on as a reference, or as a Null entry when
 * it is IfcId.Null.
 */
using System;
using NotIfc.IfcCommon;
using Ifc = Obtevia.MicroIfc;

namespace NotIfc.Geometry
{
    public sealed partial class ZShapeProfileDef
    {
        /// <summary>
        /// Although profileName is declared non-nullable, a null name is still checked for and
        /// turned into a Null entry.
        /// </summary>
        public static ZShapeProfileDef Spawn(Database db, IfcCommon.IfcProfileTypeEnum profileType, string profileName, IfcId position, double depth, double flangeWidth, double webThickness, double flangeThickness, double? filletRadius, double? edgeRadius)
        {
            switch (db.Version)
            {
                // Unlike the mirrored and open cross profiles, the Z-shape profile exists in the
                // 2x3 schema, so this version is supported.
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    {
                        var database2x3 = db.Database2x3;
                        // For the radii, filletRadius 5.0 gives a Value entry of 5.0, while null
                        // gives a Null entry whose 0 is only a placeholder next to the Null flag.
                        var item = Ifc2x3.IfcZShapeProfileDef.Spawn(
                            database2x3,
                            profileType.ConvertTo2x3(),
                            profileName == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc2x3.ObteviaString.Spawn(database2x3, profileName).IfcId),
                            position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position),
                            new Entry<double>(DataEntry.Value, depth),
                            new Entry<double>(DataEntry.Value, flangeWidth),
                            new Entry<double>(DataEntry.Value, webThickness),
                            new Entry<double>(DataEntry.Value, flangeThickness),
                            filletRadius == null ? new Entry<double>(DataEntry.Null, 0) : new Entry<double>(DataEntry.Value, filletRadius.Value),
                            edgeRadius == null ? new Entry<double>(DataEntry.Null, 0) : new Entry<double>(DataEntry.Value, edgeRadius.Value)
                        );
                        // Since the four main dimensions come from plain doubles, a spawned
                        // wrapper always has them set, while FilletRadius and EdgeRadius may be
                        // null.
                        return new ZShapeProfileDef(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, profileType, profileName, position, depth, flangeWidth, webThickness, flangeThickness, filletRadius, edgeRadius);
                    }
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    {
                        var database4 = db.Database4;
                        // This is the same mapping as the 2x3 branch, written into the 4 store.
                        var item = Ifc4.IfcZShapeProfileDef.Spawn(
                            database4,
                            profileType.ConvertTo4(),
                            profileName == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc4.ObteviaString.Spawn(database4, profileName).IfcId),
                            position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position),
                            new Entry<double>(DataEntry.Value, depth),
                            new Entry<double>(DataEntry.Value, flangeWidth),
                            new Entry<double>(DataEntry.Value, webThickness),
                            new Entry<double>(DataEntry.Value, flangeThickness),
                            filletRadius == null ? new Entry<double>(DataEntry.Null, 0) : new Entry<double>(DataEntry.Value, filletRadius.Value),
                            edgeRadius == null ? new Entry<double>(DataEntry.Null, 0) : new Entry<double>(DataEntry.Value, edgeRadius.Value)
                        );
                        return new ZShapeProfileDef(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, profileType, profileName, position, depth, flangeWidth, webThickness, flangeThickness, filletRadius, edgeRadius);
                    }
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    {
                        var database4x3add2 = db.Database4x3Add2;
                        // This is the same mapping again, written into the 4x3 store.
                        var item = Ifc4x3Add2.IfcZShapeProfileDef.Spawn(
                            database4x3add2,
                            profileType.ConvertTo4x3Add2(),
                            profileName == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc4x3Add2.ObteviaString.Spawn(database4x3add2, profileName).IfcId),
                            position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position),
                            new Entry<double>(DataEntry.Value, depth),
                            new Entry<double>(DataEntry.Value, flangeWidth),
                            new Entry<double>(DataEntry.Value, webThickness),
                            new Entry<double>(DataEntry.Value, flangeThickness),
                            filletRadius == null ? new Entry<double>(DataEntry.Null, 0) : new Entry<double>(DataEntry.Value, filletRadius.Value),
                            edgeRadius == null ? new Entry<double>(DataEntry.Null, 0) : new Entry<double>(DataEntry.Value, edgeRadius.Value)
                        );
                        return new ZShapeProfileDef(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, profileType, profileName, position, depth, flangeWidth, webThickness, flangeThickness, filletRadius, edgeRadius);
                    }
                default:
                    // Any version without a case above ends up here, and the exception message
                    // carries the version's name.
                    throw new NotImplementedException(db.Version.ToString());
            }
        }
    }
}
