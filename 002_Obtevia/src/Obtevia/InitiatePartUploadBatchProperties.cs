/*
 * Requests a batch of parts for one upload, named by key and upload ID, with each part given by
 * number and MD5 hash.
 */
namespace Obtevia
{
    public class InitiatePartUploadBatchProperties
    {
        public string Key { get; set; }
        public InitiatePartUploadProperties[] Parts { get; set; }
        public string UploadId { get; set; }
    }

    public class InitiatePartUploadProperties
    {
        public int PartNumber { get; set; }
        public string MD5Hash { get; set; }
    }
}
