/*
 * Models one motor connection type entity and moves it between text, its owning database and other
 * databases. Objects built through the public constructor register themselves with the database,
 * while the private constructor only assigns fields, which lets SpawnDeepCopyTo build an
 * unregistered probe for lookup. Text import reads attributes by position from a token list and
 * falls back to null entries on bad tokens; ToString writes them back in the same order. Copying
 * comes in two forms: AddCopyTo rewrites each reference through a given id map, and
 * SpawnDeepCopyTo spawns references first and reuses a matching object already in the target.
 * ComputeContentHash, SameContent, DeepHash and DeepEquals cover the attributes from Name onward,
 * leaving GlobalId and OwnerHistory to SameData.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using static NotIfc.SharedExtensions;
using static NotIfc.ImportExtensions;
using static ImportIO;
using static Obtevia.Messages;
using static Obtevia.Localization;

namespace NotIfc
{
	namespace Ifc4
	{
		public sealed class IfcMotorConnectionType : IfcEnergyConversionDeviceType
		{
			/// <summary>
			/// The only attribute this type adds to the inherited ones; being an enum entry it
			/// holds no reference, so it is absent from ReferencedIfcIds and copies keep it
			/// unchanged.
			/// </summary>
			public readonly Entry<IfcMotorConnectionTypeEnum> PredefinedType;
			public override IfcClassId ClassId()
			{
				return IfcClassId.IfcMotorConnectionType;
			}
			/// <summary>
			/// Derives the content hash from the attributes before delegating, so callers never
			/// supply it, then registers the object; objects made here, including those from
			/// parsing and AddCopyTo, are in the database once the constructor returns.
			/// </summary>
			public IfcMotorConnectionType(IfcDatabase database, IfcId id,Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcMotorConnectionTypeEnum> predefinedType_10) : this(database,id,globalId_1,ownerHistory_2,name_3,description_4,applicableOccurrence_5,hasPropertySets_6,representationMaps_7,tag_8,elementType_9,predefinedType_10,ComputeContentHash(name_3,description_4,applicableOccurrence_5,hasPropertySets_6,representationMaps_7,tag_8,elementType_9,predefinedType_10))
			{
				AddToDatabase();
			}
			/// <summary>
			/// Assigns fields without registering, so the object may have a null database, as the
			/// probe in SpawnDeepCopyTo does; callers that want it stored must call AddToDatabase
			/// themselves.
			/// </summary>
			private IfcMotorConnectionType(IfcDatabase database, IfcId id,Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcMotorConnectionTypeEnum> predefinedType_10, uint contentHash) : base(database,id,globalId_1,ownerHistory_2,name_3,description_4,applicableOccurrence_5,hasPropertySets_6,representationMaps_7,tag_8,elementType_9,contentHash)
			{
				PredefinedType = predefinedType_10;
			}
			/// <summary>
			/// Creates a new entity with an id one above the database's current maximum, for
			/// example 42 when the highest id is 41.
			/// </summary>
			public static IfcMotorConnectionType Spawn(IfcDatabase db,Obtevia.QGuid globalId_1,Entry<IfcId> ownerHistory_2,Entry<IfcId> name_3,Entry<IfcId> description_4,Entry<IfcId> applicableOccurrence_5,Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,Entry<ReadOnlyCollection<IfcId>> representationMaps_7,Entry<IfcId> tag_8,Entry<IfcId> elementType_9,Entry<IfcMotorConnectionTypeEnum> predefinedType_10)
			{
				// A guid already present in the database is refused with an exception instead of
				// producing a second object with that guid.
				if (db.GetIfcIdForGuid(globalId_1).HasValue)
				{
					throw new Exception("IfcMotorConnectionType.Spawn : database already contains guid " + globalId_1.IfcGuid);
				}
				return new IfcMotorConnectionType(db,new IfcId(db.MaxIfcId() + 1),globalId_1,ownerHistory_2,name_3,description_4,applicableOccurrence_5,hasPropertySets_6,representationMaps_7,tag_8,elementType_9,predefinedType_10);
			}
			/// <summary>
			/// Tokens are positional: index 0 is skipped because the guid arrives already parsed,
			/// and indices 1 to 9 feed the remaining attributes in constructor order. The object is
			/// always created and added to the database; the flag is false when any token failed,
			/// each failure logging a warning with the id and bad text and leaving that attribute a
			/// null entry.
			/// </summary>
			public static(bool, IfcBase) TryMotorConnectionTypeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
			{
				string text;
				bool ok=true;
				// A short token list is handled as if the missing attributes were written as $;
				// with five tokens, indices 5 to 9 all take this path.
				text = 1 < data.Count ? data[1] : "$";
				Entry<IfcId> ownerHistory;
				if (!ImportIO.TryFromIfcString(text, out ownerHistory))
				{
					ok=false;
					Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcMotorConnectionType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
					ownerHistory=new Entry<IfcId>(DataEntry.Null,NotIfc.IfcId.Null);
				}
				text = 2 < data.Count ? data[2] : "$";
				Entry<IfcId> name;
				if (!ImportIO.TryFromIfcString(text, out name))
				{
					ok=false;
					Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcMotorConnectionType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
					name=new Entry<IfcId>(DataEntry.Null,NotIfc.IfcId.Null);
				}
				text = 3 < data.Count ? data[3] : "$";
				Entry<IfcId> description;
				if (!ImportIO.TryFromIfcString(text, out description))
				{
					ok=false;
					Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcMotorConnectionType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
					description=new Entry<IfcId>(DataEntry.Null,NotIfc.IfcId.Null);
				}
				text = 4 < data.Count ? data[4] : "$";
				Entry<IfcId> applicableOccurrence;
				if (!ImportIO.TryFromIfcString(text, out applicableOccurrence))
				{
					ok=false;
					Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcMotorConnectionType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
					applicableOccurrence=new Entry<IfcId>(DataEntry.Null,NotIfc.IfcId.Null);
				}
				text = 5 < data.Count ? data[5] : "$";
				Entry<ReadOnlyCollection<IfcId>> hasPropertySets;
				if (!ImportIO.TryFromIfcString(text, out hasPropertySets))
				{
					ok=false;
					Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcMotorConnectionType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + text);
					// Failed lists fall back to ImportIO.EmptyIfcIdCollection as the value rather
					// than a null reference.
					hasPropertySets=new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null,ImportIO.EmptyIfcIdCollection);
				}
				text = 6 < data.Count ? data[6] : "$";
				Entry<ReadOnlyCollection<IfcId>> representationMaps;
				if (!ImportIO.TryFromIfcString(text, out representationMaps))
				{
					ok=false;
					Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcMotorConnectionType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + text);
					representationMaps=new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null,ImportIO.EmptyIfcIdCollection);
				}
				text = 7 < data.Count ? data[7] : "$";
				Entry<IfcId> tag;
				if (!ImportIO.TryFromIfcString(text, out tag))
				{
					ok=false;
					Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcMotorConnectionType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
					tag=new Entry<IfcId>(DataEntry.Null,NotIfc.IfcId.Null);
				}
				text = 8 < data.Count ? data[8] : "$";
				Entry<IfcId> elementType;
				if (!ImportIO.TryFromIfcString(text, out elementType))
				{
					ok=false;
					Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcMotorConnectionType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
					elementType=new Entry<IfcId>(DataEntry.Null,NotIfc.IfcId.Null);
				}
				text = 9 < data.Count ? data[9] : "$";
				Entry<IfcMotorConnectionTypeEnum> predefinedType;
				if (!ImportIO.TryFromIfcString(text, out predefinedType))
				{
					ok=false;
					Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcMotorConnectionType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcMotorConnectionTypeEnum> from " + text);
					predefinedType=new Entry<IfcMotorConnectionTypeEnum>(DataEntry.Null,IfcMotorConnectionTypeEnum.NULL);
				}
				return (ok,new IfcMotorConnectionType(database,id,globalId_1,ownerHistory,name,description,applicableOccurrence,hasPropertySets,representationMaps,tag,elementType,predefinedType));
			}
			/// <summary>
			/// Writes the attributes in the order TryMotorConnectionTypeFromIfcString reads them;
			/// the five written through SelectToIfcString also receive the database, the others are
			/// written from the entry alone.
			/// </summary>
			public override string ToString()
			{
				return ImportIO.ToIfcString(IfcId) + "= IFCMOTORCONNECTIONTYPE(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name,Database) + "," + ImportIO.SelectToIfcString(Description,Database) + "," + ImportIO.SelectToIfcString(ApplicableOccurrence,Database) + "," + ImportIO.ToIfcString(HasPropertySets) + "," + ImportIO.ToIfcString(RepresentationMaps) + "," + ImportIO.SelectToIfcString(Tag,Database) + "," + ImportIO.SelectToIfcString(ElementType,Database) + "," + ImportIO.ToIfcString(PredefinedType) + ");";
			}
			public override IEnumerable<IfcId> ReferencedIfcIds()
			{
				return base.ReferencedIfcIds();
			}
			/// <summary>
			/// Recreates this object in other under a mapped id with each reference rewritten
			/// through map, keeping GlobalId and PredefinedType as they are. The public constructor
			/// recomputes the content hash from the rewritten entries and registers the copy.
			/// </summary>
			public override void AddCopyTo(Dictionary<IfcId,IfcId> map, IfcDatabase other)
			{
				IfcId copiedId = SharedExtensions.IfcIdCopy(IfcId, map);
				Entry<IfcId> ownerHistoryCopy = ImportExtensions.IfcIdCopy(OwnerHistory, map);
				Entry<IfcId> nameCopy = ImportExtensions.IfcIdCopy(Name, map);
				Entry<IfcId> descriptionCopy = ImportExtensions.IfcIdCopy(Description, map);
				Entry<IfcId> applicableOccurrenceCopy = ImportExtensions.IfcIdCopy(ApplicableOccurrence, map);
				Entry<ReadOnlyCollection<IfcId>> hasPropertySetsCopy = ImportExtensions.IfcIdCopy(HasPropertySets, map);
				Entry<ReadOnlyCollection<IfcId>> representationMapsCopy = ImportExtensions.IfcIdCopy(RepresentationMaps, map);
				Entry<IfcId> tagCopy = ImportExtensions.IfcIdCopy(Tag, map);
				Entry<IfcId> elementTypeCopy = ImportExtensions.IfcIdCopy(ElementType, map);
			new IfcMotorConnectionType(other,copiedId,GlobalId,ownerHistoryCopy,nameCopy,descriptionCopy,applicableOccurrenceCopy,hasPropertySetsCopy,representationMapsCopy,tagCopy,elementTypeCopy,PredefinedType);

			}
			/// <summary>
			/// Nothing happens when map already holds this id, which avoids repeating work for an
			/// object reached twice and keeps map.Add below from throwing on a duplicate key.
			/// </summary>
			public override void SpawnDeepCopyTo(Dictionary<IfcId,IfcId> map, Dictionary<IfcId,List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId,List<IfcId>> targetAddOns)
			{
				if (!map.ContainsKey(IfcId))
				{
					// References are spawned first so their target ids are known before this
					// object's hash and the candidate comparison use them.
					Entry<IfcId> ownerHistorySpawn = ImportExtensions.IfcIdSpawn(OwnerHistory, Database, thisAddOns, target, targetAddOns, map);
					Entry<IfcId> nameSpawn = ImportExtensions.IfcIdSpawn(Name, Database, thisAddOns, target, targetAddOns, map);
					Entry<IfcId> descriptionSpawn = ImportExtensions.IfcIdSpawn(Description, Database, thisAddOns, target, targetAddOns, map);
					Entry<IfcId> applicableOccurrenceSpawn = ImportExtensions.IfcIdSpawn(ApplicableOccurrence, Database, thisAddOns, target, targetAddOns, map);
					Entry<ReadOnlyCollection<IfcId>> hasPropertySetsSpawn = ImportExtensions.IfcIdSpawn(HasPropertySets, Database, thisAddOns, target, targetAddOns, map);
					Entry<ReadOnlyCollection<IfcId>> representationMapsSpawn = ImportExtensions.IfcIdSpawn(RepresentationMaps, Database, thisAddOns, target, targetAddOns, map);
					Entry<IfcId> tagSpawn = ImportExtensions.IfcIdSpawn(Tag, Database, thisAddOns, target, targetAddOns, map);
					Entry<IfcId> elementTypeSpawn = ImportExtensions.IfcIdSpawn(ElementType, Database, thisAddOns, target, targetAddOns, map);
					// Keeps the source guid unless the target already uses it, in which case the
					// target supplies a fresh one.
					Obtevia.QGuid guid = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
					uint contentHash = ComputeContentHash(nameSpawn,descriptionSpawn,applicableOccurrenceSpawn,hasPropertySetsSpawn,representationMapsSpawn,tagSpawn,elementTypeSpawn,PredefinedType);
					// The probe has no database and a null id and is never registered; it only
					// describes the wanted content so the target can return candidate ids.
					IEnumerable<IfcId> existingIds = target.ExistingIfcId(new IfcMotorConnectionType(null,NotIfc.IfcId.Null,guid,ownerHistorySpawn,nameSpawn,descriptionSpawn,applicableOccurrenceSpawn,hasPropertySetsSpawn,representationMapsSpawn,tagSpawn,elementTypeSpawn,PredefinedType,contentHash));
					if (existingIds != null)
					{
						// Candidates are tried in ascending id order, so when several match, the
						// lowest id is the one reused and recorded in map.
						foreach (IfcId id in from x in existingIds orderby x.Id select x)
						{
							IfcMotorConnectionType candidate = (IfcMotorConnectionType)target.GetObject(id);
							if (DeepEquals(thisAddOns,candidate,targetAddOns,false))
							{
								map.Add(IfcId,id);
								return ;
							}
						}
					}
					// No candidate matched, so a new object takes the next free id in target; the
					// private constructor reuses the hash already computed, and AddToDatabase is
					// then called explicitly.
					IfcMotorConnectionType spawned = new IfcMotorConnectionType(target,new IfcId(target.MaxIfcId() + 1),guid,ownerHistorySpawn,nameSpawn,descriptionSpawn,applicableOccurrenceSpawn,hasPropertySetsSpawn,representationMapsSpawn,tagSpawn,elementTypeSpawn,PredefinedType,contentHash);
					spawned.AddToDatabase();
					// The mapping is recorded before add-ons are processed, so it is already
					// present while they are spawned onto the new id.
					map.Add(IfcId,spawned.IfcId);
					List<IfcId> addOnIds;
					if (thisAddOns.TryGetValue(IfcId,out addOnIds) && addOnIds != null)
					{
						// Add-on ids that the source database does not resolve to an object are
						// skipped.
						foreach (IfcBase addOn in from x in from id in addOnIds select Database.GetObject(id) where x != null select x)
						{
							addOn.SpawnAddOnTo(map,thisAddOns,target,targetAddOns,spawned.IfcId);
						}
					}
				}
			}
			/// <summary>
			/// Does nothing; AddOnTo below also reports no hooks for this type.
			/// </summary>
			public override void SpawnAddOnTo(Dictionary<IfcId,IfcId> map, Dictionary<IfcId,List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId,List<IfcId>> targetAddOns, IfcId hookId)
			{
			}
			/// <summary>
			/// GlobalId and OwnerHistory must match exactly before the content comparison is made.
			/// </summary>
			public override bool SameData(IIfcBase item)
			{
				if (item != null)
				{
					IfcMotorConnectionType other = item as IfcMotorConnectionType;
					if (other != null && GlobalId == other.GlobalId && OwnerHistory == other.OwnerHistory)
					{
						return SameContent(other);
					}
				}
				return false;
			}
			/// <summary>
			/// Leaves out GlobalId and OwnerHistory, so objects with different guids can still
			/// match. HasPropertySets goes through the set comparer and RepresentationMaps through
			/// the plain one, the same split used by both hash methods.
			/// </summary>
			public override bool SameContent(IIfcBase item)
			{
				if (item != null)
				{
					IfcMotorConnectionType other = item as IfcMotorConnectionType;
					if (other != null && Name == other.Name && Description == other.Description && ApplicableOccurrence == other.ApplicableOccurrence && ImportExtensions.ContentEqualsExpressSet(HasPropertySets,other.HasPropertySets) && ImportExtensions.ContentEquals(RepresentationMaps,other.RepresentationMaps) && Tag == other.Tag && ElementType == other.ElementType)
					{
						return PredefinedType == other.PredefinedType;
					}
				}
				return false;
			}
			/// <summary>
			/// Hashes the attributes that SameContent compares, in the same order, so guid and
			/// owner history never affect the result.
			/// </summary>
			private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcMotorConnectionTypeEnum> predefinedType_10)
			{
				Obtevia.Crc32 crc = new Obtevia.Crc32();
				ImportIO.Add(crc,name_3);
				ImportIO.Add(crc,description_4);
				ImportIO.Add(crc,applicableOccurrence_5);
				ImportExtensions.AddExpressSet(crc,hasPropertySets_6);
				ImportExtensions.Add(crc,representationMaps_7);
				ImportIO.Add(crc,tag_8);
				ImportIO.Add(crc,elementType_9);
				// The entry state is hashed first and the enum value only when one is present, so
				// an unset entry hashes by its state alone whatever value it carries.
				crc.Add((byte)(predefinedType_10.Data));
				if (predefinedType_10.Data == DataEntry.Value)
				{
					crc.Add((byte)(predefinedType_10.Value));
				}
				return crc.Inverse;
			}
			public override IEnumerable<IfcId> AddOnTo()
			{
				return Enumerable.Empty<IfcId>();
			}
			/// <summary>
			/// Follows ComputeContentHash's order, but each reference is hashed through Database
			/// and the add-on table rather than by raw id; the add-ons hooked onto this object are
			/// folded in last.
			/// </summary>
			public override uint DeepHash(Dictionary<IfcId,List<IfcId>> addOns, bool callAsAddOn)
			{
				Obtevia.Crc32 crc = new Obtevia.Crc32();
				ImportDeepComparison.AddDeepHash(crc,Database,Name,addOns);
				ImportDeepComparison.AddDeepHash(crc,Database,Description,addOns);
				ImportDeepComparison.AddDeepHash(crc,Database,ApplicableOccurrence,addOns);
				ImportDeepComparison.AddDeepHashExpressSet(crc,Database,HasPropertySets,addOns);
				ImportDeepComparison.AddDeepHash(crc,Database,RepresentationMaps,addOns);
				ImportDeepComparison.AddDeepHash(crc,Database,Tag,addOns);
				ImportDeepComparison.AddDeepHash(crc,Database,ElementType,addOns);
				crc.Add((byte)(PredefinedType.Data));
				if (PredefinedType.Data == DataEntry.Value)
				{
					crc.Add((byte)(PredefinedType.Value));
				}
				List<IfcId> addOnIds;
				// A missing add-on table or no entry for this id yields a null list, which is
				// still passed on and hashed.
				addOnIds = addOns != null && addOns.TryGetValue(IfcId,out var found) ? found : null;
				crc.Add(SharedDeepComparison.DeepHashExpressSet(Database,addOnIds,addOns,true));
				return crc.Inverse;
			}
			/// <summary>
			/// Stops at the first differing attribute; PredefinedType is compared directly as a
			/// value, and the two objects' add-on lists are compared last, either list being null
			/// when its table is absent or lacks an entry.
			/// </summary>
			public override bool DeepEquals(Dictionary<IfcId,List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId,List<IfcId>> itemAddOns, bool callAsAddOn)
			{
				if (item == null)
					{return false; }
				IfcMotorConnectionType other = item as IfcMotorConnectionType;
				if (other == null)
					{return false; }
				if (!ImportDeepComparison.DeepEquals(Database,Name,thisAddOns,other.Database,other.Name,itemAddOns))
					{return false; }
				if (!ImportDeepComparison.DeepEquals(Database,Description,thisAddOns,other.Database,other.Description,itemAddOns))
					{return false; }
				if (!ImportDeepComparison.DeepEquals(Database,ApplicableOccurrence,thisAddOns,other.Database,other.ApplicableOccurrence,itemAddOns))
					{return false; }
				if (!ImportDeepComparison.DeepEqualsExpressSet(Database,HasPropertySets,thisAddOns,other.Database,other.HasPropertySets,itemAddOns))
					{return false; }
				if (!ImportDeepComparison.DeepEquals(Database,RepresentationMaps,thisAddOns,other.Database,other.RepresentationMaps,itemAddOns))
					{return false; }
				if (!ImportDeepComparison.DeepEquals(Database,Tag,thisAddOns,other.Database,other.Tag,itemAddOns))
					{return false; }
				if (!ImportDeepComparison.DeepEquals(Database,ElementType,thisAddOns,other.Database,other.ElementType,itemAddOns))
					{return false; }
				if (PredefinedType != other.PredefinedType)
					{return false; }
				List<IfcId> thisAddOnIds;
				thisAddOnIds = thisAddOns != null && thisAddOns.TryGetValue(IfcId,out var foundThis) ? foundThis : null;
				List<IfcId> itemAddOnIds;
				itemAddOnIds = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId,out var foundItem) ? foundItem : null;
				return SharedDeepComparison.DeepEqualsExpressSet(Database,thisAddOnIds,thisAddOns,other.Database,itemAddOnIds,itemAddOns,true);
			}
		}
	}
}
