using System;
using System.Collections.Generic;
using Obtevia;

namespace NotIfc.Ifc4
{
	/// <summary>
	/// Spatial elements which are not parts of the project structure. E.g. the fire compartment an element is fixed to is usually not part of the spatial decomposition of the building project.
	/// </summary>
	public abstract class IfcExternalSpatialStructureElement : IfcSpatialElement
	{
		/// <summary>
		/// The content hash is computed by the concrete subclass and passed up the chain of
		/// constructors unchanged.
		/// </summary>
		protected IfcExternalSpatialStructureElement(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, UInt32 contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, contentHash)
		{
		}

		/// <summary>
		/// No attributes are added at this level, so the referenced ids are exactly those of the
		/// base spatial element.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}
	}
}
