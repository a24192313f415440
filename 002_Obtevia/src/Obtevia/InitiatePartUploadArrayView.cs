/*
 * Lists upload parts by number, each paired with a pre-signed upload URI.
 */
namespace Obtevia
{
    public class InitiatePartUploadArrayView
    {
        public PartView[] Parts { get; set; }
    }

    public class PartView
    {
        public int PartNumber { get; set; }
        public string PreSignedUploadUri { get; set; }
    }
}
