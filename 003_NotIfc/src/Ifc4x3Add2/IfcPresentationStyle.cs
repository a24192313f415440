/*
 * Abstract base for presentation styles that stores only an optional Name. Its constructor neither
 * hashes nor calls AddToDatabase, taking the content hash from the subclass. ReferencedIfcIds
 * yields Name's id only when the entry holds a non-null value.
 */
using Obtevia;
using System.Collections.Generic;
using System.Security;

namespace NotIfc.Ifc4x3Add2
{
    public abstract class IfcPresentationStyle : IfcBase
    {
        public readonly Entry<IfcId> Name; /* Optional : IfcLabel */

        protected IfcPresentationStyle(IfcDatabase database,
                                       IfcId id,
                                              Entry<IfcId> name_1,
                              uint contentHash)
            : base(database, id, contentHash) => Name = name_1;

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (Name.Data == DataEntry.Value)
            {
                var value = Name.Value;
                if (false == value.IsNull)
                    yield return Name.Value;
            }
        }
    }
}
