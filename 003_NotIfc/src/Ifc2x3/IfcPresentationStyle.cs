/*
 * Abstract base for style records that stores an optional Name reference; subclasses pass the
 * content hash to the base constructor.
 */
using System.Collections.Generic;
using Obtevia;
using static Obtevia.Messages;

namespace NotIfc.Ifc2x3
{
    // 8.8.3.26 IfcPresentationStyle 
    public abstract class IfcPresentationStyle : IfcBase
    {
        public readonly Entry<IfcId> Name;

        protected IfcPresentationStyle(IfcDatabase database, IfcId id, Entry<IfcId> name_1, uint contentHash) : base(database, id, contentHash)
        {
            Name = name_1;
        }







        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Name counts as a reference only when it holds a value that is not IfcId.Null.
            if (Name.Data == DataEntry.Value)
            {
                var refId = Name.Value;
                if (!refId.IsNull)
                    yield return Name.Value;
            }
        }

    }

}
