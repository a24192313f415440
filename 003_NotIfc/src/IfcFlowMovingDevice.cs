/*
 * Represents an Ifc2x3 flow moving device occurrence held in an IfcDatabase; it adds no attributes
 * of its own to the eight it passes to IfcDistributionFlowElement. Spawn, the string parser and
 * AddCopyTo all end in the public constructor. That constructor hashes Name through Tag into a
 * content hash and registers the object via AddToDatabase. SameData and SameContent compare by id
 * within one database, while DeepHash and DeepEquals follow references and include the entity's
 * add-on list.
 */
#pragma warning disable IDE0005 // Remove unnecessary usings
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
#pragma warning restore IDE0005 // Remove unnecessary usings

namespace NotIfc
{
	namespace Ifc2x3
	{
		/// <summary>
		/// Sealed with no fields, so every member below works only on inherited attributes.
		/// </summary>
		public sealed class IfcFlowMovingDevice : IfcDistributionFlowElement
		{

			public override IfcClassId ClassId() { return IfcClassId.IfcFlowMovingDevice; }
			/// <summary>
			/// Computes the content hash before the private constructor runs and calls
			/// AddToDatabase last, so every instance built here is registered with database.
			/// </summary>
			public IfcFlowMovingDevice(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
				: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8,  ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8))
			{
				AddToDatabase();
			}

			/// <summary>
			/// Only forwards to the base with the precomputed hash; it does not register the
			/// object.
			/// </summary>
			private IfcFlowMovingDevice(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, uint contentHash)
				:base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
			{
			}

			public static IfcFlowMovingDevice Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
			{
				// A guid already known to db stops creation with an exception, so this path never
				// adds a second entity with the same GlobalId.
				if (db.GetIfcIdForGuid(globalId_1) is not null)
				{
					throw new Exception("IfcFlowMovingDevice.Spawn : database already contains guid " + globalId_1.IfcGuid);
				}
				// Ids are allocated as MaxIfcId() + 1; for example, a highest id of 57 gives 58.
				return new IfcFlowMovingDevice(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8);
			}
			/// <summary>
			/// data holds attribute strings by position. data[0] is skipped because the guid is
			/// passed in already parsed, and indices 1 to 7 map to OwnerHistory through Tag.
			/// </summary>
			public static (bool, IfcBase) TryFlowMovingDeviceFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
			{
				bool success = true;
				// Missing trailing attributes are read as "$", so a short list never indexes out
				// of range.
				string s = 1 < data.Count ? data[1] : "$";
				if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
				{
					// A bad attribute is reported, success becomes false and a null entry takes
					// its place. Parsing carries on, so each bad attribute is reported.
					success = false;
					Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcFlowMovingDevice " + id.ToIfcString() + " : " + "Cannot parse " + "Entry<IfcId>" + " from " + s );
					ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
				}
				s = 2 < data.Count ? data[2] : "$";
				if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
				{
					success = false;
					Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcFlowMovingDevice " + id.ToIfcString() + " : " + "Cannot parse " + "Entry<IfcId>" + " from " + s );
					name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
				}
				s = 3 < data.Count ? data[3] : "$";
				if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
				{
					success = false;
					Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcFlowMovingDevice " + id.ToIfcString() + " : " + "Cannot parse " + "Entry<IfcId>" + " from " + s );
					description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
				}
				s = 4 < data.Count ? data[4] : "$";
				if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5))
				{
					success = false;
					Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcFlowMovingDevice " + id.ToIfcString() + " : " + "Cannot parse " + "Entry<IfcId>" + " from " + s );
					objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
				}
				s = 5 < data.Count ? data[5] : "$";
				if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectPlacement_6))
				{
					success = false;
					Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcFlowMovingDevice " + id.ToIfcString() + " : " + "Cannot parse " + "Entry<IfcId>" + " from " + s );
					objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
				}
				s = 6 < data.Count ? data[6] : "$";
				if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> representation_7))
				{
					success = false;
					Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcFlowMovingDevice " + id.ToIfcString() + " : " + "Cannot parse " + "Entry<IfcId>" + " from " + s );
					representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
				}
				s = 7 < data.Count ? data[7] : "$";
				if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8))
				{
					success = false;
					Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcFlowMovingDevice " + id.ToIfcString() + " : " + "Cannot parse " + "Entry<IfcId>" + " from " + s );
					tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
				}
				// The object is built and registered even on failure; the flag tells the caller
				// whether any attribute was replaced.
				return (success, new IfcFlowMovingDevice(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8));
			}
			/// <summary>
			/// Writes attributes in parse order. Name, Description, ObjectType and Tag go through
			/// SelectToIfcString with the database, while ObjectPlacement and Representation go
			/// through ToIfcString.
			/// </summary>
			public override string ToString() { return ImportIO.ToIfcString(IfcId) + "= IFCFLOWMOVINGDEVICE(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + "," + ImportIO.ToIfcString(ObjectPlacement) + "," + ImportIO.ToIfcString(Representation) + "," + ImportIO.SelectToIfcString(Tag, Database) + ");"; }

			/// <summary>
			/// With no attributes of its own, the referenced ids are exactly the inherited ones.
			/// </summary>
			public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }


			/// <summary>
			/// Copies into other with each id, including this entity's own, translated through map,
			/// and keeps GlobalId. The public constructor then hashes and registers the copy.
			/// </summary>
			public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
			{
				IfcId id = SharedExtensions.IfcIdCopy(IfcId, map);
				Entry<IfcId> ownerHistory_2 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
				Entry<IfcId> name_3 = ImportExtensions.IfcIdCopy(Name, map);
				Entry<IfcId> description_4 = ImportExtensions.IfcIdCopy(Description, map);
				Entry<IfcId> objectType_5 = ImportExtensions.IfcIdCopy(ObjectType, map);
				Entry<IfcId> objectPlacement_6 = ImportExtensions.IfcIdCopy(ObjectPlacement, map);
				Entry<IfcId> representation_7 = ImportExtensions.IfcIdCopy(Representation, map);
				Entry<IfcId> tag_8 = ImportExtensions.IfcIdCopy(Tag, map);
				_ = new IfcFlowMovingDevice(other, id, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8);
			}

			/// <summary>
			/// GlobalId and OwnerHistory must match before content is compared; an item of another
			/// type is never equal.
			/// </summary>
			public override bool SameData(IIfcBase item)
			{
				if (item is IfcFlowMovingDevice compare)
				{
					if (GlobalId == compare.GlobalId)
					{
						if (OwnerHistory == compare.OwnerHistory)
						{
							return SameContent(compare);
						}
					}
				}
				return false;
			}
			/// <summary>
			/// Compares the six attributes ComputeContentHash covers, by id, so references to
			/// distinct but identical entities count as different.
			/// </summary>
			public override bool SameContent(IIfcBase item)
			{
				if (item is IfcFlowMovingDevice compare)
				{
					if (Name == compare.Name)
					{
						if (Description == compare.Description)
						{
							if (ObjectType == compare.ObjectType)
							{
								if (ObjectPlacement == compare.ObjectPlacement)
								{
									if (Representation == compare.Representation)
									{
										return Tag == compare.Tag;
									}
								}
							}
						}
					}
				}
				return false;
			}

			/// <summary>
			/// Covers every attribute except GlobalId and OwnerHistory, so two entities that differ
			/// only in those get the same content hash.
			/// </summary>
			private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
			{
				Crc32 hash = new Crc32();
				ImportIO.Add(hash, name_3);
				ImportIO.Add(hash, description_4);
				ImportIO.Add(hash, objectType_5);
				ImportIO.Add(hash, objectPlacement_6);
				ImportIO.Add(hash, representation_7);
				ImportIO.Add(hash, tag_8);
				return hash.Inverse;
			}
			/// <summary>
			/// Returns no ids, so this entity is listed as an add-on of nothing.
			/// </summary>
			public override IEnumerable<IfcId> AddOnTo()
			{
				return Enumerable.Empty<IfcId>();
			}
			/// <summary>
			/// Follows each reference into Database so equal content behind different ids hashes
			/// alike. It then mixes in the hash of the id list stored under this entity's id in
			/// addOns.
			/// </summary>
			public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
			{
				Crc32 hash = new Crc32();
				ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
				ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
				ImportDeepComparison.AddDeepHash(hash, Database, ObjectType, addOns);
				ImportDeepComparison.AddDeepHash(hash, Database, ObjectPlacement, addOns);
				ImportDeepComparison.AddDeepHash(hash, Database, Representation, addOns);
				ImportDeepComparison.AddDeepHash(hash, Database, Tag, addOns);
				List<IfcId>? compareIfcAddOn = null;
				// When addOns is null or has no entry for this id, compareIfcAddOn stays null and
				// that is what DeepHashExpressSet receives.
				_ = addOns is not null && addOns.TryGetValue(IfcId, out compareIfcAddOn);
				hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, compareIfcAddOn, addOns, true));
				return hash.Inverse;
			}
			/// <summary>
			/// Each side resolves references in its own database and add-on map, so entities from
			/// two databases can be compared. The first differing attribute ends the check with
			/// false.
			/// </summary>
			public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
			{
				if (item is null) { return false; }
				if (item is not IfcFlowMovingDevice compare) { return false; }
				if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, compare.Database, compare.Name, itemAddOns)) { return false; }
				if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, compare.Database, compare.Description, itemAddOns)) { return false; }
				if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, compare.Database, compare.ObjectType, itemAddOns)) { return false; }
				if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, compare.Database, compare.ObjectPlacement, itemAddOns)) { return false; }
				if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, compare.Database, compare.Representation, itemAddOns)) { return false; }
				if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, compare.Database, compare.Tag, itemAddOns)) { return false; }
				// After the attributes agree, the add-on lists found under each side's id must
				// match through DeepEqualsExpressSet. A missing entry leaves that side's list
				// null.
				List<IfcId>? thisIfcAddOn = null;
				_ = thisAddOns is not null && thisAddOns.TryGetValue(IfcId, out thisIfcAddOn);
				List<IfcId>? compareIfcAddOn = null;
				_ = itemAddOns is not null && itemAddOns.TryGetValue(compare.IfcId, out compareIfcAddOn);
				return SharedDeepComparison.DeepEqualsExpressSet(Database, thisIfcAddOn, thisAddOns, compare.Database, compareIfcAddOn, itemAddOns, true);
			}
		}
	}
}
