/*
 * Abstract base for property set definitions. It adds no stored attributes of its own beyond those
 * it passes to its base. Instead it offers three inverse lookups that find which type objects and
 * relationships point at this definition. Each lookup scans every entity of one class in the
 * database each time it is enumerated, so the results always reflect the current database
 * contents.
 */
using NotIfc;
using Obtevia;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
	public abstract class IfcPropertySetDefinition : IfcPropertyDefinition, IIfcPropertySetDefinitionSelect
	{
		protected IfcPropertySetDefinition(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash) { }
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}
		/// <summary>
		/// Matches type objects whose HasPropertySets list holds a value, is non-null, and contains
		/// this id.
		/// </summary>
		public IEnumerable<IfcTypeObject> DefinesType => Database.GetAllEntitiesOfType(IfcClassId.IfcTypeObject).Select(x => (IfcTypeObject)x).Where(x => x.HasPropertySets.Data == DataEntry.Value && x.HasPropertySets.Value != null && x.HasPropertySets.Value.Contains(this.IfcId));
		public IEnumerable<IfcRelDefinesByTemplate> IsDefinedBy => Database.GetAllEntitiesOfType(IfcClassId.IfcRelDefinesByTemplate).Select(x => (IfcRelDefinesByTemplate)x).Where(x => x.RelatedPropertySets.Data == DataEntry.Value && x.RelatedPropertySets.Value != null && x.RelatedPropertySets.Value.Contains(this.IfcId));
		/// <summary>
		/// Unlike the two list-based lookups, this one matches a single reference,
		/// RelatingPropertyDefinition, that must equal this id.
		/// </summary>
		public IEnumerable<IfcRelDefinesByProperties> DefinesOccurrence => Database.GetAllEntitiesOfType(IfcClassId.IfcRelDefinesByProperties).Select(x => (IfcRelDefinesByProperties)x).Where(x => x.RelatingPropertyDefinition.Data == DataEntry.Value && x.RelatingPropertyDefinition.Value == this.IfcId);
	}
}
