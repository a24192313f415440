/*
 * Represents an open profile built on one curve reference, holding a profile type, a profile name
 * reference and the curve id, and keeps such profiles deduplicated by content in an IfcDatabase.
 * Objects are made from parsed STEP attribute strings, by Spawn, or by copying between databases.
 * The public constructor registers each instance, while the protected one builds unregistered
 * probe objects that are used only to look up equal content. Equality works at two levels:
 * SameContent compares stored values and ids directly, while DeepHash and DeepEquals follow
 * references and add-on lists through the owning database.
 */
using Obtevia;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
	//ENTITY IfcArbitraryOpenProfileDef 
	public class IfcArbitraryOpenProfileDef : IfcProfileDef
	{
		//SCHEMA SPECIFIC
		public override IfcClassId ClassId() { return IfcClassId.IfcArbitraryOpenProfileDef; }

		//DATA
		public readonly Entry<IfcId> Curve;

		/// <summary>
		/// Computes the content hash from the three attributes and registers the new instance in
		/// database at once, so every object made through this constructor is already indexed.
		/// </summary>
		public IfcArbitraryOpenProfileDef(
			IfcDatabase database, IfcId id, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> curve_3)
			: this(database, id, profileType_1, profileName_2, curve_3, ComputeContentHash(profileType_1, profileName_2, curve_3))
		{
			AddToDatabase();
		}
		/// <summary>
		/// Leaves registration to the caller; Spawn and SpawnDeepCopyTo also call it with a null
		/// database and IfcId.Null to make a throwaway probe for ExistingIfcId.
		/// </summary>
		protected IfcArbitraryOpenProfileDef(
			IfcDatabase database, IfcId id, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> curve_3, uint contentHash)
			: base(database, id, profileType_1, profileName_2, contentHash)
		{
			Curve = curve_3;
		}
		public static IfcArbitraryOpenProfileDef Spawn(
			IfcDatabase db, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> curve_3)
		{
			var contentHash = ComputeContentHash(profileType_1, profileName_2, curve_3);
			// The probe carries only the content and its precomputed hash; a non-null result is
			// taken as the ids already holding this content.
			var exists = db.ExistingIfcId(new IfcArbitraryOpenProfileDef(null, IfcId.Null, profileType_1, profileName_2, curve_3, contentHash));
			if (exists != null)
			{
				// When several ids match, the lowest wins: if #12 and #7 both match, #7 is
				// returned and nothing new is added.
				return ((IfcArbitraryOpenProfileDef)db.GetObject(new IfcId(exists.Select(x => x.Id).Min())));
			}
			// The new id is one past the largest in db, so with MaxIfcId 40 the new profile gets
			// #41.
			var copy = new IfcArbitraryOpenProfileDef(db, new IfcId(db.MaxIfcId() + 1), profileType_1, profileName_2, curve_3, contentHash);
			copy.AddToDatabase();
			return copy;
		}
		public new static (bool, IfcBase) TryArbitraryOpenProfileDefFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
		{
			bool success = true;
			// A missing trailing attribute is read as "$", the STEP null token.
			string p = data.Count > 0 ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(p, out Entry<IfcProfileTypeEnum> profileType_1))
			{
				// A parse failure is logged and replaced with a Null entry so that an object is
				// still built; the caller sees the failure only through the returned flag.
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcArbitraryOpenProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcProfileTypeEnum> from " + p);
				profileType_1 = new Entry<IfcProfileTypeEnum>(DataEntry.Null, IfcProfileTypeEnum.NULL);
			}
			p = data.Count > 1 ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(p, out Entry<IfcId> profileName_2))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcArbitraryOpenProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p);
				profileName_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			p = data.Count > 2 ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(p, out Entry<IfcId> curve_3))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcArbitraryOpenProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p);
				curve_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			// Uses the public constructor, so the parsed object is added to database even when
			// success is false.
			return (success, new IfcArbitraryOpenProfileDef(database, id, profileType_1, profileName_2, curve_3));
		}
		public override string ToString()
		{
			// ProfileName is written through SelectToIfcString with Database, while the type and
			// the curve are written directly.
			return ImportIO.ToIfcString(IfcId) + "= IFCARBITRARYOPENPROFILEDEF("
				+ ImportIO.ToIfcString(ProfileType) + ","
				+ ImportIO.SelectToIfcString(ProfileName, Database) + ","
				+ ImportIO.ToIfcString(Curve)
				+ ");";
		}
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var id in base.ReferencedIfcIds())
			{
				yield return id;
			}
			// The curve is reported only when the entry holds a value and that id is not null; an
			// unset or null entry adds nothing.
			if (Curve.Data == DataEntry.Value && !Curve.Value.IsNull)
			{
				yield return Curve.Value;
			}
		}
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Its own id and each reference are translated through map, while ProfileType is an
			// enum and passes unchanged; the public constructor adds the copy to other.
			var m_id = IfcId.IfcIdCopy(map);
			var m_profileName_2 = ProfileName.IfcIdCopy(map);
			var m_curve_3 = Curve.IfcIdCopy(map);
			new IfcArbitraryOpenProfileDef(
				other,
				m_id,
				ProfileType,
				m_profileName_2,
				m_curve_3);
		}
		public override void SpawnDeepCopyTo(
			Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns,
			IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// An entry in map means this profile was already copied or matched in target, so
			// repeated calls do nothing.
			if (!map.ContainsKey(IfcId))
			{
				//Create/Spawn items in target
				var m_profileName_2 = ProfileName.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				// Referenced items are spawned first so that the hash below is computed from their
				// ids in target, not from the source ids.
				var m_curve_3 = Curve.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				//Does another instance exist in the target?
				var contentHash = ComputeContentHash(ProfileType, m_profileName_2, m_curve_3);
				var exists = target.ExistingIfcId(new IfcArbitraryOpenProfileDef(null, IfcId.Null, ProfileType, m_profileName_2, m_curve_3, contentHash));
				if (exists != null)
				{
					//select winner instance, if any deep equals
					foreach (var existingId in exists.OrderBy(x => x.Id))
					{
						var existing = (IfcArbitraryOpenProfileDef)target.GetObject(existingId);
						// Hash matches can collide, so each candidate, lowest id first, must pass
						// DeepEquals before it is reused.
						if (DeepEquals(thisAddOns, existing, targetAddOns, false))
						{
							map.Add(IfcId, existingId);
							return;
						}
					}
				}
				//Spawn item if needed
				var spawned = new IfcArbitraryOpenProfileDef(
					target,
					new IfcId(target.MaxIfcId() + 1),
					ProfileType,
					m_profileName_2,
					m_curve_3,
					contentHash);
				spawned.AddToDatabase();
				// The source id is mapped before any add-ons are spawned; the add-ons receive the
				// new id as their hook.
				map.Add(IfcId, spawned.IfcId);
				//Create/Spawn AddOns
				if (thisAddOns.TryGetValue(IfcId, out var addOns) && addOns != null)
				{
					foreach (var i in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
					{
						i.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, spawned.IfcId);
					}
				}
			}
		}
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map,
			Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns,
			IfcId hookId)
		{
			//nothing to do, all data of this Entity is inline
		}
		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}
		public override bool SameContent(IIfcBase item)
		{
			if (item != null)
			{
				if (item is IfcArbitraryOpenProfileDef d)
				{
					// The class is not sealed, so the type test also accepts subclasses; the
					// ClassId check limits a match to this exact entity.
					if (IfcClassId.IfcArbitraryOpenProfileDef == d.ClassId())
					{
						if (ProfileType == d.ProfileType)
						{
							if (ProfileName == d.ProfileName)
							{
								if (Curve == d.Curve)
								{
									return true;
								}
							}
						}
					}
				}
			}
			return false;
		}
		private static uint ComputeContentHash(
			Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> curve_3)
		{
			var c = new Crc32();
			// The Data tag byte is hashed first and the value only when Data is Value, so an unset
			// entry hashes the same whatever value it holds.
			c.Add((byte)profileType_1.Data);
			if (profileType_1.Data == DataEntry.Value)
			{
				c.Add((byte)profileType_1.Value);
			}
			c.Add(profileName_2);
			c.Add(curve_3);
			return c.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			// This entity attaches to no other entity as an add-on.
			return System.Array.Empty<IfcId>();
		}

		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var c = new Crc32();
			c.Add((byte)ProfileType.Data);
			if (ProfileType.Data == DataEntry.Value)
			{
				c.Add((byte)ProfileType.Value);
			}
			// Referenced items are hashed through AddDeepHash with Database and addOns, not by
			// their id values as in ComputeContentHash.
			c.AddDeepHash(Database, ProfileName, addOns);
			c.AddDeepHash(Database, Curve, addOns);
			List<IfcId> thisAddOns = null;
			if (addOns != null && addOns.TryGetValue(IfcId, out var ids))
			{
				thisAddOns = ids;
			}
			// The add-ons registered for this id, or null when there are none, are hashed as one
			// set and folded into the result.
			c.Add(Database.DeepHashExpressSet(thisAddOns, addOns, true));
			return c.Inverse;
		}
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
			{
				return false;
			}
			if (!(item is IfcArbitraryOpenProfileDef theData))
			{
				return false;
			}
			if (IfcClassId.IfcArbitraryOpenProfileDef != theData.ClassId())
			{
				return false;
			}
			if (ProfileType != theData.ProfileType)
			{
				return false;
			}
			// References are compared through each side's own database, so the two objects may
			// live in different databases.
			if (!Database.DeepEquals(ProfileName, thisAddOns, theData.Database, theData.ProfileName, itemAddOns))
			{
				return false;
			}
			if (!Database.DeepEquals(Curve, thisAddOns, theData.Database, theData.Curve, itemAddOns))
			{
				return false;
			}
			List<IfcId> thisAddOns_1 = null;
			if (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var ids))
			{
				thisAddOns_1 = ids;
			}
			List<IfcId> itemAddOns_1 = null;
			if (itemAddOns != null && itemAddOns.TryGetValue(theData.IfcId, out var ids_1))
			{
				itemAddOns_1 = ids_1;
			}
			// Finally the add-on lists looked up under each side's own id are compared as sets; a
			// missing entry is passed as null.
			if (!Database.DeepEqualsExpressSet(thisAddOns_1, thisAddOns, theData.Database, itemAddOns_1, itemAddOns, true))
			{
				return false;
			}
			return true;
		}

	} //ENTITY IfcArbitraryOpenProfileDef
} //NAMESPACE
