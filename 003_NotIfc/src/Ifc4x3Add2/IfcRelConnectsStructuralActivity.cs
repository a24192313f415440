/*
 * Holds one relationship record that links a relating element to a related structural activity
 * inside an IfcDatabase, and handles its import, export, copying, cleanup and comparison. Objects
 * enter a database either through Spawn, through the text import method or through AddCopyTo, and
 * all three go through the public constructor, which computes a content hash and then registers
 * the object. RespawnRelationship removes the record when either end is missing or deprecated.
 * SameContent, ComputeContentHash, DeepHash and DeepEquals all cover the same four entries, Name,
 * Description, RelatingElement and RelatedStructuralActivity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcRelConnectsStructuralActivity : IfcRelConnects
	{
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcRelConnectsStructuralActivity;
		}

		/// <summary>
		/// The relating end; GetRelatingObjectId returns its Value without checking whether an
		/// entry is present.
		/// </summary>
		public readonly Entry<IfcId> RelatingElement;
		/// <summary>
		/// The related end; GetRelatedObjectIds yields it only when an entry is present and its id
		/// is not null.
		/// </summary>
		public readonly Entry<IfcId> RelatedStructuralActivity;

		/// <summary>
		/// Calls the private constructor first, so both fields are assigned before AddToDatabase
		/// runs and the registered object is complete.
		/// </summary>
		public IfcRelConnectsStructuralActivity(
				IfcDatabase database,
				IfcId id,
				QGuid globalId_1,
				Entry<IfcId> ownerHistory_2,
				Entry<IfcId> name_3,
				Entry<IfcId> description_4,
				Entry<IfcId> relatingElement_5,
				Entry<IfcId> relatedStructuralActivity_6
			)
			: this (database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingElement_5, relatedStructuralActivity_6, ComputeContentHash(name_3, description_4, relatingElement_5, relatedStructuralActivity_6))
		{
			AddToDatabase();
		}
		/// <summary>
		/// Receives the hash precomputed from the four content entries; GlobalId and OwnerHistory
		/// are not part of it.
		/// </summary>
		private IfcRelConnectsStructuralActivity(
				IfcDatabase database,
				IfcId id,
				QGuid globalId_1,
				Entry<IfcId> ownerHistory_2,
				Entry<IfcId> name_3,
				Entry<IfcId> description_4,
				Entry<IfcId> relatingElement_5,
				Entry<IfcId> relatedStructuralActivity_6,
				uint contentHash
			)
			: base (database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
		{
			RelatingElement = relatingElement_5;
			RelatedStructuralActivity = relatedStructuralActivity_6;
		}

		/// <summary>
		/// Creates a new record with a fresh id and registers it in db.
		/// </summary>
		public static IfcRelConnectsStructuralActivity Spawn(
				IfcDatabase db,
				QGuid globalId_1,
				Entry<IfcId> ownerHistory_2,
				Entry<IfcId> name_3,
				Entry<IfcId> description_4,
				Entry<IfcId> relatingElement_5,
				Entry<IfcId> relatedStructuralActivity_6
			)
		{
			// A GlobalId already known to the database causes an exception, so duplicates never
			// reach the constructor.
			if(db.GetIfcIdForGuid(globalId_1) != null)
			{
				throw new Exception("IfcRelConnectsStructuralActivity.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}

			// The new id is one past the current maximum; if MaxIfcId returns 41, the record gets
			// id 42.
			return new IfcRelConnectsStructuralActivity(
					db,
					new IfcId(db.MaxIfcId()+1),
					globalId_1,
					ownerHistory_2,
					name_3,
					description_4,
					relatingElement_5,
					relatedStructuralActivity_6
				);
		}
		/// <summary>
		/// Parses attribute strings where data[1] to data[5] map to owner history, name,
		/// description, relating element and related activity; the GlobalId arrives already parsed.
		/// </summary>
		public static (bool, IfcBase) TryRelConnectsStructuralActivityFromIfcString(
				IfcDatabase database, 
				IfcId id, 
				QGuid globalId_1,
				List<String> data)
		{
			bool success = true;
			String actualData;

			Entry<IfcId> ownerHistory_2;
			// An index beyond the list is read as "$", so a short list such as three items leaves
			// relating element and related activity as "$" input.
			actualData = 1 < data.Count ? data[1] : "$";
			if(!ImportIO.TryFromIfcString(actualData, out ownerHistory_2))
			{
				success = false;
				Messages.Handle(Messages.Type.ERROR, "IfcRelConnectsStructuralActivity " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + actualData);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null /* OPTIONAL */, NotIfc.IfcId.Null);
			}

			Entry<IfcId> name_3;
			actualData = 2 < data.Count ? data[2] : "$";
			if(!ImportIO.TryFromIfcString(actualData, out name_3))
			{
				success = false;
				Messages.Handle(Messages.Type.ERROR, "IfcRelConnectsStructuralActivity " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + actualData);
				name_3 = new Entry<IfcId>(DataEntry.Null /* OPTIONAL */, NotIfc.IfcId.Null);
			}

			Entry<IfcId> description_4;
			actualData = 3 < data.Count ? data[3] : "$";
			if(!ImportIO.TryFromIfcString(actualData, out description_4))
			{
				success = false;
				Messages.Handle(Messages.Type.ERROR, "IfcRelConnectsStructuralActivity " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + actualData);
				description_4 = new Entry<IfcId>(DataEntry.Null /* OPTIONAL */, NotIfc.IfcId.Null);
			}

			Entry<IfcId> relatingElement_5;
			actualData = 4 < data.Count ? data[4] : "$";
			// The relating element alone is parsed as a select and needs the database to resolve
			// it.
			if(!ImportIO.TrySelectFromIfcString(actualData, database, out relatingElement_5))
			{
				success = false;
				Messages.Handle(Messages.Type.ERROR, "IfcRelConnectsStructuralActivity " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + actualData);
				relatingElement_5 = new Entry<IfcId>(DataEntry.Null /* OPTIONAL */, NotIfc.IfcId.Null);
			}

			Entry<IfcId> relatedStructuralActivity_6;
			actualData = 5 < data.Count ? data[5] : "$";
			if(!ImportIO.TryFromIfcString(actualData, out relatedStructuralActivity_6))
			{
				success = false;
				Messages.Handle(Messages.Type.ERROR, "IfcRelConnectsStructuralActivity " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + actualData);
				relatedStructuralActivity_6 = new Entry<IfcId>(DataEntry.Null /* OPTIONAL */, NotIfc.IfcId.Null);
			}

			// The object is built and registered even after parse errors; any failed field holds a
			// null entry, and the false flag is the only signal of failure.
			return (success, new IfcRelConnectsStructuralActivity(
					database,
					id,
					globalId_1,
					ownerHistory_2,
					name_3,
					description_4,
					relatingElement_5,
					relatedStructuralActivity_6
				));
		}

		/// <summary>
		/// Writes one line of the form "#id= IFCRELCONNECTSSTRUCTURALACTIVITY(guid,...);" with the
		/// attributes in the same order they are read on import.
		/// </summary>
		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= IFCRELCONNECTSSTRUCTURALACTIVITY(" +
				 global::ImportIO.ToIfcString(GlobalId) + "," +  //Key 0
				 ImportIO.ToIfcString(OwnerHistory) + "," + //Value 
				 ImportIO.SelectToIfcString(Name, Database) + "," + //Value 
				 ImportIO.SelectToIfcString(Description, Database) + "," + //Value 
				 ImportIO.SelectToIfcString(RelatingElement, Database) + "," + //Value 
				 ImportIO.ToIfcString(RelatedStructuralActivity) + //Value 
				 ");";
		}

		public override IfcId GetRelatingObjectId()
		{
			return RelatingElement.Value;
		}
		/// <summary>
		/// Yields zero or one id.
		/// </summary>
		public override IEnumerable<IfcId> GetRelatedObjectIds()
		{
			if(RelatedStructuralActivity.Data == DataEntry.Value)
			{
				var id = RelatedStructuralActivity.Value;
				if(!id.IsNull)
				{
					yield return RelatedStructuralActivity.Value;
				}
			}
		}


		/// <summary>
		/// Yields the base class references first, then the relating end and then the related end,
		/// skipping absent or null entries.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach(var id in base.ReferencedIfcIds()) {
				yield return id;
			}

			if(RelatingElement.Data == DataEntry.Value)
			{
				var id = RelatingElement.Value;
				if(!id.IsNull)
				{
					yield return RelatingElement.Value;
				}
			}
			if(RelatedStructuralActivity.Data == DataEntry.Value)
			{
				var id = RelatedStructuralActivity.Value;
				if(!id.IsNull)
				{
					yield return RelatedStructuralActivity.Value;
				}
			}

		}
		
		/// <summary>
		/// Rebuilds this record in another database, with each id translated through map and the
		/// GlobalId kept unchanged; the public constructor registers it there.
		/// </summary>
		public override void AddCopyTo(
				Dictionary<IfcId, IfcId> map, 
				IfcDatabase other)
		{
				IfcId id_1 = IfcId.IfcIdCopy(map);
				Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
				Entry<IfcId> name_3 = Name.IfcIdCopy(map);
				Entry<IfcId> description_4 = Description.IfcIdCopy(map);
				Entry<IfcId> relatingElement_5 = RelatingElement.IfcIdCopy(map);
				Entry<IfcId> relatedStructuralActivity_6 = RelatedStructuralActivity.IfcIdCopy(map);
	
			new IfcRelConnectsStructuralActivity(
					other,
					id_1,
					GlobalId,
					ownerHistory_2,
					name_3,
					description_4,
					relatingElement_5,
					relatedStructuralActivity_6
				);
		}

		/// <summary>
		/// Returns IfcId.Null after deleting this record, or returns null when the record stays.
		/// </summary>
		public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
		{
			// For example, if RelatingElement points to #7 and deprecations contains #7, the
			// record is removed from its database.
			if(RelatingElement.Data != DataEntry.Value || RelatingElement.Value.IsNull || deprecations.Contains(RelatingElement.Value)) {
				Database.RemoveObject(IfcId);
				return IfcId.Null;
			}
			if(RelatedStructuralActivity.Data != DataEntry.Value || RelatedStructuralActivity.Value.IsNull || deprecations.Contains(RelatedStructuralActivity.Value)) {
				Database.RemoveObject(IfcId);
				return IfcId.Null;
			}

			return null;
		}

		/// <summary>
		/// Adds the GlobalId and OwnerHistory checks on top of the content comparison.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if(item == null)
				return false;
			if (item is not IfcRelConnectsStructuralActivity other)
				return false;
			if(GlobalId != other.GlobalId)
				return false;
			if(OwnerHistory != other.OwnerHistory)
				return false;

			return SameContent(other);
		}

		/// <summary>
		/// Compares exactly the four entries that feed ComputeContentHash, so two records with
		/// equal content also produce equal hashes.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if(item == null)
				return false;
			if (item is not IfcRelConnectsStructuralActivity other)
				return false;
			if(Name != other.Name)
				return false;
			if(Description != other.Description)
				return false;
			if(RelatingElement != other.RelatingElement)
				return false;
			if(RelatedStructuralActivity != other.RelatedStructuralActivity)
				return false;

			return true;
		}

		/// <summary>
		/// The entries are fed to the CRC in a fixed order, so reordering these calls changes every
		/// stored hash.
		/// </summary>
		private static uint ComputeContentHash(
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> relatingElement_5,
			Entry<IfcId> relatedStructuralActivity_6
			)
		{
			var crc = new Obtevia.Crc32();
			crc.Add(name_3);
			crc.Add(description_4);
			crc.Add(relatingElement_5);
			crc.Add(relatedStructuralActivity_6);
			return crc.Inverse;
		}

		/// <summary>
		/// This record attaches to no other object as an add-on.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Hashes the content the entries point to instead of their raw ids, so equal structures
		/// stored under different ids can hash alike.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Obtevia.Crc32();
			ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, RelatingElement, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, RelatedStructuralActivity, addOns);
			// A null addOns map or a missing key leaves the list null for the set hash.
			List<IfcId> addOnsList = null;
			if(addOns != null)
				addOns.TryGetValue(IfcId, out addOnsList);
			// Adds the hash of the add-ons attached to this record, looked up by its own id.
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsList, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Compares field by field across two databases that may number their objects differently,
		/// and stops at the first mismatch.
		/// </summary>
		public override bool DeepEquals(
			Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if(item == null)
				return false;

			if (item is not IfcRelConnectsStructuralActivity itemRelConnectsStructuralActivity)
				return false;

			if(!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, itemRelConnectsStructuralActivity.Database, itemRelConnectsStructuralActivity.Name, itemAddOns))
				return false;
			if(!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, itemRelConnectsStructuralActivity.Database, itemRelConnectsStructuralActivity.Description, itemAddOns))
				return false;
			if(!ImportDeepComparison.DeepEquals(Database, RelatingElement, thisAddOns, itemRelConnectsStructuralActivity.Database, itemRelConnectsStructuralActivity.RelatingElement, itemAddOns))
				return false;
			if(!ImportDeepComparison.DeepEquals(Database, RelatedStructuralActivity, thisAddOns, itemRelConnectsStructuralActivity.Database, itemRelConnectsStructuralActivity.RelatedStructuralActivity, itemAddOns))
				return false;

			// The add-on lists are looked up by each record's own id in its own map, and either
			// map may be null.
			List<IfcId> addOnThis = null;
			if(thisAddOns != null)
				thisAddOns.TryGetValue(IfcId, out addOnThis);
			List<IfcId> addOnOwn = null;
			if(itemAddOns != null)
				itemAddOns.TryGetValue(itemRelConnectsStructuralActivity.IfcId, out addOnOwn);
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, addOnThis, thisAddOns, itemRelConnectsStructuralActivity.Database, addOnOwn, itemAddOns, true))
				return false;

			return true;
		}
	}
}
