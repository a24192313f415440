/*
 * Represents an annotation curve occurrence in an IfcDatabase, made of an Item reference, a set of
 * Styles and a Name. Spawn looks for an existing entity with the same content before allocating a
 * new id, so the content hash and SameContent decide identity. The class is not sealed and has a
 * protected hash-taking constructor, but SameContent and DeepEquals both demand the exact class
 * id. AddOnTo makes the occurrence an add-on of its Item, which is why the deep hash and deep
 * comparison leave Item out when called as an add-on.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.Contracts;
using System.Linq;
using Obtevia;
namespace NotIfc.Ifc2x3 {
	/// <summary>
	/// TYPE IfcAnnotationCurveOccurrence = ENTITY
	///	SUBTYPE OF (IfcAnnotationOccurrence, IfcDraughtingCalloutElement);
	/// </summary>
	public class IfcAnnotationCurveOccurrence : IfcAnnotationOccurrence, IIfcDraughtingCalloutElement {
		public override IfcClassId ClassId() { return IfcClassId.IfcAnnotationCurveOccurrence; }

		/// <param name="database">The database to which this object belongs.</param>
		public IfcAnnotationCurveOccurrence( IfcDatabase database
			, IfcId id
			, Entry<IfcId> item_1
			, Entry<ReadOnlyCollection<IfcId>> styles_2
			, Entry<IfcId> name_3
			) : this( database
				, id
				, item_1
				, styles_2
				, name_3
				, ComputeContentHash(item_1, styles_2, name_3)
				) {
			// The parser and AddCopyTo register objects here. Spawn uses the protected constructor
			// and registers by itself.
			AddToDatabase();
		}
		
		/// <summary>
		/// Does not register the object, so Spawn can build an unregistered probe. Being protected,
		/// it is also open to derived classes, which pass their own hash.
		/// </summary>
		protected IfcAnnotationCurveOccurrence( IfcDatabase database
			, IfcId id
			, Entry<IfcId> item_1
			, Entry<ReadOnlyCollection<IfcId>> styles_2
			, Entry<IfcId> name_3

			, uint contentHash 
			) : base( database
				, id
				, item_1
				, styles_2
				, name_3
				, contentHash
				) {
		}
		
		public static IfcAnnotationCurveOccurrence Spawn(IfcDatabase db
			, Entry<IfcId> item_1
			, Entry<ReadOnlyCollection<IfcId>> styles_2
			, Entry<IfcId> name_3
			) {
			#region Search for an identical one in the database
			// The hash is computed once and reused for both the probe and, if no match is found,
			// the new object.
			uint contentHash = ComputeContentHash(item_1, styles_2, name_3);
			// The probe has a null database and IfcId.Null and is never added anywhere; it is
			// built only to be passed to ExistingIfcId.
			var identicalIfcIds = db.ExistingIfcId(new IfcAnnotationCurveOccurrence(
				  null
				, IfcId.Null
				, item_1
				, styles_2
				, name_3
				, contentHash));
			// With several matches the lowest id wins, e.g. matches #40 and #12 return the object
			// at #12.
			if (identicalIfcIds != null) {
				// The database already has an identical object but maybe a distinct IfcId.
				// We'll return the object with the lowest IfcId.
				return (IfcAnnotationCurveOccurrence)db.GetObject(
					new IfcId(identicalIfcIds.Select(x => x.Id).Min()));
			}
			#endregion
			// Create a new one otherwise :
			var ret = new IfcAnnotationCurveOccurrence(db
				, new IfcId(db.MaxIfcId() + 1)
				, item_1
				, styles_2
				, name_3
				, contentHash
				);
			// The protected constructor does not register, so without this call the returned
			// object would be missing from db.
			ret.AddToDatabase();
			return ret;
		}
			
		/// <summary>
		/// Reading starts at index 0 (Item, Styles, Name), and a missing trailing attribute is read
		/// as "$".
		/// </summary>
		public static (bool, IfcBase) TryAnnotationCurveOccurrenceFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
			bool success = true;
			string s;
			s = 0 < data.Count ? data[0] : "$"; // Item
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> item_1)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcAnnotationCurveOccurrence " + id.ToIfcString() + " : Cannot parse " + "Entry<IfcId>" + " from " + s);
				item_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = 1 < data.Count ? data[1] : "$"; // Styles
			if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> styles_2)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcAnnotationCurveOccurrence " + id.ToIfcString() + " : Cannot parse " + "Entry<ReadOnlyCollection<IfcId>>" + " from " + s);
				// A failed Styles parse falls back to a null entry holding the empty collection,
				// not a null reference.
				styles_2 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			s = 2 < data.Count ? data[2] : "$"; // Name
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcAnnotationCurveOccurrence " + id.ToIfcString() + " : Cannot parse " + "Entry<IfcId>" + " from " + s);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			// The object is built and registered whatever success says.
			return (success, new IfcAnnotationCurveOccurrence(database
				, id
				, item_1
				, styles_2
				, name_3
				));
		}
		
		/// <summary>
		/// The attribute order must match the indexes the parser reads.
		/// </summary>
		public override string ToString() {
			return this.IfcId.ToIfcString() + "= IFCANNOTATIONCURVEOCCURRENCE("
				 + ImportIO.ToIfcString(Item) + ","
				 + ImportIO.ToIfcString(Styles) + ","
				 + ImportIO.SelectToIfcString(Name, Database) + ");";
		}
		
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			return base.ReferencedIfcIds();
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			var id = SharedExtensions.IfcIdCopy(this.IfcId, map);
			var item_1 = ImportExtensions.IfcIdCopy(Item, map);
			var styles_2 = ImportExtensions.IfcIdCopy(Styles, map);
			var name_3 = ImportExtensions.IfcIdCopy(Name, map);

			var cpy = new IfcAnnotationCurveOccurrence(other, id
				, item_1
				, styles_2
				, name_3
				);
		}

		/// <summary>
		/// This entity has no GlobalId, so equal data is the same as equal content.
		/// </summary>
		public override bool SameData(IIfcBase item) {
			return SameContent(item);
		}

		/// <summary>
		/// The exact class-id test stops a derived-class instance, which passes the is test, from
		/// matching. Styles are compared with ContentEqualsExpressSet rather than ==.
		/// </summary>
		public override bool SameContent(IIfcBase item) {
			if (item is null) return false;
			if (item is IfcAnnotationCurveOccurrence other) {
				return
					IfcClassId.IfcAnnotationCurveOccurrence == other.ClassId()
					&& Item == other.Item
					&& Styles.ContentEqualsExpressSet(other.Styles)
					&& Name == other.Name;
			}
			return false;
		}
		
		private static uint ComputeContentHash(
			  Entry<IfcId> item_1
			, Entry<ReadOnlyCollection<IfcId>> styles_2
			, Entry<IfcId> name_3
			) {
			// Styles are hashed with AddExpressSet, the counterpart of the ContentEqualsExpressSet
			// comparison in SameContent.
			Crc32 hashCreator = new Crc32();
			ImportIO.Add(hashCreator, item_1);
			ImportExtensions.AddExpressSet(hashCreator, styles_2);
			ImportIO.Add(hashCreator, name_3);
			return hashCreator.Inverse;
		}
		#region AddOn Code
		/// <summary>
		/// Yields Item only when it is set and non-null; otherwise the occurrence is an add-on to
		/// nothing.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() {
			if (Item.Data == DataEntry.Value) {
				var ifcId = Item.Value;
				if(!ifcId.IsNull) yield return Item.Value; 
			}
		}

		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			Crc32 hashCreator = new Crc32();
			// When called as an add-on, Item is the entity this occurrence is attached to (see
			// AddOnTo), so it is left out of the hash.
			if (!callAsAddOn) ImportDeepComparison.AddDeepHash(hashCreator, Database, Item, addOns);
			ImportDeepComparison.AddDeepHashExpressSet(hashCreator, Database, Styles, addOns);
			ImportDeepComparison.AddDeepHash(hashCreator, Database, Name, addOns);

			List<IfcId> thisSubAddOns = null;
			if (addOns != null) { 
				if (addOns.TryGetValue(this.IfcId, out var v)) thisSubAddOns = v;
			}
			hashCreator.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisSubAddOns, addOns, true));
			return hashCreator.Inverse;

		}

		/// <summary>
		/// Mirrors DeepHash: the same exact-class test as SameContent, Item skipped when called as
		/// an add-on, and then the two add-on sets compared.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if(item is null) return false;
			if (!(item is IfcAnnotationCurveOccurrence other)) return false;
			if (IfcClassId.IfcAnnotationCurveOccurrence != other.ClassId()) return false;
			if (!callAsAddOn && !ImportDeepComparison.DeepEquals(this.Database, Item, thisAddOns, other.Database, other.Item, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEqualsExpressSet(this.Database, Styles, thisAddOns, other.Database, other.Styles, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(this.Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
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

	} // IfcAnnotationCurveOccurrence
} // Ifc2x3
