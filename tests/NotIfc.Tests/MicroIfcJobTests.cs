/*
 * Checks that importing small IFC files gives the expected MicroIfc tables: a wall with its storey
 * containment, name, a boolean property and millimetre length unit for three schema versions, plus
 * how bounded values, durations, lining and covering offsets, SI-prefixed and conversion-based
 * units and a type's predefined type are typed. Most tests copy a data file to a temporary path
 * with extra entity lines spliced in, read it with IfcFileTools.ReadFile and pass it to
 * Import.ExtractMicroIfcTables. They then look properties up under the wall's GUID.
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
    // Import.ExtractMicroIfcTables turns the file's objects, relations, properties
    // and units into MicroIfc tables, and Ifc4.MicroIfcConversion.ExportContext writes them back
    // as IFC4 entities.
    public partial class MicroIfcJobTests
    {
        /// <summary>
        /// GlobalId of the wall in every data file; each lookup below is keyed by it, and the
        /// spliced lines attach their property sets to it through entity #26.
        /// </summary>
        private static readonly QGuid Wall = new QGuid("1TT1_NXa0IrleG6woopoDz");

        private static IfcFileTools.IfcFile Read(string name)
        {
            // Data files are copied to the test output's Data folder; a failed read fails the test
            // here instead of at a later lookup.
            Assert.True(IfcFileTools.ReadFile(Path.Combine(AppContext.BaseDirectory, "Data", name), out var file, false, BucketVersion.FileRead));
            return file;
        }

        private static void AssertTablesHoldTheWall(DeclarationTable.DeclarationTableState declarations, RelationTable.RelationTableState relations,
            PropertyTable.PropertyTableState properties, UnitTable units)
        {
            Assert.True(declarations.TryGet(Wall, out var wall));
            Assert.Equal(IfcObjectDefinitionEnum.IfcWall, wall.AsIfcObjectDefinitionEnum);
            // Assert.Single checks that exactly one building storey is declared and returns it, so
            // the containment check can name the pair it expects.
            var storey = Assert.Single(declarations.Get(new ObjectId(IfcObjectDefinitionEnum.IfcBuildingStorey)));
            Assert.Contains((storey, Wall), relations.GetEnumerator(RelationTable.GuidRelationEnum.SpatialStructureToProduct));
            Assert.True(properties.CompactStringProperties.TryGetValue(Wall, new FullPropertyPathId(EntityPropertyPathEnum.Name), out var name));
            Assert.Equal("Wall A", name.Value);
            Assert.Contains(properties.BooleanProperties.GetAllProperties(Wall), p => p.fppId.Name() == "Pset_WallCommon.IsExternal");
            Assert.Equal(UnitName.Millimeter, units.DefaultUnit(MeasureType.Length).AsUnitName);
        }

        /// <summary>
        /// Each schema version's file must give the same tables, so one helper holds the assertions
        /// for all three.
        /// </summary>
        [Theory]
        [InlineData("wall-ifc2x3.ifc")]
        [InlineData("wall-ifc4.ifc")]
        [InlineData("wall-ifc4x3.ifc")]
        public void ExtractsTheWallItsContainmentNamePropertyAndLengthUnit(string name)
        {
            var (declarations, relations, properties, units) = Import.ExtractMicroIfcTables(Read(name));
            AssertTablesHoldTheWall(declarations, relations, properties, units);
        }

        // The wall file with lines added before ENDSEC, imported.
        private static PropertyTable.PropertyTableState ImportWith(string lines, string name = "wall-ifc4.ifc")
        {
            var path = Path.GetTempFileName();
            try
            {
                // The splice relies on the file ending in ENDSEC, a bare newline and END-ISO; with
                // other line endings Replace matches nothing, the lines are silently left out and
                // the test fails only at its lookup.
                File.WriteAllText(path, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", name)).Replace("ENDSEC;\nEND-ISO", lines + "\nENDSEC;\nEND-ISO"));
                Assert.True(IfcFileTools.ReadFile(path, out var file, false, BucketVersion.FileRead));
                return Import.ExtractMicroIfcTables(file).propertyTableState;
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void ImportsBoundedValuesAndASingleValueOfABoundedProperty()
        {
            // #34 and #35 group the three values into two property sets, and #36 and #37 attach
            // both to the wall #26; the lists are keyed by 'Set.Property' names so each can be
            // picked out.
            var lists = ImportWith("#31=IFCPROPERTYBOUNDEDVALUE('PressureRange',$,IFCPRESSUREMEASURE(10.),IFCPRESSUREMEASURE(1.),$,$);\n" +
                "#32=IFCPROPERTYSINGLEVALUE('TemperatureRange',$,IFCTHERMODYNAMICTEMPERATUREMEASURE(20.),$);\n" +
                "#33=IFCPROPERTYBOUNDEDVALUE('Range',$,IFCREAL(5.),$,$,$);\n" +
                "#34=IFCPROPERTYSET('2TT1_NXa0IrleG6woopoDz',#5,'Pset_PipeFittingTypeCommon',$,(#31,#32));\n" +
                "#35=IFCPROPERTYSET('3TT1_NXa0IrleG6woopoDz',#5,'Custom',$,(#33));\n" +
                "#36=IFCRELDEFINESBYPROPERTIES('0TT1_NXa0IrleG6woopoDz',#5,$,$,(#26),#34);\n" +
                "#37=IFCRELDEFINESBYPROPERTIES('0UT1_NXa0IrleG6woopoDz',#5,$,$,(#26),#35);")
                .DoubleListProperties.GetAllProperties(Wall).ToDictionary(p => p.fppId.Name(), p => p.data.Values);
            // The bounded value's first two slots hold its bounds in the order the entity lists
            // them: 10, then 1.
            Assert.Equal(new[] { 10.0, 1.0 }, lists["Pset_PipeFittingTypeCommon.PressureRange"].Take(2).Select(v => v.Value));
            // A single value given for a bounded property lands in the list's third slot, so index
            // 2 holds the 20.
            Assert.Equal(20.0, lists["Pset_PipeFittingTypeCommon.TemperatureRange"][2].Value);
            Assert.Equal(5.0, lists["Custom.Range"][0].Value);
        }

        [Fact]
        public void ADurationIsImportedAsADurationString()
        {
            // IFCDURATION's text goes to the string properties with its defined type kept; Single
            // fails if the property is missing or appears twice.
            var duration = ImportWith("#31=IFCPROPERTYSINGLEVALUE('Duration',$,IFCDURATION('P1D'),$);\n#32=IFCPROPERTYSET('2TT1_NXa0IrleG6woopoDz',#5,'Custom',$,(#31));\n" +
                "#33=IFCRELDEFINESBYPROPERTIES('3TT1_NXa0IrleG6woopoDz',#5,$,$,(#26),#32);").StringProperties.GetAllProperties(Wall).Single(p => p.fppId.Name() == "Custom.Duration").data;
            Assert.Equal((DefinedTypeEnum.IfcDuration, "P1D"), (duration.DefinedType, duration.Value));
        }

        [Fact]
        public void AnSIPrefixOfAnAreaOrVolumeUnitScalesTheMetre()
        {
            var path = Path.GetTempFileName();
            try
            {
                // The first Replace adds #31 and #32 to the list holding #6 and #7 so the new
                // units take part; the second defines them before ENDSEC.
                File.WriteAllText(path, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "wall-ifc4.ifc")).Replace("((#6,#7))", "((#6,#7,#31,#32))")
                    .Replace("ENDSEC;\nEND-ISO", "#31=IFCSIUNIT(*,.AREAUNIT.,.MILLI.,.SQUARE_METRE.);\n#32=IFCSIUNIT(*,.VOLUMEUNIT.,.CENTI.,.CUBIC_METRE.);\nENDSEC;\nEND-ISO"));
                Assert.True(IfcFileTools.ReadFile(path, out var file, false, BucketVersion.FileRead));
                var (_, _, _, units) = Import.ExtractMicroIfcTables(file);
                // The prefix scales the metre before the power is taken: milli gives 0.001² = 1e-6
                // for area, and centi gives 0.01³ = 1e-6 for volume; both compare to 12 decimal
                // places.
                Assert.Equal(1e-6, units.DefaultUnit(MeasureType.Area).Conversion, 12);
                Assert.Equal(1e-6, units.DefaultUnit(MeasureType.Volume).Conversion, 12);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void DoorLiningOffsetsAreLengths()
        {
            // The 2000 sits in the transom offset position of the door lining entity.
            var properties = ImportWith("#31=IFCDOORLININGPROPERTIES('2TT1_NXa0IrleG6woopoDz',#5,'Lining',$,100.,50.,$,$,$,2000.,$,$,$,$,$,$,$);\n" +
                "#32=IFCRELDEFINESBYPROPERTIES('3TT1_NXa0IrleG6woopoDz',#5,$,$,(#26),#31);");
            Assert.True(properties.DoubleProperties.TryGetValue(Wall, new FullPropertyPathId(PsetPropertyPathEnum.Pset_DoorLiningProperties_TransomOffset), out var offset));
            // Taken as a length, the raw 2000 keeps its value and gets the file's millimetre unit,
            // so it means 2 m.
            Assert.Equal((DefinedTypeEnum.IfcLengthMeasure, 2000.0, UnitName.Millimeter), (offset.DefinedType, offset.Value, offset.Unit.AsUnitName));
        }

        [Fact]
        public void Ifc2x3WindowLiningOffsetsAreRatios()
        {
            var lining = ImportWith("#31=IFCWINDOWLININGPROPERTIES('2TT1_NXa0IrleG6woopoDz',#5,'Lining',$,100.,50.,$,$,0.5,$,$,$,$);\n" +
                "#32=IFCRELDEFINESBYPROPERTIES('3TT1_NXa0IrleG6woopoDz',#5,$,$,(#26),#31);", "wall-ifc2x3.ifc");
            Assert.True(lining.DoubleProperties.TryGetValue(Wall, new FullPropertyPathId(PsetPropertyPathEnum.Pset_WindowLiningProperties_FirstTransomOffset), out var offset));
            // In the IFC2x3 file the 0.5 is a normalised ratio with conversion 1.0, so it is not
            // scaled as millimetres.
            Assert.Equal((DefinedTypeEnum.IfcNormalisedRatioMeasure, 0.5, 1.0), (offset.DefinedType, offset.Value, offset.Unit.Conversion));
        }

        [Fact]
        public void Ifc2x3PermeableCoveringFrameDepthIsALength()
        {
            var covering = ImportWith("#31=IFCPERMEABLECOVERINGPROPERTIES('2TT1_NXa0IrleG6woopoDz',#5,'Covering',$,.GRILL.,.MIDDLE.,80.,$,$);\n" +
                "#32=IFCRELDEFINESBYPROPERTIES('3TT1_NXa0IrleG6woopoDz',#5,$,$,(#26),#31);", "wall-ifc2x3.ifc");
            Assert.True(covering.DoubleProperties.TryGetValue(Wall, new FullPropertyPathId(PsetPropertyPathEnum.Pset_PermeableCoveringProperties_FrameDepth), out var depth));
            // The frame depth of 80 is typed as a positive length in millimetres, that is 0.08 m.
            Assert.Equal((DefinedTypeEnum.IfcPositiveLengthMeasure, 80.0, UnitName.Millimeter), (depth.DefinedType, depth.Value, depth.Unit.AsUnitName));
        }

        [Fact]
        public void AConversionBasedUnitIsNotTakenForASmallerUnit()
        {
            // A rod (5.0292 m) is no table unit; the fathom (1.8288 m) is the nearest smaller one.
            var width = ImportWith("#31=IFCDIMENSIONALEXPONENTS(1,0,0,0,0,0,0);\n#32=IFCSIUNIT(*,.LENGTHUNIT.,$,.METRE.);\n#33=IFCMEASUREWITHUNIT(IFCLENGTHMEASURE(5.0292),#32);\n#34=IFCCONVERSIONBASEDUNIT(#31,.LENGTHUNIT.,'rod',#33);\n" +
                "#35=IFCPROPERTYSINGLEVALUE('Width',$,IFCLENGTHMEASURE(2.),#34);\n#36=IFCPROPERTYSET('2TT1_NXa0IrleG6woopoDz',#5,'Custom',$,(#35));\n#37=IFCRELDEFINESBYPROPERTIES('3TT1_NXa0IrleG6woopoDz',#5,$,$,(#26),#36);")
                .DoubleProperties.GetAllProperties(Wall).Single(p => p.fppId.Name() == "Custom.Width").data;
            // The value stays in rods, with the rod's own factor of 5.0292 kept as conversion, so
            // 2 rods mean 10.0584 m, not the fathom's 1.8288 per unit.
            Assert.Equal((2.0, 5.0292), (width.Value, width.Unit.Conversion));
        }

        [Fact]
        public void AnOccurrenceTakesThePredefinedTypeOfItsType()
        {
            // The wall's own predefined type is NOTDEFINED; its IfcWallType says SHEAR.
            var lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Data", "wall-ifc4.ifc")).ToList();
            // The wall's entity is found by its #26= prefix; if the line lacks .STANDARD., the
            // replacement does nothing and the occurrence is not set to NOTDEFINED.
            var wall = lines.FindIndex(l => l.StartsWith("#26="));
            lines[wall] = lines[wall].Replace(".STANDARD.", ".NOTDEFINED.");
            lines.InsertRange(wall + 1, new[] { "#31=IFCWALLTYPE('2TT1_NXa0IrleG6woopoDz',#5,'Type A',$,$,$,$,$,$,.SHEAR.);",
                "#32=IFCRELDEFINESBYTYPE('3TT1_NXa0IrleG6woopoDz',#5,$,$,(#26),#31);" });
            var path = Path.GetTempFileName();
            try
            {
                File.WriteAllLines(path, lines);
                Assert.True(IfcFileTools.ReadFile(path, out var file, false, BucketVersion.FileRead));
                var (declarations, _, properties, _) = Import.ExtractMicroIfcTables(file);
                Assert.True(declarations.TryGet(Wall, out var declared));
                Assert.Equal(IfcObjectDefinitionEnum.IfcWall, declared.AsIfcObjectDefinitionEnum);
                // The predefined type is read as a string under the wall-type path and must come
                // from the type, because the occurrence says NOTDEFINED.
                Assert.True(properties.StringProperties.TryGetValue(Wall, new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_WallType), out var type));
                Assert.Equal("SHEAR", type.Value);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
