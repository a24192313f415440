/*
 * Seven version states valued 0 to 6; NoMasterData is the default.
 */
namespace Obtevia
{
    public enum VersionState
    {
        NoMasterData,
        OnlyModifications,
        NoDerivedData,
        Full,
        Preprocessing,
        Failed,
        Conflict
    }
}
