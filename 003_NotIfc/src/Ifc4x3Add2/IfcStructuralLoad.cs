/*
 * Abstract base for structural loads: stores the optional Name reference and reports it as
 * referenced only when it is set and not null.
 */
using System.Collections.Generic;
namespace NotIfc.Ifc4x3Add2
{
    public abstract class IfcStructuralLoad : IfcBase
    {
        public readonly Entry<IfcId> Name;

        protected IfcStructuralLoad(IfcDatabase database, IfcId id, Entry<IfcId> name_1, uint contentHash)
            : base(database, id, contentHash)
        {
           Name = name_1;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (Name.Data == DataEntry.Value) { IfcId id = Name.Value; if (!id.IsNull) yield return Name.Value; }
        }

    }
}
