using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
	/// <summary>
	/// &lt;a href="http://www.buildingsmart-tech.org/ifc/IFC2x3/TC1/html/ifcrepresentationresource/lexical/ifctopologicalrepresentationitem.htm"&gt;
	/// 
	///             IfcTopologicalRepresentationItem.
	///             
	///             Abstract supertype of the topological representation items.
	/// 
	/// ENTITY IfcTopologicalRepresentationItem
	///   SUBTYPE OF (IfcRepresentationItem);
	/// END_ENTITY;
	///          /a>
	/// </summary>
	public abstract partial class IfcTopologicalRepresentationItem : IfcRepresentationItem
	{

		/// <summary>
		/// The base class has no attributes of its own; subclasses pass in their content hash.
		/// </summary>
		protected IfcTopologicalRepresentationItem(IfcDatabase database, IfcId id, uint contentHash)
			:base(database, id, contentHash)
		{

		}

		#region Referenced

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// The item has no references of its own, so subclasses must add any references they
			// hold.
			return Enumerable.Empty<IfcId>();
		}

		#endregion

	}
}
