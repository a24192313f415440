/*
 * Serves as the base for physical quantities. It holds the Name and Description references shared
 * by its subclasses, yields them as references, and finds the complex quantities that list this
 * one.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
	public abstract class IfcPhysicalQuantity : IfcBase
	{
		public readonly Entry<IfcId> Name;
		public readonly Entry<IfcId> Description;
		protected IfcPhysicalQuantity(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, uint contentHash) :
			base( database, id, contentHash )
		{
			this.Name = name_1;
			this.Description = description_2;
		}
		/// <summary>
		/// Yields Name, then Description, skipping entries without a value and null ids; subclasses
		/// call this first and then append their own references.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			if (this.Name.Data == DataEntry.Value )
			{
				var id = this.Name.Value;
				if (!id.IsNull)
					yield return this.Name.Value;
			}
			if (this.Description.Data == DataEntry.Value )
			{
				var id = this.Description.Value;
				if (!id.IsNull)
					yield return this.Description.Value;
			}
		}
		/// <summary>
		/// Scans every IfcPhysicalComplexQuantity in Database on each enumeration, lazily. It keeps
		/// those whose HasQuantities has a non-null value that contains this IfcId.
		/// </summary>
		public IEnumerable<IfcPhysicalComplexQuantity> PartOfComplex
		{
			get { return Database.GetAllEntitiesOfType( IfcClassId.IfcPhysicalComplexQuantity ).Select( x => (IfcPhysicalComplexQuantity)x ).Where( x => x.HasQuantities.Data == DataEntry.Value && x.HasQuantities.Value != null && x.HasQuantities.Value.Contains(this.IfcId) ); }
		}
	}
}
