/*
 * Represents a complex property entity that adds a usage name and a list of grouped sub-property
 * ids to the name and description kept by the IfcProperty base. The public constructor registers
 * an instance in its database at once. Spawn first probes the database for an equal instance and
 * reuses it, the import parser builds entities from positional attribute strings, and AddCopyTo
 * rebuilds an entity in another database through an id map. The content hash is fixed at
 * construction and has to agree with SameContent attribute by attribute. DeepHash and DeepEquals
 * go further, following referenced ids and per-id add-on lists across databases.
 */
using NotIfc;
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
#pragma warning disable 1591 // Suppresses the warning about missing XML documentation


namespace NotIfc.Ifc2x3
{
	/// <summary>
	/// All methods and properties of the Ifc class <see cref="IfcComplexProperty"/> are brought together in this class.
	/// </summary>
	public sealed class IfcComplexProperty : IfcProperty
	{
		/// <summary>
		/// Entry keeps a DataEntry state beside the id. ReferencedIfcIds reports this reference
		/// only when that state is Value and the id is not null.
		/// </summary>
		public readonly Entry<IfcId> UsageName;
		/// <summary>
		/// Hashed with AddExpressSet and compared with ContentEqualsExpressSet, so a change to how
		/// this list is compared has to be made in both places to keep equal objects hashing
		/// equally.
		/// </summary>
		public readonly Entry<ReadOnlyCollection<IfcId>> HasProperties;

		/// <summary>
		/// ClassId that identifies the class <see cref="IfcComplexProperty"/>.
		/// <para>This attribute allows comparison between the run time type of an <see cref="IIfcBase"/> object and the <see cref="IfcComplexProperty"/> class.</para>
		/// </summary>
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcComplexProperty;
		}

		/// <summary>
		/// Creates a <see cref="IfcComplexProperty"/>.
		/// <para>Use <see cref="Spawn"/> to create new non duplicate instances.</para>
		/// The constructor sets the content hash, but not the main feature hash (<see cref="IIfcBase.FeatureHash"/>).
		/// </summary>
		public IfcComplexProperty(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> usageName_3, Entry<ReadOnlyCollection<IfcId>> hasProperties_4)
			: this(database, id, name_1, description_2, usageName_3, hasProperties_4, ComputeContentHash(name_1, description_2, usageName_3, hasProperties_4))
		{
			// Only this public constructor registers the instance. The private one leaves that to
			// its caller, which lets Spawn build a detached probe with a null database.
			AddToDatabase();
		}

		/// <summary>
		/// Stores the fields and hands the precomputed hash to the base without registering
		/// anything.
		/// </summary>
		private IfcComplexProperty(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> usageName_3, Entry<ReadOnlyCollection<IfcId>> hasProperties_4, uint contentHash)
			: base(database, id, name_1, description_2, contentHash)
		{
			UsageName = usageName_3;
			HasProperties = hasProperties_4;
		}

		/// <summary>
		/// Creates a new object of <see cref="IfcComplexProperty"/> if no duplicate instance is already contained in the <paramref name="db"/>.
		/// The main feature hash (<see cref="IIfcBase.FeatureHash"/>) is not enough to exclude the possibility of object duplication.
		/// </summary>
		public static IfcComplexProperty Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> usageName_3, Entry<ReadOnlyCollection<IfcId>> hasProperties_4)
		{
			// The hash is computed once and shared by the probe object and by any new instance.
			var contentHash = ComputeContentHash(name_1, description_2, usageName_3, hasProperties_4);

			// Is a matching instance already in the database?
			var existingIds = db.ExistingIfcId(new IfcComplexProperty(null, IfcId.Null, name_1, description_2, usageName_3, hasProperties_4, contentHash));
			// A non-null result is taken as a match, and the smallest id wins: for example,
			// matches with ids 7 and 3 return entity 3, so repeated calls give back the same
			// object.
			if (existingIds != null)
				return (IfcComplexProperty)db.GetObject(new IfcId(existingIds.Min(x => x.Id)));

			// Otherwise add new instance
			var ifcComplexProperty = new IfcComplexProperty(db, new IfcId(db.MaxIfcId() + 1), name_1, description_2, usageName_3, hasProperties_4, contentHash);
			// The new id is one past the current maximum (121 when MaxIfcId returns 120). Because
			// this instance came from the private constructor, it is registered here explicitly.
			ifcComplexProperty.AddToDatabase();
			return ifcComplexProperty;
		}

		public static (bool success, IfcBase result) TryComplexPropertyFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
		{
			// See documentation of TryFromIfcString for details.
			var success = true;
			string str;
			// Attributes are read by position, and each missing position is parsed from "$", the
			// STEP unset marker. For example, two entries leave UsageName and HasProperties to be
			// parsed from "$".
			str = 0 < data.Count ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> name_1))
			{
				// A failed parse does not stop the import. Success turns false, a warning names
				// the entity id and the raw text, and the attribute falls back to a Null-state
				// entry so the object can still be built.
				success = false;
				Messages.Handle(Messages.Type.Warning, "IfcComplexProperty " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
				name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> description_2))
			{
				success = false;
				Messages.Handle(Messages.Type.Warning, "IfcComplexProperty " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
				description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> usageName_3))
			{
				success = false;
				Messages.Handle(Messages.Type.Warning, "IfcComplexProperty " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
				usageName_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<IfcId>> hasProperties_4))
			{
				success = false;
				Messages.Handle(Messages.Type.Warning, "IfcComplexProperty " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str);
				// The fallback list keeps the state at Null, so Value-state checks such as the one
				// in ReferencedIfcIds skip it.
				hasProperties_4 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}

			// The entity is built through the public constructor even when success is false, so a
			// partially parsed entity still lands in the database under the given id.
			return (success, new IfcComplexProperty(database, id, name_1, description_2, usageName_3, hasProperties_4));
		}

		public override string ToString()
		{
			// The three id attributes are written through SelectToIfcString with the database
			// passed in, and HasProperties as an id list, in the same order the parser reads them.
			return ImportIO.ToIfcString(IfcId) + "= IFCCOMPLEXPROPERTY("
				+ ImportIO.SelectToIfcString(Name, Database) + ","
				+ ImportIO.SelectToIfcString(Description, Database) + ","
				+ ImportIO.SelectToIfcString(UsageName, Database) + ","
				+ ImportIO.ToIfcString(HasProperties) + ");";
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Base-class references come first, then UsageName, then each non-null id in
			// HasProperties. Entries whose state is not Value contribute nothing.
			foreach (var id in base.ReferencedIfcIds())
				yield return id;

			if (UsageName.Data == DataEntry.Value && !UsageName.Value.IsNull)
				yield return UsageName.Value;
			if (HasProperties.Data == DataEntry.Value && HasProperties.Value != null)
			{
				foreach (var id in HasProperties.Value.Where(id => !id.IsNull))
					yield return id;
			}
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// The entity's own id and every reference are translated through map before the public
			// constructor registers the copy in other.
			var id = IfcId.IfcIdCopy(map);
			var name_1 = Name.IfcIdCopy(map);
			var description_2 = Description.IfcIdCopy(map);
			var usageName_3 = UsageName.IfcIdCopy(map);
			var hasProperties_4 = HasProperties.IfcIdCopy(map);
			new IfcComplexProperty(other, id, name_1, description_2, usageName_3, hasProperties_4);
		}

		public override bool SameData(IIfcBase item)
		{
			// No attribute lies outside the content, so data equality and content equality are the
			// same test here.
			return SameContent(item);
		}

		public override bool SameContent(IIfcBase item)
		{
			var obj = item as IfcComplexProperty;
			// The class is sealed, so the as cast alone ensures an exact type match.
			return obj != null &&
				Name == obj.Name &&
				Description == obj.Description &&
				UsageName == obj.UsageName &&
				HasProperties.ContentEqualsExpressSet(obj.HasProperties);
		}

		private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> usageName_3, Entry<ReadOnlyCollection<IfcId>> hasProperties_4)
		{
			// Attributes go into the CRC in constructor order, with the list going through
			// AddExpressSet to match the set comparison in SameContent.
			var crc = new Crc32();
			ImportIO.Add(crc, name_1);
			ImportIO.Add(crc, description_2);
			ImportIO.Add(crc, usageName_3);
			ImportExtensions.AddExpressSet(crc, hasProperties_4);
			return crc.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			// This entity attaches to no other entity as an add-on.
			return Enumerable.Empty<IfcId>();
		}

		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Crc32();
			// Unlike the content hash, each reference is followed through Database, so the result
			// depends on the referenced entities and their add-ons rather than on raw ids.
			crc.AddDeepHash(Database, Name, addOns);
			crc.AddDeepHash(Database, Description, addOns);
			crc.AddDeepHash(Database, UsageName, addOns);
			crc.AddDeepHashExpressSet(Database, HasProperties, addOns);

			// Add-ons stored under this id are hashed as a set last. When the dictionary is null
			// or has no entry for this id, null is passed instead.
			var thisItems = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> list) ? list : null;
			crc.Add(Database.DeepHashExpressSet(thisItems, addOns, true));

			return crc.Inverse;
		}

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
				return false;
			var obj = item as IfcComplexProperty;
			if (obj == null)
				return false;
			// Attributes are compared deeply across the two databases, each side with its own
			// add-on dictionary, and the comparison stops at the first mismatch.
			if (!Database.DeepEquals(Name, thisAddOns, obj.Database, obj.Name, itemAddOns))
				return false;
			if (!Database.DeepEquals(Description, thisAddOns, obj.Database, obj.Description, itemAddOns))
				return false;
			if (!Database.DeepEquals(UsageName, thisAddOns, obj.Database, obj.UsageName, itemAddOns))
				return false;
			if (!Database.DeepEqualsExpressSet(HasProperties, thisAddOns, obj.Database, obj.HasProperties, itemAddOns))
				return false;

			// Finally the two entities' add-on lists are compared as sets; either list may be null
			// when no entry exists.
			var thisItems = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> list) ? list : null;
			var itemItems = itemAddOns != null && itemAddOns.TryGetValue(obj.IfcId, out list) ? list : null;
			return Database.DeepEqualsExpressSet(thisItems, thisAddOns, obj.Database, itemItems, itemAddOns, true);
		}
	}
}
#pragma warning restore 1591
