/*
 * Holds one column type record of an IfcDatabase and moves it between text, databases and
 * comparisons. An object is built by Spawn, by parsing a list of field strings, or by copying from
 * another database. The public constructor computes a content hash over every field except
 * GlobalId and OwnerHistory and then registers the object. SameContent, ComputeContentHash,
 * DeepHash and DeepEquals all cover that same field set, so the hash can pick out candidates and
 * the equality checks can confirm them. SpawnDeepCopyTo relies on this to reuse an equal object
 * already in the target instead of adding a duplicate.
 */
using NotIfc;
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
	public sealed class IfcColumnType : IfcBuildingElementType
	{

		/// <summary>
		/// The only field added over the base type. It holds no object ids, so copies carry it over
		/// unchanged and it never needs remapping.
		/// </summary>
		public readonly Entry<IfcColumnTypeEnum> PredefinedType;

		public override IfcClassId ClassId() => IfcClassId.IfcColumnType;

		/// <summary>
		/// Every object made through this constructor is registered by AddToDatabase straight away.
		/// The parse path, Spawn and AddCopyTo all go through here.
		/// </summary>
		public IfcColumnType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcColumnTypeEnum> predefinedType_10)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9,predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9,predefinedType_10))
		{
			AddToDatabase();
		}

		/// <summary>
		/// This constructor takes a precomputed hash and does not register the object.
		/// SpawnDeepCopyTo needs that twice: to build a lookup probe with a null database, and to
		/// build the real copy, which it registers itself.
		/// </summary>
		private IfcColumnType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcColumnTypeEnum> predefinedType_10, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			PredefinedType = predefinedType_10;
		}

		/// <summary>
		/// Throws if the guid is already present, so one guid maps to at most one id in db. The new
		/// id is one above the current maximum: if MaxIfcId() returns 41, the object gets 42.
		/// </summary>
		public static IfcColumnType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcColumnTypeEnum> predefinedType_10)
		{
			if (db.GetIfcIdForGuid(globalId_1) != null)
				throw new Exception("IfcColumnType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcColumnType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}

		/// <summary>
		/// Reads fields 1 to 9 of data; field 0 is skipped because the global id arrives as its own
		/// parameter. Any index past the end is read as "$". With five items, for example, indices
		/// 5 to 9 all become "$". A field that fails to parse logs a warning, clears ok and gets a
		/// null entry, so an object is still returned and registered even when ok is false.
		/// </summary>
		public static (bool ok, IfcBase) TryColumnTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool ok = true;
			string s_OwnerHistory_2 = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(s_OwnerHistory_2, out Entry<IfcId> ownerHistory_2))
			{
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, $"IfcColumnType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s_OwnerHistory_2}");
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null,NotIfc.IfcId.Null);
			}
			string s_Name_3 = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(s_Name_3, out Entry<IfcId> name_3))
			{
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, $"IfcColumnType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s_Name_3}");
				name_3 = new Entry<IfcId>(DataEntry.Null,NotIfc.IfcId.Null);
			}
			string s_Description_4 = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(s_Description_4, out Entry<IfcId> description_4))
			{
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, $"IfcColumnType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s_Description_4}");
				description_4 = new Entry<IfcId>(DataEntry.Null,NotIfc.IfcId.Null);
			}
			string s_ApplicableOccurrence_5 = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(s_ApplicableOccurrence_5, out Entry<IfcId> applicableOccurrence_5))
			{
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, $"IfcColumnType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s_ApplicableOccurrence_5}");
				applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null,NotIfc.IfcId.Null);
			}
			string s_HasPropertySets_6 = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(s_HasPropertySets_6, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6))
			{
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, $"IfcColumnType {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {s_HasPropertySets_6}");
				// Collection fields fall back to an empty id collection instead of a null id, so
				// later code that walks the set still has a collection.
				hasPropertySets_6 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null,ImportIO.EmptyIfcIdCollection);
			}
			string s_RepresentationMaps_7 = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(s_RepresentationMaps_7, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7))
			{
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, $"IfcColumnType {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {s_RepresentationMaps_7}");
				representationMaps_7 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null,ImportIO.EmptyIfcIdCollection);
			}
			string s_Tag_8 = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(s_Tag_8, out Entry<IfcId> tag_8))
			{
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, $"IfcColumnType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s_Tag_8}");
				tag_8 = new Entry<IfcId>(DataEntry.Null,NotIfc.IfcId.Null);
			}
			string s_ElementType_9 = 8 < data.Count ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(s_ElementType_9, out Entry<IfcId> elementType_9))
			{
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, $"IfcColumnType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s_ElementType_9}");
				elementType_9 = new Entry<IfcId>(DataEntry.Null,NotIfc.IfcId.Null);
			}
			string s_PredefinedType_10 = 9 < data.Count ? data[9] : "$";
			if (!ImportIO.TryFromIfcString(s_PredefinedType_10, out Entry<IfcColumnTypeEnum> predefinedType_10))
			{
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, $"IfcColumnType {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4.IfcColumnTypeEnum> from {s_PredefinedType_10}");
				// The enum field falls back to the NULL member rather than an id.
				predefinedType_10 = new Entry<IfcColumnTypeEnum>(DataEntry.Null,IfcColumnTypeEnum.NULL);
			}
			// Built with the public constructor, so this object is registered in the database
			// whether or not parsing succeeded.
			return(ok, new IfcColumnType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
		}

		public override string ToString()
		{
			// Writes the fields in the same order the parser reads them, with the global id first.
			// Single references go through SelectToIfcString with the database. GlobalId,
			// OwnerHistory, the collections and the enum go through ToIfcString.
			return $"{ImportIO.ToIfcString(IfcId)}= IFCCOLUMNTYPE({(global::ImportIO.ToIfcString(GlobalId))},{ImportIO.ToIfcString(OwnerHistory)},{ImportIO.SelectToIfcString(Name,Database)},{ImportIO.SelectToIfcString(Description,Database)},{ImportIO.SelectToIfcString(ApplicableOccurrence,Database)},{ImportIO.ToIfcString(HasPropertySets)},{ImportIO.ToIfcString(RepresentationMaps)},{ImportIO.SelectToIfcString(Tag,Database)},{ImportIO.SelectToIfcString(ElementType,Database)},{ImportIO.ToIfcString(PredefinedType)});";
		}
		/// <summary>
		/// Returns only the base references, because PredefinedType contains no ids.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Translates this object's id and each reference through map, then builds the copy in
		/// other through the public constructor, which registers it there. GlobalId and
		/// PredefinedType are passed unchanged. Unlike Spawn, this method does not check whether
		/// the guid already exists in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId copyId = SharedExtensions.IfcIdCopy(IfcId,map);
			Entry<IfcId> ownerHistory_2 = ImportExtensions.IfcIdCopy(OwnerHistory,map);
			Entry<IfcId> name_3 = ImportExtensions.IfcIdCopy(Name,map);
			Entry<IfcId> description_4 = ImportExtensions.IfcIdCopy(Description,map);
			Entry<IfcId> applicableOccurrence_5 = ImportExtensions.IfcIdCopy(ApplicableOccurrence,map);
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6 = ImportExtensions.IfcIdCopy(HasPropertySets,map);
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7 = ImportExtensions.IfcIdCopy(RepresentationMaps,map);
			Entry<IfcId> tag_8 = ImportExtensions.IfcIdCopy(Tag,map);
			Entry<IfcId> elementType_9 = ImportExtensions.IfcIdCopy(ElementType,map);
			new IfcColumnType(other, copyId, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
		}
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// An entry in map means this object was already copied or matched, so a second call
			// does nothing.
			if (!map.ContainsKey(IfcId))
			{
				// Referenced objects are spawned first, so these entries already hold target ids
				// when the hash and the equality test below use them.
				Entry<IfcId> ownerHistory_2 = ImportExtensions.IfcIdSpawn(OwnerHistory,Database,thisAddOns,target,targetAddOns,map);
				Entry<IfcId> name_3 = ImportExtensions.IfcIdSpawn(Name,Database,thisAddOns,target,targetAddOns,map);
				Entry<IfcId> description_4 = ImportExtensions.IfcIdSpawn(Description,Database,thisAddOns,target,targetAddOns,map);
				Entry<IfcId> applicableOccurrence_5 = ImportExtensions.IfcIdSpawn(ApplicableOccurrence,Database,thisAddOns,target,targetAddOns,map);
				Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6 = ImportExtensions.IfcIdSpawn(HasPropertySets,Database,thisAddOns,target,targetAddOns,map);
				Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7 = ImportExtensions.IfcIdSpawn(RepresentationMaps,Database,thisAddOns,target,targetAddOns,map);
				Entry<IfcId> tag_8 = ImportExtensions.IfcIdSpawn(Tag,Database,thisAddOns,target,targetAddOns,map);
				Entry<IfcId> elementType_9 = ImportExtensions.IfcIdSpawn(ElementType,Database,thisAddOns,target,targetAddOns,map);
				// Keeps the source guid unless the target already uses it, in which case the
				// target supplies a fresh one.
				QGuid globalId_1 = target.GetIfcIdForGuid(GlobalId) != null ? target.SpawnGuid() : GlobalId;
				uint contentHash = ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9,PredefinedType);
				// The probe has a null database and no id. It exists only so ExistingIfcId can
				// look up target objects by content hash, and it is never registered.
				IEnumerable<IfcId> candidates = target.ExistingIfcId(new IfcColumnType(null, NotIfc.IfcId.Null, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, contentHash));
				if (candidates != null)
				{
					// Candidates are checked in ascending id order, so when several target objects
					// are deep-equal, the one with the lowest id is reused.
					foreach (IfcId id in candidates.OrderBy(x => x.Id))
					{
						IfcColumnType value = (IfcColumnType)target.GetObject(id)!;
						if (DeepEquals(thisAddOns,value,targetAddOns,false))
						{
							// On a match the mapping alone is recorded and the method returns, so
							// this object's add-ons are not spawned again.
							map.Add(IfcId, id);
							return;
						}
					}
				}
				// No match was found, so a new object gets the next free id in the target and
				// reuses the hash already computed.
				IfcColumnType copyObject = new IfcColumnType(target, new IfcId(target.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, contentHash);
				copyObject.AddToDatabase();
				// The mapping is added before the add-ons are spawned, so that they can look up
				// this copy's target id through map.
				map.Add(IfcId, copyObject.IfcId);
				// Each add-on id is resolved in the source database; ids that resolve to nothing
				// are skipped. Each remaining add-on is hooked onto the new copy's id.
				if (thisAddOns.TryGetValue(IfcId,out var addOns)&&addOns!=null)
				{
					foreach (IfcBase item in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
					{
						item!.SpawnAddOnTo(map,thisAddOns,target,targetAddOns,copyObject.IfcId);
					}
				}
			}
		}
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
			// This class has no add-on
		}
		
		/// <summary>
		/// Equals SameContent plus equal GlobalId and OwnerHistory, the two fields that the content
		/// checks leave out.
		/// </summary>
		public override bool SameData(IIfcBase? item)
		{
			if(item==null)return false;
			if(!(item is IfcColumnType ifcObject))return false;
			if(GlobalId!=ifcObject.GlobalId)return false;
			if(OwnerHistory!=ifcObject.OwnerHistory)return false;
			return SameContent(ifcObject);
		}
		/// <summary>
		/// Compares exactly the fields that ComputeContentHash covers. HasPropertySets uses the set
		/// comparison, matching the hash's AddExpressSet, while RepresentationMaps uses the plain
		/// content comparison. Objects that match here therefore share a content hash.
		/// </summary>
		public override bool SameContent(IIfcBase? item)
		{
			if(item==null)return false;
			if(!(item is IfcColumnType ifcObject))return false;
			if(Name!=ifcObject.Name)return false;
			if(Description!=ifcObject.Description)return false;
			if(ApplicableOccurrence!=ifcObject.ApplicableOccurrence)return false;
			if(!HasPropertySets.ContentEqualsExpressSet(ifcObject.HasPropertySets))return false;
			if(!RepresentationMaps.ContentEquals(ifcObject.RepresentationMaps))return false;
			if(Tag!=ifcObject.Tag)return false;
			if(ElementType!=ifcObject.ElementType)return false;
			if(PredefinedType!=ifcObject.PredefinedType)return false;
			return true;
		}
		/// <summary>
		/// Leaves out GlobalId and OwnerHistory, so two objects that differ only in those fields
		/// hash the same and can match in SpawnDeepCopyTo.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcColumnTypeEnum> predefinedType_10)
		{
			Obtevia.Crc32 crc = new Obtevia.Crc32();
			crc.Add(name_3);
			crc.Add(description_4);
			crc.Add(applicableOccurrence_5);
			crc.AddExpressSet(hasPropertySets_6);
			crc.Add(representationMaps_7);
			crc.Add(tag_8);
			crc.Add(elementType_9);
			// Writes the presence byte first and the enum byte only when a value is present. A
			// null entry and a present value therefore feed different bytes into the hash.
			crc.Add((byte)predefinedType_10.Data);
			if(predefinedType_10.Data==DataEntry.Value)
				crc.Add((byte)predefinedType_10.Value);
			return crc.Inverse;
		}
		/// <summary>
		/// Returns an empty sequence, so this type is never hooked onto another object.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}
		/// <summary>
		/// Works like the content hash but follows each reference into Database, so the result
		/// depends on the referenced objects and not on their ids. The add-ons of this object are
		/// folded in last.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId,List<IfcId>> addOns, bool callAsAddOn)
		{
			Obtevia.Crc32 crc = new();
			crc.AddDeepHash(Database,Name,addOns);
			crc.AddDeepHash(Database,Description,addOns);
			crc.AddDeepHash(Database,ApplicableOccurrence,addOns);
			crc.AddDeepHashExpressSet(Database,HasPropertySets,addOns);
			crc.AddDeepHash(Database,RepresentationMaps,addOns);
			crc.AddDeepHash(Database,Tag,addOns);
			crc.AddDeepHash(Database,ElementType,addOns);
			crc.Add((byte)PredefinedType.Data);
			if(PredefinedType.Data==DataEntry.Value)
				crc.Add((byte)PredefinedType.Value);
			// When addOns is null or has no entry for this id, localAddOns is null and is passed
			// on as null.
			List<IfcId>? localAddOns = addOns?.TryGetValue(IfcId,out var localAddOn) == true ? localAddOn : null;
			crc.Add(Database.DeepHashExpressSet(localAddOns,addOns,true));
			return crc.Inverse;
		}
		/// <summary>
		/// The two objects may live in different databases. Each reference is therefore compared by
		/// walking both sides, each through its own database and add-on map, rather than by
		/// comparing ids. The lists of add-ons are compared last with the set comparison.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId,List<IfcId>>? thisAddOns, IIfcBase? item, Dictionary<IfcId,List<IfcId>>? itemAddOns, bool callAsAddOn)
		{
			if (item==null) return false;
			if (!(item is IfcColumnType ifcItem)) return false;
			if (!Database.DeepEquals(Name,thisAddOns,ifcItem.Database,ifcItem.Name,itemAddOns)) return false;
			if (!Database.DeepEquals(Description,thisAddOns,ifcItem.Database,ifcItem.Description,itemAddOns)) return false;
			if (!Database.DeepEquals(ApplicableOccurrence,thisAddOns,ifcItem.Database,ifcItem.ApplicableOccurrence,itemAddOns)) return false;
			if (!Database.DeepEqualsExpressSet(HasPropertySets,thisAddOns,ifcItem.Database,ifcItem.HasPropertySets,itemAddOns)) return false;
			if (!Database.DeepEquals(RepresentationMaps,thisAddOns,ifcItem.Database,ifcItem.RepresentationMaps,itemAddOns)) return false;
			if (!Database.DeepEquals(Tag,thisAddOns,ifcItem.Database,ifcItem.Tag,itemAddOns)) return false;
			if (!Database.DeepEquals(ElementType,thisAddOns,ifcItem.Database,ifcItem.ElementType,itemAddOns)) return false;
			if (PredefinedType!=ifcItem.PredefinedType) return false;
			List<IfcId>? localAddOns = thisAddOns?.TryGetValue(IfcId,out var localAddOn) == true ? localAddOn : null;
			List<IfcId>? itemLocalAddOns = itemAddOns?.TryGetValue(ifcItem.IfcId,out var itemLocalAddOn) == true ? itemLocalAddOn : null;
			if (!Database.DeepEqualsExpressSet(localAddOns,thisAddOns,ifcItem.Database,itemLocalAddOns,itemAddOns,true)) return false;
			return true;
		}
	}
}
