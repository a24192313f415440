/*
 * Abstract base for relationships that associate a set of related objects; it stores that set,
 * exposes it as resolved IRoot objects, and adds its ids to the referenced ids reported by
 * IfcRelationship.
 */
using Obtevia;
using System.Collections.Generic;
using System.Xml.Schema;
using System.Linq;

using System.Collections.Generic;
using System.Collections.ObjectModel;

using Obtevia;

namespace NotIfc.Ifc4
    {
    public abstract class IfcRelAssociates : IfcRelationship, IRelAssociates
    {
        public readonly Entry<ReadOnlyCollection<IfcId>> RelatedObjects;
        /// <summary>
        /// Returns null rather than an empty sequence when the set is unset; ids that do not
        /// resolve to an IRoot are dropped by OfType.
        /// </summary>
        public IEnumerable<IRoot> GetRelatedObjects 
        {
            get {
                if (RelatedObjects.Data != DataEntry.Value)
                    return null;
                return this.RelatedObjects.Value.Select(Database.GetObject).OfType<IRoot>();
            }
        }
        

        protected IfcRelAssociates(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
        {
            RelatedObjects = relatedObjects_5;
        }

        /// <summary>
        /// After the base ids, yields only the non-null ids of a set that holds a value; a null
        /// collection yields nothing.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() 
		{ 
			foreach (var referenced in base.ReferencedIfcIds()) 
            {
			    yield return referenced;
		    }	
        
            if (RelatedObjects.Data == DataEntry.Value) 
            {
                if (RelatedObjects.Value != null) 
                {
                    foreach (var item in RelatedObjects.Value.Where(id => !id.IsNull)) 
                    {
                        yield return item;
                    }
                }
            }
        
		}
        
        
                
    }
}
