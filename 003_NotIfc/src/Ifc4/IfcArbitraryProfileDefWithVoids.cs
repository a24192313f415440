/*
 * Represents a closed profile with an outer curve, handled by the IfcArbitraryClosedProfileDef
 * base, plus a list of inner curve ids for voids, and keeps such profiles deduplicated by content
 * in an IfcDatabase. Objects come from parsed STEP attributes, from Spawn, which reuses the lowest
 * matching id or adds a new one, or from copying between databases with remapped ids. The public
 * constructor registers each instance, and the private one builds unregistered probes for content
 * lookup. The content hash, SameContent, DeepHash and DeepEquals all use the ExpressSet helpers
 * for InnerCurves, which keeps hashing and equality in step.
 */
using Obtevia;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4
{
	//ENTITY IfcArbitraryProfileDefWithVoids 
	public sealed class IfcArbitraryProfileDefWithVoids : IfcArbitraryClosedProfileDef
	{
		//SCHEMA SPECIFIC
		public override IfcClassId ClassId() { return IfcClassId.IfcArbitraryProfileDefWithVoids; }

		//DATA
		public readonly Entry<ReadOnlyCollection<IfcId>> InnerCurves;

		/// <summary>
		/// Hashes all four attributes, InnerCurves included, and registers the instance in database
		/// immediately.
		/// </summary>
		public IfcArbitraryProfileDefWithVoids(
			IfcDatabase database, IfcId id, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> outerCurve_3, Entry<ReadOnlyCollection<IfcId>> innerCurves_4)
			: this(database, id, profileType_1, profileName_2, outerCurve_3, innerCurves_4, ComputeContentHash(profileType_1, profileName_2, outerCurve_3, innerCurves_4))
		{
			AddToDatabase();
		}
		/// <summary>
		/// Skips registration so that Spawn and SpawnDeepCopyTo can probe with a null database, or
		/// add the instance themselves once its id is chosen.
		/// </summary>
		private IfcArbitraryProfileDefWithVoids(
			IfcDatabase database, IfcId id, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> outerCurve_3, Entry<ReadOnlyCollection<IfcId>> innerCurves_4, uint contentHash)
			: base(database, id, profileType_1, profileName_2, outerCurve_3, contentHash)
		{
			InnerCurves = innerCurves_4;
		}
		public static IfcArbitraryProfileDefWithVoids Spawn(
			IfcDatabase db, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> outerCurve_3, Entry<ReadOnlyCollection<IfcId>> innerCurves_4)
		{
			var contentHash = ComputeContentHash(profileType_1, profileName_2, outerCurve_3, innerCurves_4);
			// The probe only carries content and hash for ExistingIfcId; a non-null result is
			// taken as the ids already holding this content.
			var exists = db.ExistingIfcId(new IfcArbitraryProfileDefWithVoids(null, IfcId.Null, profileType_1, profileName_2, outerCurve_3, innerCurves_4, contentHash));
			if (exists != null)
			{
				// Of several matching ids the lowest is returned: if #12 and #7 match, #7 comes
				// back and nothing is added.
				return ((IfcArbitraryProfileDefWithVoids)db.GetObject(new IfcId(exists.Select(x => x.Id).Min())));
			}
			// The new id is one past the largest in db, e.g. MaxIfcId 40 gives #41.
			var copy = new IfcArbitraryProfileDefWithVoids(db, new IfcId(db.MaxIfcId() + 1), profileType_1, profileName_2, outerCurve_3, innerCurves_4, contentHash);
			copy.AddToDatabase();
			return copy;
		}
		public new static (bool, IfcBase) TryArbitraryProfileDefWithVoidsFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
		{
			bool success = true;
			// Absent trailing attributes are read as "$", the STEP null token, and each failed
			// parse is logged and replaced with a Null entry.
			string p = data.Count > 0 ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(p, out Entry<IfcProfileTypeEnum> profileType_1))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcArbitraryProfileDefWithVoids " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcProfileTypeEnum> from " + p);
				profileType_1 = new Entry<IfcProfileTypeEnum>(DataEntry.Null, IfcProfileTypeEnum.NULL);
			}
			p = data.Count > 1 ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(p, out Entry<IfcId> profileName_2))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcArbitraryProfileDefWithVoids " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p);
				profileName_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			p = data.Count > 2 ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(p, out Entry<IfcId> outerCurve_3))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcArbitraryProfileDefWithVoids " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p);
				outerCurve_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			p = data.Count > 3 ? data[3] : "$";
			// On failure the inner curve list becomes a Null entry holding
			// ImportIO.EmptyIfcIdCollection, not a null list, so later code that reads Value gets
			// a collection.
			if (!ImportIO.TryFromIfcString(p, out Entry<ReadOnlyCollection<IfcId>> innerCurves_4))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcArbitraryProfileDefWithVoids " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + p);
				innerCurves_4 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			// The public constructor adds the object to database even when success is false.
			return (success, new IfcArbitraryProfileDefWithVoids(database, id, profileType_1, profileName_2, outerCurve_3, innerCurves_4));
		}
		public override string ToString()
		{
			// The four attributes are written in schema order, with the profile name going through
			// SelectToIfcString and Database.
			return ImportIO.ToIfcString(IfcId) + "= IFCARBITRARYPROFILEDEFWITHVOIDS("
				+ ImportIO.ToIfcString(ProfileType) + ","
				+ ImportIO.SelectToIfcString(ProfileName, Database) + ","
				+ ImportIO.ToIfcString(OuterCurve) + ","
				+ ImportIO.ToIfcString(InnerCurves)
				+ ");";
		}
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var id in base.ReferencedIfcIds())
			{
				yield return id;
			}
			// The list is walked only when it holds a value and is not null, and null ids inside
			// it are skipped: inner curves (#5, null, #9) yield #5 and #9 after the base
			// references.
			if (InnerCurves.Data == DataEntry.Value && InnerCurves.Value != null)
			{
				var j = InnerCurves.Value.Where(id => !id.IsNull);
				foreach (var id in j)
				{
					yield return id;
				}
			}
		}
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Its own id, the name, the outer curve and every inner curve id are remapped through
			// map; ProfileType is an enum and is passed unchanged.
			var m_id = IfcId.IfcIdCopy(map);
			var m_profileName_2 = ProfileName.IfcIdCopy(map);
			var m_outerCurve_3 = OuterCurve.IfcIdCopy(map);
			var m_innerCurves_4 = InnerCurves.IfcIdCopy(map);
			new IfcArbitraryProfileDefWithVoids(
				other,
				m_id,
				ProfileType,
				m_profileName_2,
				m_outerCurve_3,
				m_innerCurves_4);
		}
		public override void SpawnDeepCopyTo(
			Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns,
			IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// A source id already in map means this profile was copied or matched before, so
			// nothing is repeated.
			if (!map.ContainsKey(IfcId))
			{
				//Create/Spawn items in target
				var m_profileName_2 = ProfileName.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var m_outerCurve_3 = OuterCurve.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				// All referenced curves are spawned before hashing, so the lookup in target uses
				// target ids.
				var m_innerCurves_4 = InnerCurves.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				//Does another instance exist in the target?
				var contentHash = ComputeContentHash(ProfileType, m_profileName_2, m_outerCurve_3, m_innerCurves_4);
				var exists = target.ExistingIfcId(new IfcArbitraryProfileDefWithVoids(null, IfcId.Null, ProfileType, m_profileName_2, m_outerCurve_3, m_innerCurves_4, contentHash));
				if (exists != null)
				{
					//select winner instance, if any deep equals
					foreach (var existingId in exists.OrderBy(x => x.Id))
					{
						var existing = (IfcArbitraryProfileDefWithVoids)target.GetObject(existingId);
						// A hash match alone may be a collision, so candidates are tried lowest id
						// first and the first one that DeepEquals this profile is reused.
						if (DeepEquals(thisAddOns, existing, targetAddOns, false))
						{
							map.Add(IfcId, existingId);
							return;
						}
					}
				}
				//Spawn item if needed
				var spawned = new IfcArbitraryProfileDefWithVoids(
					target,
					new IfcId(target.MaxIfcId() + 1),
					ProfileType,
					m_profileName_2,
					m_outerCurve_3,
					m_innerCurves_4,
					contentHash);
				spawned.AddToDatabase();
				// The mapping is stored before the add-ons are spawned, and each add-on is hooked
				// to the new id.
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
				// The class is sealed, so the type test alone pins the exact entity and no ClassId
				// check is needed.
				if (item is IfcArbitraryProfileDefWithVoids d)
				{
					if (ProfileType == d.ProfileType)
					{
						if (ProfileName == d.ProfileName)
						{
							if (OuterCurve == d.OuterCurve)
							{
								// Inner curves are compared with ContentEqualsExpressSet rather
								// than ==, matching the AddExpressSet used in the content hash.
								if (InnerCurves.ContentEqualsExpressSet(d.InnerCurves))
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
			Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> outerCurve_3, Entry<ReadOnlyCollection<IfcId>> innerCurves_4)
		{
			var c = new Crc32();
			// The Data tag is hashed before the value, and the value only when Data is Value, so
			// unset entries hash alike.
			c.Add((byte)profileType_1.Data);
			if (profileType_1.Data == DataEntry.Value)
			{
				c.Add((byte)profileType_1.Value);
			}
			c.Add(profileName_2);
			c.Add(outerCurve_3);
			// The inner curve list enters the hash through AddExpressSet, the counterpart of the
			// comparison in SameContent.
			c.AddExpressSet(innerCurves_4);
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
			c.AddDeepHash(Database, ProfileName, addOns);
			c.AddDeepHash(Database, OuterCurve, addOns);
			// Inner curves are deep-hashed through Database with the same addOns map as the single
			// references above.
			c.AddDeepHashExpressSet(Database, InnerCurves, addOns);
			List<IfcId> thisAddOns = null;
			if (addOns != null && addOns.TryGetValue(IfcId, out var ids))
			{
				thisAddOns = ids;
			}
			// The add-ons registered under this id, or null if none, are hashed as one set.
			c.Add(Database.DeepHashExpressSet(thisAddOns, addOns, true));
			return c.Inverse;
		}
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
			{
				return false;
			}
			if (!(item is IfcArbitraryProfileDefWithVoids theData))
			{
				return false;
			}
			if (ProfileType != theData.ProfileType)
			{
				return false;
			}
			if (!Database.DeepEquals(ProfileName, thisAddOns, theData.Database, theData.ProfileName, itemAddOns))
			{
				return false;
			}
			if (!Database.DeepEquals(OuterCurve, thisAddOns, theData.Database, theData.OuterCurve, itemAddOns))
			{
				return false;
			}
			// Inner curves are deep-compared as a set across the two databases, after the cheaper
			// scalar and single-reference checks have passed.
			if (!Database.DeepEqualsExpressSet(InnerCurves, thisAddOns, theData.Database, theData.InnerCurves, itemAddOns))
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
			// Last, the add-on lists stored under each side's own id are compared as sets; a
			// missing entry is passed as null.
			if (!Database.DeepEqualsExpressSet(thisAddOns_1, thisAddOns, theData.Database, itemAddOns_1, itemAddOns, true))
			{
				return false;
			}
			return true;
		}

	} //ENTITY IfcArbitraryProfileDefWithVoids
} //NAMESPACE
