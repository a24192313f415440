/*
 * Models a furniture element type that has a global id and nine positional attributes, two of
 * which are id collections, and registers each instance in an IfcDatabase when the public
 * constructor runs. Spawn rejects a global id the database already holds, while the import parser
 * turns tokens 1 to 8 into typed entries and falls back to null entries when parsing fails. The
 * property set collection is handled with the set-specific helpers everywhere: in the content
 * hash, SameContent, DeepHash and DeepEquals. The representation maps use the plain helpers, and
 * each hash routine is paired with the comparison of the same kind. SameData adds the global id
 * and owner history on top of the content comparison.
 */
namespace NotIfc.Ifc2x3
{
	// ReSharper disable once RedundantNameQualifier

	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Linq;

	public sealed class IfcSystemFurnitureElementType : IfcFurnishingElementType
	{
		#region virtual implementations of IIfcBase related functionality
		/// <inheritdoc />
		public override IfcClassId ClassId() => IfcClassId.IfcSystemFurnitureElementType;
		#endregion

		#region Constructors
		/// <summary>
		/// Computes the content hash from the seven content attributes and then adds the instance
		/// to the database, so every construction registers it.
		/// </summary>
		public IfcSystemFurnitureElementType(
				IfcDatabase /*!*/ database,
				IfcId /**/ id,
				Obtevia.QGuid globalId_1,
				Entry<IfcId> ownerHistory_2,
				Entry<IfcId /*IfcLabel*/> name_3,
				Entry<IfcId /*IfcText*/> description_4,
				Entry<IfcId /*IfcLabel*/> applicableOccurrence_5,
				Entry<ReadOnlyCollection<IfcId /*IfcPropertySetDefinition*/>> hasPropertySets_6,
				Entry<ReadOnlyCollection<IfcId /*IfcRepresentationMap*/>> representationMaps_7,
				Entry<IfcId /*IfcLabel*/> tag_8,
				Entry<IfcId /*IfcLabel*/> elementType_9)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9))
		{
			AddToDatabase();
			// Creation invariant comes here:
		}

		/// <summary>
		/// Constructor that takes a precomputed content hash (to boost performance).
		/// </summary>
		private IfcSystemFurnitureElementType(
				IfcDatabase /*!*/ database,
				IfcId /**/ id,
				Obtevia.QGuid globalId_1,
				Entry<IfcId> ownerHistory_2,
				Entry<IfcId /*IfcLabel*/> name_3,
				Entry<IfcId /*IfcText*/> description_4,
				Entry<IfcId /*IfcLabel*/> applicableOccurrence_5,
				Entry<ReadOnlyCollection<IfcId /*IfcPropertySetDefinition*/>> hasPropertySets_6,
				Entry<ReadOnlyCollection<IfcId /*IfcRepresentationMap*/>> representationMaps_7,
				Entry<IfcId /*IfcLabel*/> tag_8,
				Entry<IfcId /*IfcLabel*/> elementType_9,
				uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
		}

		#endregion

		/// <summary>
		/// A global id already present in the database throws. Otherwise a new instance is created
		/// with an id one past the current maximum.
		/// </summary>
		public static IfcSystemFurnitureElementType Spawn(
			IfcDatabase /*!*/ db,
			Obtevia.QGuid globalId_1,
			Entry<IfcId> ownerHistory_2,
			Entry<IfcId /*IfcLabel*/> name_3,
			Entry<IfcId /*IfcText*/> description_4,
			Entry<IfcId /*IfcLabel*/> applicableOccurrence_5,
			Entry<ReadOnlyCollection<IfcId /*IfcPropertySetDefinition*/>> hasPropertySets_6,
			Entry<ReadOnlyCollection<IfcId /*IfcRepresentationMap*/>> representationMaps_7,
			Entry<IfcId /*IfcLabel*/> tag_8,
			Entry<IfcId /*IfcLabel*/> elementType_9)
		{
			if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception($"{nameof(IfcSystemFurnitureElementType)}.{nameof(Spawn)} : database already contains guid " + globalId_1.IfcGuid);
			
			// ID valid for *new* IfcRoots is MaxID() + 1
			var e = new IfcSystemFurnitureElementType (db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9);
			// Registration has already happened in the public constructor.
			return e;
		}

		/// <summary>
		/// Token 0 is not read here because the global id arrives already parsed. Tokens 1 to 8 map
		/// in order to owner history, name, description, applicable occurrence, property sets,
		/// representation maps, tag and element type.
		/// </summary>
		public static (bool, IfcBase) TrySystemFurnitureElementTypeFromIfcString(
			IfcDatabase /*???*/ database,
			IfcId /**/ id,
			Obtevia.QGuid globalId_1,
			List<string> data)
		{
			var result = true;

			string token;
			
			Entry<IfcId> ownerHistory_2;
			// A missing token is read as '$', the null token, so a list with only five entries
			// leaves the last four attributes null.
			token = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(token, out ownerHistory_2))
			{
				result = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcSystemFurnitureElementType)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<{nameof(IfcId)}> from {token}");
				// A failed attribute is logged, replaced by a null entry and marks the result
				// false. Parsing continues, so every bad attribute gets its own message.
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); 
			}
			Entry<IfcId /*IfcLabel*/> name_3;
			token = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(token, out name_3))
			{
				result = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcSystemFurnitureElementType)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<{nameof(IfcId)}> from {token}");
				name_3 = new Entry<IfcId /*IfcLabel*/>(DataEntry.Null, IfcId.Null); 
			}
			Entry<IfcId /*IfcText*/> description_4;
			token = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(token, out description_4))
			{
				result = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcSystemFurnitureElementType)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<{nameof(IfcId)}> from {token}");
				description_4 = new Entry<IfcId /*IfcText*/>(DataEntry.Null, IfcId.Null); 
			}
			Entry<IfcId /*IfcLabel*/> applicableOccurrence_5;
			token = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(token, out applicableOccurrence_5))
			{
				result = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcSystemFurnitureElementType)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<{nameof(IfcId)}> from {token}");
				applicableOccurrence_5 = new Entry<IfcId /*IfcLabel*/>(DataEntry.Null, IfcId.Null); 
			}
			Entry<ReadOnlyCollection<IfcId /*IfcPropertySetDefinition*/>> hasPropertySets_6;
			token = 5 < data.Count ? data[5] : "$";
			// Collection tokens are parsed into a read-only id collection inside an entry.
			if (!ImportIO.TryFromIfcString(token, out hasPropertySets_6))
			{
				result = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcSystemFurnitureElementType)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<{nameof(IfcId)}>> from {token}");
				// The fallback for a collection is a null entry that wraps the shared empty
				// collection rather than a null reference, so later code that enumerates it still
				// works.
				hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId /*IfcPropertySetDefinition*/>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); 
			}
			Entry<ReadOnlyCollection<IfcId /*IfcRepresentationMap*/>> representationMaps_7;
			token = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(token, out representationMaps_7))
			{
				result = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcSystemFurnitureElementType)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<{nameof(IfcId)}>> from {token}");
				representationMaps_7 = new Entry<ReadOnlyCollection<IfcId /*IfcRepresentationMap*/>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); 
			}
			Entry<IfcId /*IfcLabel*/> tag_8;
			token = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(token, out tag_8))
			{
				result = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcSystemFurnitureElementType)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<{nameof(IfcId)}> from {token}");
				tag_8 = new Entry<IfcId /*IfcLabel*/>(DataEntry.Null, IfcId.Null); 
			}
			Entry<IfcId /*IfcLabel*/> elementType_9;
			token = 8 < data.Count ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(token, out elementType_9))
			{
				result = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcSystemFurnitureElementType)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<{nameof(IfcId)}> from {token}");
				elementType_9 = new Entry<IfcId /*IfcLabel*/>(DataEntry.Null, IfcId.Null); 
			}

			// An instance is built and registered even when parsing failed, so the flag is the
			// only sign of a bad record.
			return (result, new IfcSystemFurnitureElementType(
				database,
				id,
				globalId_1, 
				ownerHistory_2, 
				name_3, 
				description_4, 
				applicableOccurrence_5, 
				hasPropertySets_6, 
				representationMaps_7, 
				tag_8, 
				elementType_9));
		}

		#region Output
		/// <inheritdoc />
		public override string ToString()
		{
			// The owner history and the two collections are written with the plain writer. The
			// label-like attributes go through the select writer with the database, and the order
			// matches the one the parser reads.
			return $"{ImportIO.ToIfcString(IfcId)}= IFCSYSTEMFURNITUREELEMENTTYPE("
				+GlobalId.ToIfcString()+","
				+ImportIO.ToIfcString(OwnerHistory)+","
				+ImportIO.SelectToIfcString(Name, Database)+","
				+ImportIO.SelectToIfcString(Description, Database)+","
				+ImportIO.SelectToIfcString(ApplicableOccurrence, Database)+","
				+ImportIO.ToIfcString(HasPropertySets)+","
				+ImportIO.ToIfcString(RepresentationMaps)+","
				+ImportIO.SelectToIfcString(Tag, Database)+","
				+ImportIO.SelectToIfcString(ElementType, Database)+
				");";
		}
		#endregion

		#region Content Management and Copy Operation

		/// <summary>
		/// Returns a sequence that enumerates all IDs of <see cref="IfcRoot"/> instances referenced by a given instance.
		/// (Non-recursive; no duplicates).
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// This type adds no references of its own, so only the ids from the base are reported.
			foreach (var id in base.ReferencedIfcIds())
			{
				yield return id;
			}
			
		}

		/// <inheritdoc />
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Every id-valued attribute, including both collections, is translated through map.
			// The global id is carried over unchanged, and the public constructor registers the
			// copy in the other database.
			var ifcId = IfcId.IfcIdCopy(map);
			var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			var name_3 = Name.IfcIdCopy(map);
			var description_4 = Description.IfcIdCopy(map);
			var applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
			var hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
			var representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
			var tag_8 = Tag.IfcIdCopy(map);
			var elementType_9 = ElementType.IfcIdCopy(map);

			new IfcSystemFurnitureElementType(
				other,
				ifcId,
				GlobalId, 
				ownerHistory_2, 
				name_3, 
				description_4, 
				applicableOccurrence_5, 
				hasPropertySets_6, 
				representationMaps_7, 
				tag_8, 
				elementType_9);
		}
		/// <summary>
		/// Data equality also requires the same global id and owner history, then defers to
		/// SameContent.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item is IfcSystemFurnitureElementType c)
			{
				return GlobalId == c.GlobalId 
					&& OwnerHistory == c.OwnerHistory 
					&& SameContent(c);
			}

			return false;
		}

		/// <inheritdoc />
		public override bool SameContent(IIfcBase item)
		{
			if (item is IfcSystemFurnitureElementType fi)
			{
				// The property sets are compared with the set helper and the representation maps
				// with the plain one. These must match the helpers used in ComputeContentHash so
				// that instances that are equal by this test hash alike.
				return Name == fi.Name
				       && Description == fi.Description
				       && ApplicableOccurrence == fi.ApplicableOccurrence
				       && HasPropertySets.ContentEqualsExpressSet(fi.HasPropertySets)
				       && RepresentationMaps.ContentEquals(fi.RepresentationMaps)
				       && Tag == fi.Tag
				       && ElementType == fi.ElementType;
			}

			return false;
		}

		#endregion

		#region Private Implementation


		/// <summary>
		/// The global id and owner history are left out of the hash, so the hash follows the
		/// attributes that SameContent compares.
		/// </summary>
		private static uint ComputeContentHash(
			Entry<IfcId /*IfcLabel*/> name_3,
			Entry<IfcId /*IfcText*/> description_4,
			Entry<IfcId /*IfcLabel*/> applicableOccurrence_5,
			Entry<ReadOnlyCollection<IfcId /*IfcPropertySetDefinition*/>> hasPropertySets_6,
			Entry<ReadOnlyCollection<IfcId /*IfcRepresentationMap*/>> representationMaps_7,
			Entry<IfcId /*IfcLabel*/> tag_8,
			Entry<IfcId /*IfcLabel*/> elementType_9)
		{
			var h = new Obtevia.Crc32();

			h.Add(name_3);
			h.Add(description_4);
			h.Add(applicableOccurrence_5);
			// The set-specific add is used here to match the set comparison in SameContent.
			// Swapping it for the plain add could give equal content two different hashes.
			h.AddExpressSet(hasPropertySets_6);
			h.Add(representationMaps_7);
			h.Add(tag_8);
			h.Add(elementType_9);

			return h.Inverse;
		}
		#endregion

		/// <inheritdoc />
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

		/// <inheritdoc />
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var hash = new Obtevia.Crc32();

			hash.AddDeepHash(Database, Name, addOns);	
			hash.AddDeepHash(Database, Description, addOns);	
			hash.AddDeepHash(Database, ApplicableOccurrence, addOns);	
			// The property sets again use the set variant, mirroring the set comparison in
			// DeepEquals.
			hash.AddDeepHashExpressSet(Database, HasPropertySets, addOns);	
			hash.AddDeepHash(Database, RepresentationMaps, addOns);	
			hash.AddDeepHash(Database, Tag, addOns);	
			hash.AddDeepHash(Database, ElementType, addOns);	
			// The add-on ids recorded for this instance feed the hash last. They are null when
			// there is no map or no entry for this id.
			hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, 
				addOns != null && addOns.TryGetValue(this.IfcId, out var ifcIdsToMatch) ? ifcIdsToMatch : null, 
				addOns, true));
			return hash.Inverse;
		}

		/// <inheritdoc />
		public override bool DeepEquals(
			Dictionary<IfcId, List<IfcId>> thisAddOns,
			IIfcBase item,
			Dictionary<IfcId, List<IfcId>> itemAddOns,
			bool callAsAddOn)
		{
			if (item == null) return false;
			// A null item or one of another type is never deeply equal.
			if (!(item is IfcSystemFurnitureElementType input)) return false;

			

			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, input.Database, input.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, input.Database, input.Description, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, input.Database, input.ApplicableOccurrence, itemAddOns)) return false;
			// The comparison kinds match DeepHash attribute by attribute, so deeply equal
			// instances produce equal deep hashes.
			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, input.Database, input.HasPropertySets, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, input.Database, input.RepresentationMaps, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, input.Database, input.Tag, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, input.Database, input.ElementType, itemAddOns)) return false;
			// The add-on sets are compared last, each looked up in its own map by its own id.
			return SharedDeepComparison.DeepEqualsExpressSet(
				Database,
				thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var thisIds) ? thisIds : null,
				thisAddOns,
				input.Database,
				itemAddOns != null && itemAddOns.TryGetValue(input.IfcId, out var itemIds) ? itemIds : null,
				itemAddOns, true);
		}
	}
}
