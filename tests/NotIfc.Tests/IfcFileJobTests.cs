/*
 * Exercises a STEP reader and writer, schema conversion, a geometry view and deep copying, mostly
 * on temporary copies of sample files. Most tests splice extra entity lines in front of the
 * sample's closing "ENDSEC;\nEND" text, read the copy back through Read, and then check the
 * rewritten DATA section, an IFC4 conversion or a copy into a fresh database. That splice only
 * works if the sample ends with exactly that text, LF line break included; otherwise Replace
 * inserts nothing and the later assertions fail. Each temporary file is deleted in a finally
 * block, so a failed assertion leaves no file behind.
 */
using System;
using System.IO;
using System.Linq;

namespace NotIfc.Tests
{
    // Read a STEP file into its schema database (IfcFileTools.ReadFile), write
    // it back (WriteFile), convert IFC2x3 to IFC4 and on to ADD2 TC1 (ConvertToIfc4 with
    // readyForExport, which runs Ifc4.Conversion.Run) and view its geometry through the
    // schema-neutral Geometry.Database. The files under Data hold a project, a site, a storey, a
    // wall with a name and a property set, a unit assignment and an extruded area solid (#25).
    public class IfcFileJobTests
    {
        /// <summary>
        /// The wall's GlobalId, which the round-trip test looks for in the written text of every
        /// sample and the conversion test looks for on the converted wall.
        /// </summary>
        private const string WallGuid = "1TT1_NXa0IrleG6woopoDz";

        /// <summary>
        /// Resolved against the test assembly's base directory, so the Data files must be present
        /// in the build output at run time.
        /// </summary>
        private static string DataFile(string name) => Path.Combine(AppContext.BaseDirectory, "Data", name);

        private static IfcFileTools.IfcFile Read(string path, bool check = false)
        {
            // With check set, every line is written back and compared with the source while it is
            // read: the program's own output has to pass it.
            Assert.True(IfcFileTools.ReadFile(path, out var file, check, BucketVersion.FileRead));
            // Any reported read error fails the test here, so a test that needs to inspect a
            // partly read file has to call ReadFile itself.
            return file;
        }

        private static string[] WrittenData(IfcFileTools.IfcFile file, string path)
        {
            // Overwrites whatever is at path, so a caller that reads a file and then writes to the
            // same path must finish reading first.
            IfcFileTools.WriteFile(path, file);
            // Only lines from "DATA;" on are kept, so the header never takes part in comparisons;
            // with no such line the result is empty.
            return File.ReadAllLines(path).SkipWhile(l => l != "DATA;").ToArray();
        }

        /// <summary>
        /// One round trip per schema: read with check, write, read the output with check, compare
        /// the two databases, then write again and expect the same lines.
        /// </summary>
        [Theory]
        [InlineData("wall-ifc2x3.ifc", IfcVersion.IFC2X3)]
        [InlineData("wall-ifc4.ifc", IfcVersion.IFC4)]
        [InlineData("wall-ifc4x3.ifc", IfcVersion.IFC4X3_ADD2)]
        public void ReadsWritesAndReadsBackEqual(string name, IfcVersion version)
        {
            var first = Read(DataFile(name), check: true);
            Assert.Equal(version, first.FileSchema.Version);
            // GetTempFileName creates an empty file, and the same path holds both writes.
            var path = Path.GetTempFileName();
            try
            {
                var written = WrittenData(first, path);
                Assert.Contains(written, l => l.Contains("IFCWALL('" + WallGuid + "'") && l.Contains("'Wall A'"));
                Assert.Contains(written, l => l.Contains("IFCPROPERTYSET(") && l.Contains("'Pset_WallCommon'"));
                var second = Read(path, check: true);
                Assert.Equal(version, second.FileSchema.Version);
                Assert.True(first.DataStorage.Equals(second.DataStorage));
                // The lines from the first write were captured before this call overwrites the
                // file, so equal arrays mean a second write changes nothing.
                Assert.Equal(written, WrittenData(second, path));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void HeaderStringsAreWrittenEncodedAndReadBack()
        {
            var path = Path.GetTempFileName();
            try
            {
                // The author gets an apostrophe doubled as STEP requires, and the organization
                // gets an \X2\...\X0\ hex escape, which the assertions below expect to decode to
                // U+00FC.
                File.WriteAllText(path, File.ReadAllText(DataFile("wall-ifc4.ifc")).Replace("('Tester'),('Obtevia')", @"('O''Brien'),('B\X2\00FC\X0\ro')"));
                // Read(path) runs as an argument before WriteFile overwrites the same path, so the
                // file is read, then rewritten by the program's own writer, then read a third time
                // below.
                IfcFileTools.WriteFile(path, Read(path));
                var header = Read(path).FileName;
                Assert.Equal("O'Brien", header.Authors.Value.Single());
                Assert.Equal("B\u00fcro", header.Organizations.Value.Single());
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void CheckAcceptsLinesWithEscapedStrings()
        {
            var path = Path.GetTempFileName();
            try
            {
                // Adds a doubled quote, an \X2\ escape and an \X\ escape to strings in the DATA
                // section; with check set, each of these lines has to pass the write-and-compare
                // check, otherwise Read fails the test.
                File.WriteAllText(path, File.ReadAllText(DataFile("wall-ifc4.ifc")).Replace("'Doe'", "'O''Brien'").Replace("'Wall A'", @"'Wall \X2\00C4\X0\ \X\E4'"));
                Read(path, check: true);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Theory]
        [InlineData("wall-ifc4.ifc")]
        [InlineData("wall-ifc4x3.ifc")]
        public void EventOccurrenceTimeIsWrittenAsText(string name)
        {
            var path = Path.GetTempFileName();
            try
            {
                // The inserted IfcEvent ends with a text attribute after 'Go', and the written
                // line has to carry that attribute as the same quoted string.
                File.WriteAllText(path, File.ReadAllText(DataFile(name)).Replace("ENDSEC;\nEND", "#40=IFCEVENT('3Jo69Ck7R4Btr8UBs7FS7o',#5,'Start',$,$,$,$,.USERDEFINED.,.USERDEFINED.,'Go','2024-05-01T12:00:00');\nENDSEC;\nEND"));
                Assert.Contains(WrittenData(Read(path), path), l => l.EndsWith(",'Go','2024-05-01T12:00:00');"));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Theory]
        [InlineData("wall-ifc2x3.ifc")]
        [InlineData("wall-ifc4.ifc")]
        [InlineData("wall-ifc4x3.ifc")]
        public void AProductDefinitionShapeIsReadAndWrittenUnderItsIfcName(string name)
        {
            var path = Path.GetTempFileName();
            try
            {
                // Every occurrence of "$,#21,$," gets #41 in place of its third item, so the new
                // shape is referenced, and #40 and #41 are appended; the written line ends with
                // the exact IFC entity name.
                File.WriteAllText(path, File.ReadAllText(DataFile(name)).Replace("$,#21,$,", "$,#21,#41,").Replace("ENDSEC;\nEND", "#40=IFCSHAPEREPRESENTATION(#13,'Body','SweptSolid',(#25));\n#41=IFCPRODUCTDEFINITIONSHAPE($,$,(#40));\nENDSEC;\nEND"));
                // Written lines put a space after "=", so the check is made on the line's ending
                // rather than on the "#41=" prefix.
                Assert.Contains(WrittenData(Read(path), path), l => l.EndsWith("= IFCPRODUCTDEFINITIONSHAPE($,$,(#40));"));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void RealsWithAnExponentAreWrittenWithADecimalPoint()
        {
            var path = Path.GetTempFileName();
            try
            {
                // Turns the value 3000. after #10 into 1.E+20, the depth that the geometry test
                // reads from #25.
                File.WriteAllText(path, File.ReadAllText(DataFile("wall-ifc4.ifc")).Replace("#10,3000.)", "#10,1.E+20)"));
                var written = WrittenData(Read(path), path);
                // A value with a negative exponent that is already in the sample must keep its
                // decimal point, as 1.E-05, after the rewrite.
                Assert.Contains(written, l => l.Contains(",3,1.E-05,#12,"));
                Assert.Contains(written, l => l.Contains(",#10,1.E+20);"));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void ConvertsIfc2x3ToIfc4KeepingTheWall()
        {
            // The true argument is readyForExport; the result is still checked to be IFC4, with an
            // Ifc4 database behind it.
            var file = IfcFileTools.ConvertToIfc4(Read(DataFile("wall-ifc2x3.ifc")), true, BucketVersion.FileRead);
            Assert.Equal(IfcVersion.IFC4, file.FileSchema.Version);
            var db = Assert.IsType<Ifc4.IfcDatabase>(file.DataStorage);
            var wall = Assert.Single(db.GetAllEntitiesOfType(Ifc4.IfcClassId.IfcWall).OfType<Ifc4.IfcWall>());
            Assert.Equal(WallGuid, wall.GlobalId.IfcGuid);
            // Name and Tag hold references into the database's string storage, so they are
            // resolved with GetString.
            Assert.Equal("Wall A", db.GetString(wall.Name.Value));
            Assert.Equal("W-01", db.GetString(wall.Tag.Value));
        }

        [Fact]
        public void ConvertsAnIfc2x3LocalTimeToAnIfc4TimeWithItsOffset()
        {
            var path = Path.GetTempFileName();
            try
            {
                // #40 is an offset of one hour, AHEAD, and #41 a local time of 10:30:00 that uses
                // it; the metric refers to #41 as its data value.
                File.WriteAllText(path, File.ReadAllText(DataFile("wall-ifc2x3.ifc")).Replace("ENDSEC;\nEND", "#40=IFCCOORDINATEDUNIVERSALTIMEOFFSET(1,$,.AHEAD.);\n#41=IFCLOCALTIME(10,30,0.,#40,$);\n#42=IFCMETRIC('Start',$,.HARD.,$,$,$,$,.EQUALTO.,$,#41);\nENDSEC;\nEND"));
                var file = IfcFileTools.ConvertToIfc4(Read(path), true, BucketVersion.FileRead);
                var db = Assert.IsType<Ifc4.IfcDatabase>(file.DataStorage);
                var metric = Assert.Single(db.GetAllEntitiesOfType(Ifc4.IfcClassId.IfcMetric).OfType<Ifc4.IfcMetric>());
                // The converted value is an IfcTime object whose text merges time and offset:
                // 10:30:00 with 1 hour ahead gives "10:30:00+01:00".
                Assert.Equal("10:30:00+01:00", Assert.IsType<Ifc4.IfcTime>(db.GetObject(metric.DataValue.Value)).String);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void MaterialListsSharingAMaterialGetAConstituentEach()
        {
            var path = Path.GetTempFileName();
            try
            {
                // Two material lists, one holding only Brick and one holding Brick and Lime, are
                // each associated with #26 through their own relationship.
                File.WriteAllText(path, File.ReadAllText(DataFile("wall-ifc2x3.ifc")).Replace("ENDSEC;\nEND", "#31=IFCMATERIAL('Brick');\n#32=IFCMATERIAL('Lime');\n#33=IFCMATERIALLIST((#31));\n#34=IFCMATERIALLIST((#31,#32));\n" +
                    "#35=IFCRELASSOCIATESMATERIAL('0UT1_NXa0IrleG6woopoDz',#5,$,$,(#26),#33);\n#36=IFCRELASSOCIATESMATERIAL('0VT1_NXa0IrleG6woopoDz',#5,$,$,(#26),#34);\nENDSEC;\nEND"));
                var db = Assert.IsType<Ifc4.IfcDatabase>(IfcFileTools.ConvertToIfc4(Read(path), true, BucketVersion.FileRead).DataStorage);
                var sets = db.GetAllEntitiesOfType(Ifc4.IfcClassId.IfcMaterialConstituentSet).OfType<Ifc4.IfcMaterialConstituentSet>().Select(c => c.MaterialConstituents.Value).ToList();
                Assert.Equal(2, sets.Count);
                // Each list becomes its own constituent set, and the shared Brick gets a separate
                // constituent in each, so 1 + 2 gives 3 distinct constituents.
                Assert.Equal(3, sets.SelectMany(c => c).Distinct().Count());
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Theory]
        [InlineData("wall-ifc2x3.ifc")]
        [InlineData("wall-ifc4.ifc")]
        [InlineData("wall-ifc4x3.ifc")]
        public void GeometryViewReadsTheExtrudedAreaSolid(string name)
        {
            var file = Read(DataFile(name));
            // The view takes each schema's database through its own constructor; any other storage
            // type ends the test with an exception.
            var view = file.DataStorage switch
            {
                Ifc2x3.IfcDatabase db => new Geometry.Database(db),
                Ifc4.IfcDatabase db => new Geometry.Database(db),
                Ifc4x3Add2.IfcDatabase db => new Geometry.Database(db),
                _ => throw new InvalidOperationException(),
            };
            var solid = Assert.IsType<Geometry.ExtrudedAreaSolid>(view.GetObject(new IfcId(25)));
            // Depth is compared as an exact double, which holds because the sample writes it as
            // 3000.
            Assert.Equal(3000.0, solid.Depth);
            Assert.Equal(new IfcId(24), solid.SweptArea);
            Assert.Equal(new IfcId(10), solid.ExtrudedDirection);
        }

        [Theory]
        [InlineData(IfcVersion.IFC2X3)]
        [InlineData(IfcVersion.IFC4)]
        [InlineData(IfcVersion.IFC4X3_ADD2)]
        public void GeometryViewWritesAnExtrudedAreaSolidIntoEachSchema(IfcVersion version)
        {
            // Each view wraps an empty, client-editable database of one schema, so the only
            // objects present are the two spawned below.
            var view = version switch
            {
                IfcVersion.IFC2X3 => new Geometry.Database(new Ifc2x3.IfcDatabase(BucketVersion.ClientEditable)),
                IfcVersion.IFC4 => new Geometry.Database(new Ifc4.IfcDatabase(BucketVersion.ClientEditable)),
                _ => new Geometry.Database(new Ifc4x3Add2.IfcDatabase(BucketVersion.ClientEditable)),
            };
            var direction = Geometry.Direction.Spawn(view, new System.Collections.ObjectModel.ReadOnlyCollection<double>(new[] { 0.0, 0.0, 1.0 }));
            // Position and swept area are left null; the direction is referenced through the IfcId
            // it was given when spawned.
            var solid = Geometry.ExtrudedAreaSolid.Spawn(view, IfcId.Null, IfcId.Null, direction.IfcId, 2500.0);
            var back = Assert.IsType<Geometry.ExtrudedAreaSolid>(view.GetObject(solid.IfcId));
            Assert.Equal(2500.0, back.Depth);
            Assert.Equal(direction.IfcId, back.ExtrudedDirection);
            Assert.True(back.SweptArea.IsNull);
        }

        // An add-on (#44) deep-copied on its own: copying its owner first copies it too, through
        // the add-on path, which must not end in a duplicate key.
        [Theory]
        [InlineData("IFCINDEXEDTRIANGLETEXTUREMAP((#42),#41,#43,((1,2,3)))")]
        [InlineData("IFCPROFILEPROPERTIES('P',$,(#28),#24)")]
        [InlineData("IFCPROPERTYDEPENDENCYRELATIONSHIP('D',$,#28,#40,$)")]
        public void DeepCopiesAnAddOnBeforeItsOwner(string addOn)
        {
            var path = Path.GetTempFileName();
            try
            {
                // The appended entities give every add-on in the InlineData the targets it refers
                // to: #41, #42 and #43 for the texture map, and #24, #28 and #40 for the other
                // two.
                File.WriteAllText(path, File.ReadAllText(DataFile("wall-ifc4.ifc")).Replace("ENDSEC;\nEND", "#40=IFCPROPERTYSINGLEVALUE('B',$,$,$);\n#41=IFCTRIANGULATEDFACESET(#45,$,$,((1,2,3)),$);\n#42=IFCIMAGETEXTURE(.T.,.T.,$,$,$,'a.png');\n#43=IFCTEXTUREVERTEXLIST(((0.,0.),(1.,0.),(0.,1.)));\n#44=" + addOn + ";\n#45=IFCCARTESIANPOINTLIST3D(((0.,0.,0.),(1.,0.,0.),(0.,1.,0.)));\nENDSEC;\nEND"));
                var db = (Ifc4.IfcDatabase)Read(path).DataStorage;
                var map = new System.Collections.Generic.Dictionary<IfcId, IfcId>();
                // The map collects source-to-copy ids and the add-on table comes from the source,
                // while the target is a fresh, separate database.
                db.GetObject(new IfcId(44)).SpawnDeepCopyTo(map, db.GetAddOns(), new Ifc4.IfcDatabase(BucketVersion.ServerCompressable), new());
                // Getting this far means no duplicate key was thrown, and the map then has to hold
                // an entry for #44 itself.
                Assert.True(map.ContainsKey(new IfcId(44)));
            }
            finally
            {
                File.Delete(path);
            }
        }

        // A material relationship copied through one of its materials (#41) or on its own (#43):
        // the copy relates all the materials the source relates, not only the one copied first.
        [Theory]
        [InlineData(41)]
        [InlineData(43)]
        public void DeepCopiedMaterialRelationshipKeepsAllItsMaterials(int copied)
        {
            var path = Path.GetTempFileName();
            try
            {
                // #43 relates #40 to both #41 and #42, so copying starts either from a related
                // material or from the relationship.
                File.WriteAllText(path, File.ReadAllText(DataFile("wall-ifc4.ifc")).Replace("ENDSEC;\nEND", "#40=IFCMATERIAL('Mix',$,$);\n#41=IFCMATERIAL('Sand',$,$);\n#42=IFCMATERIAL('Lime',$,$);\n#43=IFCMATERIALRELATIONSHIP($,$,#40,(#41,#42),$);\nENDSEC;\nEND"));
                var db = (Ifc4.IfcDatabase)Read(path).DataStorage;
                var target = new Ifc4.IfcDatabase(BucketVersion.ServerCompressable);
                db.GetObject(new IfcId(copied)).SpawnDeepCopyTo(new(), db.GetAddOns(), target, new());
                // Exactly one relationship copy has to exist in the target, whichever object the
                // copy started from.
                var copy = Assert.Single(target.GetAllEntitiesOfType(Ifc4.IfcClassId.IfcMaterialRelationship).OfType<Ifc4.IfcMaterialRelationship>());
                Assert.Equal(2, copy.RelatedMaterials.Value.Count);
            }
            finally
            {
                File.Delete(path);
            }
        }

        // Two second level space boundaries that correspond to each other are copied once each,
        // each pointing at the other's copy.
        [Fact]
        public void DeepCopiesSpaceBoundariesThatCorrespond()
        {
            var path = Path.GetTempFileName();
            try
            {
                File.WriteAllText(path, File.ReadAllText(DataFile("wall-ifc4.ifc")).Replace("ENDSEC;\nEND", "#40=IFCRELSPACEBOUNDARY2NDLEVEL('0UT1_NXa0IrleG6woopoDz',#5,$,$,$,#26,$,.PHYSICAL.,.INTERNAL.,$,#41);\n#41=IFCRELSPACEBOUNDARY2NDLEVEL('0VT1_NXa0IrleG6woopoDz',#5,$,$,$,#26,$,.PHYSICAL.,.INTERNAL.,$,#40);\nENDSEC;\nEND"));
                var db = (Ifc4.IfcDatabase)Read(path).DataStorage;
                var target = new Ifc4.IfcDatabase(BucketVersion.ServerCompressable);
                var map = new System.Collections.Generic.Dictionary<IfcId, IfcId>();
                // Only #40 is copied directly; #41 gets into the map solely through #40's
                // corresponding-boundary reference.
                db.GetObject(new IfcId(40)).SpawnDeepCopyTo(map, db.GetAddOns(), target, new());
                // Both directions are checked, so each copy has to refer to the other copy rather
                // than to its own source or to itself.
                Assert.Equal(map[new IfcId(41)], ((Ifc4.IfcRelSpaceBoundary2ndLevel)target.GetObject(map[new IfcId(40)])).CorrespondingBoundary.Value);
                Assert.Equal(map[new IfcId(40)], ((Ifc4.IfcRelSpaceBoundary2ndLevel)target.GetObject(map[new IfcId(41)])).CorrespondingBoundary.Value);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void MalformedLineIsReportedAndTheRestIsRead()
        {
            // #25 has a string where its depth should be.
            var ok = IfcFileTools.ReadFile(DataFile("malformed-ifc4.ifc"), out var file, false, BucketVersion.FileRead);
            Assert.False(ok);
            var db = Assert.IsType<Ifc4.IfcDatabase>(file.DataStorage);
            // A failed read still yields a database in which the lines around the bad one are
            // present, at one wall and one property set.
            Assert.Single(db.GetAllEntitiesOfType(Ifc4.IfcClassId.IfcWall));
            Assert.Single(db.GetAllEntitiesOfType(Ifc4.IfcClassId.IfcPropertySet));
        }
    }
}
