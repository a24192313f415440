using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Numerics;
using Obtevia;

namespace NotIfc.Ifc4x3Add2 {

	/// <summary>
	/// Abstract base class for all IFC-schema objects.
	/// The subclasses are generated from the schema.
	/// </summary>
	public abstract class IfcBase : IIfcBase, System.IEquatable<IIfcBase> {
		/// <summary>
		/// Unique identifier (identity) of this (sub)class instance. 
		/// Together with <see cref="ClassId"/> it forms the unique identity for a database object
		/// </summary>
		public readonly IfcId IfcId;
		/// <summary>
		/// Pointer back to the database to which the entity belongs.
		/// </summary>
		public readonly IfcDatabase Database;
		/// <summary>
		/// Hash code for the content 
		/// </summary>
		public readonly uint ContentHash;

		/// <summary>
		/// get the schema class id
		/// </summary>
		public abstract IfcClassId ClassId();

		/// <summary>
		/// Enumerates all ids of items referenced that are from following the attributes (not those that are in the type)
		/// </summary>
		public abstract IEnumerable<IfcId> ReferencedIfcIds();
		/// <summary>
		/// Make a copy of this item to another database, updating the references using the map
		/// </summary>
		public abstract void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other);
		/// <summary>
		/// Determines whether the item has the same data as this item (or data equals ignoring references)
		/// </summary>
		public abstract bool SameData(IIfcBase item);
		/// <summary>
		/// Determines whether the item has the same content as this item (or content equals including references)
		/// </summary>
		public abstract bool SameContent(IIfcBase item);

		/// <summary>
		/// enumerate the addons that uses the item by reference
		/// </summary>		
		public abstract IEnumerable<IfcId> AddOnTo();

		/// <summary>
		/// A hash code that is the combination of all referenced items in the given dictionary, the hash of which is the hash identity of the items (without applying gethashcode of this item)
		/// </summary>
		public abstract uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn);

		/// <summary>
		/// True if equal when using the addons dictionaries instead of the referenced Ids
		/// </summary>
		public abstract bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn);

		/// <inheritdoc/>
		public ushort GetClassNr() => (ushort)ClassId();

		/// <inheritdoc/>
		public IfcId GetIfcId() => IfcId;
		/// <inheritdoc/>
		public QGuid? GetGuid() => (this as IfcRoot)?.GlobalId;

		/// <inheritdoc/>
		public string ToIfcString() => ToString();


		/// <summary>
		/// Constructor for the fields of the abstract base class
		/// </summary>
		protected IfcBase(IfcDatabase db, IfcId ifcId, uint contentHash) { IfcId = ifcId; Database = db; ContentHash = contentHash; }

		/// <summary>
		/// Call when items might have been moved to another database
		/// </summary>
		/// <param name="map">dictionary containing item ids that might be replaced by other ids</param>
		public void Update(Dictionary<IfcId, IfcId> map) {
			if (map.TryGetValue(IfcId, out var newId)) {
				if (IfcId != newId) { 
					throw new System.ArgumentException("Update call on "+ImportIO.ToIfcString(IfcId)+" : "+ToIfcString()+" should not alter IfcId!"); 
				}
			}
			if (ReferencedIfcIds().Any(id => map.ContainsKey(id))) {
				AddCopyTo(map, Database);
			}
		}

		/// <inheritdoc/>
		public uint ContentHashCode() => ContentHash;
		/// <inheritdoc/>
		public bool ContentEquals(IIfcBase item) => SameContent(item);
		/// <inheritdoc/>
		public bool DataEquals(IIfcBase item) => SameData(item);

		/// <inheritdoc/>
		public override int GetHashCode() => IfcId.Id;
		/// <inheritdoc/>
		public override bool Equals(object? item) => (item is IIfcBase iitem) && Equals(iitem);
		/// <inheritdoc/>
		public bool Equals(IIfcBase? item) => (item != null) && (item is IfcBase ibitem) && (IfcId == ibitem.IfcId) && SameData(ibitem);


		/// <summary>
		/// Check whether the database object is of the correct type for <see cref="IIfcInline"/> or not, and call the <see cref="IfcDatabase"/> Add function
		/// </summary>
		protected void AddToDatabase() {
			if (this is IIfcInline) {
				if (IfcId.IsInline) {
					Database.AddObject(this);
				} else {
					throw new System.ArgumentException("Object of type " + ClassId() + " should have an inline (negative) IfcId, but received " + ImportIO.ToIfcString(IfcId));
				}
			} else {
				if (IfcId.IsReference) {
					Database.AddObject(this);
				} else {
					throw new System.ArgumentException("Object of type " + ClassId() + " should have a regular (positive) IfcId, but received " + ImportIO.ToIfcString(IfcId));
				}
			}
		}
	}
}
