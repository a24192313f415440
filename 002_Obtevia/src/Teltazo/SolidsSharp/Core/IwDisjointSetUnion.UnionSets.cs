namespace Teltazo.SolidsSharp.Core
{
    partial class IwDisjointSetUnion
    {
        /// <summary>
        /// The union of the two sets: the members of this set followed by the other's, the
        /// average point weighted by the two weights, and the summed weight. A zero total
        /// weight averages the points evenly.
        /// </summary>
        public IwDisjointSetUnion UnionSets(IwDisjointSetUnion other)
        {
            int count = m_allInSet?.Length ?? 0;
            int otherCount = other.m_allInSet?.Length ?? 0;
            var members = new int[count + otherCount];
            m_allInSet?.CopyTo(members, 0);
            other.m_allInSet?.CopyTo(members, count);
            double weight = m_pointWeight + other.m_pointWeight;
            IwVector3d average = weight != 0.0
                ? (m_averagePoint * m_pointWeight + other.m_averagePoint * other.m_pointWeight) * (1.0 / weight)
                : (m_averagePoint + other.m_averagePoint) * 0.5;
            return new IwDisjointSetUnion
            {
                m_allInSet = members,
                m_averagePoint = average,
                m_pointWeight = weight,
            };
        }
    }
}
