/*
 * Represents a table-valued property whose two lists of defining and defined value references,
 * optional expression and two unit references are stored as Entry wrappers around IfcIds in an
 * IfcDatabase. Instances reach the database three ways: the public constructor hashes the content
 * and registers the object, Spawn reuses an existing object with equal content or registers a new
 * one under the next free id, and the import parser builds one from the split attribute strings of
 * a file record. Export, reference listing, copying to another database and shallow and deep
 * comparison all walk the same seven attributes in the same order, so an added attribute has to be
 * handled in each of them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
	public sealed class IfcPropertyTableValue: IfcSimpleProperty
	{
		//Members
		public readonly Entry<ReadOnlyCollection<IfcId>> DefiningValues;
		public readonly Entry<ReadOnlyCollection<IfcId>> DefinedValues;
		public readonly Entry<IfcId> Expression; // STRNIG
		public readonly Entry<IfcId> DefiningUnit; // measure unit
		public readonly Entry<IfcId> DefinedUnit; // measure unit

		//IIfcBase
		public override IfcClassId ClassId()
        {
			return IfcClassId.IfcPropertyTableValue;
		}

		//Constructors
		public IfcPropertyTableValue(IfcDatabase database, IfcId id, Entry<IfcId> name, Entry<IfcId> description, Entry<ReadOnlyCollection<IfcId>> definingValues, Entry<ReadOnlyCollection<IfcId>> definedValues, Entry<IfcId> expression, Entry<IfcId> definingUnit, Entry<IfcId> definedUnit)
			: this(database, id, name, description, definingValues, definedValues, expression, definingUnit, definedUnit, ComputeContentHash(name, description, definingValues, definedValues, expression, definingUnit, definedUnit))
		{
			// Registration happens only on this public path; the private constructor leaves the
			// object unattached so Spawn can use it as a lookup probe.
			AddToDatabase();
		}
		/// <summary>
		/// Takes a precomputed content hash so Spawn can compute it once and pass it both to the
		/// probe and to the stored object.
		/// </summary>
		private IfcPropertyTableValue(IfcDatabase database, IfcId id, Entry<IfcId> name, Entry<IfcId> description, Entry<ReadOnlyCollection<IfcId>> definingValues, Entry<ReadOnlyCollection<IfcId>> definedValues, Entry<IfcId> expression, Entry<IfcId> definingUnit, Entry<IfcId> definedUnit, uint contentHash)
			: base(database, id, name, description, contentHash)
		{
			DefiningValues = definingValues;
			DefinedValues = definedValues;
			Expression = expression;
			DefiningUnit = definingUnit;
			DefinedUnit = definedUnit;
		}

		//Spawn
		public static IfcPropertyTableValue Spawn(IfcDatabase db, Entry<IfcId> name, Entry<IfcId> description, Entry<ReadOnlyCollection<IfcId>> definingValues, Entry<ReadOnlyCollection<IfcId>> definedValues, Entry<IfcId> expression, Entry<IfcId> definingUnit, Entry<IfcId> definedUnit)
		{
			uint contentHash = ComputeContentHash(name, description, definingValues, definedValues, expression, definingUnit, definedUnit);
            // The probe has no database and a null id; it only carries content and hash for the
            // lookup and is never added.
            var existing = db.ExistingIfcId(new IfcPropertyTableValue(null, IfcId.Null, name, description, definingValues, definedValues, expression, definingUnit, definedUnit, contentHash));
			if (existing != null)
            {
				// Several stored objects may share this content, and the lowest id wins, e.g.
				// matches 17 and 9 return object 9, so repeated Spawn calls with the same content
				// return the same instance.
				int minid = existing.Select((IfcId x) => x.Id).Min();
				return (IfcPropertyTableValue)db.GetObject(new IfcId(minid));
			}
			// New ids continue after the current maximum, e.g. a maximum of 41 gives 42; the
			// private constructor avoids recomputing the hash, hence the explicit AddToDatabase
			// next.
			IfcPropertyTableValue ifcPropertyTableValue = new IfcPropertyTableValue(db, new IfcId(db.MaxIfcId() + 1), name, description, definingValues, definedValues, expression, definingUnit, definedUnit, contentHash);
			ifcPropertyTableValue.AddToDatabase();
			return ifcPropertyTableValue;
		}

		//Import
		public static (bool, IfcBase) TryPropertyTableValueFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
		{
			// Import never stops at a bad attribute: each failure logs an error, clears noerr and
			// substitutes a Null entry, so the caller still receives an object alongside the error
			// flag.
			bool noerr = true;
			string sData;
			// Missing trailing attributes read as the STEP unset token "$", e.g. a record with
			// only five values leaves both units unset.
			sData = (0 < data.Count) ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(sData, out Entry<IfcId> name))
			{
				noerr = false;
				Messages.Handle(Messages.Type.Error, "IfcPropertyTableValue " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + sData);
				name = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			sData = (1 < data.Count) ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(sData, out Entry<IfcId> description))
			{
				noerr = false;
				Messages.Handle(Messages.Type.Error, "IfcPropertyTableValue " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + sData);
				description = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			sData = (2 < data.Count) ? data[2] : "$";
			// Value lists and units are parsed with the database-aware select parser, while name,
			// description and expression use the plain entry parser.
			if (!ImportIO.TrySelectFromIfcString(sData, database, out Entry<ReadOnlyCollection<IfcId>> definingValues))
            {
				noerr = false;
				Messages.Handle(Messages.Type.Error, "IfcPropertyTableValue " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + sData);
				// The fallback for a list is the shared empty collection, not a null value.
				definingValues = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			sData = (3 < data.Count) ? data[3] : "$";
			if (!ImportIO.TrySelectFromIfcString(sData, database, out Entry<ReadOnlyCollection<IfcId>> definedValues))
            {
				noerr = false;
				Messages.Handle(Messages.Type.Error, "IfcPropertyTableValue " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + sData);
				definedValues = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			sData = (4 < data.Count) ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(sData, out Entry<IfcId> expression))
			{
				noerr = false;
				Messages.Handle(Messages.Type.Error, "IfcPropertyTableValue " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + sData);
				expression = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			sData = (5 < data.Count) ? data[5] : "$";
			if (!ImportIO.TrySelectFromIfcString(sData, database, out Entry<IfcId> definingUnit))
			{
				noerr = false;
				Messages.Handle(Messages.Type.Error, "IfcPropertyTableValue " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + sData);
				definingUnit = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			sData = (6 < data.Count) ? data[6] : "$";
			if (!ImportIO.TrySelectFromIfcString(sData, database, out Entry<IfcId> definedUnit))
			{
				noerr = false;
				Messages.Handle(Messages.Type.Error, "IfcPropertyTableValue " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + sData);
				definedUnit = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			// Goes through the public constructor, so the parsed object is hashed and registered
			// in database under the file's own id even when noerr is false.
			return (noerr, new IfcPropertyTableValue(database, id, name, description, definingValues, definedValues, expression, definingUnit, definedUnit));
		}

		//Export
		public override string ToString()
		{
			// Writes the attributes in the same order the importer reads them, as seven
			// comma-separated slots after the id.
			return ImportIO.ToIfcString(IfcId) + "= IFCPROPERTYTABLEVALUE(" + ImportIO.SelectToIfcString(this.Name, Database) + "," + ImportIO.SelectToIfcString(this.Description, Database)
				+ "," + ImportIO.SelectToIfcString(this.DefiningValues, Database) + "," + ImportIO.SelectToIfcString(this.DefinedValues, Database)
				+ "," + ImportIO.SelectToIfcString(this.Expression, Database) + "," + ImportIO.SelectToIfcString(this.DefiningUnit, Database) + "," + ImportIO.SelectToIfcString(this.DefinedUnit, Database) + ");";
		}
		/// <summary>
		/// Yields the base class's references first, then only ids that are set: non-null list
		/// members, and single references whose Data is Value and whose id is not null.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var id in base.ReferencedIfcIds())
			{
				yield return id;
			}
			// A list entry whose Data is Value can still carry a null collection, hence both
			// checks.
			if (DefiningValues.Data == DataEntry.Value && DefiningValues.Value != null)
			{
				foreach (IfcId id in DefiningValues.Value.Where((IfcId id) => !id.IsNull))
				{
					yield return id;
				}
			}
			if (DefinedValues.Data == DataEntry.Value && DefinedValues.Value != null)
			{
				foreach (IfcId id in DefinedValues.Value.Where((IfcId id) => !id.IsNull))
				{
					yield return id;
				}
			}
			if (Expression.Data == DataEntry.Value && !Expression.Value.IsNull)
			{
				yield return Expression.Value;
			}
			if (DefiningUnit.Data == DataEntry.Value && !DefiningUnit.Value.IsNull)
			{
				yield return DefiningUnit.Value;
			}
			if (DefinedUnit.Data == DataEntry.Value && !DefinedUnit.Value.IsNull)
			{
				yield return DefinedUnit.Value;
			}
		}
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Each id, this object's own included, is translated through map before the copy is
			// built.
			IfcId id = this.IfcId.IfcIdCopy(map);
			Entry<IfcId> name = Name.IfcIdCopy(map);
			Entry<IfcId> description = Description.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> definingValues = DefiningValues.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> definedValues = DefinedValues.IfcIdCopy(map);
			Entry<IfcId> expression = Expression.IfcIdCopy(map);
			Entry<IfcId> definingUnit = DefiningUnit.IfcIdCopy(map);
			Entry<IfcId> definedUnit = DefinedUnit.IfcIdCopy(map);
			// The public constructor recomputes the hash from the translated entries and registers
			// the copy in other.
			var copy = new IfcPropertyTableValue(other, id, name, description, definingValues, definedValues, expression, definingUnit, definedUnit);
		}

		//IIfcBase comparison
		public override bool SameData(IIfcBase item)
		{
			// Shallow data equality is the same as content equality for this type.
			return SameContent(item);
		}
        public override bool SameContent(IIfcBase item)
        {
			// Lists compare with ContentEquals, single entries with ==; the object's own IfcId is
			// not part of the comparison.
			return item is IfcPropertyTableValue s
				&& Name == s.Name && Description == s.Description && DefiningValues.ContentEquals(s.DefiningValues) && DefinedValues.ContentEquals(s.DefinedValues) 
				&& Expression == s.Expression && DefiningUnit == s.DefiningUnit && DefinedUnit == s.DefinedUnit;
        }

		//Hashcode
		private static uint ComputeContentHash(Entry<IfcId> name, Entry<IfcId> description, Entry<ReadOnlyCollection<IfcId>> definingValues, Entry<ReadOnlyCollection<IfcId>> definedValues, Entry<IfcId> expression, Entry<IfcId> definingUnit, Entry<IfcId> definedUnit)
		{
			// The order of the Add calls fixes the result, so the same seven entries in the same
			// order give the same hash, which Spawn relies on when probing for an existing object.
			var crc32 = new Crc32();
			crc32.Add(name);
			crc32.Add(description);
			crc32.Add(definingValues);
			crc32.Add(definedValues);
			crc32.Add(expression);
			crc32.Add(definingUnit);
			crc32.Add(definedUnit);
			return crc32.Inverse;
		}

		//IAddOn
		public override IEnumerable<IfcId> AddOnTo()
        {
			// This entity attaches itself to no other object as an add-on.
			return Enumerable.Empty<IfcId>();
        }
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
			// Unlike the content hash, each attribute is hashed through the database together with
			// the add-on map rather than from its raw entry.
			var crc = new Crc32();
			crc.AddDeepHash(this.Database, this.Name, addOns);
			crc.AddDeepHash(this.Database, this.Description, addOns);
			crc.AddDeepHash(this.Database, this.DefiningValues, addOns);
			crc.AddDeepHash(this.Database, this.DefinedValues, addOns);
			crc.AddDeepHash(this.Database, this.Expression, addOns);
			crc.AddDeepHash(this.Database, this.DefiningUnit, addOns);
			crc.AddDeepHash(this.Database, this.DefinedUnit, addOns);

			// Add-ons registered under this object's id join the hash; when the map is null or has
			// no key for it, null is passed on.
			List<IfcId> addList = (addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> addIds)) ? addIds : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addList, addOns, true));
			return crc.Inverse;
		}
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
			// Attributes are compared across the two databases in the same order as DeepHash,
			// returning false at the first mismatch before the add-on sets are compared.
			if (item == null)
            {
				return false;
            }
			
			if (item is not IfcPropertyTableValue s)
			{
				return false;
			}

			if (!(Database).DeepEquals(this.Name, thisAddOns, s.Database, s.Name, itemAddOns))
            {
				return false;
            }
			if (!(Database).DeepEquals(this.Description, thisAddOns, s.Database, s.Description, itemAddOns))
			{
				return false;
			}
			if (!(Database).DeepEquals(this.DefiningValues, thisAddOns, s.Database, s.DefiningValues, itemAddOns))
			{
				return false;
			}
			if (!(Database).DeepEquals(this.DefinedValues, thisAddOns, s.Database, s.DefinedValues, itemAddOns))
			{
				return false;
			}
			if (!(Database).DeepEquals(this.Expression, thisAddOns, s.Database, s.Expression, itemAddOns))
			{
				return false;
			}
			if (!(Database).DeepEquals(this.DefiningUnit, thisAddOns, s.Database, s.DefiningUnit, itemAddOns))
			{
				return false;
			}
			if (!(Database).DeepEquals(this.DefinedUnit, thisAddOns, s.Database, s.DefinedUnit, itemAddOns))
			{
				return false;
			}

			// Each side looks up its own add-ons under its own id, since the two objects can live
			// in different databases with different ids.
			List<IfcId> thisIds = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> thisList)) ? thisList : null;
			List<IfcId> itemIds = (itemAddOns != null && itemAddOns.TryGetValue(s.IfcId, out List<IfcId> itemList)) ? itemList : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisIds, thisAddOns, s.Database, itemIds, itemAddOns, true);	
		}
	}
}
