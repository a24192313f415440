/*
 * Keeps one curtain wall record inside an IfcDatabase and moves it between a parsed STEP line, an
 * in-memory object and other databases. New entities come from Spawn, TryCurtainWallFromIfcString
 * or AddCopyTo, and all three call the public constructor, which hashes the content and registers
 * the instance with its database. SameContent and ComputeContentHash cover the same seven
 * attributes, and SameData adds GlobalId and OwnerHistory on top. DeepHash and DeepEquals go
 * further, following references and add-on lists through the database.
 */
namespace NotIfc.Ifc4x3Add2 {
	public sealed class IfcCurtainWall : IfcBuiltElement {
		/// <summary>
		/// <para>
		/// <para>Definition from IFC4x3_ADD2: When assigned, this predefined type overrides the predefined type of the element type.</para>
		/// </para>
		/// </summary>
		public readonly NotIfc.Entry<IfcCurtainWallTypeEnum> PredefinedType;
		
		public override NotIfc.Ifc4x3Add2.IfcClassId ClassId() => NotIfc.Ifc4x3Add2.IfcClassId.IfcCurtainWall;

		/// <summary>
		/// Direct handle to database content construct
		/// </summary>
		public IfcCurtainWall(NotIfc.Ifc4x3Add2.IfcDatabase database, NotIfc.IfcId id, Obtevia.QGuid globalId_1, NotIfc.Entry<NotIfc.IfcId> ownerHistory_2, NotIfc.Entry<NotIfc.IfcId> name_3, NotIfc.Entry<NotIfc.IfcId> description_4, NotIfc.Entry<NotIfc.IfcId> objectType_5, NotIfc.Entry<NotIfc.IfcId> objectPlacement_6, NotIfc.Entry<NotIfc.IfcId> representation_7, NotIfc.Entry<NotIfc.IfcId> tag_8, NotIfc.Entry<IfcCurtainWallTypeEnum> predefinedType_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9)) {
			// This runs only after the chained private constructor has finished, so PredefinedType
			// and the base fields are already set when the entity is registered. The private
			// constructor on its own never registers anything.
			AddToDatabase();
		}

		/// <summary>
		/// The content hash arrives as an extra argument because the public constructor has to
		/// compute it in its initializer, before the base constructor runs. That is why
		/// ComputeContentHash is a static call.
		/// </summary>
		private IfcCurtainWall(NotIfc.Ifc4x3Add2.IfcDatabase database, NotIfc.IfcId id, Obtevia.QGuid globalId_1, NotIfc.Entry<NotIfc.IfcId> ownerHistory_2, NotIfc.Entry<NotIfc.IfcId> name_3, NotIfc.Entry<NotIfc.IfcId> description_4, NotIfc.Entry<NotIfc.IfcId> objectType_5, NotIfc.Entry<NotIfc.IfcId> objectPlacement_6, NotIfc.Entry<NotIfc.IfcId> representation_7, NotIfc.Entry<NotIfc.IfcId> tag_8, NotIfc.Entry<IfcCurtainWallTypeEnum> predefinedType_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash) {
			PredefinedType = predefinedType_9;
		}
		
		/// <summary>
		/// Spawn a new entity and add it to the indicated database
		/// </summary>
		public static IfcCurtainWall Spawn(NotIfc.Ifc4x3Add2.IfcDatabase db, Obtevia.QGuid globalId_1, NotIfc.Entry<NotIfc.IfcId> ownerHistory_2, NotIfc.Entry<NotIfc.IfcId> name_3, NotIfc.Entry<NotIfc.IfcId> description_4, NotIfc.Entry<NotIfc.IfcId> objectType_5, NotIfc.Entry<NotIfc.IfcId> objectPlacement_6, NotIfc.Entry<NotIfc.IfcId> representation_7, NotIfc.Entry<NotIfc.IfcId> tag_8, NotIfc.Entry<IfcCurtainWallTypeEnum> predefinedType_9) {
			// A GUID that db already maps to an id makes Spawn throw, so Spawn never adds a second
			// entity with the same GlobalId.
			if (db.GetIfcIdForGuid(globalId_1).HasValue) {
				throw new System.Exception("IfcCurtainWall.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}
			// The new id is one past the current highest: if MaxIfcId() returns 41, the entity
			// gets id 42. The public constructor then adds it under that id.
			return new IfcCurtainWall(db, new NotIfc.IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
		}
		
		/// <summary>
		/// Parse a line from stp and collect variables to create a new entity
		/// </summary>
		public static (bool success, NotIfc.Ifc4x3Add2.IfcBase entity) TryCurtainWallFromIfcString(NotIfc.Ifc4x3Add2.IfcDatabase database, NotIfc.IfcId id, Obtevia.QGuid globalId_1, System.Collections.Generic.List<string> data) {
			// A failed attribute does not stop parsing. Every later attribute is still tried, so
			// each bad field gets its own error message.
			bool success = true; // start with assuming no parse errors and prove assumption wrong
			string s;
			
			// Index 0 is not read, because the GUID arrives already parsed as globalId_1. An index
			// past the end of a short list is read as "$", the STEP mark for an unset value, so
			// indexing never runs off the list.
			s = 1 < data.Count ? data[1] : "$";
			if (!NotIfc.ImportIO.TryFromIfcString(s, out NotIfc.Entry<NotIfc.IfcId> ownerHistory_2)) {
				success = false; // parse failed
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCurtainWall " + id.ToIfcString() +" : Cannot parse Entry<IfcId> from " + s);
				// On failure the attribute becomes a Null entry, so the entity can still be built.
				ownerHistory_2 = new NotIfc.Entry<NotIfc.IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null);
			}
			
			s = 2 < data.Count ? data[2] : "$";
			if (!NotIfc.ImportIO.TryFromIfcString(s, out NotIfc.Entry<NotIfc.IfcId> name_3)) {
				success = false; // parse failed
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCurtainWall " + id.ToIfcString() +" : Cannot parse Entry<IfcId> from " + s);
				name_3 = new NotIfc.Entry<NotIfc.IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null);
			}
			
			s = 3 < data.Count ? data[3] : "$";
			if (!NotIfc.ImportIO.TryFromIfcString(s, out NotIfc.Entry<NotIfc.IfcId> description_4)) {
				success = false; // parse failed
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCurtainWall " + id.ToIfcString() +" : Cannot parse Entry<IfcId> from " + s);
				description_4 = new NotIfc.Entry<NotIfc.IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null);
			}
			
			s = 4 < data.Count ? data[4] : "$";
			if (!NotIfc.ImportIO.TryFromIfcString(s, out NotIfc.Entry<NotIfc.IfcId> objectType_5)) {
				success = false; // parse failed
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCurtainWall " + id.ToIfcString() +" : Cannot parse Entry<IfcId> from " + s);
				objectType_5 = new NotIfc.Entry<NotIfc.IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null);
			}
			
			s = 5 < data.Count ? data[5] : "$";
			if (!NotIfc.ImportIO.TryFromIfcString(s, out NotIfc.Entry<NotIfc.IfcId> objectPlacement_6)) {
				success = false; // parse failed
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCurtainWall " + id.ToIfcString() +" : Cannot parse Entry<IfcId> from " + s);
				objectPlacement_6 = new NotIfc.Entry<NotIfc.IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null);
			}
			
			s = 6 < data.Count ? data[6] : "$";
			if (!NotIfc.ImportIO.TryFromIfcString(s, out NotIfc.Entry<NotIfc.IfcId> representation_7)) {
				success = false; // parse failed
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCurtainWall " + id.ToIfcString() +" : Cannot parse Entry<IfcId> from " + s);
				representation_7 = new NotIfc.Entry<NotIfc.IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null);
			}
			
			s = 7 < data.Count ? data[7] : "$";
			if (!NotIfc.ImportIO.TryFromIfcString(s, out NotIfc.Entry<NotIfc.IfcId> tag_8)) {
				success = false; // parse failed
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCurtainWall " + id.ToIfcString() +" : Cannot parse Entry<IfcId> from " + s);
				tag_8 = new NotIfc.Entry<NotIfc.IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null);
			}
			
			s = 8 < data.Count ? data[8] : "$";
			if (!NotIfc.ImportIO.TryFromIfcString(s, out NotIfc.Entry<IfcCurtainWallTypeEnum> predefinedType_9)) {
				success = false; // parse failed
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCurtainWall " + id.ToIfcString() +" : Cannot parse Entry<Ifc4x3Add2.IfcCurtainWallTypeEnum> from " + s);
				// The fallback for the enum is a Null entry that holds
				// IfcCurtainWallTypeEnum.NULL.
				predefinedType_9 = new NotIfc.Entry<IfcCurtainWallTypeEnum>(NotIfc.DataEntry.Null, IfcCurtainWallTypeEnum.NULL);
			}
			// The entity is built and registered in database even when success is false. Only the
			// returned flag tells the caller that some attribute was replaced by a Null entry.
			return (success, new IfcCurtainWall(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
}
		
		/// <summary>
		/// Attributes are written in the same order the parser reads them, GlobalId first and
		/// PredefinedType last. Name, Description, ObjectType and Tag go through SelectToIfcString
		/// with the database, while OwnerHistory, ObjectPlacement and Representation are written
		/// directly.
		/// </summary>
		public override string ToString() => this.IfcId.ToIfcString() + "= IFCCURTAINWALL(" + global::ImportIO.ToIfcString(GlobalId) + "," + NotIfc.ImportIO.ToIfcString(OwnerHistory) + "," + NotIfc.ImportIO.SelectToIfcString(Name, Database) + "," + NotIfc.ImportIO.SelectToIfcString(Description, Database) + "," + NotIfc.ImportIO.SelectToIfcString(ObjectType, Database) + "," + NotIfc.ImportIO.ToIfcString(ObjectPlacement) + "," + NotIfc.ImportIO.ToIfcString(Representation) + "," + NotIfc.ImportIO.SelectToIfcString(Tag, Database) + "," + NotIfc.ImportIO.ToIfcString(PredefinedType) + ");";

		/// <summary>
		/// PredefinedType is an enum and holds no id, so the inherited list is all this type
		/// reports.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<NotIfc.IfcId> ReferencedIfcIds() {
			return base.ReferencedIfcIds();
		}
		
		/// <summary>
		/// Builds a copy in other. The entity's own id and each id-bearing attribute are translated
		/// through map, while GlobalId and PredefinedType carry over unchanged. Because the public
		/// constructor is used, the copy's hash is recomputed from the translated values and the
		/// copy is registered in other.
		/// </summary>
		public override void AddCopyTo(System.Collections.Generic.Dictionary<NotIfc.IfcId, NotIfc.IfcId> map, NotIfc.Ifc4x3Add2.IfcDatabase other) {
			var i = this.IfcId.IfcIdCopy(map);
			var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			var name_3 = Name.IfcIdCopy(map);
			var description_4 = Description.IfcIdCopy(map);
			var objectType_5 = ObjectType.IfcIdCopy(map);
			var objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
			var representation_7 = Representation.IfcIdCopy(map);
			var tag_8 = Tag.IfcIdCopy(map);
			new IfcCurtainWall(other, i, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
		}
		
		/// <summary>
		/// Full equality: a null or differently typed item fails, then GlobalId and OwnerHistory
		/// are checked, then everything SameContent checks.
		/// </summary>
		public override bool SameData(NotIfc.IIfcBase item) {
			if (item == null) {
				return false;
			}
			if (!(item is IfcCurtainWall other_2)) {
				return false;
			}
			if (GlobalId != other_2.GlobalId) {
				return false;
			}
			if (OwnerHistory != other_2.OwnerHistory) {
				return false;
			}
			return SameContent(other_2);
		}
		
		/// <summary>
		/// Compares exactly the attributes fed to ComputeContentHash and leaves out GlobalId and
		/// OwnerHistory, so two entities that differ only in those count as the same content.
		/// Adding an attribute here needs the matching step in ComputeContentHash.
		/// </summary>
		public override bool SameContent(NotIfc.IIfcBase item) {
			if (item == null) {
				return false;
			}
			if (!(item is IfcCurtainWall other_2)) {
				return false;
			}
			if (Name != other_2.Name) {
				return false;
			}
			if (Description != other_2.Description) {
				return false;
			}
			if (ObjectType != other_2.ObjectType) {
				return false;
			}
			if (ObjectPlacement != other_2.ObjectPlacement) {
				return false;
			}
			if (Representation != other_2.Representation) {
				return false;
			}
			if (Tag != other_2.Tag) {
				return false;
			}
			if (PredefinedType != other_2.PredefinedType) {
				return false;
			}
			return true;
		}
		
		/// <summary>
		/// Builds the CRC from the attributes SameContent compares, in declaration order. The
		/// result is passed to the base as contentHash.
		/// </summary>
		private static uint ComputeContentHash(NotIfc.Entry<NotIfc.IfcId> name_3, NotIfc.Entry<NotIfc.IfcId> description_4, NotIfc.Entry<NotIfc.IfcId> objectType_5, NotIfc.Entry<NotIfc.IfcId> objectPlacement_6, NotIfc.Entry<NotIfc.IfcId> representation_7, NotIfc.Entry<NotIfc.IfcId> tag_8, NotIfc.Entry<IfcCurtainWallTypeEnum> predefinedType_9) {
			var crc = new Obtevia.Crc32();
			crc.Add(name_3);
			crc.Add(description_4);
			crc.Add(objectType_5);
			crc.Add(objectPlacement_6);
			crc.Add(representation_7);
			crc.Add(tag_8);
			// The enum entry adds its Data state as one byte, and adds its value only when Data is
			// Value. An unset entry therefore hashes the same whatever enum value it carries.
			crc.Add((byte)predefinedType_9.Data);
			if (predefinedType_9.Data == NotIfc.DataEntry.Value) {
				crc.Add((byte)predefinedType_9.Value);
			}
			return crc.Inverse;
		}
		
		/// <summary>
		/// A curtain wall attaches to no other entity as an add-on, so the list is empty.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<NotIfc.IfcId> AddOnTo() {
			return System.Linq.Enumerable.Empty<NotIfc.IfcId>();
		}
		
		/// <summary>
		/// Unlike ComputeContentHash, each reference is hashed through the database by the entity
		/// it points at, together with that entity's add-ons from addOns. The hash therefore
		/// depends on the referenced content, not just on the ids.
		/// </summary>
		public override uint DeepHash(System.Collections.Generic.Dictionary<NotIfc.IfcId, System.Collections.Generic.List<NotIfc.IfcId>> addOns, bool callAsAddOn) {
			var deepHash = new Obtevia.Crc32();
			deepHash.AddDeepHash(Database, Name, addOns);
			deepHash.AddDeepHash(Database, Description, addOns);
			deepHash.AddDeepHash(Database, ObjectType, addOns);
			deepHash.AddDeepHash(Database, ObjectPlacement, addOns);
			deepHash.AddDeepHash(Database, Representation, addOns);
			deepHash.AddDeepHash(Database, Tag, addOns);
			deepHash.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == NotIfc.DataEntry.Value) {
				deepHash.Add((byte)PredefinedType.Value);
			}
			// If there is no addOns map, or no entry for this id, a null list goes to
			// DeepHashExpressSet.
			var thisAddOns = addOns != null && addOns.TryGetValue(IfcId, out var x) ? x : null;
			deepHash.Add(Database.DeepHashExpressSet(thisAddOns, addOns, true));
			return deepHash.Inverse;
		}
		
		/// <summary>
		/// Compares attribute by attribute against an entity that may live in other.Database, in
		/// the same order as DeepHash, and returns false at the first mismatch. PredefinedType is
		/// compared directly because it holds no reference.
		/// </summary>
		public override bool DeepEquals(System.Collections.Generic.Dictionary<NotIfc.IfcId, System.Collections.Generic.List<NotIfc.IfcId>> thisAddOns, NotIfc.IIfcBase item, System.Collections.Generic.Dictionary<NotIfc.IfcId, System.Collections.Generic.List<NotIfc.IfcId>> itemAddOns, bool callAsAddOn) {
			if (item == null) {
				return false;
			}
			if (!(item is IfcCurtainWall other)) {
				return false;
			}
			if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) {
				return false;
			}
			if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns)) {
				return false;
			}
			if (!Database.DeepEquals(ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) {
				return false;
			}
			if (!Database.DeepEquals(ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns)) {
				return false;
			}
			if (!Database.DeepEquals(Representation, thisAddOns, other.Database, other.Representation, itemAddOns)) {
				return false;
			}
			if (!Database.DeepEquals(Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) {
				return false;
			}
			if (PredefinedType != other.PredefinedType) {
				return false;
			}
			// Each side's add-ons are looked up under its own id in its own map, because the two
			// entities need not share ids.
			var firstAddOnList = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var x) ? x : null;
			var secondAddOnList = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var y) ? y : null;
			return Database.DeepEqualsExpressSet(firstAddOnList, thisAddOns, other.Database, secondAddOnList, itemAddOns, true);
		}
	}
}
