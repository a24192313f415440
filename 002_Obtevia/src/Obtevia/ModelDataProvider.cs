/*
 * Wraps a data provider and a set of relative paths so each stored part of a model can be fetched
 * as a stream. Every stream method asks RelativePaths for that part's path and passes it to
 * DataProvider.GetData, awaiting the result. Mesh and brep data instead get a child provider
 * rooted at a directory from StoragePaths. The geometry mesh and LOD tree paths come back as plain
 * strings without fetching anything.
 */
using Obtevia.MicroIfc;
using System.Threading.Tasks;
using System.IO;

namespace Obtevia
{
    public partial class ModelDataProvider
    {
        /// <summary>
        /// Both are set once at construction, and every lookup goes through them: the paths choose
        /// which entry is read and the provider supplies its data.
        /// </summary>
        public readonly IDataProvider DataProvider;
        public readonly IRelativePaths RelativePaths;

        public ModelDataProvider(IDataProvider dataProvider, IRelativePaths relativePaths)
        {
            DataProvider = dataProvider;
            RelativePaths = relativePaths;
        }


        public async Task<Stream> Declarations()
        {
            return await DataProvider.GetData(RelativePaths.Declarations());
        }
        public async Task<Stream> Relations()
        {
            return await DataProvider.GetData(RelativePaths.Relations());
        }
        public async Task<Stream> Properties()
        {
            return await DataProvider.GetData(RelativePaths.Properties());
        }
        public async Task<Stream> Geometry()
        {
            return await DataProvider.GetData(RelativePaths.Geometry());
        }
        public async Task<Stream> GeometryMetaData()
        {
            return await DataProvider.GetData(RelativePaths.GeometryMetaData());
        }
        public async Task<Stream> Classifications()
        {
            return await DataProvider.GetData(RelativePaths.Classifications());
        }
        public async Task<Stream> Materials()
        {
            return await DataProvider.GetData(RelativePaths.Materials());
        }
        public async Task<Stream> Units()
        {
            return await DataProvider.GetData(RelativePaths.Units());
        }
        public async Task<Stream> GeometryCache()
        {
            return await DataProvider.GetData(RelativePaths.GeometryCache());
        }
        public async Task<Stream> SnapTargetsCache()
        {
            return await DataProvider.GetData(RelativePaths.SnapTargetsCache());
        }

        public IDataProvider GetMeshDataProvider()
        {
            return DataProvider.SubDataProvider(StoragePaths.MeshDir());
        }
        public IDataProvider GetBrepDataProvider()
        {
            return DataProvider.SubDataProvider(StoragePaths.BrepDir());
        }
        public string GetGeometryMeshesPath()
        {
            return RelativePaths.GeometryMeshes();
        }
        public string GetLodTreePath()
        {
            return RelativePaths.LodTree();
        }
    }
}
