/*
 * Two relationship entities are defined here, each linking one relating object to related objects
 * by IfcId inside an IfcDatabase. One joins an opening to a single filling element, and the other
 * joins one flow element to a collection of control elements. Each instance is built through its
 * public constructor, which computes a content hash from Name, Description and the two relation
 * attributes and then registers the object with AddToDatabase; Spawn, the IFC string parser and
 * AddCopyTo all go through that constructor. The parser reads list indices 1 to 5 in the same
 * order that ToString writes the fields after the GlobalId. RespawnRelationship removes or
 * rebuilds a relationship whose referenced ids are in a deprecation set, and the Same and Deep
 * methods give shallow and database-aware equality, each paired with a matching hash.
 */
using Obtevia;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
	/// Both relation attributes hold a single id, so this relationship is either kept whole or
	/// removed; unlike the flow-control class below, it has no way to be partly updated.
	/// </summary>
	public sealed class IfcRelFillsElement : IfcRelConnects
	{
		/// <summary>
		/// Each Entry pairs a DataEntry state with a value, and most readers in this class use
		/// Value only when Data equals DataEntry.Value.
		/// </summary>
		public readonly	Entry<IfcId>	RelatingOpeningElement;
		/// <summary>
		/// The single related side; GetRelatedObjectIds yields it as a one-element sequence when it
		/// is set and non-null.
		/// </summary>
		public readonly	Entry<IfcId>	RelatedBuildingElement;
		public override IfcClassId ClassId() { return IfcClassId.IfcRelFillsElement; }

		/// <summary>
		/// The content hash is computed before the private constructor runs, so the fields are
		/// already assigned when AddToDatabase runs below.
		/// </summary>
		public IfcRelFillsElement(IfcDatabase database, IfcId id, QGuid globalId, Entry<IfcId> ownerHistory, Entry<IfcId> name, Entry<IfcId> description, Entry<IfcId> relatingOpeningElement, Entry<IfcId> relatedBuildingElement) :
			this(database, id, globalId, ownerHistory, name, description, relatingOpeningElement, relatedBuildingElement, ComputeContentHash(name, description, relatingOpeningElement, relatedBuildingElement))
		{
			// Registration happens only in this public constructor, so Spawn, parsing and
			// AddCopyTo all add the new object to the database they pass in.
			AddToDatabase();
		}

		/// <summary>
		/// This constructor only assigns fields and does not register the object; it lets the hash
		/// be computed inside the constructor chain and handed to the base constructor.
		/// </summary>
		private IfcRelFillsElement(IfcDatabase database, IfcId id, QGuid globalId, Entry<IfcId> ownerHistory, Entry<IfcId> name, Entry<IfcId> description, Entry<IfcId> relatingOpeningElement, Entry<IfcId> relatedBuildingElement, uint contentHash) :
			base(database, id, globalId, ownerHistory, name, description, contentHash)
		{
			RelatingOpeningElement = relatingOpeningElement;
			RelatedBuildingElement = relatedBuildingElement;
		}

		/// <summary>
		/// Call this to create a new IfcRelFillsElement. 
		/// Null or other invalid attributes must be given as a DataEntry.Null constant.
		/// </summary>
		public static IfcRelFillsElement Spawn(IfcDatabase db, QGuid globalId, Entry<IfcId> ownerHistory, Entry<IfcId> name, Entry<IfcId> description, Entry<IfcId> relatingOpeningElement, Entry<IfcId> relatedBuildingElement)
		{
			// A GlobalId may appear only once per database, and a repeated guid throws instead of
			// creating a duplicate.
			if (db.GetIfcIdForGuid(globalId).HasValue)
			{
				throw new Exception("IfcRelFillsElement.Spawn : database already contains guid " + globalId.IfcGuid);
			}

			// A new id is one above the current maximum; for example, if #120 is the highest id,
			// the new object gets #121.
			return new IfcRelFillsElement(db, new IfcId(db.MaxIfcId() + 1), globalId, ownerHistory, name, description, relatingOpeningElement, relatedBuildingElement);

		}

		/// <summary>
		/// Try to parse an IfcRelFillsElement from a list of strings contained in IFC notation.
		/// </summary>
		public static (bool, IfcBase) TryRelFillsElementFromIfcString(IfcDatabase database, IfcId id, QGuid globalId, List<string> data)
		{
			// Parsing continues past failures: each attribute that cannot be parsed is logged,
			// replaced by a Null entry and clears success, so the caller still gets an object
			// along with a false flag.
			bool success = true;

			// Index 0 is not read here because the GlobalId arrives already parsed; a missing
			// trailing attribute is given "$", the IFC notation for an unset value.
			string data1 = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(data1, out Entry<IfcId> ownerHistory))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcRelFillsElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + data1);
				ownerHistory = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			string data2 = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(data2, out Entry<IfcId> name))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcRelFillsElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + data2);
				name = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			string data3 = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(data3, out Entry<IfcId> description))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcRelFillsElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + data3);
				description = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			string data4 = 4 < data.Count ? data[4] : "$";
			// A relation that fails to parse becomes a Null entry holding IfcId.Null, which
			// RespawnRelationship later treats as grounds for removing the relationship.
			if (!ImportIO.TryFromIfcString(data4, out Entry<IfcId> relatingOpeningElement))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcRelFillsElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + data4);
				relatingOpeningElement = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			string data5 = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(data5, out Entry<IfcId> relatedBuildingElement))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcRelFillsElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + data5);
				relatedBuildingElement = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			// The public constructor is used, so the parsed object is added to the database even
			// when success is false.
			IfcRelFillsElement newIfcRelFillsElement = new IfcRelFillsElement(database, id, globalId
				, ownerHistory
				, name
				, description
				, relatingOpeningElement
				, relatedBuildingElement
				);

			return (success, newIfcRelFillsElement);
		}


		/// <summary>
		/// Returns an attribute string in the usual IFC notation for an IfcRelFillsElement.
		/// </summary>
		public override string ToString()
		{
			// The fields follow the parser's order: GlobalId first, then list indices 1 to 5. Name
			// and Description are written through SelectToIfcString with the database, and the
			// other references through ToIfcString.
			return ImportIO.ToIfcString(IfcId) + "= IFCRELFILLSELEMENT("
				+ GlobalId.ToIfcString() + ","
				+ OwnerHistory.ToIfcString() + ","
				+ Name.SelectToIfcString(Database) + ","
				+ Description.SelectToIfcString(Database) + ","
				+ RelatingOpeningElement.ToIfcString() + ","
				+ RelatedBuildingElement.ToIfcString() + ");"
				;
		}

		/// <summary>
		/// Data is not checked here, so for an unset entry this returns the stored value, which the
		/// parser's fallback sets to IfcId.Null.
		/// </summary>
		public override IfcId GetRelatingObjectId()
		{
			return RelatingOpeningElement.Value;
		}

		public override IEnumerable<IfcId> GetRelatedObjectIds()
		{
			// At most one id is yielded, and nothing when the entry is unset or holds a null id.
			if (RelatedBuildingElement.Data == DataEntry.Value)
			{
			    IfcId item = RelatedBuildingElement.Value;
			    if (!item.IsNull)
			    {
			    	yield return RelatedBuildingElement.Value;
			    }
			}
		}


		/// <summary>
		/// Implement IIfcBase. Returns an enumeration of all IfcId's stored in the attributes of this IfcRelFillsElement. Null ids are skipped.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Ids from the inherited attributes come first, then the opening and then the filled
			// element, each only when it is set and non-null.
			foreach (IfcId item in base.ReferencedIfcIds())
			{
				yield return item;
			}
			if (RelatingOpeningElement.Data == DataEntry.Value)
			{
			    IfcId item = RelatingOpeningElement.Value;
			    if (!item.IsNull)
			    {
			    	yield return RelatingOpeningElement.Value;
			    }
			}
			if (RelatedBuildingElement.Data == DataEntry.Value)
			{
			    IfcId item = RelatedBuildingElement.Value;
			    if (!item.IsNull)
			    {
			    	yield return RelatedBuildingElement.Value;
			    }
			}
		}

		/// <summary>
		/// Call this method to clone this IfcRelFillsElement into the database of another IfcDatabase.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// The object's own id and every referenced id are translated through map, while the
			// GlobalId is kept as it is; building through the public constructor registers the
			// copy in the other database.
			IfcId id = IfcId.IfcIdCopy(map);
			Entry<IfcId> ownerHistory = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> name = Name.IfcIdCopy(map);
			Entry<IfcId> description = Description.IfcIdCopy(map);
			Entry<IfcId> relatingOpeningElement = RelatingOpeningElement.IfcIdCopy(map);
			Entry<IfcId> relatedBuildingElement = RelatedBuildingElement.IfcIdCopy(map);

			new IfcRelFillsElement(other, id, GlobalId, ownerHistory, name, description, relatingOpeningElement, relatedBuildingElement);
		}

		/// <summary>
		/// This method is called on all IfcRelationship, after all objects have been updated
		/// by RespawnRelationship or Respawn.
		/// Any relationship with deleted entity references should be removed, any others
		/// should be updated by respawning themselves.
		/// See ImportExtensions.ReplaceChanges.
		/// Return null if this object is unchanged, or the IfcId of the object that is 
		/// a respawned version of this.
		/// </summary>
		public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
		{
			// IfcId.Null as the result means this object was removed, and null means it is
			// unchanged. This class never returns a new id, because a single reference can only be
			// dropped, not trimmed.
			if (RelatingOpeningElement.Data != DataEntry.Value || RelatingOpeningElement.Value.IsNull || deprecations.Contains(RelatingOpeningElement.Value))
			{
				Database.RemoveObject(IfcId);
				return IfcId.Null;
			}

			// The related side gets the same test, so losing either end removes the whole
			// relationship.
			if (RelatedBuildingElement.Data != DataEntry.Value || RelatedBuildingElement.Value.IsNull || deprecations.Contains(RelatedBuildingElement.Value))
			{
				Database.RemoveObject(IfcId);
				return IfcId.Null;
			}

			return null;
		} // RespawnRelationship

		/// <summary>
		/// Test equality with another IfcBase. Implements IIfcBase.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			// Only GlobalId and OwnerHistory are checked here, and the rest is left to
			// SameContent, so two instances with different guids can fail SameData yet pass
			// SameContent.
			if (item == null)
			{
				return false;
			}
			if (!(item is IfcRelFillsElement))
			{
				return false;
			}
			IfcRelFillsElement other = (IfcRelFillsElement)item;
			if (GlobalId != other.GlobalId)
			{
				return false;
			}
			if (OwnerHistory != other.OwnerHistory)
			{
				return false;
			}
			return SameContent(other);
		} // SameData

		/// <summary>
		/// Test content equality with another IfcBase. Implements IIfcBase.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item == null)
			{
				return false;
			}
			if (!(item is IfcRelFillsElement))
			{
				return false;
			}
			IfcRelFillsElement other = (IfcRelFillsElement)item;
			// Exactly the four attributes that feed ComputeContentHash are compared, leaving out
			// GlobalId and OwnerHistory.
			if (Name != other.Name)
			{
				return false;
			}
			if (Description != other.Description)
			{
				return false;
			}
			if (RelatingOpeningElement != other.RelatingOpeningElement)
			{
				return false;
			}
			if (RelatedBuildingElement != other.RelatedBuildingElement)
			{
				return false;
			}
			return true;
		} // SameContent

		/// <summary>
		/// Computes a content hash code for the given parameter set.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingOpeningElement_5, Entry<IfcId> relatedBuildingElement_6)
		{
			// The hash inputs must stay a subset of what SameContent compares; otherwise objects
			// that are equal in content could get different hashes.
			Crc32 hash = new Crc32();
			hash.Add(name_3);
			hash.Add(description_4);
			hash.Add(relatingOpeningElement_5);
			hash.Add(relatedBuildingElement_6);
			return hash.Inverse;
		} // ComputeContentHash

		/// <summary>
		/// Implements IIfcBase.AddOnTo. Returns an enumeration of the add-ons owned by this item.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
		    // This relationship owns no add-ons, so the sequence is always empty.
		    return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Implement IIfcBase
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn)
		{

			// The same four attributes that DeepEquals compares are hashed here, in the same
			// order, each passed with this object's Database.
			var hash = new Crc32();
			hash.AddDeepHash(Database, Name, addOns);
			hash.AddDeepHash(Database, Description, addOns);
			hash.AddDeepHash(Database, RelatingOpeningElement, addOns);
			hash.AddDeepHash(Database, RelatedBuildingElement, addOns);

		    List<IfcId>? listIfc;
		    // The add-ons owned by this id are looked up in the map. When the map is null or has
		    // no entry for this id, ownedIds is null, and that null is still passed on to the set
		    // hash.
		    List<IfcId>? ownedIds = addOns != null && addOns.TryGetValue(IfcId, out listIfc) ? listIfc : null;
		    hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, ownedIds, addOns, true));

			return hash.Inverse;
		} // DeepHash

		/// <summary>
		/// Implement IIfcBase
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
		{
			if (item == null)
			{
				return false;
			}
			if (!(item is IfcRelFillsElement))
			{
				return false;
			}
			IfcRelFillsElement other = (IfcRelFillsElement)item;
			// The attributes are compared across two possibly different databases, each side using
			// its own add-on map.
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, RelatingOpeningElement, thisAddOns, other.Database, other.RelatingOpeningElement, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, RelatedBuildingElement, thisAddOns, other.Database, other.RelatedBuildingElement, itemAddOns))
			{
				return false;
			}


		    List<IfcId>? listIfc, itemListIfc;
		    // Once all attributes match, each side's owned add-on list is looked up by that
		    // object's own id and compared through the set comparison.
		    List<IfcId>? ownedIds = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out listIfc) ? listIfc : null;
		    List<IfcId>? itemOwnedIds = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out itemListIfc) ? itemListIfc : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, ownedIds, thisAddOns
					, other.Database, itemOwnedIds, itemAddOns, true);
		} // DeepEquals

	} // IfcRelFillsElement
} // NotIfc.Ifc4x3Add2


namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
	/// The related side is a collection, so RespawnRelationship can trim deprecated members and
	/// spawn an updated instance instead of only removing the relationship.
	/// </summary>
	public sealed class IfcRelFlowControlElements : IfcRelConnects
	{
		/// <summary>
		/// These are the related control element ids. SameContent, ComputeContentHash, DeepHash and
		/// DeepEquals all handle this collection through the ExpressSet variants.
		/// </summary>
		public readonly	Entry<ReadOnlyCollection<IfcId>>	RelatedControlElements;
		/// <summary>
		/// The single relating flow element id, returned by GetRelatingObjectId without checking
		/// Data.
		/// </summary>
		public readonly	Entry<IfcId>	RelatingFlowElement;
		public override IfcClassId ClassId() { return IfcClassId.IfcRelFlowControlElements; }

		/// <summary>
		/// This follows the same order as the other class: hash first, then field assignment in the
		/// private constructor, then AddToDatabase.
		/// </summary>
		public IfcRelFlowControlElements(IfcDatabase database, IfcId id, QGuid globalId, Entry<IfcId> ownerHistory, Entry<IfcId> name, Entry<IfcId> description, Entry<ReadOnlyCollection<IfcId>> relatedControlElements, Entry<IfcId> relatingFlowElement) :
			this(database, id, globalId, ownerHistory, name, description, relatedControlElements, relatingFlowElement, ComputeContentHash(name, description, relatedControlElements, relatingFlowElement))
		{
			AddToDatabase();
		}

		private IfcRelFlowControlElements(IfcDatabase database, IfcId id, QGuid globalId, Entry<IfcId> ownerHistory, Entry<IfcId> name, Entry<IfcId> description, Entry<ReadOnlyCollection<IfcId>> relatedControlElements, Entry<IfcId> relatingFlowElement, uint contentHash) :
			base(database, id, globalId, ownerHistory, name, description, contentHash)
		{
			RelatedControlElements = relatedControlElements;
			RelatingFlowElement = relatingFlowElement;
		}

		/// <summary>
		/// Call this to create a new IfcRelFlowControlElements. 
		/// Null or other invalid attributes must be given as a DataEntry.Null constant.
		/// </summary>
		public static IfcRelFlowControlElements Spawn(IfcDatabase db, QGuid globalId, Entry<IfcId> ownerHistory, Entry<IfcId> name, Entry<IfcId> description, Entry<ReadOnlyCollection<IfcId>> relatedControlElements, Entry<IfcId> relatingFlowElement)
		{
			// The same rule applies: a GlobalId already present in the database throws, and
			// otherwise the new id is one above the current maximum.
			if (db.GetIfcIdForGuid(globalId).HasValue)
			{
				throw new Exception("IfcRelFlowControlElements.Spawn : database already contains guid " + globalId.IfcGuid);
			}

			return new IfcRelFlowControlElements(db, new IfcId(db.MaxIfcId() + 1), globalId, ownerHistory, name, description, relatedControlElements, relatingFlowElement);

		}

		/// <summary>
		/// Try to parse an IfcRelFlowControlElements from a list of strings contained in IFC notation.
		/// </summary>
		public static (bool, IfcBase) TryRelFlowControlElementsFromIfcString(IfcDatabase database, IfcId id, QGuid globalId, List<string> data)
		{
			bool success = true;

			string data1 = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(data1, out Entry<IfcId> ownerHistory))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcRelFlowControlElements " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + data1);
				ownerHistory = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			string data2 = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(data2, out Entry<IfcId> name))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcRelFlowControlElements " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + data2);
				name = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			string data3 = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(data3, out Entry<IfcId> description))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcRelFlowControlElements " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + data3);
				description = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			string data4 = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(data4, out Entry<ReadOnlyCollection<IfcId>> relatedControlElements))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcRelFlowControlElements " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + data4);
				// A failed collection parse falls back to a Null entry holding
				// ImportIO.EmptyIfcIdCollection instead of a null reference.
				relatedControlElements = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}

			string data5 = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(data5, out Entry<IfcId> relatingFlowElement))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcRelFlowControlElements " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + data5);
				relatingFlowElement = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			IfcRelFlowControlElements newIfcRelFlowControlElements = new IfcRelFlowControlElements(database, id, globalId
				, ownerHistory
				, name
				, description
				, relatedControlElements
				, relatingFlowElement
				);

			return (success, newIfcRelFlowControlElements);
		}


		/// <summary>
		/// Returns an attribute string in the usual IFC notation for an IfcRelFlowControlElements.
		/// </summary>
		public override string ToString()
		{
			// The collection is written before the relating element, matching parser indices 4 and
			// 5.
			return ImportIO.ToIfcString(IfcId) + "= IFCRELFLOWCONTROLELEMENTS("
				+ GlobalId.ToIfcString() + ","
				+ OwnerHistory.ToIfcString() + ","
				+ Name.SelectToIfcString(Database) + ","
				+ Description.SelectToIfcString(Database) + ","
				+ RelatedControlElements.ToIfcString() + ","
				+ RelatingFlowElement.ToIfcString() + ");"
				;
		}

		public override IfcId GetRelatingObjectId()
		{
			return RelatingFlowElement.Value;
		}

		public override IEnumerable<IfcId> GetRelatedObjectIds()
		{
			// The collection is enumerated only when Data is Value and the list is non-null. Null
			// ids inside it are filtered out; for example, a list holding #4, IfcId.Null and #9
			// yields #4 and then #9.
			if (RelatedControlElements.Data == DataEntry.Value &&
			 RelatedControlElements.Value != null)
			{
			foreach (IfcId item in RelatedControlElements.Value.Where(id => !id.IsNull))
			{
				yield return item;
			}
			}
		}


		/// <summary>
		/// Implement IIfcBase. Returns an enumeration of all IfcId's stored in the attributes of this IfcRelFlowControlElements. Null ids are skipped.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Ids from the base attributes come first, then the non-null collection members, then
			// the relating flow element.
			foreach (IfcId item in base.ReferencedIfcIds())
			{
				yield return item;
			}
			if (RelatedControlElements.Data == DataEntry.Value &&
			 RelatedControlElements.Value != null)
			{
			foreach (IfcId item in RelatedControlElements.Value.Where(id => !id.IsNull))
			{
				yield return item;
			}
			}
			if (RelatingFlowElement.Data == DataEntry.Value)
			{
			    IfcId item = RelatingFlowElement.Value;
			    if (!item.IsNull)
			    {
			    	yield return RelatingFlowElement.Value;
			    }
			}
		}

		/// <summary>
		/// Call this method to clone this IfcRelFlowControlElements into the database of another IfcDatabase.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Every reference, including each member of the collection, is translated through map,
			// and the GlobalId is carried over unchanged.
			IfcId id = IfcId.IfcIdCopy(map);
			Entry<IfcId> ownerHistory = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> name = Name.IfcIdCopy(map);
			Entry<IfcId> description = Description.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> relatedControlElements = RelatedControlElements.IfcIdCopy(map);
			Entry<IfcId> relatingFlowElement = RelatingFlowElement.IfcIdCopy(map);

			new IfcRelFlowControlElements(other, id, GlobalId, ownerHistory, name, description, relatedControlElements, relatingFlowElement);
		}

		/// <summary>
		/// This method is called on all IfcRelationship, after all objects have been updated
		/// by RespawnRelationship or Respawn.
		/// Any relationship with deleted entity references should be removed, any others
		/// should be updated by respawning themselves.
		/// See ImportExtensions.ReplaceChanges.
		/// Return null if this object is unchanged, or the IfcId of the object that is 
		/// a respawned version of this.
		/// </summary>
		public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
		{
			// anyChange records whether the member list was trimmed, which is the only case that
			// leads to a respawn.
			bool anyChange = false;

			// The relationship is removed when the collection is unset, null, empty, or made up
			// entirely of deprecated members; for example, members #5 and #7 with deprecations
			// {#5, #7} remove it.
			if (RelatedControlElements.Data != DataEntry.Value || RelatedControlElements.Value == null || RelatedControlElements.Value.Count == 0 || RelatedControlElements.Value.All(id => deprecations.Contains(id)))
			{
				Database.RemoveObject(IfcId);
				return IfcId.Null;
			}

			Entry<ReadOnlyCollection<IfcId>> relatedControlElements = RelatedControlElements;
			// For example, members #5, #7 and #9 with deprecations {#7} give a new collection of
			// #5 and #9 and set anyChange. Only deprecated ids are dropped, so any null ids stay
			// in the list.
			if (RelatedControlElements.Value.Any(id => deprecations.Contains(id)))
			{
				relatedControlElements = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(RelatedControlElements.Value.Where(id => !deprecations.Contains(id)).ToArray()));
				anyChange = true;
			}

			// This check runs after trimming, so a missing or deprecated relating element still
			// removes the relationship even when the member list was changed.
			if (RelatingFlowElement.Data != DataEntry.Value || RelatingFlowElement.Value.IsNull || deprecations.Contains(RelatingFlowElement.Value))
			{
				Database.RemoveObject(IfcId);
				return IfcId.Null;
			}

			// When nothing deprecated touched this relationship, it is left in place and null
			// reports it as unchanged.
			if (!anyChange)
			{
				return null;
			}

			// remove this and spawn an updated instance

			Database.RemoveObject(IfcId);

			// The old object is removed before the replacement, which reuses its GlobalId, is
			// created. The replacement keeps OwnerHistory, Name and Description, takes the trimmed
			// list and gets an id one above the current maximum. Its id is returned so callers can
			// follow the respawn.
			return new IfcRelFlowControlElements(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, relatedControlElements, RelatingFlowElement).IfcId;
		} // RespawnRelationship

		/// <summary>
		/// Test equality with another IfcBase. Implements IIfcBase.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item == null)
			{
				return false;
			}
			if (!(item is IfcRelFlowControlElements))
			{
				return false;
			}
			IfcRelFlowControlElements other = (IfcRelFlowControlElements)item;
			// Only GlobalId and OwnerHistory are compared here, and the rest is left to
			// SameContent.
			if (GlobalId != other.GlobalId)
			{
				return false;
			}
			if (OwnerHistory != other.OwnerHistory)
			{
				return false;
			}
			return SameContent(other);
		} // SameData

		/// <summary>
		/// Test content equality with another IfcBase. Implements IIfcBase.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item == null)
			{
				return false;
			}
			if (!(item is IfcRelFlowControlElements))
			{
				return false;
			}
			IfcRelFlowControlElements other = (IfcRelFlowControlElements)item;
			if (Name != other.Name)
			{
				return false;
			}
			if (Description != other.Description)
			{
				return false;
			}
			// The collection is compared with ContentEqualsExpressSet, matching the AddExpressSet
			// call in ComputeContentHash.
			if (!RelatedControlElements.ContentEqualsExpressSet(other.RelatedControlElements))
			{
				return false;
			}
			if (RelatingFlowElement != other.RelatingFlowElement)
			{
				return false;
			}
			return true;
		} // SameContent

		/// <summary>
		/// Computes a content hash code for the given parameter set.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedControlElements_5, Entry<IfcId> relatingFlowElement_6)
		{
			Crc32 hash = new Crc32();
			hash.Add(name_3);
			hash.Add(description_4);
			// The collection is hashed through AddExpressSet, paired with the ExpressSet
			// comparison in SameContent.
			hash.AddExpressSet(relatedControlElements_5);
			hash.Add(relatingFlowElement_6);
			return hash.Inverse;
		} // ComputeContentHash

		/// <summary>
		/// Implements IIfcBase.AddOnTo. Returns an enumeration of the add-ons owned by this item.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
		    // This relationship owns no add-ons, so the sequence is always empty.
		    return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Implement IIfcBase
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn)
		{

			var hash = new Crc32();
			hash.AddDeepHash(Database, Name, addOns);
			hash.AddDeepHash(Database, Description, addOns);
			// The collection goes through AddDeepHashExpressSet, matching the DeepEqualsExpressSet
			// check in DeepEquals.
			hash.AddDeepHashExpressSet(Database, RelatedControlElements, addOns);
			hash.AddDeepHash(Database, RelatingFlowElement, addOns);

		    List<IfcId>? listIfc;
		    List<IfcId>? ownedIds = addOns != null && addOns.TryGetValue(IfcId, out listIfc) ? listIfc : null;
		    hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, ownedIds, addOns, true));

			return hash.Inverse;
		} // DeepHash

		/// <summary>
		/// Implement IIfcBase
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
		{
			if (item == null)
			{
				return false;
			}
			if (!(item is IfcRelFlowControlElements))
			{
				return false;
			}
			IfcRelFlowControlElements other = (IfcRelFlowControlElements)item;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns))
			{
				return false;
			}
			// The collection is compared with the set variant, across both databases and their
			// add-on maps.
			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, RelatedControlElements, thisAddOns, other.Database, other.RelatedControlElements, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, RelatingFlowElement, thisAddOns, other.Database, other.RelatingFlowElement, itemAddOns))
			{
				return false;
			}


		    List<IfcId>? listIfc, itemListIfc;
		    List<IfcId>? ownedIds = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out listIfc) ? listIfc : null;
		    // The other object's add-ons are looked up by its own id in its own map; a missing map
		    // or entry yields null for the set comparison.
		    List<IfcId>? itemOwnedIds = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out itemListIfc) ? itemListIfc : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, ownedIds, thisAddOns
					, other.Database, itemOwnedIds, itemAddOns, true);
		} // DeepEquals

	} // IfcRelFlowControlElements
} // NotIfc.Ifc4x3Add2
