/*
 * Builds Revit documents and parameters in memory as input for the export tests. BoxAt places
 * RevitSolids boxes, Building assembles walls, a floor, a roof and a family instance, and
 * AddParameter attaches the built-in parameters the exporter and the parameter dump read.
 */
using System.Linq;
using Autodesk.Revit.DB;
using RevitGeometryTranslation.Tests;

namespace RevitExportPlugin.Tests;

/// <summary>Documents built in the Revit stand-in, as the add-in's input.</summary>
static class TestDocuments
{
    /// <summary>
    /// Moves the box [0, dx] x [0, dy] x [0, dz] so its low corner sits at (x, y, z).
    /// </summary>
    public static Solid BoxAt(double x, double y, double z, double dx, double dy, double dz) =>
        SolidUtils.CreateTransformed(RevitSolids.Box(dx, dy, dz), Transform.CreateTranslation(new XYZ(x, y, z)));

    /// <summary>
    /// Two walls (the second of two layers, so it is exported as parts), a floor, a roof and a generic-model family
    /// instance, each a box; the first wall has a Mark and a height. Lengths are shown in millimetres.
    /// </summary>
    public static Document Building()
    {
        var doc = new Document();
        doc.GetUnits().SetFormatOptions(SpecTypeId.Length, new FormatOptions(UnitTypeId.Millimeters));
        var brick = new Material(doc) { Name = "Brick", Color = new Color(160, 60, 40) };
        var insulation = new Material(doc) { Name = "Insulation", Color = new Color(240, 240, 120) };

        var wallType = new WallType(doc, WallKind.Basic) { Name = "Brick 200", FamilyName = "Basic Wall" };
        // The single layer is 0.66 wide, matching the wall solid's 0.66 thickness.
        wallType.SetCompoundStructure(CompoundStructure.CreateSimpleCompoundStructure(new[] { new CompoundStructureLayer(0.66, brick.Id) }));
        var wall = new Wall(doc, wallType);
        wall.SetGeometry(new[] { BoxAt(0, 0, 0, 20, 0.66, 10) });
        AddParameter(wall, "Mark", BuiltInParameter.ALL_MODEL_MARK, BuiltInParameterGroup.PG_IDENTITY_DATA, null, StorageType.String).Set("W-1");
        AddParameter(wall, "Unconnected Height", BuiltInParameter.WALL_USER_HEIGHT_PARAM, BuiltInParameterGroup.PG_CONSTRAINTS, SpecTypeId.Length, StorageType.Double).Set(10.0);

        var cavityType = new WallType(doc, WallKind.Basic) { Name = "Cavity 300", FamilyName = "Basic Wall" };
        cavityType.SetCompoundStructure(CompoundStructure.CreateSimpleCompoundStructure(new[]
        {
            new CompoundStructureLayer(0.33, brick.Id), new CompoundStructureLayer(0.66, insulation.Id),
        }));
        // Layer widths 0.33 + 0.66 = 0.99, the thickness of this wall's box, which starts at y =
        // 10.
        new Wall(doc, cavityType).SetGeometry(new[] { BoxAt(0, 10, 0, 20, 0.99, 10) });

        // The floor (z from -1 to 0) and the roof (z from 10 to 11) span 20 x 11, covering both
        // walls up to y = 10.99.
        new Floor(doc, new FloorType(doc) { Name = "Slab 250", FamilyName = "Floor" }).SetGeometry(new[] { BoxAt(0, 0, -1, 20, 11, 1) });
        new RoofBase(doc, new HostObjAttributes(doc) { Name = "Flat 300", FamilyName = "Basic Roof" }).SetGeometry(new[] { BoxAt(0, 0, 10, 20, 11, 1) });

        var crate = new FamilySymbol(doc) { Name = "600x600", FamilyName = "Crate" };
        crate.SetGeometry(new[] { RevitSolids.Box(2, 2, 2) });
        new FamilyInstance(doc, crate, Transform.CreateTranslation(new XYZ(5, 5, 0)), null);
        return doc;
    }

    public static Parameter AddParameter(Element element, string name, BuiltInParameter id, BuiltInParameterGroup group, ForgeTypeId dataType, StorageType storage)
    {
        // The definition carries the given built-in id, group and data type (null for Mark). The
        // new parameter is inserted into the element and returned, so the caller can Set its
        // value.
        var parameter = new Parameter(new InternalDefinition(name, id, group, dataType, true), storage);
        element.Parameters.Insert(parameter);
        return parameter;
    }

    /// <summary>
    /// Single throws unless exactly one element of type T is in the document.
    /// </summary>
    public static T Single<T>(Document doc) where T : Element =>
        new FilteredElementCollector(doc).OfType<T>().Single();
}
