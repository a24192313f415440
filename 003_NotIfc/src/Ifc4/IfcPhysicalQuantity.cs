using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
namespace NotIfc.Ifc4 {
	/// <summary>
	/// The physical quantity entity defines an abstract base entity class that handles physical measures. They can be either a simple quantity or a complex quantity. 
	/// 
	/// NOTE Two subtypes have been defined,
	/// - IfcPhysicalSimpleQuantity for the simple quantity handling and
	/// - IfcPhysicalComplexQuantity to handle a related set of quantities.
	/// The naming convention follows the same convention of property definitions: no specific naming convention for the entity names is required. The subtypes as defined within the physical quantity resource schema are structured using the "Physical[Simple|Complex][Quantity]" pattern. However any IFC implementer may implement user specific complex quantity types by subtyping from IfcPhysicalComplexQuantity or user specific simple quantities by subtyping from IfcPhysicalSimpleQuantity. The e.g. IfcValue data types for the value attributes open for extension. Please refer to the specific quantity type definition for details.
	/// </summary>
	// partial class IfcPhysicalQuantity : IfcResourceObjectSelect
	// SUPERTYPE OF(ONEOF(IfcPhysicalComplexQuantity
	// ,IfcPhysicalSimpleQuantity))
	public abstract class IfcPhysicalQuantity : IfcBase, IIfcResourceObjectSelect
	{
		//OPTIONAL?
		// Name	:	IfcLabel;
		public readonly Entry<IfcId> Name;
		//OPTIONAL?
		// Description	:	OPTIONAL IfcText;
		public readonly Entry<IfcId> Description;
		//INVERSE
		// HasExternalReference	:	SET [0:?] OF IfcExternalReferenceRelationship FOR RelatedResourceObjects;

		//INVERSE
		// PartOfComplex	:	SET [0:1] OF IfcPhysicalComplexQuantity FOR HasQuantities;


		protected IfcPhysicalQuantity(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, uint contentHash) : base(database, id, contentHash)
		{
			Name = name_1;
			Description = description_2;
		}

		/// <summary>
		/// Yields only the entries that hold a value with a non-null id. Subclasses first yield
		/// these and then their own references.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			if (Name.Data == DataEntry.Value) {
				IfcId tempId = Name.Value;
				if(!tempId.IsNull) yield return Name.Value;
			}
			if (Description.Data == DataEntry.Value) {
				IfcId tempId = Description.Value;
				if(!tempId.IsNull) yield return Description.Value;
			}
		}
		/// <summary>
		/// Inverse relation computed on demand by scanning every external reference relationship in
		/// the store. Its cost grows with the store, and the result is never cached.
		/// </summary>
		public IEnumerable<IfcExternalReferenceRelationship> HasExternalReferences =>
			from x in Database.GetAllEntitiesOfType(IfcClassId.IfcExternalReferenceRelationship).Select(x => (IfcExternalReferenceRelationship)x)
			where x.RelatedResourceObjects.Data == DataEntry.Value && x.RelatedResourceObjects.Value != null && x.RelatedResourceObjects.Value.Contains(IfcId)
			select x;
		/// <summary>
		/// Computed by scanning all complex quantities for this id. The schema allows at most one
		/// owner, but nothing here enforces it, so more than one may be returned.
		/// </summary>
		public IEnumerable<IfcPhysicalComplexQuantity> PartOfComplex =>
			from x in Database.GetAllEntitiesOfType(IfcClassId.IfcPhysicalComplexQuantity).Select(x => (IfcPhysicalComplexQuantity)x)
			where x.HasQuantities.Data == DataEntry.Value && x.HasQuantities.Value != null && x.HasQuantities.Value.Contains(IfcId)
			select x;
	}
}
