/*
 * Models a draughting callout whose only data is the inherited Contents collection of references,
 * handled throughout as an express set by the hash, SameContent and the deep comparison helpers.
 * Spawn deduplicates by content: it returns an existing equal instance from the database when
 * there is one and only otherwise allocates a new id. The parser and AddCopyTo go through the
 * public constructor, which registers at once, while Spawn uses the private constructor and
 * registers by hand.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NotIfc;
using Obtevia;

namespace NotIfc.Ifc2x3
{
	// Entity
	public sealed partial class IfcStructuredDimensionCallout : IfcDraughtingCallout
	{
		#region Attributes
		#endregion
		
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcStructuredDimensionCallout;
		}
		
		#region Constructors
		/// <summary>
		/// constructor of IfcStructuredDimensionCallout
		/// </summary>
		public IfcStructuredDimensionCallout(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> contents_1) : this(database, id, contents_1, ComputeContentHash(contents_1))
		{
			AddToDatabase();
		}
		
		/// <summary>
		/// private constructor
		/// </summary>
		private IfcStructuredDimensionCallout(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> contents_1, uint contentHash) : base(database, id, contents_1, contentHash)
		{
		}
		
		/// <summary>
		/// Create or retrieve IfcStructuredDimensionCallout in database db
		/// </summary>
		public static IfcStructuredDimensionCallout Spawn(IfcDatabase db, Entry<ReadOnlyCollection<IfcId>> contents_1)
		{
			// The hash is computed once and shared by the lookup probe and any new instance.
			uint hash = ComputeContentHash(contents_1);
			// The probe has a null database and IfcId.Null and is built with the private
			// constructor, so it is never registered; when several stored ids match, the smallest
			// wins, e.g. matches 12 and 7 return object 7.
			IEnumerable<IfcId> match = db.ExistingIfcId(new IfcStructuredDimensionCallout(null, IfcId.Null, contents_1, hash));
			if (match != null)
				return (IfcStructuredDimensionCallout)db.GetObject(new IfcId(match.Select(x => x.Id).Min()));
			
			// create new instance
			IfcStructuredDimensionCallout y = new IfcStructuredDimensionCallout(db, new IfcId(db.MaxIfcId() + 1), contents_1, hash);
			// Needed because the private constructor does not register the object; the new id is
			// MaxIfcId()+1.
			y.AddToDatabase();
			return y;
		}
		
		/// <summary>
		/// Create IfcStructuredDimensionCallout from ifc string
		/// </summary>
		public static (bool,IfcBase) TryStructuredDimensionCalloutFromIfcString(IfcDatabase database, IfcId id, QGuid globalId, List<string> data)
		{
			bool success = true;
			string s;
			
			// Contents is the only field, so parsing starts at index 0, and a missing field reads
			// as the unset token "$".
			s = 0 < data.Count ? data[0] : "$";
			if(!ImportIO.TrySelectFromIfcString(s, database, out Entry<ReadOnlyCollection<IfcId>> contents_1))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcStructuredDimensionCallout " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + s);
				// The fallback is a Null entry with an empty id collection rather than a null
				// reference.
				contents_1 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			
			// Returned even after a failed parse; the public constructor has already registered it
			// under id.
			return (success, new IfcStructuredDimensionCallout(database, id, contents_1));
		}
		#endregion
		
		#region Printing
		public override string ToString()
		{
			return ImportIO.ToIfcString(this.IfcId) + "= IFCSTRUCTUREDDIMENSIONCALLOUT(" + ImportIO.SelectToIfcString(Contents, Database) + ");";
		}
		#endregion
		
		#region Accessing
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach(IfcId x in base.ReferencedIfcIds())
				yield return x;
		}
		#endregion
		
		#region Copying. 
		/// <summary>
		/// Add copy of this instance to other database
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId newId = SharedExtensions.IfcIdCopy(this.IfcId, map);
			Entry<ReadOnlyCollection<IfcId>> contents_1_ = ImportExtensions.IfcIdCopy(Contents, map);
			new IfcStructuredDimensionCallout(
				other,
				newId,
				contents_1_);
		}
		#endregion
		
		#region Comparison
		/// <summary>
		/// Whether other IfcStructuredDimensionCallout has same data (including all properties)
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			// With no GlobalId or owner history, full data equality reduces to content equality.
			return SameContent(item);
		}
		
		/// <summary>
		/// Whether IfcStructuredDimensionCallout has equal content (not including GlobalId and other)
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if(item is null)
				return false;
			IfcStructuredDimensionCallout x = item as IfcStructuredDimensionCallout;
			if(x is null)
				return false;
			if(!this.Contents.ContentEqualsExpressSet(x.Contents))
				return false;
			return true;
		}
		
		/// <summary>
		/// Hash function taking into account content of this IfcStructuredDimensionCallout (not including GlobalId, other, ...)
		/// </summary>
		private static uint ComputeContentHash(Entry<ReadOnlyCollection<IfcId>> contents_1)
		{
			Crc32 h = new Crc32();
			// Uses the express-set form, matching ContentEqualsExpressSet in SameContent, so
			// content-equal callouts hash alike.
			ImportExtensions.AddExpressSet(h, contents_1);
			return h.Inverse;
		}
		#endregion
		
		#region Properties
		#endregion
		
		#region Descendant add-ons
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}
		#endregion
		
		#region Deep comparison
		/// <summary>
		/// Compute deep hash of this object
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId,List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 h = new Crc32();
			ImportDeepComparison.AddDeepHashExpressSet(h, Database, Contents, addOns);
			// The add-on list for this id, or null when the map is absent or has no entry, is
			// hashed after the contents; DeepEquals checks the same two parts in the same order.
			if (addOns is null || !addOns.TryGetValue(this.IfcId, out var a))
				a = null;
			h.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, a, addOns, true));
			return h.Inverse;
		}
		
		/// <summary>
		/// Check deep equality of this object with another IfcStructuredDimensionCallout
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId,List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId,List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if(item is null) 
				return false;
			IfcStructuredDimensionCallout x = item as IfcStructuredDimensionCallout;
			if(x is null)
				return false;
			if(!ImportDeepComparison.DeepEqualsExpressSet(this.Database, Contents, thisAddOns, x.Database, x.Contents, itemAddOns))
				return false;
			if (thisAddOns is null || !thisAddOns.TryGetValue(this.IfcId, out var a))
				a = null;
			if (itemAddOns is null || !itemAddOns.TryGetValue(x.IfcId, out var b))
				b = null;
			if(!SharedDeepComparison.DeepEqualsExpressSet(this.Database, a, thisAddOns, x.Database, b, itemAddOns, true))
				return false;
			return true;
		}
		
		#endregion
		
		#region Variables
		#endregion
		
		#region Inverse
		#endregion
	}
}
