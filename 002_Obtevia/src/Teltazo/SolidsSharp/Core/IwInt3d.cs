/*
 * Stores three integers that can be read and written either directly as the public fields m_i0,
 * m_i1 and m_i2 or through an indexer taking 0, 1 or 2, so code can loop over the three values by
 * position.
 */
namespace Teltazo.SolidsSharp.Core
{
    /// <summary>
    /// Class defining an integer tuple of the form (i0,i1,i2).
    /// </summary>
    public struct IwInt3d
    {
        public IwInt3d(int first, int second, int third)
        {
            m_i0 = first;
            m_i1 = second;
            m_i2 = third;
        }

        public int this[int index]
        {
            get
            {
                switch (index)
                {
                    case 0:
                        return m_i0;

                    case 1:
                        return m_i1;

                    case 2:
                        return m_i2;

                    // Indices outside 0..2 go to IwAssert.Fails; if that call returns, the value
                    // of m_i0 is handed back as a fallback.
                    default:
                        IwAssert.Fails();
                        return m_i0;
                }
            }
            set
            {
                switch (index)
                {
                    case 0:
                        m_i0 = value;
                        break;

                    case 1:
                        m_i1 = value;
                        break;
                    case 2:
                        m_i2 = value;
                        break;

                    // An out-of-range write reaches IwAssert.Fails and otherwise changes none of
                    // the three fields.
                    default:
                        IwAssert.Fails();
                        break;
                }
            }
        }
        public int m_i0;
        public int m_i1;
        public int m_i2;
    }
}
