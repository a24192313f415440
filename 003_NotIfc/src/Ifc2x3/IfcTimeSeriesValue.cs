using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
	/// <summary>
	/// &lt;a href="http://www.buildingsmart-tech.org/ifc/IFC2x3/TC1/html/ifcpropertyresource/lexical/ifctimeseriesvalue.htm"&gt;
	///
	///                 IfcTimeSeriesValue
	///
	///                 The list of values of one point in a time series.
	///
	///                 Attribute definitions:
	///
	///                         ListValues :    The values at this point of the time series.
	///
	///         &lt;a&gt;
	/// </summary>
	public sealed partial class IfcTimeSeriesValue : IfcBase
	{
		// IIfcTimeSeriesValue
		public readonly Entry<ReadOnlyCollection<IfcId>> ListValues;

		/// <summary>
		/// Tells the store and the importer which entity this is, so one shared store can hold
		/// every entity kind.
		/// </summary>
		public override IfcClassId ClassId() { return IfcClassId.IfcTimeSeriesValue; }

		/// <summary>
		/// The public constructor both builds the entity and adds it to the database, so each call
		/// to it puts one more entity in the store.
		/// </summary>
		public IfcTimeSeriesValue(IfcDatabase database, IfcId id,
			Entry<ReadOnlyCollection<IfcId>> listValues_1)
			:this(database, id,
				listValues_1,
				ComputeContentHash(listValues_1))
		{
		    {
		        AddToDatabase();
		    }
		}

		/// <summary>
		/// The private constructor does not add the entity to the database. Spawn relies on this to
		/// build a search object with a null database and a null id.
		/// </summary>
		private IfcTimeSeriesValue(IfcDatabase database, IfcId id,
			Entry<ReadOnlyCollection<IfcId>> listValues_1,
			uint contentHash)
			:base(database, id, contentHash)
		{
		    this.ListValues = listValues_1;
		}

	    /// <summary>
	    /// Use this constructor to create a new IfcTimeSeriesValue in the database.
	    /// If the 'InstancePool' feature is not active, this just creates a new instance of IfcTimeSeriesValue.
	    /// If the feature is active, we first search if we already have this IfcTimeSeriesValue.
	    /// In that case, the existing one is returned.
	    /// Otherwise a new one is created and inserted to the database.
	    ///  </summary>
	    /// <returns>The IfcTimeSeriesValue that is now in the database</returns>
	    public static IfcTimeSeriesValue Spawn(IfcDatabase db,
			Entry<ReadOnlyCollection<IfcId>> listValues_1)
	    {
	        // The content hash is computed once and passed to both the search object and the new
	        // object, so the two always agree on it.
	        var contentHash = ComputeContentHash(listValues_1);

	        // Find IfcId of existing items

	        var search = new IfcTimeSeriesValue(null, IfcId.Null,
	            listValues_1,
	            contentHash);
	        // A non-null result holds every stored entity with the same content. The lowest id is
	        // taken, so repeated Spawn calls always get the same instance.
	        var sameObject = db.ExistingIfcId(search);

	        if (sameObject != null)
	        {
	            // Found the same IfcTimeSeriesValue object, use that in new context
	            var objects = db.GetObject(new IfcId(sameObject.Select(x => x.Id).Min()));
	            return (IfcTimeSeriesValue)objects;
	        }

	        // This IfcTimeSeriesValue is not in the database yet, create a new one
	        var newObject = new IfcTimeSeriesValue(db, new IfcId(db.MaxIfcId() + 1),
	            listValues_1,
	            contentHash);
	        // Spawn adds the entity itself here because it calls the private constructor, which
	        // does not.
	        newObject.AddToDatabase();
	        return newObject;
	    }

		#region Import

		/* Example:
		(#id=IFCTIMESERIESVALUE((2,1),(-99,2)))
		*/
		public static (bool ok, IfcBase new_entity)
			TryTimeSeriesValueFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
		{
			var ok = true;
			int position = 0;
			// A missing attribute is read as "$" (unset), so a short data list still gives an
			// entity instead of an index error.
			var d = (position < data.Count ? data[position] : "$");

			if (!ImportIO.TrySelectFromIfcString(d, database, out Entry<ReadOnlyCollection<IfcId>> listValues_1))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, $"IfcTimeSeriesValue {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {d}");
				// When parsing fails, the value is set to null with an empty list so that an
				// entity still gets built; the caller learns of the failure only through ok.
				listValues_1 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}

			return (ok,
				new IfcTimeSeriesValue(database, id,
					listValues_1));
		}

		#endregion

		#region Export

		public override string ToString()
		{
			return $"{ImportIO.ToIfcString(IfcId)}= IFCTIMESERIESVALUE({ImportIO.SelectToIfcString(ListValues, Database)});";
		}

		#endregion

		#region Referenced

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Only a set value with a list can reference other entities; null ids inside the list
			// are skipped.
			if (ListValues.Data == DataEntry.Value && ListValues.Value != null)
			{
				foreach (var id in ListValues.Value.Where(id => !id.IsNull))
				{
					yield return id;
				}
			}

		}

		#endregion

		#region Copy

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var newId = SharedExtensions.IfcIdCopy(IfcId, map);
			// Ids are remapped through map so the copy refers to entities in the other store, not
			// in this one.
			var listValues_1 = ListValues.IfcIdCopy(map);
			new IfcTimeSeriesValue(other, newId,
				listValues_1);
		}

		#endregion

		#region Compare

		public override bool SameData(IIfcBase item) { return SameContent(item); }
		public override bool SameContent(IIfcBase item)
		{
			if (item is IfcTimeSeriesValue x)
			{
				// The list is compared in order because time-series values form an ordered list.
				// Here SameData and SameContent give the same result.
				return ListValues.ContentEquals(x.ListValues);
			}
			return false;
		}

		#endregion

		#region ContentHash
		private static uint ComputeContentHash(Entry<ReadOnlyCollection<IfcId>> listValues_1)
		{
			var crc = new Crc32();
			// The list is hashed in order, in keeping with the ordered comparison in SameContent.
			crc.Add(listValues_1);
			return crc.Inverse;
		}
		#endregion


		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Crc32();

			crc.AddDeepHash(Database, ListValues, addOns);
			List<IfcId> thisAddOns = addOns != null && addOns.TryGetValue(IfcId, out var aO) ? aO : null;
			// Add-on entities are hashed as a set, so their order does not change the deep hash.
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
			return crc.Inverse;
		}

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			if (!(item is IfcTimeSeriesValue x)) return false;

			// The values are compared through each side's own database, so entities from two
			// different stores can still be deeply equal.
			if (!Database.DeepEquals(ListValues, thisAddOns, x.Database, x.ListValues, itemAddOns)) return false;

			List<IfcId> idThisAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var aO) ? aO : null;
			List<IfcId> idItemAddOns = itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out var xO) ? xO : null;
			// Add-ons are looked up under each side's own id, because the same content can have
			// different ids in the two stores.
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, idThisAddOns, thisAddOns, x.Database, idItemAddOns, itemAddOns, true)) return false;

			return true;
		}
	}
}
