/*
 * Abstract base that holds the name, description and representation-list attributes of product
 * representations. The constructor sets them once, and subclasses read them to hash, compare and
 * copy.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;
using System.Runtime.CompilerServices;
using System.Collections;

namespace NotIfc.Ifc4
{
    public abstract class IfcProductRepresentation : IfcBase
	{ 
		public readonly Entry<IfcId> Name;
		public readonly Entry<IfcId> Description;
		public readonly Entry<ReadOnlyCollection<IfcId>> Representations;
		protected IfcProductRepresentation(IfcDatabase database, IfcId id, Entry<IfcId> name_1 , Entry<IfcId> description_2 , Entry<ReadOnlyCollection<IfcId>> representations_3, uint contentHash) : base(database, id, contentHash)
		{ 
			this.Name = name_1; 
			this.Description = description_2; 
			this.Representations = representations_3; 
		}

		/// <summary>
		/// Yields the set, non-null ids in order: Name, then Description, then each non-null id in
		/// Representations. An unset entry or a null list yields nothing.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			{ if(Name.Data == DataEntry.Value) {var x = this.Name.Value; if (!x.IsNull) { yield return this.Name.Value; }} }
			{ if(Description.Data == DataEntry.Value) {var x = this.Description.Value; if (!x.IsNull) { yield return this.Description.Value; }} }
			{ if(Representations.Data == DataEntry.Value && Representations.Value != null) { foreach(var i in Representations.Value.Where(id => !id.IsNull)) { yield return i; } } }
		}
	}
}
