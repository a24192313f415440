/*
 * Abstract step in the element hierarchy that adds no attributes of its own: the constructor
 * passes every argument, including a content hash computed by the concrete subclass, straight to
 * IfcElement, and reference enumeration defers wholly to the base.
 */
namespace NotIfc.Ifc4x3Add2 {
	public abstract class IfcElementComponent : IfcElement {
		protected IfcElementComponent(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash) {}

		#region IfcElementComponent
		#endregion
		#region IfcProduct
		#endregion
		#region IfcRoot
		#endregion
		#region IfcObjectDefinition
		#endregion
		#region IfcObject
		#endregion
		#region IfcEntity
		
		/// <summary>
		/// Yields exactly the ids IfcElement reports, in the same order, because this level stores
		/// no references.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() {
			foreach( IfcId ifcId in base.ReferencedIfcIds() ) yield return ifcId;
			#region IfcElementComponent
			#endregion
			#region IfcProduct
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
