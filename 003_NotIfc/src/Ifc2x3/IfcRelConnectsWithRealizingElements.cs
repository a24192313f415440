/*
 * Models a relationship that connects a relating element to a related element through a set of
 * realizing elements and an optional connection type, stored in an IfcDatabase. The public
 * constructor computes a CRC32 content hash over attributes 3 to 9, builds the object through the
 * private constructor, then calls AddToDatabase. Spawn, the string parser, AddCopyTo and
 * RespawnRelationship all create instances through that public constructor. ToString writes the
 * entity as a STEP line. SameData and SameContent give an exact comparison, and DeepHash and
 * DeepEquals give a comparison that follows referenced objects and their add-ons.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
	/// <summary>
	/// The base class holds the global id, owner history, name, description, connection geometry,
	/// relating and related elements, and the content hash; this class adds the last two
	/// attributes.
	/// </summary>
	public sealed class IfcRelConnectsWithRealizingElements : IfcRelConnectsElements
	{
		/// <summary>
		/// Hashed, compared and deep-compared through the ExpressSet helpers, not through plain
		/// equality.
		/// </summary>
		public readonly Entry<ReadOnlyCollection<IfcId>> RealizingElements;
		/// <summary>
		/// Written through SelectToIfcString with the database, not through plain ToIfcString.
		/// </summary>
		public readonly Entry<IfcId> ConnectionType;

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcRelConnectsWithRealizingElements;
		}

		/// <summary>
		/// GlobalId and OwnerHistory are not passed to ComputeContentHash, so two objects that
		/// differ only in those two attributes get the same content hash.
		/// </summary>
		public IfcRelConnectsWithRealizingElements(
			IfcDatabase database,
			IfcId id,
			QGuid globalId_1,
			Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> connectionGeometry_5,
			Entry<IfcId> relatingElement_6,
			Entry<IfcId> relatedElement_7,
			Entry<ReadOnlyCollection<IfcId>> realizingElements_8,
			Entry<IfcId> connectionType_9
			) : this(
				database,
				id,
				globalId_1,
				ownerHistory_2,
				name_3,
				description_4,
				connectionGeometry_5,
				relatingElement_6,
				relatedElement_7,
				realizingElements_8,
				connectionType_9,
			ComputeContentHash(
				name_3,
				description_4,
				connectionGeometry_5,
				relatingElement_6,
				relatedElement_7,
				realizingElements_8,
				connectionType_9
			))
		{
			// Runs only after the private constructor has assigned RealizingElements and
			// ConnectionType, so the object is fully populated when AddToDatabase is called.
			AddToDatabase();
		}

        /// <summary>
        /// Takes an already computed hash and only assigns the two fields this class adds, so it
        /// never calls AddToDatabase itself.
        /// </summary>
        private IfcRelConnectsWithRealizingElements(
			IfcDatabase database,
			IfcId id,
			QGuid globalId_1,
			Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> connectionGeometry_5,
			Entry<IfcId> relatingElement_6,
			Entry<IfcId> relatedElement_7,
			Entry<ReadOnlyCollection<IfcId>> realizingElements_8,
			Entry<IfcId> connectionType_9,
			uint contentHash
			) : base(
				database,
				id,
				globalId_1,
				ownerHistory_2,
				name_3,
				description_4,
				connectionGeometry_5,
				relatingElement_6,
				relatedElement_7,
				contentHash
				)
        {
			RealizingElements = realizingElements_8;
			ConnectionType = connectionType_9;
		}

		/// <summary>
		/// Allocates the id as MaxIfcId() + 1; for example, if the highest id in the database is
		/// 41, the new object gets 42.
		/// </summary>
		public static IfcRelConnectsWithRealizingElements Spawn(
			IfcDatabase db,
			QGuid globalId_1,
			Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> connectionGeometry_5,
			Entry<IfcId> relatingElement_6,
			Entry<IfcId> relatedElement_7,
			Entry<ReadOnlyCollection<IfcId>> realizingElements_8,
			Entry<IfcId> connectionType_9
			)
        {
			// Rejects a global id that the database already maps to an IfcId, which keeps each
			// guid at most once for objects created through this path.
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new Exception("IfcRelConnectsWithRealizingElements.Spawn : database already contains guid " + globalId_1.IfcGuid);

			return new IfcRelConnectsWithRealizingElements(
				db,
				new IfcId( db.MaxIfcId() + 1 ),
				globalId_1,
				ownerHistory_2,
				name_3,
				description_4,
				connectionGeometry_5,
				relatingElement_6,
				relatedElement_7,
				realizingElements_8,
				connectionType_9
				);
		}

		/// <summary>
		/// Reads attributes by position from data, starting at index 1; index 0 is never read
		/// because the global id arrives as its own argument. A missing position is read as "$", so
		/// a list of 5 strings reads indices 5 to 8 as "$". When an attribute fails to parse, the
		/// method logs an error, clears success and substitutes a null entry, then carries on with
		/// the next one.
		/// </summary>
		public static (bool, IfcBase) TryRelConnectsWithRealizingElementsFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool success = true;

			string text;

			text = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> ownerHistory_2))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcRelConnectsWithRealizingElements " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			text = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> name_3))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcRelConnectsWithRealizingElements " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			text = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> description_4))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcRelConnectsWithRealizingElements " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			text = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> connectionGeometry_5))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcRelConnectsWithRealizingElements " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
				connectionGeometry_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			text = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> relatingElement_6))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcRelConnectsWithRealizingElements " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
				relatingElement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			text = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> relatedElement_7))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcRelConnectsWithRealizingElements " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
				relatedElement_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			text = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(text, out Entry<ReadOnlyCollection<IfcId>> realizingElements_8))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcRelConnectsWithRealizingElements " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + text);
				// Substitutes an empty collection instead of a null Value, so code that enumerates
				// RealizingElements.Value without a null check still works.
				realizingElements_8 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}

			text = 8 < data.Count ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> connectionType_9))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcRelConnectsWithRealizingElements " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
				connectionType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}


			// Builds and returns the object even when success is false, so the caller receives a
			// constructed object in both outcomes.
			return (success, new IfcRelConnectsWithRealizingElements(
				database,
				id,
				globalId_1,
				ownerHistory_2,
				name_3,
				description_4,
				connectionGeometry_5,
				relatingElement_6,
				relatedElement_7,
				realizingElements_8,
				connectionType_9
				));
		}

		/// <summary>
		/// Emits the attributes in the same positional order that the parser reads them. Name,
		/// Description and ConnectionType are rendered with the database, and the other attributes
		/// are rendered on their own.
		/// </summary>
		public override System.String ToString()
		{
			return
				ImportIO.ToIfcString(IfcId) + "= IFCRELCONNECTSWITHREALIZINGELEMENTS("
				+ global::ImportIO.ToIfcString(GlobalId) + ","
				+ ImportIO.ToIfcString(OwnerHistory) + ","
				+ ImportIO.SelectToIfcString(Name, Database) + ","
				+ ImportIO.SelectToIfcString(Description, Database) + ","
				+ ImportIO.ToIfcString(ConnectionGeometry) + ","
				+ ImportIO.ToIfcString(RelatingElement) + ","
				+ ImportIO.ToIfcString(RelatedElement) + ","
				+ ImportIO.ToIfcString(RealizingElements) + ","
				+ ImportIO.SelectToIfcString(ConnectionType, Database) + ");"
				;
		}

        /// <summary>
        /// Returns RelatingElement.Value without consulting its Data flag.
        /// </summary>
        public override IfcId GetRelatingObjectId()
        {
			return RelatingElement.Value;
        }

        /// <summary>
        /// Yields either nothing or a single id, and only when RelatedElement holds a set, non-null
        /// value.
        /// </summary>
        public override IEnumerable<IfcId> GetRelatedObjectIds()
        {
			if (RelatedElement.Data == DataEntry.Value && !RelatedElement.Value.IsNull)
				yield return RelatedElement.Value;
        }

        /// <summary>
        /// Yields the base class ids first, then every non-null realizing element, then the
        /// connection type when it is set and non-null.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach(var id in base.ReferencedIfcIds())
				yield return id;

			if (RealizingElements.Data == DataEntry.Value && null != RealizingElements.Value)
				foreach (var id in RealizingElements.Value.Where(id => !id.IsNull))
					yield return id;

			if (ConnectionType.Data == DataEntry.Value && !ConnectionType.Value.IsNull)
				yield return ConnectionType.Value;
		}

		/// <summary>
		/// Maps each id-bearing attribute through map. GlobalId is copied unchanged. The new object
		/// is built in other through the public constructor, so its hash is recomputed, and nothing
		/// is returned.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var id = IfcId.IfcIdCopy(map);
			var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			var name_3 = Name.IfcIdCopy(map);
			var description_4 = Description.IfcIdCopy(map);
			var connectionGeometry_5 = ConnectionGeometry.IfcIdCopy(map);
			var relatingElement_6 = RelatingElement.IfcIdCopy(map);
			var relatedElement_7 = RelatedElement.IfcIdCopy(map);
			var realizingElements_8 = RealizingElements.IfcIdCopy(map);
			var connectionType_9 = ConnectionType.IfcIdCopy(map);
			_ = new IfcRelConnectsWithRealizingElements(
				other,
				id,
				GlobalId,
				ownerHistory_2,
				name_3,
				description_4,
				connectionGeometry_5,
				relatingElement_6,
				relatedElement_7,
				realizingElements_8,
				connectionType_9
				);
		}

		/// <summary>
		/// Returns null when no referenced id is in deprecations. It returns IfcId.Null after
		/// removing this object when the relating or related element is unset, null or deprecated.
		/// Otherwise it removes this object and returns the id of a rebuilt replacement.
		/// </summary>
		public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
		{
			bool changed = false;

			var connectionGeometry_5 = ConnectionGeometry;
			// Only marks the change here; if a later check removes the whole relationship, this
			// cleared geometry is discarded.
			if( ConnectionGeometry.Data == DataEntry.Value && deprecations.Contains(ConnectionGeometry.Value))
			{
				changed = true;
				// The attribute is turned into an unset entry.
				connectionGeometry_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			// A relationship cannot stand without its relating element, so an unset, null or
			// deprecated value removes it outright instead of clearing the attribute.
			if (RelatingElement.Data != DataEntry.Value || RelatingElement.Value.IsNull || deprecations.Contains(RelatingElement.Value))
			{
				Database.RemoveObject(IfcId);
				return IfcId.Null;
			}

			if (RelatedElement.Data != DataEntry.Value || RelatedElement.Value.IsNull || deprecations.Contains(RelatedElement.Value))
			{
				Database.RemoveObject(IfcId);
				return IfcId.Null;
			}

			var realizingElements_8 = RealizingElements;
			// Filters only when at least one id is deprecated, and the filter also drops null ids.
			// For example, {#5, #7, #9} with #7 deprecated becomes {#5, #9}. The entry keeps Data
			// as Value even if the filtered set ends up empty.
			if (RealizingElements.Data == DataEntry.Value && RealizingElements.Value.Any(id => deprecations.Contains(id) ))
			{
				realizingElements_8 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(RealizingElements.Value.Where(id => !id.IsNull && !deprecations.Contains(id)).ToArray()));
				changed = true;
			}

			var connectionType_9 = ConnectionType;
			if (ConnectionType.Data == DataEntry.Value && deprecations.Contains(ConnectionType.Value))
			{
				changed = true;
				connectionType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			if (!changed)
				return null;

			// Removes the old object before building the replacement. The replacement keeps
			// GlobalId, OwnerHistory, Name, Description, RelatingElement and RelatedElement
			// unchanged.
			Database.RemoveObject(IfcId);

			return new IfcRelConnectsWithRealizingElements(
				Database,
				new IfcId( Database.MaxIfcId() + 1 ),
				GlobalId,
				OwnerHistory,
				Name,
				Description,
				connectionGeometry_5,
				RelatingElement,
				RelatedElement,
				realizingElements_8,
				connectionType_9
				).IfcId;
		}


		/// <summary>
		/// Adds GlobalId and OwnerHistory equality on top of SameContent, so it compares every
		/// attribute.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item is IfcRelConnectsWithRealizingElements that &&
				 GlobalId == that.GlobalId &&
				 OwnerHistory == that.OwnerHistory
				)
				return SameContent(that);
			return false;
		}

		/// <summary>
		/// Checks the same seven attributes that ComputeContentHash covers, which keeps equal
		/// content consistent with an equal hash. If an attribute is added to one of these methods,
		/// it must be added to the other as well.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item is IfcRelConnectsWithRealizingElements that &&
				 Name == that.Name &&
				 Description == that.Description &&
				 ConnectionGeometry == that.ConnectionGeometry &&
				 RelatingElement == that.RelatingElement &&
				 RelatedElement == that.RelatedElement &&
				 RealizingElements.ContentEqualsExpressSet(that.RealizingElements) &&
				 ConnectionType == that.ConnectionType
				)
				return true;
			return false;
		}

		/// <summary>
		/// Feeds attributes 3 to 9 into a CRC32 in declaration order and returns Inverse. The
		/// realizing set goes through AddExpressSet, matching the ContentEqualsExpressSet check in
		/// SameContent.
		/// </summary>
		private static uint ComputeContentHash(
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> connectionGeometry_5,
			Entry<IfcId> relatingElement_6,
			Entry<IfcId> relatedElement_7,
			Entry<ReadOnlyCollection<IfcId>> realizingElements_8,
			Entry<IfcId> connectionType_9
			)
		{
			var crc32 = new Crc32();
			crc32.Add(name_3);
			crc32.Add(description_4);
			crc32.Add(connectionGeometry_5);
			crc32.Add(relatingElement_6);
			crc32.Add(relatedElement_7);
			crc32.AddExpressSet(realizingElements_8);
			crc32.Add(connectionType_9);
			return crc32.Inverse;
		}


		#region DeepCompare
  		/// <summary>
  		/// Yields no ids, so this relationship is not registered as an add-on of any other object.
  		/// </summary>
  		public override IEnumerable<IfcId> AddOnTo()
        {
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Hashes each attribute through the database so that the referenced objects contribute to
		/// the hash. It then hashes the add-on list stored under this object's IfcId.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var Result = new Crc32();
			Result.AddDeepHash(Database, Name, addOns);
			Result.AddDeepHash(Database, Description, addOns);
			Result.AddDeepHash(Database, ConnectionGeometry, addOns);
			Result.AddDeepHash(Database, RelatingElement, addOns);
			Result.AddDeepHash(Database, RelatedElement, addOns);
			Result.AddDeepHashExpressSet(Database, RealizingElements, addOns);
			Result.AddDeepHash(Database, ConnectionType, addOns);
			// Uses null when addOns is null or holds no entry for this IfcId.
			var myAddOns = (null != addOns && addOns.TryGetValue(IfcId, out var ao)) ? ao : null;
			Result.Add(Database.DeepHashExpressSet(myAddOns, addOns, true));
			return Result.Inverse;
		}

		/// <summary>
		/// Checks attributes in the same order that DeepHash hashes them and returns false at the
		/// first mismatch. Add-ons are compared last.
		/// </summary>
		public override bool DeepEquals(
		Dictionary<IfcId, List<IfcId>> thisAddOns,
		IIfcBase item,
		Dictionary<IfcId, List<IfcId>> itemAddOns,
		bool callAsAddOn)
		{
			if (item == null)
				return false;

			if (!(item is IfcRelConnectsWithRealizingElements that))
				return false;

			if (!Database.DeepEquals(Name, thisAddOns, that.Database, that.Name, itemAddOns))
				return false;
			if (!Database.DeepEquals(Description, thisAddOns, that.Database, that.Description, itemAddOns))
				return false;
			if (!Database.DeepEquals(ConnectionGeometry, thisAddOns, that.Database, that.ConnectionGeometry, itemAddOns))
				return false;
			if (!Database.DeepEquals(RelatingElement, thisAddOns, that.Database, that.RelatingElement, itemAddOns))
				return false;
			if (!Database.DeepEquals(RelatedElement, thisAddOns, that.Database, that.RelatedElement, itemAddOns))
				return false;
			if (!Database.DeepEqualsExpressSet(RealizingElements, thisAddOns, that.Database, that.RealizingElements, itemAddOns))
				return false;
			if (!Database.DeepEquals(ConnectionType, thisAddOns, that.Database, that.ConnectionType, itemAddOns))
				return false;

			// Each side looks up its own add-ons under its own IfcId in its own dictionary, so the
			// two objects may have different ids.
			var myAddOns = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var ao)) ? ao : null;
			var yourAddOns = (itemAddOns != null && itemAddOns.TryGetValue(that.IfcId, out var ao2)) ? ao2 : null;
			return Database.DeepEqualsExpressSet(myAddOns, thisAddOns, that.Database, yourAddOns, itemAddOns, true);
		}
		#endregion DeepCompare
	}
}
