/*
 * Abstract base for manifold solid B-rep entities that hold one Outer reference. That reference is
 * reported only when the entry has a value and is not the null id.
 */
using Obtevia;
using System.Collections.Generic;

namespace NotIfc.Ifc4
{
    public abstract class IfcManifoldSolidBrep : IfcSolidModel
    {
        public readonly Entry<IfcId> Outer;
        protected IfcManifoldSolidBrep(IfcDatabase database, IfcId id, Entry<IfcId> outer_1, uint contentHash) : base(database, id, contentHash)
        {
            Outer = outer_1;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (Outer.Data == DataEntry.Value)
            {
                var outer = Outer.Value;
                if (!outer.IsNull) yield return Outer.Value;
            }
        }
    }
}
