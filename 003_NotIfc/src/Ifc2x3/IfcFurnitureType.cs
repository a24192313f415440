/*
 * Models a furniture type entity in an IfcDatabase; it adds an assembly-place enum to the fields
 * it passes to IfcFurnishingElementType. The public constructor hashes the eight content fields
 * and registers the entity, and Spawn adds an entity under a new id. The import routine parses
 * positions 1 to 9 of a string list, and ToString writes them back in the same order. AddCopyTo
 * rebuilds the entity in another database with remapped ids. The comparison methods treat the
 * property-set collection as a set, and they compare the enum by value because it refers to no
 * other entity.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Collections;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

namespace NotIfc.Ifc2x3
{
	public sealed class IfcFurnitureType : IfcFurnishingElementType
	{
		/// <summary>
		/// Set once in the private constructor. It holds an enum rather than an id, so AddCopyTo
		/// carries it over unchanged and both hashes add it as bytes.
		/// </summary>
		public readonly Entry<IfcAssemblyPlaceEnum> AssemblyPlace; 

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcFurnitureType;
		}

		/// <summary>
		/// AssemblyPlace is assigned in the private constructor's body. Because AddToDatabase runs
		/// only after that chained call returns, the field is already set when the entity is
		/// registered. GlobalId and owner history are left out of the hash.
		/// </summary>
		public IfcFurnitureType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcAssemblyPlaceEnum> assemblyPlace_10)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, assemblyPlace_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, assemblyPlace_10))
		{
			AddToDatabase();
			
		}

		private IfcFurnitureType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcAssemblyPlaceEnum> assemblyPlace_10, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			AssemblyPlace = assemblyPlace_10;
		}

		/// <summary>
		/// Rejects a GUID that db already maps. Otherwise the id is one past the current maximum,
		/// so 41 gives 42.
		/// </summary>
		public static IfcFurnitureType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcAssemblyPlaceEnum> assemblyPlace_10)
		{
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new Exception("IfcFurnitureType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcFurnitureType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, assemblyPlace_10);
		}

		/// <summary>
		/// Reads each position in turn and reads a missing one as "$". A field that fails to parse
		/// is logged, marks the result as failed and gets a null fallback, and parsing goes on. The
		/// entity is still built and registered.
		/// </summary>
		public static (bool, IfcBase) TryFurnitureTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			var success = true;
			var ifcString = data.Count > 1 ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> ownerHistory_2))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcFurnitureType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			ifcString = data.Count > 2 ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> name_3))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcFurnitureType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString);
				name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			ifcString = data.Count > 3 ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> description_4))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcFurnitureType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString);
				description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			ifcString = data.Count > 4 ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> applicableOccurrence_5))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcFurnitureType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString);
				applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			// When a collection fails to parse, the null entry carries
			// ImportIO.EmptyIfcIdCollection instead of a null id.
			ifcString = data.Count > 5 ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(ifcString, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcFurnitureType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + ifcString);
				hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}

			ifcString = data.Count > 6 ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(ifcString, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcFurnitureType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + ifcString);
				representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}

			ifcString = data.Count > 7 ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> tag_8))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcFurnitureType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString);
				tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			ifcString = data.Count > 8 ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> elementType_9))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcFurnitureType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString);
				elementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			// When the enum fails to parse, the fallback carries IfcAssemblyPlaceEnum.NULL.
			ifcString = data.Count > 9 ? data[9] : "$";
			if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcAssemblyPlaceEnum> assemblyPlace_10))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcFurnitureType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcAssemblyPlaceEnum> from " + ifcString);
				assemblyPlace_10 = new Entry<IfcAssemblyPlaceEnum>(DataEntry.Null, IfcAssemblyPlaceEnum.NULL);
			}

			var retVal = new IfcFurnitureType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, assemblyPlace_10);
			return (success, retVal);
		}
		
		/// <summary>
		/// The field order here must match the parse positions 1 to 9. The two collections, owner
		/// history and AssemblyPlace are written without the database, and the other references go
		/// through SelectToIfcString.
		/// </summary>
		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= IFCFURNITURETYPE(" + 
				global::ImportIO.ToIfcString(GlobalId) + "," + 
				ImportIO.ToIfcString(OwnerHistory) + "," + 
				ImportIO.SelectToIfcString(Name, Database) + "," + 
				ImportIO.SelectToIfcString(Description, Database) + "," + 
				ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," + 
				ImportIO.ToIfcString(HasPropertySets) + "," + 
				ImportIO.ToIfcString(RepresentationMaps) + "," + 
				ImportIO.SelectToIfcString(Tag, Database) + "," + 
				ImportIO.SelectToIfcString(ElementType, Database) + "," + 
				ImportIO.ToIfcString(AssemblyPlace) + ");";
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// The copies are made in a different order from the constructor's arguments, and each
		/// named variable goes into its own slot. AssemblyPlace holds no id, so it is passed
		/// through unmapped, and GlobalId is kept.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var copyIfcId = IfcId.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> copyHasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> copyRepresentationMaps_7 = RepresentationMaps.IfcIdCopy(map);
			Entry<IfcId> copyName_3 = Name.IfcIdCopy(map);
			Entry<IfcId> copyDescription_4 = Description.IfcIdCopy(map);
			Entry<IfcId> copyTag_8 = Tag.IfcIdCopy(map);
			Entry<IfcId> copyElementType_9 = ElementType.IfcIdCopy(map);
			Entry<IfcId> copyOwnerHistory_2 = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> copyApplicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
			new IfcFurnitureType(other, copyIfcId, GlobalId, copyOwnerHistory_2, copyName_3, copyDescription_4, copyApplicableOccurrence_5, copyHasPropertySets_6, copyRepresentationMaps_7, copyTag_8, copyElementType_9, AssemblyPlace);
		}

		public override bool SameData(IIfcBase item)
		{
			if (item == null)
				return false;
			var other = item as IfcFurnitureType;
			if ((other == null) || GlobalId != other.GlobalId || OwnerHistory != other.OwnerHistory)
				return false;
			return SameContent(other);
		}

		/// <summary>
		/// HasPropertySets is compared with ContentEqualsExpressSet and RepresentationMaps with
		/// ContentEquals. ComputeContentHash mirrors this with AddExpressSet and Add, so a change
		/// to one comparer needs the matching change in the hash.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item == null)
				return false;
			var other = item as IfcFurnitureType;
			if ((other == null) || Name != other.Name || Description != other.Description || ApplicableOccurrence != other.ApplicableOccurrence || !HasPropertySets.ContentEqualsExpressSet(other.HasPropertySets) || !RepresentationMaps.ContentEquals(other.RepresentationMaps) || Tag != other.Tag || ElementType != other.ElementType || AssemblyPlace != other.AssemblyPlace)
				return false;
			return true;
		}

		/// <summary>
		/// Feeds the content fields into a CRC-32 in parameter order and returns its Inverse, in
		/// step with SameContent.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcAssemblyPlaceEnum> assemblyPlace_10)
		{
			var retVal = new Crc32();
			retVal.Add(name_3);
			retVal.Add(description_4);
			retVal.Add(applicableOccurrence_5);
			retVal.AddExpressSet(hasPropertySets_6);
			retVal.Add(representationMaps_7);
			retVal.Add(tag_8);
			retVal.Add(elementType_9);
			// Adds the data tag first and adds the enum value only when the tag is Value. As a
			// result, two null entries hash alike whatever enum value they carry.
			retVal.Add((byte)assemblyPlace_10.Data);
			if (assemblyPlace_10.Data == DataEntry.Value)
				retVal.Add((byte)assemblyPlace_10.Value);
			return retVal.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Follows each reference into the database, treating HasPropertySets as a set. It then
		/// hashes the enum and finally the add-ons listed under this id, with a null list when
		/// there are none.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var retVal = new Crc32();
			retVal.AddDeepHash(Database, Name, addOns);
			retVal.AddDeepHash(Database, Description, addOns);
			retVal.AddDeepHash(Database, ApplicableOccurrence, addOns);
			retVal.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
			retVal.AddDeepHash(Database, RepresentationMaps, addOns);
			retVal.AddDeepHash(Database, Tag, addOns);
			retVal.AddDeepHash(Database, ElementType, addOns);
			// Uses the same tag-then-value scheme as ComputeContentHash.
			retVal.Add((byte)AssemblyPlace.Data);
			if (AssemblyPlace.Data == DataEntry.Value)
				retVal.Add((byte)AssemblyPlace.Value);
			var addOnsToThis = (addOns != null && addOns.TryGetValue(IfcId, out var ns)) ? ns : (List<IfcId>)null;
			retVal.Add(Database.DeepHashExpressSet(addOnsToThis, addOns, true));
			return retVal.Inverse;
		}

		/// <summary>
		/// Checks fields in declaration order and stops at the first mismatch. The add-on lists
		/// come last, each taken from its own map under its own id.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
				return false;
			var other = item as IfcFurnitureType;
			if (other == null)
				return false;
			if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns))
				return false;
			if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns))
				return false;
			if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns))
				return false;
			if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns))
				return false;
			if (!Database.DeepEquals(RepresentationMaps, thisAddOns, other.Database, other.RepresentationMaps, itemAddOns))
				return false;
			if (!Database.DeepEquals(Tag, thisAddOns, other.Database, other.Tag, itemAddOns))
				return false;
			if (!Database.DeepEquals(ElementType, thisAddOns, other.Database, other.ElementType, itemAddOns))
				return false;
			// Compared directly, since the enum needs no lookup in either database.
			if (AssemblyPlace != other.AssemblyPlace)
				return false;
			var addOnsToThis = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var ns)) ? ns : (List<IfcId>)null;
			var addOnsToOther = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var oth)) ? oth : (List<IfcId>)null;
			return Database.DeepEqualsExpressSet(addOnsToThis, thisAddOns, other.Database, addOnsToOther, itemAddOns, true);
		}
	}
}
