/*
 * Parameterless methods that each return a relative path string for one kind of stored model data,
 * such as declarations, geometry, materials or units.
 */
namespace Obtevia
{
    public interface IRelativePaths
    {
        string Declarations();

        string Relations();

        string Properties();

        string Geometry();

        string GeometryMetaData();

        string Classifications();

        string Materials();

        string Units();

        #region implementation details
        /// <summary>
        /// The region groups the paths for the LOD tree, geometry meshes and the geometry and snap
        /// target caches.
        /// </summary>
        string LodTree();
        string GeometryMeshes();
        string GeometryCache();
        string SnapTargetsCache();

        #endregion
    }
}
