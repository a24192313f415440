/*
 * Abstract layer between IfcStructuralLoad and static loads such as IfcStructuralLoadTemperature.
 * It adds no attributes: it passes id, Name and the precomputed content hash to its base and
 * reports only the base references.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Guid = Obtevia.QGuid;
using Obtevia;

namespace NotIfc.Ifc2x3
{
    public abstract class IfcStructuralLoadStatic
      : IfcStructuralLoad
    {
        protected IfcStructuralLoadStatic(IfcDatabase database, IfcId id, Entry<IfcId> name_1, uint contentHash)
          : base(database, id, name_1, contentHash)
        {
        }
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach(var item in base.ReferencedIfcIds())
            {
                yield return item;
            }
            yield break;
        }
  }
}
