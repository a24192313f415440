/*
 * Carries one integer version number for an update request.
 */
namespace Obtevia
{
    public class UpdateWhatsNewMessageVersionProperties
    {
        public int Version { get; set; }
    }
}
