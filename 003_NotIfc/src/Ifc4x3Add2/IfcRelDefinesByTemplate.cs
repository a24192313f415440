/*
 * Models a relationship entity that ties one template id to a set of property-set ids, each stored
 * as an Entry carrying both a data state and a value. Entities come from parsing a field list,
 * from Spawn, from copying into another database or from respawning, and each of these paths ends
 * in the public constructor, which hashes the content and calls AddToDatabase. Name, Description,
 * the set and the template feed the content hash, SameContent, DeepHash and DeepEquals, while
 * GlobalId and OwnerHistory are compared only in SameData. Navigation and respawn treat the set as
 * the related side and the template as the relating side.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
	// populating/accessing members

	public sealed partial class IfcRelDefinesByTemplate : IfcRelDefines
	{
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcRelDefinesByTemplate;
		}
		/// <summary>
		/// Navigation and add-on code read this set only when Data is DataEntry.Value and Value is
		/// not null, so an unset or null entry counts as having no related ids.
		/// </summary>
		public readonly Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> RelatedPropertySets;
		/// <summary>
		/// GetRelatingObjectId returns this Value without checking Data; after a failed parse the
		/// value is IfcId.Null.
		/// </summary>
		public readonly Entry<IfcId> RelatingTemplate;
	}

	// instantiating

	public sealed partial class IfcRelDefinesByTemplate : IfcRelDefines
	{
		// Constructor
		public IfcRelDefinesByTemplate(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedPropertySets_5, Entry<IfcId> relatingTemplate_6)
		: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedPropertySets_5, relatingTemplate_6, ComputeContentHash(name_3, description_4, relatedPropertySets_5, relatingTemplate_6))
		{
			// Runs after the private constructor has stored every field and the content hash, so
			// registration sees the finished entity; the private constructor on its own does not
			// register anything.
			AddToDatabase();
		}

		// Construction
		private IfcRelDefinesByTemplate(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedPropertySets_5, Entry<IfcId> relatingTemplate_6, uint contentHash)
		: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
		{
			RelatedPropertySets = relatedPropertySets_5;
			RelatingTemplate = relatingTemplate_6;
		}
		/// <summary>
		/// Uses a fresh id one above the current maximum, for example 42 when MaxIfcId returns 41,
		/// and throws rather than adding a second entity with a GlobalId that is already present.
		/// </summary>
		public static IfcRelDefinesByTemplate Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedPropertySets_5, Entry<IfcId> relatingTemplate_6)
		{
			if(db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new Exception("IfcRelDefinesByTemplate.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcRelDefinesByTemplate(db, new IfcId(db.MaxIfcId()+1), globalId_1, ownerHistory_2, name_3, description_4, relatedPropertySets_5, relatingTemplate_6);
		}
	}


	// parsing

	public sealed partial class IfcRelDefinesByTemplate : IfcRelDefines
	{
		/// <summary>
		/// Reads fields 1 to 5 of an already split argument list; field 0 is not read here because
		/// the GlobalId arrives already parsed. A field that fails to parse is logged, replaced by
		/// a null entry and sets success to false, but the entity is still built and registered, so
		/// the caller must check success.
		/// </summary>
		public static (bool success,IfcBase entity) TryRelDefinesByTemplateFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool success = true;
			string dataStr;
			// A missing field is read as "$"; with a list of 3 items, fields 3, 4 and 5 all fall
			// back this way.
			dataStr = data.Count>1 ? data[1] : "$";

			Entry<IfcId> ownerHistory_2;
			if (!ImportIO.TryFromIfcString(dataStr, out ownerHistory_2))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcRelDefinesByTemplate " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from "+dataStr);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			dataStr = data.Count>2 ? data[2] : "$";

			Entry<IfcId> name_3;
			if (!ImportIO.TryFromIfcString(dataStr, out name_3))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcRelDefinesByTemplate " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from "+dataStr);
				name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			dataStr = data.Count>3 ? data[3] : "$";

			Entry<IfcId> description_4;
			if (!ImportIO.TryFromIfcString(dataStr, out description_4))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcRelDefinesByTemplate " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from "+dataStr);
				description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			dataStr = data.Count>4 ? data[4] : "$";

			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedPropertySets_5;
			if (!ImportIO.TryFromIfcString(dataStr, out relatedPropertySets_5))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcRelDefinesByTemplate " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from "+dataStr);
				// The fallback for the set is an empty collection rather than null.
				relatedPropertySets_5 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}

			Entry<IfcId> relatingTemplate_6;
			dataStr = data.Count>5 ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(dataStr, out relatingTemplate_6))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcRelDefinesByTemplate " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from "+dataStr);
				relatingTemplate_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			return (success,new IfcRelDefinesByTemplate(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedPropertySets_5, relatingTemplate_6));
		}
	}

	// exporting

	public sealed partial class IfcRelDefinesByTemplate : IfcRelDefines
	{
		public override string ToString()
		{
			// Emits the entity's own id, then "= IFCRELDEFINESBYTEMPLATE(" and the six attributes
			// in parse order, ended by ");"; Name and Description go through SelectToIfcString
			// with the database, the rest through plain ToIfcString.
			return IfcId.ToIfcString()+"= IFCRELDEFINESBYTEMPLATE("+GlobalId.ToIfcString()+","+OwnerHistory.ToIfcString()+","+Name.SelectToIfcString(Database)+","+Description.SelectToIfcString(Database)+","+RelatedPropertySets.ToIfcString()+","+RelatingTemplate.ToIfcString()+");";
		}
	}

	// navigation

	public sealed partial class IfcRelDefinesByTemplate : IfcRelDefines
	{
		public override IfcId GetRelatingObjectId()
		{
			return RelatingTemplate.Value;
		}
		public override IEnumerable<IfcId> GetRelatedObjectIds()
		{
			// Null ids inside the set are skipped; an unset or null set yields nothing.
			if (RelatedPropertySets.Data == DataEntry.Value && RelatedPropertySets.Value != null)
			{
				foreach(var id in RelatedPropertySets.Value.Where(id => !id.IsNull))
					yield return id;
			}
		}
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Base references come first, then the non-null related ids, then the template id when
			// it is set and not null.
			foreach(var id in base.ReferencedIfcIds())
				yield return id;
			if (RelatedPropertySets.Data == DataEntry.Value && RelatedPropertySets.Value != null)
			{
				foreach(var id in RelatedPropertySets.Value.Where(id => !id.IsNull))
					yield return id;
			}
			if (RelatingTemplate.Data == DataEntry.Value)
			{
				var id = RelatingTemplate.Value;
				if (!id.IsNull) yield return RelatingTemplate.Value;
			}
		}
	}

	// copying

	public sealed partial class IfcRelDefinesByTemplate : IfcRelDefines
	{
		public override void AddCopyTo(Dictionary<IfcId,IfcId> map, IfcDatabase other)
		{
			// Every id, including this entity's own, is passed through IfcIdCopy with map, while
			// GlobalId is carried over unchanged; the constructor registers the copy in other.
			var cpy_IfcId = IfcId.IfcIdCopy(map);
			var cpy_OwnerHistory = OwnerHistory.IfcIdCopy(map);
			var cpy_Name = Name.IfcIdCopy(map);
			var cpy_Description = Description.IfcIdCopy(map);
			var cpy_RelatedPropertySets = RelatedPropertySets.IfcIdCopy(map);
			var cpy_RelatingTemplate = RelatingTemplate.IfcIdCopy(map);
			new IfcRelDefinesByTemplate(other, cpy_IfcId, GlobalId, cpy_OwnerHistory, cpy_Name, cpy_Description, cpy_RelatedPropertySets, cpy_RelatingTemplate);
		}
		/// <summary>
		/// Drops deprecated ids from this relationship. Returns IfcId.Null after removing the
		/// entity when nothing valid would remain, null when no id needed dropping, or the id of a
		/// rebuilt entity. Example: a set {a,b,c} with b deprecated removes this entity and creates
		/// one holding {a,c} with the same GlobalId, OwnerHistory, Name and Description.
		/// </summary>
		public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
		{
			bool hasRespawn = false;
			// An unset, null or empty set, or one whose ids are all deprecated, leaves nothing to
			// relate, so the entity is removed.
			if (RelatedPropertySets.Data != DataEntry.Value || RelatedPropertySets.Value == null || RelatedPropertySets.Value.Count == 0 || RelatedPropertySets.Value.All(id=>deprecations.Contains(id)))
			{
				Database.RemoveObject(IfcId);
				return NotIfc.IfcId.Null;
			}
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> respawned_RelatedPropertySets = RelatedPropertySets;
			// A partial overlap builds a filtered copy of the set; the existing collection is not
			// modified.
			if (RelatedPropertySets.Value.Any(id=>deprecations.Contains(id)))
			{
				respawned_RelatedPropertySets = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Value, new System.Collections.ObjectModel.ReadOnlyCollection<IfcId>(RelatedPropertySets.Value.Where(id=>!deprecations.Contains(id)).ToArray()));
				hasRespawn = true;
			}

			// Checked after filtering, so a missing or deprecated template removes the entity even
			// when the set was only partly filtered.
			if (RelatingTemplate.Data != DataEntry.Value || RelatingTemplate.Value.IsNull || deprecations.Contains(RelatingTemplate.Value))
			{
				Database.RemoveObject(IfcId);
				return NotIfc.IfcId.Null;
			}
			var respawned_RelatingTemplate = RelatingTemplate;

			// Nothing was filtered, so the entity stays as it is and null tells the caller that no
			// change was made.
			if (!hasRespawn)
			{
				return null;
			}
			// Removal comes first, so the new id is taken from MaxIfcId after this entity is gone.
			Database.RemoveObject(IfcId);
			return new IfcRelDefinesByTemplate(Database, new IfcId(Database.MaxIfcId()+1), GlobalId, OwnerHistory, Name, Description, respawned_RelatedPropertySets, respawned_RelatingTemplate).IfcId;
		}
	}

	// same data

	public sealed partial class IfcRelDefinesByTemplate : IfcRelDefines
	{
		public override bool SameData(IIfcBase item)
		{
			// Identity fields are checked here; the content check is shared with SameContent.
			if (!(item is IfcRelDefinesByTemplate typed)) return false;
			if (GlobalId != typed.GlobalId) return false;
			if (OwnerHistory != typed.OwnerHistory) return false;
			return SameContent(typed);
		}
		public override bool SameContent(IIfcBase item)
		{
			if (!(item is IfcRelDefinesByTemplate typed)) return false;
			if (Name != typed.Name) return false;
			if (Description != typed.Description) return false;
			// The set is compared with ContentEqualsExpressSet rather than ==, matching the
			// AddExpressSet call in ComputeContentHash.
			if (!RelatedPropertySets.ContentEqualsExpressSet(typed.RelatedPropertySets)) return false;
			if (RelatingTemplate != typed.RelatingTemplate) return false;
			return true;
		}
		/// <summary>
		/// Hashes exactly the four fields SameContent compares, with the set handled by
		/// AddExpressSet; GlobalId and OwnerHistory are left out.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedPropertySets_5, Entry<IfcId> relatingTemplate_6)
		{
			var crc = new Crc32();
			crc.Add(name_3);
			crc.Add(description_4);
			crc.AddExpressSet(relatedPropertySets_5);
			crc.Add(relatingTemplate_6);
			return crc.Inverse;
		}
	}

	// deep comparison
	public partial class IfcRelDefinesByTemplate : IfcRelDefines
	{
		/// <summary>
		/// Yields the non-null related property-set ids, the same set that DeepHash and DeepEquals
		/// skip when callAsAddOn is true.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			if (RelatedPropertySets.Data == DataEntry.Value && RelatedPropertySets.Value != null)
				return RelatedPropertySets.Value.Where(id => !id.IsNull);
			return Enumerable.Empty<IfcId>();
		}
		
		/// <summary>
		/// Combines deep hashes of the content fields with a hash of the add-on list stored under
		/// this entity's id in addOns, which is treated as null when addOns is null or has no entry
		/// for the id. When callAsAddOn is true the set is left out.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Crc32();
			crc.AddDeepHash(Database, Name, addOns);
			crc.AddDeepHash(Database, Description, addOns);
			if (!callAsAddOn)
				crc.AddDeepHashExpressSet(Database, RelatedPropertySets, addOns);
			crc.AddDeepHash(Database, RelatingTemplate, addOns);
			var list = addOns != null && addOns.TryGetValue(IfcId, out var addOn_list) ? addOn_list : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, list, addOns, true));
			return crc.Inverse;
		}
		/// <summary>
		/// Checks the same fields as DeepHash, under the same callAsAddOn rule, and stops at the
		/// first difference; each side's add-on list is looked up by its own id in its own
		/// dictionary.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (!(item is IfcRelDefinesByTemplate typed)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, typed.Database, typed.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, typed.Database, typed.Description, itemAddOns)) return false;
			if (!callAsAddOn && !ImportDeepComparison.DeepEqualsExpressSet(Database, RelatedPropertySets, thisAddOns, typed.Database, typed.RelatedPropertySets, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, RelatingTemplate, thisAddOns, typed.Database, typed.RelatingTemplate, itemAddOns)) return false;
			var list0 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var addOn_list0) ? addOn_list0 : null;
			var list1 = itemAddOns != null && itemAddOns.TryGetValue(typed.IfcId, out var addOn_list1) ? addOn_list1 : null;
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, list0, thisAddOns, typed.Database, list1, itemAddOns, true)) return false;
			return true;
		}
	}
}
