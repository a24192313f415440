/*
 * Carries a single identity token string in a settable property.
 */
namespace Obtevia
{
    public class AccessTokenView
    {
        public string IdToken { get; set; }
    }
}
