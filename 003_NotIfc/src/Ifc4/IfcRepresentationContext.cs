using System;
using System.Collections.Generic;
using System.Linq;
namespace NotIfc.Ifc4
{
	/// <summary>
	/// Specifies the context, for which representations apply, i.e. a model, 
	/// including its dimensional extend, scale and precision
	/// </summary>
	public abstract class IfcRepresentationContext : IfcBase
	{
		// ---------- ATTRIBUTES - Declarations ----------

		public readonly Entry<IfcId> ContextIdentifier; 

		// The context identifying the geometric model, i.e. 'Model', 'Building Model', 'Plot Model'

		public readonly Entry<IfcId> ContextType; 

		// The Section of the model being worked upon, i.e. 'Plan', 'Elevation', ...

		// ---------- CONSTRUCTOR ----------

		protected IfcRepresentationContext(IfcDatabase database, IfcId id, Entry<IfcId> contextIdentifier_1, Entry<IfcId> contextType_2, UInt32 contentHash)
			: base(database, id, contentHash)
		{
			// Both entries are stored as given; ReferencedIfcIds later skips entries that are not
			// Value or that hold a null id.
			ContextIdentifier = contextIdentifier_1;
			ContextType = contextType_2;
		}

		// ---------- DEPENDENCIES ----------

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{

			// Same rule as elsewhere: report an id only when Data is Value and the id is not null.
			if (ContextIdentifier.Data == DataEntry.Value)
			{
				var data = ContextIdentifier.Value;
				if (!data.IsNull)
					yield return ContextIdentifier.Value;
			}


			if (ContextType.Data == DataEntry.Value)
			{
				var data = ContextType.Value;
				if (!data.IsNull)
					yield return ContextType.Value;
			}


		}

		// ---------- DEPENDENCY - INVERSE ATTRIBUTES ----------

		/// <summary>
		/// Inverse: list of representation belonging to this context
		/// </summary>
		public IEnumerable<IfcRepresentation> RepresentationsInContext =>
			Database.GetAllEntitiesOfType(IfcClassId.IfcRepresentation).Select(x => (IfcRepresentation)x)
			.Where(x => x.ContextOfItems.Data == DataEntry.Value && x.ContextOfItems.Value == IfcId);

		
	}
}
