using System;
using System.IO;
using System.Threading.Tasks;
using OblaVio.BrepVariants;
using OblaVio.Creation;
using OblaVio.Transformations;
using Obtevia.Library;
using Obtevia.MicroIfc;
using Obtevia.Units;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using static Obtevia.MicroIfc.DeclarationTable;
using static Obtevia.MicroIfc.PropertyTable;
using static Obtevia.MicroIfc.RelationTable;

namespace Obtevia.Tests.Cycle;

using Model = Obtevia.Model;

/// <summary>
/// Builds a model of named, box-shaped products the way the exporter fills its tables: a
/// declaration and a name per product, one brep per product registered under its guid, in a
/// geometry table where one unit is one metre.
/// </summary>
internal sealed class BoxModelBuilder
{
    private readonly DeclarationTableModifications _declarations = new();
    private readonly PropertyTableModifications _properties = new();
    private readonly MutableGeometryTable _geometry;
    public readonly MutableMaterialTable Materials = new();

    /// <summary>
    /// A model whose one metre is oneMeter units; sizes and centres are given in metres.
    /// </summary>
    public BoxModelBuilder(double oneMeter = 1.0) => _geometry = new(IwVector3d.Zero, oneMeter);

    /// <summary>
    /// Adds a product whose geometry is an axis-aligned box of the given size around the centre,
    /// passed through shape when given (to colour faces or convert the box).
    /// </summary>
    public async Task<QGuid> AddBox(IfcObjectDefinitionEnum type, string name, double length, double width, double height, IwVector3d centre, Func<IwBrep, Brep> shape = null)
    {
        var guid = new QGuid(Guid.NewGuid());
        _declarations.IncludeAddition(guid, new ObjectId(type));
        _properties.CompactStringDiffs.InsertOrOverwrite(guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcRootName),
            ModificationEnum.Addition, CompactStringProperty.Decompose(name));
        var m = _geometry.OneMeter;
        var box = PrimitiveCreation.CreateBox(length * m, width * m, height * m);
        box.Transform(new TransformSRT(centre * m, IwVector3d.UnitX, IwVector3d.UnitY));
        await _geometry.RegisterExternalReference(new GeometryTable.BrepValueGeometry(_geometry, shape?.Invoke(box) ?? box), guid);
        return guid;
    }

    public Model Build()
    {
        var declarations = new DeclarationTableState();
        declarations.ApplyModifications(_declarations);
        var properties = new PropertyTableState();
        properties.ApplyModifications(_properties);
        return new Model(declarations, new RelationTableState(), properties, _geometry, new GeometryMetaDataTable(),
            new ClassificationTable(), Materials, new MutableUnitTable(), highEffortUpdate: true);
    }
}

/// <summary>
/// A folder under the temporary directory, deleted with its content on dispose.
/// </summary>
internal sealed class TempFolder : IDisposable
{
    public readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "obtevia-" + Guid.NewGuid().ToString("N"));

    public TempFolder() => Directory.CreateDirectory(Path);

    public void Dispose()
    {
        if (Directory.Exists(Path))
            Directory.Delete(Path, true);
    }
}
