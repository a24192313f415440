/*
 * Carries only a user identifier string as a public field, without behavior.
 */
namespace Obtevia.Log
{
    public class User
    {
        public string Id;
    }
}
