/*
 * Four session modes valued 0 to 3; NoModel is 0 and so the default.
 */
namespace Obtevia
{
    public enum SessionMode
    {
        NoModel,
        Public,
        ReadOnly,
        Edit
    }
}
