using Obtevia.MicroIfc;

namespace Obtevia.Procedures
{
    /// <summary>
    /// Int-backed wall connection kinds; zero, a T connection, is the default.
    /// </summary>
    public enum EConnectionType:int
    {
        eTConnect = 0,
        eLConnect = 1
    }
}
