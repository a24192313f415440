/*
 * Builds small Revit documents in memory and runs the IxnoMex exporter's ExportRevitDB over them.
 * It then inspects what the exporter records: declarations, aggregation relations, the product map
 * and the geometry table. The last test reads GetIfcExportClass on family instances directly,
 * without an export.
 */
using System.Linq;
using Autodesk.Revit.DB;
using Obtevia;
using Obtevia.MicroIfc;
using RevitGeometryTranslation.Tests;
using static Obtevia.GeometryTable;
using static Obtevia.MicroIfc.RelationTable;

namespace RevitExportPlugin.Tests;

/// <summary>The rules the export rests on: curtain walls, family instances' classes and shared type geometry.</summary>
public class ExporterRulesTests
{
    [Fact]
    public void CurtainWallAggregatesItsPanelsAndMullionsWhichAreNotExportedAlone()
    {
        var doc = new Document();
        var curtainWall = new Wall(doc, new WallType(doc, WallKind.Curtain) { Name = "Storefront", FamilyName = "Curtain Wall" });
        var panelType = new FamilySymbol(doc) { Name = "Glazed", FamilyName = "System Panel" };
        var mullionType = new FamilySymbol(doc) { Name = "50x150", FamilyName = "Rectangular Mullion" };
        panelType.SetGeometry(new[] { RevitSolids.Box(1, 0.1, 3) });
        mullionType.SetGeometry(new[] { RevitSolids.Box(0.2, 0.5, 3) });
        for (int i = 0; i < 2; i++)
        {
            new Panel(doc, panelType, Transform.CreateTranslation(new XYZ(i, 0, 0)), curtainWall, curtainWall.CurtainGrid);
        }
        new Mullion(doc, mullionType, Transform.Identity, curtainWall, curtainWall.CurtainGrid);
        var exporter = new IxnoMex(doc);

        Assert.True(exporter.ExportRevitDB(percent => true));

        QGuid wall = exporter.Declarations.GetEnumerator().Single(d => d.id.AsIfcObjectDefinitionEnum == IfcObjectDefinitionEnum.IfcCurtainWall).guid;
        // These are the keys of aggregation relations whose whole is the curtain wall; each one's
        // Second is a part.
        var members = exporter.Relations.GetEnumerator().Select(r => r.Item1).Where(k => k.Relation == GuidRelationEnum.AggregatesWholeToPart && k.First == wall).Select(k => k.Second).ToList();
        // Two panels and one mullion: 2 + 1 = 3 parts.
        Assert.Equal(3, members.Count);
        // The product map holds exactly these three parts, so no other element, the curtain wall
        // included, has an entry of its own.
        Assert.Equal(members.ToHashSet(), exporter.ProductMapper.Keys.ToHashSet());
    }

    [Fact]
    public void InstancesShareTheirTypeGeometryUnlessTheyHaveTheirOwn()
    {
        var doc = new Document();
        var chair = new FamilySymbol(doc) { Name = "Plain", FamilyName = "Chair" };
        chair.SetGeometry(new[] { RevitSolids.Box(1, 1, 1) });
        new FamilyInstance(doc, chair, Transform.CreateTranslation(new XYZ(3, 0, 0)), null);
        new FamilyInstance(doc, chair, Transform.CreateTranslation(new XYZ(6, 0, 0)), null);
        var cut = new FamilyInstance(doc, chair, Transform.Identity, null);
        // Giving this instance its own geometry is what sets it apart from the two that use the
        // type's solid.
        cut.SetGeometry(new[] { RevitSolids.Box(1, 1, 0.5) });
        var exporter = new IxnoMex(doc);

        Assert.True(exporter.ExportRevitDB(percent => true));

        var geometries = exporter.ProductMapper.Values.Select(id => exporter.GeometryTable.GetGeometry(id)).ToList();
        var placed = geometries.OfType<TransformedGeometry>().ToList();
        // Each translated instance gets a TransformedGeometry, and a single distinct GeometryId
        // shows both point at one shared type geometry. The instance with its own solid is the
        // only BrepGeometry.
        Assert.Equal(2, placed.Count);
        Assert.Single(placed.Select(g => g.GeometryId).Distinct());
        Assert.Single(geometries.OfType<BrepGeometry>());
    }

    [Fact]
    public void ExportToIfcAsParameterOverridesTheCategoryClass()
    {
        var doc = new Document();
        var symbol = new FamilySymbol(doc) { Name = "M12", FamilyName = "Bolt" };
        var bolt = new FamilyInstance(doc, symbol, Transform.Identity, null);
        var door = new FamilyInstance(doc, symbol, Transform.Identity, null) { Category = new Category(BuiltInCategory.OST_Doors) };
        // The parameter value names the class before the dot, and here it gives
        // IfcMechanicalFastener.
        TestDocuments.AddParameter(bolt, "Export to IFC As", BuiltInParameter.IFC_EXPORT_ELEMENT_AS, BuiltInParameterGroup.PG_DATA, null, StorageType.String).Set("IfcMechanicalFastener.BOLT");

        Assert.Equal(IfcObjectDefinitionEnum.IfcMechanicalFastener, bolt.GetIfcExportClass());
        Assert.Equal(IfcObjectDefinitionEnum.IfcDoor, door.GetIfcExportClass());
        // With neither a category nor the parameter, the class falls back to
        // IfcBuildingElementProxy.
        Assert.Equal(IfcObjectDefinitionEnum.IfcBuildingElementProxy, new FamilyInstance(doc, symbol, Transform.Identity, null).GetIfcExportClass());
    }
}
