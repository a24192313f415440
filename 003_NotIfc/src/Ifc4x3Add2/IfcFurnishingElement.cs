/*
 * Represents one IFCFURNISHINGELEMENT record inside an IfcDatabase and covers its whole life
 * there: creation from parsed file fields or from code, writing back to a record line, copying
 * into another database, and comparison. Every public construction computes a Crc32 content hash
 * from the six attributes after GlobalId and OwnerHistory, then registers the instance with its
 * database. Comparison comes in two strengths: SameData and SameContent compare the stored entries
 * directly, while DeepHash and DeepEquals resolve each attribute through the database and also
 * fold in the add-on list kept under this element's IfcId.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using static ImportIO;

namespace NotIfc.Ifc4x3Add2 {
	public class IfcFurnishingElement : IfcElement {
		public override IfcClassId ClassId() { return IfcClassId.IfcFurnishingElement; }
		/// <summary>
		/// Hashes only Name through Tag before delegating, then calls AddToDatabase, so an instance
		/// is registered as soon as it exists; parsed, spawned and copied elements all come through
		/// here and all land in their database.
		/// </summary>
		public IfcFurnishingElement(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8) 
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8)) {
			AddToDatabase();
		}
		/// <summary>
		/// Does not register the instance; the public constructor above calls AddToDatabase after
		/// this one returns.
		/// </summary>
		protected IfcFurnishingElement(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, uint contentHash) : base (database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash) { }
		public static IfcFurnishingElement Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8) {
			// A GlobalId may appear only once per database; a repeated one throws before any new
			// id is chosen.
			if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcFurnishingElement.Spawn : database already contains guid " + globalId_1.IfcGuid);
			// The new IfcId is one past the current maximum, e.g. with MaxIfcId() at 41 the
			// element gets 42.
			return new IfcFurnishingElement(db, new IfcId((db.MaxIfcId() + 1)), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8);
		}
		/// <summary>
		/// Field 0 is not read here because GlobalId arrives already parsed; fields 1 to 7 map in
		/// order to OwnerHistory through Tag. Each field is parsed on its own, so one bad field
		/// logs an error and clears allOk without stopping the rest.
		/// </summary>
		public static (bool allOk, IfcBase instance) TryFurnishingElementFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
			bool allOk = true;
			// A record shorter than expected is padded with "$" for each missing field; with only
			// 5 entries, fields 5, 6 and 7 all take "$".
			string str_1 = 1 < data.Count ? data[1] : "$";
			if (! ImportIO.TryFromIfcString(str_1, out Entry<IfcId> ownerHistory_2)) {
				allOk = false;
				Messages.Handle(Messages.Type.Error, "IfcFurnishingElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str_1);
				// On a parse failure the attribute becomes a null entry so that construction can
				// still go ahead.
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			string str_2 = 2 < data.Count ? data[2] : "$";
			if (! ImportIO.TryFromIfcString(str_2, out Entry<IfcId> name_3)) {
				allOk = false;
				Messages.Handle(Messages.Type.Error, "IfcFurnishingElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str_2);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			string str_3 = 3 < data.Count ? data[3] : "$";
			if (! ImportIO.TryFromIfcString(str_3, out Entry<IfcId> description_4)) {
				allOk = false;
				Messages.Handle(Messages.Type.Error, "IfcFurnishingElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str_3);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			string str_4 = 4 < data.Count ? data[4] : "$";
			if (! ImportIO.TryFromIfcString(str_4, out Entry<IfcId> objectType_5)) {
				allOk = false;
				Messages.Handle(Messages.Type.Error, "IfcFurnishingElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str_4);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			string str_5 = 5 < data.Count ? data[5] : "$";
			if (! ImportIO.TryFromIfcString(str_5, out Entry<IfcId> objectPlacement_6)) {
				allOk = false;
				Messages.Handle(Messages.Type.Error, "IfcFurnishingElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str_5);
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			string str_6 = 6 < data.Count ? data[6] : "$";
			if (! ImportIO.TryFromIfcString(str_6, out Entry<IfcId> representation_7)) {
				allOk = false;
				Messages.Handle(Messages.Type.Error, "IfcFurnishingElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str_6);
				representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			string str_7 = 7 < data.Count ? data[7] : "$";
			if (! ImportIO.TryFromIfcString(str_7, out Entry<IfcId> tag_8)) {
				allOk = false;
				Messages.Handle(Messages.Type.Error, "IfcFurnishingElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str_7);
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			// The instance is created and registered even when allOk is false; the caller receives
			// it together with the flag.
			var instance = new IfcFurnishingElement(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8);
			return (allOk, instance);
		}
		/// <summary>
		/// Writes the attributes in the same order the parser reads them; Name, Description,
		/// ObjectType and Tag are formatted with the database's help, OwnerHistory, ObjectPlacement
		/// and Representation write their entries directly.
		/// </summary>
		public override string ToString() { return IfcId.ToIfcString() + "= IFCFURNISHINGELEMENT("  + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + ObjectType.SelectToIfcString(Database) + "," + ObjectPlacement.ToIfcString() + "," + Representation.ToIfcString() + "," + Tag.SelectToIfcString(Database) + ");"; }
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			// Adds no references of its own beyond what the base class reports.
			return base.ReferencedIfcIds();
		}
		/// <summary>
		/// map supplies the old-to-new id translation for this element's own IfcId and for each
		/// referencing attribute; GlobalId is carried over unchanged.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			IfcId newIfcId = IfcId.IfcIdCopy(map);
			Entry<IfcId> newOwnerHistory = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> newName = Name.IfcIdCopy(map);
			Entry<IfcId> newDescription = Description.IfcIdCopy(map);
			Entry<IfcId> newObjectType = ObjectType.IfcIdCopy(map);
			Entry<IfcId> newObjectPlacement = ObjectPlacement.IfcIdCopy(map);
			Entry<IfcId> newRepresentation = Representation.IfcIdCopy(map);
			Entry<IfcId> newTag = Tag.IfcIdCopy(map);
			// The public constructor registers the copy in other, so building it is the whole
			// effect of this method.
			var res = new IfcFurnishingElement(other, newIfcId, GlobalId, newOwnerHistory, newName, newDescription, newObjectType, newObjectPlacement, newRepresentation, newTag);
		}
		public override bool SameData(IIfcBase item) {
			if (item is IfcFurnishingElement other) {
				// Full equality: GlobalId and OwnerHistory must match in addition to everything
				// SameContent checks.
				return this.GlobalId == other.GlobalId && this.OwnerHistory == other.OwnerHistory && this.SameContent(other);
			}
			return false;
		}
		public override bool SameContent(IIfcBase item) {
			if (item is IfcFurnishingElement other) {
				// Checks other.ClassId() against this class's exact id, so a subclass instance
				// reporting a different ClassId fails here although it passes the type test. The
				// attributes compared are exactly those fed to ComputeContentHash.
				return IfcClassId.IfcFurnishingElement == other.ClassId() && this.Name == other.Name && this.Description == other.Description && this.ObjectType == other.ObjectType && this.ObjectPlacement == other.ObjectPlacement && this.Representation == other.Representation && this.Tag == other.Tag;
			}
			return false;
		}
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8) {
			// The six entries are fed in a fixed order; reordering the Add calls would change
			// every stored hash.
			var hasher = new Crc32();
			hasher.Add(name_3);
			hasher.Add(description_4);
			hasher.Add(objectType_5);
			hasher.Add(objectPlacement_6);
			hasher.Add(representation_7);
			hasher.Add(tag_8);
			return hasher.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo() {
			return Enumerable.Empty<IfcId>();
		}
		/// <summary>
		/// Unlike ComputeContentHash, each attribute goes through AddDeepHash with Database and
		/// addOns rather than being hashed as a stored entry; the attribute order matches
		/// DeepEquals.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			Crc32 hasher = new Crc32();
			hasher.AddDeepHash(Database, Name, addOns);
			hasher.AddDeepHash(Database, Description, addOns);
			hasher.AddDeepHash(Database, ObjectType, addOns);
			hasher.AddDeepHash(Database, ObjectPlacement, addOns);
			hasher.AddDeepHash(Database, Representation, addOns);
			hasher.AddDeepHash(Database, Tag, addOns);
			// A null addOns dictionary, or one with no list for this IfcId, passes null to
			// DeepHashExpressSet.
			List<IfcId> localAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> item_1) ? item_1 : null;
			hasher.Add(Database.DeepHashExpressSet(localAddOns, addOns, true));
			return hasher.Inverse;
		}
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			// Checks cheapest first: null, type, exact ClassId, then each attribute in DeepHash's
			// order, returning at the first mismatch; the add-on lists are compared last.
			if (item == null) return false;
			if (! (item is IfcFurnishingElement other)) return false;
			if (IfcClassId.IfcFurnishingElement != other.ClassId()) return false;
			if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
			if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
			if (!Database.DeepEquals(ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) return false;
			if (!Database.DeepEquals(ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns)) return false;
			if (!Database.DeepEquals(Representation, thisAddOns, other.Database, other.Representation, itemAddOns)) return false;
			if (!Database.DeepEquals(Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) return false;
			// Each side's list is looked up under its own element's IfcId in its own dictionary,
			// giving null when either is missing.
			List<IfcId> thisLocalAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> item_1) ? item_1 : null;
			List<IfcId> itemLocalAddOns = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> item_2) ? item_2 : null;
			return Database.DeepEqualsExpressSet(thisLocalAddOns, thisAddOns, other.Database, itemLocalAddOns, itemAddOns, true);
		}
	}
}
