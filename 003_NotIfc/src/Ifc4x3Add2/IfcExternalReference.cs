/*
 * Base for entities holding three attributes, Location, Identification and Name, each an Entry of
 * an IfcId in the same database. Subclasses supply the class id, hashing and text output. This
 * level lists the outgoing references and finds the relationships that point back at the entity.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia;
namespace NotIfc.Ifc4x3Add2
{
	public abstract class IfcExternalReference
		:
		IfcBase,
		IIfcLightDistributionDataSourceSelect,
		IIfcObjectReferenceSelect,
		IIfcResourceObjectSelect	
	{
		#region Constructor
		public readonly Entry<IfcId> Location;
		public readonly Entry<IfcId> Identification;
		public readonly Entry<IfcId> Name;
		
		protected IfcExternalReference(
			IfcDatabase database,
			IfcId id,
			Entry<IfcId> location_1,
			Entry<IfcId> identification_2,
			Entry<IfcId> name_3,
			uint contentHash
		) : base(database, id, contentHash)
		{
			Location = location_1;
			Identification = identification_2;
			Name = name_3;
		}
		#endregion
		
		#region Methods
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// An entry in any state other than Value, or one holding a null id, is skipped.
			if (Location.Data == DataEntry.Value && !Location.Value.IsNull) yield return Location.Value;
			if (Identification.Data == DataEntry.Value && !Identification.Value.IsNull) yield return Identification.Value;
			if (Name.Data == DataEntry.Value && !Name.Value.IsNull) yield return Name.Value;
		}
		#endregion
		
		#region Inverse Attributes
		public IEnumerable<IfcExternalReferenceRelationship> ExternalReferenceForResources
		{
			get
			{
				// Scans every IfcExternalReferenceRelationship in the database and keeps those
				// whose RelatingReference holds this id; the query is lazy, so the scan reruns on
				// each enumeration.
				return
					Database.GetAllEntitiesOfType(IfcClassId.IfcExternalReferenceRelationship)
						.Select(x => (IfcExternalReferenceRelationship)x)
						.Where(
							x =>
							x.RelatingReference.Data == DataEntry.Value &&
							x.RelatingReference.Value == IfcId
						);
			}
		}
		#endregion
	}
}
