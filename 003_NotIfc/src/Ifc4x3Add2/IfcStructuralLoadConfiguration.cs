/*
 * Models a structural load configuration: an optional name, a list of value ids, and a list of
 * location coordinate lists. There is no guid, so Spawn deduplicates by content and returns an
 * existing equal object instead of adding a new one. Parsing, writing, copying, hashing and
 * comparison follow the same pattern as the load case: ids are remapped or resolved through the
 * database, and Locations is handled as plain numbers.
 */
namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcStructuralLoadConfiguration : IfcStructuralLoad
	{
		/// <summary>
		/// Ids of the load values. ReferencedIfcIds reports them, AddCopyTo remaps them, and
		/// DeepHash and DeepEquals resolve them through the database.
		/// </summary>
		public readonly Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> Values;
		/// <summary>
		/// Nested numeric lists that hold no ids, so they are copied unchanged and compared through
		/// ContentEquals.
		/// </summary>
		public readonly Entry<System.Collections.ObjectModel.ReadOnlyCollection<System.Collections.ObjectModel.ReadOnlyCollection<double>>> Locations;
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcStructuralLoadConfiguration;
		}
		/// <summary>
		/// Computes the content hash from all three attributes, chains to the private constructor,
		/// and registers the object only after Values and Locations are assigned.
		/// </summary>
		public IfcStructuralLoadConfiguration(IfcDatabase database, IfcId id,
			Entry<IfcId> name_1,//IfcLabel;optional
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> values_2,//no wrapper : SELECT;
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<System.Collections.ObjectModel.ReadOnlyCollection<double>>> locations_3//IfcLengthMeasure;
			) : this(database, id, name_1, values_2, locations_3, ComputeContentHash(name_1, values_2, locations_3))
		{ AddToDatabase(); }
		/// <summary>
		/// Also used by Spawn with a null database and IfcId.Null to build a lookup probe. That
		/// probe is never registered, because this constructor does not call AddToDatabase.
		/// </summary>
		private IfcStructuralLoadConfiguration(IfcDatabase database, IfcId id,
			Entry<IfcId> name_1,//IfcLabel;optional
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> values_2,//no wrapper : SELECT;
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<System.Collections.ObjectModel.ReadOnlyCollection<double>>> locations_3,//IfcLengthMeasure;
			uint contentHash) : //is constructor for IfcStructuralLoadConfiguration
			base(database, id,
				name_1,//IfcLabel;optional
				contentHash)
		{
			Values = values_2;
			Locations = locations_3;
		}
		/// <summary>
		/// The hash is computed once and shared by the probe and the new object. When ExistingIfcId
		/// reports content-equal objects, the one with the smallest Id is returned; matches with
		/// ids 12 and 7 return object 7. Otherwise the object gets MaxIfcId() + 1 and must be
		/// registered explicitly, because it was built with the non-registering constructor.
		/// </summary>
		public static IfcStructuralLoadConfiguration Spawn(IfcDatabase db,
			Entry<IfcId> name_1,//IfcLabel;optional
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> values_2,//no wrapper : SELECT;
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<System.Collections.ObjectModel.ReadOnlyCollection<double>>> locations_3)//IfcLengthMeasure;
		{
			uint contentHash = ComputeContentHash(name_1, values_2, locations_3);
			var maybeExisting = db.ExistingIfcId(new IfcStructuralLoadConfiguration(null, IfcId.Null, name_1, values_2, locations_3, contentHash));
			if (maybeExisting != null)
			{
				return (IfcStructuralLoadConfiguration)db.GetObject(new IfcId(System.Linq.Enumerable.Min(System.Linq.Enumerable.Select(maybeExisting, x => x.Id))));
			}
			IfcStructuralLoadConfiguration ifcStructuralLoadConfiguration = new IfcStructuralLoadConfiguration(db, new IfcId(db.MaxIfcId() + 1), name_1, values_2, locations_3, contentHash);
			ifcStructuralLoadConfiguration.AddToDatabase();
			return ifcStructuralLoadConfiguration;
		}
		/// <summary>
		/// Attributes start at data[0] because this entity has no guid. The globalId parameter is
		/// not read. Failed attributes are logged, clear success and fall back to Null entries with
		/// ImportIO's empty collections.
		/// </summary>
		public static (bool Success, IfcBase Value) TryStructuralLoadConfigurationFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId, System.Collections.Generic.List<string> data)
		{
			bool success = true;
			Entry<IfcId> name_1;//_1=data[0] IfcLabel;optional
			{string parse;
			parse = 0 < data.Count ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(parse, out name_1)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralLoadConfiguration " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + parse); name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }}
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> values_2;//_2=data[1] no wrapper : SELECT;
			{string parse;
			parse = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(parse, out values_2)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralLoadConfiguration " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + parse); values_2 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }}
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<System.Collections.ObjectModel.ReadOnlyCollection<double>>> locations_3;//_3=data[2] IfcLengthMeasure;
			{string parse;
			parse = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(parse, out locations_3)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralLoadConfiguration " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> from " + parse); locations_3 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<System.Collections.ObjectModel.ReadOnlyCollection<double>>>(DataEntry.Null, ImportIO.EmptyDoubleCollectionCollection); }}
			return (success, new IfcStructuralLoadConfiguration(database, id,
				name_1,//_1  IfcLabel
				values_2,//_2 no wrapper : SELECT
				locations_3));//_3 IfcLengthMeasure
		}
		/// <summary>
		/// Name is resolved through Database, while Values is written as its id list and Locations
		/// as nested numbers.
		/// </summary>
		public override string ToString() { return ImportIO.ToIfcString(IfcId) + "= IFCSTRUCTURALLOADCONFIGURATION(" + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.ToIfcString(Values) + "," + ImportIO.ToIfcString(Locations) + ");"; }
		/// <summary>
		/// Null ids inside Values are skipped. Nothing is yielded from Values unless its state is
		/// Value and the list is non-null. Locations contributes no ids.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var refId in base.ReferencedIfcIds()) yield return refId;
			//values_2 no wrapper : SELECT
			if (Values.Data == DataEntry.Value && Values.Value != null) { foreach (var something in System.Linq.Enumerable.Where(Values.Value, id => !id.IsNull)) { yield return something; } }
		}
		/// <summary>
		/// Name and each id in Values go through map; Locations is passed as is. The public
		/// constructor registers the copy in other.
		/// </summary>
		public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId,IfcId> map, IfcDatabase other)
		{
			IfcId thisIdCopy = SharedExtensions.IfcIdCopy(IfcId, map);
			Entry<IfcId> name_1 = ImportExtensions.IfcIdCopy(Name, map);//IfcLabel
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> values_2 = ImportExtensions.IfcIdCopy(Values, map);//select IfcLoad | boolean | logical | number | string
			IfcStructuralLoadConfiguration x = new IfcStructuralLoadConfiguration(other, thisIdCopy,
				name_1,//IfcLabel
				values_2,//select IfcLoad | boolean | logical | number | string
				Locations);//IfcLengthMeasure
		}
		/// <summary>
		/// With no guid or owner history to compare, identity equality reduces to content equality.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item == null) { return false; }
			return SameContent(item);
		}
		public override bool SameContent(IIfcBase item)
		{
			if (item == null) { return false; }
			var o = item as IfcStructuralLoadConfiguration;
			if (o == null) { return false; }
			if (Name != o.Name) { return false; }
			if (!ImportExtensions.ContentEquals(Values, o.Values)) { return false; }
			if (!ImportExtensions.ContentEquals(Locations, o.Locations)) { return false; }
			return true;
		}
		/// <summary>
		/// Hashes all three attributes. Spawn relies on this hash, together with ExistingIfcId, to
		/// find content-equal objects.
		/// </summary>
		static uint ComputeContentHash(
			Entry<IfcId> name_1,//IfcLabel;optional
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> values_2,//no wrapper : SELECT;
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<System.Collections.ObjectModel.ReadOnlyCollection<double>>> locations_3)//IfcLengthMeasure;
		{
			Obtevia.Crc32 crc32 = new Obtevia.Crc32();
			ImportIO.Add(crc32, name_1);//1 IfcLabel
			ImportExtensions.Add(crc32, values_2);//2 no wrapper : SELECT
			ImportExtensions.Add(crc32, locations_3);//3 IfcLengthMeasure
			return crc32.Inverse;
		}
		public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() { return System.Linq.Enumerable.Empty<IfcId>(); }
		/// <summary>
		/// Unlike the content hash, Name and Values are hashed deeply through Database and addOns,
		/// and Locations is hashed directly. The add-on set recorded under this object's IfcId, or
		/// null when there is none, is added last.
		/// </summary>
		public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn)
		{
			Obtevia.Crc32 crc = new Obtevia.Crc32();
			ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Values, addOns);
			ImportExtensions.Add(crc, Locations);
			var selfAddOns = addOns != null && addOns.TryGetValue(IfcId, out System.Collections.Generic.List<IfcId> foundAddOns) ? foundAddOns : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, selfAddOns, addOns, true));
			return crc.Inverse;
		}
		/// <summary>
		/// Mirrors DeepHash: Name and Values are compared deeply on each side's own database, and
		/// Locations by content. It stops at the first mismatch, then compares the add-on sets
		/// found under each object's own IfcId in its own map.
		/// </summary>
		public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) { return false; }
			var x = item as IfcStructuralLoadConfiguration;
			if (x == null) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, x.Database, x.Name, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, Values, thisAddOns, x.Database, x.Values, itemAddOns)) { return false; }
			if (!ImportExtensions.ContentEquals(Locations, x.Locations)) { return false; }
			var theseAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out System.Collections.Generic.List<IfcId> foundThese) ? foundThese : null;
			var theirAddOns = itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out System.Collections.Generic.List<IfcId> foundTheirs) ? foundTheirs : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, theseAddOns, thisAddOns, x.Database, theirAddOns, itemAddOns, true);
		}
	}
}
