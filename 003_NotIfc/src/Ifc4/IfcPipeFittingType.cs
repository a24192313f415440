/*
 * Models a pipe fitting type record that lives in an IfcDatabase and adds one enum attribute,
 * PredefinedType, to the attributes held by its base class. Instances come from parsing a list of
 * attribute strings, from Spawn with a fresh id, or from copying into another database, either
 * with a plain id remap (AddCopyTo) or with a deep copy that reuses matching records
 * (SpawnDeepCopyTo). A content hash over every attribute except GlobalId and OwnerHistory is
 * computed at construction. SameContent, DeepHash and DeepEquals compare that same set of
 * attributes, while ToString writes the record back as text. The deep copy relies on a shared
 * source-to-target id map, so each source record is copied or matched once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
	public sealed class IfcPipeFittingType : IfcFlowFittingType
	{
		/// <summary>
		/// Holds no reference to another record, so copies take it unchanged; it still takes part
		/// in the content hash, SameContent, DeepHash and DeepEquals.
		/// </summary>
		public readonly Entry<IfcPipeFittingTypeEnum> PredefinedType;

		public override IfcClassId ClassId() { return IfcClassId.IfcPipeFittingType; }

		/// <summary>
		/// Computes the content hash from the attributes, leaving out GlobalId and OwnerHistory,
		/// and then registers the new object. Every object built through this constructor therefore
		/// ends up in the database it was given.
		/// </summary>
		public IfcPipeFittingType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcPipeFittingTypeEnum> predefinedType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
		{
			// Runs after the chained private constructor has set PredefinedType, so the database
			// receives a fully filled object.
			AddToDatabase();
		}

		/// <summary>
		/// Does not register the object. SpawnDeepCopyTo uses it for a probe that has a null
		/// database and is never added, and for a copy that it registers explicitly once the hash
		/// is known.
		/// </summary>
		private IfcPipeFittingType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcPipeFittingTypeEnum> predefinedType_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			PredefinedType = predefinedType_10;
		}

		/// <summary>
		/// Throws if the guid is already in db. Otherwise the new id is one above the current
		/// maximum (maximum 41 gives 42), and the public constructor adds the object to db.
		/// </summary>
		public static IfcPipeFittingType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcPipeFittingTypeEnum> predefinedType_10)
		{
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new System.Exception("IfcPipeFittingType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			
			IfcId newId = new IfcId(db.MaxIfcId() + 1);
			return new IfcPipeFittingType(db, newId, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}

		/// <summary>
		/// Reads attributes from data[1] to data[9]; data[0] is not read because the guid comes in
		/// separately as globalId_1. Each parse failure logs a warning, sets success to false and
		/// puts a null entry in place of that attribute, so an object is always built. It is built
		/// with the public constructor, so it is added to the database even when success is false.
		/// </summary>
		public static (bool success, IfcBase result) TryPipeFittingTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool success = true;
			string str;

			// An index past the end of data counts as "$". With five entries, for example, indices
			// 5 to 9 all parse from "$".
			str = 1 < data.Count ? data[1] : "$";
			Entry<IfcId> ownerHistory_2;
			if (!ImportIO.TryFromIfcString(str, out ownerHistory_2)) { success = false; Messages.Handle(Messages.Type.Warning, "IfcPipeFittingType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			
			str = 2 < data.Count ? data[2] : "$";
			Entry<IfcId> name_3;
			if (!ImportIO.TryFromIfcString(str, out name_3)) { success = false; Messages.Handle(Messages.Type.Warning, "IfcPipeFittingType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			
			str = 3 < data.Count ? data[3] : "$";
			Entry<IfcId> description_4;
			if (!ImportIO.TryFromIfcString(str, out description_4)) { success = false; Messages.Handle(Messages.Type.Warning, "IfcPipeFittingType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			
			str = 4 < data.Count ? data[4] : "$";
			Entry<IfcId> applicableOccurrence_5;
			if (!ImportIO.TryFromIfcString(str, out applicableOccurrence_5)) { success = false; Messages.Handle(Messages.Type.Warning, "IfcPipeFittingType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			
			str = 5 < data.Count ? data[5] : "$";
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6;
			// For collection attributes the fallback is an empty id collection rather than a null
			// id.
			if (!ImportIO.TryFromIfcString(str, out hasPropertySets_6)) { success = false; Messages.Handle(Messages.Type.Warning, "IfcPipeFittingType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str); hasPropertySets_6 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			
			str = 6 < data.Count ? data[6] : "$";
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7;
			if (!ImportIO.TryFromIfcString(str, out representationMaps_7)) { success = false; Messages.Handle(Messages.Type.Warning, "IfcPipeFittingType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str); representationMaps_7 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			
			str = 7 < data.Count ? data[7] : "$";
			Entry<IfcId> tag_8;
			if (!ImportIO.TryFromIfcString(str, out tag_8)) { success = false; Messages.Handle(Messages.Type.Warning, "IfcPipeFittingType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			
			str = 8 < data.Count ? data[8] : "$";
			Entry<IfcId> elementType_9;
			if (!ImportIO.TryFromIfcString(str, out elementType_9)) { success = false; Messages.Handle(Messages.Type.Warning, "IfcPipeFittingType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); elementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			
			str = 9 < data.Count ? data[9] : "$";
			Entry<IfcPipeFittingTypeEnum> predefinedType_10;
			// For the enum the fallback value is IfcPipeFittingTypeEnum.NULL, stored together with
			// DataEntry.Null.
			if (!ImportIO.TryFromIfcString(str, out predefinedType_10)) { success = false; Messages.Handle(Messages.Type.Warning, "IfcPipeFittingType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcPipeFittingTypeEnum> from " + str); predefinedType_10 = new Entry<IfcPipeFittingTypeEnum>(DataEntry.Null, IfcPipeFittingTypeEnum.NULL); }
			

			return (success, new IfcPipeFittingType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
		}

		public override string ToString() 
		{
			// Attributes go out in the same order that the parser reads them, separated by commas.
			// Select-typed attributes are written through SelectToIfcString with the owning
			// Database, and plain references and lists are written through ToIfcString.
			return ImportIO.ToIfcString(IfcId) + "= IFCPIPEFITTINGTYPE(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," + ImportIO.ToIfcString(HasPropertySets) + "," + ImportIO.ToIfcString(RepresentationMaps) + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.SelectToIfcString(ElementType, Database) + "," + ImportIO.ToIfcString(PredefinedType) + ");";
		}

		/// <summary>
		/// Adds no ids of its own, because PredefinedType is an enum and not a reference.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Every reference, including this object's own id, is translated through map. GlobalId
			// and PredefinedType are carried over unchanged, and the public constructor registers
			// the result in other.
			IfcId coid = IfcId.IfcIdCopy(map);
			Entry<IfcId> ownerhistory = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> name = Name.IfcIdCopy(map);
			Entry<IfcId> description = Description.IfcIdCopy(map);
			Entry<IfcId> applicableoccurrence = ApplicableOccurrence.IfcIdCopy(map);
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> haspropertysets = HasPropertySets.IfcIdCopy(map);
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationmaps = RepresentationMaps.IfcIdCopy(map);
			Entry<IfcId> tag = Tag.IfcIdCopy(map);
			Entry<IfcId> elementtype = ElementType.IfcIdCopy(map);
			new IfcPipeFittingType(other, coid, GlobalId, ownerhistory, name, description, applicableoccurrence, haspropertysets, representationmaps, tag, elementtype, PredefinedType);
		}

		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// A source id that is already mapped has been copied or matched before. Returning here
			// makes shared references resolve to a single target record.
			if (map.ContainsKey(IfcId))
				return;
			// Referenced records are spawned first, so their target ids are in map before the copy
			// that points to them is built.
			Entry<IfcId> ownerHistory_2 =  OwnerHistory.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> name_3 =  Name.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> description_4 =  Description.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> applicableOccurrence_5 =  ApplicableOccurrence.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map);
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6 =  HasPropertySets.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map);
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7 =  RepresentationMaps.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> tag_8 =  Tag.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> elementType_9 =  ElementType.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map);
			
			// The source guid is kept unless the target already uses it, in which case the target
			// issues a new guid.
			QGuid globalId_1 = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
			uint myHash = IfcPipeFittingType.ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
			// The probe has a null database and a Null id, and the private constructor leaves it
			// unregistered. It exists only to ask the target which of its records could match.
			IEnumerable<IfcId> existing_ = target.ExistingIfcId(new IfcPipeFittingType(null, NotIfc.IfcId.Null, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, myHash));
			if (existing_ != null)
				foreach (IfcId existingId_ in existing_.OrderBy(x => x.Id))
				{
					IfcPipeFittingType existing = (IfcPipeFittingType)target.GetObject(existingId_);
					// Compares against the candidate using each database's own add-on table.
					if (DeepEquals(thisAddOns, existing, targetAddOns, false))
					{
						map.Add(IfcId, existingId_);
						return;
					}
				}
			// The new copy gets the next id above the target's maximum and reuses the hash already
			// computed for the probe.
			IfcPipeFittingType theCopy = new IfcPipeFittingType(target, new IfcId(target.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, myHash);
			theCopy.AddToDatabase();
			// The mapping is recorded before the add-ons are spawned, so this id is already
			// resolved when they run.
			map.Add(IfcId, theCopy.IfcId);
			
			{
				List<IfcId> addons;
				// Looks up add-ons by this record's source id. Missing lists, null lists and ids
				// that the source database cannot resolve are skipped, and each remaining add-on
				// is spawned onto the copy's id.
				if (thisAddOns.TryGetValue(IfcId, out addons))
				   if (addons != null)
					   foreach (var addon in addons.Select(id => Database.GetObject(id)).Where(x => x != null))
					   {
						   addon.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, theCopy.IfcId);
					   }
			} 

		}

		/// <summary>
		/// Does nothing, which is consistent with AddOnTo returning no host ids for this type.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}

		/// <summary>
		/// Adds GlobalId and OwnerHistory equality to the checks done by SameContent.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item != null)
			{
				IfcPipeFittingType cast;
				if ((cast = item as IfcPipeFittingType) != null)
				{
					if (GlobalId == cast.GlobalId)
					{
						if (OwnerHistory == cast.OwnerHistory)
							return SameContent(cast);
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Checks the same attributes as ComputeContentHash. HasPropertySets uses the set-style
		/// comparison, pairing with AddExpressSet, and RepresentationMaps uses ContentEquals,
		/// pairing with Add.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item != null)
			{
				IfcPipeFittingType cast;
				if ((cast = item as IfcPipeFittingType) != null)
				{
					if (Name == cast.Name)
					{
						if (Description == cast.Description)
						{
							if (ApplicableOccurrence == cast.ApplicableOccurrence)
							{
								if (HasPropertySets.ContentEqualsExpressSet(cast.HasPropertySets))
								{
									if (RepresentationMaps.ContentEquals(cast.RepresentationMaps))
									{
										if (Tag == cast.Tag)
										{
											if (ElementType == cast.ElementType)
											{
												return (PredefinedType == cast.PredefinedType);
											}
										}
									}
								}
							}
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Hashes the entries as stored, ids included, and leaves out GlobalId and OwnerHistory.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcPipeFittingTypeEnum> predefinedType_10)
		{
			Crc32 crc32 = new Crc32();
			ImportIO.Add(crc32, name_3);
			ImportIO.Add(crc32, description_4);
			ImportIO.Add(crc32, applicableOccurrence_5);
			ImportExtensions.AddExpressSet(crc32, hasPropertySets_6);
			ImportExtensions.Add(crc32, representationMaps_7);
			ImportIO.Add(crc32, tag_8);
			ImportIO.Add(crc32, elementType_9);
			
			// The Data state is hashed first, and the value only when Data is Value. As a result
			// an unset entry and a set entry hash differently even if their stored values are the
			// same. Both casts keep only the low 8 bits.
			crc32.Add((byte) predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value)
				crc32.Add((byte) predefinedType_10.Value);


			return crc32.Inverse;
		}

		/// <summary>
		/// This type is never an add-on attached to a host record.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Hashes the records that the references resolve to in Database rather than the raw ids,
		/// so equal content with different ids in different databases can hash the same. This
		/// record's own add-ons from addOns are folded in last as a set. A null addOns dictionary,
		/// or an id with no entry, passes null for them.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 hash = new Crc32();
			hash.AddDeepHash(Database, Name, addOns);
			hash.AddDeepHash(Database, Description, addOns);
			hash.AddDeepHash(Database, ApplicableOccurrence, addOns);
			hash.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
			hash.AddDeepHash(Database, RepresentationMaps, addOns);
			hash.AddDeepHash(Database, Tag, addOns);
			hash.AddDeepHash(Database, ElementType, addOns);
			
			 // Follows the same byte scheme as ComputeContentHash for the enum.
			 hash.Add((byte)PredefinedType.Data); if (PredefinedType.Data == DataEntry.Value) hash.Add((byte)PredefinedType.Value);
			
			List<IfcId> addOn;
			List<IfcId> ownerAddOn = (addOns != null && addOns.TryGetValue(IfcId, out addOn)) ? addOn : null;
			hash.Add(Database.DeepHashExpressSet(ownerAddOn, addOns, true));

			return hash.Inverse;
		}

		/// <summary>
		/// Checks attributes in the same order that DeepHash hashes them and stops at the first
		/// mismatch. References are resolved against each side's own database.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
				return false;
			
			IfcPipeFittingType cast = item as IfcPipeFittingType;
			if (cast == null)
				return false;

			if (!Database.DeepEquals(Name, thisAddOns, cast.Database, cast.Name, itemAddOns))
				return false;
			if (!Database.DeepEquals(Description, thisAddOns, cast.Database, cast.Description, itemAddOns))
				return false;
			if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, cast.Database, cast.ApplicableOccurrence, itemAddOns))
				return false;
			if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, cast.Database, cast.HasPropertySets, itemAddOns))
				return false;
			if (!Database.DeepEquals(RepresentationMaps, thisAddOns, cast.Database, cast.RepresentationMaps, itemAddOns))
				return false;
			if (!Database.DeepEquals(Tag, thisAddOns, cast.Database, cast.Tag, itemAddOns))
				return false;
			if (!Database.DeepEquals(ElementType, thisAddOns, cast.Database, cast.ElementType, itemAddOns))
				return false;

			// The enum entry is compared directly, since there is nothing to resolve.
			if (PredefinedType != cast.PredefinedType)
				return false;
			
			List<IfcId> addOnA;
			// Each side's add-ons are looked up in its own dictionary under its own id; a missing
			// dictionary or entry gives null. The two lists are then compared as sets.
			List<IfcId> ownerAddOnA = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out addOnA)) ? addOnA : null;
			List<IfcId> addOnB;
			List<IfcId> ownerAddOnB = (itemAddOns != null && itemAddOns.TryGetValue(cast.IfcId, out addOnB)) ? addOnB : null;
			if (!Database.DeepEqualsExpressSet(ownerAddOnA, thisAddOns, cast.Database, ownerAddOnB, itemAddOns, true))
				return false;

			return true;
		}
	}
}
