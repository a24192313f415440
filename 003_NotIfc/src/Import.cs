/*
 * Branches on the IFC file's schema version and casts its data storage to the matching database
 * type for IFC2X3, IFC4 or IFC4X3_ADD2, then runs the same calls in each branch; any other version
 * throws NotImplementedException. CompressSourceFile may clear geometry classes when a count
 * passes a threshold, then always compresses GUID branching. ExtractMicroIfcTables turns the
 * database into declaration, relation and property table states plus a unit table. The unit
 * context must be built before the property table state, which takes it as input.
 */
using static NotIfc.IfcFileTools;
using static NotIfc.MicroIfcTools;
using static Obtevia.MicroIfc.DeclarationTable;
using static Obtevia.MicroIfc.PropertyTable;
using static Obtevia.MicroIfc.RelationTable;
using Obtevia.Units;
using System;

namespace NotIfc
{
    /// <summary>
    /// Each method holds three near-identical branches, so a change to one schema's sequence must
    /// be repeated in the other two to keep the versions behaving alike.
    /// </summary>
    public static class Import
    {
        /// <summary>
        /// Changes the file's database in place and returns nothing, so callers see the effect only
        /// through ifcFile.DataStorage.
        /// </summary>
        public static void CompressSourceFile(IfcFile ifcFile)
        {
            switch (ifcFile.FileSchema.Version)
            {
                case IfcVersion.IFC2X3:
                    {
                        // The cast assumes DataStorage matches the declared schema version; if it
                        // does not, the cast throws InvalidCastException.
                        var db = (Ifc2x3.IfcDatabase)ifcFile.DataStorage;

                        int infraCount =
                            db.GetCountSingle(Ifc2x3.IfcClassId.IfcBooleanResult) +
                            db.GetCountSingle(Ifc2x3.IfcClassId.IfcBooleanClippingResult);

                        int diffCount =
                            db.GetCountAll(Ifc2x3.IfcClassId.IfcFeatureElement);

                        // The test is strictly greater than: 6000 boolean results plus 4001
                        // feature elements gives 10001 and triggers clean-up, while a total of
                        // exactly 10000 does not.
                        if (infraCount + diffCount > 10000)
                        {
                            db.CleanUp(db.GetGeometryClassIds());
                        }

                        // Runs whether or not clean-up ran, so when the threshold was crossed it
                        // works on the already reduced database.
                        db.CompressGuidBranching();
                        break;
                    }
                case IfcVersion.IFC4:
                    {
                        var db = (Ifc4.IfcDatabase)ifcFile.DataStorage;

                        int infraCount =
                            db.GetCountSingle(Ifc4.IfcClassId.IfcBooleanResult) +
                            db.GetCountSingle(Ifc4.IfcClassId.IfcBooleanClippingResult);

                        int diffCount =
                            db.GetCountAll(Ifc4.IfcClassId.IfcFeatureElement);

                        // Same threshold and the same strict comparison as the IFC2X3 branch.
                        if (infraCount + diffCount > 10000)
                        {
                            db.CleanUp(db.GetGeometryClassIds());
                        }

                        db.CompressGuidBranching();
                        break;
                    }
                case IfcVersion.IFC4X3_ADD2:
                    {
                        var db = (Ifc4x3Add2.IfcDatabase)ifcFile.DataStorage;

                        int infraCount =
                            db.GetCountSingle(Ifc4x3Add2.IfcClassId.IfcBooleanResult) +
                            db.GetCountSingle(Ifc4x3Add2.IfcClassId.IfcBooleanClippingResult);

                        int diffCount =
                            db.GetCountAll(Ifc4x3Add2.IfcClassId.IfcFeatureElement);

                        // Same threshold and the same strict comparison as the IFC2X3 branch.
                        if (infraCount + diffCount > 10000)
                        {
                            db.CleanUp(db.GetGeometryClassIds());
                        }

                        db.CompressGuidBranching();
                        break;
                    }
                default:
                    // The message embeds the unsupported version value, so the failure shows which
                    // schema reached this switch.
                    throw new NotImplementedException($"Compress Source File for IfcVersion.{ifcFile.FileSchema.Version}");
            }
        }

        /// <summary>
        /// Returns the three table states and the unit table together as a named tuple; callers can
        /// deconstruct it by name.
        /// </summary>
        public static (DeclarationTableState declarationTableState, RelationTableState relationTableState, PropertyTableState propertyTableState, UnitTable unitTable)
            ExtractMicroIfcTables(IfcFile ifcFile)
        {
            switch (ifcFile.FileSchema.Version)
            {
                case IfcVersion.IFC2X3:
                    {
                        var db = (Ifc2x3.IfcDatabase)ifcFile.DataStorage;

                        (var tableKeys, var catDict) = Ifc2x3.MicroIfcConversion.BuildPrecursors(db);

                        // The declaration state is built from catDict alone, while the relation
                        // and property steps also read the database and tableKeys. All three come
                        // from the same BuildPrecursors call, so they share one set of keys and
                        // categories.
                        var declarationTableState = MicroIfcTools.GenerateDeclarationTableState(catDict);
                        var relationTableState = Ifc2x3.MicroIfcConversion.GenerateRelationTableState(db, tableKeys, catDict);
                        // The unit context is built before the property state because
                        // GeneratePropertyTableState takes it as an argument.
                        var unitContext = Ifc2x3.MicroIfcConversion.GenerateUnitContext(db);
                        var propertyTableState = Ifc2x3.MicroIfcConversion.GeneratePropertyTableState(db, tableKeys, catDict, unitContext);

                        // The explicit cast throws InvalidCastException if the context's unit
                        // table is not a MutableUnitTable; the tuple exposes it as a UnitTable.
                        var unitTable = (MutableUnitTable)unitContext.UnitTable;
                        return (declarationTableState, relationTableState, propertyTableState, unitTable);
                    }
                case IfcVersion.IFC4:
                    {
                        var db = (Ifc4.IfcDatabase)ifcFile.DataStorage;

                        (var tableKeys, var catDict) = Ifc4.MicroIfcConversion.BuildPrecursors(db);

                        var declarationTableState = MicroIfcTools.GenerateDeclarationTableState(catDict);
                        var relationTableState = Ifc4.MicroIfcConversion.GenerateRelationTableState(db, tableKeys, catDict);
                        var unitContext = Ifc4.MicroIfcConversion.GenerateUnitContext(db);
                        var propertyTableState = Ifc4.MicroIfcConversion.GeneratePropertyTableState(db, tableKeys, catDict, unitContext);

                        var unitTable = (MutableUnitTable)unitContext.UnitTable;
                        return (declarationTableState, relationTableState, propertyTableState, unitTable);
                    }
                case IfcVersion.IFC4X3_ADD2:
                    {
                        var db = (Ifc4x3Add2.IfcDatabase)ifcFile.DataStorage;

                        (var tableKeys, var catDict) = Ifc4x3Add2.MicroIfcConversion.BuildPrecursors(db);

                        var declarationTableState = MicroIfcTools.GenerateDeclarationTableState(catDict);
                        var relationTableState = Ifc4x3Add2.MicroIfcConversion.GenerateRelationTableState(db, tableKeys, catDict);
                        var unitContext = Ifc4x3Add2.MicroIfcConversion.GenerateUnitContext(db);
                        var propertyTableState = Ifc4x3Add2.MicroIfcConversion.GeneratePropertyTableState(db, tableKeys, catDict, unitContext);

                        var unitTable = (MutableUnitTable)unitContext.UnitTable;
                        return (declarationTableState, relationTableState, propertyTableState, unitTable);
                    }
                default:
                    // Reached for any version other than the three handled above, matching the
                    // fallback in CompressSourceFile.
                    throw new NotImplementedException($"Extract MicroIfc tables for IfcVersion.{ifcFile.FileSchema.Version}.");
            }
        }
    }
}
