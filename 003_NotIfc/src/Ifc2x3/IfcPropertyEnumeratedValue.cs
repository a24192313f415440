/*
 * Models a property that takes its value from a list of enumeration value ids, with an optional
 * enumeration reference, and stores it in an IfcDatabase. An object can be parsed from a list of
 * attribute strings, spawned with reuse of an existing equal object, or copied into another
 * database through an id map. The public constructor and Spawn both register the result with its
 * database. A content hash over the four attributes is computed once at construction and backs the
 * duplicate lookup. SameContent, DeepHash and DeepEquals compare attributes directly or through
 * the objects and add-ons they refer to.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3 {
	/// <summary>
	/// Name and Description come from IfcSimpleProperty; this class adds the two fields below, and
	/// none of them change after construction.
	/// </summary>
	public sealed class IfcPropertyEnumeratedValue : IfcSimpleProperty, IPropertyEnumeratedValue {
		/// <summary>
		/// Ids of the chosen values; a Null entry and a null collection both mean there are no
		/// values.
		/// </summary>
		public readonly Entry<ReadOnlyCollection<IfcId>> EnumerationValues;
		public readonly Entry<IfcId> EnumerationReference;
		
		public override IfcClassId ClassId() {
			return IfcClassId.IfcPropertyEnumeratedValue;
		}
		
		public IValue[] GetData {
			get{
				// The inner if is the body of the outer one, so null comes back unless the entry
				// holds a value and its collection exists.
				if (EnumerationValues.Data == DataEntry.Value)
				if(EnumerationValues.Value != null){
					// Builds one array slot per id, in order; an id whose object is not an IValue
					// gives a null slot because of the as cast.
					return EnumerationValues.Value.Select(ifcId => Database.GetObject(ifcId) as IValue).ToArray();
				}
				return null;
			}
		}
		
		/// <summary>
		/// Computes the content hash from the arguments before delegating, then registers the
		/// finished object with its database.
		/// </summary>
		public IfcPropertyEnumeratedValue(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> enumerationValues_3, Entry<IfcId> enumerationReference_4) : this(database, id, name_1, description_2, enumerationValues_3, enumerationReference_4 , ComputeContentHash(name_1, description_2, enumerationValues_3, enumerationReference_4)){
			AddToDatabase();
		}
		
		/// <summary>
		/// Does not register the object: Spawn uses it for a throwaway probe and for its own
		/// creation, which it registers explicitly afterwards.
		/// </summary>
		private IfcPropertyEnumeratedValue(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> enumerationValues_3, Entry<IfcId> enumerationReference_4, uint contentHash) : base(database, id, name_1, description_2, contentHash){
			EnumerationValues = enumerationValues_3;
			EnumerationReference = enumerationReference_4;
		}
		
		public static IfcPropertyEnumeratedValue Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> enumerationValues_3, Entry<IfcId> enumerationReference_4) {
			uint contentHash = ComputeContentHash(name_1, description_2, enumerationValues_3, enumerationReference_4);
			// The probe has no database and a Null id, so it carries only content and hash for the
			// lookup and is never registered.
			IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcPropertyEnumeratedValue(null, IfcId.Null, name_1, description_2, enumerationValues_3, enumerationReference_4, contentHash));
			if (existing != null) {
				// When several equal objects exist, the one with the smallest id is returned; for
				// example, ids 12 and 7 give #7.
				return (IfcPropertyEnumeratedValue)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
			}
			// A new id follows the current maximum; for example, a maximum of 40 gives 41.
			IfcPropertyEnumeratedValue created = new IfcPropertyEnumeratedValue(db, new IfcId(db.MaxIfcId()+1), name_1, description_2, enumerationValues_3, enumerationReference_4, contentHash);
			created.AddToDatabase();
			return created;
		}
		
		/// <summary>
		/// Reads attributes by position and treats a missing position as "$", the unset marker. A
		/// failing attribute is logged, replaced by a Null entry and turns the flag false, but the
		/// object is still built and registered.
		/// </summary>
		public static (bool, IfcBase) TryPropertyEnumeratedValueFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data) {
			string str;
			bool read = true;
			str = 0 < data.Count ? data[0] : "$";
			Entry<IfcId> name_1;
			if (!ImportIO.TryFromIfcString(str, out name_1)) {
				read = false;
				Messages.Handle(Messages.Type.Error, "IfcPropertyEnumeratedValue " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = 1 < data.Count ? data[1] : "$";
			Entry<IfcId> description_2;
			if (!ImportIO.TryFromIfcString(str, out description_2)) {
				read = false;
				Messages.Handle(Messages.Type.Error, "IfcPropertyEnumeratedValue " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = 2 < data.Count ? data[2] : "$";
			Entry<ReadOnlyCollection<IfcId>> enumerationValues_3;
			// The values go through the select parser, which is given the database, while the
			// reference uses the plain parser.
			if (!ImportIO.TrySelectFromIfcString(str, database, out enumerationValues_3)) {
				read = false;
				Messages.Handle(Messages.Type.Error, "IfcPropertyEnumeratedValue " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + str);
				enumerationValues_3 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			str = 3 < data.Count ? data[3] : "$";
			Entry<IfcId> enumerationReference_4;
			if (!ImportIO.TryFromIfcString(str, out enumerationReference_4)) {
				read = false;
				Messages.Handle(Messages.Type.Error, "IfcPropertyEnumeratedValue " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				enumerationReference_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			return (read, new IfcPropertyEnumeratedValue(database, id, name_1, description_2, enumerationValues_3, enumerationReference_4));
		}
		
		public override string ToString() {
			// Writes the attributes in parse order, and the reference uses the plain form that
			// matches how it is parsed.
			return IfcId.ToIfcString() + "= IFCPROPERTYENUMERATEDVALUE(" + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + EnumerationValues.SelectToIfcString(Database) + "," + EnumerationReference.ToIfcString() + ");";
		}
		
		/// <summary>
		/// Yields the base class's references first, then each non-null value id, then the
		/// reference if it is set; null ids are skipped everywhere.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			foreach (IfcId id in base.ReferencedIfcIds()) {
				yield return id;
			}
			if (EnumerationValues.Data == DataEntry.Value)
			if(EnumerationValues.Value != null){
				foreach (var id2 in EnumerationValues.Value.Where(id => !id.IsNull)) {
					yield return id2;
				}
			}
			if(EnumerationReference.Data == DataEntry.Value){
				IfcId id3 = EnumerationReference.Value;
				if(!id3.IsNull){
					yield return EnumerationReference.Value;
				}
			}
		}
		
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			// Translates every id, both its own and the ones it refers to, through map; the public
			// constructor then registers the copy in other, so nothing needs returning.
			IfcId retId = IfcId.IfcIdCopy(map);
			Entry<IfcId> retName_1 = Name.IfcIdCopy(map);
			Entry<IfcId> retDescription_2 = Description.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> retEnumerationValues_3 = EnumerationValues.IfcIdCopy(map);
			Entry<IfcId> retEnumerationReference_4 = EnumerationReference.IfcIdCopy(map);
			new IfcPropertyEnumeratedValue(other, retId, retName_1, retDescription_2, retEnumerationValues_3, retEnumerationReference_4);
		}
		public override bool SameData(IIfcBase item) {
			return SameContent(item);
		}
		/// <summary>
		/// Single-id entries are compared with == and the collection with ContentEquals; Database
		/// and IfcId are not compared, so equal content in two databases counts as equal.
		/// </summary>
		public override bool SameContent(IIfcBase item) {
			if (item == null) {
				return false;
			}
			IfcPropertyEnumeratedValue item2 = item as IfcPropertyEnumeratedValue;
			if (item2 == null) {
				return false;
			}
			return Name == item2.Name && Description == item2.Description && EnumerationValues.ContentEquals(item2.EnumerationValues) && EnumerationReference == item2.EnumerationReference;
		}
		
		/// <summary>
		/// Feeds the attributes into one Crc32 in a fixed order, so equal attributes give equal
		/// hashes; reordering the calls changes every hash of this type.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> enumerationValues_3, Entry<IfcId> enumerationReference_4) {
			Crc32 contentHasher = new Crc32();
			ImportIO.Add(contentHasher, name_1);
			ImportIO.Add(contentHasher, description_2);
			ImportExtensions.Add(contentHasher, enumerationValues_3);
			ImportIO.Add(contentHasher, enumerationReference_4);
			return contentHasher.Inverse;
		}
		/// <summary>
		/// This entity attaches to no other object as an add-on.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() {
			return Enumerable.Empty<IfcId>();
		}
		
		/// <summary>
		/// Folds in each attribute's deep hash, then the add-ons listed under this object's id; a
		/// null dictionary or a missing key passes null.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			Crc32 deep = new Crc32();
			ImportDeepComparison.AddDeepHash(deep, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(deep, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(deep, Database, EnumerationValues, addOns);
			ImportDeepComparison.AddDeepHash(deep, Database, EnumerationReference, addOns);
			var addOnsToMe = addOns == null ? null : (addOns.TryGetValue(IfcId, out var a) ? a : null);
			deep.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsToMe, addOns, true));
			return deep.Inverse;
		}
		
		/// <summary>
		/// Returns false at once on null, on a wrong type or at the first differing attribute. It
		/// then compares add-on sets, each looked up in its own side's dictionary under that side's
		/// id.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if (item == null) {
				return false;
			}
			IfcPropertyEnumeratedValue typedItem = item as IfcPropertyEnumeratedValue;
			if (typedItem == null) {
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, typedItem.Database, typedItem.Name, itemAddOns)) {
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, typedItem.Database, typedItem.Description, itemAddOns)) {
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, EnumerationValues, thisAddOns, typedItem.Database, typedItem.EnumerationValues, itemAddOns)) {
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, EnumerationReference, thisAddOns, typedItem.Database, typedItem.EnumerationReference, itemAddOns)) {
				return false;
			}
			var thisAddOnsToMe = thisAddOns == null ? null : (thisAddOns.TryGetValue(IfcId, out var a) ? a : null);
			var itemAddOnsToMe = itemAddOns == null ? null : (itemAddOns.TryGetValue(typedItem.IfcId, out var b) ? b : null);
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnsToMe, thisAddOns, typedItem.Database, itemAddOnsToMe, itemAddOns, true);
		}
	}
}
