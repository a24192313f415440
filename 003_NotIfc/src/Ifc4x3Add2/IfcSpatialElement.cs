/*
 * Abstract base for spatial elements that adds an optional LongName reference to IfcProduct and
 * answers inverse relationship queries. Each query enumerates every entity of one relationship
 * class in the Database. It keeps those whose relevant attribute holds a value matching this
 * element's id. The result is lazy, so every enumeration repeats the full scan.
 */
#pragma warning disable 1591 // no xml doc

using System.Collections.Generic;
using System.Linq;
using System;
using System.Collections;

namespace NotIfc.Ifc4x3Add2
{
    public abstract class IfcSpatialElement : IfcProduct, IIfcInterferenceSelect
    {
        public readonly Entry<IfcId> LongName;

        protected IfcSpatialElement(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, contentHash)
        { LongName = longName_8; }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var id in base.ReferencedIfcIds()) yield return id;
            // Reports LongName only when it is set and not the Null id, after the references
            // inherited from IfcProduct.
            if (LongName.Data == DataEntry.Value && !LongName.Value.IsNull) yield return LongName.Value;
        }

        public IEnumerable<IfcRelContainedInSpatialStructure> ContainsElements => Database.GetAllEntitiesOfType(IfcClassId.IfcRelContainedInSpatialStructure).Select(x => (IfcRelContainedInSpatialStructure)x).Where(x => x.RelatingStructure.Data == DataEntry.Value && x.RelatingStructure.Value == IfcId);
        /// <summary>
        /// Tests membership in a collection rather than equality. Relationships whose
        /// RelatedBuildings is unset or null are skipped.
        /// </summary>
        public IEnumerable<IfcRelServicesBuildings> ServicedBySystems => Database.GetAllEntitiesOfType(IfcClassId.IfcRelServicesBuildings).Select(x => (IfcRelServicesBuildings)x).Where(x => x.RelatedBuildings.Data == DataEntry.Value && x.RelatedBuildings.Value != null && x.RelatedBuildings.Value.Contains(IfcId));
        public IEnumerable<IfcRelReferencedInSpatialStructure> ReferencesElements => Database.GetAllEntitiesOfType(IfcClassId.IfcRelReferencedInSpatialStructure).Select(x => (IfcRelReferencedInSpatialStructure)x).Where(x => x.RelatingStructure.Data == DataEntry.Value && x.RelatingStructure.Value == IfcId);
        #region IIfcInterferenceSelect
        /// <summary>
        /// Matches on RelatedElement, whereas InterferesElements below matches on RelatingElement,
        /// so each interference relationship lands on opposite sides for its two elements.
        /// </summary>
        public IEnumerable<IfcRelInterferesElements> IsInterferedByElements => Database.GetAllEntitiesOfType(IfcClassId.IfcRelInterferesElements).Select(x => (IfcRelInterferesElements)x).Where(x => x.RelatedElement.Data == DataEntry.Value && x.RelatedElement.Value == IfcId);
        public IEnumerable<IfcRelInterferesElements> InterferesElements => Database.GetAllEntitiesOfType(IfcClassId.IfcRelInterferesElements).Select(x => (IfcRelInterferesElements)x).Where(x => x.RelatingElement.Data == DataEntry.Value && x.RelatingElement.Value == IfcId);
        #endregion
    }
}
