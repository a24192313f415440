using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3 {
	/// <summary>The property module defines a generic description of dynamic characteristics that can be assigned to any occurrence of objects. In its simplest form, a property is a named value. More complex properties may involve bounded values or structured properties, etc.</summary>
	public abstract class IfcProperty : IfcBase, IProperty {
		public readonly Entry<IfcId> Name;
		public readonly Entry<IfcId> Description;
		/// <summary>
		/// Returns null when the name is unset; otherwise it looks up the string the name id refers
		/// to.
		/// </summary>
		public string PropertyName => Name.Data != DataEntry.Value ? null : Database.GetString(Name.Value);

		protected IfcProperty(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, uint contentHash) : base(database, id, contentHash) {
			Name = name_1;
			Description = description_2;
		}
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			// Only set, non-null ids are yielded, so unset or empty name and description add no
			// references.
			if (Name.Data == DataEntry.Value) { var id = Name.Value; if (!id.IsNull) yield return Name.Value; }
			if (Description.Data == DataEntry.Value) { var id = Description.Value; if (!id.IsNull) yield return Description.Value; }
		}
		/// <summary>
		/// Each of these scans every relationship or complex property in the database on each call,
		/// so cost grows with database size.
		/// </summary>
		public IEnumerable<IfcPropertyDependencyRelationship> PropertyForDependance => Database.GetAllEntitiesOfType(IfcClassId.IfcPropertyDependencyRelationship).Select(x => (IfcPropertyDependencyRelationship)x).Where(x => (x.DependingProperty.Data == DataEntry.Value) && (x.DependingProperty.Value == IfcId));
		public IEnumerable<IfcPropertyDependencyRelationship> PropertyDependsOn => Database.GetAllEntitiesOfType(IfcClassId.IfcPropertyDependencyRelationship).Select(x => (IfcPropertyDependencyRelationship)x).Where(x => (x.DependantProperty.Data == DataEntry.Value) && (x.DependantProperty.Value == IfcId));
		/// <summary>
		/// A complex property whose property list is unset or null is skipped instead of throwing.
		/// </summary>
		public IEnumerable<IfcComplexProperty> PartOfComplex => Database.GetAllEntitiesOfType(IfcClassId.IfcComplexProperty).Select(x => (IfcComplexProperty)x).Where(x => (x.HasProperties.Data == DataEntry.Value) && (x.HasProperties.Value != null) && x.HasProperties.Value.Contains(IfcId));
	}
}
