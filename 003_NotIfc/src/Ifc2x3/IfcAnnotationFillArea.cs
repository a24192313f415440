/*
 * Holds a fill area in an IfcDatabase, defined by one outer boundary reference and a set of inner
 * boundary references. Spawn reuses an existing entity with matching content before allocating a
 * new id. The public constructor, used by the parser and AddCopyTo, hashes and registers at once.
 * ReferencedIfcIds lists both boundary fields, and the content hash, SameContent, DeepHash and
 * DeepEquals all handle InnerBoundaries through the ExpressSet helpers.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.Contracts;
using System.Linq;
using Obtevia;
namespace NotIfc.Ifc2x3 {
	/// <summary>
	/// TYPE IfcAnnotationFillArea = ENTITY
	///	SUBTYPE OF (IfcGeometricRepresentationItem);
	/// </summary>
	public sealed class IfcAnnotationFillArea : IfcGeometricRepresentationItem {
		public override IfcClassId ClassId() { return IfcClassId.IfcAnnotationFillArea; }
		/// <summary>
		/// Read Value only when Data is DataEntry.Value and the id is not null, as ReferencedIfcIds
		/// does.
		/// </summary>
		public readonly Entry<IfcId> OuterBoundary;
		/// <summary>
		/// Value can be null even when Data is DataEntry.Value, so readers here test both.
		/// </summary>
		public readonly Entry<ReadOnlyCollection<IfcId>> InnerBoundaries;

		/// <param name="database">The database to which this object belongs.</param>
		public IfcAnnotationFillArea( IfcDatabase database
			, IfcId id
			, Entry<IfcId> outerBoundary_1
			, Entry<ReadOnlyCollection<IfcId>> innerBoundaries_2
			) : this( database
				, id
				, outerBoundary_1
				, innerBoundaries_2
				, ComputeContentHash(outerBoundary_1, innerBoundaries_2)
				) {
			AddToDatabase();
		}
		
		/// <summary>
		/// Stores both fields but does not register the object; Spawn relies on that for its probe
		/// and for the explicit AddToDatabase call.
		/// </summary>
		private IfcAnnotationFillArea( IfcDatabase database
			, IfcId id
			, Entry<IfcId> outerBoundary_1
			, Entry<ReadOnlyCollection<IfcId>> innerBoundaries_2

			, uint contentHash 
			) : base( database
				, id
				, contentHash
				) {
			this.OuterBoundary = outerBoundary_1;
			this.InnerBoundaries = innerBoundaries_2;
		}
		
		public static IfcAnnotationFillArea Spawn(IfcDatabase db
			, Entry<IfcId> outerBoundary_1
			, Entry<ReadOnlyCollection<IfcId>> innerBoundaries_2
			) {
			#region Search for an identical one in the database
			// The content hash is computed once and reused for both the probe and any new object.
			uint contentHash = ComputeContentHash(outerBoundary_1, innerBoundaries_2);
			// The probe has a null database and IfcId.Null and is never added; it only serves the
			// ExistingIfcId lookup.
			var identicalIfcIds = db.ExistingIfcId(new IfcAnnotationFillArea(
				  null
				, IfcId.Null
				, outerBoundary_1
				, innerBoundaries_2
				, contentHash));
			// With several matches the lowest id wins, e.g. matches #30 and #7 give #7.
			if (identicalIfcIds != null) {
				// The database already has an identical object but maybe a distinct IfcId.
				// We'll return the object with the lowest IfcId.
				return (IfcAnnotationFillArea)db.GetObject(
					new IfcId(identicalIfcIds.Select(x => x.Id).Min()));
			}
			#endregion
			// Create a new one otherwise :
			var ret = new IfcAnnotationFillArea(db
				, new IfcId(db.MaxIfcId() + 1)
				, outerBoundary_1
				, innerBoundaries_2
				, contentHash
				);
			// The private constructor does not register, so this call is what enters the new
			// object into db.
			ret.AddToDatabase();
			return ret;
		}
			
		/// <summary>
		/// Reads OuterBoundary from index 0 and InnerBoundaries from index 1; a missing attribute
		/// is read as "$", and a failed parse becomes a null entry.
		/// </summary>
		public static (bool, IfcBase) TryAnnotationFillAreaFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
			bool success = true;
			string s;
			s = 0 < data.Count ? data[0] : "$"; // OuterBoundary
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> outerBoundary_1)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcAnnotationFillArea " + id.ToIfcString() + " : Cannot parse " + "Entry<IfcId>" + " from " + s);
				outerBoundary_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = 1 < data.Count ? data[1] : "$"; // InnerBoundaries
			if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> innerBoundaries_2)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcAnnotationFillArea " + id.ToIfcString() + " : Cannot parse " + "Entry<ReadOnlyCollection<IfcId>>" + " from " + s);
				innerBoundaries_2 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			// The object is built and registered even when success is false.
			return (success, new IfcAnnotationFillArea(database
				, id
				, outerBoundary_1
				, innerBoundaries_2
				));
		}
		
		public override string ToString() {
			return this.IfcId.ToIfcString() + "= IFCANNOTATIONFILLAREA("
				 + ImportIO.ToIfcString(OuterBoundary) + ","
				 + ImportIO.ToIfcString(InnerBoundaries) + ");";
		}
		
		/// <summary>
		/// Yields the outer boundary first, then each non-null inner boundary; e.g. outer #5 and
		/// inner #7, Null, #9 yield 5, 7, 9. The base class is not consulted.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			if (OuterBoundary.Data == DataEntry.Value) {
				var ifcId = OuterBoundary.Value;
				if(!ifcId.IsNull) yield return OuterBoundary.Value; 
			}
			if(InnerBoundaries.Data == DataEntry.Value && InnerBoundaries.Value != null)
				foreach(var id in InnerBoundaries.Value.Where(id => false == id.IsNull)) yield return id;
		}

		/// <summary>
		/// Both references are translated through map, and the public constructor registers the
		/// copy in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			var id = SharedExtensions.IfcIdCopy(this.IfcId, map);
			var outerBoundary_1 = ImportExtensions.IfcIdCopy(OuterBoundary, map);
			var innerBoundaries_2 = ImportExtensions.IfcIdCopy(InnerBoundaries, map);

			var cpy = new IfcAnnotationFillArea(other, id
				, outerBoundary_1
				, innerBoundaries_2
				);
		}

		/// <summary>
		/// There is no GlobalId, so equal data is equal content.
		/// </summary>
		public override bool SameData(IIfcBase item) {
			return SameContent(item);
		}

		/// <summary>
		/// InnerBoundaries are compared with ContentEqualsExpressSet, matching the AddExpressSet
		/// call in the hash.
		/// </summary>
		public override bool SameContent(IIfcBase item) {
			if (item is null) return false;
			if (item is IfcAnnotationFillArea other) {
				return
					OuterBoundary == other.OuterBoundary
					&& InnerBoundaries.ContentEqualsExpressSet(other.InnerBoundaries);
			}
			return false;
		}
		
		private static uint ComputeContentHash(
			  Entry<IfcId> outerBoundary_1
			, Entry<ReadOnlyCollection<IfcId>> innerBoundaries_2
			) {
			Crc32 hashCreator = new Crc32();
			ImportIO.Add(hashCreator, outerBoundary_1);
			ImportExtensions.AddExpressSet(hashCreator, innerBoundaries_2);
			return hashCreator.Inverse;
		}
		#region AddOn Code
		/// <summary>
		/// A fill area is never attached as an add-on to another entity.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

		/// <summary>
		/// Hashes the outer boundary, then the inner boundary set, then the add-ons registered
		/// under this IfcId; a null map passes a null list.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			Crc32 hashCreator = new Crc32();
			
			ImportDeepComparison.AddDeepHash(hashCreator, Database, OuterBoundary, addOns);
			ImportDeepComparison.AddDeepHashExpressSet(hashCreator, Database, InnerBoundaries, addOns);

			List<IfcId> thisSubAddOns = null;
			if (addOns != null) { 
				if (addOns.TryGetValue(this.IfcId, out var v)) thisSubAddOns = v;
			}
			hashCreator.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisSubAddOns, addOns, true));
			return hashCreator.Inverse;

		}

		/// <summary>
		/// Stops at the first boundary mismatch and then compares the add-on sets registered under
		/// each side's IfcId.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if(item is null) return false;
			if (!(item is IfcAnnotationFillArea other)) return false;
			if (!ImportDeepComparison.DeepEquals(this.Database, OuterBoundary, thisAddOns, other.Database, other.OuterBoundary, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEqualsExpressSet(this.Database, InnerBoundaries, thisAddOns, other.Database, other.InnerBoundaries, itemAddOns)) return false;
			List<IfcId> thisSubAddOns = null;
			if (thisAddOns != null) {
				if (thisAddOns.TryGetValue(this.IfcId, out var v)) thisSubAddOns = v;
			}
			List<IfcId> otherSubAddOns = null;
			if (itemAddOns != null) {
				if (itemAddOns.TryGetValue(other.IfcId, out var v)) otherSubAddOns = v;
			}
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisSubAddOns, thisAddOns, other.Database, otherSubAddOns, itemAddOns, true);
		}
		#endregion
	} // IfcAnnotationFillArea
} // Ifc2x3
