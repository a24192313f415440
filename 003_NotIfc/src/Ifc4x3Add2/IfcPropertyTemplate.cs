/*
 * Abstract base for property templates that stores no attributes of its own and passes its
 * reference list through unchanged. It adds two derived back-references: the complex property
 * templates and the property set templates whose HasPropertyTemplates list contains this entity's
 * id.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    public abstract class IfcPropertyTemplate : IfcPropertyTemplateDefinition
    {
        /// <summary>
        /// For internal use and import
        /// </summary>
        /// <param name="database"></param>
        /// <param name="id"></param>
        /// <param name="globalId_1"></param>
        /// <param name="ownerHistory_2"></param>
        /// <param name="name_3"></param>
        /// <param name="description_4"></param>
        protected IfcPropertyTemplate(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
        {
        }
        /// <summary>
        /// List of all "linked" IfcIds, for automatid import
        /// </summary>
        /// <returns></returns>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Adds no references beyond those of the base class.
            return base.ReferencedIfcIds();
        }
        /// <summary>
        /// derived
        /// </summary>
        public IEnumerable<IfcComplexPropertyTemplate> PartOfComplexTemplate
        {
            get
            {
                // Deferred query: each enumeration scans every complex property template in the
                // database. Templates whose list is unset or null are skipped, and the result is
                // empty when no list contains this id.
                return Database.GetAllEntitiesOfType(IfcClassId.IfcComplexPropertyTemplate)
                    .Select((x) => (IfcComplexPropertyTemplate)x)
                    .Where((x) => x.HasPropertyTemplates.Data == DataEntry.Value && x.HasPropertyTemplates.Value != null)
                    .Where((x) => x.HasPropertyTemplates.Value.Contains(this.IfcId));
            }
        }
        /// <summary>
        /// derived
        /// </summary>
        public IEnumerable<IfcPropertySetTemplate> PartOfPsetTemplate
        {
            get
            {
                // Same scan over property set templates. The cast assumes GetAllEntitiesOfType
                // returns only entities of the requested type.
                return Database.GetAllEntitiesOfType(IfcClassId.IfcPropertySetTemplate)
                    .Select((x) => (IfcPropertySetTemplate)x)
                    .Where((x) => x.HasPropertyTemplates.Data == DataEntry.Value && x.HasPropertyTemplates.Value != null)
                    .Where((x) => x.HasPropertyTemplates.Value.Contains(this.IfcId));
            }
        }
    }
}
