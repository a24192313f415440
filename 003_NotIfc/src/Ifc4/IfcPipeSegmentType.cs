/*
 * Represents a pipe segment type record: it holds the inherited type attributes plus a
 * predefined-type enum, and supports creating, parsing, printing, copying and comparing it. New
 * objects arrive through Spawn, through TryPipeSegmentTypeFromIfcString when text is read, or
 * through AddCopyTo and SpawnDeepCopyTo when copying between databases. Each path ends in a
 * constructor that computes a CRC content hash over the non-identity attributes. SameContent,
 * ComputeContentHash, DeepHash and DeepEquals all cover the same attribute list with matching
 * helpers, so equal content gives equal hashes. Copying relies on a shared id map so that each
 * source object is placed in the target only once.
 */
using System.Collections.Generic;
using System.Linq;
using ImportIO = NotIfc.ImportIO;
using SharedExtensions = NotIfc.SharedExtensions;
using ImportExtensions = NotIfc.ImportExtensions;
using ImportDeepComparison = NotIfc.ImportDeepComparison;
using SharedDeepComparison = NotIfc.SharedDeepComparison;
using IfcId = NotIfc.IfcId;
using IfcDataStorage = NotIfc.IfcDataStorage;
using IIfcBase = NotIfc.IIfcBase;
namespace NotIfc.Ifc4 {
	public sealed class IfcPipeSegmentType
		:
		IfcFlowSegmentType
	{
		/// <summary>
		/// Readonly; it is set only in the private constructor. It is carried unchanged by every
		/// copy path, because an enum holds no object ids to remap.
		/// </summary>
		public readonly Entry<IfcPipeSegmentTypeEnum> PredefinedType;

		/// <summary>
		/// Returns the type tag for this class, so callers can tell this record apart from other
		/// IFC classes without a runtime type test.
		/// </summary>
		public override IfcClassId ClassId() {
			return IfcClassId.IfcPipeSegmentType;
		}

		/// <summary>
		/// The public constructor computes the content hash from the arguments and then calls
		/// AddToDatabase. Parsing, Spawn and AddCopyTo all build through it. The private overload
		/// skips AddToDatabase, so an object can be built without being added, for example as a
		/// lookup probe.
		/// </summary>
		public IfcPipeSegmentType(
			IfcDatabase						database,
			IfcId							id,
			Obtevia.QGuid							globalId_1,
			Entry<IfcId>					ownerHistory_2,
			Entry<IfcId>					name_3,
			Entry<IfcId>					description_4,
			Entry<IfcId>					applicableOccurrence_5,
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>	hasPropertySets_6,
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>	representationMaps_7,
			Entry<IfcId>					tag_8,
			Entry<IfcId>					elementType_9,
			Entry<IfcPipeSegmentTypeEnum>			predefinedType_10
		)
			: this(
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
				predefinedType_10,
				ComputeContentHash(
					name_3,
					description_4,
					applicableOccurrence_5,
					hasPropertySets_6,
					representationMaps_7,
					tag_8,
					elementType_9,
					predefinedType_10
				)
			)
		{
			// Runs only after the base and the private constructor have stored every attribute,
			// including PredefinedType, so the object is complete when it is added.
			AddToDatabase();
		}

		/// <summary>
		/// Takes a precomputed hash and never calls AddToDatabase. SpawnDeepCopyTo uses it twice:
		/// once for a probe object with a null database, and once for the real copy, which it adds
		/// explicitly.
		/// </summary>
		private IfcPipeSegmentType(
			IfcDatabase						database,
			IfcId							id,
			Obtevia.QGuid							globalId_1,
			Entry<IfcId>					ownerHistory_2,
			Entry<IfcId>					name_3,
			Entry<IfcId>					description_4,
			Entry<IfcId>					applicableOccurrence_5,
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>	hasPropertySets_6,
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>	representationMaps_7,
			Entry<IfcId>					tag_8,
			Entry<IfcId>					elementType_9,
			Entry<IfcPipeSegmentTypeEnum>			predefinedType_10,
			uint							contentHash
		)
			
			: base(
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
				contentHash
			)
		{
			this.PredefinedType = predefinedType_10;
		}

		/// <summary>
		/// Creates a brand-new object in db under a fresh id. The guid must not already exist
		/// there, otherwise an exception is thrown before anything is built.
		/// </summary>
		public static IfcPipeSegmentType Spawn(
			IfcDatabase						db,
			Obtevia.QGuid								globalId_1,
			Entry<IfcId>					ownerHistory_2,
			Entry<IfcId>					name_3,
			Entry<IfcId>					description_4,
			Entry<IfcId>					applicableOccurrence_5,
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>	hasPropertySets_6,
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>	representationMaps_7,
			Entry<IfcId>					tag_8,
			Entry<IfcId>					elementType_9,
			Entry<IfcPipeSegmentTypeEnum>			predefinedType_10
		) {
			if(db.GetIfcIdForGuid(globalId_1).HasValue) {
				throw new System.Exception("IfcPipeSegmentType.Spawn : database already contains guid "+globalId_1.IfcGuid);
			}
			// The id is one above the current maximum; for example, if MaxIfcId is 41, the new
			// object gets id 42.
			return new IfcPipeSegmentType(
				db,
				new IfcId(db.MaxIfcId()+1),
				globalId_1,
				ownerHistory_2,
				name_3,
				description_4,
				applicableOccurrence_5,
				hasPropertySets_6,
				representationMaps_7,
				tag_8,
				elementType_9,
				predefinedType_10
			);
		}

		/// <summary>
		/// Parses the attribute strings of one record. data[0] is not read here, because the guid
		/// comes in separately as globalId_1; indices 1 to 9 map in order onto owner history
		/// through predefined type. A parse failure never stops the import: the error is reported,
		/// ret becomes false, and a Null entry is used in its place. The object is still
		/// constructed, and therefore added, either way.
		/// </summary>
		public static System.ValueTuple<bool,IfcBase> TryPipeSegmentTypeFromIfcString(
			IfcDatabase database,
			IfcId id,
			Obtevia.QGuid globalId_1,
			System.Collections.Generic.List<string> data
		) {
			string strlocal_0;
bool ret = true;
			// Any index beyond data.Count is read as "$". For example, with a Count of 5, indices
			// 5 to 9 all become "$" rather than throwing.
			strlocal_0 = (1 < data.Count ? data[1] : "$");
			Entry<IfcId> conv_3;
			if(!ImportIO.TryFromIfcString(strlocal_0, out conv_3)) {
				ret=false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPipeSegmentType " + NotIfc.ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "+strlocal_0);
				conv_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			strlocal_0 = (2 < data.Count ? data[2] : "$");
			Entry<IfcId> conv_5;
			if(!ImportIO.TryFromIfcString(strlocal_0, out conv_5)) {
				ret=false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPipeSegmentType " + NotIfc.ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "+strlocal_0);
				conv_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			strlocal_0 = (3 < data.Count ? data[3] : "$");
			Entry<IfcId> conv_7;
			if(!ImportIO.TryFromIfcString(strlocal_0, out conv_7)) {
				ret=false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPipeSegmentType " + NotIfc.ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "+strlocal_0);
				conv_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			strlocal_0 = (4 < data.Count ? data[4] : "$");
			Entry<IfcId> conv_9;
			if(!ImportIO.TryFromIfcString(strlocal_0, out conv_9)) {
				ret=false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPipeSegmentType " + NotIfc.ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "+strlocal_0);
				conv_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			strlocal_0 = (5 < data.Count ? data[5] : "$");
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> conv_11;
			if(!ImportIO.TryFromIfcString(strlocal_0, out conv_11)) {
				ret=false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPipeSegmentType " + NotIfc.ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from "+strlocal_0);
				// For the list attributes, the fallback is Null data paired with the shared empty
				// id collection instead of a null collection.
				conv_11 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, NotIfc.ImportIO.EmptyIfcIdCollection);
			}
			strlocal_0 = (6 < data.Count ? data[6] : "$");
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> conv_13;
			if(!ImportIO.TryFromIfcString(strlocal_0, out conv_13)) {
				ret=false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPipeSegmentType " + NotIfc.ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from "+strlocal_0);
				conv_13 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, NotIfc.ImportIO.EmptyIfcIdCollection);
			}
			strlocal_0 = (7 < data.Count ? data[7] : "$");
			Entry<IfcId> conv_15;
			if(!ImportIO.TryFromIfcString(strlocal_0, out conv_15)) {
				ret=false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPipeSegmentType " + NotIfc.ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "+strlocal_0);
				conv_15 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			strlocal_0 = (8 < data.Count ? data[8] : "$");
			Entry<IfcId> conv_17;
			if(!ImportIO.TryFromIfcString(strlocal_0, out conv_17)) {
				ret=false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPipeSegmentType " + NotIfc.ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "+strlocal_0);
				conv_17 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			strlocal_0 = (9 < data.Count ? data[9] : "$");
			Entry<Ifc4.IfcPipeSegmentTypeEnum> conv_19;
if(!ImportIO.TryFromIfcString(strlocal_0, out conv_19)) {
				ret=false;
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPipeSegmentType " + NotIfc.ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcPipeSegmentTypeEnum> from "+strlocal_0);
				// For the enum attribute, the fallback uses the NULL enum member, paired with Null
				// data.
				conv_19 = new Entry<IfcPipeSegmentTypeEnum>(DataEntry.Null, IfcPipeSegmentTypeEnum.NULL);
			}
			// The tuple returns the object even when ret is false, so callers must check the flag
			// to know whether any attribute was replaced by a fallback.
			return (
				ret,
				new IfcPipeSegmentType(
					database,
					id,
					globalId_1,
					conv_3,
					conv_5,
					conv_7,
					conv_9,
					conv_11,
					conv_13,
					conv_15,
					conv_17,
					conv_19
				)
			);
		}

		public override string ToString() {
			// Writes the id, then "= IFCPIPESEGMENTTYPE(", then the attributes comma-separated in
			// constructor order, ending with ");". Name, Description, ApplicableOccurrence, Tag
			// and ElementType are printed through the Select helper with Database, while the other
			// attributes are printed without the database.
			return ImportIO.ToIfcString(this.IfcId) + "= IFCPIPESEGMENTTYPE(" + global::ImportIO.ToIfcString(GlobalId)+ ","
						+ NotIfc.ImportIO.ToIfcString(OwnerHistory)+ ","
						+ NotIfc.ImportIO.SelectToIfcString(Name, Database)+ ","
						+ NotIfc.ImportIO.SelectToIfcString(Description, Database)+ ","
						+ NotIfc.ImportIO.SelectToIfcString(ApplicableOccurrence, Database)+ ","
						+ NotIfc.ImportIO.ToIfcString(HasPropertySets)+ ","
						+ NotIfc.ImportIO.ToIfcString(RepresentationMaps)+ ","
						+ NotIfc.ImportIO.SelectToIfcString(Tag, Database)+ ","
						+ NotIfc.ImportIO.SelectToIfcString(ElementType, Database)+ ","
						+ NotIfc.ImportIO.ToIfcString(PredefinedType)+ ");";
		}

		/// <summary>
		/// Adds no ids of its own, since PredefinedType is an enum and holds no references; the
		/// base class supplies all of them.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() {
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Rebuilds this object in other with its own id and every id-bearing attribute translated
		/// through map. GlobalId and PredefinedType are kept as they are. The public constructor
		/// recomputes the hash from the remapped values and adds the copy to other.
		/// </summary>
		public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId,IfcId> map, IfcDatabase other) {
			IfcId thisIfcId = this.IfcId.IfcIdCopy(map);
			Entry<IfcId> conv_OwnerHistory = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> conv_Name = Name.IfcIdCopy(map);
			Entry<IfcId> conv_Description = Description.IfcIdCopy(map);
			Entry<IfcId> conv_ApplicableOccurrence = ApplicableOccurrence.IfcIdCopy(map);
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> conv_HasPropertySets = HasPropertySets.IfcIdCopy(map);
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> conv_RepresentationMaps = RepresentationMaps.IfcIdCopy(map);
			Entry<IfcId> conv_Tag = Tag.IfcIdCopy(map);
			Entry<IfcId> conv_ElementType = ElementType.IfcIdCopy(map);
			new IfcPipeSegmentType(
				other,
				thisIfcId,
				GlobalId,
				conv_OwnerHistory,
				conv_Name,
				conv_Description,
				conv_ApplicableOccurrence,
				conv_HasPropertySets,
				conv_RepresentationMaps,
				conv_Tag,
				conv_ElementType,
				PredefinedType
			);
		}

		public override void SpawnDeepCopyTo(
			System.Collections.Generic.Dictionary<IfcId,IfcId> map,
			System.Collections.Generic.Dictionary<IfcId,System.Collections.Generic.List<IfcId>> thisAddOns,
			IfcDatabase target,
			System.Collections.Generic.Dictionary<IfcId,System.Collections.Generic.List<IfcId>> targetAddOns
		) {
			// An object already in map has been placed in target before, so one reached through
			// several references is copied only once.
			if(map.ContainsKey(this.IfcId)) {
				return;
			}
			// The referenced objects are spawned first, so their target ids are known before the
			// hash and the equivalence check use them.
			Entry<IfcId> conv_OwnerHistory = OwnerHistory.IfcIdSpawn(Database,thisAddOns,target,targetAddOns,map);
			Entry<IfcId> conv_Name = Name.IfcIdSpawn(Database,thisAddOns,target,targetAddOns,map);
			Entry<IfcId> conv_Description = Description.IfcIdSpawn(Database,thisAddOns,target,targetAddOns,map);
			Entry<IfcId> conv_ApplicableOccurrence = ApplicableOccurrence.IfcIdSpawn(Database,thisAddOns,target,targetAddOns,map);
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> conv_HasPropertySets = HasPropertySets.IfcIdSpawn(Database,thisAddOns,target,targetAddOns,map);
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> conv_RepresentationMaps = RepresentationMaps.IfcIdSpawn(Database,thisAddOns,target,targetAddOns,map);
			Entry<IfcId> conv_Tag = Tag.IfcIdSpawn(Database,thisAddOns,target,targetAddOns,map);
			Entry<IfcId> conv_ElementType = ElementType.IfcIdSpawn(Database,thisAddOns,target,targetAddOns,map);
			// The guid is kept when target does not yet know it; otherwise target issues a new
			// one, so guids stay unique in target.
			Obtevia.QGuid targetGuid = (target.GetIfcIdForGuid(GlobalId) == null) ? GlobalId : target.SpawnGuid();
			uint contentHash = ComputeContentHash(
				conv_Name,
				conv_Description,
				conv_ApplicableOccurrence,
				conv_HasPropertySets,
				conv_RepresentationMaps,
				conv_Tag,
				conv_ElementType,
				PredefinedType
			);
			// The probe has no database and a Null id and is never added. It only serves
			// ExistingIfcId, which returns candidate ids for the same content, or null when there
			// are none.
			var equiv = target.ExistingIfcId(
				new IfcPipeSegmentType(
					null,
					IfcId.Null,
					targetGuid,
					conv_OwnerHistory,
					conv_Name,
					conv_Description,
					conv_ApplicableOccurrence,
					conv_HasPropertySets,
					conv_RepresentationMaps,
					conv_Tag,
					conv_ElementType,
					PredefinedType,
					contentHash
				)
			);
			if(equiv != null) {
				// Candidates are checked in ascending id order, and the first one that is
				// deep-equal, including its add-ons, is reused. This makes the choice repeatable
				// when several objects match.
				foreach(IfcId equivId in equiv.OrderBy(x => x.Id)) {
					var candidate = (IfcPipeSegmentType)target.GetObject(equivId);
					if(DeepEquals(
						thisAddOns,candidate,targetAddOns,false
					)) {
						map.Add(this.IfcId,equivId);
						return;
					}
				}
			}
			// No equivalent exists, so a new object is created one id above target's maximum. The
			// hash is reused from above instead of being computed again.
			var newPipeSegmentType = new IfcPipeSegmentType(
				target,
				new IfcId(target.MaxIfcId() + 1),
				targetGuid,
				conv_OwnerHistory,
				conv_Name,
				conv_Description,
				conv_ApplicableOccurrence,
				conv_HasPropertySets,
				conv_RepresentationMaps,
				conv_Tag,
				conv_ElementType,
				PredefinedType,
				contentHash
			);
			newPipeSegmentType.AddToDatabase();
			// The mapping is recorded before the add-ons are spawned. Each add-on receives the new
			// id as hookId, and any lookup of this object through map during that work already
			// finds the copy.
			map.Add(this.IfcId, newPipeSegmentType.IfcId);
			if(thisAddOns.TryGetValue(this.IfcId,out List<IfcId> addons) && addons != null) {
				// Add-on ids that no longer resolve in this Database are skipped by the null
				// filter.
				foreach(var a in addons.Select(id => Database.GetObject(id)).Where(x => x != null)) {
					a.SpawnAddOnTo(map,thisAddOns,target,targetAddOns,newPipeSegmentType.IfcId);
				}
			}
		}

		/// <summary>
		/// Has an empty body: add-ons of other objects are spawned here, but this type is never one
		/// itself, matching the empty AddOnTo.
		/// </summary>
		public override void SpawnAddOnTo(
			System.Collections.Generic.Dictionary<IfcId,IfcId> map,
			System.Collections.Generic.Dictionary<IfcId,System.Collections.Generic.List<IfcId>> thisAddOns,
			IfcDatabase target,
			System.Collections.Generic.Dictionary<IfcId,System.Collections.Generic.List<IfcId>> targetAddOns,
			IfcId hookId
		) {
		}

		/// <summary>
		/// Stricter than SameContent: the GlobalId and OwnerHistory must also match. The guid is
		/// checked first, so a different guid returns false without comparing the content.
		/// </summary>
		public override bool SameData(IIfcBase item) {
			if(item == null) {
				return false;
			}
			if(item is IfcPipeSegmentType candidate) {
				if(GlobalId == candidate.GlobalId) {
					return OwnerHistory == candidate.OwnerHistory && SameContent(candidate);
				}
			}
			return false;
		}
		/// <summary>
		/// Compares every attribute except GlobalId and OwnerHistory, which is the same set that
		/// ComputeContentHash covers. HasPropertySets goes through the set-specific helper, while
		/// RepresentationMaps uses the plain one, just as in the hash.
		/// </summary>
		public override bool SameContent(IIfcBase item) {
			if(item == null) {
				return false;
			}
			if(item is IfcPipeSegmentType candidate) {
				return Name == candidate.Name
					&& Description == candidate.Description
					&& ApplicableOccurrence == candidate.ApplicableOccurrence
					&& NotIfc.ImportExtensions.ContentEqualsExpressSet(
					HasPropertySets,
					candidate.HasPropertySets) && NotIfc.ImportExtensions.ContentEquals(
					RepresentationMaps,
					candidate.RepresentationMaps)
					&& Tag == candidate.Tag
					&& ElementType == candidate.ElementType
					&& PredefinedType == candidate.PredefinedType;
			}
			return false;
		}
		/// <summary>
		/// Builds a CRC over the same fields and helpers as SameContent, so content that compares
		/// equal also hashes equal. Any attribute added to one of them must be added to the other.
		/// </summary>
		private static uint ComputeContentHash(
			Entry<IfcId>					name_3,
			Entry<IfcId>					description_4,
			Entry<IfcId>					applicableOccurrence_5,
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>	hasPropertySets_6,
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>	representationMaps_7,
			Entry<IfcId>					tag_8,
			Entry<IfcId>					elementType_9,
			Entry<IfcPipeSegmentTypeEnum>			predefinedType_10
		) {
			Obtevia.Crc32 crc = new Obtevia.Crc32();
			ImportIO.Add(crc,name_3);
			ImportIO.Add(crc,description_4);
			ImportIO.Add(crc,applicableOccurrence_5);
			ImportExtensions.AddExpressSet(crc,hasPropertySets_6);
			ImportExtensions.Add(crc,representationMaps_7);
			ImportIO.Add(crc,tag_8);
			ImportIO.Add(crc,elementType_9);
			// The data state is hashed first, and the enum value only when the state is Value.
			// Entries with Null or other non-Value states therefore hash by their state alone,
			// whatever enum value they hold.
			crc.Add((byte)predefinedType_10.Data);
			if(predefinedType_10.Data == DataEntry.Value) {
				crc.Add((byte)predefinedType_10.Value);
			}
			return crc.Inverse;
		}

		/// <summary>
		/// Returns an empty sequence, because this type hooks onto nothing; SpawnAddOnTo is empty
		/// to match.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() {
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Unlike ComputeContentHash, this hash follows referenced objects through Database and
		/// addOns, and it also includes the IsDefinedBy add-on list of this object. The field order
		/// and helpers match DeepEquals.
		/// </summary>
		public override uint DeepHash(
			System.Collections.Generic.Dictionary<IfcId,System.Collections.Generic.List<IfcId>> addOns,
			bool callAsAddOn
		) {
			Obtevia.Crc32 crc = new Obtevia.Crc32();
			ImportDeepComparison.AddDeepHash(crc,Database,Name,addOns);
			ImportDeepComparison.AddDeepHash(crc,Database,Description,addOns);
			ImportDeepComparison.AddDeepHash(crc,Database,ApplicableOccurrence,addOns);
			ImportDeepComparison.AddDeepHashExpressSet(crc,Database,HasPropertySets,addOns);
			ImportDeepComparison.AddDeepHash(crc,Database,RepresentationMaps,addOns);
			ImportDeepComparison.AddDeepHash(crc,Database,Tag,addOns);
			ImportDeepComparison.AddDeepHash(crc,Database,ElementType,addOns);
			crc.Add((byte)PredefinedType.Data);
			if(PredefinedType.Data == DataEntry.Value) {
				crc.Add((byte)PredefinedType.Value);
			}
			List<IfcId> conv_IsDefinedBy;
			conv_IsDefinedBy=null;
			// A null dictionary, or one without an entry for this IfcId, leaves the list null. It
			// is still passed to DeepHashExpressSet, so the add-on part of the hash is always
			// included.
			if(addOns != null) {
				if(addOns.TryGetValue(IfcId, out List<IfcId> list)) {
					conv_IsDefinedBy=list;
				}
			}
			crc.Add(SharedDeepComparison.DeepHashExpressSet(
				Database,conv_IsDefinedBy,addOns
				,true
			));
			return crc.Inverse;
		}

		/// <summary>
		/// Compares with an object that may live in another database. Each side resolves its
		/// references through its own Database and add-on dictionary. Checks run in attribute order
		/// and stop at the first difference, and the cheaper direct enum test runs after all the
		/// reference checks.
		/// </summary>
		public override bool DeepEquals(
			System.Collections.Generic.Dictionary<IfcId,System.Collections.Generic.List<IfcId>> thisAddOns,
			IIfcBase item,
			System.Collections.Generic.Dictionary<IfcId,System.Collections.Generic.List<IfcId>> itemAddOns,
			bool callAsAddOn
		) {
			if(item == null) {
				return false;
			}
			IfcPipeSegmentType itemCasted = item as IfcPipeSegmentType;
			if(itemCasted == null) {
				return false;
			}
			if(!ImportDeepComparison.DeepEquals(Database,Name,thisAddOns,itemCasted.Database,itemCasted.Name,itemAddOns)) {
				return false;
			}
			if(!ImportDeepComparison.DeepEquals(Database,Description,thisAddOns,itemCasted.Database,itemCasted.Description,itemAddOns)) {
				return false;
			}
			if(!ImportDeepComparison.DeepEquals(Database,ApplicableOccurrence,thisAddOns,itemCasted.Database,itemCasted.ApplicableOccurrence,itemAddOns)) {
				return false;
			}
			if(!ImportDeepComparison.DeepEqualsExpressSet(Database,HasPropertySets,thisAddOns,itemCasted.Database,itemCasted.HasPropertySets,itemAddOns)) {
				return false;
			}
			if(!ImportDeepComparison.DeepEquals(Database,RepresentationMaps,thisAddOns,itemCasted.Database,itemCasted.RepresentationMaps,itemAddOns)) {
				return false;
			}
			if(!ImportDeepComparison.DeepEquals(Database,Tag,thisAddOns,itemCasted.Database,itemCasted.Tag,itemAddOns)) {
				return false;
			}
			if(!ImportDeepComparison.DeepEquals(Database,ElementType,thisAddOns,itemCasted.Database,itemCasted.ElementType,itemAddOns)) {
				return false;
			}
			if(PredefinedType != itemCasted.PredefinedType) {
				return false;
			}
			List<IfcId> thisAddOns_IsDefinedBy;
			thisAddOns_IsDefinedBy=null;
			// Each side's add-on list is looked up with its own IfcId in its own dictionary,
			// because the two objects usually have different ids in different databases.
			if(thisAddOns != null) {
				if(thisAddOns.TryGetValue(IfcId, out List<IfcId> list)) {
					thisAddOns_IsDefinedBy = list;
				}
			}
			List<IfcId> itemAddOns_IsDefinedBy;
			itemAddOns_IsDefinedBy=null;
			if(itemAddOns != null) {
				if(itemAddOns.TryGetValue(itemCasted.IfcId, out List<IfcId> list)) {
					itemAddOns_IsDefinedBy = list;
				}
			}
			// A null dictionary or a missing entry gives a null list on that side. This comparison
			// therefore decides whether objects with and without add-ons count as equal.
			if(!SharedDeepComparison.DeepEqualsExpressSet(
				Database,
				thisAddOns_IsDefinedBy,thisAddOns,
				itemCasted.Database,
				itemAddOns_IsDefinedBy,itemAddOns
				,true
			)) {
				return false;
			}
			return true;
		}
	}
}
