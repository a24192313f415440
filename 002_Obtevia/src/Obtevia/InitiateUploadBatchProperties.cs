/*
 * Describes several files to upload, each by key, file size and MD5 hash.
 */
namespace Obtevia
{
    public class InitiateUploadBatchProperties
    {
        public InitiateUploadProperties[] Files { get; set; }
    }

    public class InitiateUploadProperties
    {
        public string Key { get; set; }
        public long FileSize { get; set; }
        public string MD5Hash { get; set; }
    }
}
