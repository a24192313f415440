using Obtevia;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
    public abstract class IfcGeometricRepresentationItem : IfcRepresentationItem
    {
        protected IfcGeometricRepresentationItem(IfcDatabase database, IfcId id, uint contentHash) : base(database, id, contentHash)
        {
        } // ~Constructor

        /// <summary>
        /// Enumerates all IfcIds referenced from 'this' entity.
        /// 
        /// Notice that the programmer is responsible for keeping this up to date.
        /// </summary>
        /// <returns></returns>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // The item itself holds no references. Subclasses that have reference attributes must
            // override this to list them.
            return Enumerable.Empty<IfcId>();
        }
    } // ~IfcGeometricRepresentationItem
} // ~namespace
