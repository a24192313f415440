/*
 * Holds an IFC 2x3 angular dimension whose only data is the Contents set inherited from its base.
 * Spawn deduplicates by content: it hashes the contents, asks the database for ids whose objects
 * match an unregistered probe, and returns the lowest matching id, or creates a new object one
 * past the maximum id. Hashing and comparison treat Contents as an EXPRESS set, and deep
 * comparison also folds in add-on lists keyed by this object's id.
 */
using Obtevia;
using System;
using System.Collections.Generic;                // For List
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using ImportIO = global::ImportIO;

namespace NotIfc.Ifc2x3
{
	public sealed class IfcAngularDimension : IfcDimensionCurveDirectedCallout
	{

		#region Construction
		public override IfcClassId ClassId() { return IfcClassId.IfcAngularDimension; }

		public IfcAngularDimension(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> contents_1)
			: this(database, id, contents_1, ComputeContentHash(contents_1)) // Compute contentHash
		{
			AddToDatabase();
		}

		/// <summary>
		/// Does not register; Spawn uses it both for its probe and for the new instance, then
		/// registers the instance itself.
		/// </summary>
		private IfcAngularDimension(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> contents_1, uint contentHash)
			: base(database, id, contents_1, contentHash)
		{
		}

		/// <summary>
		/// Add a IfcAngularDimension to the database, or return an existing.
		/// </summary>
		/// <remarks> WARNING! This method does not test the Id. It can therefore run before or after IfcId has been corrected.</remarks>
		public static IfcAngularDimension Spawn(IfcDatabase db, Entry<ReadOnlyCollection<IfcId>> contents_1)
		{
			uint contentHash = ComputeContentHash(contents_1);

			// The probe has a null database and IfcId.Null and is built through the private
			// constructor, so it is never added; it serves only as a lookup key for ExistingIfcId.
			IEnumerable<IfcId>? existing = db.ExistingIfcId(new IfcAngularDimension(null!, IfcId.Null, contents_1, contentHash));
			if (existing != null)
				return (IfcAngularDimension) db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
			IfcAngularDimension ifcAngularDimension = new IfcAngularDimension(db, new IfcId(db.MaxIfcId() + 1), contents_1, contentHash);

			// Registration must be done here because the private constructor used above never
			// registers the object.
			ifcAngularDimension.AddToDatabase();
			return ifcAngularDimension;
		}

		/// <summary>
		/// Parse a line from an IFC-file.
		/// </summary>
		public static (System.Boolean, IfcBase) TryAngularDimensionFromIfcString(IfcDatabase database, IfcId id, QGuid _undefined, List<string> data)
		{
			bool retVal = true;

			// Contents is read from index 0 because this type has no guid field before it.
			string dataRaw_contents_1 = (0 < data.Count)
				? data[0]
				: "$";
			if (ImportIO.TrySelectFromIfcString(dataRaw_contents_1, database, out Entry<ReadOnlyCollection<IfcId>> contents_1) == false)
			{
				retVal = false;
				Messages.Handle(Messages.Type.Error, "IfcAngularDimension " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + dataRaw_contents_1);
				contents_1 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}

			return (retVal, new IfcAngularDimension(database, id, contents_1));
		}

		public override string ToString()
		{
			return IfcId.ToIfcString() +
				"= IFCANGULARDIMENSION(" +
					Contents.SelectToIfcString(Database) +
				");";
		}
		#endregion Construction

		#region Referencing
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Get the property information from all IfcBase:s referenced
			return base.ReferencedIfcIds();
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId copy_Id = SharedExtensions.IfcIdCopy(IfcId, map);

			Entry<ReadOnlyCollection<IfcId>> copy_Contents = ImportExtensions.IfcIdCopy(Contents, map);

			_ = new IfcAngularDimension(other, copy_Id, copy_Contents);
		}
		#endregion Referencing

		#region SameContent
		/// <summary>
		/// With no guid or owner history, identity adds nothing, so data equality is content
		/// equality.
		/// </summary>
		public override bool SameData(IIfcBase item) { return SameContent(item); }

		public override bool SameContent(IIfcBase item)
		{
			return item != null
				&& item is IfcAngularDimension ifc
				&& ImportExtensions.ContentEqualsExpressSet(Contents, ifc.Contents);
		}
		#endregion SameContent

		#region Hash
		private static uint ComputeContentHash(Entry<ReadOnlyCollection<IfcId>> contents_1)
		{
			Crc32 hash = new Crc32();
			ImportExtensions.AddExpressSet(hash, contents_1);
			return hash.Inverse;
		}
		#endregion Hash

		#region DeepComparison
		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

		public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn)
		{
			Crc32 hash = new Crc32();
			ImportDeepComparison.AddDeepHashExpressSet(hash, Database, Contents, addOns);
			// A missing addOns map or entry leaves addThis null, which still feeds a fixed
			// contribution into the hash.
			List<IfcId>? addThis = (addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId>? found)) ? found : null;
			hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, addThis, addOns, true));
			return hash.Inverse;
		}

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			if (item is not IfcAngularDimension ifc) return false;
			// Contents is compared as a set, matching the ExpressSet hashing in DeepHash.
			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, Contents, thisAddOns, ifc.Database, ifc.Contents, itemAddOns)) { return false; }
			List<IfcId>? thisAddThis = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId>? thisFound)) ? thisFound : null;
			List<IfcId>? itemAddThis = (itemAddOns != null && itemAddOns.TryGetValue(ifc.IfcId, out List<IfcId>? itemFound)) ? itemFound : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddThis, thisAddOns, ifc.Database, itemAddThis, itemAddOns, true);
		}
		#endregion DeepComparison
	}
}
