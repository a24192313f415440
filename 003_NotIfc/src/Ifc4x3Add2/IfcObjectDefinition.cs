/*
 * Abstract layer between IfcRoot and concrete object types; it adds no stored attributes and
 * passes its constructor arguments straight through. Its members are seven inverse relationship
 * queries, each filtering every record of one relationship class in Database by whether that
 * record names this record's IfcId.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    public abstract class IfcObjectDefinition : IfcRoot, IIfcDefinitionSelect, System.IEquatable<IIfcBase>, IIfcBase
    {
        protected IfcObjectDefinition(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
        {
        }

        /// <summary>
        /// No attributes of its own, so the referenced ids are exactly those of the base.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Each inverse query is deferred and rescans the database on every enumeration, so its
        /// cost grows with the number of relationship records of that class.
        /// </summary>
        public IEnumerable<IfcRelAssigns> HasAssignments => Database.GetAllEntitiesOfType(IfcClassId.IfcRelAssigns).Select(x => (IfcRelAssigns)x).Where(x => x.RelatedObjects.Data == DataEntry.Value && x.RelatedObjects.Value != null && x.RelatedObjects.Value.Contains(this.IfcId));

        /// <summary>
        /// Nests keeps relationships that list this record among RelatedObjects, while IsNestedBy
        /// keeps those where it is the RelatingObject.
        /// </summary>
        public IEnumerable<IfcRelNests> Nests => Database.GetAllEntitiesOfType(IfcClassId.IfcRelNests).Select(x => (IfcRelNests)x).Where(x => x.RelatedObjects.Data == DataEntry.Value && x.RelatedObjects.Value != null && x.RelatedObjects.Value.Contains(this.IfcId));

        public IEnumerable<IfcRelNests> IsNestedBy => Database.GetAllEntitiesOfType(IfcClassId.IfcRelNests).Select(x => (IfcRelNests)x).Where(x => x.RelatingObject.Data == DataEntry.Value && x.RelatingObject.Value == this.IfcId);

        public IEnumerable<IfcRelDeclares> HasContext => Database.GetAllEntitiesOfType(IfcClassId.IfcRelDeclares).Select(x => (IfcRelDeclares)x).Where(x => x.RelatedDefinitions.Data == DataEntry.Value && x.RelatedDefinitions.Value != null && x.RelatedDefinitions.Value.Contains(this.IfcId));

        /// <summary>
        /// IsDecomposedBy and Decomposes split on the same RelatingObject and RelatedObjects roles
        /// as IsNestedBy and Nests.
        /// </summary>
        public IEnumerable<IfcRelAggregates> IsDecomposedBy => Database.GetAllEntitiesOfType(IfcClassId.IfcRelAggregates).Select(x => (IfcRelAggregates)x).Where(x => x.RelatingObject.Data == DataEntry.Value && x.RelatingObject.Value == this.IfcId);

        public IEnumerable<IfcRelAggregates> Decomposes => Database.GetAllEntitiesOfType(IfcClassId.IfcRelAggregates).Select(x => (IfcRelAggregates)x).Where(x => x.RelatedObjects.Data == DataEntry.Value && x.RelatedObjects.Value != null && x.RelatedObjects.Value.Contains(this.IfcId));

        public IEnumerable<IfcRelAssociates> HasAssociations => Database.GetAllEntitiesOfType(IfcClassId.IfcRelAssociates).Select(x => (IfcRelAssociates)x).Where(x => x.RelatedObjects.Data == DataEntry.Value && x.RelatedObjects.Value != null && x.RelatedObjects.Value.Contains(this.IfcId));
    }
}
