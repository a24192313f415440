/*
 * Holds one sanitary terminal type record in an IfcDatabase, adding a predefined-type enum to the
 * fields its base type carries. Records enter a database three ways. Spawn creates a new one, the
 * load method builds one from STEP argument strings, and the copy methods rebuild it in another
 * database with its references remapped. ToString writes it back as a STEP instance line. The
 * constructor computes a CRC content hash over every field except GlobalId and OwnerHistory.
 * Together with SameContent, DeepHash and DeepEquals, this lets deep copying reuse an equal record
 * already in the target instead of adding a duplicate.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
namespace NotIfc.Ifc4
{
	public sealed class IfcSanitaryTerminalType : IfcFlowTerminalType
	{
		/// <summary>
		/// Both the entry's null-or-value tag and its value feed the content hash and the deep
		/// hash.
		/// </summary>
		public readonly Entry<IfcSanitaryTerminalTypeEnum> PredefinedType;
		public override IfcClassId ClassId() { return IfcClassId.IfcSanitaryTerminalType; }
		/// <summary>
		/// Computes the content hash from the content fields and hands it to the private
		/// constructor. It then registers the object, so building through this overload always adds
		/// the record to the database.
		/// </summary>
		public IfcSanitaryTerminalType(IfcDatabase database, IfcId id, QGuid /*IfcGUID*/ globalId_1, Entry<IfcId /*OwnerHistory*/> ownerHistory_2, Entry<IfcId /*Label*/> name_3, Entry<IfcId /*Text*/> description_4, Entry<IfcId /*Label*/> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId /*IfcPropertySetDefinition*/>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId /*IfcRepresentationMap*/>> representationMaps_7, Entry<IfcId /*Label*/> tag_8, Entry<IfcId /*Label*/> elementType_9, Entry<IfcSanitaryTerminalTypeEnum> predefinedType_10)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
		{
			// Runs after the chained constructors have assigned every field, so the database
			// receives a fully initialised object.
			AddToDatabase();
		}
		/// <summary>
		/// Takes a precomputed hash and does not register the object. SpawnDeepCopyTo relies on
		/// this to build a detached probe with a null database, and to add its real copy
		/// explicitly.
		/// </summary>
		IfcSanitaryTerminalType(IfcDatabase database, IfcId id, QGuid /*IfcGUID*/ globalId_1, Entry<IfcId /*OwnerHistory*/> ownerHistory_2, Entry<IfcId /*Label*/> name_3, Entry<IfcId /*Text*/> description_4, Entry<IfcId /*Label*/> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId /*IfcPropertySetDefinition*/>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId /*IfcRepresentationMap*/>> representationMaps_7, Entry<IfcId /*Label*/> tag_8, Entry<IfcId /*Label*/> elementType_9, Entry<IfcSanitaryTerminalTypeEnum> predefinedType_10, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			PredefinedType = predefinedType_10;
		}
		#region spawning
		/// <summary>
		/// Throws if db already maps globalId_1 to an id. Otherwise the record takes the id one
		/// above db.MaxIfcId(): if the highest id is 41, the new record gets 42. The public
		/// constructor then adds it to db.
		/// </summary>
		public static IfcSanitaryTerminalType Spawn(IfcDatabase db, QGuid /*IfcGUID*/ globalId_1, Entry<IfcId /*OwnerHistory*/> ownerHistory_2, Entry<IfcId /*Label*/> name_3, Entry<IfcId /*Text*/> description_4, Entry<IfcId /*Label*/> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId /*IfcPropertySetDefinition*/>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId /*IfcRepresentationMap*/>> representationMaps_7, Entry<IfcId /*Label*/> tag_8, Entry<IfcId /*Label*/> elementType_9, Entry<IfcSanitaryTerminalTypeEnum> predefinedType_10)
		{
			IfcId? existingId_11 = db.GetIfcIdForGuid(globalId_1);
			if ((existingId_11.HasValue))
				throw new Exception("IfcSanitaryTerminalType.Spawn : database already contains guid " + globalId_1.IfcGuid);

			return new IfcSanitaryTerminalType(
				db,
				new IfcId(db.MaxIfcId() + 1),
				globalId_1,
				ownerHistory_2,
				name_3,
				description_4,
				applicableOccurrence_5,
				hasPropertySets_6,
				representationMaps_7,
				tag_8,
				elementType_9,
				predefinedType_10);
		}
		#endregion
		#region load
		/// <summary>
		/// Parses argument slots 1 to 9 of data in order; slot 0 is not read, since the GUID
		/// arrives as globalId_1. A slot that fails to parse is reported as an error, replaced by a
		/// null entry, and makes the returned flag false. Parsing still continues, so an object is
		/// always built and, through the public constructor, added to the database.
		/// </summary>
		public static (bool, IfcBase) TrySanitaryTerminalTypeFromIfcString(IfcDatabase database, IfcId id, QGuid /*IfcGUID*/ globalId_1, List<string> data)
		{
			string /*IfcId<Label>*/ item0;
			bool ok1 = true;
			// An index past the end of data is read as "$", the STEP unset marker, so a short
			// argument list does not throw on indexing.
			item0 = 1 < data.Count ? data[1] : "$";
			Entry<IfcId /*OwnerHistory*/> ownerHistory_2;
			if (!ImportIO.TryFromIfcString(item0, out ownerHistory_2)) {
				ok1 = false;
				Messages.Handle(Messages.Type.Error, "IfcSanitaryTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item0);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			item0 = 2 < data.Count ? data[2] : "$";
			Entry<IfcId /*Label*/> name_3;
			if (!ImportIO.TryFromIfcString(item0, out name_3)) {
				ok1 = false;
				Messages.Handle(Messages.Type.Error, "IfcSanitaryTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item0);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			item0 = 3 < data.Count ? data[3] : "$";
			Entry<IfcId /*Text*/> description_4;
			if (!ImportIO.TryFromIfcString(item0, out description_4)) {
				ok1 = false;
				Messages.Handle(Messages.Type.Error, "IfcSanitaryTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item0);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			item0 = 4 < data.Count ? data[4] : "$";
			Entry<IfcId /*Label*/> applicableOccurrence_5;
			if (!ImportIO.TryFromIfcString(item0, out applicableOccurrence_5)) {
				ok1 = false;
				Messages.Handle(Messages.Type.Error, "IfcSanitaryTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item0);
				applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			item0 = 5 < data.Count ? data[5] : "$";
			Entry<ReadOnlyCollection<IfcId /*IfcPropertySetDefinition*/>> hasPropertySets_6;
			if (!ImportIO.TryFromIfcString(item0, out hasPropertySets_6)) {
				ok1 = false;
				Messages.Handle(Messages.Type.Error, "IfcSanitaryTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + item0);
				// The list fields fall back to a null entry that holds an empty collection rather
				// than a null reference.
				hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			item0 = 6 < data.Count ? data[6] : "$";
			Entry<ReadOnlyCollection<IfcId /*IfcRepresentationMap*/>> representationMaps_7;
			if (!ImportIO.TryFromIfcString(item0, out representationMaps_7)) {
				ok1 = false;
				Messages.Handle(Messages.Type.Error, "IfcSanitaryTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + item0);
				representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			item0 = 7 < data.Count ? data[7] : "$";
			Entry<IfcId /*Label*/> tag_8;
			if (!ImportIO.TryFromIfcString(item0, out tag_8)) {
				ok1 = false;
				Messages.Handle(Messages.Type.Error, "IfcSanitaryTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item0);
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			item0 = 8 < data.Count ? data[8] : "$";
			Entry<IfcId /*Label*/> elementType_9;
			if (!ImportIO.TryFromIfcString(item0, out elementType_9)) {
				ok1 = false;
				Messages.Handle(Messages.Type.Error, "IfcSanitaryTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item0);
				elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			item0 = 9 < data.Count ? data[9] : "$";
			Entry<IfcSanitaryTerminalTypeEnum> predefinedType_10;
			if (!ImportIO.TryFromIfcString(item0, out predefinedType_10)) {
				ok1 = false;
				Messages.Handle(Messages.Type.Error, "IfcSanitaryTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcSanitaryTerminalTypeEnum> from " + item0);
				// The enum field falls back to its NULL member wrapped in a null entry.
				predefinedType_10 = new Entry<IfcSanitaryTerminalTypeEnum>(DataEntry.Null, IfcSanitaryTerminalTypeEnum.NULL);
			}
			// The flag is true only if all nine slots parsed.
			return (ok1, new IfcSanitaryTerminalType(
				database,
				id,
				globalId_1,
				ownerHistory_2,
				name_3,
				description_4,
				applicableOccurrence_5,
				hasPropertySets_6,
				representationMaps_7,
				tag_8,
				elementType_9,
				predefinedType_10));
		}
		#endregion
		#region give STEP
		/// <summary>
		/// Emits the fields in the slot order the load method reads them, after the id and GUID.
		/// The label and text fields go through SelectToIfcString with the database; the others go
		/// through ToIfcString.
		/// </summary>
		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= IFCSANITARYTERMINALTYPE("
				+ global::ImportIO.ToIfcString(GlobalId) + ","
				+ ImportIO.ToIfcString(OwnerHistory) + ","
				+ ImportIO.SelectToIfcString(Name, Database) + ","
				+ ImportIO.SelectToIfcString(Description, Database) + ","
				+ ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + ","
				+ ImportIO.ToIfcString(HasPropertySets) + ","
				+ ImportIO.ToIfcString(RepresentationMaps) + ","
				+ ImportIO.SelectToIfcString(Tag, Database) + ","
				+ ImportIO.SelectToIfcString(ElementType, Database) + ","
				+ ImportIO.ToIfcString(PredefinedType) + ");";
		}
		#endregion
		#region references
		/// <summary>
		/// Adds no ids of its own, because PredefinedType holds an enum rather than a reference.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }
		#endregion
		#region copying
		/// <summary>
		/// Remaps this record's id and every id-valued field through map, keeping GlobalId and
		/// PredefinedType unchanged. It then constructs the copy in other, which registers it there
		/// with a hash recomputed from the remapped fields.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId id = IfcId.IfcIdCopy(map);
			Entry<IfcId /*OwnerHistory*/> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId /*Label*/> name_3 = Name.IfcIdCopy(map);
			Entry<IfcId /*Text*/> description_4 = Description.IfcIdCopy(map);
			Entry<IfcId /*Label*/> applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId /*IfcPropertySetDefinition*/>> hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId /*IfcRepresentationMap*/>> representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
			Entry<IfcId /*Label*/> tag_8 = Tag.IfcIdCopy(map);
			Entry<IfcId /*Label*/> elementType_9 = ElementType.IfcIdCopy(map);
			new IfcSanitaryTerminalType(other, id, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
		}
		/// <summary>
		/// Copies this record into target, together with everything it references via IfcIdSpawn,
		/// and records each old-to-new id in map. It either reuses an equal record already in
		/// target or adds a new one, then copies the add-ons attached to this record.
		/// </summary>
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// An id already in map was copied or matched earlier. Returning here avoids
			// duplicating records that are shared by several referrers.
			if (map.ContainsKey(IfcId))
				return; // we are done
			// Referenced records are spawned first, so their target ids exist before this record
			// is compared or built.
			Entry<IfcId /*OwnerHistory*/> ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId /*Label*/> name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId /*Text*/> description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId /*Label*/> applicableOccurrence_5 = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<ReadOnlyCollection<IfcId /*IfcPropertySetDefinition*/>> hasPropertySets_6 = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<ReadOnlyCollection<IfcId /*IfcRepresentationMap*/>> representationMaps_7 = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId /*Label*/> tag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId /*Label*/> elementType_9 = ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			// If target already uses this GUID, the copy gets a fresh one from target.SpawnGuid
			// instead of reusing it.
			QGuid globalId = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
			uint contentHash = ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
			// Builds a detached probe with a null database and null id that carries the hash, and
			// passes it to target.ExistingIfcId to get candidate ids. A null result means there
			// are no candidates.
			IEnumerable<IfcId /*IfcSanitaryTerminalType*/> existing = target.ExistingIfcId(new IfcSanitaryTerminalType(null, IfcId.Null, globalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, contentHash));
			// Candidates are tried in ascending id order, so when several match, the lowest id is
			// the one reused.
			if (existing != null)
				foreach (IfcId item in existing.OrderBy(x => x.Id))
				{
					IfcSanitaryTerminalType candidate = (IfcSanitaryTerminalType) target.GetObject(item);
					// The deep comparison walks referenced records in both databases. A match maps
					// this id to the existing record and adds nothing.
					if (DeepEquals(thisAddOns, candidate, targetAddOns, false))
					{
						map.Add(IfcId, item);
						return;
					}
				}
			// With no match, the copy takes the id one above target's current maximum and uses the
			// hash computed above. It must be added explicitly because the private constructor
			// does not register it.
			IfcSanitaryTerminalType copy = new IfcSanitaryTerminalType(target, new IfcId(target.MaxIfcId() + 1), globalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, contentHash);
			copy.AddToDatabase();
			// The mapping is recorded before add-ons are processed, so later lookups of this id
			// during their copying resolve to the copy.
			map.Add(IfcId, copy.IfcId);
			// Add-ons listed for this id are hooked onto the copy's new id; ids that resolve to no
			// object are skipped.
			if (thisAddOns.TryGetValue(IfcId, out var addOns) && addOns != null)
				foreach (IfcBase addOn in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
					addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
		}
		/// <summary>
		/// Has an empty body, matching AddOnTo, which names no record this one attaches to.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}
		#endregion
		#region comparison
		/// <summary>
		/// Requires the same GlobalId and OwnerHistory on top of SameContent. A null argument or
		/// one of another type gives false.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item == null)
				return false;
			if (!(item is IfcSanitaryTerminalType))
				return false;
			IfcSanitaryTerminalType o = (IfcSanitaryTerminalType)item;
			if (GlobalId != o.GlobalId)
				return false;
			if (OwnerHistory != o.OwnerHistory)
				return false;
			return SameContent(o);
		}
		/// <summary>
		/// Compares only the fields that feed ComputeContentHash, ignoring identity.
		/// HasPropertySets goes through the set comparison and RepresentationMaps through the plain
		/// one, the same split the hash uses.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item == null)
				return false;
			if (!(item is IfcSanitaryTerminalType))
				return false;
			IfcSanitaryTerminalType o = (IfcSanitaryTerminalType)item;
			if (Name != o.Name)
				return false;
			if (Description != o.Description)
				return false;
			if (ApplicableOccurrence != o.ApplicableOccurrence)
				return false;
			if (!HasPropertySets.ContentEqualsExpressSet(o.HasPropertySets))
				return false;
			if (!RepresentationMaps.ContentEquals(o.RepresentationMaps))
				return false;
			if (Tag != o.Tag)
				return false;
			if (ElementType != o.ElementType)
				return false;
			if (PredefinedType != o.PredefinedType)
				return false;
			return true;
		}
		/// <summary>
		/// Computes a CRC32 over the eight content fields in a fixed order. GlobalId and
		/// OwnerHistory are left out, so records differing only in identity hash alike.
		/// </summary>
		static uint ComputeContentHash(Entry<IfcId /*Label*/> name_3, Entry<IfcId /*Text*/> description_4, Entry<IfcId /*Label*/> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId /*IfcPropertySetDefinition*/>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId /*IfcRepresentationMap*/>> representationMaps_7, Entry<IfcId /*Label*/> tag_8, Entry<IfcId /*Label*/> elementType_9, Entry<IfcSanitaryTerminalTypeEnum> predefinedType_10)
		{
			Crc32 crc = new Crc32();
			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			ImportIO.Add(crc, applicableOccurrence_5);
			ImportExtensions.AddExpressSet(crc, hasPropertySets_6);
			ImportExtensions.Add(crc, representationMaps_7);
			ImportIO.Add(crc, tag_8);
			ImportIO.Add(crc, elementType_9);
			// The tag byte is always added, and the value byte only when present. A null entry
			// therefore hashes differently from one holding a value, whatever its stored value is.
			crc.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value)
			{
				crc.Add((byte)predefinedType_10.Value);
			}
			return crc.Inverse;
		}
		#endregion
		#region deepCopy
		/// <summary>
		/// Returns an empty sequence: this record names no record it attaches to.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}
		#endregion
		#region deepComparison
		/// <summary>
		/// Follows ComputeContentHash's field order, but hashes each referenced record by its own
		/// content through ImportDeepComparison rather than by id. Equal structures in different
		/// databases therefore hash alike. The add-ons listed for this id are folded in last
		/// through the set hashing helper.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 digest = new Crc32();
			ImportDeepComparison.AddDeepHash(digest, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(digest, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(digest, Database, ApplicableOccurrence, addOns);
			ImportDeepComparison.AddDeepHashExpressSet(digest, Database, HasPropertySets, addOns);
			ImportDeepComparison.AddDeepHash(digest, Database, RepresentationMaps, addOns);
			ImportDeepComparison.AddDeepHash(digest, Database, Tag, addOns);
			ImportDeepComparison.AddDeepHash(digest, Database, ElementType, addOns);
			digest.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value)
			{
				digest.Add((byte)PredefinedType.Value);
			}
			List<IfcId> addOnList;
			// A null addOns map, or no entry for this id, passes a null list on.
			addOnList = addOns != null && addOns.TryGetValue(IfcId, out var nc) ? nc : null;
			digest.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnList, addOns, true));
			return digest.Inverse;
		}
		/// <summary>
		/// Compares field by field across two databases in the same order as DeepHash, then
		/// compares the two add-on lists. Any mismatch returns false at once.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
				return false;
			if (!(item is IfcSanitaryTerminalType))
				return false;
			IfcSanitaryTerminalType o = (IfcSanitaryTerminalType)item;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, o.Database, o.Name, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, o.Database, o.Description, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, o.Database, o.ApplicableOccurrence, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, o.Database, o.HasPropertySets, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, o.Database, o.RepresentationMaps, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, o.Database, o.Tag, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, o.Database, o.ElementType, itemAddOns))
				return false;
			// The enum is compared directly because it refers to no other record.
			if (PredefinedType != o.PredefinedType)
				return false;
			List<IfcId> addOnList;
			List<IfcId> addOnListO;
			// Each side looks up its add-ons under its own id in its own map; a missing map or
			// entry yields a null list.
			addOnList = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var nc) ? nc : null;
			addOnListO = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out var nco) ? nco : null;
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, addOnList, thisAddOns, o.Database, addOnListO, itemAddOns, true))
				return false;
			return true;
		}
		#endregion
	}
}
