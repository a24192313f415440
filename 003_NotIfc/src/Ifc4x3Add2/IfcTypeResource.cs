/*
 * Abstract base for resource type entities that adds three id-valued attributes to the type-object
 * fields and extends the referenced-id walk with them. It computes no content hash of its own, so
 * each concrete subclass passes one to the constructor. ResourceOf finds the relations pointing at
 * an entity by scanning the database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    public abstract class IfcTypeResource : IfcTypeObject, IIfcResourceSelect, IIfcBase, IEquatable<IIfcBase>
    {
        public readonly Entry<IfcId> Identification;
        public readonly Entry<IfcId> LongDescription;
        public readonly Entry<IfcId> ResourceType;
        protected IfcTypeResource( IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<IfcId> identification_7, Entry<IfcId> longDescription_8, Entry<IfcId> resourceType_9, uint contentHash ) : base( database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, contentHash )
        {
            Identification = identification_7;
            LongDescription = longDescription_8;
            ResourceType = resourceType_9;
        }

        /// <summary>
        /// Yields the base ids first, then Identification, LongDescription and ResourceType, each
        /// one only when it is set and non-null.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach ( var id in base.ReferencedIfcIds() )
            {
                yield return id;
            }
            if ( Identification.Data == DataEntry.Value )
            {
                if ( ! Identification.Value.IsNull ) { yield return Identification.Value; }
            }
            if ( LongDescription.Data == DataEntry.Value )
            {
                if ( ! LongDescription.Value.IsNull ) { yield return LongDescription.Value; }
            }
            if ( ResourceType.Data == DataEntry.Value )
            {
                if ( ! ResourceType.Value.IsNull ) { yield return ResourceType.Value; }
            }
        }

        public IEnumerable<IfcRelAssignsToResource> ResourceOf
        {
            get
            {
                // Each enumeration scans every IfcRelAssignsToResource in the database, so it is
                // recomputed on every call and is not cached.
                return Database.GetAllEntitiesOfType( IfcClassId.IfcRelAssignsToResource ).Select( x => (IfcRelAssignsToResource)x ).Where( x => x.RelatingResource.Data == DataEntry.Value && x.RelatingResource.Value == IfcId );
            }
        }

    }
}
