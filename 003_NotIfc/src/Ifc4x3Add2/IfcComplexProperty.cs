/*
 * Keeps a complex property in an IfcDatabase: a name, a specification, a usage name and a list of
 * the property ids it groups. Objects arrive by three routes, and each ends in a constructor that
 * registers the object with its database. TryComplexPropertyFromIfcString parses a STEP parameter
 * list, Spawn reuses an equal object or creates a new one, and AddCopyTo copies into another
 * database with remapped ids. ComputeContentHash covers the same four fields that SameContent
 * compares, so equal content gives an equal stored hash. DeepHash and DeepEquals go further,
 * following referenced ids and add-on lists to compare structure.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
namespace NotIfc.Ifc4x3Add2
{
	using static SharedExtensions;
	using static ImportIO;
	public sealed class IfcComplexProperty : IfcProperty
	{
		public override IfcClassId ClassId() 
		{
			return IfcClassId.IfcComplexProperty;
		}
		/// <summary>
		/// Entry pairs a presence state (Data) with the value; only Data equal to DataEntry.Value
		/// means the id is set.
		/// </summary>
		public readonly Entry<NotIfc.IfcId> UsageName;
		/// <summary>
		/// Ids of the grouped properties; null ids inside the collection are skipped when
		/// references are listed.
		/// </summary>
		public readonly Entry<ReadOnlyCollection<NotIfc.IfcId>> HasProperties;
		/// <summary>
		/// Hashes the four attributes, then registers the object with database; used when the id is
		/// already chosen, as in parsing and copying.
		/// </summary>
		public IfcComplexProperty(IfcDatabase database, NotIfc.IfcId id, 
			Entry<NotIfc.IfcId> name_1, Entry<NotIfc.IfcId> specification_2, Entry<NotIfc.IfcId> usageName_3, Entry<ReadOnlyCollection<NotIfc.IfcId>> hasProperties_4) : 
				this(database, id, name_1, specification_2, usageName_3, hasProperties_4, ComputeContentHash(name_1, specification_2, usageName_3, hasProperties_4))
		{
			AddToDatabase();
		}
		/// <summary>
		/// Only stores the fields and hands the hash to the base; it does not call AddToDatabase,
		/// so Spawn can build an unregistered probe and choose an id before registering.
		/// </summary>
		IfcComplexProperty(IfcDatabase database, NotIfc.IfcId id, 
			Entry<NotIfc.IfcId> name_1, Entry<NotIfc.IfcId> specification_2, Entry<NotIfc.IfcId> usageName_3, Entry<ReadOnlyCollection<NotIfc.IfcId>> hasProperties_4, uint contentHash) : base(database, id, name_1, specification_2, contentHash)
		{
			UsageName = usageName_3;
			HasProperties = hasProperties_4;
		}
		public static IfcComplexProperty Spawn(IfcDatabase db, 
			Entry<NotIfc.IfcId> name_1, Entry<NotIfc.IfcId> specification_2, Entry<NotIfc.IfcId> usageName_3, Entry<ReadOnlyCollection<NotIfc.IfcId>> hasProperties_4)
		{
			uint contentHash = ComputeContentHash(name_1, specification_2, usageName_3, hasProperties_4);
			// The probe has no database and a null id; it exists only so the database can look for
			// an object with equal content.
			var existingList = db.ExistingIfcId(new IfcComplexProperty(null, NotIfc.IfcId.Null, name_1, specification_2, usageName_3, hasProperties_4, contentHash));
			if (existingList != null)
			{
				// When equal objects exist, the lowest id wins; if the list holds ids 12 and 7,
				// the object at #7 is returned.
				return (IfcComplexProperty) db.GetObject(new NotIfc.IfcId(existingList.Select(x => x.Id).Min()));
			}
			else
			{
				// A new id extends the current maximum, so with MaxIfcId() at 40 the object gets
				// 41; the hash computed above is reused rather than recomputed.
				var newObject = new IfcComplexProperty(db, new NotIfc.IfcId(db.MaxIfcId() + 1), name_1, specification_2, usageName_3, hasProperties_4, contentHash);
				newObject.AddToDatabase();
				return newObject;
			}
		}
		public static (bool, IfcBase) TryComplexPropertyFromIfcString (IfcDatabase database, NotIfc.IfcId id, Obtevia.QGuid c, List<string> data)
		{
			bool success = true;
			string item;
			
			// A missing trailing parameter reads as "$", the STEP marker for an unset value, so
			// short lists parse to unset entries rather than failing.
			item = 0 < data.Count ? data[0] : "$";
			if(!ImportIO.TryFromIfcString(item, out Entry<NotIfc.IfcId> name))
			{
				// A parse failure is logged, clears the flag and substitutes an unset entry, so
				// the object can still be built.
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcComplexProperty {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {item}");
				name = new Entry<NotIfc.IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			item = 1 < data.Count ? data[1] : "$";
			if(!ImportIO.TryFromIfcString(item, out Entry<NotIfc.IfcId> specification))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcComplexProperty {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {item}");
				specification = new Entry<NotIfc.IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			item = 2 < data.Count ? data[2] : "$";
			if(!ImportIO.TryFromIfcString(item, out Entry<NotIfc.IfcId> usageName))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcComplexProperty {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {item}");
				usageName = new Entry<NotIfc.IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			item = 3 < data.Count ? data[3] : "$";
			if(!ImportIO.TryFromIfcString(item, out Entry<ReadOnlyCollection<NotIfc.IfcId>> hasProperties))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcComplexProperty {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {item}");
				hasProperties = new Entry<ReadOnlyCollection<NotIfc.IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			// The public constructor registers the object under id even when success is false;
			// callers learn of bad input only from the returned flag.
			return (success, new IfcComplexProperty(database, id, name, specification, usageName, hasProperties));
			
		}
		public override string ToString()
		{ 
			// Writes one STEP data line. Name, Specification and UsageName go through
			// SelectToIfcString with the database, and HasProperties uses the plain list form.
			return $"{ImportIO.ToIfcString(IfcId)}= IFCCOMPLEXPROPERTY({ImportIO.SelectToIfcString(Name, Database)},{ImportIO.SelectToIfcString(Specification, Database)},{ImportIO.SelectToIfcString(UsageName, Database)},{ImportIO.ToIfcString(HasProperties)});"; 
		}
		/// <summary>
		/// Yields the base class references first, then UsageName when it is set and not null, then
		/// each non-null id in HasProperties.
		/// </summary>
		public override IEnumerable<NotIfc.IfcId> ReferencedIfcIds() 
		{
			foreach(NotIfc.IfcId item in base.ReferencedIfcIds())
			{
				yield return (item);
			}
			if(UsageName.Data == DataEntry.Value)
			{
				NotIfc.IfcId id = UsageName.Value;
				if(!id.IsNull)
				{
					yield return UsageName.Value;
				}
			}
			if(HasProperties.Data == DataEntry.Value && HasProperties.Value != null)
			{
				foreach(NotIfc.IfcId?item in HasProperties.Value.Where(id => !id.IsNull))
				{
					yield return item.Value;
				}
			}
			yield break;
		}
		public override void AddCopyTo(Dictionary<NotIfc.IfcId, NotIfc.IfcId> map, IfcDatabase other)
		{
			// Every id-valued attribute is remapped through map. Building newItem with the public
			// constructor registers the copy in other.
			NotIfc.IfcId newId = IfcId.IfcIdCopy(map);
			Entry<NotIfc.IfcId> newName = Name.IfcIdCopy(map);
			Entry<NotIfc.IfcId> newSpecification = Specification.IfcIdCopy(map);
			Entry<NotIfc.IfcId> newUsageName = UsageName.IfcIdCopy(map);
			Entry<ReadOnlyCollection<NotIfc.IfcId>> newHasProperties = HasProperties.IfcIdCopy(map);
			IfcComplexProperty newItem = new IfcComplexProperty(other, newId, newName, newSpecification, newUsageName, newHasProperties);
		}
		/// <summary>
		/// This entity has no attributes beyond its content, so data equality and content equality
		/// are the same test.
		/// </summary>
		public override bool SameData(IIfcBase item) { return SameContent(item); }
		public override bool SameContent(IIfcBase item)
		{
			if(item == null) return false;
			if(!(item is IfcComplexProperty aItem)) return false;
			// HasProperties uses the set comparison, in step with AddExpressSet in
			// ComputeContentHash, while the scalar references use !=.
			if( (Name != aItem.Name) || (Specification != aItem.Specification) || (UsageName != aItem.UsageName) || (!HasProperties.ContentEqualsExpressSet(aItem.HasProperties))) return false;
			return true;
		}
		static uint ComputeContentHash(Entry<NotIfc.IfcId> name_1, Entry<NotIfc.IfcId> specification_2, Entry<NotIfc.IfcId> usageName_3, Entry<ReadOnlyCollection<NotIfc.IfcId>> hasProperties_4)
		{
			var result = new Obtevia.Crc32();
			result.Add(name_1);
			result.Add(specification_2);
			result.Add(usageName_3);
			result.AddExpressSet(hasProperties_4);
			return result.Inverse;
		}

		/// <summary>
		/// This entity attaches to no other entity, so it yields no add-on targets.
		/// </summary>
		public override IEnumerable<NotIfc.IfcId> AddOnTo() { return Enumerable.Empty<NotIfc.IfcId>(); }

		/// <summary>
		/// Hashes the structure behind each referenced id through Database rather than the raw id
		/// numbers. It then mixes in a set hash of the add-ons listed under this object's own id.
		/// </summary>
		public override uint DeepHash(Dictionary<NotIfc.IfcId, List<NotIfc.IfcId>> addOns, bool callAsAddOn)
		{
			var result = new Obtevia.Crc32();
			result.AddDeepHash(Database, Name, addOns);
			result.AddDeepHash(Database, Specification, addOns);
			result.AddDeepHash(Database, UsageName, addOns);
			result.AddDeepHashExpressSet(Database, HasProperties, addOns);
			// If there is no map, or no entry for this id, null is passed on as this object's
			// add-on list.
			var thisAddOns = (addOns != null && addOns.TryGetValue(IfcId, out List<NotIfc.IfcId> value)) ? value : null;
			result.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
			return result.Inverse;
		}

		/// <summary>
		/// Mirrors DeepHash. Each attribute is compared through its referenced content in the two
		/// objects' own databases, then the add-on lists found under each object's id are compared
		/// as sets.
		/// </summary>
		public override bool DeepEquals(Dictionary<NotIfc.IfcId, List<NotIfc.IfcId>> thisAddOns, NotIfc.IIfcBase item, Dictionary<NotIfc.IfcId, List<NotIfc.IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
			{
				return false;
			}
			if (!(item is IfcComplexProperty aItem))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, aItem.Database, aItem.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Specification, thisAddOns, aItem.Database, aItem.Specification, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, UsageName, thisAddOns, aItem.Database, aItem.UsageName, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasProperties, thisAddOns, aItem.Database, aItem.HasProperties, itemAddOns)) return false;
			var thisAddOnsX = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<NotIfc.IfcId> valueX)) ? valueX : null;
			var itemAddOnsX = (itemAddOns != null && itemAddOns.TryGetValue(aItem.IfcId, out List<NotIfc.IfcId> value)) ? value : null;
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnsX, thisAddOns, aItem.Database, itemAddOnsX, itemAddOns, true)) return false;
			return true;
		}

	}
}
