/*
 * Holds one track-element type object in an IfcDatabase. Besides single-id attributes and the
 * PredefinedType enum, it carries two id collections, HasPropertySets and RepresentationMaps.
 * Instances come from Spawn, the record parser or AddCopyTo, and each goes through the public
 * constructor, which hashes every attribute after OwnerHistory before adding the instance to the
 * database. HasPropertySets is handled with the express-set helpers in comparison, content hash,
 * deep hash and deep equality, while RepresentationMaps uses the plain collection helpers. Every
 * hash and its matching equality check must keep that same split.
 */
using Obtevia;
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4x3Add2 {
	public sealed class IfcTrackElementType : IfcBuiltElementType {
		/// <summary>
		/// Identifies the predefined types of a track element from which the type required may be set.
		/// </summary>
		public readonly Entry<IfcTrackElementTypeEnum> PredefinedType;
		public override IfcClassId ClassId() { return IfcClassId.IfcTrackElementType; }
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
		/// <param name="applicableOccurrence_5"><see cref="IfcTypeObject.ApplicableOccurrence"/></param>
		/// <param name="hasPropertySets_6"><see cref="IfcTypeObject.HasPropertySets"/></param>
		/// <param name="representationMaps_7"><see cref="IfcTypeProduct.RepresentationMaps"/></param>
		/// <param name="tag_8"><see cref="IfcTypeProduct.Tag"/></param>
		/// <param name="elementType_9"><see cref="IfcElementType.ElementType"/></param>
		/// <param name="predefinedType_10"><see cref="IfcTrackElementType.PredefinedType"/></param>
		public IfcTrackElementType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcTrackElementTypeEnum> predefinedType_10)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10)) { AddToDatabase(); }
		/// <summary>
		/// Receives the precomputed hash from the public constructor and passes it, with the ten
		/// inherited attributes, to the base. Only PredefinedType is stored here.
		/// </summary>
		private IfcTrackElementType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcTrackElementTypeEnum> predefinedType_10, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash) {
			PredefinedType = predefinedType_10;
		}
		/// <summary>
		/// Picks the next free id: with MaxIfcId() at 99, the new type object becomes id 100. A
		/// GUID that db already knows throws before anything is created.
		/// </summary>
		public static IfcTrackElementType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcTrackElementTypeEnum> predefinedType_10) {
			if (db.GetIfcIdForGuid(globalId_1) is object) throw new Exception("IfcTrackElementType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcTrackElementType(db, new IfcId(db.MaxIfcId()+1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}
		/// <summary>
		/// Reads data[1] to data[9] in declaration order; index 0 is skipped because the GlobalId
		/// arrives parsed. Each failed attribute is logged as an error, replaced by a Null entry
		/// and turns parsedOk false. Construction still happens, so a partly unreadable record is
		/// still added to the database.
		/// </summary>
		public static (bool parsedOk, IfcBase entity) TryTrackElementTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
			var parsedOk = true;
			string s;
			// Any index at or beyond data.Count reads as "$". A record of eight strings therefore
			// leaves elementType_9 and predefinedType_10 to be parsed from "$".
			s = (1 < data.Count) ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
			{
				parsedOk = false;
				Messages.Handle(Messages.Type.Error, "IfcTrackElementType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = (2 < data.Count) ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
			{
				parsedOk = false;
				Messages.Handle(Messages.Type.Error, "IfcTrackElementType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = (3 < data.Count) ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
			{
				parsedOk = false;
				Messages.Handle(Messages.Type.Error, "IfcTrackElementType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = (4 < data.Count) ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> applicableOccurrence_5))
			{
				parsedOk = false;
				Messages.Handle(Messages.Type.Error, "IfcTrackElementType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = (5 < data.Count) ? data[5] : "$"; 
			if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
			{
				parsedOk = false;
				Messages.Handle(Messages.Type.Error, "IfcTrackElementType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
				// The collection fallback pairs the Null marker with the empty id collection, so
				// Value is a collection object rather than null.
				hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			s = (6 < data.Count) ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
			{
				parsedOk = false;
				Messages.Handle(Messages.Type.Error, "IfcTrackElementType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
				representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			s = (7 < data.Count) ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8))
			{
				parsedOk = false;
				Messages.Handle(Messages.Type.Error, "IfcTrackElementType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = (8 < data.Count) ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> elementType_9))
			{
				parsedOk = false;
				Messages.Handle(Messages.Type.Error, "IfcTrackElementType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				elementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			// Index 9 is read from the record only when data holds at least ten strings.
			s = (9 < data.Count) ? data[9] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcTrackElementTypeEnum> predefinedType_10))
			{
				parsedOk = false;
				Messages.Handle(Messages.Type.Error, "IfcTrackElementType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcTrackElementTypeEnum> from " + s);
				// This NULL Value never enters a hash, because only a Data of Value makes the
				// hashing code add the Value byte.
				predefinedType_10 = new Entry<IfcTrackElementTypeEnum>(DataEntry.Null, IfcTrackElementTypeEnum.NULL);
			}
			// Keeps the record's id and GUID as given. Unlike Spawn, this path does not call
			// GetIfcIdForGuid.
			return (parsedOk, new IfcTrackElementType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
		}
		/// <summary>
		/// Emits attributes in parse order. Name, Description, ApplicableOccurrence, Tag and
		/// ElementType go through SelectToIfcString with the database. OwnerHistory, both
		/// collections and PredefinedType are written straight from their entries.
		/// </summary>
		public override string ToString() { return IfcId.ToIfcString() + "= IFCTRACKELEMENTTYPE(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name,Database) + "," + ImportIO.SelectToIfcString(Description,Database) + "," + ImportIO.SelectToIfcString(ApplicableOccurrence,Database) + "," + ImportIO.ToIfcString(HasPropertySets) + "," + ImportIO.ToIfcString(RepresentationMaps) + "," + ImportIO.SelectToIfcString(Tag,Database) + "," + ImportIO.SelectToIfcString(ElementType,Database) + "," + ImportIO.ToIfcString(PredefinedType) + ");"; }
		/// <summary>
		/// PredefinedType holds no id, so nothing is added beyond the inherited list.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds();
		}
		/// <summary>
		/// Translates the own IfcId and every id-bearing attribute through map, the two collections
		/// included. GlobalId and PredefinedType cross unchanged, and constructing the copy is what
		/// registers it in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			var ifcIdHere = IfcId.IfcIdCopy(map); var ownerHistory_2Here = OwnerHistory.IfcIdCopy(map); var name_3Here = Name.IfcIdCopy(map); var description_4Here = Description.IfcIdCopy(map); var applicableOccurrence_5Here = ApplicableOccurrence.IfcIdCopy(map); var hasPropertySets_6Here = HasPropertySets.IfcIdCopy(map); var representationMaps_7Here = RepresentationMaps.IfcIdCopy(map); var tag_8Here = Tag.IfcIdCopy(map); var elementType_9Here = ElementType.IfcIdCopy(map); 
			IfcTrackElementType cp = new IfcTrackElementType(other,ifcIdHere,GlobalId,ownerHistory_2Here,name_3Here,description_4Here,applicableOccurrence_5Here,hasPropertySets_6Here,representationMaps_7Here,tag_8Here,elementType_9Here,PredefinedType); ; }
		/// <summary>
		/// Adds GlobalId and OwnerHistory to SameContent, so equal content under a different GUID
		/// is not SameData.
		/// </summary>
		public override bool SameData(IIfcBase item) { if (item is null) return false; return item is IfcTrackElementType t && GlobalId==t.GlobalId && OwnerHistory==t.OwnerHistory && SameContent(t); }
		/// <summary>
		/// HasPropertySets uses ContentEqualsExpressSet and RepresentationMaps uses ContentEquals,
		/// mirroring AddExpressSet and Add in ComputeContentHash. Changing one side alone can give
		/// equal content different hashes.
		/// </summary>
		public override bool SameContent(IIfcBase item) { if (item is null) return false; return item is IfcTrackElementType t && Name==t.Name && Description==t.Description && ApplicableOccurrence==t.ApplicableOccurrence && HasPropertySets.ContentEqualsExpressSet(t.HasPropertySets) && RepresentationMaps.ContentEquals(t.RepresentationMaps) && Tag==t.Tag && ElementType==t.ElementType && PredefinedType==t.PredefinedType; }
		/// <summary>
		/// Hashes the eight attributes after OwnerHistory in declaration order. PredefinedType adds
		/// its Data byte and, only when Data is Value, its Value byte, so an unset entry hashes
		/// alike whatever Value it holds.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcTrackElementTypeEnum> predefinedType_10) { Crc32 ch = new Crc32(); ImportIO.Add(ch, name_3); ImportIO.Add(ch, description_4); ImportIO.Add(ch, applicableOccurrence_5); ch.AddExpressSet(hasPropertySets_6); ch.Add(representationMaps_7); ImportIO.Add(ch, tag_8); ImportIO.Add(ch, elementType_9); ch.Add((byte)predefinedType_10.Data); if (predefinedType_10.Data == DataEntry.Value) ch.Add((byte)predefinedType_10.Value); return ch.Inverse; }
		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
		/// <summary>
		/// Follows the same attribute sequence as ComputeContentHash, but each id is resolved in
		/// Database: AddDeepHashExpressSet handles HasPropertySets and AddDeepHash handles the
		/// rest. The list stored under this IfcId in addOns, or null when absent, is hashed last.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId,List<IfcId>> addOns,bool callAsAddOn) { Crc32 ch = new Crc32(); ImportDeepComparison.AddDeepHash(ch,Database,Name,addOns); ImportDeepComparison.AddDeepHash(ch,Database,Description,addOns); ImportDeepComparison.AddDeepHash(ch,Database,ApplicableOccurrence,addOns); ImportDeepComparison.AddDeepHashExpressSet(ch,Database,HasPropertySets,addOns); ImportDeepComparison.AddDeepHash(ch,Database,RepresentationMaps,addOns); ImportDeepComparison.AddDeepHash(ch,Database,Tag,addOns); ImportDeepComparison.AddDeepHash(ch,Database,ElementType,addOns); ch.Add((byte)PredefinedType.Data); if (PredefinedType.Data == DataEntry.Value) ch.Add((byte)PredefinedType.Value); var thisAddOns = addOns is object && addOns.TryGetValue(IfcId,out List<IfcId> t) ? t : null; ch.Add(SharedDeepComparison.DeepHashExpressSet(Database,thisAddOns,addOns,true)); return ch.Inverse; }
		/// <summary>
		/// Stops at the first differing attribute. References are resolved in each side's own
		/// database, HasPropertySets through the express-set variant, and PredefinedType is
		/// compared with ==. Finally, each entity's own add-on list from its own dictionary is
		/// compared.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId,List<IfcId>> thisAddOns,IIfcBase item,Dictionary<IfcId,List<IfcId>> itemAddOns,bool callAsAddOn) { if (item is null) return false; if (!(item is IfcTrackElementType p)) return false; if (!ImportDeepComparison.DeepEquals(Database,Name,thisAddOns,p.Database,p.Name,itemAddOns)) return false; if (!ImportDeepComparison.DeepEquals(Database,Description,thisAddOns,p.Database,p.Description,itemAddOns)) return false; if (!ImportDeepComparison.DeepEquals(Database,ApplicableOccurrence,thisAddOns,p.Database,p.ApplicableOccurrence,itemAddOns)) return false; if (!ImportDeepComparison.DeepEqualsExpressSet(Database,HasPropertySets,thisAddOns,p.Database,p.HasPropertySets,itemAddOns)) return false; if (!ImportDeepComparison.DeepEquals(Database,RepresentationMaps,thisAddOns,p.Database,p.RepresentationMaps,itemAddOns)) return false; if (!ImportDeepComparison.DeepEquals(Database,Tag,thisAddOns,p.Database,p.Tag,itemAddOns)) return false; if (!ImportDeepComparison.DeepEquals(Database,ElementType,thisAddOns,p.Database,p.ElementType,itemAddOns)) return false; if (!(PredefinedType==p.PredefinedType)) return false; var tt = thisAddOns is object && thisAddOns.TryGetValue(IfcId,out List<IfcId> t) ? t : null; var pp = itemAddOns is object && itemAddOns.TryGetValue(p.IfcId,out List<IfcId> i) ? i : null; return SharedDeepComparison.DeepEqualsExpressSet(Database,tt,thisAddOns,p.Database,pp,itemAddOns,true); }
	}
}
