namespace Teltazo.SolidsSharp.Core
{
    /// <summary>
    /// This maps a multi-dimensional index to a flat row-major offset. The last index varies
    /// fastest, and the constructors take the sizes with the slowest dimension first.
    /// </summary>
    public struct IwArrayIndexer
    {
        /// <summary>
        /// The strides maintain a pointer to the first element of each dimension.
        /// </summary>
        public int m_lDimension;   // Number of dimensions of the data.
        private int m_lDim1;   // Number of items in dimension 1.
        private int m_lDim2;   // Number of items in dimension 2.
        private int m_lDim3;   // Number of items in dimension 3.
        private int m_lDim4;   // Number of items in dimension 4.
        public int m_lStride1;   // Offset of first item in dimension 1.
        public int m_lStride2;   // Offset of first item in dimension 2.
        public int m_lStride3;   // Offset of first item in dimension 3.

        /// <summary>
        /// Only dimension 1 (the fastest) sets a stride. Example: for (3, 4), m_lStride1 = 4, and
        /// [2, 1] maps to 2*4+1 = 9.
        /// </summary>
        public IwArrayIndexer(int lDimension2, int lDimension1)
        {
            m_lDimension = 2;
            m_lDim1 = lDimension1;
            m_lDim2 = lDimension2;
            m_lDim3 = 0;
            m_lDim4 = 0;

            m_lStride1 = m_lDim1;
            m_lStride2 = 0;
            m_lStride3 = 0;
        }

        /// <summary>
        /// Example: for (2, 3, 4), the strides are 4 and 12, and [1, 2, 3] maps to 12+8+3 = 23.
        /// </summary>
        public IwArrayIndexer(int lDimension3, int lDimension2, int lDimension1)
        {
            m_lDimension = 2;
            m_lDim1 = lDimension1;
            m_lDim2 = lDimension2;
            m_lDim3 = lDimension3;
            m_lDim4 = 0;

            m_lStride1 = m_lDim1;
            // The strides are products of the sizes and are not checked for int overflow.
            m_lStride2 = m_lDim1 * m_lDim2;
            m_lStride3 = 0;
        }

        /// <summary>
        /// m_lStride3 is the size of one step in the slowest index: dim1*dim2*dim3.
        /// </summary>
        public IwArrayIndexer(int lDimension4, int lDimension3, int lDimension2, int lDimension1)
        {
            m_lDimension = 2;
            m_lDim1 = lDimension1;
            m_lDim2 = lDimension2;
            m_lDim3 = lDimension3;
            m_lDim4 = lDimension4;

            m_lStride1 = m_lDim1;
            m_lStride2 = m_lDim1 * m_lDim2;
            m_lStride3 = m_lDim1 * m_lDim2 * m_lDim3;
        }

        /// <summary>
        /// Get offset of element by two-dimensional index.
        /// </summary>
        public int this[int index1, int index2]
        {
            get => (index1 * m_lStride1) + index2;
        }

        /// <summary>
        /// Get offset of element by three-dimensional index.
        /// </summary>
        public int this[int index1, int index2, int index3]
        {
            get => index1 * m_lStride2 + index2 * m_lStride1 + index3;
        }

        /// <summary>
        /// Get offset of element by four-dimensional index.
        /// </summary>
        public int this[int index1, int index2, int index3, int index4]
        {
            // Example: for sizes (2, 3, 4, 5), the strides are 5, 20 and 60, and [1, 0, 2, 3] maps
            // to 60+0+10+3 = 73.
            get => index1 * m_lStride3 + index2 * m_lStride2 + index3 * m_lStride1 + index4;
        }
    }
}
