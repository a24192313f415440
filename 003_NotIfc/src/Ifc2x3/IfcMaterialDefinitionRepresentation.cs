/*
 * Links a material to a list of representations. RepresentedMaterial is added on top of the name,
 * description and representation list that are passed to IfcProductRepresentation. Construction,
 * Spawn's hash-then-reuse lookup, parsing, writing and copying all handle the four attributes in
 * one fixed order. The entity is registered in the IfcDatabase by the public constructor or by
 * Spawn. RepresentedMaterial is reported by AddOnTo, and DeepHash and DeepEquals skip it when
 * callAsAddOn is set, while the three inherited attributes are always compared.
 */
using System.Linq;
using System.Collections.Generic;
using Obtevia;
using NotIfc;

namespace NotIfc.Ifc2x3
{
  /// <summary>
  /// ENTITY MaterialDefinitionRepresentation
  /// Allows the given material can be represented by or referred to in a folder or a document  or website or similarly. Examples are:   - Apparent colour and its appearance,   -  Multi Coloured products,   -  Detail/test case (Folder),   -  Texture (Jpeg - etc).
  /// </summary>
  public sealed class IfcMaterialDefinitionRepresentation : IfcProductRepresentation
  {
		/// <summary>
		/// The material that is referred to by a specific representation.
		/// </summary>
		public readonly Entry<IfcId> RepresentedMaterial;

    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcMaterialDefinitionRepresentation;
    }

		/// <summary>
		/// Constructor for IfcMaterialDefinitionRepresentation.
		/// Will insert this in to the IfcDatabase.
		/// </summary> 
    public IfcMaterialDefinitionRepresentation(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representations_3, Entry<IfcId> representedMaterial_4)
			: this(database, id, name_1, description_2, representations_3, representedMaterial_4, ComputeContentHash(name_1, description_2, representations_3, representedMaterial_4))
		{
			// Registration happens only here, once the private constructor and the base
			// constructor have stored every attribute.
			AddToDatabase();
		}
		/// <summary>
		/// Passes the three inherited attributes and the hash to the base constructor and stores
		/// only RepresentedMaterial here. Nothing is registered, which is what lets Spawn use this
		/// constructor for its unregistered probe.
		/// </summary>
		private IfcMaterialDefinitionRepresentation(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representations_3, Entry<IfcId> representedMaterial_4, uint contentHash)
			: base(database, id, name_1, description_2, representations_3, contentHash)
		{
			this.RepresentedMaterial = representedMaterial_4;
		}

		/// <summary>
		/// Will find the id of an existing object in the <paramref name="db"/>IfcDatabase
		/// that corresponds to the parameters, or will otherwise create a new object.
		/// Will insert a new object in to the IfcDatabase.
		/// </summary>
		public static IfcMaterialDefinitionRepresentation Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representations_3, Entry<IfcId> representedMaterial_4)
		{
			// The same hash serves the lookup probe and any newly created entity, so it is
			// computed only once.
			uint contentHash = ComputeContentHash(name_1, description_2, representations_3, representedMaterial_4);
			// The probe has a null database and IfcId.Null; it exists only to be matched against
			// stored content.
			System.Collections.Generic.IEnumerable<IfcId> ids = db.ExistingIfcId(new IfcMaterialDefinitionRepresentation(null, IfcId.Null, name_1, description_2, representations_3, representedMaterial_4, contentHash));
			if (ids != null)
			{
				// With several matches, the lowest numeric id wins; for example, ids 30 and 12
				// give 12, so lookups with the same content stay stable.
				return (IfcMaterialDefinitionRepresentation)db.GetObject(new IfcId(System.Linq.Enumerable.Min(System.Linq.Enumerable.Select(ids, x => x.Id))));
			}
			// The new id is the current maximum plus one, and the entity is registered by the
			// AddToDatabase call that follows.
			var ent = new IfcMaterialDefinitionRepresentation(db, new IfcId(db.MaxIfcId() + 1), name_1, description_2, representations_3, representedMaterial_4, contentHash);
			ent.AddToDatabase();
			return ent;
		}

    /// <summary>
    /// Positions 0 to 3 of data map to Name, Description, Representations and RepresentedMaterial.
    /// Each index and its count check must stay equal. A missing position is read as the string
    /// "$".
    /// </summary>
    public static System.ValueTuple<bool, IfcBase>
      TryMaterialDefinitionRepresentationFromIfcString(IfcDatabase database, IfcId id, QGuid C, List<string> data)
    {
      System.String tmp;
      var successful_parsing = true;
      {
        tmp = (0 < data.Count) ? data[0] : "$";
        if (!ImportIO.TryFromIfcString(tmp, out Entry<IfcId> name_1))
        {
          successful_parsing = false;
          Messages.Handle(
                Messages.Type.Error,
                "IfcMaterialDefinitionRepresentation " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + tmp
          );
          name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        tmp = (1 < data.Count) ? data[1] : "$";
        if (!ImportIO.TryFromIfcString(tmp, out Entry<IfcId> description_2))
        {
          successful_parsing = false;
          Messages.Handle(
                Messages.Type.Error,
                "IfcMaterialDefinitionRepresentation " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + tmp
          );
          description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        tmp = (2 < data.Count) ? data[2] : "$";
        if (!ImportIO.TryFromIfcString(tmp, out Entry < System.Collections.ObjectModel.ReadOnlyCollection < IfcId > > representations_3))
        {
          successful_parsing = false;
          Messages.Handle(
                Messages.Type.Error,
                "IfcMaterialDefinitionRepresentation " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + tmp
          );
          // A failed list falls back to the Null state with an empty collection, not a null
          // reference.
          representations_3 = new Entry < System.Collections.ObjectModel.ReadOnlyCollection < IfcId > > (DataEntry.Null, ImportIO.EmptyIfcIdCollection);
        }
        tmp = (3 < data.Count) ? data[3] : "$";
        if (!ImportIO.TryFromIfcString(tmp, out Entry<IfcId> representedMaterial_4))
        {
          successful_parsing = false;
          Messages.Handle(
                Messages.Type.Error,
                "IfcMaterialDefinitionRepresentation " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + tmp
          );
          representedMaterial_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        // Even with failed fields, the entity is created and registered with Null entries in their
        // place; only the bool tells the caller that parsing failed.
        return (successful_parsing, new IfcMaterialDefinitionRepresentation(database, id, name_1, description_2, representations_3, representedMaterial_4));
      }
    }

    /// <summary>
    /// Writes the attributes in parser order. Name and Description go through SelectToIfcString,
    /// which takes the Database, while the list and the material go through ToIfcString.
    /// </summary>
    public override string ToString()
      => ((
           (
             (
               ((this.IfcId.ToIfcString() + "= IFCMATERIALDEFINITIONREPRESENTATION(")
               + ImportIO.SelectToIfcString(Name, Database) + ",")
               + ImportIO.SelectToIfcString(Description, Database) + ",")
               + ImportIO.ToIfcString(Representations) + ",")
               + ImportIO.ToIfcString(RepresentedMaterial)
          ) + ");");

    /// <summary>
    /// References from the base class come first, then RepresentedMaterial when it is set and not
    /// null.
    /// </summary>
    public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
    {  
      foreach (var v in base.ReferencedIfcIds())
        yield return v;
			if (RepresentedMaterial.Data == DataEntry.Value)
			{
				var id = RepresentedMaterial.Value;
				if (!id.IsNull)
				{
					yield return RepresentedMaterial.Value;
				}
			}
    }

    /// <summary>
    /// Every attribute here is an id or a list of ids, so each one is translated through map. The
    /// public constructor registers the copy in other.
    /// </summary>
    public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var copy_0 = SharedExtensions.IfcIdCopy(this.IfcId, map);
      var copy_1 = Name.IfcIdCopy(map);
      var copy_2 = Description.IfcIdCopy(map);
      var copy_3 = Representations.IfcIdCopy(map);
      var copy_4 = RepresentedMaterial.IfcIdCopy(map);
      var copy = new IfcMaterialDefinitionRepresentation(other, copy_0, copy_1, copy_2, copy_3, copy_4);
    }

    /// <summary>
    /// Delegates to SameContent, so the two checks agree for this type.
    /// </summary>
    public override bool SameData(IIfcBase? item)
      => this.SameContent(item);

    /// <summary>
    /// Representations is compared with ContentEquals, while the single ids use Entry equality.
    /// Keep this in step with ComputeContentHash, which covers the same four attributes in the same
    /// order.
    /// </summary>
    public override bool SameContent(IIfcBase? item)
    {
      return item switch
      {
        IfcMaterialDefinitionRepresentation m
          => (
                Name == m.Name
                && Description == m.Description
                && Representations.ContentEquals(m.Representations)
                && RepresentedMaterial == m.RepresentedMaterial
          ),
        _ => false
      };
    }

    /// <summary>
    /// CRC32 over Name, Description, Representations and RepresentedMaterial, with Inverse as the
    /// result. Spawn's reuse of entities depends on this order staying fixed.
    /// </summary>
    private static uint ComputeContentHash(
		  Entry<IfcId> name_1
		, Entry<IfcId> description_2
		, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representations_3
		, Entry<IfcId> representedMaterial_4
		)
    {
      var Crc = new Crc32();
      ImportIO.Add(Crc, name_1);
      ImportIO.Add(Crc, description_2);
      // The list is added with ImportExtensions.Add, while the single ids use ImportIO.Add.
      ImportExtensions.Add(Crc, representations_3);
      ImportIO.Add(Crc, representedMaterial_4);
      return Crc.Inverse;
    }

    /// <summary>
    /// Reports RepresentedMaterial as the entity this representation is an add-on to. An unset or
    /// null material gives an empty sequence.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo()
    {
			if (RepresentedMaterial.Data == DataEntry.Value)
			{
				var id = RepresentedMaterial.Value;
				if (!id.IsNull)
				{
					return new IfcId[] { RepresentedMaterial.Value };
				}
			}
      return System.Linq.Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// Follows each referenced id into Database so that content is hashed instead of raw id
    /// numbers. The add-ons stored under this entity's id are folded in last.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn)
    {
      var Crc = new Crc32();
      ImportDeepComparison.AddDeepHash(Crc, Database, Name, addOns);
      ImportDeepComparison.AddDeepHash(Crc, Database, Description, addOns);
      ImportDeepComparison.AddDeepHash(Crc, Database, Representations, addOns);
			{
				// Special case with another reference in the entity
        if (!callAsAddOn)
        {
          // Skipped when hashing as an add-on, so the material reported by AddOnTo is not followed
          // from this side.
          ImportDeepComparison.AddDeepHash(Crc, Database, RepresentedMaterial, addOns);
        }
			}
      // A null dictionary, or one with no entry for this id, passes null to DeepHashExpressSet.
      List<IfcId>? addOns2 = (addOns != null && addOns.TryGetValue(this.IfcId, out var addOns2T)) ? addOns2T : null;
      Crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOns2, addOns, true));
      return Crc.Inverse;
    }

    /// <summary>
    /// Checks in the same order as DeepHash: type, then Name, Description and Representations, then
    /// RepresentedMaterial unless callAsAddOn is set. The first mismatch returns false.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)

    {
      if (item == null)
      {
        return false;
      }
      if (item is not IfcMaterialDefinitionRepresentation o)
      {
        return false;
      }
      if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, o.Database, o.Name, itemAddOns))
      {
        return false;
      }
      if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, o.Database, o.Description, itemAddOns))
      {
        return false;
      }
      // The representation list is compared deeply across the two databases, not by raw ids.
      if (!ImportDeepComparison.DeepEquals(Database, Representations, thisAddOns, o.Database, o.Representations, itemAddOns))
      {
        return false;
      }
			{
				// Special case with another reference in the entity
        if (!callAsAddOn && !ImportDeepComparison.DeepEquals(Database, RepresentedMaterial, thisAddOns, o.Database, o.RepresentedMaterial, itemAddOns))
        {
          return false;
        }
			}
      // Each side's add-on list is looked up in its own dictionary under its own IfcId, because
      // the two entities may belong to different databases.
      List<IfcId>? addOns2 = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var addOns2T)) ? addOns2T : null;
      List<IfcId>? item_addOns2 = (itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out var item_addOns2T)) ? item_addOns2T : null;
      // The add-on lists must match as well; two representations with equal attributes but
      // different add-ons are not deeply equal.
      if (!(SharedDeepComparison.DeepEqualsExpressSet(Database, addOns2, thisAddOns, o.Database, item_addOns2, itemAddOns, true)))
      {
        return false;
      }
      return true;
    }
  }
}
