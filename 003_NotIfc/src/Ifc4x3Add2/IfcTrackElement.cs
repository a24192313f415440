/*
 * Holds one track-element instance in an IfcDatabase and carries it through creation, import from
 * a text record, export, copying to another database and comparison. Spawn, the record parser and
 * AddCopyTo all end in the public constructor. That constructor first computes a CRC-32 content
 * hash over every attribute after OwnerHistory and then registers the instance. SameData and
 * SameContent compare stored values and ids, while DeepHash and DeepEquals follow referenced
 * entities and add-on lists through the deep-comparison helpers. The constructor, the parser and
 * ToString share one attribute order: GlobalId, OwnerHistory, Name, Description, ObjectType,
 * ObjectPlacement, Representation, Tag, PredefinedType.
 */
using Obtevia;
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2 {
	public sealed class IfcTrackElement : IfcBuiltElement {
		/// <summary>
		/// Identifies the generic type of the track element according to some product partitive classification. Corresponding definition can be specified in <see cref="IfcPropertySet"/> by using appropriate type.
		/// </summary>
		public readonly Entry<IfcTrackElementTypeEnum> PredefinedType;
		public override IfcClassId ClassId() { return IfcClassId.IfcTrackElement; }
		/// <summary>
		/// Constructor that will also add the instance to the database.
		/// See <see cref="Spawn"/> for recommended way to create instances.
		/// </summary>
		/// <param name="database">The database that this instance will belong to.</param>
		/// <param name="id"><see cref="IfcRoot.IfcId"/></param>
		/// <param name="globalId_1"><see cref="IfcRoot.GlobalId"/></param>
		/// <param name="ownerHistory_2"><see cref="IfcRoot.OwnerHistory"/></param>
		/// <param name="name_3"><see cref="IfcRoot.Name"/></param>
		/// <param name="description_4"><see cref="IfcRoot.Description"/></param>
		/// <param name="objectType_5"><see cref="IfcObject.ObjectType"/></param>
		/// <param name="objectPlacement_6"><see cref="IfcProduct.ObjectPlacement"/></param>
		/// <param name="representation_7"><see cref="IfcProduct.Representation"/></param>
		/// <param name="tag_8"><see cref="IfcElement.Tag"/></param>
		/// <param name="predefinedType_9"><see cref="IfcTrackElement.PredefinedType"/></param>
		public IfcTrackElement(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcTrackElementTypeEnum> predefinedType_9)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9)) { AddToDatabase(); }
		/// <summary>
		/// The hash is computed before any field exists, so ComputeContentHash is static and works
		/// on the raw arguments. The base receives the hash along with the inherited attributes,
		/// and only PredefinedType is stored at this level.
		/// </summary>
		private IfcTrackElement(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcTrackElementTypeEnum> predefinedType_9, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash) {
			PredefinedType = predefinedType_9;
		}
		/// <summary>
		/// Creates a new instance with the next free id: if MaxIfcId() returns 41, the entity gets
		/// id 42. It throws before anything is built when the GUID is already mapped in db.
		/// </summary>
		public static IfcTrackElement Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcTrackElementTypeEnum> predefinedType_9) {
			if (db.GetIfcIdForGuid(globalId_1) is object) throw new Exception("IfcTrackElement.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcTrackElement(db, new IfcId(db.MaxIfcId()+1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
		}
		/// <summary>
		/// Reads data[1] to data[8] in declaration order. Index 0 is not read because the GlobalId
		/// arrives already parsed. A bad attribute does not stop parsing: it is logged, replaced by
		/// a Null entry and turns parsedOk false. The entity is still constructed and therefore
		/// added to the database, so callers must look at parsedOk.
		/// </summary>
		public static (bool parsedOk, IfcBase entity) TryTrackElementFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
			var parsedOk = true;
			string s;
			// A short record is padded, so any index at or beyond data.Count is read as "$", the
			// STEP unset marker. With data.Count == 5, indices 5 to 8 all become "$".
			s = (1 < data.Count) ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
			{
				parsedOk = false;
				Messages.Handle(Messages.Type.Error, "IfcTrackElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = (2 < data.Count) ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
			{
				parsedOk = false;
				Messages.Handle(Messages.Type.Error, "IfcTrackElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = (3 < data.Count) ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
			{
				parsedOk = false;
				Messages.Handle(Messages.Type.Error, "IfcTrackElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = (4 < data.Count) ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5))
			{
				parsedOk = false;
				Messages.Handle(Messages.Type.Error, "IfcTrackElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = (5 < data.Count) ? data[5] : "$"; 
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectPlacement_6))
			{
				parsedOk = false;
				Messages.Handle(Messages.Type.Error, "IfcTrackElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = (6 < data.Count) ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> representation_7))
			{
				parsedOk = false;
				Messages.Handle(Messages.Type.Error, "IfcTrackElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = (7 < data.Count) ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8))
			{
				parsedOk = false;
				Messages.Handle(Messages.Type.Error, "IfcTrackElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = (8 < data.Count) ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcTrackElementTypeEnum> predefinedType_9))
			{
				parsedOk = false;
				Messages.Handle(Messages.Type.Error, "IfcTrackElement " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcTrackElementTypeEnum> from " + s);
				// The NULL Value in this fallback never reaches a hash, because ComputeContentHash
				// and DeepHash add Value only when Data is Value.
				predefinedType_9 = new Entry<IfcTrackElementTypeEnum>(DataEntry.Null, IfcTrackElementTypeEnum.NULL);
			}
			// Uses the id and GUID from the record as given. Unlike Spawn, this path does not
			// consult GetIfcIdForGuid.
			return (parsedOk, new IfcTrackElement(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
		}
		/// <summary>
		/// Writes attributes in the order the parser reads them. Name, Description, ObjectType and
		/// Tag go through SelectToIfcString together with the owning database. OwnerHistory,
		/// ObjectPlacement and Representation are written straight from their entries.
		/// </summary>
		public override string ToString() { return IfcId.ToIfcString() + "= IFCTRACKELEMENT(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name,Database) + "," + ImportIO.SelectToIfcString(Description,Database) + "," + ImportIO.SelectToIfcString(ObjectType,Database) + "," + ImportIO.ToIfcString(ObjectPlacement) + "," + ImportIO.ToIfcString(Representation) + "," + ImportIO.SelectToIfcString(Tag,Database) + "," + ImportIO.ToIfcString(PredefinedType) + ");"; }
		/// <summary>
		/// PredefinedType is an enum, so every referenced id comes from inherited attributes.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds();
		}
		/// <summary>
		/// Translates the own IfcId and every id attribute through map with IfcIdCopy. GlobalId and
		/// PredefinedType go across unchanged because they hold no ids. Building the copy is what
		/// stores it in other, so nothing is returned.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			var ifcIdHere = IfcId.IfcIdCopy(map); var ownerHistory_2Here = OwnerHistory.IfcIdCopy(map); var name_3Here = Name.IfcIdCopy(map); var description_4Here = Description.IfcIdCopy(map); var objectType_5Here = ObjectType.IfcIdCopy(map); var objectPlacement_6Here = ObjectPlacement.IfcIdCopy(map); var representation_7Here = Representation.IfcIdCopy(map); var tag_8Here = Tag.IfcIdCopy(map); 
			IfcTrackElement cp = new IfcTrackElement(other,ifcIdHere,GlobalId,ownerHistory_2Here,name_3Here,description_4Here,objectType_5Here,objectPlacement_6Here,representation_7Here,tag_8Here,PredefinedType); ; }
		/// <summary>
		/// Adds identity to SameContent: two instances with equal content but different GUIDs are
		/// SameContent but not SameData.
		/// </summary>
		public override bool SameData(IIfcBase item) { if (item is null) return false; return item is IfcTrackElement t && GlobalId==t.GlobalId && OwnerHistory==t.OwnerHistory && SameContent(t); }
		/// <summary>
		/// Compares the seven attributes that feed ComputeContentHash, using == on the entries.
		/// Referenced ids must match exactly, and the referenced entities themselves are not
		/// inspected here.
		/// </summary>
		public override bool SameContent(IIfcBase item) { if (item is null) return false; return item is IfcTrackElement t && Name==t.Name && Description==t.Description && ObjectType==t.ObjectType && ObjectPlacement==t.ObjectPlacement && Representation==t.Representation && Tag==t.Tag && PredefinedType==t.PredefinedType; }
		/// <summary>
		/// Hashes the same seven attributes as SameContent, in the same order. PredefinedType
		/// always adds its Data byte and adds its Value byte only when Data is Value, so an unset
		/// entry contributes one byte and a set one two.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcTrackElementTypeEnum> predefinedType_9) { Crc32 ch = new Crc32(); ImportIO.Add(ch, name_3); ImportIO.Add(ch, description_4); ImportIO.Add(ch, objectType_5); ImportIO.Add(ch, objectPlacement_6); ImportIO.Add(ch, representation_7); ImportIO.Add(ch, tag_8); ch.Add((byte)predefinedType_9.Data); if (predefinedType_9.Data == DataEntry.Value) ch.Add((byte)predefinedType_9.Value); return ch.Inverse; }
		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
		/// <summary>
		/// Each id attribute is followed into Database through AddDeepHash, and PredefinedType is
		/// hashed as in ComputeContentHash. The last input is the add-on list stored under this
		/// IfcId, which is null when addOns is null or has no entry, hashed with the express-set
		/// helper.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId,List<IfcId>> addOns,bool callAsAddOn) { Crc32 ch = new Crc32(); ImportDeepComparison.AddDeepHash(ch,Database,Name,addOns); ImportDeepComparison.AddDeepHash(ch,Database,Description,addOns); ImportDeepComparison.AddDeepHash(ch,Database,ObjectType,addOns); ImportDeepComparison.AddDeepHash(ch,Database,ObjectPlacement,addOns); ImportDeepComparison.AddDeepHash(ch,Database,Representation,addOns); ImportDeepComparison.AddDeepHash(ch,Database,Tag,addOns); ch.Add((byte)PredefinedType.Data); if (PredefinedType.Data == DataEntry.Value) ch.Add((byte)PredefinedType.Value); var thisAddOns = addOns is object && addOns.TryGetValue(IfcId,out List<IfcId> t) ? t : null; ch.Add(SharedDeepComparison.DeepHashExpressSet(Database,thisAddOns,addOns,true)); return ch.Inverse; }
		/// <summary>
		/// Returns false at the first attribute whose referenced entities differ across the two
		/// databases. PredefinedType needs no lookup and uses ==. Last, each entity's own add-on
		/// list, looked up in its own dictionary and null when absent, is compared with the
		/// express-set helper.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId,List<IfcId>> thisAddOns,IIfcBase item,Dictionary<IfcId,List<IfcId>> itemAddOns,bool callAsAddOn) { if (item is null) return false; if (!(item is IfcTrackElement p)) return false; if (!ImportDeepComparison.DeepEquals(Database,Name,thisAddOns,p.Database,p.Name,itemAddOns)) return false; if (!ImportDeepComparison.DeepEquals(Database,Description,thisAddOns,p.Database,p.Description,itemAddOns)) return false; if (!ImportDeepComparison.DeepEquals(Database,ObjectType,thisAddOns,p.Database,p.ObjectType,itemAddOns)) return false; if (!ImportDeepComparison.DeepEquals(Database,ObjectPlacement,thisAddOns,p.Database,p.ObjectPlacement,itemAddOns)) return false; if (!ImportDeepComparison.DeepEquals(Database,Representation,thisAddOns,p.Database,p.Representation,itemAddOns)) return false; if (!ImportDeepComparison.DeepEquals(Database,Tag,thisAddOns,p.Database,p.Tag,itemAddOns)) return false; if (!(PredefinedType==p.PredefinedType)) return false; var tt = thisAddOns is object && thisAddOns.TryGetValue(IfcId,out List<IfcId> t) ? t : null; var pp = itemAddOns is object && itemAddOns.TryGetValue(p.IfcId,out List<IfcId> i) ? i : null; return SharedDeepComparison.DeepEqualsExpressSet(Database,tt,thisAddOns,p.Database,pp,itemAddOns,true); }
	}
}
