/*
 * Abstract layer between IfcSpatialElement and the external spatial element types; it passes all
 * the attributes and the content hash straight to its base.
 */
using System.Collections.Generic;

namespace NotIfc.Ifc4x3Add2
{
	public abstract class IfcExternalSpatialStructureElement : IfcSpatialElement
	{
		protected IfcExternalSpatialStructureElement(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, contentHash)
		{
			
		}

		/// <summary>
		/// Adds no references of its own beyond those of the base.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (IfcId x in base.ReferencedIfcIds())
				yield return x;
		}
		
	}
}
