using System;
using System.Linq;
using System.Collections.Generic;

using Obtevia;

namespace NotIfc.Ifc4 {
	/// <summary>
	/// Base class for all classes under <see cref="IfcMaterialDefinition"/>.
	/// </summary>
	public abstract class IfcMaterialDefinition : IfcBase, IIfcMaterialSelect, IMaterialSelect, IIfcObjectReferenceSelect, IIfcResourceObjectSelect {
		/// <summary>
		/// Shared base for material definitions. It holds no fields of its own.
		/// </summary>
		protected IfcMaterialDefinition( IfcDatabase database, IfcId id, uint contentHash )
			: base( database, id, contentHash ) {

		}

		/// <summary>
		/// Has no fields, so it references nothing. Subclasses override this.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// The objectified relationship in which the material has been involved.
		/// </summary>
		public IEnumerable<IfcRelAssociatesMaterial> AssociatedTo => from x in from x in this.Database.GetAllEntitiesOfType( IfcClassId.IfcRelAssociatesMaterial ) select (IfcRelAssociatesMaterial) x where x.RelatingMaterial.Data == DataEntry.Value && x.RelatingMaterial.Value == this.IfcId select x;

		/// <summary>
		/// Inverse lookups scan every entity of the related type on each enumeration, and they
		/// match by this entity's id.
		/// </summary>
		public IEnumerable<IfcExternalReferenceRelationship> HasExternalReferences => from x in from x in this.Database.GetAllEntitiesOfType( IfcClassId.IfcExternalReferenceRelationship ) select (IfcExternalReferenceRelationship) x where x.RelatedResourceObjects.Data == DataEntry.Value && x.RelatedResourceObjects.Value != null && x.RelatedResourceObjects.Value.Contains( this.IfcId ) select x;

		/// <summary>
		/// Set of all defined material properties which holds for this material.
		/// </summary>
		public IEnumerable<IfcMaterialProperties> HasProperties => from x in from x in this.Database.GetAllEntitiesOfType( IfcClassId.IfcMaterialProperties ) select (IfcMaterialProperties) x where x.Material.Data == DataEntry.Value && x.Material.Value == this.IfcId select x;
	}
}
