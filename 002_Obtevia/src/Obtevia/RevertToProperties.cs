/*
 * Names the version to revert to, with a title and description.
 */
namespace Obtevia
{
    public class RevertToProperties
    {
        public string VersionId { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
    }
}
