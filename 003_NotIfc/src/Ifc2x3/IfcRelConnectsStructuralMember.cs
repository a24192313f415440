/*
 * Represents one relationship record that links a structural member to a structural connection. It
 * also carries optional condition references, a supported length and a coordinate system
 * reference, all held as Entry values over IfcIds except the double length. Objects come into
 * being either through Spawn, which assigns the next free id, or through the string parser, which
 * receives an id and a list of argument strings; both reach the public constructor, which hashes
 * the content and then calls AddToDatabase. ToString writes the fields back in the same positional
 * order the parser reads them. The remaining overrides let the database enumerate references, copy
 * the object into another database with remapped ids, rebuild it when referenced objects are
 * deprecated, and compare or hash it shallowly or by following references.
 */
using NotIfc;
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
	/// <summary>
	/// The relating side is RelatingStructuralMember and the related side is the single
	/// RelatedStructuralConnection, as reported through GetRelatingObjectId and
	/// GetRelatedObjectIds.
	/// </summary>
	public class IfcRelConnectsStructuralMember : IfcRelConnects
	{
		
		/// <summary>
		/// Required for the relationship to survive RespawnRelationship: if it is not a present,
		/// non-null and non-deprecated id, the whole object is removed.
		/// </summary>
		public readonly Entry<IfcId> RelatingStructuralMember;
		/// <summary>
		/// The only id GetRelatedObjectIds can report; as with the relating member,
		/// RespawnRelationship deletes the object when this is missing, null or deprecated.
		/// </summary>
		public readonly Entry<IfcId> RelatedStructuralConnection;
		/// <summary>
		/// Optional reference; when deprecated, RespawnRelationship rebuilds the object with it set
		/// to Null instead of deleting it. AdditionalConditions and ConditionCoordinateSystem
		/// follow the same rule.
		/// </summary>
		public readonly Entry<IfcId> AppliedCondition;
		public readonly Entry<IfcId> AdditionalConditions;
		/// <summary>
		/// A plain number rather than a reference, so it is left out of ReferencedIfcIds, copied
		/// unchanged by AddCopyTo and compared by value in DeepHash and DeepEquals.
		/// </summary>
		public readonly Entry<Double> SupportedLength;
		public readonly Entry<IfcId> ConditionCoordinateSystem;

		public override IfcClassId ClassId() { return IfcClassId.IfcRelConnectsStructuralMember; }

		/// <summary>
		/// The content hash covers every attribute except GlobalId and OwnerHistory, matching what
		/// SameContent compares, so two objects that differ only in those two hash alike.
		/// AddToDatabase runs only after the protected constructor has filled every field.
		/// </summary>
		public IfcRelConnectsStructuralMember(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingStructuralMember_5, Entry<IfcId> relatedStructuralConnection_6, Entry<IfcId> appliedCondition_7, Entry<IfcId> additionalConditions_8, Entry<Double> supportedLength_9, Entry<IfcId> conditionCoordinateSystem_10)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingStructuralMember_5, relatedStructuralConnection_6, appliedCondition_7, additionalConditions_8, supportedLength_9, conditionCoordinateSystem_10, ComputeContentHash(name_3, description_4, relatingStructuralMember_5, relatedStructuralConnection_6, appliedCondition_7, additionalConditions_8, supportedLength_9, conditionCoordinateSystem_10))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Assigns fields without calling AddToDatabase, so an object built only through this
		/// constructor is not registered; the caller supplies the precomputed hash.
		/// </summary>
		protected IfcRelConnectsStructuralMember(
			IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingStructuralMember_5, Entry<IfcId> relatedStructuralConnection_6, Entry<IfcId> appliedCondition_7, Entry<IfcId> additionalConditions_8, Entry<Double> supportedLength_9, Entry<IfcId> conditionCoordinateSystem_10, UInt32 contentHash
		): base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
		{
			RelatingStructuralMember = relatingStructuralMember_5;
			RelatedStructuralConnection = relatedStructuralConnection_6;
			AppliedCondition = appliedCondition_7;
			AdditionalConditions = additionalConditions_8;
			SupportedLength = supportedLength_9;
			ConditionCoordinateSystem = conditionCoordinateSystem_10;
		}

		public static IfcRelConnectsStructuralMember Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingStructuralMember_5, Entry<IfcId> relatedStructuralConnection_6, Entry<IfcId> appliedCondition_7, Entry<IfcId> additionalConditions_8, Entry<Double> supportedLength_9, Entry<IfcId> conditionCoordinateSystem_10)
		{
			// A duplicate GUID is refused with an exception rather than creating a second object;
			// the parser, AddCopyTo and RespawnRelationship do not make this check.
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
			{
				throw new Exception("IfcRelConnectsStructuralMember.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}
			// The id is one past the database's current maximum; for example, a maximum of 41
			// gives id 42.
			return new IfcRelConnectsStructuralMember(
					db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatingStructuralMember_5, relatedStructuralConnection_6, appliedCondition_7, additionalConditions_8, supportedLength_9, conditionCoordinateSystem_10
				);
		}

		/// <summary>
		/// Index 0 of data is not read here, since the GUID arrives already parsed as globalId_1;
		/// indices 1 to 9 map to the nine remaining attributes in order. An index past the end of
		/// the list is treated as "$", so a list of five strings leaves indices 5 to 9 as "$". A
		/// failed parse logs an error, clears success and substitutes a Null entry. The object is
		/// still built through the public constructor, so callers must check the returned flag
		/// rather than the object.
		/// </summary>
		public static (Boolean, IfcBase) TryRelConnectsStructuralMemberFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			Boolean success = true;
			string ifcArg;
			ifcArg = data.Count > 1 ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(ifcArg, out Entry<IfcId> ownerHistory_2)) { success = false; Messages.Handle(Messages.Type.Error, "IfcRelConnectsStructuralMember " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + ifcArg); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			ifcArg = data.Count > 2 ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(ifcArg, out Entry<IfcId> name_3)) { success = false; Messages.Handle(Messages.Type.Error, "IfcRelConnectsStructuralMember " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + ifcArg); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			ifcArg = data.Count > 3 ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(ifcArg, out Entry<IfcId> description_4)) { success = false; Messages.Handle(Messages.Type.Error, "IfcRelConnectsStructuralMember " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + ifcArg); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			ifcArg = data.Count > 4 ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(ifcArg, out Entry<IfcId> relatingStructuralMember_5)) { success = false; Messages.Handle(Messages.Type.Error, "IfcRelConnectsStructuralMember " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + ifcArg); relatingStructuralMember_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			ifcArg = data.Count > 5 ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(ifcArg, out Entry<IfcId> relatedStructuralConnection_6)) { success = false; Messages.Handle(Messages.Type.Error, "IfcRelConnectsStructuralMember " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + ifcArg); relatedStructuralConnection_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			ifcArg = data.Count > 6 ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(ifcArg, out Entry<IfcId> appliedCondition_7)) { success = false; Messages.Handle(Messages.Type.Error, "IfcRelConnectsStructuralMember " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + ifcArg); appliedCondition_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			ifcArg = data.Count > 7 ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(ifcArg, out Entry<IfcId> additionalConditions_8)) { success = false; Messages.Handle(Messages.Type.Error, "IfcRelConnectsStructuralMember " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + ifcArg); additionalConditions_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			ifcArg = data.Count > 8 ? data[8] : "$";
			// The fallback for the length is 0.0 under a Null marker, since a double has no
			// IfcId.Null.
			if (!ImportIO.TryFromIfcString(ifcArg, out Entry<Double> supportedLength_9)) { success = false; Messages.Handle(Messages.Type.Error, "IfcRelConnectsStructuralMember " + id.ToIfcString() + " : Cannot parse Entry<double> from " + ifcArg); supportedLength_9 = new Entry<Double>(DataEntry.Null, 0.0d); }
			ifcArg = data.Count > 9 ? data[9] : "$";
			if (!ImportIO.TryFromIfcString(ifcArg, out Entry<IfcId> conditionCoordinateSystem_10)) { success = false; Messages.Handle(Messages.Type.Error, "IfcRelConnectsStructuralMember " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + ifcArg); conditionCoordinateSystem_10 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			return (success, new IfcRelConnectsStructuralMember(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingStructuralMember_5, relatedStructuralConnection_6, appliedCondition_7, additionalConditions_8, supportedLength_9, conditionCoordinateSystem_10));
		}

		/// <summary>
		/// Arguments appear in the same order the parser reads them, so this output lines up with
		/// the indices used there. Name and Description go through SelectToIfcString with the
		/// database, unlike the other references.
		/// </summary>
		public override string ToString()
		{
			return IfcId.ToIfcString() + "= IFCRELCONNECTSSTRUCTURALMEMBER("
				 + global::ImportIO.ToIfcString(GlobalId) + ","
				 + ImportIO.ToIfcString(OwnerHistory) + ","
				 + ImportIO.SelectToIfcString(Name, Database) + ","
				 + ImportIO.SelectToIfcString(Description, Database) + ","
				 + ImportIO.ToIfcString(RelatingStructuralMember) + ","
				 + ImportIO.ToIfcString(RelatedStructuralConnection) + ","
				 + ImportIO.ToIfcString(AppliedCondition) + ","
				 + ImportIO.ToIfcString(AdditionalConditions) + ","
				 + ImportIO.ToIfcString(SupportedLength) + ","
				 + ImportIO.ToIfcString(ConditionCoordinateSystem) + ");";
		}

		/// <summary>
		/// Returns the stored value directly, without checking whether the entry's Data marks it as
		/// present.
		/// </summary>
		public override IfcId GetRelatingObjectId()
		{
			return RelatingStructuralMember.Value;
		}

		/// <summary>
		/// Yields at most one id: the related connection, and only when its entry is present and
		/// not null.
		/// </summary>
		public override IEnumerable<IfcId> GetRelatedObjectIds()
		{

			if (RelatedStructuralConnection.Data == DataEntry.Value)
			{
				IfcId temp = RelatedStructuralConnection.Value;
				if (!temp.IsNull) yield return RelatedStructuralConnection.Value;
			}
			yield break;
		}

		/// <summary>
		/// Yields the base class's ids first, then each of the five reference fields that is
		/// present and non-null; duplicates are not filtered out.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (IfcId id in base.ReferencedIfcIds()) yield return id;
			IfcId temp;
			if (RelatingStructuralMember.Data == DataEntry.Value)
			{
				temp = RelatingStructuralMember.Value;
				if (!temp.IsNull) yield return RelatingStructuralMember.Value;
			}
			if (RelatedStructuralConnection.Data == DataEntry.Value)
			{
				temp = RelatedStructuralConnection.Value;
				if (!temp.IsNull) yield return RelatedStructuralConnection.Value;
			}
			if (AppliedCondition.Data == DataEntry.Value)
			{
				temp = AppliedCondition.Value;
				if (!temp.IsNull) yield return AppliedCondition.Value;
			}
			if (AdditionalConditions.Data == DataEntry.Value)
			{
				temp = AdditionalConditions.Value;
				if (!temp.IsNull) yield return AdditionalConditions.Value;
			}
			if (ConditionCoordinateSystem.Data == DataEntry.Value)
			{
				temp = ConditionCoordinateSystem.Value;
				if (!temp.IsNull) yield return ConditionCoordinateSystem.Value;
			}
			yield break;
		}

		/// <summary>
		/// Every id attribute, including this object's own id, is passed through the map, while
		/// GlobalId and SupportedLength are reused unchanged. The copy is built with the public
		/// constructor against the other database, so construction alone puts it there, and nothing
		/// is returned.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId newId = SharedExtensions.IfcIdCopy(IfcId, map);
			Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> name_3 = Name.IfcIdCopy(map);
			Entry<IfcId> description_4 = Description.IfcIdCopy(map);
			Entry<IfcId> relatingStructuralMember_5 = RelatingStructuralMember.IfcIdCopy(map);
			Entry<IfcId> relatedStructuralConnection_6 = RelatedStructuralConnection.IfcIdCopy(map);
			Entry<IfcId> appliedCondition_7 = AppliedCondition.IfcIdCopy(map);
			Entry<IfcId> additionalConditions_8 = AdditionalConditions.IfcIdCopy(map);
			Entry<IfcId> conditionCoordinateSystem_10 = ConditionCoordinateSystem.IfcIdCopy(map);
			var re = new IfcRelConnectsStructuralMember(other, newId, GlobalId, ownerHistory_2, name_3, description_4, relatingStructuralMember_5, relatedStructuralConnection_6, appliedCondition_7, additionalConditions_8, SupportedLength, conditionCoordinateSystem_10);
		}

		/// <summary>
		/// There are three outcomes: IfcId.Null when the object was deleted, null when no
		/// referenced optional value is deprecated, or the id of a rebuilt replacement. Only a bad
		/// relating member or related connection causes deletion; deprecated optional references
		/// are cleared instead. For example, if only AppliedCondition is deprecated and the maximum
		/// id at rebuild time is 100, the object is removed and rebuilt as id 101 with
		/// AppliedCondition Null.
		/// </summary>
		public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
		{
			bool respawn = false;
			if (!(RelatingStructuralMember.Data == DataEntry.Value && !RelatingStructuralMember.Value.IsNull && !deprecations.Contains(RelatingStructuralMember.Value)))
			{
				Database.RemoveObject(IfcId);
				return IfcId.Null;
			}
			else
			{
				if (!(RelatedStructuralConnection.Data == DataEntry.Value && !RelatedStructuralConnection.Value.IsNull && !deprecations.Contains(RelatedStructuralConnection.Value)))
				{
					Database.RemoveObject(IfcId);
					return IfcId.Null;
				}
				else
				{
					var appliedCondition_7 = AppliedCondition;
					// Only Data and membership in deprecations are checked here, not IsNull, so a
					// present entry is cleared only when its id appears in deprecations.
					if (AppliedCondition.Data == DataEntry.Value && deprecations.Contains(AppliedCondition.Value))
					{
						respawn = true;
						appliedCondition_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
					}
					var additionalConditions_8 = AdditionalConditions;
					if (AdditionalConditions.Data == DataEntry.Value && deprecations.Contains(AdditionalConditions.Value))
					{
						respawn = true;
						additionalConditions_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
					}
					var conditionCoordinateSystem_10 = ConditionCoordinateSystem;
					if (ConditionCoordinateSystem.Data == DataEntry.Value && deprecations.Contains(ConditionCoordinateSystem.Value))
					{
						respawn = true;
						conditionCoordinateSystem_10 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
					}
					if (!respawn) return null;
					// The old object is removed before the replacement is built, so the two never
					// exist together under the shared GlobalId.
					Database.RemoveObject(IfcId);
					return new IfcRelConnectsStructuralMember(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, RelatingStructuralMember, RelatedStructuralConnection, appliedCondition_7, additionalConditions_8, SupportedLength, conditionCoordinateSystem_10).IfcId;
				}
			}
		}

		public override bool SameData(IIfcBase item)
		{
			// Adds identity to SameContent: GlobalId and OwnerHistory must match as well.
			if (item != null && item is IfcRelConnectsStructuralMember item2 && GlobalId == item2.GlobalId && OwnerHistory == item2.OwnerHistory)
			{
				return SameContent(item2);
			}
			return false;
		}

		public override bool SameContent(IIfcBase item)
		{
			// The ClassId test rejects subclasses whose ClassId differs, even though they pass the
			// type test. Entries are compared directly with ==, without following references to
			// the objects they point at; DeepEquals does that.
			if (item != null && item is IfcRelConnectsStructuralMember item2 && IfcClassId.IfcRelConnectsStructuralMember == item2.ClassId() && Name == item2.Name && Description == item2.Description && RelatingStructuralMember == item2.RelatingStructuralMember && RelatedStructuralConnection == item2.RelatedStructuralConnection && AppliedCondition == item2.AppliedCondition && AdditionalConditions == item2.AdditionalConditions && SupportedLength == item2.SupportedLength && ConditionCoordinateSystem == item2.ConditionCoordinateSystem)
			{
				return true;
			}
			return false;
		}

		private static UInt32 ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingStructuralMember_5, Entry<IfcId> relatedStructuralConnection_6, Entry<IfcId> appliedCondition_7, Entry<IfcId> additionalConditions_8, Entry<Double> supportedLength_9, Entry<IfcId> conditionCoordinateSystem_10)
		{
			// Feeds the eight content attributes in a fixed order, so reordering these calls
			// changes every computed hash.
			Crc32 c = new Crc32();
			ImportIO.Add(c, name_3);
			ImportIO.Add(c, description_4);
			ImportIO.Add(c, relatingStructuralMember_5);
			ImportIO.Add(c, relatedStructuralConnection_6);
			ImportIO.Add(c, appliedCondition_7);
			ImportIO.Add(c, additionalConditions_8);
			ImportIO.Add(c, supportedLength_9);
			ImportIO.Add(c, conditionCoordinateSystem_10);
			return c.Inverse;
		}

		/// <summary>
		/// This relationship never acts as an add-on to another object, so nothing is listed.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Unlike ComputeContentHash, references are hashed through what they point at, so two
		/// objects in different databases with different ids can hash alike. The add-on set for
		/// this object's id is folded in last; with no dictionary or no entry, null is passed
		/// along.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 crc = new Crc32();
			crc.AddDeepHash(Database, Name, addOns);
			crc.AddDeepHash(Database, Description, addOns);
			crc.AddDeepHash(Database, RelatingStructuralMember, addOns);
			crc.AddDeepHash(Database, RelatedStructuralConnection, addOns);
			crc.AddDeepHash(Database, AppliedCondition, addOns);
			crc.AddDeepHash(Database, AdditionalConditions, addOns);
			ImportIO.Add(crc, SupportedLength);
			crc.AddDeepHash(Database, ConditionCoordinateSystem, addOns);
			var adders = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> al1)) ? al1 : null;
			crc.Add(Database.DeepHashExpressSet(adders, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Checks run in the same attribute order as DeepHash and stop at the first mismatch. The
		/// supported length is compared directly, and every reference is compared across the two
		/// databases. Add-on lists are looked up separately in each dictionary by each object's own
		/// id, since the ids may differ between databases.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
			{
				return false;
			}
			if (!(item is IfcRelConnectsStructuralMember item2))
			{
				return false;
			}
			if (IfcClassId.IfcRelConnectsStructuralMember != item2.ClassId())
			{
				return false;
			}
			if (!Database.DeepEquals(Name, thisAddOns, item2.Database, item2.Name, itemAddOns))
			{
				return false;
			}
			if (!Database.DeepEquals(Description, thisAddOns, item2.Database, item2.Description, itemAddOns))
			{
				return false;
			}
			if (!Database.DeepEquals(RelatingStructuralMember, thisAddOns, item2.Database, item2.RelatingStructuralMember, itemAddOns))
			{
				return false;
			}
			if (!Database.DeepEquals(RelatedStructuralConnection, thisAddOns, item2.Database, item2.RelatedStructuralConnection, itemAddOns))
			{
				return false;
			}
			if (!Database.DeepEquals(AppliedCondition, thisAddOns, item2.Database, item2.AppliedCondition, itemAddOns))
			{
				return false;
			}
			if (!Database.DeepEquals(AdditionalConditions, thisAddOns, item2.Database, item2.AdditionalConditions, itemAddOns))
			{
				return false;
			}
			if (SupportedLength != item2.SupportedLength)
			{
				return false;
			}
			if (!Database.DeepEquals(ConditionCoordinateSystem, thisAddOns, item2.Database, item2.ConditionCoordinateSystem, itemAddOns))
			{
				return false;
			}
			var thisadders = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> al1)) ? al1 : null;
			var otheradders = (itemAddOns != null && itemAddOns.TryGetValue(item2.IfcId, out List<IfcId> al2)) ? al2 : null;
			return Database.DeepEqualsExpressSet(thisadders, thisAddOns, item2.Database, otheradders, itemAddOns, true);
		}

	}
}
