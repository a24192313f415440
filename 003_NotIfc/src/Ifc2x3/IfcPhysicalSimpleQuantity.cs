/*
 * Adds a Unit reference on top of the physical quantity base and extends the reference walk with
 * it.
 */
using System.Collections.Generic;

namespace NotIfc.Ifc2x3
{
	public abstract class IfcPhysicalSimpleQuantity : IfcPhysicalQuantity
	{
		public readonly Entry<IfcId> Unit;
		protected IfcPhysicalSimpleQuantity(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> unit_3, uint contentHash) :
			base( database, id, name_1, description_2, contentHash )
		{
			this.Unit = unit_3;
		}
		/// <summary>
		/// Yields the base references first, then Unit when it holds a non-null id.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var id in base.ReferencedIfcIds())
				yield return id;
			if (this.Unit.Data == DataEntry.Value )
			{
				var id = this.Unit.Value;
				if (!id.IsNull)
					yield return this.Unit.Value;
			}
		}
	}
}
