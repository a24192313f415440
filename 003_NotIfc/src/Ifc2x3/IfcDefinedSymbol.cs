/*
 * Represents a geometric representation item that holds two entity references, Definition and
 * Target, each wrapped in an Entry whose Data state says whether a value is present. Objects come
 * from three places: the public constructor, which registers the object in the database at once;
 * Spawn, which reuses an equal stored object before it adds a new one; and the string parser,
 * which builds one from the fields of a record. The content hash is computed once at construction
 * and works together with SameContent for duplicate lookup. DeepHash and DeepEquals pass each
 * reference, with its database and the add-on map, to the deep-comparison helpers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
	/// <summary>
	/// Objectified IfcDefinedSymbol.
	/// </summary>
	public sealed class IfcDefinedSymbol : IfcGeometricRepresentationItem
	{
		/// <inheritdoc />
		[DebuggerStepThrough]
		public override IfcClassId ClassId() => IfcClassId.IfcDefinedSymbol;

		/// <summary>
		/// Read and written in SELECT form (TrySelectFromIfcString / SelectToIfcString), while
		/// Target uses the plain IfcId form, so the two fields are not interchangeable when
		/// serialised.
		/// </summary>
		public readonly Entry<IfcId> Definition;
		public readonly Entry<IfcId> Target;

		public IfcDefinedSymbol(IfcDatabase database, IfcId id
			, Entry<IfcId> definition_1, Entry<IfcId> target_2)
			: this(database, id, definition_1, target_2, ComputeContentHash(definition_1, target_2))
		{
			// The chained private constructor has already set every field and the hash, so the
			// object is complete when it is added here.
			AddToDatabase();
		}

		/// <summary>
		/// Sets fields without registering; Spawn calls it with a null database and IfcId.Null to
		/// build a probe used only for the duplicate lookup.
		/// </summary>
		private IfcDefinedSymbol(IfcDatabase database, IfcId id
			, Entry<IfcId> definition_1, Entry<IfcId> target_2, uint contentHash)
			: base(database, id, contentHash)
		{
			Definition = definition_1;
			Target = target_2;
		}

		public static IfcDefinedSymbol Spawn(IfcDatabase db
			, Entry<IfcId> definition_1, Entry<IfcId> target_2)
		{
			var c = ComputeContentHash(definition_1, target_2);
			// The probe carries the same hash c as the stored objects it is matched against; on a
			// non-null result the smallest matching id is reused, e.g. matches 7 and 12 return
			// object 7.
			var ids = db.ExistingIfcId(new IfcDefinedSymbol(null, IfcId.Null,
				definition_1, target_2, c));
			if (ids != null)
			{
				return (IfcDefinedSymbol) db.GetObject(new IfcId(ids.Select(x => x.Id).Min()));
			}
			// No match, so the new object takes the id after the current maximum, e.g. 42 when
			// MaxIfcId returns 41, and is added only after it is fully built.
			var item = new IfcDefinedSymbol(db, new IfcId(db.MaxIfcId() + 1),
				definition_1, target_2, c);
			item.AddToDatabase();
			return item;
		}

		public static (bool, IfcBase) TryDefinedSymbolFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
		{
			var success = true;
			string valueString;
			// A missing field is read as "$", the STEP unset marker, so a short record is parsed
			// instead of failing on the index.
			valueString = data.Count > 0 ? data[0] : "$";
            if (!ImportIO.TrySelectFromIfcString(valueString, database, out Entry<IfcId> definition_1))
            {
                // On failure the error is logged and the field falls back to a Null entry; the
                // object is still built and registered, and the false flag tells the caller the
                // record was not read cleanly.
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcDefinedSymbol {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {valueString}");
                definition_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
			valueString = data.Count > 1 ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(valueString, out Entry<IfcId> target_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcDefinedSymbol {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {valueString}");
                target_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            return (success, new IfcDefinedSymbol(database, id
				, definition_1, target_2));
		}

		/// <inheritdoc />
		public override string ToString()
		{
			var s = ImportIO.ToIfcString(this.IfcId) + "= IFCDEFINEDSYMBOL(";
			s += ImportIO.SelectToIfcString(Definition, this.Database) + ",";
			s += ImportIO.ToIfcString(Target);
			s += ");";
			return s;
		}

		/// <inheritdoc />
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Only entries whose Data state is Value and whose id is not null are yielded, so
			// unset references never appear as dependencies.
			if (Definition.Data == DataEntry.Value)
            {
				var id = Definition.Value;
				if (!id.IsNull)
                {
					yield return Definition.Value;
                }
            }
			if (Target.Data == DataEntry.Value)
            {
				var id = Target.Value;
				if (!id.IsNull)
                {
					yield return Target.Value;
                }
            }
		}

		/// <inheritdoc />
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Every id, this object's own included, is translated through the map; the public
			// constructor registers the copy in the other database, which is why nothing is
			// returned.
			var iid = this.IfcId.IfcIdCopy(map);
			var definition_1 = Definition.IfcIdCopy(map);
			var target_2 = Target.IfcIdCopy(map);
			new IfcDefinedSymbol(other, iid, definition_1, target_2);
		}

		/// <inheritdoc />
		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}

		/// <inheritdoc />
		public override bool SameContent(IIfcBase item)
		{
			if (item is IfcDefinedSymbol other)
			{
				return  Definition == other.Definition
				 && Target == other.Target;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Both entries go into one Crc32 in field order, so the order of Definition and Target is
		/// part of the hash input; the inverted checksum is the stored content hash.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> definition_1, Entry<IfcId> target_2)
		{
			var h = new Crc32();
            ImportIO.Add(h, definition_1);
            ImportIO.Add(h, target_2);
            return h.Inverse;
		}


		#region deepcomparison

		/// <inheritdoc />
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		} // always

		/// <inheritdoc />
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var h = new Crc32();
			ImportDeepComparison.AddDeepHash(h, (IfcDataStorage) this.Database, Definition, addOns);
			ImportDeepComparison.AddDeepHash(h, (IfcDataStorage) this.Database, Target, addOns);

			// Add-ons are looked up by this object's own IfcId; when the map is null or has no
			// entry for it, null is passed to DeepHashExpressSet.
			var addOned_methods = (addOns != null && addOns.TryGetValue(IfcId, out var addOned)
	                                       ? addOned
	                                       : null);
			h.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOned_methods, addOns, true));

			return h.Inverse;
		}

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			if (!(item is IfcDefinedSymbol other)) return false;

            if (!ImportDeepComparison.DeepEquals((IfcDataStorage) this.Database, Definition, thisAddOns, (IfcDataStorage) other.Database, other.Definition, itemAddOns)){return false;}
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage) this.Database, Target, thisAddOns, (IfcDataStorage) other.Database, other.Target, itemAddOns)){return false;}

            var this_addOned_methods = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var this_addOned)
                                        ? this_addOned
                                        : null);

			var other_addOned_methods = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var other_addOned)
                                         ? other_addOned
                                         : null);
			// The add-on lists are compared only after both fields have matched; either list may
			// be null when its map has no entry for that id.
			if (!SharedDeepComparison.DeepEqualsExpressSet(this.Database, this_addOned_methods, thisAddOns, other.Database, other_addOned_methods, itemAddOns, true)) return false;

			return true;
		}
		#endregion

}
}
