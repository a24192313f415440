/*
 * Represents an IFC shape aspect, an entity without a GlobalId that lists shape representation ids
 * and may hold a PartOfProductDefinitionShape reference. Spawn first looks in the database for an
 * object with the same content and reuses the one with the lowest id; only if none matches does it
 * create a new one. The parser and AddCopyTo instead build directly through the public
 * constructor, which adds each object to the database. Because AddOnTo names
 * PartOfProductDefinitionShape, DeepHash and DeepEquals leave that reference out when called as an
 * add-on. HasExternalReferences derives an inverse relation by scanning the database.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

using NotIfc;
using System;
using ImportExtensions = NotIfc.ImportExtensions;

namespace NotIfc.Ifc4x3Add2 {
  public sealed class IfcShapeAspect : IfcBase, IIfcResourceObjectSelect {
    /// <summary>
    /// A list of ids, compared with ContentEquals and hashed with plain Add, so it is treated as a
    /// list, not as a set.
    /// </summary>
    public readonly Entry<ReadOnlyCollection<IfcId>> ShapeRepresentations;
    public readonly Entry<IfcId> Name;
    public readonly Entry<IfcId> Description;
    /// <summary>
    /// LOGICAL holds no id, so AddCopyTo copies it unchanged and ReferencedIfcIds skips it.
    /// </summary>
    public readonly Entry<LOGICAL> ProductDefinitional;
    public readonly Entry<IfcId> PartOfProductDefinitionShape;
    public override IfcClassId ClassId() {
      return IfcClassId.IfcShapeAspect;
    }
    /// <summary>
    /// Hashes all five attributes, chains to the private constructor, then calls AddToDatabase. The
    /// parser and AddCopyTo use this path, and neither checks for an existing object with the same
    /// content.
    /// </summary>
    public IfcShapeAspect(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> shapeRepresentations_1, Entry<IfcId> name_2, Entry<IfcId> description_3, Entry<LOGICAL> productDefinitional_4, Entry<IfcId> partOfProductDefinitionShape_5) : this(database, id, shapeRepresentations_1, name_2, description_3, productDefinitional_4, partOfProductDefinitionShape_5, ComputeContentHash(shapeRepresentations_1, name_2, description_3, productDefinitional_4, partOfProductDefinitionShape_5)) {
      AddToDatabase();
    }
    /// <summary>
    /// Does not add the object to any database, which lets Spawn build a probe with a null database
    /// and IfcId.Null.
    /// </summary>
    private IfcShapeAspect(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> shapeRepresentations_1, Entry<IfcId> name_2, Entry<IfcId> description_3, Entry<LOGICAL> productDefinitional_4, Entry<IfcId> partOfProductDefinitionShape_5, uint contentHash) : base(database, id, contentHash) {
      this.ShapeRepresentations = shapeRepresentations_1;
      this.Name = name_2;
      this.Description = description_3;
      this.ProductDefinitional = productDefinitional_4;
      this.PartOfProductDefinitionShape = partOfProductDefinitionShape_5;
    }
    public static IfcShapeAspect Spawn(IfcDatabase db, Entry<ReadOnlyCollection<IfcId>> shapeRepresentations_1, Entry<IfcId> name_2, Entry<IfcId> description_3, Entry<LOGICAL> productDefinitional_4, Entry<IfcId> partOfProductDefinitionShape_5) {
      uint contentHash = ComputeContentHash(shapeRepresentations_1, name_2, description_3, productDefinitional_4, partOfProductDefinitionShape_5);
      // The probe only carries the attributes and the precomputed hash for ExistingIfcId to match
      // against; it is never added to db.
      IEnumerable<IfcId> candidates = db.ExistingIfcId(new IfcShapeAspect(null, IfcId.Null, shapeRepresentations_1, name_2, description_3, productDefinitional_4, partOfProductDefinitionShape_5, contentHash));
      if (candidates != null) {
        // When several objects match, the one with the smallest numeric id is returned: candidates
        // 17 and 9 give 9.
        return (IfcShapeAspect) db.GetObject(new IfcId(candidates.Select(x => x.Id).Min()));
      } else {
        // No match: the new id is one past the maximum, and AddToDatabase is called explicitly
        // because the private constructor skips it.
        IfcShapeAspect newEntity = new IfcShapeAspect(db, new IfcId(db.MaxIfcId() + 1), shapeRepresentations_1, name_2, description_3, productDefinitional_4, partOfProductDefinitionShape_5, contentHash);
        newEntity.AddToDatabase();
        return newEntity;
      }
    }
    /// <summary>
    /// Positions 0 to 4 map to the five attributes in declaration order, since this entity has no
    /// GlobalId field in front. A missing position counts as "$", and a bad field falls back to a
    /// Null entry with a warning. The object is built and added to the database even when the
    /// returned flag is false.
    /// </summary>
    public static (bool, IfcBase) TryShapeAspectFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId, List<string> data) {
      string item0 = 0 < data.Count ? data[0] : "$";
      bool res0 = true;
      if (!ImportIO.TryFromIfcString(item0, out Entry<ReadOnlyCollection<IfcId>> parsed_shapeRepresentations_1_)) {
        res0 = false;
        Messages.Handle(Messages.Type.Warning, "IfcShapeAspect " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + item0);
        parsed_shapeRepresentations_1_ = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      string item1 = 1 < data.Count ? data[1] : "$";
      bool res1 = true;
      if (!ImportIO.TryFromIfcString(item1, out Entry<IfcId> parsed_name_2_)) {
        res1 = false;
        Messages.Handle(Messages.Type.Warning, "IfcShapeAspect " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item1);
        parsed_name_2_ = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      string item2 = 2 < data.Count ? data[2] : "$";
      bool res2 = true;
      if (!ImportIO.TryFromIfcString(item2, out Entry<IfcId> parsed_description_3_)) {
        res2 = false;
        Messages.Handle(Messages.Type.Warning, "IfcShapeAspect " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item2);
        parsed_description_3_ = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      string item3 = 3 < data.Count ? data[3] : "$";
      bool res3 = true;
      if (!ImportIO.TryFromIfcString(item3, out Entry<LOGICAL> parsed_productDefinitional_4_)) {
        res3 = false;
        Messages.Handle(Messages.Type.Warning, "IfcShapeAspect " + id.ToIfcString() + " : Cannot parse Entry<LOGICAL> from " + item3);
        parsed_productDefinitional_4_ = new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL);
      }
      string item4 = 4 < data.Count ? data[4] : "$";
      bool res4 = true;
      // The last attribute goes through the select parser, which also takes the database.
      if (!ImportIO.TrySelectFromIfcString(item4, database, out Entry<IfcId> parsed_partOfProductDefinitionShape_5_)) {
        res4 = false;
        Messages.Handle(Messages.Type.Warning, "IfcShapeAspect " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + item4);
        parsed_partOfProductDefinitionShape_5_ = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      return (res0 && res1 && res2 && res3 && res4, new IfcShapeAspect(database, id, parsed_shapeRepresentations_1_, parsed_name_2_, parsed_description_3_, parsed_productDefinitional_4_, parsed_partOfProductDefinitionShape_5_));
    }
    public override string ToString() {
      // Writes the five attributes in the same positional order the parser reads them, with no
      // GlobalId first.
      return (((((IfcId.ToIfcString() + "= IFCSHAPEASPECT(" + this.ShapeRepresentations.ToIfcString() + ",") + this.Name.SelectToIfcString(this.Database) + ",") + this.Description.SelectToIfcString(this.Database) + ",") + this.ProductDefinitional.ToIfcString() + ",") + this.PartOfProductDefinitionShape.SelectToIfcString(this.Database) + ");");
    }
    /// <summary>
    /// Yields lazily and only present, non-null ids: null ids inside the collection are filtered
    /// out, and a Null entry or a null collection contributes nothing.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() {
      if (this.ShapeRepresentations.Data == DataEntry.Value && this.ShapeRepresentations.Value != null) {
        foreach (var value in this.ShapeRepresentations.Value.Where(id => !id.IsNull)) {
          yield return value;
        }
      }
      if (this.Name.Data == DataEntry.Value && !this.Name.Value.IsNull) {
        yield return this.Name.Value;
      }
      if (this.Description.Data == DataEntry.Value && !this.Description.Value.IsNull) {
        yield return this.Description.Value;
      }
      if (this.PartOfProductDefinitionShape.Data == DataEntry.Value && !this.PartOfProductDefinitionShape.Value.IsNull) {
        yield return this.PartOfProductDefinitionShape.Value;
      }
      yield break;
    }
    /// <summary>
    /// Copies into other with the id and all four id-valued attributes remapped through map.
    /// ProductDefinitional is carried over unchanged. The public constructor adds the copy without
    /// any duplicate lookup.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      IfcId id = this.IfcId.IfcIdCopy(map);
      Entry<ReadOnlyCollection<IfcId>> parsed_shapeRepresentations_1_ = this.ShapeRepresentations.IfcIdCopy(map);
      Entry<IfcId> parsed_name_2_ = this.Name.IfcIdCopy(map);
      Entry<IfcId> parsed_description_3_ = this.Description.IfcIdCopy(map);
      Entry<IfcId> parsed_partOfProductDefinitionShape_5_ = this.PartOfProductDefinitionShape.IfcIdCopy(map);
      new IfcShapeAspect(other, id, parsed_shapeRepresentations_1_, parsed_name_2_, parsed_description_3_, this.ProductDefinitional, parsed_partOfProductDefinitionShape_5_);
    }
    /// <summary>
    /// With no GlobalId or OwnerHistory, full equality is the same as content equality.
    /// </summary>
    public override bool SameData(IIfcBase item) {
      return this.SameContent(item);
    }
    public override bool SameContent(IIfcBase item) {
      if (item != null && item is IfcShapeAspect otherIfcShapeAspect && this.ShapeRepresentations.ContentEquals(otherIfcShapeAspect.ShapeRepresentations) && this.Name == otherIfcShapeAspect.Name && this.Description == otherIfcShapeAspect.Description && this.ProductDefinitional == otherIfcShapeAspect.ProductDefinitional && this.PartOfProductDefinitionShape == otherIfcShapeAspect.PartOfProductDefinitionShape) {
        return true;
      }
      return false;
    }
    /// <summary>
    /// Covers the same five attributes that SameContent compares, with the collection hashed in
    /// order.
    /// </summary>
    private static uint ComputeContentHash(Entry<ReadOnlyCollection<IfcId>> shapeRepresentations_1, Entry<IfcId> name_2, Entry<IfcId> description_3, Entry<LOGICAL> productDefinitional_4, Entry<IfcId> partOfProductDefinitionShape_5) {
      Crc32 crc32 = new Crc32();
      crc32.Add(shapeRepresentations_1);
      crc32.Add(name_2);
      crc32.Add(description_3);
      crc32.Add(productDefinitional_4);
      crc32.Add(partOfProductDefinitionShape_5);
      return crc32.Inverse;
    }
    /// <summary>
    /// Names PartOfProductDefinitionShape as the entity this aspect is an add-on to when that
    /// reference is set, and nothing otherwise.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo() {
      if (((PartOfProductDefinitionShape.Data == DataEntry.Value) && !(PartOfProductDefinitionShape.Value.IsNull))) {
        return new IfcId[]{PartOfProductDefinitionShape.Value};
      }
      return Enumerable.Empty<IfcId>();
    }
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
      Crc32 bytes = new Crc32();
      ImportDeepComparison.AddDeepHash(bytes, this.Database, this.ShapeRepresentations, addOns);
      ImportDeepComparison.AddDeepHash(bytes, this.Database, this.Name, addOns);
      ImportDeepComparison.AddDeepHash(bytes, this.Database, this.Description, addOns);
      bytes.Add(this.ProductDefinitional);
      // Called as an add-on, the owner reference is left out, since that owner is the entity whose
      // hash is taking this aspect in.
      if (!callAsAddOn) {
        ImportDeepComparison.AddDeepHash(bytes, this.Database, this.PartOfProductDefinitionShape, addOns);
      }
      List<IfcId> addOnIds = addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> found) ? found : null;
      // Add-ons registered under this aspect's own id are folded in as a set; null is passed when
      // there are none.
      bytes.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, addOnIds, addOns, true));
      return bytes.Inverse;
    }
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
      if (item == null) {
        return false;
      }
      if (!(item is IfcShapeAspect other)) {
        return false;
      }
      if (!ImportDeepComparison.DeepEquals(this.Database, this.ShapeRepresentations, thisAddOns, other.Database, other.ShapeRepresentations, itemAddOns)) {
        return false;
      }
      if (!ImportDeepComparison.DeepEquals(this.Database, this.Name, thisAddOns, other.Database, other.Name, itemAddOns)) {
        return false;
      }
      if (!ImportDeepComparison.DeepEquals(this.Database, this.Description, thisAddOns, other.Database, other.Description, itemAddOns)) {
        return false;
      }
      if (this.ProductDefinitional != other.ProductDefinitional) {
        return false;
      }
      // Mirrors DeepHash: the owner reference is compared only when not called as an add-on.
      if (!callAsAddOn && !ImportDeepComparison.DeepEquals(this.Database, this.PartOfProductDefinitionShape, thisAddOns, other.Database, other.PartOfProductDefinitionShape, itemAddOns)) {
        return false;
      }
      List<IfcId> thisAddOnIds = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> thisFound) ? thisFound : null;
      List<IfcId> otherAddOnIds = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> otherFound) ? otherFound : null;
      return SharedDeepComparison.DeepEqualsExpressSet(this.Database, thisAddOnIds, thisAddOns, other.Database, otherAddOnIds, itemAddOns, true);
    }
    /// <summary>
    /// Inverse lookup that scans every IfcExternalReferenceRelationship in the database and keeps
    /// those whose RelatedResourceObjects contains this id. The query is lazy, so each enumeration
    /// repeats the full scan.
    /// </summary>
    public IEnumerable<IfcExternalReferenceRelationship> HasExternalReferences => Database.GetAllEntitiesOfType(IfcClassId.IfcExternalReferenceRelationship).Select(x => (IfcExternalReferenceRelationship) x).Where(x => x.RelatedResourceObjects.Data == DataEntry.Value && x.RelatedResourceObjects.Value != null && x.RelatedResourceObjects.Value.Contains(IfcId));
  }
}
