using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Obtevia;
using Obtevia.MicroIfc;
using Obtevia.Units;

namespace NotIfc.Tests
{
    // Jobs 10 and 11: Import.ExtractMicroIfcTables turns the file's objects, relations, properties
    // and units into MicroIfc tables, and Ifc4.MicroIfcConversion.ExportContext writes them back
    // as IFC4 entities.
    public class MicroIfcJobTests
    {
        private static readonly QGuid Wall = new QGuid("1TT1_NXa0IrleG6woopoDz");

        private static IfcFileTools.IfcFile Read(string name)
        {
            Assert.True(IfcFileTools.ReadFile(Path.Combine(AppContext.BaseDirectory, "Data", name), out var file, false, BucketVersion.FileRead));
            return file;
        }

        private static void AssertTablesHoldTheWall(DeclarationTable.DeclarationTableState declarations, RelationTable.RelationTableState relations,
            PropertyTable.PropertyTableState properties, UnitTable units)
        {
            Assert.True(declarations.TryGet(Wall, out var wall));
            Assert.Equal(IfcObjectDefinitionEnum.IfcWall, wall.AsIfcObjectDefinitionEnum);
            var storey = Assert.Single(declarations.Get(new ObjectId(IfcObjectDefinitionEnum.IfcBuildingStorey)));
            Assert.Contains((storey, Wall), relations.GetEnumerator(RelationTable.GuidRelationEnum.SpatialStructureToProduct));
            Assert.True(properties.StringProperties.TryGetValue(Wall, new FullPropertyPathId(EntityPropertyPathEnum.Name), out var name));
            Assert.Equal("Wall A", name.Value);
            Assert.Contains(properties.BooleanProperties.GetAllProperties(Wall), p => p.fppId.Name() == "Pset_WallCommon.IsExternal");
            Assert.Equal(UnitName.Millimeter, units.DefaultUnit(MeasureType.Length).AsUnitName);
        }

        [Theory]
        [InlineData("wall-ifc2x3.ifc")]
        [InlineData("wall-ifc4.ifc")]
        [InlineData("wall-ifc4x3.ifc")]
        public void ExtractsTheWallItsContainmentNamePropertyAndLengthUnit(string name)
        {
            var (declarations, relations, properties, units) = Import.ExtractMicroIfcTables(Read(name));
            AssertTablesHoldTheWall(declarations, relations, properties, units);
        }

        [Fact]
        public void ExportsTheTablesBackAsIfc4()
        {
            var (declarations, relations, properties, units) = Import.ExtractMicroIfcTables(Read("wall-ifc4.ifc"));
            var context = new Ifc4.MicroIfcConversion.ExportContext(declarations, relations, properties, units,
                new MicroIfcTools.UserInfo("Doe", "John", "Obtevia", "john@example.com", 1714564800));
            context.Run(db => Ifc4.IfcGeometricRepresentationContext.Spawn(db,
                new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                new Entry<IfcId>(DataEntry.Value, db.InsertString("Model")),
                new Entry<int>(DataEntry.Value, 3),
                new Entry<double>(DataEntry.Value, 1e-5),
                new Entry<IfcId>(DataEntry.Value, Ifc4.IfcAxis2Placement3D.Spawn(db,
                    new Entry<IfcId>(DataEntry.Value, Ifc4.IfcCartesianPoint.Spawn(db, new Entry<ReadOnlyCollection<double>>(DataEntry.Value, new ReadOnlyCollection<double>(new[] { 0.0, 0.0, 0.0 }))).IfcId),
                    new Entry<IfcId>(DataEntry.Null, IfcId.Null), new Entry<IfcId>(DataEntry.Null, IfcId.Null)).IfcId),
                new Entry<IfcId>(DataEntry.Null, IfcId.Null)).IfcId);

            var db = context.Database;
            var wall = Assert.Single(db.GetAllEntitiesOfType(Ifc4.IfcClassId.IfcWall).OfType<Ifc4.IfcWall>());
            Assert.Equal(Wall, wall.GlobalId);
            Assert.Equal("Wall A", db.GetString(wall.Name.Value));
            var contained = Assert.Single(db.GetAllEntitiesOfType(Ifc4.IfcClassId.IfcRelContainedInSpatialStructure).OfType<Ifc4.IfcRelContainedInSpatialStructure>());
            Assert.Contains(wall.IfcId, contained.RelatedElements.Value);
            Assert.Contains(db.GetAllEntitiesOfType(Ifc4.IfcClassId.IfcPropertySet).OfType<Ifc4.IfcPropertySet>(), p => db.GetString(p.Name.Value) == "Pset_WallCommon");
            var length = Assert.Single(db.GetAllEntitiesOfType(Ifc4.IfcClassId.IfcSIUnit).OfType<Ifc4.IfcSIUnit>(), u => u.UnitType.Value == Ifc4.IfcUnitEnum.LENGTHUNIT);
            Assert.Equal(Ifc4.IfcSIPrefix.MILLI, length.Prefix.Value);
        }
    }
}
