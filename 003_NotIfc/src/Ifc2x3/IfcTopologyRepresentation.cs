/*
 * Defines a shape-model entity with four inherited attributes: a context reference, an identifier,
 * a type and a collection of item ids. Each object carries a CRC content hash of those values,
 * computed before construction finishes. Spawn uses that hash to return an existing equal object
 * before creating a new one. The import method parses four positional strings, and ToString writes
 * them back out in the same order. Shallow comparison (SameContent) and deep comparison (DeepHash,
 * DeepEquals) both treat Items through the ExpressSet helpers, while the three single references
 * are handled one by one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
	/// <summary>
	/// &lt;a href="http://www.buildingsmart-tech.org/ifc/IFC2x3/TC1/html/ifcrepresentationresource/lexical/ifctopologyrepresentation.htm"&gt;
	/// 
	///             IfcTopologyRepresentation.
	///             
	///             A shape model representation that is representing a shape by a topological set of faces, edges, and/or vertices.
	/// 
	/// ENTITY IfcTopologyRepresentation
	///   SUBTYPE OF (IfcShapeModel);
	/// END_ENTITY;
	///          /a>
	/// </summary>
	public sealed partial class IfcTopologyRepresentation : IfcShapeModel
	{
		public override IfcClassId ClassId() { return IfcClassId.IfcTopologyRepresentation; }

		/// <summary>
		/// The public constructor derives the content hash from the four values and then registers
		/// the finished object in the given database.
		/// </summary>
		public IfcTopologyRepresentation(IfcDatabase database, IfcId id,
			Entry<IfcId> contextOfItems_1,
			Entry<IfcId> representationIdentifier_2,
			Entry<IfcId> representationType_3,
			Entry<ReadOnlyCollection<IfcId>> items_4)
			:this(database, id,
				contextOfItems_1,
				representationIdentifier_2,
				representationType_3,
				items_4,
				ComputeContentHash(contextOfItems_1, representationIdentifier_2, representationType_3, items_4))
		{
		    {
		        // This runs only after the chained constructors have assigned every field, so the
		        // registered object is complete.
		        AddToDatabase();
		    }
		}

		/// <summary>
		/// The private constructor takes a precomputed hash and does not register anything, so
		/// Spawn can build a probe with a null database and IfcId.Null that never enters a
		/// database.
		/// </summary>
		private IfcTopologyRepresentation(IfcDatabase database, IfcId id,
			Entry<IfcId> contextOfItems_1,
			Entry<IfcId> representationIdentifier_2,
			Entry<IfcId> representationType_3,
			Entry<ReadOnlyCollection<IfcId>> items_4,
			uint contentHash)
			:base(database, id,
				contextOfItems_1,
				representationIdentifier_2,
				representationType_3,
				items_4,
				contentHash)
		{

		}

	    /// <summary>
	    /// Use this constructor to create a new IfcTopologyRepresentation in the database.
	    /// If the 'InstancePool' feature is not active, this just creates a new instance of IfcTopologyRepresentation.
	    /// If the feature is active, we first search if we already have this IfcTopologyRepresentation.
	    /// In that case, the existing one is returned.
	    /// Otherwise a new one is created and inserted to the database.
	    ///  </summary>
	    /// <returns>The IfcTopologyRepresentation that is now in the database</returns>
	    public new static IfcTopologyRepresentation Spawn(IfcDatabase db,
			Entry<IfcId> contextOfItems_1,
			Entry<IfcId> representationIdentifier_2,
			Entry<IfcId> representationType_3,
			Entry<ReadOnlyCollection<IfcId>> items_4)
	    {
	        // The hash is computed once and shared by the probe and by any new object, so both
	        // carry the same value.
	        var contentHash = ComputeContentHash(contextOfItems_1, representationIdentifier_2, representationType_3, items_4);

	        // Find IfcId of existing items

	        var search = new IfcTopologyRepresentation(null, IfcId.Null,
	            contextOfItems_1,
	            representationIdentifier_2,
	            representationType_3,
	            items_4,
	            contentHash);
	        // A non-null result is treated as a set of matching ids, and the smallest Id among
	        // them is loaded, so repeated calls pick the same object when several equal ones
	        // exist.
	        var sameObject = db.ExistingIfcId(search);

	        if (sameObject != null)
	        {
	            // Found the same IfcTopologyRepresentation object, use that in new context
	            var objects = db.GetObject(new IfcId(sameObject.Select(x => x.Id).Min()));
	            return (IfcTopologyRepresentation)objects;
	        }

	        // This IfcTopologyRepresentation is not in the database yet, create a new one
	        var newObject = new IfcTopologyRepresentation(db, new IfcId(db.MaxIfcId() + 1),
	            contextOfItems_1,
	            representationIdentifier_2,
	            representationType_3,
	            items_4,
	            contentHash);
	        // The new id is one past the current maximum, for example 57 when the largest is 56.
	        // Registration is explicit here because the private constructor skips it.
	        newObject.AddToDatabase();
	        return newObject;
	    }

		#region Import

		/* Example:
		(#id=IFCTOPOLOGYREPRESENTATION($,$,$,$))
		*/
		public static (bool ok, IfcBase new_entity)
			TryTopologyRepresentationFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
		{
			// ok stays true only if all four fields parse. A failed field is logged and replaced
			// by a Null entry, so the entity is still built.
			var ok = true;
			int position = 0;
			// A missing trailing argument defaults to "$". With a two-element list, positions 2
			// and 3 both read "$" instead of indexing past the end.
			var d = (position < data.Count ? data[position] : "$");

			if (!ImportIO.TryFromIfcString(d, out Entry<IfcId> contextOfItems_1))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, $"IfcTopologyRepresentation {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {d}");
				contextOfItems_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			// position is incremented before the bounds check, so the fields read indices 1, 2 and
			// 3 in attribute order; reordering these blocks would shift every field.
			d = (++position < data.Count ? data[position] : "$");

			if (!ImportIO.TryFromIfcString(d, out Entry<IfcId> representationIdentifier_2))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, $"IfcTopologyRepresentation {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {d}");
				representationIdentifier_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			d = (++position < data.Count ? data[position] : "$");

			if (!ImportIO.TryFromIfcString(d, out Entry<IfcId> representationType_3))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, $"IfcTopologyRepresentation {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {d}");
				representationType_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			d = (++position < data.Count ? data[position] : "$");

			// On failure, Items falls back to a Null entry holding the empty id collection, not a
			// null reference, which keeps later enumeration of Items usable.
			if (!ImportIO.TryFromIfcString(d, out Entry<ReadOnlyCollection<IfcId>> items_4))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, $"IfcTopologyRepresentation {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {d}");
				items_4 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}

			// The entity is returned even when ok is false, and the public constructor has already
			// added it to the database.
			return (ok, 
				new IfcTopologyRepresentation(database, id,
					contextOfItems_1,
					representationIdentifier_2,
					representationType_3,
					items_4));
		}

		#endregion

		#region Export

		public override string ToString()
		{
			// The context and Items are written with ToIfcString, while the identifier and type go
			// through SelectToIfcString, which also receives the database.
			return $"{ImportIO.ToIfcString(IfcId)}= IFCTOPOLOGYREPRESENTATION({ImportIO.ToIfcString(ContextOfItems)},{ImportIO.SelectToIfcString(RepresentationIdentifier, Database)},{ImportIO.SelectToIfcString(RepresentationType, Database)},{ImportIO.ToIfcString(Items)});";
		}


		#endregion

		#region Referenced

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// No references are added here; all of them come from the inherited attributes.
			return base.ReferencedIfcIds();
		}

		#endregion

		#region Copy

		/// <summary>
		/// Every id, the object's own and each one it references, is translated through map. The
		/// copy is then built with the public constructor, which recomputes the hash from the
		/// remapped ids and registers it in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var newId = SharedExtensions.IfcIdCopy(IfcId, map);
			var contextOfItems_1 = ContextOfItems.IfcIdCopy(map);
			var representationIdentifier_2 = RepresentationIdentifier.IfcIdCopy(map);
			var representationType_3 = RepresentationType.IfcIdCopy(map);
			var items_4 = Items.IfcIdCopy(map);
			new IfcTopologyRepresentation(other, newId,
				contextOfItems_1,
				representationIdentifier_2,
				representationType_3,
				items_4);
		}

		#endregion

		#region Compare

		/// <summary>
		/// Data equality is defined to be the same as content equality for this type.
		/// </summary>
		public override bool SameData(IIfcBase item) { return SameContent(item); }
		public override bool SameContent(IIfcBase item)
		{
			// The three single entries must be equal by == and the other object must be this type;
			// only then is Items compared through the set helper. Any other type returns false.
			if (item is IfcTopologyRepresentation x && 
				ContextOfItems == x.ContextOfItems &&
				RepresentationIdentifier == x.RepresentationIdentifier &&
				RepresentationType == x.RepresentationType)
			{
				return Items.ContentEqualsExpressSet(x.Items);
			}
			return false;
		}

		#endregion

		#region ContentHash
		private static uint ComputeContentHash(Entry<IfcId> contextOfItems_1,
			Entry<IfcId> representationIdentifier_2,
			Entry<IfcId> representationType_3,
			Entry<ReadOnlyCollection<IfcId>> items_4)
		{
			// Fields are fed in attribute order, with Items added through AddExpressSet in the
			// same way that SameContent compares Items through ContentEqualsExpressSet.
			var crc = new Crc32();
			crc.Add(contextOfItems_1);
			crc.Add(representationIdentifier_2);
			crc.Add(representationType_3);
			crc.AddExpressSet(items_4);
			return crc.Inverse;
		}
		#endregion


		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

		/// <summary>
		/// Unlike ComputeContentHash, each field is hashed through the database via AddDeepHash.
		/// The add-ons recorded for this id are then folded in.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Crc32();

			crc.AddDeepHash(Database, ContextOfItems, addOns);
			crc.AddDeepHash(Database, RepresentationIdentifier, addOns);
			crc.AddDeepHash(Database, RepresentationType, addOns);
			crc.AddDeepHashExpressSet(Database,  Items, addOns);
			// This is null when addOns is null or has no entry for this object's id.
			List<IfcId> thisAddOns = addOns != null && addOns.TryGetValue(IfcId, out var aO) ? aO : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Fields are checked in attribute order and the method stops at the first mismatch. After
		/// that, each side's add-ons are looked up under its own id in its own dictionary and
		/// compared as a set.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			if (!(item is IfcTopologyRepresentation x)) return false;

			if (!Database.DeepEquals(ContextOfItems, thisAddOns, x.Database, x.ContextOfItems, itemAddOns)) return false;
			if (!Database.DeepEquals(RepresentationIdentifier, thisAddOns, x.Database, x.RepresentationIdentifier, itemAddOns)) return false;
			if (!Database.DeepEquals(RepresentationType, thisAddOns, x.Database, x.RepresentationType, itemAddOns)) return false;
			if (!Database.DeepEqualsExpressSet(Items, thisAddOns, x.Database, x.Items, itemAddOns)) return false;

			List<IfcId> idThisAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var aO) ? aO : null;
			List<IfcId> idItemAddOns = itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out var xO) ? xO : null;
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, idThisAddOns, thisAddOns, x.Database, idItemAddOns, itemAddOns, true)) return false;

			return true;
		}
	}
}
