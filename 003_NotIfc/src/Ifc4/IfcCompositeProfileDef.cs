/*
 * Represents a composite profile entity (profile type, name, a set of child profile ids and a
 * label) that lives in an IfcDatabase and is written as an IFCCOMPOSITEPROFILEDEF line. Items
 * enter a database in three ways: parsed from attribute strings, created through Spawn, or copied
 * between databases. Spawn and SpawnDeepCopyTo both compute a content hash, look up items already
 * holding the same content, and reuse one before allocating a new id. ComputeContentHash,
 * SameContent, DeepHash and DeepEquals cover the same four attributes, so items that compare equal
 * also hash equal.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4
{
	public sealed class IfcCompositeProfileDef : IfcProfileDef
	{
		/// <summary>
		/// Child profile ids kept as a set; the set-style hash and comparison below treat it
		/// alongside the single-valued attributes.
		/// </summary>
		public readonly Entry<ReadOnlyCollection<IfcId>> Profiles;
		public readonly Entry<IfcId> Label;

		public override IfcClassId ClassId() { return IfcClassId.IfcCompositeProfileDef; }
		/// <summary>
		/// Computes the content hash from the four attributes, passes it to the private
		/// constructor, then registers the finished item in the database.
		/// </summary>
		public IfcCompositeProfileDef(IfcDatabase database, IfcId id
				, Entry<IfcProfileTypeEnum> profileType_1 
				, Entry<IfcId> profileName_2 
				, Entry<ReadOnlyCollection<IfcId>> profiles_3 
				, Entry<IfcId> label_4 )
			: this(database, id, profileType_1, profileName_2, profiles_3, label_4, ComputeContentHash(profileType_1, profileName_2, profiles_3, label_4))
		{
			// Registration runs only after the private constructor has assigned every field, so
			// the database always sees a complete item.
			AddToDatabase();
		}

		/// <summary>
		/// Does not register itself, so it can build throwaway probe items with a null database for
		/// duplicate lookups, and items that callers register explicitly once the id is chosen.
		/// </summary>
		private IfcCompositeProfileDef(IfcDatabase database, IfcId id, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<ReadOnlyCollection<IfcId>> profiles_3, Entry<IfcId> label_4, uint contentHash)
			: base(database, id, profileType_1, profileName_2, contentHash)
		{
			Profiles = profiles_3;
			Label = label_4;
		}

		/// <summary>
		/// Returns an existing item with identical content when there is one, otherwise creates and
		/// registers a new one with the next free id.
		/// </summary>
		public static new IfcCompositeProfileDef Spawn(IfcDatabase db, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<ReadOnlyCollection<IfcId>> profiles_3, Entry<IfcId> label_4)
		{
			uint contentHash = ComputeContentHash(profileType_1, profileName_2, profiles_3, label_4);
			// The probe has no database and a null id; it only carries the content hash and
			// attributes that ExistingIfcId matches against.
			var existingItems = db.ExistingIfcId(new IfcCompositeProfileDef(null, IfcId.Null, profileType_1, profileName_2, profiles_3, label_4, contentHash));
			// Picking the smallest id keeps the result stable when duplicates exist, e.g. matches
			// with ids 17 and 5 both resolve to item 5.
			if (existingItems != null)
			{
				// Deterministically return the item having the smallest id
				return (IfcCompositeProfileDef)db.GetObject(new IfcId(existingItems.Select(x => x.Id).Min()));
			}
			// Ids are allocated as one above the current maximum, e.g. a maximum of 41 gives the
			// new item id 42.
			IfcCompositeProfileDef result = new IfcCompositeProfileDef(db, new IfcId(db.MaxIfcId() + 1), profileType_1, profileName_2, profiles_3, label_4, contentHash);
			result.AddToDatabase();
			return result;
		}

		/// <summary>
		/// Parses the four attribute strings in order; each failure logs an error, clears the
		/// success flag and substitutes a Null entry so parsing of later attributes continues.
		/// </summary>
		public static new (bool _, IfcBase __) TryCompositeProfileDefFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
		{
			bool result = true;
			string str;

			// A list shorter than four entries is treated as if the missing trailing attributes
			// were "$".
			str = 0 < data.Count ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcProfileTypeEnum> profileType_1))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcCompositeProfileDef " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcProfileTypeEnum> from " + str);
				profileType_1 = new Entry<IfcProfileTypeEnum>(DataEntry.Null, IfcProfileTypeEnum.NULL);
			}

			str = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> profileName_2))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcCompositeProfileDef " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				profileName_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			str = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<IfcId>> profiles_3))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcCompositeProfileDef " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str);
				profiles_3 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}

			str = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> label_4))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcCompositeProfileDef " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				label_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			// The item is built through the public constructor and therefore registered even when
			// some attributes failed to parse; the flag tells the caller whether that happened.
			return (result, new IfcCompositeProfileDef(database, id, profileType_1, profileName_2, profiles_3, label_4));
		}

		public override string ToString()
		{
			// ProfileName and Label are rendered through SelectToIfcString with the owning
			// Database, while ProfileType and Profiles are written directly.
			return IfcId.ToIfcString() + "= IFCCOMPOSITEPROFILEDEF("
						+ ProfileType.ToIfcString() + ","
						+ ProfileName.SelectToIfcString(Database) + ","
						+ Profiles.ToIfcString() + ","
						+ Label.SelectToIfcString(Database) + ");";
		}

		/// <summary>
		/// Yields the base references first, then each non-null child profile id, then the label
		/// when it is set and not null; unset or null entries are skipped.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var r in base.ReferencedIfcIds())
			{
				yield return r;
			}
			if (Profiles.Data == DataEntry.Value && Profiles.Value != null)
			{
				foreach (var p in Profiles.Value.Where(id => !id.IsNull))
				{
					yield return p;
				}
			}
			if (Label.Data == DataEntry.Value)
			{
				IfcId label = Label.Value;
				if (!label.IsNull)
				{
					yield return Label.Value;
				}
			}
		}

		/// <summary>
		/// Maps this item's id and every reference through map into the other database; ProfileType
		/// is an enum value and is passed through unchanged.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId id = IfcId.IfcIdCopy(map);
			Entry<IfcId> profileName_2 = ProfileName.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> profiles_3 = Profiles.IfcIdCopy(map);
			Entry<IfcId> label_4 = Label.IfcIdCopy(map);
			new IfcCompositeProfileDef(other, id, ProfileType, profileName_2, profiles_3, label_4);
		}

		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// An id already in map was copied earlier, so a repeated visit leaves map unchanged
			// and nothing is added twice.
			if (!map.ContainsKey(IfcId))
			{
				// References are spawned into the target first, filling map, so the hash and
				// duplicate lookup below use target-side ids.
				Entry<IfcId> profileName_2 = ProfileName.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<ReadOnlyCollection<IfcId>> profiles_3 = Profiles.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> label_4 = Label.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				uint contentHash = ComputeContentHash(ProfileType, profileName_2, profiles_3, label_4);
				// Content hash equal
				var existingItems = target.ExistingIfcId(new IfcCompositeProfileDef(null, IfcId.Null, ProfileType, profileName_2, profiles_3, label_4, contentHash));
				if (existingItems != null)
				{
					// Ordered by id due deterministic addon processing
					foreach (var existingId in existingItems.OrderBy(x => x.Id))
					{
						var existing = (IfcCompositeProfileDef)target.GetObject(existingId);
						// A matching content hash alone is not enough; DeepEquals also compares
						// referenced items and add-ons before an existing item is reused.
						if (DeepEquals(thisAddOns, existing, targetAddOns, false))
						{
							// Deterministically select the first of equal
							map.Add(IfcId, existingId);
							return;
						}
					}
				}
				// No deep-equal match exists, so a fresh item is created with the target's next id
				// and registered.
				IfcCompositeProfileDef ac_1 = new IfcCompositeProfileDef(target, new IfcId(target.MaxIfcId() + 1), ProfileType, profileName_2, profiles_3, label_4, contentHash);
				ac_1.AddToDatabase();
				// The mapping is recorded before the add-ons are spawned, so add-ons that refer
				// back to this item resolve to the new copy.
				map.Add(IfcId, ac_1.IfcId);
				if ((thisAddOns.TryGetValue(IfcId, out List<IfcId> addOnList)) && addOnList != null)
				{
					// Add-on ids that no longer resolve to an object in the source database are
					// skipped.
					foreach (var addon in addOnList.Select(id => Database.GetObject(id)).Where(x => x != null))
					{
						addon.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, ac_1.IfcId);
					}
				}
			}
		}

		/// <summary>
		/// This type has no add-on behaviour of its own, so an add-on call on it leaves map and
		/// target unchanged; AddOnTo likewise returns nothing.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}

		/// <summary>
		/// With no identity attributes of its own, data equality is the same as content equality.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}

		public override bool SameContent(IIfcBase item)
		{
			if (item is IfcCompositeProfileDef specific)
			{
				// The child profiles are compared with the set comparison that matches
				// AddExpressSet in the hash.
				if (ProfileType == specific.ProfileType
					&& ProfileName == specific.ProfileName
					&& Profiles.ContentEqualsExpressSet(specific.Profiles)
					&& Label == specific.Label)
				{
					return true;
				}
			}
			return false;
		}

		private static uint ComputeContentHash(Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<ReadOnlyCollection<IfcId>> profiles_3, Entry<IfcId> label_4)
		{
			Crc32 Hash = new Crc32();
			Hash.Add((byte)profileType_1.Data);
			// The enum value is hashed only when it is set, so two unset entries hash the same
			// whatever value they carry.
			if (profileType_1.Data == DataEntry.Value) Hash.Add((byte)profileType_1.Value);
			Hash.Add(profileName_2);
			Hash.AddExpressSet(profiles_3);
			Hash.Add(label_4);
			return Hash.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Unlike the content hash, referenced items are hashed through their own content, and the
		/// add-ons registered for this id in addOns are folded in last.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 Hash = new Crc32();
			Hash.Add((byte)ProfileType.Data);
			if (ProfileType.Data == DataEntry.Value) Hash.Add((byte)ProfileType.Value);
			Hash.AddDeepHash(Database, ProfileName, addOns);
			Hash.AddDeepHashExpressSet(Database, Profiles, addOns);
			Hash.AddDeepHash(Database, Label, addOns);
			List<IfcId> addOnOf = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> temp) ? temp : null;
			Hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnOf, addOns, true));
			return Hash.Inverse;
		}

		/// <summary>
		/// Checks the type, then each attribute through deep comparison across the two databases,
		/// returning false at the first difference; the add-on lists of both items are compared
		/// last.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			if (!(item is IfcCompositeProfileDef specific)) return false;
			if (ProfileType != specific.ProfileType) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ProfileName, thisAddOns, specific.Database, specific.ProfileName, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, Profiles, thisAddOns, specific.Database, specific.Profiles, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Label, thisAddOns, specific.Database, specific.Label, itemAddOns)) return false;
			List<IfcId> thisAddOnOf = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> temp1) ? temp1 : null;
			List<IfcId> itemAddOnOf = itemAddOns != null && itemAddOns.TryGetValue(specific.IfcId, out List<IfcId> temp2) ? temp2 : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnOf, thisAddOns, specific.Database, itemAddOnOf, itemAddOns, true);
		}
	}
}
