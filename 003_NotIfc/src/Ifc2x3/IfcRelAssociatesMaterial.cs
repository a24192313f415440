/*
 * Holds one material-association relation in an IfcDatabase: it is parsed from STEP attribute
 * strings, written back as STEP text, and registered in the database when built. The public
 * constructor computes a CRC32 content hash from Name, Description, RelatedObjects and
 * RelatingMaterial (not GlobalId or OwnerHistory), hands it to the private constructor, then calls
 * AddToDatabase. RelatedObjects is the set of ids this relation attaches to, and RelatingMaterial
 * is the single select-typed id it points at. The reference, respawn, add-on, hash and equality
 * methods all walk these two attributes. RelatingMaterial is readonly, so spawn, copy and respawn
 * build new instances instead of changing one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
	/// <summary>
	/// Indirect IfcRelAssociatesMaterial definition class, a subclass of <see cref="IfcRelAssociates"/>, <see cref="IRelAssociatesMaterial"/>.
	/// </summary>
	public sealed class IfcRelAssociatesMaterial : IfcRelAssociates, IRelAssociatesMaterial
	{
		/// <inheritdoc/>
		public readonly Entry<IfcId> RelatingMaterial;
		/// <inheritdoc/>
		public override IfcClassId ClassId() { return IfcClassId.IfcRelAssociatesMaterial; }

		/// <inheritdoc />
		public IMaterialSelect GetRelatingMaterial
		{
			get
			{
				// Yields null when the entry holds no value, or when the stored object is not an
				// IMaterialSelect, because the `as` cast fails.
				return RelatingMaterial.Data != DataEntry.Value ? null : Database.GetObject(RelatingMaterial.Value) as IMaterialSelect;
			}
		}

		/// <summary>
		/// Constructs a indirect IfcRelAssociatesMaterial given its attribute values and registers in <see cref="IfcDatabase"/>.
		/// </summary>
		/// <param name="database">The database to which it belongs.</param>
		/// <param name="id">The unique id of this object.</param>
		/// <param name="globalId_1">The given value for attribute GlobalId.</param>
		/// <param name="ownerHistory_2">The given value for attribute OwnerHistory.</param>
		/// <param name="name_3">The given value for attribute Name.</param>
		/// <param name="description_4">The given value for attribute Description.</param>
		/// <param name="relatedObjects_5">The given value for attribute RelatedObjects.</param>
		/// <param name="relatingMaterial_6">The given value for attribute RelatingMaterial.</param>
		public IfcRelAssociatesMaterial(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingMaterial_6) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingMaterial_6, ComputeContentHash(name_3, description_4, relatedObjects_5, relatingMaterial_6)) 
		{ 
			// Chained constructors run first, so RelatingMaterial and the hash are already set
			// when the object is registered; the private constructor alone does not register.
			AddToDatabase();
		}
		/// <summary>
		/// Constructs a indirect IfcRelAssociatesMaterial given its attribute values and registers in <see cref="IfcDatabase"/>.
		/// The caller has already computed the content hash, typically when checking for a value cache hit.
		/// </summary>
		IfcRelAssociatesMaterial(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingMaterial_6, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, contentHash)
		{
			RelatingMaterial = relatingMaterial_6;
		}

		/// <summary>Spawn a new object, see more in <see cref="IIfcBase.Spawn"/></summary>
		public static IfcRelAssociatesMaterial Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingMaterial_6)
		{
			// A guid may appear only once per database; the new object takes the id one past the
			// current maximum.
			if (db.GetIfcIdForGuid(globalId_1) != null)
				throw new Exception("IfcRelAssociatesMaterial.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcRelAssociatesMaterial(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingMaterial_6);
		}
		/// <summary>
		/// Attempts to parse a indirect IfcRelAssociatesMaterial instance from its STEP representation and registers in <see cref="IfcDatabase"/>.
		/// </summary>
		/// <param name="database">The database in which to deposit it; also used for resolving dependencies.</param>
		/// <param name="id">The step id of this instance.</param>
		/// <param name="globalId_1">The given value for attribute GlobalId.</param>
		/// <param name="data">The list of STEP-formatted attribute values.</param>
		public static (bool, IfcBase) TryRelAssociatesMaterialFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			// Attributes are parsed one by one; a failure logs an error, puts a Null entry in its
			// place, clears isOk and carries on, so later attributes are still read. Index 0 is
			// GlobalId, which arrives already parsed, so parsing starts at data[1].
			var isOk = true;
			// A list too short for this index is treated as "$", the STEP unset marker, so
			// trailing omitted attributes become unset entries.
			var ctext = 1 < data.Count ? data[1] : "$";
			Entry<IfcId> ownerHistory_2;
			if (!ImportIO.TryFromIfcString(ctext, out ownerHistory_2))
			{
				isOk = false;
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
				Messages.Handle(Messages.Type.Error, "IfcRelAssociatesMaterial " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ctext);
			}
			ctext = 2 < data.Count ? data[2] : "$";
			Entry<IfcId> name_3;
			if (!ImportIO.TryFromIfcString(ctext, out name_3))
			{
				isOk = false;
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
				Messages.Handle(Messages.Type.Error, "IfcRelAssociatesMaterial " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ctext);
			}
			ctext = 3 < data.Count ? data[3] : "$";
			Entry<IfcId> description_4;
			if (!ImportIO.TryFromIfcString(ctext, out description_4))
			{
				isOk = false;
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
				Messages.Handle(Messages.Type.Error, "IfcRelAssociatesMaterial " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ctext);
			}
			ctext = 4 < data.Count ? data[4] : "$";
			Entry<ReadOnlyCollection<IfcId>> relatedObjects_5;
			if (!ImportIO.TryFromIfcString(ctext, out relatedObjects_5))
			{
				isOk = false;
				// A failed set falls back to an empty collection marked Null, not to a null
				// collection.
				relatedObjects_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
				Messages.Handle(Messages.Type.Error, "IfcRelAssociatesMaterial " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + ctext);
			}
			ctext = 5 < data.Count ? data[5] : "$";
			Entry<IfcId> relatingMaterial_6;
			// RelatingMaterial is a SELECT, so it is parsed through the select path with the
			// database, unlike the plain id attributes above.
			if (!ImportIO.TrySelectFromIfcString(ctext, database, out relatingMaterial_6))
			{
				isOk = false;
				relatingMaterial_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
				Messages.Handle(Messages.Type.Error, "IfcRelAssociatesMaterial " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + ctext);
			}
			// The instance is built and registered even when isOk is false, so the caller must
			// check the flag to tell a clean parse from a patched one.
			return (isOk, new IfcRelAssociatesMaterial(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingMaterial_6));
		}
		/// <summary>Outputs this object in its STEP representation.</summary>
		public override string ToString()
		{
			// Attributes are written in the order they are parsed; Name, Description and
			// RelatingMaterial go through the select writer with the database.
			return 
			ImportIO.ToIfcString(IfcId) + "= IFCRELASSOCIATESMATERIAL(" + 
					global::ImportIO.ToIfcString(GlobalId) + "," + 
					ImportIO.ToIfcString(OwnerHistory) + "," + 
					ImportIO.SelectToIfcString(Name, Database) + "," + 
					ImportIO.SelectToIfcString(Description, Database) + "," + 
					ImportIO.ToIfcString(RelatedObjects) + "," + 
					ImportIO.SelectToIfcString(RelatingMaterial, Database) + 
			");";
		}

		/// <inheritdoc/>
		public override IfcId GetRelatingObjectId()
		{
			return RelatingMaterial.Value;
		}
		/// <inheritdoc/>
		public override IEnumerable<IfcId> GetRelatedObjectIds()
		{
			// An unset or null set yields nothing, and Null ids inside the set are skipped.
			if (RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null)
				foreach (var id in RelatedObjects.Value.Where(id => !id.IsNull))
					yield return id;
		}
		/// <inheritdoc/>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Base references come first; the material id is added only when it is set and not
			// Null.
			foreach (var e in base.ReferencedIfcIds())
				yield return e;
			if (RelatingMaterial.Data == DataEntry.Value)
			{
				var v = RelatingMaterial.Value;
				if(!v.IsNull)
					yield return RelatingMaterial.Value;
			}
		}
		/// <inheritdoc/>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1204:StaticElementsMustAppearBeforeInstanceElements", Justification = "Ifc can be weird.")]
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Every id, this object's own included, is remapped through map, while GlobalId is
			// kept unchanged; the new object registers itself in other through the constructor, so
			// nothing is returned.
			var newid = IfcId.IfcIdCopy(map);
			var newownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			var newname_3 = Name.IfcIdCopy(map);
			var newdescription_4 = Description.IfcIdCopy(map);
			var newrelatedObjects_5 = RelatedObjects.IfcIdCopy(map);
			var newrelatingMaterial_6 = RelatingMaterial.IfcIdCopy(map);
			new IfcRelAssociatesMaterial(other, newid, GlobalId, newownerHistory_2, newname_3, newdescription_4, newrelatedObjects_5, newrelatingMaterial_6);
		}
		/// <inheritdoc/>
		public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
		{
			// Three outcomes: null means nothing changed, IfcId.Null means this relation was
			// removed, and any other id is that of its replacement. For example, with
			// RelatedObjects {#5,#6}: deprecating {#6} gives a new relation over {#5}, deprecating
			// {#5,#6} removes it, and deprecating {#7} returns null.
			var changedSelf = false;
			if (
				RelatedObjects.Data != DataEntry.Value
				|| RelatedObjects.Value == null
				|| RelatedObjects.Value.Count == 0
				|| RelatedObjects.Value.All(id => deprecations.Contains(id))
			)
			{
				Database.RemoveObject(IfcId);
				return IfcId.Null;
			}

			// If no related id is deprecated, the existing entry is reused and changedSelf stays
			// false.
			var respawnRelatedObjects_5 = RelatedObjects;
			if (RelatedObjects.Value.Any(id => deprecations.Contains(id)))
			{
				respawnRelatedObjects_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(RelatedObjects.Value.Where(id => !deprecations.Contains(id)).ToArray()));
				changedSelf = true;
			}
			// A missing, Null or deprecated material removes the relation even when its related
			// objects are intact.
			if (RelatingMaterial.Data != DataEntry.Value || RelatingMaterial.Value.IsNull || deprecations.Contains(RelatingMaterial.Value))
			{
				Database.RemoveObject(IfcId);
				return IfcId.Null;
			}

			if (!changedSelf)
				return null;
			// The old object is removed before the replacement is built; the replacement gets a
			// new id one past the maximum but keeps GlobalId, OwnerHistory, Name, Description and
			// RelatingMaterial.
			Database.RemoveObject(IfcId);
			var respawn = new IfcRelAssociatesMaterial(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, respawnRelatedObjects_5, RelatingMaterial);
			return respawn.IfcId;
		}
		/// <inheritdoc/>
		public override bool SameData(IIfcBase item)
		{
			// Same data means the same GlobalId and OwnerHistory on top of equal content.
			if(item != null)
			{
				var o_ = item as IfcRelAssociatesMaterial;
				if( o_ != null && GlobalId == o_.GlobalId && OwnerHistory == o_.OwnerHistory)
					return SameContent(o_);
			}
			return false;
		}
		/// <inheritdoc/>
		public override bool SameContent(IIfcBase item)
		{
			if (item != null)
			{
				var o_ = item as IfcRelAssociatesMaterial;
				// RelatedObjects goes through the set comparison rather than ==, matching how the
				// content hash adds it as a set.
				if (o_ != null 
				&& Name == o_.Name 
				&& Description == o_.Description 
				&& RelatedObjects.ContentEqualsExpressSet(o_.RelatedObjects) 
				&& RelatingMaterial == o_.RelatingMaterial)
					return true;
			}
			return false;
		}
		/// <summary>Compute the content hash of an instance.</summary>
		static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingMaterial_6)
		{
			// The hash covers the same four attributes that SameContent compares, so it can be
			// checked before a full content comparison.
			var crc = new Crc32();
			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			crc.AddExpressSet(relatedObjects_5);
			ImportIO.Add(crc, relatingMaterial_6);
			return crc.Inverse;
		}

		/// <inheritdoc/>
		public override IEnumerable<IfcId> AddOnTo()
		{
			// The related objects are what this relation adds on to; Null ids are left out.
			if (RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null)
				return RelatedObjects.Value.Where(id => !id.IsNull);
			return Enumerable.Empty<IfcId>();
		}
		/// <inheritdoc/>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			// When callAsAddOn is true, RelatedObjects is left out, so the hash covers only the
			// attributes that do not point back at the objects this relation is attached to.
			var r = new Crc32();
			r.AddDeepHash(Database, Name, addOns);
			r.AddDeepHash(Database, Description, addOns);
			if (!callAsAddOn)
				r.AddDeepHashExpressSet(Database, RelatedObjects, addOns);
			r.AddDeepHash(Database, RelatingMaterial, addOns);

			List<IfcId> ao;
			// The add-ons recorded for this object are hashed in as a set with callAsAddOn true; a
			// null map or a missing entry passes a null list.
			var thisAddOs = addOns != null && addOns.TryGetValue(IfcId, out ao) ? ao : null;
			r.Add(Database.DeepHashExpressSet(thisAddOs, addOns, true));

			return r.Inverse;
		}
		/// <inheritdoc/>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			// The checks follow the same attributes and the same callAsAddOn rule as DeepHash, so
			// objects that compare equal here also hash equal there.
			if (item == null)
				return false;
			var iio = item as IfcRelAssociatesMaterial;
			if (iio == null)
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, iio.Database, iio.Name, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, iio.Database, iio.Description, itemAddOns))
				return false;
			if (!callAsAddOn && !ImportDeepComparison.DeepEqualsExpressSet(Database, RelatedObjects, thisAddOns, iio.Database, iio.RelatedObjects, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, RelatingMaterial, thisAddOns, iio.Database, iio.RelatingMaterial, itemAddOns))
				return false;

			List<IfcId> ao, iiao;
			// Each side looks up its add-ons by its own id in its own map before the two lists are
			// compared as sets.
			var thisAddOs = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out ao) ? ao : null;
			var itemAddOs = itemAddOns != null && itemAddOns.TryGetValue(iio.IfcId, out iiao) ? iiao : null;
			return Database.DeepEqualsExpressSet(thisAddOs, thisAddOns, iio.Database, itemAddOs, itemAddOns, true);
		}
	}
}
