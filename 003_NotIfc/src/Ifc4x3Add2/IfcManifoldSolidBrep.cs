using System.Collections.Generic;
using Obtevia;
namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
	/// Base for manifold solid boundary representations; it holds only the reference to the outer
	/// shell, and subclasses supply the class id and the file format.
	/// </summary>
	public abstract class IfcManifoldSolidBrep : IfcSolidModel
	{
		/// <summary>United outer boundary of the faceted or advanced brep defining the manifold solid. SELF\IfcManifoldSolidBrep.Outer.
		/// </summary>
		public readonly Entry<IfcId> Outer; // : IfcClosedShell;
   
		#region constructor
		protected IfcManifoldSolidBrep(IfcDatabase database, IfcId id,
		                          Entry<IfcId> outer_1,
		                          uint contentHash)
			: base(database, id, contentHash)
		{ 
			Outer = outer_1;
		}
		#endregion

		/// <summary>Returns the Ifc ids that this object uses in itself.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() 
		{
			// Yields only the outer shell, and only when it is set and not null; no supertype
			// references are included.
			if (Outer.Data == DataEntry.Value) { var rid = Outer.Value; if (!rid.IsNull) { yield return Outer.Value; } }
		}
 
    }
}
