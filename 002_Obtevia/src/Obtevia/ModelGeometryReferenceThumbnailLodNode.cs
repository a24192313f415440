/*
 * Wraps a model-geometry LOD node in a thumbnail node whose mesh is loaded lazily from the model's
 * geometry mesh table. Create derives accuracy and complexity from that same mesh value and reuses
 * the child's bounds. Clone gives another child the existing thumbnail's mesh data instead of
 * loading it again.
 */
using System;
using System.Threading.Tasks;
using Obtevia.MeshModel;

namespace Obtevia;

public partial class ModelGeometryReferenceThumbnailLodNode : LodNode
{
    public ModelGeometryReferenceLodNode? ModelGeometryReferenceLodNode => Children[0] as ModelGeometryReferenceLodNode;

    public static ModelGeometryReferenceThumbnailLodNode Create(in ModelGeometryReferenceLodNode child)
    {
        var mesh = AsyncValues.CreateFromGenerator(SetupThumbnailFromGeometryMeshTable(child.ModelPartReference));
        var accuracy = AsyncValues.CreateFromGenerator(SetupAccuracyFromMesh(mesh));
        var complexity = AsyncValues.CreateFromGenerator(SetupComplexityFromMesh(mesh));
        return new(child, MaterialMeshData.Create(child.MeshData.Bounds, mesh,
            accuracy, complexity, 1, false));
    }

    public static ModelGeometryReferenceThumbnailLodNode Clone(ModelGeometryReferenceLodNode child,
        ModelGeometryReferenceThumbnailLodNode thumbnail)
    {
        return new(child, thumbnail.MeshData);
    }

    /// <summary>
    /// Returns a function rather than loading anything, so no fetch happens until the generator
    /// runs; the mesh table is awaited first because the thumbnail is looked up in it by part id.
    /// </summary>
    public static Func<Task<MaterialMesh>> SetupThumbnailFromGeometryMeshTable(Part reference) => async () =>
    {
        var meshTable = await reference.Model.GetGeometryMeshes();
        var data = await meshTable.GetThumbnail(reference.PartId);
        return data.Mesh;
    };
}
