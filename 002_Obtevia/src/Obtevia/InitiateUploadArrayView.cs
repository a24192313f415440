/*
 * Wraps an array of InitiateUploadView entries, one per upload.
 */
namespace Obtevia
{
    public class InitiateUploadArrayView
    {
        public InitiateUploadView[] Uploads { get; set; }
    }
}
