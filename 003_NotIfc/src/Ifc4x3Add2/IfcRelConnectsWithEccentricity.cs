/*
 * Holds an eccentric connection between a structural member and a structural connection as a
 * GlobalId plus ten Entry attributes inside an IfcDatabase. Objects enter the database through the
 * public constructor. Spawn uses it for new objects, the string parser for imported STEP records,
 * and AddCopyTo and RespawnRelationship for copies and rebuilds. ToString writes the attributes in
 * the same order the parser reads them. SameData, SameContent and the content hash compare
 * attributes shallowly, while DeepHash and DeepEquals pass the database and add-on maps along and
 * include the add-on objects keyed by this object's id.
 */
using System.Linq;

using System.Collections.Generic;

using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
	/// An IfcRelConnectsWithEccentricity indicates the eccentricity of two structural elements in relation to each other with regard to the structural analysis. The respective properties hold for the whole length of connection.    NOTE Connected surfaces and linear elements are described by inheritance from IfcRelConnects.
	/// </summary>
	public sealed class IfcRelConnectsWithEccentricity : IfcRelConnectsStructuralMember
	{
		/// <summary>
		/// Connection constraint of the eccentric connection
		/// </summary>
		public readonly Entry<IfcId> ConnectionConstraint;

		/// <summary>
		/// Type ID for IfcRelConnectsWithEccentricity
		/// </summary>
		public override IfcClassId ClassId() { return IfcClassId.IfcRelConnectsWithEccentricity; }

		/// <summary>
		/// The content hash is computed from the nine attributes after GlobalId and OwnerHistory
		/// before chaining. Two objects that differ only in identity or ownership therefore get the
		/// same hash.
		/// </summary>
		public IfcRelConnectsWithEccentricity(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingStructuralMember_5, Entry<IfcId> relatedStructuralConnection_6, Entry<IfcId> appliedCondition_7, Entry<IfcId> additionalConditions_8, Entry<double> supportedLength_9, Entry<IfcId> conditionCoordinateSystem_10, Entry<IfcId> connectionConstraint_11) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingStructuralMember_5, relatedStructuralConnection_6, appliedCondition_7, additionalConditions_8, supportedLength_9, conditionCoordinateSystem_10, connectionConstraint_11, ComputeContentHash(name_3, description_4, relatingStructuralMember_5, relatedStructuralConnection_6, appliedCondition_7, additionalConditions_8, supportedLength_9, conditionCoordinateSystem_10, connectionConstraint_11))
		{
			// The body runs after both the base and the private constructor have stored every
			// attribute, so AddToDatabase sees a fully populated object.
			AddToDatabase();
		}
		/// <summary>
		/// Takes a precomputed hash and stores the attributes without calling AddToDatabase. In
		/// this class it is reached only through the public constructor, which does the
		/// registration.
		/// </summary>
		IfcRelConnectsWithEccentricity(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingStructuralMember_5, Entry<IfcId> relatedStructuralConnection_6, Entry<IfcId> appliedCondition_7, Entry<IfcId> additionalConditions_8, Entry<double> supportedLength_9, Entry<IfcId> conditionCoordinateSystem_10, Entry<IfcId> connectionConstraint_11, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingStructuralMember_5, relatedStructuralConnection_6, appliedCondition_7, additionalConditions_8, supportedLength_9, conditionCoordinateSystem_10, contentHash)
		{
			// ConnectionConstraint is the only attribute stored by this class; the other ten and
			// the hash are passed to the base constructor.
			ConnectionConstraint = connectionConstraint_11;
		}

		/// <summary>
		/// Method to create IfcRelConnectsWithEccentricity"/>
		/// </summary>
		public static IfcRelConnectsWithEccentricity Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingStructuralMember_5, Entry<IfcId> relatedStructuralConnection_6, Entry<IfcId> appliedCondition_7, Entry<IfcId> additionalConditions_8, Entry<double> supportedLength_9, Entry<IfcId> conditionCoordinateSystem_10, Entry<IfcId> connectionConstraint_11)
		{
			// Test whether guid already exists
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
			{
				// A GlobalId may appear once per database, so a duplicate fails before any id is
				// allocated. Otherwise the new object takes the id one above the current maximum,
				// e.g. 42 when MaxIfcId returns 41.
				throw new System.Exception("IfcRelConnectsWithEccentricity.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}
			
			// Return new IfcRelConnectsWithEccentricity
			return new IfcRelConnectsWithEccentricity(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatingStructuralMember_5, relatedStructuralConnection_6, appliedCondition_7, additionalConditions_8, supportedLength_9, conditionCoordinateSystem_10, connectionConstraint_11);
		}

		/// <summary>
		/// Method to create IfcRelConnectsWithEccentricity"/>
		/// </summary>
		public static (bool, IfcBase) TryRelConnectsWithEccentricityFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			// success gathers the outcome of every field. A bad field does not stop parsing, so
			// one call logs every bad field and still returns an object with Null entries in their
			// place.
			bool success = true;
			string raw;
			
			// data[0] is not read here because the GlobalId is passed in separately, so attributes
			// start at index 1. Indices past the end of a short list read as "$", the STEP token
			// for an unset value. For example, a list of 5 strings leaves indices 5 to 10 unset.
			raw = data.Count > 1 ? data[1] : "$";
			if (ImportIO.TryFromIfcString(raw, out Entry<IfcId> ownerHistory_2))
			{
			}
			else
			{
				success = false;
				// The message names this record's id and the raw text. The entry then falls back
				// to a Null entry so the object can still be constructed.
				Messages.Handle(Messages.Type.Error, "IfcRelConnectsWithEccentricity " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + raw);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
			raw = data.Count > 2 ? data[2] : "$";
			if (ImportIO.TryFromIfcString(raw, out Entry<IfcId> name_3))
			{
			}
			else
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcRelConnectsWithEccentricity " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + raw);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
			raw = data.Count > 3 ? data[3] : "$";
			if (ImportIO.TryFromIfcString(raw, out Entry<IfcId> description_4))
			{
			}
			else
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcRelConnectsWithEccentricity " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + raw);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
			raw = data.Count > 4 ? data[4] : "$";
			if (ImportIO.TryFromIfcString(raw, out Entry<IfcId> relatingStructuralMember_5))
			{
			}
			else
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcRelConnectsWithEccentricity " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + raw);
				relatingStructuralMember_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
			raw = data.Count > 5 ? data[5] : "$";
			if (ImportIO.TryFromIfcString(raw, out Entry<IfcId> relatedStructuralConnection_6))
			{
			}
			else
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcRelConnectsWithEccentricity " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + raw);
				relatedStructuralConnection_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
			raw = data.Count > 6 ? data[6] : "$";
			if (ImportIO.TryFromIfcString(raw, out Entry<IfcId> appliedCondition_7))
			{
			}
			else
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcRelConnectsWithEccentricity " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + raw);
				appliedCondition_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
			raw = data.Count > 7 ? data[7] : "$";
			if (ImportIO.TryFromIfcString(raw, out Entry<IfcId> additionalConditions_8))
			{
			}
			else
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcRelConnectsWithEccentricity " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + raw);
				additionalConditions_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
			raw = data.Count > 8 ? data[8] : "$";
			// This is the only numeric field, so it is parsed as Entry<double> rather than as a
			// reference.
			if (ImportIO.TryFromIfcString(raw, out Entry<double> supportedLength_9))
			{
			}
			else
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcRelConnectsWithEccentricity " + id.ToIfcString() + " : Cannot parse Entry<double> from " + raw);
				// A numeric field that fails to parse becomes a Null entry carrying 0.
				supportedLength_9 = new Entry<double>(DataEntry.Null, 0);
			}
			
			raw = data.Count > 9 ? data[9] : "$";
			if (ImportIO.TryFromIfcString(raw, out Entry<IfcId> conditionCoordinateSystem_10))
			{
			}
			else
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcRelConnectsWithEccentricity " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + raw);
				conditionCoordinateSystem_10 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
			raw = data.Count > 10 ? data[10] : "$";
			if (ImportIO.TryFromIfcString(raw, out Entry<IfcId> connectionConstraint_11))
			{
			}
			else
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcRelConnectsWithEccentricity " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + raw);
				connectionConstraint_11 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
			// Return new RelConnectsWithEccentricity
			return (success,  new IfcRelConnectsWithEccentricity(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingStructuralMember_5, relatedStructuralConnection_6, appliedCondition_7, additionalConditions_8, supportedLength_9, conditionCoordinateSystem_10, connectionConstraint_11));
		}

		/// <summary>
		/// Method to convert to Ifc string
		/// </summary>
		public override string ToString()
		{
			// Emits one STEP record: the id, the upper-case entity name, and the attributes in the
			// order the parser reads indices 1 to 10, so the two must change together. Name and
			// Description go through SelectToIfcString with the database, unlike the other
			// references.
			return IfcId.ToIfcString() + "= IFCRELCONNECTSWITHECCENTRICITY(" + 
			GlobalId.ToIfcString() + "," + 
			OwnerHistory.ToIfcString() + "," + 
			Name.SelectToIfcString(Database) + "," + 
			Description.SelectToIfcString(Database) + "," + 
			RelatingStructuralMember.ToIfcString() + "," + 
			RelatedStructuralConnection.ToIfcString() + "," + 
			AppliedCondition.ToIfcString() + "," + 
			AdditionalConditions.ToIfcString() + "," + 
			SupportedLength.ToIfcString() + "," + 
			ConditionCoordinateSystem.ToIfcString() + "," + 
			ConnectionConstraint.ToIfcString() + ");";
		}

		/// <summary>
		/// The structural member is reported as the relating end; the related end comes from
		/// GetRelatedObjectIds.
		/// </summary>
		public override IfcId GetRelatingObjectId()
		{
			return RelatingStructuralMember.Value;
		}

		/// <summary>
		///  The related structural connection
		/// </summary>
		public override IEnumerable<IfcId> GetRelatedObjectIds()
		{
			// Yields at most one id. It yields none when the related connection is unset or holds
			// a null id, so callers only ever see real ids.
			if (RelatedStructuralConnection.Data == DataEntry.Value)
				if (!RelatedStructuralConnection.Value.IsNull)				
					yield return RelatedStructuralConnection.Value;
		}

		/// <summary>
		///  Objects directly referenced in this rule
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// First copy the directly referenced IDs from the base class
			foreach(var referencedId in base.ReferencedIfcIds())
				yield return referencedId;
	
			// ConnectionConstraint is the one reference declared in this class, so it is appended
			// after the base list under the same unset-or-null filter.
			if (ConnectionConstraint.Data == DataEntry.Value)
				if (!ConnectionConstraint.Value.IsNull)				
					yield return ConnectionConstraint.Value;
		}
	
		/// <summary>
		/// Copy IfcRelConnectsWithEccentricity to other database
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Every reference, including this object's own id, is translated through map into the
			// target database's ids. GlobalId and SupportedLength are not references and are
			// passed unchanged.
			var id = IfcId.IfcIdCopy(map);
			var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			var name_3 = Name.IfcIdCopy(map);
			var description_4 = Description.IfcIdCopy(map);
			var relatingStructuralMember_5 = RelatingStructuralMember.IfcIdCopy(map);
			var relatedStructuralConnection_6 = RelatedStructuralConnection.IfcIdCopy(map);
			var appliedCondition_7 = AppliedCondition.IfcIdCopy(map);
			var additionalConditions_8 = AdditionalConditions.IfcIdCopy(map);
			var conditionCoordinateSystem_10 = ConditionCoordinateSystem.IfcIdCopy(map);
			var connectionConstraint_11 = ConnectionConstraint.IfcIdCopy(map);
			// The result is not stored because the public constructor registers the copy in other.
			new IfcRelConnectsWithEccentricity(other, id, GlobalId, ownerHistory_2, name_3, description_4, relatingStructuralMember_5, relatedStructuralConnection_6, appliedCondition_7, additionalConditions_8, SupportedLength, conditionCoordinateSystem_10, connectionConstraint_11);
		}

		/// <summary>
		/// Re-spawn this object based on lookups, use original if same data
		/// </summary>
		public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
		{
			// someOverlap records whether any optional reference is among the deprecations. It
			// decides between keeping this object untouched and rebuilding it.
			bool someOverlap = false;
		
			// Remove this relation if either the relating member or the related connection no longer exist
			if(RelatingStructuralMember.Data == DataEntry.Value && 
				!RelatingStructuralMember.Value.IsNull && 
				!deprecations.Contains(RelatingStructuralMember.Value))
			{}
			else
			{
				// The relating member is required. When it is unset, null or deprecated, the
				// relation is removed and IfcId.Null is returned, which differs from the null
				// returned when nothing changes.
				Database.RemoveObject(IfcId);
				return IfcId.Null;
			}
			if(RelatedStructuralConnection.Data == DataEntry.Value && 
				!RelatedStructuralConnection.Value.IsNull && 
				!deprecations.Contains(RelatedStructuralConnection.Value))
			{}
			else
			{
				// The related connection follows the same rule. Because the relating member is
				// checked first, a relation missing both ends is removed once.
				Database.RemoveObject(IfcId);
				return IfcId.Null;
			}
		
			var appliedCondition_7 = AppliedCondition;
			// Only optional references are checked from here on. For example, with deprecations
			// {17} and AppliedCondition 17, the rebuilt relation has an unset AppliedCondition and
			// keeps every other value.
			if(AppliedCondition.Data == DataEntry.Value && deprecations.Contains(AppliedCondition.Value))
			{
				someOverlap = true;
				// A removed optional reference is turned into a Null entry, so the rebuilt relation
				// differs from the old one only in the dropped reference.
				appliedCondition_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			var additionalConditions_8 = AdditionalConditions;
			if(AdditionalConditions.Data == DataEntry.Value && deprecations.Contains(AdditionalConditions.Value))
			{
				someOverlap = true;
				additionalConditions_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			var conditionCoordinateSystem_10 = ConditionCoordinateSystem;
			if(ConditionCoordinateSystem.Data == DataEntry.Value && deprecations.Contains(ConditionCoordinateSystem.Value))
			{
				someOverlap = true;
				conditionCoordinateSystem_10 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			var connectionConstraint_11 = ConnectionConstraint;
			if(ConnectionConstraint.Data == DataEntry.Value && deprecations.Contains(ConnectionConstraint.Value))
			{
				someOverlap = true;
				connectionConstraint_11 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
		
			// If there are no overlaps with the dependencies we consider this spawning as redundant
			if(!someOverlap) return null;
			// This is reached only when at least one optional reference was dropped. The old
			// object is removed before the replacement is built with the same GlobalId,
			// OwnerHistory and required ends. The replacement gets a fresh id one above the
			// current maximum, and that id is returned.
			Database.RemoveObject(IfcId);
			return new IfcRelConnectsWithEccentricity(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, RelatingStructuralMember, RelatedStructuralConnection, appliedCondition_7, additionalConditions_8, SupportedLength, conditionCoordinateSystem_10, connectionConstraint_11).IfcId;
		}


		/// <summary>
		/// Returns true if all data is equal with item. This is a duplicate handling."/>
		/// </summary>

		public override bool SameData(IIfcBase item)
		{
			// Duplicate check by identity: GlobalId and OwnerHistory must match before the content
			// comparison runs. A null or differently typed item gives false.
			if(item != null)
			if(item is IfcRelConnectsWithEccentricity other)
			if(GlobalId == other.GlobalId)
			if(OwnerHistory == other.OwnerHistory)
				return SameContent(other);
			return false;
		}
	
		/// <summary>
		/// Returns true if all data except globalId, owner history are equal with item. This is a duplicate handling."/>
		/// </summary>

		public override bool SameContent(IIfcBase item)
		{
			// Compares the same nine attributes, in the same order, that ComputeContentHash
			// digests, so items equal here also share a content hash. SupportedLength is compared
			// exactly.
			if(item != null)
			if(item is IfcRelConnectsWithEccentricity other)
			if(Name == other.Name)
			if(Description == other.Description)
			if(RelatingStructuralMember == other.RelatingStructuralMember)
			if(RelatedStructuralConnection == other.RelatedStructuralConnection)
			if(AppliedCondition == other.AppliedCondition)
			if(AdditionalConditions == other.AdditionalConditions)
			if(SupportedLength == other.SupportedLength)
			if(ConditionCoordinateSystem == other.ConditionCoordinateSystem)
			if(ConnectionConstraint == other.ConnectionConstraint)
				return true;
			return false;
		}
	
		/// <summary>
		/// Computes a hash based on the values of the Express version of the entity > ignores redundant precision and globalId
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingStructuralMember_5, Entry<IfcId> relatedStructuralConnection_6, Entry<IfcId> appliedCondition_7, Entry<IfcId> additionalConditions_8, Entry<double> supportedLength_9, Entry<IfcId> conditionCoordinateSystem_10, Entry<IfcId> connectionConstraint_11)
		{
			// Feeds the nine attributes into a CRC-32 in a fixed order. Reordering the Add calls
			// would change the hash of any record, so the order must stay in step with
			// SameContent. GlobalId and OwnerHistory are left out.
			var crc = new Crc32();
			crc.Add(name_3);
			crc.Add(description_4);
			crc.Add(relatingStructuralMember_5);
			crc.Add(relatedStructuralConnection_6);
			crc.Add(appliedCondition_7);
			crc.Add(additionalConditions_8);
			crc.Add(supportedLength_9);
			crc.Add(conditionCoordinateSystem_10);
			crc.Add(connectionConstraint_11);
			return crc.Inverse;
		}

		/// <summary>
		/// Valid objects this object may add onto > none in this case
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			// This object may not add onto anything else 
			return System.Linq.Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Computes a hash based on the values of the Express object > ignores globalId
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			// Each reference is passed to AddDeepHash together with the database and add-on map.
			// SupportedLength holds no reference and is added directly. As in DeepEquals, GlobalId
			// and OwnerHistory do not take part.
			var crc = new Crc32();
			crc.AddDeepHash(Database, Name, addOns);
			crc.AddDeepHash(Database, Description, addOns);
			crc.AddDeepHash(Database, RelatingStructuralMember, addOns);
			crc.AddDeepHash(Database, RelatedStructuralConnection, addOns);
			crc.AddDeepHash(Database, AppliedCondition, addOns);
			crc.AddDeepHash(Database, AdditionalConditions, addOns);
			crc.Add(SupportedLength);
			crc.AddDeepHash(Database, ConditionCoordinateSystem, addOns);
			crc.AddDeepHash(Database, ConnectionConstraint, addOns);
			// Add all objects which add on to this object, hashed as add-ons
			var itemAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> x) ? x : null;
			// The add-on list is looked up under this object's own id and is null when the map is
			// null or has no entry. Its set hash is folded in after all attributes.
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, itemAddOns, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Tests for deep equality (ignoring global id)
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			// Checks run in the same attribute order as DeepHash and return at the first
			// difference. Each side is resolved against its own database, so items from two
			// databases can be compared.
			if(item == null)
				return false;
		
			if(!(item is IfcRelConnectsWithEccentricity s))
				return false;
		
			// Test attributes
			if(!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, s.Database, s.Name, itemAddOns))
				return false;
			if(!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, s.Database, s.Description, itemAddOns))
				return false;
			if(!ImportDeepComparison.DeepEquals(Database, RelatingStructuralMember, thisAddOns, s.Database, s.RelatingStructuralMember, itemAddOns))
				return false;
			if(!ImportDeepComparison.DeepEquals(Database, RelatedStructuralConnection, thisAddOns, s.Database, s.RelatedStructuralConnection, itemAddOns))
				return false;
			if(!ImportDeepComparison.DeepEquals(Database, AppliedCondition, thisAddOns, s.Database, s.AppliedCondition, itemAddOns))
				return false;
			if(!ImportDeepComparison.DeepEquals(Database, AdditionalConditions, thisAddOns, s.Database, s.AdditionalConditions, itemAddOns))
				return false;
			// SupportedLength is compared as an exact Entry<double>, with no tolerance, matching
			// the direct Add in DeepHash.
			if(SupportedLength != s.SupportedLength)
				return false;
			if(!ImportDeepComparison.DeepEquals(Database, ConditionCoordinateSystem, thisAddOns, s.Database, s.ConditionCoordinateSystem, itemAddOns))
				return false;
			if(!ImportDeepComparison.DeepEquals(Database, ConnectionConstraint, thisAddOns, s.Database, s.ConnectionConstraint, itemAddOns))
				return false;
			// Test addons
			var thisAddOn = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> ta) ? ta : null;
			// Each side's add-on list is looked up by its own id in its own map, and a missing map
			// or entry gives null. The two add-on sets are compared last.
			var itemAddOn = itemAddOns != null && itemAddOns.TryGetValue(s.IfcId, out List<IfcId> ia) ? ia : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOn, thisAddOns, s.Database, itemAddOn, itemAddOns, true);
		}
	}
}
