using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3 {
	/// Instantiates a mapped source by defining a target transformation of that mapping
	/// and applying it to the location and orientation of the mapping source.
	/// Ifc definition: IfcMappedItem
	/// <para>Attributes:</para><list type="number">
	///  <item><term>MappingSource</term><description>Entry&lt;<see cref="IfcRepresentationMap"/>&gt;</description></item>
	///  <item><term>MappingTarget</term><description>Entry&lt;<see cref="IfcCartesianTransformationOperator"/>&gt;</description></item>
	/// </list>
	public sealed class IfcMappedItem : IfcRepresentationItem {
		/// <summary>
		/// Attribute <b>MappingSource</b> of type Entry&lt;<see cref="IfcRepresentationMap"/>&gt;.
		/// </summary>
		public readonly Entry<IfcId> MappingSource;
		/// <summary>
		/// Attribute <b>MappingTarget</b> of type Entry&lt;<see cref="IfcCartesianTransformationOperator"/>&gt;.
		/// </summary>
		public readonly Entry<IfcId> MappingTarget;
		/// <summary>
		/// Returns <see cref="IfcClassId.IfcMappedItem"/>.
		/// </summary>
		/// <returns>ClasssId of the Type.</returns>
		public override IfcClassId ClassId() {
			return IfcClassId.IfcMappedItem;
		}
		/// <summary>
		/// Constructor.<para/>
		/// Creates a new MappedItem and adds it to the database.
		///
		/// <para>Attributes:</para><list type="number">
		///  <item><term>mappingSource_1</term><description><see cref="MappingSource"/>: Entry&lt;<see cref="IfcRepresentationMap"/>&gt;</description></item>
		///  <item><term>mappingTarget_2</term><description><see cref="MappingTarget"/>: Entry&lt;<see cref="IfcCartesianTransformationOperator"/>&gt;</description></item>
		/// </list>
		/// </summary>
		public IfcMappedItem(IfcDatabase database, IfcId id, Entry<IfcId> mappingSource_1, Entry<IfcId> mappingTarget_2)
			:this(database, id, mappingSource_1, mappingTarget_2, ComputeContentHash(mappingSource_1, mappingTarget_2)) {
			// The public constructor always registers the new instance, including during import
			// and copying; only Spawn checks for an existing equal one first.
			AddToDatabase();
		}

		/// <summary>
		/// Internal constructor.<para/>
		/// </summary>
		private IfcMappedItem(IfcDatabase database, IfcId id, Entry<IfcId> mappingSource_1, Entry<IfcId> mappingTarget_2, uint contentHash)
			:base(database, id, contentHash) {
			MappingSource = mappingSource_1;
			MappingTarget = mappingTarget_2;
		}

		/// <summary>
		/// Static constructor.<para/>
		/// Creates a new or uses an existing MappedItem.
		/// If the database already contains an equal instance it is returned otherwise a new one is created and added to the databse.
		/// 
		/// <para>Attributes:</para><list type="number">
		///  <item><term>mappingSource_1</term><description><see cref="MappingSource"/>: Entry&lt;<see cref="IfcRepresentationMap"/>&gt;</description></item>
		///  <item><term>mappingTarget_2</term><description><see cref="MappingTarget"/>: Entry&lt;<see cref="IfcCartesianTransformationOperator"/>&gt;</description></item>
		/// </list>
		/// </summary>
		public static IfcMappedItem Spawn(IfcDatabase db, Entry<IfcId> mappingSource_1, Entry<IfcId> mappingTarget_2) {
			uint contenHash = ComputeContentHash(mappingSource_1, mappingTarget_2);
			// The probe item has no database and a null id and is not registered; it only carries
			// the references and hash for the lookup.
			IEnumerable<IfcId> matches = db.ExistingIfcId(new IfcMappedItem(null, IfcId.Null, mappingSource_1, mappingTarget_2, contenHash));
			if (matches != null) {
				// Among several equal items the lowest id is returned, so Spawn is stable across
				// calls with the same source and target.
				return (IfcMappedItem)db.GetObject(new IfcId(matches.Select(x => x.Id).Min()));
			}
			// The new id is one above the current maximum and must be registered before anything
			// else adds to the database.
			IfcMappedItem o = new IfcMappedItem(db, new IfcId(db.MaxIfcId() + 1), mappingSource_1, mappingTarget_2, contenHash);
			o.AddToDatabase();
			return o;
		}

		/// <summary>
		/// Imports a new IfcMappedItem instance of this class from the given string.
		/// </summary>
		public static (bool success, IfcBase value) TryMappedItemFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data) {
			string currentString; bool success = true;
			currentString = 0 < data.Count ? data[0] : "$";
			// A missing or unreadable field becomes a Null reference; the item is still created
			// and success is false.
			if (!ImportIO.TryFromIfcString(currentString, out Entry<IfcId> mappingSource_1)) { success = false; Messages.Handle(Messages.Type.Error, "IfcMappedItem " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + currentString); mappingSource_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			currentString = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(currentString, out Entry<IfcId> mappingTarget_2)) { success = false; Messages.Handle(Messages.Type.Error, "IfcMappedItem " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + currentString); mappingTarget_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			return (success, new IfcMappedItem(database, id, mappingSource_1, mappingTarget_2));
		}

		/// <summary>
		/// Returns the Step21 string for this entity.
		/// </summary>
		public override string ToString() {
			return ImportIO.ToIfcString(IfcId) + "= IFCMAPPEDITEM("
			+ ImportIO.ToIfcString(MappingSource) + ","
			+ ImportIO.ToIfcString(MappingTarget) + ");";
		}
		/// <summary>
		/// This instance must be executed at the end.<para/>
		/// Returns all Entities which are directly referenced by THIS.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			// Source and target are yielded in attribute order and only when set and non-null.
			if (MappingSource.Data == DataEntry.Value && MappingSource.Value is IfcId refIfcId0 && !refIfcId0.IsNull) yield return MappingSource.Value;
			if (MappingTarget.Data == DataEntry.Value && MappingTarget.Value is IfcId refIfcId1 && !refIfcId1.IsNull) yield return MappingTarget.Value;
		}

		/// <summary>
		/// Adds a copy of THIS instance to the given database.<para/>
		/// Direct references to other data are replaced by their copied equivalent given in the map.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			IfcId newIfcId = SharedExtensions.IfcIdCopy(IfcId, map);
			Entry<IfcId> newMappingSource = MappingSource.IfcIdCopy(map);
			Entry<IfcId> newMappingTarget = MappingTarget.IfcIdCopy(map);
			// The copy refers to the mapped ids of source and target, so those must already be in
			// the map or the copied references will not point at the copies.
			new IfcMappedItem(other, newIfcId, newMappingSource, newMappingTarget);
		}
		/// <summary>
		/// Returns if the instances has the same data and the same references to other such.<para/>
		/// The function does not check the global ID.
		/// </summary>
		public override bool SameData(IIfcBase item) {
			return SameContent(item);
		}
		/// <summary>
		/// Returns if the instances has the same data and the same references to other instances.<para/>
		/// The function does not check if the instances belong to the same database or have the same ID.
		/// </summary>
		public override bool SameContent(IIfcBase item) {
			if (item != null && item is IfcMappedItem cItem) {
				// Equality here compares reference ids only; two items pointing at equal but
				// distinct sources compare unequal, which DeepEquals would accept.
				if (MappingSource == cItem.MappingSource
					&& MappingTarget == cItem.MappingTarget) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Computes a CRC32 from all attributes (except IfcId).
		/// <para/>Attributes : <see cref="IfcRepresentationMap"/>, <see cref="IfcCartesianTransformationOperator"/>
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> mappingSource_1, Entry<IfcId> mappingTarget_2) {
			Crc32 crc = new Crc32();
			ImportIO.Add(crc, mappingSource_1);
			ImportIO.Add(crc, mappingTarget_2);
			// Source is hashed before target; swapping them gives a different checksum, so the
			// order must match the field order.
			return crc.Inverse;
		}
		/// <summary>
		/// Returns ids of all meta entities to this entity.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() {
			return Enumerable.Empty<IfcId>();
		}
		/// <summary>
		/// Compute the deep hash.
		/// </summary>
		/// <returns>A CRC32 from all attributes (except IfcId), also those of direct references and the assoziated meta instances and of their direct referenced instances. Reference Cycles ignored.</returns>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			Crc32 crc = new Crc32();
			ImportDeepComparison.AddDeepHash(crc, Database, MappingSource, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, MappingTarget, addOns);
			List<IfcId> hasAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> hasAddOnsOut) ? hasAddOnsOut : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, hasAddOns, addOns, true));
			return crc.Inverse;
		}
		/// <summary>
		/// Compares this instance, including references to other instances with reference cycle detection, with the other instance for equality.
		/// </summary>
		/// <param name="thisAddOns">The hasAddOn list of this instance.</param>
		/// <param name="item">An instance which can be cast into the type of this instance.</param>
		/// <param name="itemAddOns">The hasAddOn list of the other instance.</param>
		/// <param name="callAsAddOn">This instance is a MetaAddOn and this function is called by the referenced instance.</param>
		/// <returns>True if this instance is equal to the other.</returns>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if (item == null) return false;
			if (item is not IfcMappedItem cItem) return false;
			// Source and target are compared by content across both databases, so items from
			// different models can be equal despite different ids.
			if (!ImportDeepComparison.DeepEquals(Database, MappingSource, thisAddOns, cItem.Database, cItem.MappingSource, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, MappingTarget, thisAddOns, cItem.Database, cItem.MappingTarget, itemAddOns)) return false;
			List<IfcId> thisHasAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisHasAddOnsOut) ? thisHasAddOnsOut : null;
			List<IfcId> itemHasAddOns = itemAddOns != null && itemAddOns.TryGetValue(cItem.IfcId, out List<IfcId> itemHasAddOnsOut) ? itemHasAddOnsOut : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisHasAddOns, thisAddOns, cItem.Database, itemHasAddOns, itemAddOns, true);
		}
	}
}
