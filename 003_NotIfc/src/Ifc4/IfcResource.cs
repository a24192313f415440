using System;
using System.Collections.Generic;
using System.Linq;
namespace NotIfc.Ifc4
{
	/// <summary>
	/// Resources are productive entities that will be consumed as a function of the passage of time 
	/// or based on effort, or provide a provision to cover costs that are incurred. They are frequently used in project management and cost estimation
	/// </summary>
	public abstract class IfcResource : IfcObject, IIfcResourceSelect
	{
		// ---------- ATTRIBUTES - Declarations ----------

		public readonly Entry<IfcId> Identification; 

		// Reference to the source resource catalogue in which this resource is defined

		public readonly Entry<IfcId> LongDescription; 

		// Detailed description of the resource

		// ---------- CONSTRUCTOR ----------

		protected IfcResource(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> longDescription_7, UInt32 contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, contentHash)
		{
			// The base attributes are set by the IfcObject constructor before these two are
			// assigned.
			Identification = identification_6;
			LongDescription = longDescription_7;
		}

		// ---------- DEPENDENCIES ----------

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Base references come first, so callers see inherited attributes before
			// Identification and LongDescription.
			foreach (var item1 in base.ReferencedIfcIds())
				yield return item1;

			// Each attribute is reported only when its Data is Value and its id is not null,
			// matching the base class rule.
			if (Identification.Data == DataEntry.Value)
			{
				var data = Identification.Value;
				if (!data.IsNull)
					yield return Identification.Value;
			}


			if (LongDescription.Data == DataEntry.Value)
			{
				var data = LongDescription.Value;
				if (!data.IsNull)
					yield return LongDescription.Value;
			}


		}

		// ---------- DEPENDENCY - INVERSE ATTRIBUTES ----------

		/// <summary>
		/// Inverse: Set of resource assignments to products.
		/// </summary>
		public IEnumerable<IfcRelAssignsToResource> ResourceOf =>
			Database.GetAllEntitiesOfType(IfcClassId.IfcRelAssignsToResource).Select(x => (IfcRelAssignsToResource)x)
			.Where(x => x.RelatingResource.Data == DataEntry.Value && x.RelatingResource.Value == IfcId);

		
	}
}
