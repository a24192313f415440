/*
 * Abstract type-object level that adds one optional reference, ElementType, to IfcTypeProduct and
 * reports it in reference enumeration.
 */
namespace NotIfc.Ifc4x3Add2 {
	public abstract class IfcElementType : IfcTypeProduct {
		/// <summary>
		/// Stored as given; no hash is computed here, since the content hash arrives ready-made
		/// from the subclass.
		/// </summary>
		public readonly   Entry<IfcId> ElementType;
		/// <summary>
		/// Forwards the other values and the hash to IfcTypeProduct before setting ElementType.
		/// </summary>
		protected IfcElementType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, contentHash) {
			ElementType = elementType_9;
		}

		#region IfcElementType
		#endregion
		#region IfcTypeProduct
		#endregion
		#region IfcProduct
		#endregion
		#region IfcTypeObject
		#endregion
		#region IfcRoot
		#endregion
		#region IfcObjectDefinition
		#endregion
		#region IfcObject
		#endregion
		#region IfcEntity
		
		public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() {
			foreach( IfcId ifcId in base.ReferencedIfcIds() ) yield return ifcId;
			#region IfcElementType
			// Appended after all base references and only when the entry holds a value whose id is
			// not null, so absent or null attributes add nothing.
			if( ElementType.Data == DataEntry.Value && !ElementType.Value.IsNull ) yield return ElementType.Value;
			#endregion
			#region IfcTypeProduct
			#endregion
			#region IfcProduct
			#endregion
			#region IfcTypeObject
			#endregion
			#region IfcRoot
			#endregion
			#region IfcObjectDefinition
			#endregion
			#region IfcObject
			#endregion
			#region IfcEntity
			#endregion
			yield break;
		}
		#endregion
	}
}
