/*
 * Tests IxnoMex.ExportRevitDB and PropertyUtil against Revit documents. A successful export fills
 * the exporter's Declarations, Relations, Properties, ProductMapper, GeometryTable and Units, and
 * the tests read these back. ByClass groups the declared guids by IFC class, and NameOf reads a
 * product's IfcRoot_Name. The unit tests call CreateInternalRevitPropertySets directly on a single
 * wall with added parameters, checking that values arrive converted from Revit's internal units.
 * The last test checks that a progress callback returning false stops the export and leaves the
 * document unmodified.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Obtevia;
using Obtevia.MicroIfc;
using Obtevia.Units;
using static Obtevia.GeometryTable;
using static Obtevia.MicroIfc.RelationTable;

namespace RevitExportPlugin.Tests;

/// <summary>Reading the document: IxnoMex.ExportRevitDB and the exporters it dispatches to.</summary>
public class ExportRevitDBTests
{
    /// <summary>
    /// A class with no declarations gets no key, so indexing it throws KeyNotFoundException. Guids
    /// keep their enumeration order within each class.
    /// </summary>
    static Dictionary<IfcObjectDefinitionEnum, List<QGuid>> ByClass(IxnoMex exporter) =>
        exporter.Declarations.GetEnumerator().GroupBy(d => d.id.AsIfcObjectDefinitionEnum)
            .ToDictionary(g => g.Key, g => g.Select(d => d.guid).ToList());

    /// <summary>
    /// Only CompactStringDiffs is searched. The helper returns null when the name is not stored
    /// there.
    /// </summary>
    static string NameOf(IxnoMex exporter, QGuid product) =>
        exporter.Properties.CompactStringDiffs.TryGetValue(product, new FullPropertyPathId(EntityPropertyPathEnum.IfcRoot_Name), out _, out var name) ? name.Value : null;

    [Fact]
    public void BuildingIsDeclaredRelatedNamedWithPropertiesUnitsAndGeometry()
    {
        Document doc = TestDocuments.Building();
        var exporter = new IxnoMex(doc);

        // The progress callback returns true at every call, so the export runs to the end.
        Assert.True(exporter.ExportRevitDB(percent => true));

        var byClass = ByClass(exporter);
        Assert.Single(byClass[IfcObjectDefinitionEnum.IfcProject]);
        Assert.Equal(2, byClass[IfcObjectDefinitionEnum.IfcWall].Count);
        Assert.Single(byClass[IfcObjectDefinitionEnum.IfcSlab]);
        Assert.Single(byClass[IfcObjectDefinitionEnum.IfcRoof]);
        Assert.Single(byClass[IfcObjectDefinitionEnum.IfcBuildingElementProxy]);
        // The cavity wall is exported as one part per layer, aggregated under it and named after its material.
        List<QGuid> parts = byClass[IfcObjectDefinitionEnum.IfcBuildingElementPart];
        // Item1 is each relation's key. Only aggregations are kept, with First being the whole and
        // Second the part.
        var aggregated = exporter.Relations.GetEnumerator().Select(r => r.Item1).Where(k => k.Relation == GuidRelationEnum.AggregatesWholeToPart).ToList();
        // Both sides are sorted by their string form, so the order does not matter. Every part
        // must be aggregated, and nothing else may be.
        Assert.Equal(parts.OrderBy(p => p.ToString()), aggregated.Select(k => k.Second).OrderBy(p => p.ToString()));
        // All parts hang under a single whole, and that whole must be one of the two walls.
        QGuid cavityWall = Assert.Single(aggregated.Select(k => k.First).Distinct());
        Assert.Contains(cavityWall, byClass[IfcObjectDefinitionEnum.IfcWall]);
        // Sorting the names makes the check independent of part order.
        Assert.Equal(new[] { "Brick", "Insulation" }, parts.Select(p => NameOf(exporter, p)).OrderBy(n => n));

        Wall brickWall = new FilteredElementCollector(doc).WherePasses(new ElementIsElementTypeFilter(true)).OfType<Wall>().First();
        QGuid brickWallId = byClass[IfcObjectDefinitionEnum.IfcWall].Single(w => w != cavityWall);
        // The expected name joins family, type and the element's integer id with colons.
        Assert.Equal("Basic Wall:Brick 200:" + brickWall.Id.IntegerValue, NameOf(exporter, brickWallId));
        var mark = PropertyUtil.GetFullPropertyPathIdSingleValue("Identity Data", "Mark", DefinedTypeEnum.IfcText);
        // The Mark may be stored in either string store, so both are accepted.
        Assert.True(exporter.Properties.StringDiffs.ContainsData(brickWallId, mark) || exporter.Properties.CompactStringDiffs.ContainsData(brickWallId, mark));

        // Every product but the cavity wall (whose parts carry its geometry) maps to geometry in the table.
        var withGeometry = exporter.ProductMapper.Keys.ToHashSet();
        // The expected set is every declared guid except the project's and the cavity wall's. Set
        // equality also rules out extra products having geometry.
        Assert.Equal(byClass.Where(c => c.Key != IfcObjectDefinitionEnum.IfcProject).SelectMany(c => c.Value).Where(p => p != cavityWall).ToHashSet(), withGeometry);
        Assert.All(exporter.ProductMapper.Values, id => Assert.NotNull(exporter.GeometryTable.GetGeometry(id)));
        // The crate's type geometry is placed by the instance's transform.
        QGuid crate = byClass[IfcObjectDefinitionEnum.IfcBuildingElementProxy].Single();
        // The crate's entry must be a TransformedGeometry, not the bare type geometry.
        Assert.IsType<TransformedGeometry>(exporter.GeometryTable.GetGeometry(exporter.ProductMapper[crate]));

        Assert.Equal(new Unit(UnitName.Millimeter), exporter.Units.DefaultUnit(MeasureType.Length));
        // A successful export leaves the document modified, the opposite of the cancel test.
        Assert.True(doc.IsModified);
    }

    [Fact]
    public void RoofPredefinedTypeIsARoofType()
    {
        var exporter = new IxnoMex(TestDocuments.Building());

        Assert.True(exporter.ExportRevitDB(percent => true));

        QGuid roof = ByClass(exporter)[IfcObjectDefinitionEnum.IfcRoof].Single();
        Assert.True(exporter.Properties.StringDiffs.TryGetValue(roof, new FullPropertyPathId(EntityPropertyPathEnum.IfcRoof_PredefinedType), out _, out var type));
        // The predefined type is found in StringDiffs, not the compact store.
        Assert.Equal("NOTDEFINED", type.Value);
    }

    [Fact]
    public void NumberParametersAreStoredInTheirDisplayUnit()
    {
        var doc = new Document();
        var wall = new Wall(doc, new WallType(doc, WallKind.Basic));
        // Worked conversions from internal to display units: 12 ft × 304.8 = 3657.6 mm, 480 ft² ×
        // 0.09290304 = 44.5935 m², and 393.6 ft³ × 0.0283168 = 11.1455 m³.
        var values = new (string name, ForgeTypeId spec, DefinedTypeEnum type, double feet, double expected)[]
        {
            ("Height", SpecTypeId.Length, DefinedTypeEnum.IfcLengthMeasure, 12, 3657.6),
            ("Area", SpecTypeId.Area, DefinedTypeEnum.IfcAreaMeasure, 480, 44.5935),
            ("Volume", SpecTypeId.Volume, DefinedTypeEnum.IfcVolumeMeasure, 393.6, 11.1455),
        };
        // Each parameter is added in PG_GEOMETRY and set to its internal, feet-based value.
        foreach (var v in values)
            TestDocuments.AddParameter(wall, v.name, BuiltInParameter.INVALID, BuiltInParameterGroup.PG_GEOMETRY, v.spec, StorageType.Double).Set(v.feet);
        var exporter = new IxnoMex(doc);
        QGuid guid = QGuid.NewQGuid();

        // This is called without ExportRevitDB. It writes straight into exporter.Properties under
        // the given guid.
        PropertyUtil.CreateInternalRevitPropertySets(wall, guid, exporter);

        foreach (var v in values)
        {
            // The PG_GEOMETRY parameters are looked up in the "Dimensions" set by name and measure
            // type.
            Assert.True(exporter.Properties.DoubleDiffs.TryGetValue(guid, PropertyUtil.GetFullPropertyPathIdSingleValue("Dimensions", v.name, v.type), out _, out var p));
            // Values are compared to 4 decimal places, matching the precision of the expected
            // column.
            Assert.Equal(v.expected, p.Value, 4);
        }
    }

    [Fact]
    public void PowerAndForceParametersAreStoredInTheirDisplayUnit()
    {
        var doc = new Document();
        var wall = new Wall(doc, new WallType(doc, WallKind.Basic));
        // Revit's internal units are SI with feet for metres: 1 W is 1/0.3048² kg·ft²/s³, 1 kN is 1000/0.3048 kg·ft/s².
        TestDocuments.AddParameter(wall, "Power", BuiltInParameter.INVALID, BuiltInParameterGroup.PG_GEOMETRY, SpecTypeId.ElectricalPower, StorageType.Double).Set(100 / 0.09290304);
        // 2000 / 0.3048 ≈ 6561.68 internal units equals 2000 N, which must be stored as 2 kN.
        TestDocuments.AddParameter(wall, "Force", BuiltInParameter.INVALID, BuiltInParameterGroup.PG_GEOMETRY, SpecTypeId.Force, StorageType.Double).Set(2000 / 0.3048);
        var exporter = new IxnoMex(doc);
        QGuid guid = QGuid.NewQGuid();

        PropertyUtil.CreateInternalRevitPropertySets(wall, guid, exporter);

        Assert.True(exporter.Properties.DoubleDiffs.TryGetValue(guid, PropertyUtil.GetFullPropertyPathIdSingleValue("Dimensions", "Power", DefinedTypeEnum.IfcPowerMeasure), out _, out var power));
        Assert.Equal(100.0, power.Value, 9);
        Assert.Equal(UnitName.Watt, power.Unit.AsUnitName);
        Assert.True(exporter.Properties.DoubleDiffs.TryGetValue(guid, PropertyUtil.GetFullPropertyPathIdSingleValue("Dimensions", "Force", DefinedTypeEnum.IfcForceMeasure), out _, out var force));
        Assert.Equal(2.0, force.Value, 9);
        Assert.Equal(UnitName.Kilonewton, force.Unit.AsUnitName);
    }

    [Fact]
    public void CancelReturnsFalseWithNothingCommitted()
    {
        Document doc = TestDocuments.Building();
        var seen = new List<int>();

        // The callback records each percent it receives and returns false, which asks the export
        // to stop.
        Assert.False(new IxnoMex(doc).ExportRevitDB(percent => { seen.Add(percent); return false; }));

        // A single call shows the export stopped at its first progress report.
        Assert.Single(seen);
        // After the cancelled export, the document must be left as it was.
        Assert.False(doc.IsModified);
    }
}
