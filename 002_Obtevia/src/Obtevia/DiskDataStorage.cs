/*
 * Stores strings, byte arrays and streams as files under a local base directory, and creates
 * missing subdirectories on each write. Initialize must run first and can wipe the directory.
 * Every write path ends in one of the two WriteDataSync overloads, which check that flag. The
 * staged and async variants write at once, so AwaitAllStagedWrites has nothing to wait for.
 */
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace Obtevia
{
    public class DiskDataStorage : IDataStorage
    {
        public string BasePath { get; }

        public bool IsInitialized { get; private set; }

        public DiskDataStorage(string basePath)
        {
            BasePath = basePath;
            IsInitialized = false;
        }

        public async Task<bool> Initialize(bool emptyDiskDirectory = false)
        {
            var info = new DirectoryInfo(BasePath);

            // The recursive delete runs on a thread-pool task, so the caller is not blocked while
            // a large tree is removed.
            if (emptyDiskDirectory && info.Exists) await Task.Run(() => Directory.Delete(BasePath, true));
            if (!info.Exists) info.Create();

            return IsInitialized = true;
        }

        /// <summary>
        /// Path.Combine joins the two parts, so "a/b.bin" under "data" gives "data/a/b.bin", while
        /// a rooted relativePath replaces BasePath entirely.
        /// </summary>
        public string GetFullPath(string relativePath, bool pathToDataCache = false)
        {
            return Path.Combine(BasePath, relativePath);
        }

        /// <summary>
        /// The guard makes any write before Initialize throw. The parent directory of the target is
        /// created first so nested relative paths work, and File.WriteAllBytes overwrites an
        /// existing file.
        /// </summary>
        public void WriteDataSync(string relativePath, byte[] content)
        {
            if (!IsInitialized)
                throw new InvalidOperationException("DiskDataStorage should be first initialized.");

            var fullPath = GetFullPath(relativePath);
            var path = Path.GetDirectoryName(fullPath);
            if (!Directory.Exists(path)) Directory.CreateDirectory(path);

            File.WriteAllBytes(fullPath, content);
        }

        #region IDataStorage

        public async Task WriteData(string relativePath, string content) => WriteDataSync(relativePath, Encoding.UTF8.GetBytes(content));
        public async Task WriteData(string relativePath, byte[] content) => WriteDataSync(relativePath, content);

        public void StageDataForWrite(string relativePath, string content) => WriteDataSync(relativePath, Encoding.UTF8.GetBytes(content));
        public void StageDataForWrite(string relativePath, byte[] content) => WriteDataSync(relativePath, content);
        
        public async Task AwaitAllStagedWrites()
        {
            //does nothing
            await Task.Run(() => { });
        }

        #endregion

        #region IStreamDataStorage

        public async Task WriteData(string relativePath, Stream content)
        {
            WriteDataSync(relativePath, content);
        }

        public void StageDataForWrite(string relativePath, Stream content)
        {
            WriteDataSync(relativePath, content);
        }

        /// <summary>
        /// Copies from the stream's current position to its end into a new or truncated file. The
        /// stream itself is not disposed here.
        /// </summary>
        public void WriteDataSync(string relativePath, Stream content)
        {
            if (!IsInitialized)
                throw new InvalidOperationException("DiskDataStorage should be first initialized.");

            var fullPath = GetFullPath(relativePath);
            var path = Path.GetDirectoryName(fullPath);
            if (!Directory.Exists(path)) Directory.CreateDirectory(path);

            using (var fileStream = File.Create(fullPath))
            {
                content.CopyTo(fileStream);
            }
        }


        #endregion
    }
}
