/*
 * Represents one electric motor entity: the inherited product attributes plus a PredefinedType
 * enum entry, held in an IfcDatabase. New instances come from Spawn, which picks a fresh id and
 * refuses a duplicate guid; from TryElectricMotorFromIfcString, which builds one from parsed text
 * tokens; or from the copy methods, which rebuild the object in another database with ids
 * remapped. The public constructor computes a content hash over every attribute except GlobalId
 * and OwnerHistory and registers the object. SameData and SameContent compare entries directly,
 * while DeepHash and DeepEquals follow references and attached add-ons; SpawnDeepCopyTo relies on
 * both to reuse an equal object already present in the target.
 */
using System;
using System.Collections.Generic;
using NotIfc;
using Obtevia;
using System.Text;
using System.Linq;

namespace NotIfc.Ifc4
{
	public sealed class IfcElectricMotor : IfcEnergyConversionDevice
	{
		/// <summary>
		/// <para><c>IfcClassId</c> Identifier of the class.</para>
		/// </summary>
		public override IfcClassId ClassId() { return IfcClassId.IfcElectricMotor; }

		/// <summary>
		/// <para><c>Entry&lt;Ifc4.IfcElectricMotorTypeEnum&gt;</c></para>
		/// </summary>
		public readonly Entry<IfcElectricMotorTypeEnum> PredefinedType;

		/// <summary>
		/// <para><c>Constructor</c> Create and add to database. Not for direct user.</para>
		/// </summary>
		/// <param name="database"><c>IfcDatabase</c> for storage.</param>
		/// <param name="id"><c>IfcId</c></param>
		/// <param name="globalId_1"><c>QGuid</c></param>
		/// <param name="ownerHistory_2"><c>Entry&lt;IfcId&gt;</c></param>
		/// <param name="name_3"><c>Entry&lt;IfcId&gt;</c></param>
		/// <param name="description_4"><c>Entry&lt;IfcId&gt;</c></param>
		/// <param name="objectType_5"><c>Entry&lt;IfcId&gt;</c></param>
		/// <param name="objectPlacement_6"><c>Entry&lt;IfcId&gt;</c></param>
		/// <param name="representation_7"><c>Entry&lt;IfcId&gt;</c></param>
		/// <param name="tag_8"><c>Entry&lt;IfcId&gt;</c></param>
		/// <param name="predefinedType_9"><c>Entry&lt;Ifc4.IfcElectricMotorTypeEnum&gt;</c></param>
		public IfcElectricMotor (IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcElectricMotorTypeEnum> predefinedType_9) : this (database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash (name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
		{ 
			// Only the public constructor registers the object; the private one leaves that to its
			// caller, so SpawnDeepCopyTo can build an unregistered probe object.
			AddToDatabase ();
		}

		/// <summary>
		/// Takes a precomputed hash so SpawnDeepCopyTo can compute it once and reuse it for both
		/// the probe object and the real copy. It passes every attribute except PredefinedType to
		/// the base constructor.
		/// </summary>
		private IfcElectricMotor (IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcElectricMotorTypeEnum> predefinedType_9, uint contentHash) : base (database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
		{
			PredefinedType = predefinedType_9;
		}

		/// <summary>
		/// <para><c>Spawn</c> Create and add to database.</para>
		/// </summary>
		/// <param name="db"><c>IfcDatabase</c></param>
		/// <param name="globalId_1"><c>QGuid</c></param>
		/// <param name="ownerHistory_2"><c>Entry&lt;IfcId&gt;</c></param>
		/// <param name="name_3"><c>Entry&lt;IfcId&gt;</c></param>
		/// <param name="description_4"><c>Entry&lt;IfcId&gt;</c></param>
		/// <param name="objectType_5"><c>Entry&lt;IfcId&gt;</c></param>
		/// <param name="objectPlacement_6"><c>Entry&lt;IfcId&gt;</c></param>
		/// <param name="representation_7"><c>Entry&lt;IfcId&gt;</c></param>
		/// <param name="tag_8"><c>Entry&lt;IfcId&gt;</c></param>
		/// <param name="predefinedType_9"><c>Entry&lt;Ifc4.IfcElectricMotorTypeEnum&gt;</c></param>
		public static IfcElectricMotor Spawn (IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcElectricMotorTypeEnum> predefinedType_9)
		{
			// The guid must be new to the database, otherwise Spawn throws before anything is
			// created.
			if (db.GetIfcIdForGuid (globalId_1).HasValue)
			{
				throw new Exception ("IfcElectricMotor.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}
			// The new id is one past the current maximum; for example, with a highest id of 41 the
			// motor gets 42.
			return new IfcElectricMotor (db, new IfcId (db.MaxIfcId () + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
		}

		/// <summary>
		/// <para><c>RepositoryHook</c></para>
		/// </summary>
		/// <param name="database"></param>
		/// <param name="id"></param>
		/// <param name="globalId_1"></param>
		/// <param name="data"></param>
		public static (bool, IfcBase) TryElectricMotorFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			// Index 0 is never read here because the guid arrives separately as globalId_1. A
			// token beyond the end of data is handled as if it were "$". With only three tokens,
			// indices 3 to 8 all fall back to "$". Each failed parse logs an error, clears ok and
			// sets that field to a Null entry, so parsing goes on through every field.
			bool ok = true;
			string str;

			str = 1 < data.Count ? data [1] : "$";
			if (!str.TryFromIfcString (out Entry<IfcId> ownerHistory_2))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricMotor " + id.ToIfcString () + " : Cannot parse Entry<IfcId> from " + str);
				ownerHistory_2 = new Entry<IfcId> (DataEntry.Null, NotIfc.IfcId.Null);
			}

			str = 2 < data.Count ? data [2] : "$";
			if (!str.TryFromIfcString (out Entry<IfcId> name_3))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricMotor " + id.ToIfcString () + " : Cannot parse Entry<IfcId> from " + str);
				name_3 = new Entry<IfcId> (DataEntry.Null, NotIfc.IfcId.Null);
			}

			str = 3 < data.Count ? data [3] : "$";
			if (!str.TryFromIfcString (out Entry<IfcId> description_4))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricMotor " + id.ToIfcString () + " : Cannot parse Entry<IfcId> from " + str);
				description_4 = new Entry<IfcId> (DataEntry.Null, NotIfc.IfcId.Null);
			}

			str = 4 < data.Count ? data [4] : "$";
			if (!str.TryFromIfcString (out Entry<IfcId> objectType_5))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricMotor " + id.ToIfcString () + " : Cannot parse Entry<IfcId> from " + str);
				objectType_5 = new Entry<IfcId> (DataEntry.Null, NotIfc.IfcId.Null);
			}

			str = 5 < data.Count ? data [5] : "$";
			if (!str.TryFromIfcString (out Entry<IfcId> objectPlacement_6))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricMotor " + id.ToIfcString () + " : Cannot parse Entry<IfcId> from " + str);
				objectPlacement_6 = new Entry<IfcId> (DataEntry.Null, NotIfc.IfcId.Null);
			}

			str = 6 < data.Count ? data [6] : "$";
			if (!str.TryFromIfcString (out Entry<IfcId> representation_7))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricMotor " + id.ToIfcString () + " : Cannot parse Entry<IfcId> from " + str);
				representation_7 = new Entry<IfcId> (DataEntry.Null, NotIfc.IfcId.Null);
			}

			str = 7 < data.Count ? data [7] : "$";
			if (!str.TryFromIfcString (out Entry<IfcId> tag_8))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricMotor " + id.ToIfcString () + " : Cannot parse Entry<IfcId> from " + str);
				tag_8 = new Entry<IfcId> (DataEntry.Null, NotIfc.IfcId.Null);
			}

			str = 8 < data.Count ? data [8] : "$";
			if (!str.TryFromIfcString (out Entry<Ifc4.IfcElectricMotorTypeEnum> predefinedType_9))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricMotor " + id.ToIfcString () + " : Cannot parse Entry<Ifc4.IfcElectricMotorTypeEnum> from " + str);
				predefinedType_9 = new Entry<Ifc4.IfcElectricMotorTypeEnum> (DataEntry.Null, Ifc4.IfcElectricMotorTypeEnum.NULL);
			}

			// The object is built even when ok is false, with Null entries for the fields that
			// failed. It goes through the public constructor, so it is added to the database
			// either way.
			return (ok, new IfcElectricMotor (database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
		}

		public override string ToString()
		{
			// Writes the attributes in constructor order, each followed by a comma except the
			// last, which closes with ");". Name, Description, ObjectType and Tag are written
			// through SelectToIfcString with the database; the other entries use plain
			// ToIfcString.
			var builder = new StringBuilder ();
			builder.Append (IfcId.ToIfcString () + "= IFCELECTRICMOTOR(");
			builder.Append (GlobalId.ToIfcString () + ",");
			builder.Append (OwnerHistory.ToIfcString () + ",");
			builder.Append (Name.SelectToIfcString(Database) + ",");
			builder.Append (Description.SelectToIfcString(Database) + ",");
			builder.Append (ObjectType.SelectToIfcString(Database) + ",");
			builder.Append (ObjectPlacement.ToIfcString () + ",");
			builder.Append (Representation.ToIfcString () + ",");
			builder.Append (Tag.SelectToIfcString(Database) + ",");
			builder.Append (PredefinedType.ToIfcString () + ");");
			return builder.ToString ();
		}

		/// <summary>
		/// <para><c>UpdateWithGeometry</c></para>
		/// </summary>
		/// <param name="representationId"><c>IfcId</c></param>
		/// <param name="objectPlacementId"><c>IfcId</c></param>
		public override IfcProduct UpdateWithGeometry(IfcId representationId,IfcId objectPlacementId)
		{
			// A null id gives a Null entry; any other id is stored as a value.
			var objectPlacement = new Entry<IfcId> (objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId);
			var representation = new Entry<IfcId> (representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId);
			// Returns a new object with the same IfcId and guid and only placement and
			// representation replaced. The public constructor recomputes the hash and registers it
			// again.
			return new IfcElectricMotor (Database, this.IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, objectPlacement, representation, Tag, PredefinedType);
		}

		/// <summary>
		/// PredefinedType is an enum value, not a reference, so this class adds no ids beyond the
		/// base list.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Every id entry is translated through map; PredefinedType is copied unchanged because
			// it holds no id. GlobalId is kept, and the constructor registers the copy in other.
			var idCopy = IfcId.IfcIdCopy (map);
			var ownerHistory_2 = OwnerHistory.IfcIdCopy (map);
			var name_3 = Name.IfcIdCopy (map);
			var description_4 = Description.IfcIdCopy (map);
			var objectType_5 = ObjectType.IfcIdCopy (map);
			var objectPlacement_6 = ObjectPlacement.IfcIdCopy (map);
			var representation_7 = Representation.IfcIdCopy (map);
			var tag_8 = Tag.IfcIdCopy (map);
			var predefinedType_9 = PredefinedType;
			new IfcElectricMotor(other, idCopy, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
		}

		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// An object that is already mapped has been copied or matched before, so reaching it
			// again through another reference creates no second copy.
			if (map.ContainsKey (IfcId))
				return;
			// Referenced objects are copied first, so the entries below already hold target-side
			// ids before the hash and the comparison use them.
			var ownerHistory_2 = OwnerHistory.IfcIdSpawn (Database, thisAddOns, target, targetAddOns, map);
			var name_3 = Name.IfcIdSpawn (Database, thisAddOns, target, targetAddOns, map);
			var description_4 = Description.IfcIdSpawn (Database, thisAddOns, target, targetAddOns, map);
			var objectType_5 = ObjectType.IfcIdSpawn (Database, thisAddOns, target, targetAddOns, map);
			var objectPlacement_6 = ObjectPlacement.IfcIdSpawn (Database, thisAddOns, target, targetAddOns, map);
			var representation_7 = Representation.IfcIdSpawn (Database, thisAddOns, target, targetAddOns, map);
			var tag_8 = Tag.IfcIdSpawn (Database, thisAddOns, target, targetAddOns, map);
			// A guid already used in the target is replaced by a fresh one rather than duplicated.
			var guid = target.GetIfcIdForGuid (GlobalId).HasValue ? target.SpawnGuid () : GlobalId;
			// The hash is computed on the remapped entries, so it can match objects already stored
			// in the target.
			var hash = ComputeContentHash (name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
			// The probe has no database and a null id and is never registered; it only serves to
			// look up candidate ids in the target.
			var equal = target.ExistingIfcId (new IfcElectricMotor (null, IfcId.Null, guid, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType, hash));
			if (equal != null)
			{
				// Candidates are tried in ascending id order, so the lowest deeply equal object is
				// the one reused and recorded in map.
				foreach (var x in equal.OrderBy (x => x.Id))
				{
					var c = (IfcElectricMotor)target.GetObject (x);
					if (DeepEquals (thisAddOns, c, targetAddOns))
					{
						map.Add (IfcId, x);
						return;
					}
				}
			}
			// With no equal object found, the copy takes the target's maximum id plus one and is
			// registered explicitly, because the private constructor does not register it.
			var thisCopy = new IfcElectricMotor (target, new IfcId (target.MaxIfcId() + 1), guid, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType, hash);
			thisCopy.AddToDatabase ();
			map.Add (IfcId, thisCopy.IfcId);
			// Add-ons hooked on this object are copied next, each pointed at the new copy's id;
			// ids that do not resolve to an object are skipped.
			if (thisAddOns.TryGetValue (IfcId, out var testList) && testList != null)
			{
				foreach (var otherObject in testList.Select (id => { return Database.GetObject (id); }).Where (x => x != null))
				{
					otherObject.SpawnAddOnTo (map, thisAddOns, target, targetAddOns, thisCopy.IfcId);
				}
			}
		}

		/// <summary>
		/// A motor is never attached to another object, so it has nothing to copy as an add-on.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}

		public override bool SameData(IIfcBase item)
		{
			if (item != null)
			{
				if (item is IfcElectricMotor div)
				{
					// SameData is SameContent plus equal GlobalId and OwnerHistory; two motors
					// differing only in guid are the same content but not the same data.
					if (GlobalId == div.GlobalId &&
						OwnerHistory == div.OwnerHistory)
						return SameContent(div);
				}
			}
			return false;
		}

		public override bool SameContent(IIfcBase item)
		{
			if (item != null)
			{
				if (item is IfcElectricMotor div)
				{
					if (Name == div.Name &&
						Description == div.Description &&
						ObjectType == div.ObjectType &&
						ObjectPlacement == div.ObjectPlacement &&
						Representation == div.Representation &&
						Tag == div.Tag &&
						PredefinedType == div.PredefinedType)
						return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Covers the same fields as SameContent, leaving out GlobalId and OwnerHistory. The state
		/// byte is always added but the enum value only when present, so two Null entries hash
		/// alike whatever value they carry.
		/// </summary>
		static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcElectricMotorTypeEnum> predefinedType_9)
		{
			var hash = new Crc32 ();
			hash.Add (name_3);
			hash.Add (description_4);
			hash.Add (objectType_5);
			hash.Add (objectPlacement_6);
			hash.Add (representation_7);
			hash.Add (tag_8);
			hash.Add ((byte)predefinedType_9.Data);
			if (predefinedType_9.Data == DataEntry.Value)
				hash.Add ((byte)predefinedType_9.Value);
			return hash.Inverse;
		}
		/// <summary>
		/// Returns nothing, which matches SpawnAddOnTo doing nothing for this class.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo ()
		{
			return Enumerable.Empty<IfcId> ();
		}
		/// <summary>
		/// Follows each referenced entry through AddDeepHash instead of hashing raw ids, so equal
		/// structures stored under different ids in different databases can give the same hash.
		/// This mirrors the field order and choice in DeepEquals.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn = false)
		{
			var hash = new Crc32 ();
			hash.AddDeepHash (Database, Name, addOns);
			hash.AddDeepHash (Database, Description, addOns);
			hash.AddDeepHash (Database, ObjectType, addOns);
			hash.AddDeepHash (Database, ObjectPlacement, addOns);
			hash.AddDeepHash (Database, Representation, addOns);
			hash.AddDeepHash (Database, Tag, addOns);
			hash.Add ((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value)
				hash.Add ((byte)PredefinedType.Value);
			// With no add-on dictionary, or no entry for this id, a null hook list is passed and
			// the add-on set is hashed on that basis.
			var hookList = (addOns != null && addOns.TryGetValue (IfcId, out var testList)) ? testList : null;
			hash.Add (SharedDeepComparison.DeepHashExpressSet (Database, hookList, addOns, true));
			return hash.Inverse;
		}
		/// <summary>
		/// Compares referenced objects across the two databases, then PredefinedType directly, then
		/// the add-on sets hooked on each object; GlobalId and OwnerHistory are not compared. The
		/// first mismatch returns false, and a null item or one of another type is never equal.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn = false)
		{
			if (item == null)
				return false;
			var other = item as IfcElectricMotor;
			if (other == null)
				return false;
			if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns))
				return false;
			if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns))
				return false;
			if (!Database.DeepEquals(ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns))
				return false;
			if (!Database.DeepEquals(ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns))
				return false;
			if (!Database.DeepEquals(Representation, thisAddOns, other.Database, other.Representation, itemAddOns))
				return false;
			if (!Database.DeepEquals(Tag, thisAddOns, other.Database, other.Tag, itemAddOns))
				return false;
			if (PredefinedType != other.PredefinedType)
				return false;
			var hook0 = (thisAddOns != null && thisAddOns.TryGetValue (IfcId, out var testList0)) ? testList0 : null;
			var hook1 = (itemAddOns != null && itemAddOns.TryGetValue (other.IfcId, out var testList1)) ? testList1 : null;
			return SharedDeepComparison.DeepEqualsExpressSet (Database, hook0, thisAddOns, other.Database, hook1, itemAddOns, true);
		}
	}
}
