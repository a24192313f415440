/*
 * Abstract type-object level between IfcElementType and concrete component types; it stores
 * nothing itself and forwards every constructor value, plus the caller's content hash, to
 * IfcElementType.
 */
namespace NotIfc.Ifc4x3Add2 {
	public abstract class IfcElementComponentType : IfcElementType {
		/// <summary>
		/// Protected, so it can only run through a subclass constructor, which must supply the
		/// content hash because nothing here computes one.
		/// </summary>
		protected IfcElementComponentType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash) {}

		#region IfcElementComponentType
		#endregion
		#region IfcTypeProduct
		#endregion
		#region IfcElementType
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
		
		/// <summary>
		/// Returns the base sequence unchanged, so ElementType and the other inherited references
		/// are reported by IfcElementType and its ancestors, not here.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() {
			foreach( IfcId ifcId in base.ReferencedIfcIds() ) yield return ifcId;
			#region IfcElementComponentType
			#endregion
			#region IfcTypeProduct
			#endregion
			#region IfcElementType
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
	}
}
