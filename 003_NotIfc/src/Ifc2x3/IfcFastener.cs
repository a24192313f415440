/*
 * Represents a fastener element that belongs to one IfcDatabase, and converts it between STEP
 * text, an in-memory object and copies in other databases. The public constructor hashes the six
 * attributes other than GlobalId and OwnerHistory and then registers the object, so parsing, Spawn
 * and AddCopyTo all yield registered entities. The class is not sealed, and a protected
 * constructor lets subtypes supply their own hash. For that reason SameContent and DeepEquals also
 * require the other object's ClassId to be exactly IfcFastener. DeepHash and DeepEquals resolve
 * references and add-on lists through the database rather than comparing raw ids.
 */
using System.Collections.Generic;
using Obtevia;

namespace NotIfc.Ifc2x3 {
	// ENTITY IfcFastener
	//   SUBTYPE OF (IfcElementComponent)
	public class IfcFastener : IfcElementComponent {

		public override IfcClassId ClassId() { return IfcClassId.IfcFastener; }
		/// <summary>
		/// Computes the hash from the six attributes that SameContent compares, then registers the
		/// object once the protected constructor has run.
		/// </summary>
		public IfcFastener(
				IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, 
				Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8) 
				: this(
					database, id, globalId_1, ownerHistory_2, name_3, 
					description_4, objectType_5, objectPlacement_6, representation_7, tag_8, 
					ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8)
					) {
			AddToDatabase();
		}
		/// <summary>
		/// Protected so that subtypes can pass a hash covering their own attributes; it never
		/// registers the object, so a subtype must do that itself.
		/// </summary>
		protected IfcFastener(
				IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, 
				Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, 
				uint contentHash) 
				: base(
					database, id, globalId_1, ownerHistory_2, name_3, 
					description_4, objectType_5, objectPlacement_6, representation_7, tag_8, 
					contentHash
					) {
		}
		public static IfcFastener Spawn(
				IfcDatabase db , QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, 
				Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8) {
			// A GlobalId already present in db causes a throw before any id is allocated or any
			// object is created.
			if ( db.GetIfcIdForGuid(globalId_1) != null) {
				throw new System.Exception("IfcFastener.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}
			// With MaxIfcId at 99 the new fastener gets id 100; the public constructor adds it to
			// db.
			return new IfcFastener(
				db , new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, 
				description_4, objectType_5, objectPlacement_6, representation_7, tag_8
				);
		}
		/// <summary>
		/// data[0] is skipped because the GlobalId arrives already parsed; indices 1 to 7 hold
		/// OwnerHistory through Tag, and any missing index is read as "$".
		/// </summary>
		public static (bool success, IfcBase entity) TryFastenerFromIfcString(
				IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
			var success = true;
			string s;
			// "OwnerHistory"
			s = 1 < data.Count ? data[1] : "$"; // ownerHistory_2
			if ( ! ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2 ) ) {
				success = false;
				Messages.Handle(Messages.Type.Error, $"IfcFastener {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
				// On a parse failure the attribute becomes a Null entry, an error is logged and
				// success turns false, while the remaining attributes are still parsed.
				ownerHistory_2 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
			}
			// "Name"
			s = 2 < data.Count ? data[2] : "$"; // name_3
			if ( ! ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3 ) ) {
				success = false;
				Messages.Handle(Messages.Type.Error, $"IfcFastener {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
				name_3 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
			}
			// "Description"
			s = 3 < data.Count ? data[3] : "$"; // description_4
			if ( ! ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4 ) ) {
				success = false;
				Messages.Handle(Messages.Type.Error, $"IfcFastener {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
				description_4 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
			}
			// "ObjectType"
			s = 4 < data.Count ? data[4] : "$"; // objectType_5
			if ( ! ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5 ) ) {
				success = false;
				Messages.Handle(Messages.Type.Error, $"IfcFastener {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
				objectType_5 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
			}
			// "ObjectPlacement"
			s = 5 < data.Count ? data[5] : "$"; // objectPlacement_6
			if ( ! ImportIO.TryFromIfcString(s, out Entry<IfcId> objectPlacement_6 ) ) {
				success = false;
				Messages.Handle(Messages.Type.Error, $"IfcFastener {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
				objectPlacement_6 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
			}
			// "Representation"
			s = 6 < data.Count ? data[6] : "$"; // representation_7
			if ( ! ImportIO.TryFromIfcString(s, out Entry<IfcId> representation_7 ) ) {
				success = false;
				Messages.Handle(Messages.Type.Error, $"IfcFastener {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
				representation_7 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
			}
			// "Tag"
			s = 7 < data.Count ? data[7] : "$"; // tag_8
			if ( ! ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8 ) ) {
				success = false;
				Messages.Handle(Messages.Type.Error, $"IfcFastener {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
				tag_8 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
			}
			// The fastener is constructed and registered even when success is false.
			return (success, new IfcFastener(database, id,globalId_1,ownerHistory_2,name_3,description_4,objectType_5,objectPlacement_6,representation_7,tag_8));
		}
		/// <summary>
		/// ObjectPlacement and Representation are written as plain ids, while Name, Description,
		/// ObjectType and Tag go through SelectToIfcString with the database.
		/// </summary>
		public override string ToString() {
			return
				ImportIO.ToIfcString(this.IfcId) + "= IFCFASTENER(" + // "GlobalId"
				global::ImportIO.ToIfcString(GlobalId) + ","+ // "OwnerHistory"
				ImportIO.ToIfcString(OwnerHistory) + ","+ // "Name"
				ImportIO.SelectToIfcString(Name, Database) + ","+ // "Description"
				ImportIO.SelectToIfcString(Description, Database) + ","+ // "ObjectType"
				ImportIO.SelectToIfcString(ObjectType, Database) + ","+ // "ObjectPlacement"
				ImportIO.ToIfcString(ObjectPlacement) + ","+ // "Representation"
				ImportIO.ToIfcString(Representation) + ","+ // "Tag"
				ImportIO.SelectToIfcString(Tag, Database) + ");"
				;
		}
		/// <summary>
		/// No attributes beyond those of the base type, so it passes the base references on
		/// unchanged.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() {
			foreach (var ifcId in base.ReferencedIfcIds()) {
				yield return ifcId;
			}
		}
		public override void AddCopyTo(
				System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			// All ids, including the fastener's own, are translated through map so the copy refers
			// to entities in other.
			var ifcId = this.IfcId.IfcIdCopy(map);
			var ownerHistory_2_ = OwnerHistory.IfcIdCopy(map);
			var name_3_ = Name.IfcIdCopy(map);
			var description_4_ = Description.IfcIdCopy(map);
			var objectType_5_ = ObjectType.IfcIdCopy(map);
			var objectPlacement_6_ = ObjectPlacement.IfcIdCopy(map);
			var representation_7_ = Representation.IfcIdCopy(map);
			var tag_8_ = Tag.IfcIdCopy(map);
			// The public constructor rehashes the translated attributes and registers the copy in
			// other, keeping the same GlobalId.
			new IfcFastener(
				other, ifcId, GlobalId, ownerHistory_2_, name_3_, 
				description_4_, objectType_5_, objectPlacement_6_, representation_7_, tag_8_
				);
		}
		public override bool SameData(IIfcBase item) {
			if ( item == null ) { return false; }
			var b = item as IfcFastener;
			if ( b == null ) { return false; }
			// GlobalId and OwnerHistory are outside the content hash, so they are checked here
			// before SameContent.
			if (   GlobalId != b.GlobalId || OwnerHistory != b.OwnerHistory ) { return false; }
			return SameContent(b);
		}
		public override bool SameContent(IIfcBase item) {
			if ( item == null ) { return false; }
			var b = item as IfcFastener;
			if ( b == null ) { return false; }
			// A subtype instance passes the cast above, so the exact ClassId check keeps a
			// fastener from matching a derived entity with the same base attributes.
			if (IfcClassId.IfcFastener != b.ClassId()) { return false; }
			if (   Name != b.Name || Description != b.Description || ObjectType != b.ObjectType || ObjectPlacement != b.ObjectPlacement || Representation != b.Representation || Tag != b.Tag ) { return false; }
			return true;
		}
		/// <summary>
		/// Must hash the same attributes, in a fixed order, that SameContent compares, so that
		/// equal content gives an equal hash.
		/// </summary>
		private static uint ComputeContentHash(
				Entry<IfcId> name_3, Entry<IfcId> description_4, 
				Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8
				) {
			var crc = new Crc32();
			crc.Add(name_3);
			crc.Add(description_4);
			crc.Add(objectType_5);
			crc.Add(objectPlacement_6);
			crc.Add(representation_7);
			crc.Add(tag_8);
			return crc.Inverse;
		}
		/// <summary>
		/// A fastener is not an add-on to any other entity, so nothing is yielded.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() {
			yield break;
		}
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			var crc = new Crc32();
			// Each reference is hashed by the entity it points to in the database, using addOns
			// for entities reached along the way, so renumbered copies hash alike.
			crc.AddDeepHash(Database, Name, addOns);
			crc.AddDeepHash(Database, Description, addOns);
			crc.AddDeepHash(Database, ObjectType, addOns);
			crc.AddDeepHash(Database, ObjectPlacement, addOns);
			crc.AddDeepHash(Database, Representation, addOns);
			crc.AddDeepHash(Database, Tag, addOns);
			List<IfcId> listAddOns;
			// Falls back to a null list when addOns is null or holds no entry for this fastener's
			// id.
			listAddOns = addOns != null && addOns.TryGetValue(this.IfcId, out var value) ? value : null;
			// The add-on list is hashed as an unordered set.
			crc.Add(Database.DeepHashExpressSet(listAddOns, addOns, true));
			return crc.Inverse;
		}
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item,
				Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if ( item == null ) { return false; }
			var b = item as IfcFastener;
			if ( b == null ) { return false; }
			// As in SameContent, a derived entity is rejected even though the cast succeeded.
			if ( IfcClassId.IfcFastener != b.ClassId()) { return false; }
			// References are compared by what they point to in each side's own database, not by
			// raw id.
			if ( ! Database.DeepEquals(Name, thisAddOns, b.Database, b.Name, itemAddOns) ) { return false; }
			if ( ! Database.DeepEquals(Description, thisAddOns, b.Database, b.Description, itemAddOns) ) { return false; }
			if ( ! Database.DeepEquals(ObjectType, thisAddOns, b.Database, b.ObjectType, itemAddOns) ) { return false; }
			if ( ! Database.DeepEquals(ObjectPlacement, thisAddOns, b.Database, b.ObjectPlacement, itemAddOns) ) { return false; }
			if ( ! Database.DeepEquals(Representation, thisAddOns, b.Database, b.Representation, itemAddOns) ) { return false; }
			if ( ! Database.DeepEquals(Tag, thisAddOns, b.Database, b.Tag, itemAddOns) ) { return false; }
			List<IfcId> thisListAddOns;
			thisListAddOns = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var thisValue) ? thisValue : null;
			List<IfcId> itemListAddOns;
			itemListAddOns = itemAddOns != null && itemAddOns.TryGetValue(b.IfcId, out var itemValue) ? itemValue : null;
			// Add-on lists of both sides are compared as unordered sets, matching the set hash in
			// DeepHash.
			if ( !Database.DeepEqualsExpressSet(thisListAddOns, thisAddOns, b.Database, itemListAddOns, itemAddOns, true) ) { return false; }
			return true;
		}
	} // IfcFastener
} // NotIfc.Ifc2x3
