/*
 * Abstract base for resources that adds two id references, Identification and LongDescription, to
 * the fields of IfcObject. Derived types pass a precomputed content hash through the constructor,
 * and ReferencedIfcIds adds the two new references after the inherited ones. ResourceOf finds
 * assignment relationships that point at this resource by scanning the database.
 */
#pragma warning disable CA1051, CA1707, CS1591, CS3016

using Obtevia; // QReal
using System; // IEquatable
using System.Collections.Generic; // IEnumerable
using System.Linq; // Linq

namespace NotIfc.Ifc4x3Add2
{
	public abstract class IfcResource : IfcObject, IIfcResourceSelect, IIfcBase
	{
		public readonly Entry<IfcId> Identification;
		public readonly Entry<IfcId> LongDescription;

		protected IfcResource(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> longDescription_7, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, contentHash)
		{
			Identification  = identification_6;
			LongDescription = longDescription_7;
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// The inherited references come first; after them, each new field is yielded only when
			// it holds a value that is not a Null id.
			foreach (var id in base.ReferencedIfcIds()) yield return id;
			if (Identification.Data  == DataEntry.Value && !( Identification.Value.IsNull)) yield return  Identification.Value;
			if (LongDescription.Data == DataEntry.Value && !(LongDescription.Value.IsNull)) yield return LongDescription.Value;
		}

		public IEnumerable<IfcRelAssignsToResource> ResourceOf
		{
			get
			{
				// Each enumeration scans every IfcRelAssignsToResource, keeping those whose
				// RelatingResource holds this id.
				return Database.GetAllEntitiesOfType(IfcClassId.IfcRelAssignsToResource).Select(x => (IfcRelAssignsToResource)x).Where(x => x.RelatingResource.Data == DataEntry.Value && x.RelatingResource.Value == IfcId);
			}
		}
	}
}
#pragma warning restore CA1051, CA1707, CS1591, CS3016
