/*
 * Round-trips the IFC4 sample through the table form and back. Export pulls four tables out of a
 * read file, hands them to an ExportContext and returns the database it builds. Each test then
 * looks up the written entities by class id and compares their attributes with the source.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Obtevia;
using Obtevia.MicroIfc;
using Obtevia.Units;

namespace NotIfc.Tests
{
    // Ifc4.MicroIfcConversion.ExportContext writes the imported tables back as IFC4 entities.
    public partial class MicroIfcJobTests
    {
        private static Ifc4.IfcDatabase Export(IfcFileTools.IfcFile file)
        {
            // The read file is split into declaration, relation, property and unit tables; only
            // these tables, not the file itself, reach the export.
            var (declarations, relations, properties, units) = Import.ExtractMicroIfcTables(file);
            var context = new Ifc4.MicroIfcConversion.ExportContext(declarations, relations, properties, units,
                new MicroIfcTools.UserInfo("Doe", "John", "Obtevia", "john@example.com", 1714564800));
            // The callback passed to Run builds a three-dimensional context of type Model with
            // precision 1e-5, placed at the origin with no axis or reference direction, and
            // returns its id. Strings go in through InsertString and are referred to by the id it
            // returns.
            context.Run(db => Ifc4.IfcGeometricRepresentationContext.Spawn(db,
                new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                new Entry<IfcId>(DataEntry.Value, db.InsertString("Model")),
                new Entry<int>(DataEntry.Value, 3),
                new Entry<double>(DataEntry.Value, 1e-5),
                new Entry<IfcId>(DataEntry.Value, Ifc4.IfcAxis2Placement3D.Spawn(db,
                    new Entry<IfcId>(DataEntry.Value, Ifc4.IfcCartesianPoint.Spawn(db, new Entry<ReadOnlyCollection<double>>(DataEntry.Value, new ReadOnlyCollection<double>(new[] { 0.0, 0.0, 0.0 }))).IfcId),
                    new Entry<IfcId>(DataEntry.Null, IfcId.Null), new Entry<IfcId>(DataEntry.Null, IfcId.Null)).IfcId),
                new Entry<IfcId>(DataEntry.Null, IfcId.Null)).IfcId);
            return context.Database;
        }

        [Fact]
        public void ExportsTheTablesBackAsIfc4()
        {
            var db = Export(Read("wall-ifc4.ifc"));
            var wall = Assert.Single(db.GetAllEntitiesOfType(Ifc4.IfcClassId.IfcWall).OfType<Ifc4.IfcWall>());
            Assert.Equal(Wall, wall.GlobalId);
            Assert.Equal("Wall A", db.GetString(wall.Name.Value));
            Assert.Equal(Ifc4.IfcWallTypeEnum.STANDARD, wall.PredefinedType.Value);
            var contained = Assert.Single(db.GetAllEntitiesOfType(Ifc4.IfcClassId.IfcRelContainedInSpatialStructure).OfType<Ifc4.IfcRelContainedInSpatialStructure>());
            Assert.Contains(wall.IfcId, contained.RelatedElements.Value);
            Assert.Contains(db.GetAllEntitiesOfType(Ifc4.IfcClassId.IfcPropertySet).OfType<Ifc4.IfcPropertySet>(), p => db.GetString(p.Name.Value) == "Pset_WallCommon");
            var length = Assert.Single(db.GetAllEntitiesOfType(Ifc4.IfcClassId.IfcSIUnit).OfType<Ifc4.IfcSIUnit>(), u => u.UnitType.Value == Ifc4.IfcUnitEnum.LENGTHUNIT);
            // The unit table carries the length unit over, so the exported SI length unit keeps
            // the MILLI prefix.
            Assert.Equal(Ifc4.IfcSIPrefix.MILLI, length.Prefix.Value);
        }

        [Fact]
        public void ExportsTheWindowsHeightAndWidth()
        {
            var path = Path.GetTempFileName();
            try
            {
                // Widening the list (#26) to (#26,#31) makes the entity ending in #18 refer to the
                // new window as well. The window's ninth and tenth attributes, 1500. and 900., are
                // its OverallHeight and OverallWidth.
                File.WriteAllText(path, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "wall-ifc4.ifc")).Replace("(#26),#18);",
                    "(#26,#31),#18);\n#31=IFCWINDOW('2TT1_NXa0IrleG6woopoDz',#5,'Window',$,$,$,$,$,1500.,900.,$,$,$);"));
                Assert.True(IfcFileTools.ReadFile(path, out var file, false, BucketVersion.FileRead));
                var window = Assert.Single(Export(file).GetAllEntitiesOfType(Ifc4.IfcClassId.IfcWindow).OfType<Ifc4.IfcWindow>());
                // Equal values show that the lengths pass through the tables without any scaling.
                Assert.Equal((1500.0, 900.0), (window.OverallHeight.Value, window.OverallWidth.Value));
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
