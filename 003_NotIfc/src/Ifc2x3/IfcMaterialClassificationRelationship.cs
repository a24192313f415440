/*
 * Models the link between one classified material and a collection of classification ids, and
 * keeps each instance registered in an IfcDatabase. Instances are created by the public
 * constructor, by Spawn, by the text parser, or by AddCopyTo into another database. Spawn first
 * looks for stored content with the same hash and reuses it before it allocates a new id.
 * ComputeContentHash, SameContent, DeepHash and DeepEquals all cover the same two attributes in
 * the same order, so a change to one should be made in the others. ClassifiedMaterial is reported
 * by AddOnTo, and the deep methods leave it out when callAsAddOn is set.
 */
using System.Linq;
using System.Collections.Generic;
using Obtevia;
using NotIfc;

namespace NotIfc.Ifc2x3
{
  /// <summary>
  /// ENTITY MaterialClassificationRelationship
  /// The relationship between a material, material layer or material profile that is classified and the classification to which the material is related.
  /// </summary>
  public sealed class IfcMaterialClassificationRelationship : IfcBase
  {
    /// <summary>
    /// Classification of a material.
    /// </summary>
    public readonly Entry < System.Collections.ObjectModel.ReadOnlyCollection < IfcId > > MaterialClassifications;

    /// <summary>
    /// Material that has been classified.
    /// </summary>
		public readonly Entry<IfcId> ClassifiedMaterial;

      
    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcMaterialClassificationRelationship;
    }

    /// <summary>
		/// Constructor for IfcMaterialClassificationRelationship.
		/// Will insert this in to the IfcDatabase.
		/// </summary> 
    public IfcMaterialClassificationRelationship(IfcDatabase database, IfcId id, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> materialClassifications_1, Entry<IfcId> classifiedMaterial_2)
			: this(database, id, materialClassifications_1, classifiedMaterial_2, ComputeContentHash(materialClassifications_1, classifiedMaterial_2))
		{
			// Registration happens only here, after the private constructor has set every field.
			// The private constructor never adds to a database, which is what lets Spawn build an
			// unregistered probe object.
			AddToDatabase();
		}
		/// <summary>
		/// Stores the fields and hands the precomputed hash to the base without registering, so the
		/// caller decides whether AddToDatabase runs.
		/// </summary>
		private IfcMaterialClassificationRelationship(IfcDatabase database, IfcId id, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> materialClassifications_1, Entry<IfcId> classifiedMaterial_2, uint contentHash)
			: base(database, id, contentHash)
		{
			this.MaterialClassifications = materialClassifications_1;
			this.ClassifiedMaterial = classifiedMaterial_2;
		}

		/// <summary>
		/// Will find the id of an existing object in the <paramref name="db"/>IfcDatabase
		/// that corresponds to the parameters, or will otherwise create a new object.
		/// Will insert a new object in to the IfcDatabase.
		/// </summary>
		public static IfcMaterialClassificationRelationship Spawn(IfcDatabase db, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> materialClassifications_1, Entry<IfcId> classifiedMaterial_2)
		{
			// The hash is computed once and shared by the probe and, if no match is found, by the
			// new entity.
			uint contentHash = ComputeContentHash(materialClassifications_1, classifiedMaterial_2);
			// The probe has a null database and IfcId.Null and is built through the private
			// constructor, so it is never registered; it only carries the content to match
			// against.
			System.Collections.Generic.IEnumerable<IfcId> ids = db.ExistingIfcId(new IfcMaterialClassificationRelationship(null, IfcId.Null, materialClassifications_1, classifiedMaterial_2, contentHash));
			// A null result means no stored entity matches. A non-null result is used as holding
			// at least one id.
			if (ids != null)
			{
				// When several stored entities match, the one with the lowest numeric id is
				// returned; for example, matches 17 and 9 give 9. Repeated calls with the same
				// arguments therefore return the same object.
				return (IfcMaterialClassificationRelationship)db.GetObject(new IfcId(System.Linq.Enumerable.Min(System.Linq.Enumerable.Select(ids, x => x.Id))));
			}
			// The new id is one above the current maximum, so a maximum of 41 gives 42. The
			// already computed hash is reused, and AddToDatabase then registers the entity.
			var ent = new IfcMaterialClassificationRelationship(db, new IfcId(db.MaxIfcId() + 1), materialClassifications_1, classifiedMaterial_2, contentHash);
			ent.AddToDatabase();
			return ent;
		}

    /// <summary>
    /// Parses the positional argument strings of one record. A missing position is read as the
    /// string "$". When a field fails, the error is reported through Messages, a Null entry is put
    /// in its place and the success flag is cleared, but parsing goes on. The entity is still built
    /// and registered by the public constructor, so the caller learns of the failure only from the
    /// returned bool.
    /// </summary>
    public static System.ValueTuple<bool, IfcBase>
      TryMaterialClassificationRelationshipFromIfcString(IfcDatabase database, IfcId id, QGuid C, List<string> data)
    {
      System.String tmp;
      var successful_parsing = true;
      {
        tmp = (0 < data.Count) ? data[0] : "$";
        if (!ImportIO.TrySelectFromIfcString(tmp, database, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> materialClassifications_1))
        {
          successful_parsing = false;
          Messages.Handle(
                Messages.Type.Error,
                "IfcMaterialClassificationRelationship " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + tmp
          );
          // The fallback keeps an empty collection instead of a null one, alongside the Null
          // state.
          materialClassifications_1 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
        }
        tmp = (1 < data.Count) ? data[1] : "$";
        if (!ImportIO.TryFromIfcString(tmp, out Entry<IfcId> classifiedMaterial_2))
        {
          successful_parsing = false;
          Messages.Handle(
                Messages.Type.Error,
                "IfcMaterialClassificationRelationship " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + tmp
          );
          classifiedMaterial_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        return (successful_parsing, new IfcMaterialClassificationRelationship(database, id, materialClassifications_1, classifiedMaterial_2));
      }
    }

    /// <summary>
    /// Builds the output line from the id, the entity keyword and both attributes, in the same
    /// order the parser reads them. The classification collection is written by SelectToIfcString,
    /// which needs the Database.
    /// </summary>
    public override string ToString()
      => ((
           ((this.IfcId.ToIfcString() + "= IFCMATERIALCLASSIFICATIONRELATIONSHIP(")
           + ImportIO.SelectToIfcString(MaterialClassifications, Database) + ",")
           + ImportIO.ToIfcString(ClassifiedMaterial)
          ) + ");");

    /// <summary>
    /// Yields every non-null classification id and then the classified material, if it is set and
    /// not null. Unset or Null entries yield nothing.
    /// </summary>
    public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
    {  
			if (MaterialClassifications.Data == DataEntry.Value)
			{
				// Data being Value is not enough on its own; a null collection in that state
				// yields no classification ids.
				if (MaterialClassifications.Value != null)
				{
          foreach (var id in MaterialClassifications.Value.Where(id => !id.IsNull))
          {
            yield return id;
          }
        }
      }
			if (ClassifiedMaterial.Data == DataEntry.Value)
			{
				var id = ClassifiedMaterial.Value;
				if (!id.IsNull)
				{
					yield return ClassifiedMaterial.Value;
				}
			}
    }

    /// <summary>
    /// Rebuilds this entity in the other database, with its own id and each referenced id
    /// translated through map. The public constructor both hashes and registers the copy in other.
    /// </summary>
    public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var copy_0 = SharedExtensions.IfcIdCopy(this.IfcId, map);
      var copy_1 = MaterialClassifications.IfcIdCopy(map);
      var copy_2 = ClassifiedMaterial.IfcIdCopy(map);
      var copy = new IfcMaterialClassificationRelationship(other, copy_0, copy_1, copy_2);
    }

    /// <summary>
    /// Delegates to SameContent, so the two checks give the same answer for this type.
    /// </summary>
    public override bool SameData(IIfcBase? item)
      => this.SameContent(item);

    public override bool SameContent(IIfcBase? item)
    {
      // Only another IfcMaterialClassificationRelationship can match. Its classifications are
      // compared with ContentEqualsExpressSet and the material with Entry equality.
      return item switch
      {
        IfcMaterialClassificationRelationship m
          => (
                MaterialClassifications.ContentEqualsExpressSet(m.MaterialClassifications)
                && ClassifiedMaterial == m.ClassifiedMaterial
          ),
        _ => false
      };
    }

    /// <summary>
    /// CRC32 over the classification collection (added with AddExpressSet) and then the material,
    /// with Inverse as the final value. This order and these helpers must stay as they are, or the
    /// hash of Spawn's probe stops matching the hashes of stored entities.
    /// </summary>
    private static uint ComputeContentHash(
		  Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> materialClassifications_1
		, Entry<IfcId> classifiedMaterial_2
		)
    {
      var Crc = new Crc32();
      ImportExtensions.AddExpressSet(Crc, materialClassifications_1);
      ImportIO.Add(Crc, classifiedMaterial_2);
      return Crc.Inverse;
    }

    /// <summary>
    /// Reports ClassifiedMaterial as the entity this relationship is an add-on to. An unset or null
    /// material gives an empty sequence.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo()
    {
			if (ClassifiedMaterial.Data == DataEntry.Value)
			{
				var id = ClassifiedMaterial.Value;
				if (!id.IsNull)
				{
					return new IfcId[] { ClassifiedMaterial.Value };
				}
			}
      return System.Linq.Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// Hashes content by following references into Database instead of hashing raw ids, and then
    /// folds in the hash of this entity's own add-ons.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn)
    {
      var Crc = new Crc32();
      ImportDeepComparison.AddDeepHashExpressSet(Crc, Database, MaterialClassifications, addOns);
			{
				// Special case with another reference in the entity
        if (!callAsAddOn)
        {
          // Runs only when the entity is not being hashed as an add-on, so the material that
          // AddOnTo reports is not folded in from this side.
          ImportDeepComparison.AddDeepHash(Crc, Database, ClassifiedMaterial, addOns);
        }
			}
      // Looks up the add-ons listed under this entity's id. When the dictionary is null or has no
      // entry for the id, null is passed on.
      List<IfcId>? addOns2 = (addOns != null && addOns.TryGetValue(this.IfcId, out var addOns2T)) ? addOns2T : null;
      Crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOns2, addOns, true));
      return Crc.Inverse;
    }

    /// <summary>
    /// Mirrors DeepHash step by step. It fails early on a different type, on different
    /// classifications, or on a different classified material (unless callAsAddOn is set). Finally
    /// the add-on lists of both sides, each looked up in its own dictionary by its own id, must
    /// match.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)

    {
      if (item == null)
      {
        return false;
      }
      if (item is not IfcMaterialClassificationRelationship o)
      {
        return false;
      }
      if (!(ImportDeepComparison.DeepEqualsExpressSet(Database, MaterialClassifications, thisAddOns, o.Database, o.MaterialClassifications, itemAddOns)))
      {
        return false;
      }
			{
				// Special case with another reference in the entity
        if (!callAsAddOn && !ImportDeepComparison.DeepEquals(Database, ClassifiedMaterial, thisAddOns, o.Database, o.ClassifiedMaterial, itemAddOns))
        {
          return false;
        }
			}
      // Each side uses its own dictionary and its own IfcId, because the two entities may live in
      // different databases.
      List<IfcId>? addOns2 = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var addOns2T)) ? addOns2T : null;
      List<IfcId>? item_addOns2 = (itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out var item_addOns2T)) ? item_addOns2T : null;
      if (!(SharedDeepComparison.DeepEqualsExpressSet(Database, addOns2, thisAddOns, o.Database, item_addOns2, itemAddOns, true)))
      {
        return false;
      }
      return true;
    }
  }
}
