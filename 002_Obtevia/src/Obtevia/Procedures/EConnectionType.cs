using Obtevia.MicroIfc;

namespace Obtevia.Procedures
{
    /// <summary>
    /// Int-backed wall connection kinds; zero, a T connection, is the default.
    /// </summary>
    public enum EConnectionType:int
    {
        eTConnect = 0,
        eLConnect = 1,
        /// <summary>A product joins the side of the other (T).</summary>
        Side = eTConnect,
        /// <summary>Both products are cut where they meet at a corner (L).</summary>
        Cut = eLConnect
    }
}
