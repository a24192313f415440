/*
 * Models a procedure entity stored in an IfcDatabase and handles building it, parsing it from text
 * fields, writing it back as text, copying it between databases, and comparing it with others.
 * Objects come from the public constructor, from Spawn (which picks the next free id), or from
 * TryProcedureFromIfcString. Each of these ends in AddToDatabase, because they all go through the
 * public constructor. A content hash over the descriptive fields is fixed at construction, and
 * SpawnDeepCopyTo uses it to find an equal object already in a target database before creating a
 * new one. SameData and SameContent compare stored entries directly. DeepHash and DeepEquals
 * follow referenced objects and add-on lists instead.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;
namespace NotIfc.Ifc4
{
	public sealed class IfcProcedure : IfcProcess
	{
		/// <summary>
		/// Set once in the constructor. It is covered by the content hash, the deep hash and every
		/// equality check, but it is never remapped when copying because it holds an enum value,
		/// not an id.
		/// </summary>
		public readonly Entry<IfcProcedureTypeEnum> PredefinedType;
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcProcedure;
		}
		/// <summary>
		/// Computes the content hash from the six content fields and then registers the object in
		/// its database. The private overload below does not register, so any caller that uses it
		/// must call AddToDatabase itself when the object is meant to be stored.
		/// </summary>
		public IfcProcedure(IfcDatabase database, IfcId id, global::Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> longDescription_7, Entry<IfcProcedureTypeEnum> predefinedType_8) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, longDescription_7, predefinedType_8, ComputeContentHash(name_3, description_4, objectType_5, identification_6, longDescription_7, predefinedType_8))
		{
			AddToDatabase();
		}
		private IfcProcedure(IfcDatabase database, IfcId id, global::Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> longDescription_7, Entry<IfcProcedureTypeEnum> predefinedType_8, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, longDescription_7, contentHash)
		{

			PredefinedType = predefinedType_8;
		}
		/// <summary>
		/// Throws if the guid is already present. The new id is one past the current maximum, so a
		/// database whose highest id is 41 gives the new procedure id 42.
		/// </summary>
		public static IfcProcedure Spawn(IfcDatabase db, global::Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> longDescription_7, Entry<IfcProcedureTypeEnum> predefinedType_8)
		{
			if (db.GetIfcIdForGuid(globalId_1) != null)
			{
				throw new Exception("IfcProcedure.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}
			return new IfcProcedure(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, longDescription_7, predefinedType_8);
		}
		/// <summary>
		/// Element 0 of data is not read here, because the guid arrives as a parameter. Elements 1
		/// to 7 feed the seven remaining fields in order. A field that fails to parse is logged,
		/// clears ok and is replaced by a null entry, so an object is always built and registered
		/// even when the returned flag is false.
		/// </summary>
		public static (bool,IfcBase) TryProcedureFromIfcString(IfcDatabase database, IfcId id, global::Obtevia.QGuid globalId_1, List<string> data)
		{
			// A list shorter than needed has its missing trailing fields parsed from "$". With
			// five elements, for example, indices 5, 6 and 7 all read "$".
			string item = /*if*/(1 < data.Count/*then*/ ? data[1] : /*else*/"$");
			bool ok = true;
			if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> ownerHistory_))
			{
				ok = false;
				Obtevia.Messages.Handle(Messages.Type.Error, "IfcProcedure " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
				ownerHistory_ = new Entry<IfcId>(DataEntry.Null, global::NotIfc.IfcId.Null);
			}
			item = /*if*/(2 < data.Count/*then*/ ? data[2] : /*else*/"$");
			if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> name_))
			{
				ok = false;
				Obtevia.Messages.Handle(Messages.Type.Error, "IfcProcedure " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
				name_ = new Entry<IfcId>(DataEntry.Null, global::NotIfc.IfcId.Null);
			}
			item = /*if*/(3 < data.Count/*then*/ ? data[3] : /*else*/"$");
			if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> description_))
			{
				ok = false;
				Obtevia.Messages.Handle(Messages.Type.Error, "IfcProcedure " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
				description_ = new Entry<IfcId>(DataEntry.Null, global::NotIfc.IfcId.Null);
			}
			item = /*if*/(4 < data.Count/*then*/ ? data[4] : /*else*/"$");
			if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> objectType_))
			{
				ok = false;
				Obtevia.Messages.Handle(Messages.Type.Error, "IfcProcedure " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
				objectType_ = new Entry<IfcId>(DataEntry.Null, global::NotIfc.IfcId.Null);
			}
			item = /*if*/(5 < data.Count/*then*/ ? data[5] : /*else*/"$");
			if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> identification_))
			{
				ok = false;
				Obtevia.Messages.Handle(Messages.Type.Error, "IfcProcedure " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
				identification_ = new Entry<IfcId>(DataEntry.Null, global::NotIfc.IfcId.Null);
			}
			item = /*if*/(6 < data.Count/*then*/ ? data[6] : /*else*/"$");
			if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> longDescription_))
			{
				ok = false;
				Obtevia.Messages.Handle(Messages.Type.Error, "IfcProcedure " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
				longDescription_ = new Entry<IfcId>(DataEntry.Null, global::NotIfc.IfcId.Null);
			}
			item = /*if*/(7 < data.Count/*then*/ ? data[7] : /*else*/"$");
			if (!ImportIO.TryFromIfcString(item, out Entry<IfcProcedureTypeEnum> predefinedType_))
			{
				ok = false;
				Obtevia.Messages.Handle(Messages.Type.Error, "IfcProcedure " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcProcedureTypeEnum> from " + item);
				predefinedType_ = new Entry<IfcProcedureTypeEnum>(DataEntry.Null, IfcProcedureTypeEnum.NULL);
			}
			return (ok, new IfcProcedure(database, id, globalId_1, ownerHistory_, name_, description_, objectType_, identification_, longDescription_, predefinedType_));
		}
		/// <summary>
		/// Writes the guid, owner history and predefined type directly. The five content fields go
		/// through SelectToIfcString with the database, which needs the referenced objects to be
		/// resolvable.
		/// </summary>
		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= IFCPROCEDURE(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + "," + ImportIO.SelectToIfcString(Identification, Database) + "," + ImportIO.SelectToIfcString(LongDescription, Database) + "," + ImportIO.ToIfcString(PredefinedType) + ");";
		}
		/// <summary>
		/// Adds nothing beyond the base list, since PredefinedType holds no id.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}
		/// <summary>
		/// Every id, including this object's own, is mapped through map. The guid and predefined
		/// type are carried over unchanged, and the public constructor registers the copy in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId arg = SharedExtensions.IfcIdCopy(IfcId, map);
			Entry<IfcId> ownerHistory = ImportExtensions.IfcIdCopy(OwnerHistory, map);
			Entry<IfcId> name = ImportExtensions.IfcIdCopy(Name, map);
			Entry<IfcId> description = ImportExtensions.IfcIdCopy(Description, map);
			Entry<IfcId> objectType = ImportExtensions.IfcIdCopy(ObjectType, map);
			Entry<IfcId> identification = ImportExtensions.IfcIdCopy(Identification, map);
			Entry<IfcId> longDescription = ImportExtensions.IfcIdCopy(LongDescription, map);
			new IfcProcedure(other, arg, GlobalId, ownerHistory, name, description, objectType, identification, longDescription, PredefinedType);
		}
		/// <summary>
		/// map doubles as the visited set: an object already mapped is skipped, which also stops
		/// repeated or cyclic visits.
		/// </summary>
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			if (!map.ContainsKey(IfcId))
			{
				// Referenced objects are spawned first, so their target ids exist before the
				// content hash and the lookup below use them.
				Entry<IfcId> ownerHistory = ImportExtensions.IfcIdSpawn(OwnerHistory, Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> name = ImportExtensions.IfcIdSpawn(Name, Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> description = ImportExtensions.IfcIdSpawn(Description, Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> objectType = ImportExtensions.IfcIdSpawn(ObjectType, Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> identification = ImportExtensions.IfcIdSpawn(Identification, Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> longDescription = ImportExtensions.IfcIdSpawn(LongDescription, Database, thisAddOns, target, targetAddOns, map);
				// The original guid is kept unless the target already has it, in which case a
				// fresh one is generated.
				QGuid qGuid = /*if*/((target.GetIfcIdForGuid(GlobalId) == null)/*then*/ ? GlobalId : /*else*/target.SpawnGuid());
				uint contentHash = ComputeContentHash(name, description, objectType, identification, longDescription, PredefinedType);
				// A throwaway probe built with the private constructor, a null database and a null
				// id. It is never registered and serves only as the search key for content that
				// matches.
				IEnumerable<IfcId> enumerable = target.ExistingIfcId(new IfcProcedure(null, global::NotIfc.IfcId.Null, qGuid, ownerHistory, name, description, objectType, identification, longDescription, PredefinedType, contentHash));
				if (enumerable != null)
				{
					// Candidates are tried in ascending id order, so when several match, the
					// lowest id is reused.
					foreach (IfcId item in from x in enumerable
					orderby x.Id
					select x)
					{
						IfcProcedure obj = (IfcProcedure)target.GetObject(item);
						if (!DeepEquals(thisAddOns, obj, targetAddOns, false))
						{
							continue;
						}
						// An equal object already exists, so it is mapped and reused. No new
						// object is made and none of this object's add-ons are spawned.
						map.Add(IfcId, item);
						return;
					}
				}
				// No match was found, so a new object is created with the next free id and
				// registered explicitly, because the private constructor does not register.
				IfcProcedure ifcProcedure = new IfcProcedure(target, new IfcId(target.MaxIfcId() + 1), qGuid, ownerHistory, name, description, objectType, identification, longDescription, PredefinedType, contentHash);
				ifcProcedure.AddToDatabase();
				// The mapping is recorded before the add-ons are spawned, so they receive a map
				// that already holds this object's new id, which they get as hookId.
				map.Add(IfcId, ifcProcedure.IfcId);
				// Ids that do not resolve in the source database are dropped before spawning.
				if (thisAddOns.TryGetValue(IfcId, out List<IfcId> value) && value != null)
				{
					foreach (IfcBase item2 in from x in value.Select((IfcId id) => Database.GetObject(id))
					where x != null
					select x)
					{
						item2.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, ifcProcedure.IfcId);
					}
				}
			}
		}
		/// <summary>
		/// Does nothing. This matches AddOnTo returning no hooks.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}
		/// <summary>
		/// Requires the same guid and owner history on top of equal content.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item is IfcProcedure ifcProcedure && GlobalId == ifcProcedure.GlobalId && OwnerHistory == ifcProcedure.OwnerHistory)
			{
				return SameContent(ifcProcedure);
			}
			return false;
		}
		/// <summary>
		/// Compares entries as stored, without following references, over the same six fields the
		/// content hash covers.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item is IfcProcedure ifcProcedure && Name == ifcProcedure.Name && Description == ifcProcedure.Description && ObjectType == ifcProcedure.ObjectType && Identification == ifcProcedure.Identification && LongDescription == ifcProcedure.LongDescription)
			{
				return PredefinedType == ifcProcedure.PredefinedType;
			}
			return false;
		}
		/// <summary>
		/// Excludes the guid and owner history, so copies that differ only in those fields hash
		/// alike and can match in SpawnDeepCopyTo.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> longDescription_7, Entry<IfcProcedureTypeEnum> predefinedType_8)
		{
			Crc32 crc = new Crc32();
			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			ImportIO.Add(crc, objectType_5);
			ImportIO.Add(crc, identification_6);
			ImportIO.Add(crc, longDescription_7);
			// The entry's data kind is always hashed, but the enum value is added only when the
			// kind is Value. Two null entries therefore hash the same whatever their stored value.
			crc.Add((byte)predefinedType_8.Data);
			if (predefinedType_8.Data == DataEntry.Value)
			{
				crc.Add((byte)predefinedType_8.Value);
			}
			return crc.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}
		/// <summary>
		/// Hashes the referenced objects' content instead of their ids, so equal structures in
		/// different databases give equal hashes. The owner history and guid play no part in it.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 crc = new Crc32();
			ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ObjectType, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Identification, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, LongDescription, addOns);
			crc.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value)
			{
				crc.Add((byte)PredefinedType.Value);
			}
			// A missing dictionary or a missing key both give a null list, which is then hashed as
			// this object's add-on set.
			List<IfcId> list = ((addOns == null || !addOns.TryGetValue(IfcId, out List<IfcId> value)) ? null : value);
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, list, addOns, true));
			return crc.Inverse;
		}
		/// <summary>
		/// Checks in a fixed order and returns at the first mismatch: type, then the five
		/// referenced fields compared deeply across the two databases, then the predefined type,
		/// then the add-on sets. The guid and owner history are not compared.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
			{
				return false;
			}
			if (!(item is IfcProcedure ifcProcedure))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, ifcProcedure.Database, ifcProcedure.Name, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, ifcProcedure.Database, ifcProcedure.Description, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, ifcProcedure.Database, ifcProcedure.ObjectType, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, Identification, thisAddOns, ifcProcedure.Database, ifcProcedure.Identification, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, LongDescription, thisAddOns, ifcProcedure.Database, ifcProcedure.LongDescription, itemAddOns))
			{
				return false;
			}
			if (PredefinedType != ifcProcedure.PredefinedType)
			{
				return false;
			}
			// Each side looks up its own id in its own dictionary, since the two objects can live
			// in different databases with different ids.
			List<IfcId> list = ((thisAddOns == null || !thisAddOns.TryGetValue(IfcId, out List<IfcId> value)) ? null : value);
			List<IfcId> o = ((itemAddOns == null || !itemAddOns.TryGetValue(ifcProcedure.IfcId, out List<IfcId> value2)) ? null : value2);
			return SharedDeepComparison.DeepEqualsExpressSet(Database, list, thisAddOns, ifcProcedure.Database, o, itemAddOns, true);
		}
	}
}
