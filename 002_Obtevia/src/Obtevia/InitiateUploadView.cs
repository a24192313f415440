/*
 * Describes one started upload: its ID, key and bucket, whether it is multipart, a pre-signed URI
 * and a part size.
 */
namespace Obtevia
{
    public class InitiateUploadView
    {
        public string UploadId { get; set; }
        public string Key { get; set; }
        public string BucketName { get; set; }
        public bool IsMultiPartUpload { get; set; }
        public string PreSignedUploadUri { get; set; }
        public int PartSize { get; set; }
    }
}
