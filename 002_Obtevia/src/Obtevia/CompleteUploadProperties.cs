/*
 * Groups an upload ID, object key, bucket name and the part numbers with ETags that identify a
 * multipart upload's parts.
 */
namespace Obtevia
{
    public class CompleteUploadProperties
    {
        public string UploadId { get; set; }
        public string Key { get; set; }
        public string BucketName { get; set; }
        public PartProperties[] Parts { get; set; }
    }

    public class PartProperties
    {
        public int PartNumber { get; set; }
        public string ETag { get; set; }
    }
}
