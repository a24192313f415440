/*
 * Checks how single STEP attribute tokens are read into Entry values and written back, and how
 * IfcFileTools.ReadFile handles GlobalIds while loading. The token tests call TryFromIfcString on
 * a string, then check the entry's Data state and Value. The GlobalId test patches the sample
 * file, writes it to a temporary path, reads it back and looks the walls up by name.
 */
using System;
using System.IO;
using System.Linq;

namespace NotIfc.Tests
{
    // The rules the STEP reader rests on: attribute tokens ($ null, * inherited, .X. enumerations,
    // #n references) and the GlobalId checks of IfcFileTools.ReadFile.
    public class IfcReadRulesTests
    {
        [Theory]
        [InlineData("$", DataEntry.Null, Ifc4.IfcWallTypeEnum.NULL)]
        [InlineData("*", DataEntry.Inheritance, Ifc4.IfcWallTypeEnum.NULL)]
        [InlineData(".SOLIDWALL.", DataEntry.Value, Ifc4.IfcWallTypeEnum.SOLIDWALL)]
        [InlineData("..", DataEntry.Value, Ifc4.IfcWallTypeEnum.NOTDEFINED)]
        public void ReadsEnumerationTokens(string token, DataEntry state, Ifc4.IfcWallTypeEnum value)
        {
            Assert.True(token.TryFromIfcString(out Entry<Ifc4.IfcWallTypeEnum> entry));
            Assert.Equal(state, entry.Data);
            Assert.Equal(value, entry.Value);
            // Every token is written back as it was read except "..", an empty enumeration, which
            // reads as NOTDEFINED and is written as .NOTDEFINED.
            Assert.Equal(token == ".." ? ".NOTDEFINED." : token, entry.ToIfcString());
        }

        [Fact]
        public void AnUnknownEnumerationIsInvalid()
        {
            Assert.False(".NOSUCHWALL.".TryFromIfcString(out Entry<Ifc4.IfcWallTypeEnum> entry));
            // A failed parse still fills the out entry, with the Invalid state.
            Assert.Equal(DataEntry.Invalid, entry.Data);
        }

        [Theory]
        [InlineData("#12", DataEntry.Value, 12)]
        [InlineData("$", DataEntry.Null, 0)]
        [InlineData("*", DataEntry.Inheritance, 0)]
        public void ReadsReferences(string token, DataEntry state, int id)
        {
            Assert.True(token.TryFromIfcString(out Entry<IfcId> entry));
            Assert.Equal(state, entry.Data);
            // Null and inherited references carry IfcId 0 as their value.
            Assert.Equal(new IfcId(id), entry.Value);
            Assert.Equal(token, entry.ToIfcString());
        }

        [Fact]
        public void InvalidAndDuplicateGlobalIdsAreReplaced()
        {
            // #27 repeats #26's GlobalId and #28 has none: both get new unique ones, #26 keeps its own.
            var text = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "wall-ifc4.ifc"))
                .Replace("ENDSEC;\nEND-ISO-10303-21;",
                    "#40=IFCWALL('1TT1_NXa0IrleG6woopoDz',#5,'Wall B',$,$,#21,$,$,.STANDARD.);\n" +
                    "#41=IFCWALL('not a guid',#5,'Wall C',$,$,#21,$,$,.STANDARD.);\nENDSEC;\nEND-ISO-10303-21;");
            var path = Path.GetTempFileName();
            try
            {
                File.WriteAllText(path, text);
                IfcFileTools.ReadFile(path, out var file, false, BucketVersion.FileRead);
                var db = Assert.IsType<Ifc4.IfcDatabase>(file.DataStorage);
                // Name holds the id of a stored string, so GetString turns it into the dictionary
                // key; a repeated wall name would make ToDictionary throw.
                var walls = db.GetAllEntitiesOfType(Ifc4.IfcClassId.IfcWall).OfType<Ifc4.IfcWall>().ToDictionary(w => db.GetString(w.Name.Value));
                // Three walls are found only if the text replacement matched, which needs the
                // sample to end with ENDSEC; and END-ISO-10303-21; joined by a single \n.
                Assert.Equal(3, walls.Count);
                Assert.Equal("1TT1_NXa0IrleG6woopoDz", walls["Wall A"].GlobalId.IfcGuid);
                Assert.True(walls["Wall B"].GlobalId.IsValid);
                Assert.True(walls["Wall C"].GlobalId.IsValid);
                // Wall B was written with Wall A's GlobalId and Wall C with an invalid one, so
                // three distinct ids show that both were replaced while Wall A kept its own.
                Assert.Equal(3, walls.Values.Select(w => w.GlobalId).Distinct().Count());
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
