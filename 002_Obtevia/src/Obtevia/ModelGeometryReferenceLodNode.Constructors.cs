using System.Collections.Generic;
using Obtevia.MeshModel;

namespace Obtevia;

public partial class ModelGeometryReferenceLodNode
{
    /// <summary>
    /// A leaf that stands for one part's geometry mesh; the mesh is resolved through the part's
    /// model when it is needed.
    /// </summary>
    private ModelGeometryReferenceLodNode(in Part reference, in MaterialMeshData meshData)
        : base(null, in meshData)
    {
        ModelPartReference = reference;
    }
}

public partial class ModelGeometryReferenceThumbnailLodNode
{
    /// <summary>
    /// A node holding the part's thumbnail mesh above the part's full reference node, its only
    /// child.
    /// </summary>
    private ModelGeometryReferenceThumbnailLodNode(ModelGeometryReferenceLodNode child, MaterialMeshData meshData)
        : base(new List<LodNode> { child }, in meshData)
    {
    }
}
