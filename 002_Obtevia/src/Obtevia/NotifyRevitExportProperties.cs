/*
 * Carries version details for an export notification: the same fields as ModelVersionProperties
 * plus a flag for whether thumbnails exist.
 */
namespace Obtevia
{
    public class NotifyRevitExportProperties
    {
        public string VersionId { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string PublicParentId { get; set; }
        public string PersonalParentId { get; set; }
        public string Visibility { get; set; }
        public string State { get; set; }
        public bool HasThumbnails { get; set; }
    }
}
