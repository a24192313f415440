/*
 * Carries only a session identifier string as a public field, without behavior.
 */
namespace Obtevia.Log
{
    public class Session
    {
        public string Id;
    }
}
