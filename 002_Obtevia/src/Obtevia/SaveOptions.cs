/*
 * Save choices: Full is 0 and the default, OnlyMasterData is 1.
 */
namespace Obtevia
{
    public enum SaveOptions
    {
        Full,
        OnlyMasterData
    }
}
