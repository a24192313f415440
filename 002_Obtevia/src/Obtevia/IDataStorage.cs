using System.Threading.Tasks;

namespace Obtevia
{
    /// <summary>
    /// A place model data is written to (a folder on disk, a bucket behind the API), addressed by
    /// paths relative to BasePath. Staged writes may run in the background until
    /// AwaitAllStagedWrites.
    /// </summary>
    public interface IDataStorage
    {
        string BasePath { get; }

        bool IsInitialized { get; }

        /// <summary>
        /// Prepares the storage, emptying it first when asked; false when it can't be used.
        /// </summary>
        Task<bool> Initialize(bool emptyBasePath = false);

        string GetFullPath(string relativePath, bool pathToDataCache = false);

        Task WriteData(string relativePath, string content);

        Task WriteData(string relativePath, byte[] content);

        void StageDataForWrite(string relativePath, string content);

        void StageDataForWrite(string relativePath, byte[] content);

        Task AwaitAllStagedWrites();
    }
}
