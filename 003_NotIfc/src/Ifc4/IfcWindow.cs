/*
 * Represents one IFC4 window held in an IfcDatabase, adding five window attributes to the
 * inherited building-element ones. A window enters a database by being parsed from a STEP
 * attribute list, by Spawn with a fresh id, by AddCopyTo with an id map, or by SpawnDeepCopyTo
 * into another database, where an equal existing window may be reused instead. The public
 * constructor computes a CRC32 content hash and registers the object with AddToDatabase, while the
 * protected one takes a ready hash and leaves registration to its caller. SameContent,
 * ComputeContentHash, DeepHash and DeepEquals all cover the same eleven content fields and leave
 * out GlobalId and OwnerHistory.
 */
using System.Linq;

namespace NotIfc.Ifc4
{
	// <summary>IfcWindow provides the window instance within the spatial context of its placement reference, its enclosing space and element geometry.</summary>
	public class IfcWindow : IfcBuildingElement
	{
		// <summary>Overall height of window</summary>
		public readonly Entry<double> OverallHeight;
		// <summary>Overall width of window</summary>
		public readonly Entry<double> OverallWidth;
		// <summary>Predefined generic type of the window.</summary>
		public readonly Entry<IfcWindowTypeEnum> PredefinedType;
		// <summary>Identifies how the window is partitioned.</summary>
		public readonly Entry<IfcWindowTypePartitioningEnum> PartitioningType;
		// <summary>User defined specification of the partitioning type.</summary>
		public readonly Entry<IfcId> UserDefinedPartitioningType;
		/// <summary>
		/// SameContent and DeepEquals both compare the other object's ClassId against
		/// IfcClassId.IfcWindow, so an object whose ClassId returns something else never matches,
		/// even if it is an IfcWindow.
		/// </summary>
		public override IfcClassId ClassId() {
			return IfcClassId.IfcWindow;
		}
		/// <summary>
		/// Hashes the content fields first, then chains to the protected constructor, which assigns
		/// every field. Only after that does the body call AddToDatabase, so the database receives
		/// a fully built window. Any object built through this overload is registered as a side
		/// effect, whether or not the caller keeps the reference.
		/// </summary>
		public IfcWindow(
			IfcDatabase database,
			IfcId id,
			Obtevia.QGuid globalId_1,
			Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> objectType_5,
			Entry<IfcId> objectPlacement_6,
			Entry<IfcId> representation_7,
			Entry<IfcId> tag_8,
			Entry<double> overallHeight_9,
			Entry<double> overallWidth_10,
			Entry<IfcWindowTypeEnum> predefinedType_11,
			Entry<IfcWindowTypePartitioningEnum> partitioningType_12,
			Entry<IfcId> userDefinedPartitioningType_13) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, overallHeight_9, overallWidth_10, predefinedType_11, partitioningType_12, userDefinedPartitioningType_13, IfcWindow.ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, overallHeight_9, overallWidth_10, predefinedType_11, partitioningType_12, userDefinedPartitioningType_13)) {
			AddToDatabase();
		}
		/// <summary>
		/// Assigns fields without registering anything, so the caller decides whether the object is
		/// stored. SpawnDeepCopyTo uses this to build a throwaway probe with a null database and a
		/// Null id, and to build the real copy before it calls AddToDatabase itself.
		/// </summary>
		protected IfcWindow(
			IfcDatabase database,
			IfcId id,
			Obtevia.QGuid globalId_1,
			Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> objectType_5,
			Entry<IfcId> objectPlacement_6,
			Entry<IfcId> representation_7,
			Entry<IfcId> tag_8,
			Entry<double> overallHeight_9,
			Entry<double> overallWidth_10,
			Entry<IfcWindowTypeEnum> predefinedType_11,
			Entry<IfcWindowTypePartitioningEnum> partitioningType_12,
			Entry<IfcId> userDefinedPartitioningType_13,
			uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash) {
			OverallHeight = overallHeight_9;
			OverallWidth = overallWidth_10;
			PredefinedType = predefinedType_11;
			PartitioningType = partitioningType_12;
			UserDefinedPartitioningType = userDefinedPartitioningType_13;
		}
		/// <summary>
		/// Creates and registers a new window under the next free id. For example, if MaxIfcId
		/// returns 41, the window gets id 42.
		/// </summary>
		public static IfcWindow Spawn(
			IfcDatabase db,
			Obtevia.QGuid globalId_1,
			Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> objectType_5,
			Entry<IfcId> objectPlacement_6,
			Entry<IfcId> representation_7,
			Entry<IfcId> tag_8,
			Entry<double> overallHeight_9,
			Entry<double> overallWidth_10,
			Entry<IfcWindowTypeEnum> predefinedType_11,
			Entry<IfcWindowTypePartitioningEnum> partitioningType_12,
			Entry<IfcId> userDefinedPartitioningType_13) {
			// A guid may belong to only one object per database, so a duplicate aborts with an
			// exception before any id is taken or anything is stored.
			if (db.GetIfcIdForGuid(globalId_1).HasValue) {
				throw new System.Exception("IfcWindow.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}
			return new IfcWindow(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, overallHeight_9, overallWidth_10, predefinedType_11, partitioningType_12, userDefinedPartitioningType_13);
		}
		/// <summary>
		/// Rebuilds a window from the split attribute strings of one STEP record, with the guid
		/// already parsed by the caller. A field that fails to parse is logged as an error and
		/// replaced by a null entry, and the method goes on with the next field. It always returns
		/// a constructed, registered window; the bool only reports whether every field parsed.
		/// </summary>
		public static (bool, IfcBase) TryWindowFromIfcString(
			IfcDatabase database,
			IfcId id,
			Obtevia.QGuid globalId_1,
			System.Collections.Generic.List<string> data) {
			// Parse globalId_1 Obtevia.QGuid {1.0} from IfcRoot/GlobalId
			// Parse ownerHistory_2 Entry<IfcId> {0.0:3.0} from IfcRoot/OwnerHistory
			// Parse name_3 Entry<IfcId> {0.0:2.0} from IfcRoot/Name
			// Parse description_4 Entry<IfcId> {0.0:3.0} from IfcRoot/Description
			// Parse objectType_5 Entry<IfcId> {0.0:3.0} from IfcObject/ObjectType
			// Parse objectPlacement_6 Entry<IfcId> {0.0:3.0} from IfcProduct/ObjectPlacement
			// Parse representation_7 Entry<IfcId> {0.0:3.0} from IfcProduct/Representation
			// Parse tag_8 Entry<IfcId> {0.0:3.0} from IfcElement/Tag
			// Parse overallHeight_9 Entry<double> {0.0:2.0} from IfcWindow/OverallHeight
			// Parse overallWidth_10 Entry<double> {0.0:2.0} from IfcWindow/OverallWidth
			// Parse predefinedType_11 Entry<IfcWindowTypeEnum> {0.0:1.0} from IfcWindow/PredefinedType
			// Parse partitioningType_12 Entry<IfcWindowTypePartitioningEnum> {0.0:1.0} from IfcWindow/PartitioningType
			// Parse userDefinedPartitioningType_13 Entry<IfcId> {0.0:3.0} from IfcWindow/UserDefinedPartitioningType
			bool success = true;
			// data[0] is not read here because it holds the guid, which arrives already parsed as
			// globalId_1, so ownerHistory starts at index 1. Any index past the end of a short
			// list is handed to the parser as "$", the STEP marker for an unset value.
			string partValue = data.Count > 1 ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(partValue, out Entry<IfcId> ownerHistory_2)) {
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcWindow " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + partValue);
				// The fallback is a null entry rather than an early return, so one bad attribute
				// still yields a usable window and every other bad field also gets its own logged
				// message.
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			partValue = data.Count > 2 ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(partValue, out Entry<IfcId> name_3)) {
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcWindow " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + partValue);
				name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			partValue = data.Count > 3 ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(partValue, out Entry<IfcId> description_4)) {
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcWindow " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + partValue);
				description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			partValue = data.Count > 4 ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(partValue, out Entry<IfcId> objectType_5)) {
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcWindow " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + partValue);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			partValue = data.Count > 5 ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(partValue, out Entry<IfcId> objectPlacement_6)) {
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcWindow " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + partValue);
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			partValue = data.Count > 6 ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(partValue, out Entry<IfcId> representation_7)) {
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcWindow " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + partValue);
				representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			partValue = data.Count > 7 ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(partValue, out Entry<IfcId> tag_8)) {
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcWindow " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + partValue);
				tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			partValue = data.Count > 8 ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(partValue, out Entry<double> overallHeight_9)) {
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcWindow " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + partValue);
				// Numeric fallbacks pair DataEntry.Null with 0. The flag, not the number, marks
				// the value as absent.
				overallHeight_9 = new Entry<double>(DataEntry.Null, 0);
			}
			partValue = data.Count > 9 ? data[9] : "$";
			if (!ImportIO.TryFromIfcString(partValue, out Entry<double> overallWidth_10)) {
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcWindow " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + partValue);
				overallWidth_10 = new Entry<double>(DataEntry.Null, 0);
			}
			partValue = data.Count > 10 ? data[10] : "$";
			if (!ImportIO.TryFromIfcString(partValue, out Entry<IfcWindowTypeEnum> predefinedType_11)) {
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcWindow " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcWindowTypeEnum> from " + partValue);
				// Enum fallbacks use the NULL member together with DataEntry.Null, so
				// ComputeContentHash hashes only the flag byte for them.
				predefinedType_11 = new Entry<IfcWindowTypeEnum>(DataEntry.Null, IfcWindowTypeEnum.NULL);
			}
			partValue = data.Count > 11 ? data[11] : "$";
			if (!ImportIO.TryFromIfcString(partValue, out Entry<IfcWindowTypePartitioningEnum> partitioningType_12)) {
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcWindow " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcWindowTypePartitioningEnum> from " + partValue);
				partitioningType_12 = new Entry<IfcWindowTypePartitioningEnum>(DataEntry.Null, IfcWindowTypePartitioningEnum.NULL);
			}
			partValue = data.Count > 12 ? data[12] : "$";
			if (!ImportIO.TryFromIfcString(partValue, out Entry<IfcId> userDefinedPartitioningType_13)) {
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcWindow " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + partValue);
				userDefinedPartitioningType_13 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			// This goes through the public constructor, so even a partly failed parse is hashed
			// and added to the database.
			return (success, new IfcWindow(
				database,
				id,
				globalId_1,
				ownerHistory_2,
				name_3,
				description_4,
				objectType_5,
				objectPlacement_6,
				representation_7,
				tag_8,
				overallHeight_9,
				overallWidth_10,
				predefinedType_11,
				partitioningType_12,
				userDefinedPartitioningType_13));
		}
		/// <summary>
		/// Writes the window back as a STEP record, with attributes in the same order
		/// TryWindowFromIfcString reads them. Name, Description, ObjectType, Tag and
		/// UserDefinedPartitioningType go through SelectToIfcString, which is given the database.
		/// The other attributes are written by plain ToIfcString from the entry alone.
		/// </summary>
		public override string ToString() {
			return ImportIO.ToIfcString(this.IfcId) + "= IFCWINDOW("
			+ global::ImportIO.ToIfcString(GlobalId) + "," // globalId_1
			+ ImportIO.ToIfcString(OwnerHistory) + "," // ownerHistory_2
			+ ImportIO.SelectToIfcString(Name, Database) + "," // name_3
			+ ImportIO.SelectToIfcString(Description, Database) + "," // description_4
			+ ImportIO.SelectToIfcString(ObjectType, Database) + "," // objectType_5
			+ ImportIO.ToIfcString(ObjectPlacement) + "," // objectPlacement_6
			+ ImportIO.ToIfcString(Representation) + "," // representation_7
			+ ImportIO.SelectToIfcString(Tag, Database) + "," // tag_8
			+ ImportIO.ToIfcString(OverallHeight) + "," // overallHeight_9
			+ ImportIO.ToIfcString(OverallWidth) + "," // overallWidth_10
			+ ImportIO.ToIfcString(PredefinedType) + "," // predefinedType_11
			+ ImportIO.ToIfcString(PartitioningType) + "," // partitioningType_12
			+ ImportIO.SelectToIfcString(UserDefinedPartitioningType, Database) // userDefinedPartitioningType_13
			+ ");";
		}
		/// <summary>
		/// Returns a new window that keeps this one's id, guid and every other attribute but swaps
		/// in the given placement and representation. A Null id becomes an entry flagged
		/// DataEntry.Null, and any other id is flagged as a value. Because the public constructor
		/// is used, the new object is hashed again and passed to AddToDatabase under the same
		/// IfcId.
		/// </summary>
		public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId) {
			return new IfcWindow(
				Database, // database
				this.IfcId, // id
				GlobalId, // globalId_1 Obtevia.QGuid {1.0}
				OwnerHistory, // ownerHistory_2 Entry<IfcId> {0.0:3.0}
				Name, // name_3 Entry<IfcId> {0.0:2.0}
				Description, // description_4 Entry<IfcId> {0.0:3.0}
				ObjectType, // objectType_5 Entry<IfcId> {0.0:3.0}
				new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), // objectPlacement_6 Entry<IfcId> {0.0:3.0}
				new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), // representation_7 Entry<IfcId> {0.0:3.0}
				Tag, // tag_8 Entry<IfcId> {0.0:3.0}
				OverallHeight, // overallHeight_9 Entry<double> {0.0:2.0}
				OverallWidth, // overallWidth_10 Entry<double> {0.0:2.0}
				PredefinedType, // predefinedType_11 Entry<IfcWindowTypeEnum> {0.0:1.0}
				PartitioningType, // partitioningType_12 Entry<IfcWindowTypePartitioningEnum> {0.0:1.0}
				UserDefinedPartitioningType 
			);
		}
		/// <summary>
		/// Yields the ids the base class reports, then adds UserDefinedPartitioningType only when
		/// its flag is Value and its id is not Null. A null or unset entry therefore adds nothing.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() {
			foreach (IfcId id in base.ReferencedIfcIds()) {
				yield return id;
			}
			if (UserDefinedPartitioningType.Data == DataEntry.Value) {
				IfcId id = UserDefinedPartitioningType.Value;
				if (!id.IsNull) {
					yield return UserDefinedPartitioningType.Value;
				}
			}
		}
		/// <summary>
		/// Copies this window into another database with every reference rewritten through map, the
		/// id included. The guid, the two sizes and both enums are carried over unchanged. The copy
		/// is never returned; building it through the public constructor is what stores it in
		/// other.
		/// </summary>
		public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			IfcId _IfcId_ = SharedExtensions.IfcIdCopy(this.IfcId, map);
			Entry<IfcId> _OwnerHistory_ = ImportExtensions.IfcIdCopy(OwnerHistory, map);
			Entry<IfcId> _Name_ = ImportExtensions.IfcIdCopy(Name, map);
			Entry<IfcId> _Description_ = ImportExtensions.IfcIdCopy(Description, map);
			Entry<IfcId> _ObjectType_ = ImportExtensions.IfcIdCopy(ObjectType, map);
			Entry<IfcId> _ObjectPlacement_ = ImportExtensions.IfcIdCopy(ObjectPlacement, map);
			Entry<IfcId> _Representation_ = ImportExtensions.IfcIdCopy(Representation, map);
			Entry<IfcId> _Tag_ = ImportExtensions.IfcIdCopy(Tag, map);
			Entry<IfcId> _UserDefinedPartitioningType_ = ImportExtensions.IfcIdCopy(UserDefinedPartitioningType, map);
			IfcWindow copy = new IfcWindow(other, _IfcId_, GlobalId, _OwnerHistory_, _Name_, _Description_, _ObjectType_, _ObjectPlacement_, _Representation_, _Tag_, OverallHeight, OverallWidth, PredefinedType, PartitioningType, _UserDefinedPartitioningType_);
		}
		/// <summary>
		/// Copies this window and everything it references into target, and records the old-to-new
		/// id in map. An id already in map is treated as done, so repeated or cyclic visits stop
		/// here. References are spawned first so that the rewritten ids exist in target before the
		/// content hash and the duplicate search use them.
		/// </summary>
		public override void SpawnDeepCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns) {
			if (!map.ContainsKey(this.IfcId)) {
				Entry<IfcId> _OwnerHistory_ = ImportExtensions.IfcIdSpawn(OwnerHistory, Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> _Name_ = ImportExtensions.IfcIdSpawn(Name, Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> _Description_ = ImportExtensions.IfcIdSpawn(Description, Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> _ObjectType_ = ImportExtensions.IfcIdSpawn(ObjectType, Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> _ObjectPlacement_ = ImportExtensions.IfcIdSpawn(ObjectPlacement, Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> _Representation_ = ImportExtensions.IfcIdSpawn(Representation, Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> _Tag_ = ImportExtensions.IfcIdSpawn(Tag, Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> _UserDefinedPartitioningType_ = ImportExtensions.IfcIdSpawn(UserDefinedPartitioningType, Database, thisAddOns, target, targetAddOns, map);
				// A guid already used in target is replaced with a fresh one, because Spawn-style
				// registration cannot hold a duplicate guid.
				Obtevia.QGuid _GlobalId = (target.GetIfcIdForGuid(GlobalId).HasValue) ? target.SpawnGuid() : GlobalId;
				// The hash is taken over the rewritten references, not this window's own ids, so
				// it is comparable with windows already stored in target.
				uint _contentHash = IfcWindow.ComputeContentHash(_Name_, _Description_, _ObjectType_, _ObjectPlacement_, _Representation_, _Tag_, OverallHeight, OverallWidth, PredefinedType, PartitioningType, _UserDefinedPartitioningType_);
				// The probe window has no database and a Null id. It only carries the content and
				// hash that ExistingIfcId uses to find candidate matches, and it is never
				// registered.
				System.Collections.Generic.IEnumerable<IfcId> _existing_ = target.ExistingIfcId(new IfcWindow(null, NotIfc.IfcId.Null, _GlobalId, _OwnerHistory_, _Name_, _Description_, _ObjectType_, _ObjectPlacement_, _Representation_, _Tag_, OverallHeight, OverallWidth, PredefinedType, PartitioningType, _UserDefinedPartitioningType_, _contentHash));
				if (_existing_ != null)
				foreach (IfcId id_ in _existing_.OrderBy(x=>x.Id)) {
					IfcWindow other = (IfcWindow)target.GetObject(id_);
					if (DeepEquals(thisAddOns, other, targetAddOns, false)) {
						map.Add(this.IfcId, id_);
						return;
					}
				}
				// No match was found, so a new window is created with the next free id in target,
				// for example 42 when MaxIfcId returns 41, reusing the hash already computed.
				IfcWindow copy = new IfcWindow(target, new IfcId(target.MaxIfcId()+1), _GlobalId, _OwnerHistory_, _Name_, _Description_, _ObjectType_, _ObjectPlacement_, _Representation_, _Tag_, OverallHeight, OverallWidth, PredefinedType, PartitioningType, _UserDefinedPartitioningType_, _contentHash);
				copy.AddToDatabase();
				// The mapping is recorded before add-ons are spawned, so an add-on that refers
				// back to this window already finds its new id in map.
				map.Add(this.IfcId, copy.IfcId);
				// Each add-on listed for this window is spawned into target and hooked to the new
				// copy's id. Ids that no longer resolve to an object are skipped.
				if (thisAddOns.TryGetValue(this.IfcId, out System.Collections.Generic.List<IfcId> adoIds) && adoIds != null) {
					foreach (IfcBase _anAddOn_ in adoIds.Select(id => Database.GetObject(id)).Where(x => x != null)) {
						_anAddOn_.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
					}
				}
			}
		}
		/// <summary>
		/// A window is never an add-on to anything, so spawning it as one does nothing.
		/// </summary>
		public override void SpawnAddOnTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns, IfcId hookId) {
		}
		/// <summary>
		/// Matches only another IfcWindow with the same guid and owner history, and then requires
		/// SameContent as well.
		/// </summary>
		public override bool SameData(IIfcBase item) {
			if (item == null) return false;
			if (item is IfcWindow x) {
				return GlobalId == x.GlobalId && OwnerHistory == x.OwnerHistory && SameContent(x);
			}
			return false; 
		}
		/// <summary>
		/// Compares the entries themselves, so reference fields match only when they hold the same
		/// ids, not merely equivalent referenced objects. Guid and owner history are left out, so
		/// two windows that differ only in those still count as same content.
		/// </summary>
		public override bool SameContent(IIfcBase item) {
			if (item == null) return false;
			if (item is IfcWindow x) {
				return IfcClassId.IfcWindow == x.ClassId() && Name == x.Name && Description == x.Description && ObjectType == x.ObjectType && ObjectPlacement == x.ObjectPlacement && Representation == x.Representation && Tag == x.Tag && OverallHeight == x.OverallHeight && OverallWidth == x.OverallWidth && PredefinedType == x.PredefinedType && PartitioningType == x.PartitioningType && UserDefinedPartitioningType == x.UserDefinedPartitioningType;
			}
			return false; 
		}
		/// <summary>
		/// Hashes the same fields SameContent compares, in a fixed order, so windows with the same
		/// content get the same hash. Changing the field list or order here would break reuse
		/// lookups against hashes stored earlier.
		/// </summary>
		static uint ComputeContentHash(
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> objectType_5,
			Entry<IfcId> objectPlacement_6,
			Entry<IfcId> representation_7,
			Entry<IfcId> tag_8,
			Entry<double> overallHeight_9,
			Entry<double> overallWidth_10,
			Entry<IfcWindowTypeEnum> predefinedType_11,
			Entry<IfcWindowTypePartitioningEnum> partitioningType_12,
			Entry<IfcId> userDefinedPartitioningType_13) {
			Obtevia.Crc32 hasher = new Obtevia.Crc32();
			ImportIO.Add(hasher, name_3);
			ImportIO.Add(hasher, description_4);
			ImportIO.Add(hasher, objectType_5);
			ImportIO.Add(hasher, objectPlacement_6);
			ImportIO.Add(hasher, representation_7);
			ImportIO.Add(hasher, tag_8);
			ImportIO.Add(hasher, overallHeight_9);
			ImportIO.Add(hasher, overallWidth_10);
			// For each enum, the DataEntry flag byte is hashed first, and the value byte only when
			// the flag is Value. A null entry therefore hashes the same whatever value it happens
			// to carry.
			hasher.Add((byte)predefinedType_11.Data);
			if (predefinedType_11.Data == DataEntry.Value) hasher.Add((byte)predefinedType_11.Value);
			hasher.Add((byte)partitioningType_12.Data);
			if (partitioningType_12.Data == DataEntry.Value) hasher.Add((byte)partitioningType_12.Value);
			ImportIO.Add(hasher, userDefinedPartitioningType_13);
			return hasher.Inverse;
		}
		/// <summary>
		/// A window is never attached to another object as an add-on, so it reports no hooks.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() {
			return System.Linq.Enumerable.Empty<IfcId>();
		}
		/// <summary>
		/// Like ComputeContentHash, except that reference fields are hashed by the content they
		/// point to in this database. Equal windows in different databases with different ids can
		/// therefore hash alike. The add-ons registered for this window are folded in last, and a
		/// missing addOns map or entry counts as no add-ons.
		/// </summary>
		public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn) {
			Obtevia.Crc32 hasher = new Obtevia.Crc32();
			ImportDeepComparison.AddDeepHash(hasher, (IfcDataStorage)Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(hasher, (IfcDataStorage)Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(hasher, (IfcDataStorage)Database, ObjectType, addOns);
			ImportDeepComparison.AddDeepHash(hasher, (IfcDataStorage)Database, ObjectPlacement, addOns);
			ImportDeepComparison.AddDeepHash(hasher, (IfcDataStorage)Database, Representation, addOns);
			ImportDeepComparison.AddDeepHash(hasher, (IfcDataStorage)Database, Tag, addOns);
			ImportIO.Add(hasher, OverallHeight);
			ImportIO.Add(hasher, OverallWidth);
			hasher.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value) hasher.Add((byte)PredefinedType.Value);
			hasher.Add((byte)PartitioningType.Data);
			if (PartitioningType.Data == DataEntry.Value) hasher.Add((byte)PartitioningType.Value);
			ImportDeepComparison.AddDeepHash(hasher, (IfcDataStorage)Database, UserDefinedPartitioningType, addOns);
			System.Collections.Generic.List<IfcId> theseAddOns = addOns != null && addOns.TryGetValue(this.IfcId, out System.Collections.Generic.List<IfcId> adoIds) ? adoIds : null;
			hasher.Add(SharedDeepComparison.DeepHashExpressSet(Database, theseAddOns, addOns, true));
			return hasher.Inverse;
		}
		/// <summary>
		/// Checks cheap things first: null, type and class id. It then compares reference fields by
		/// deep content across the two databases, plain values by the entries' == operator, and
		/// finally both windows' add-on sets. It returns false at the first mismatch, and it covers
		/// the same fields, in the same order, as DeepHash.
		/// </summary>
		public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn) {
			if (item is null) return false;
			if (!(item is IfcWindow test)) return false;
			if (IfcClassId.IfcWindow != test.ClassId()) return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Name, thisAddOns, (IfcDataStorage)test.Database, test.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Description, thisAddOns, (IfcDataStorage)test.Database, test.Description, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ObjectType, thisAddOns, (IfcDataStorage)test.Database, test.ObjectType, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ObjectPlacement, thisAddOns, (IfcDataStorage)test.Database, test.ObjectPlacement, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Representation, thisAddOns, (IfcDataStorage)test.Database, test.Representation, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Tag, thisAddOns, (IfcDataStorage)test.Database, test.Tag, itemAddOns)) return false;
			if (OverallHeight != test.OverallHeight) return false;
			if (OverallWidth != test.OverallWidth) return false;
			if (PredefinedType != test.PredefinedType) return false;
			if (PartitioningType != test.PartitioningType) return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, UserDefinedPartitioningType, thisAddOns, (IfcDataStorage)test.Database, test.UserDefinedPartitioningType, itemAddOns)) return false;
			// If an add-on map is null or has no entry for a window, that window's add-on list
			// becomes null, which DeepEqualsExpressSet receives as its set of add-ons.
			System.Collections.Generic.List<IfcId> theseAddOns = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out System.Collections.Generic.List<IfcId> adoIds1) ? adoIds1: null;
			System.Collections.Generic.List<IfcId> itemAddOns_ = itemAddOns != null && itemAddOns.TryGetValue(test.IfcId, out System.Collections.Generic.List<IfcId> adoIds2) ? adoIds2: null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, theseAddOns, thisAddOns, test.Database, itemAddOns_, itemAddOns, true);
		}
	}
}
