/*
 * Four access levels valued 0 to 3; NoAccess is 0 and so the default.
 */
namespace Obtevia
{
    public enum ModelAccess
    {
        NoAccess,
        Public,
        ReadOnly,
        Full
    }
}
