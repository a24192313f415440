/*
 * Two visibilities; ePersonal is 0 and so the default value.
 */
namespace Obtevia
{
    public enum VersionVisibility
    {
        ePersonal,
        ePublic
    }
}
