/*
 * Holds exactly two IwContinuityType values, addressed by index 0 or 1 through one indexer; a
 * default instance has the enum's default value in both slots.
 */
namespace Teltazo.SolidsSharp.Core
{
    /// <summary>
    /// Class defining an array of continuities, with the array size being one more
    /// than that of the continuity order.
    /// </summary>
    public struct IwContinuityPair
    {
        public IwContinuityType this[int index]
        {
            get
            {
                switch (index)
                {
                    case 0:
                        return m_eCont0;
                    case 1:
                        return m_eCont1;
                    // Any index other than 0 or 1 reaches IwAssert.Fails; if that call returns,
                    // the getter falls back to the slot-0 value.
                    default:
                        IwAssert.Fails();
                        return m_eCont0;
                }
            }
            set
            {
                switch (index)
                {
                    case 0:
                        m_eCont0 = value;
                        break;
                    case 1:
                        m_eCont1 = value;
                        break;
                    // An out-of-range write reaches IwAssert.Fails and otherwise leaves both slots
                    // unchanged.
                    default:
                        IwAssert.Fails();
                        break;
                }
            }
        }

        private IwContinuityType m_eCont0;
        private IwContinuityType m_eCont1;
    }
}
