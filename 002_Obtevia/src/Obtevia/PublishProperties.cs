/*
 * Carries a title and description for publishing.
 */
namespace Obtevia
{
    public class PublishProperties
    {
        public string Title { get; set; }
        public string Description { get; set; }
    }
}
