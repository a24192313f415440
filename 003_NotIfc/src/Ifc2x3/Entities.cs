namespace NotIfc.Ifc2x3 {
  using Obtevia;
  using System.Collections.Generic;
  using System.Linq;
  using Id = System.Int32;

  /// <summary>
  /// IfcShapeAspect
  /// </summary>
  /// <param name="ShapeRepresentations">Entry`1[ReadOnlyCollection`1[#id]]</param>
  /// <param name="Name">Entry`1[#id]</param>
  /// <param name="Description">Entry`1[#id]</param>
  /// <param name="ProductDefinitional">Entry`1[LOGICAL]</param>
  /// <param name="PartOfProductDefinitionShape">Entry`1[#id]</param>
  public sealed class IfcShapeAspect : IfcBase {

    public readonly Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> ShapeRepresentations;
    public readonly Entry<IfcId> Name;
    public readonly Entry<IfcId> Description;
    public readonly Entry<LOGICAL> ProductDefinitional;
    public readonly Entry<IfcId> PartOfProductDefinitionShape;

    /// <inheritdoc/>
    public override IfcClassId ClassId() { return IfcClassId.IfcShapeAspect; }

    /// <summary>
    /// Constructor taking arguments in normal form, including all derived attributes
    /// </summary>
    /// <param name="database">reference to IFC data container</param>
    /// <param name="id">id of data</param>
    public IfcShapeAspect(IfcDatabase database, IfcId id, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> shapeRepresentations_1, Entry<IfcId> name_2, Entry<IfcId> description_3, Entry<LOGICAL> productDefinitional_4, Entry<IfcId> partOfProductDefinitionShape_5)
        : this(database, id, shapeRepresentations_1, name_2, description_3, productDefinitional_4, partOfProductDefinitionShape_5, ComputeContentHash(shapeRepresentations_1, name_2, description_3, productDefinitional_4, partOfProductDefinitionShape_5))
    {
      // The public constructor registers itself immediately, unlike the private one used by Spawn
      // for the lookup dummy, which must never enter a database.
      AddToDatabase();
    }

    /// <summary>
    /// Constructor with the precomputed content hash. Usually this constructor should not be used (use ComputeHash instead).
    /// It is faster though if the contenthash is already known, for example when checking an already known ifc object.
    /// If the constructor is used to create a new ifc object, call the AddToDatabase method to add the object to the database.
    /// </summary>
    /// <param name="database"></param>
    /// <param name="id"></param>
    /// <param name="shapeRepresentations_1"></param>
    /// <param name="name_2"></param>
    /// <param name="description_3"></param>
    /// <param name="productDefinitional_4"></param>
    /// <param name="partOfProductDefinitionShape_5"></param>
    /// <param name="contentHash"></param>
    private IfcShapeAspect(IfcDatabase database, IfcId id, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> shapeRepresentations_1, Entry<IfcId> name_2, Entry<IfcId> description_3, Entry<LOGICAL> productDefinitional_4, Entry<IfcId> partOfProductDefinitionShape_5, uint contentHash)
            : base(database, id, contentHash)
    {
      ShapeRepresentations = shapeRepresentations_1;
      Name = name_2;
      Description = description_3;
      ProductDefinitional = productDefinitional_4;
      PartOfProductDefinitionShape = partOfProductDefinitionShape_5;
    }

    /// <summary>
    /// Spawn a new IfcShapeAspect
    /// </summary>
    /// <remarks>The Spawn mechanism will check if there already exists an IfcShapeAspect with the same content.
    /// If an object exists in the database a handle to that object is returned instead of a new object being created.
    /// </remarks>
    /// <param name="db">The IFC data to spawn the object in</param>
    /// <param name="shapeRepresentations_1">see ifc schema for constructor arguments</param>
    /// <param name="name_2">see ifc schema for constructor arguments</param>
    /// <param name="description_3">see ifc schema for constructor arguments</param>
    /// <param name="productDefinitional_4">see ifc schema for constructor arguments</param>
    /// <param name="partOfProductDefinitionShape_5">see ifc schema for constructor arguments</param>
    /// <returns>An existing object or a new object</returns>
    public static IfcShapeAspect Spawn(IfcDatabase db, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> shapeRepresentations_1, Entry<IfcId> name_2, Entry<IfcId> description_3, Entry<LOGICAL> productDefinitional_4, Entry<IfcId> partOfProductDefinitionShape_5)
    {
      // compute the content hash
      var hash = ComputeContentHash(shapeRepresentations_1, name_2, description_3, productDefinitional_4, partOfProductDefinitionShape_5);
      // construct a dummy with that content hash
      var dummy = new IfcShapeAspect(null, IfcId.Null, shapeRepresentations_1, name_2, description_3, productDefinitional_4, partOfProductDefinitionShape_5, hash);
      // Get the IfcIds of objects in db which have the same content hash and are the same as the dummy object
      var maybe = db.ExistingIfcId(dummy);
      // ExistingIfcId returns null when no stored entity matches the dummy; when several match,
      // the smallest id is taken so repeated spawns of the same content always resolve to the same
      // entity.
      if (maybe != null)
        return (IfcShapeAspect)db.GetObject(new IfcId(maybe.Select(x => x.Id).Min()));

      // New ids are one above the current maximum, so ids handed out by Spawn grow monotonically
      // and never reuse a gap left by removed entities.
      var handle = new IfcShapeAspect(db, new IfcId(db.MaxIfcId() + 1), shapeRepresentations_1, name_2, description_3, productDefinitional_4, partOfProductDefinitionShape_5, hash);
      // The private constructor does not register the object, so AddToDatabase must follow here or
      // the handle would exist outside the database.
      handle.AddToDatabase();
      return handle;
    }

    /// <summary>
    /// Try to create an IfcShapeAspect from textual ifc content
    /// </summary>
    /// <param name="database">IFC data</param>
    /// <param name="id">IfcId</param>
    /// <param name="globalid">Global id, not used by this entity</param>
    /// <param name="data">the data to parse</param>
    /// <returns>true if all the data could be parsed correctly, and the object</returns>
    public static (bool, IfcBase) TryShapeAspectFromIfcString(IfcDatabase database, IfcId id, QGuid globalid, List<string> data)
    {
      bool success = true;
      string ifcString;
      // A missing trailing attribute is read as "$", the unset marker, so short records still
      // parse with the remaining attributes unset.
      ifcString = 0 < data.Count ? data[0] : "$";
      if (!ImportIO.TryFromIfcString(ifcString, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> shapeRepresentations_1))
      {
        success = false;
        Messages.Handle(Messages.Type.Warning, $"IfcShapeAspect {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {ifcString}");
        // On a parse failure the attribute is stored as unset with an empty collection, so later
        // code can test Data without handling a null list.
        shapeRepresentations_1 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      ifcString = 1 < data.Count ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> name_2))
      {
        success = false;
        Messages.Handle(Messages.Type.Warning, $"IfcShapeAspect {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {ifcString}");
        name_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      ifcString = 2 < data.Count ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> description_3))
      {
        success = false;
        Messages.Handle(Messages.Type.Warning, $"IfcShapeAspect {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {ifcString}");
        description_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      ifcString = 3 < data.Count ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(ifcString, out Entry<LOGICAL> productDefinitional_4))
      {
        success = false;
        Messages.Handle(Messages.Type.Warning, $"IfcShapeAspect {ImportIO.ToIfcString(id)} : Cannot parse Entry<LOGICAL> from {ifcString}");
        productDefinitional_4 = new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL);
      }
      ifcString = 4 < data.Count ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> partOfProductDefinitionShape_5))
      {
        success = false;
        Messages.Handle(Messages.Type.Warning, $"IfcShapeAspect {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {ifcString}");
        partOfProductDefinitionShape_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      // The entity is created and registered even when parsing failed; the flag only reports that
      // some attribute fell back to unset.
      return (success, new IfcShapeAspect(database, id, shapeRepresentations_1, name_2, description_3, productDefinitional_4, partOfProductDefinitionShape_5));
    }

    /// <summary>
    /// Convert to valid ifc string
    /// </summary>
    /// <returns>ifc string for this object</returns>
    override public string ToString()
    {
      // Select-typed attributes need the database to write their type wrapper; plain references
      // and lists do not.
      return $"{ImportIO.ToIfcString(IfcId)}= IFCSHAPEASPECT({ImportIO.ToIfcString(ShapeRepresentations)},"
                        + $"{ImportIO.SelectToIfcString(Name, Database)},"
                        + $"{ImportIO.SelectToIfcString(Description, Database)},"
                        + $"{ImportIO.ToIfcString(ProductDefinitional)},"
                        + $"{ImportIO.ToIfcString(PartOfProductDefinitionShape)});";
    }

    /// <inheritdoc/>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      // Unset, null and explicitly null ids are all skipped, so callers only ever receive real
      // references.
      if (ShapeRepresentations.Data == DataEntry.Value && ShapeRepresentations.Value != null)
        foreach (var nullable0 in ShapeRepresentations.Value.Where(id => !id.IsNull))
          yield return nullable0;
      if (Name.Data == DataEntry.Value && !Name.Value.IsNull)
        yield return (Name.Value);
      if (Description.Data == DataEntry.Value && !Description.Value.IsNull)
        yield return (Description.Value);
      if (PartOfProductDefinitionShape.Data == DataEntry.Value && !PartOfProductDefinitionShape.Value.IsNull)
        yield return (PartOfProductDefinitionShape.Value);
    }

    /// <summary>
    /// The id and every reference are translated through map before building the copy;
    /// ProductDefinitional is a plain value and is passed over unchanged.
    /// </summary>
    override public void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var idMapped = SharedExtensions.IfcIdCopy(IfcId, map);
      var maybenameXmapped = ImportExtensions.IfcIdCopy(ShapeRepresentations, map);
      var maybename_2mapped = ImportExtensions.IfcIdCopy(Name, map);
      var maybedescription_3mapped = ImportExtensions.IfcIdCopy(Description, map);
      var maybepartOfProductDefinitionShape_5mapped = ImportExtensions.IfcIdCopy(PartOfProductDefinitionShape, map);
                        // The public constructor adds the copy to the other database, so the
                        // result need not be kept.
                        new IfcShapeAspect(other, idMapped, maybenameXmapped, maybename_2mapped, maybedescription_3mapped, ProductDefinitional, maybepartOfProductDefinitionShape_5mapped);
    }

    override public bool SameData(IIfcBase item)
    {
      return SameContent(item);
    }

    override public bool SameContent(IIfcBase item)
    {
      if (item is IfcShapeAspect shapeAspect)
      {
        // ShapeRepresentations is compared in order, matching the ordered hash in
        // ComputeContentHash; the representation items below are compared as a set instead.
        return ImportExtensions.ContentEquals(ShapeRepresentations, shapeAspect.ShapeRepresentations)
               && Name == shapeAspect.Name
               && Description == shapeAspect.Description
               && ProductDefinitional == shapeAspect.ProductDefinitional
               && PartOfProductDefinitionShape == shapeAspect.PartOfProductDefinitionShape;
      }
      return false;
    }
    /// <summary>
    /// Compute the content hash code for this object, mainly used as constructor argument
    /// </summary>
    /// <param name="shapeRepresentations_1"></param>
    /// <param name="name_2"></param>
    /// <param name="description_3"></param>
    /// <param name="productDefinitional_4"></param>
    /// <param name="partOfProductDefinitionShape_5"></param>
    /// <returns>the content hash</returns>
    static uint ComputeContentHash(Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> shapeRepresentations_1, Entry<IfcId> name_2, Entry<IfcId> description_3, Entry<LOGICAL> productDefinitional_4, Entry<IfcId> partOfProductDefinitionShape_5)
    {
      var hashBuilder = new Crc32();
      // Attributes are fed to the hash in declaration order; changing this order changes every
      // stored content hash and breaks lookups in Spawn.
      ImportExtensions.Add(hashBuilder, shapeRepresentations_1);
      ImportIO.Add(hashBuilder, name_2);
      ImportIO.Add(hashBuilder, description_3);
      ImportIO.Add(hashBuilder, productDefinitional_4);
      ImportIO.Add(hashBuilder, partOfProductDefinitionShape_5);
      // Inverse yields the finished checksum, so two builders given the same input always agree.
      return hashBuilder.Inverse;
    }

    /// <inheritdoc/>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      Crc32 crc32 = new Crc32();
      ImportDeepComparison.AddDeepHash(crc32, Database, ShapeRepresentations, addOns);
      ImportDeepComparison.AddDeepHash(crc32, Database, Name, addOns);
      ImportDeepComparison.AddDeepHash(crc32, Database, Description, addOns);
      ImportIO.Add(crc32, ProductDefinitional);
      // When this aspect is hashed as an add-on of its owning shape, the owner link is skipped;
      // hashing it would walk back to the owner that is already being hashed and recurse.
      if (!callAsAddOn)
        ImportDeepComparison.AddDeepHash(crc32, Database, PartOfProductDefinitionShape, addOns);
      var addOnsListForThis = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> _addOnsListForThis)) ? _addOnsListForThis : null;
      // Add-ons attached to this entity are hashed as a set, so two aspects with the same add-ons
      // in a different order give the same deep hash.
      crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsListForThis, addOns, true));
      return crc32.Inverse;
    }

    /// <see cref="IIfcBase.DeepEquals(Dictionary{IfcId, List{IfcId}}, IIfcBase, Dictionary{IfcId, List{IfcId}}, bool)"/>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null)
        return false;
      if (!(item is IfcShapeAspect other))
        return false;
      // compare content of attributes
      if (!ImportDeepComparison.DeepEquals(Database, ShapeRepresentations, thisAddOns, other.Database, other.ShapeRepresentations, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns))
        return false;
      if (ProductDefinitional != other.ProductDefinitional)
        return false;
      // Skipped for the same reason as in DeepHash: as an add-on, the owner is the object being
      // compared, so following the link would loop back to it.
      if (!callAsAddOn && !ImportDeepComparison.DeepEquals(Database, PartOfProductDefinitionShape, thisAddOns, other.Database, other.PartOfProductDefinitionShape, itemAddOns))
        return false;
      var addOnsListForThis = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var _addOnsListForThis)) ? _addOnsListForThis : null;
      var addOnsListForOther = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var _addOnsListForOther)) ? _addOnsListForOther : null;
      // Add-on lists are compared as sets; a null list on one side counts as no add-ons.
      return SharedDeepComparison.DeepEqualsExpressSet(Database, addOnsListForThis, thisAddOns, other.Database, addOnsListForOther, itemAddOns, true);
    }// end


    /// <inheritdoc/>
    public override IEnumerable<IfcId> AddOnTo()
    {
      // Only PartOfProductDefinitionShape makes an aspect an add-on; an unset or null reference
      // means the aspect stands on its own and yields nothing.
      if (this.PartOfProductDefinitionShape.Data == DataEntry.Value)
      {
        var onto = this.PartOfProductDefinitionShape.Value;
        if (!onto.IsNull)
          return new IfcId[] { this.PartOfProductDefinitionShape.Value };
      }
      return Enumerable.Empty<IfcId>();
    }
  } // end IfcShapeAspect

  /// <summary>Abstract supertype of shape representations</summary>
  /// <param name="OfShapeAspect">Inverted IfcShapeAspect::ShapeRepresentations</param>
  public abstract class IfcShapeModel : IfcRepresentation {
    /// <summary>
    /// Only passes the attributes and precomputed hash to the base; concrete subtypes compute the
    /// hash and register themselves.
    /// </summary>
    protected IfcShapeModel(IfcDatabase database, IfcId id, Entry<IfcId> contextOfItems_1, Entry<IfcId> representationIdentifier_2, Entry<IfcId> representationType_3, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> items_4, uint contentHash)
      : base(database, id, contextOfItems_1, representationIdentifier_2, representationType_3, items_4, contentHash) { }
    #region Members

    /// <inheritdoc/>
    public override IEnumerable<IfcId> ReferencedIfcIds()
      => base.ReferencedIfcIds();

    /// <summary>
    /// Inverse IfcShapeAspect::ShapeRepresentations
    /// </summary>
    public IEnumerable<IfcShapeAspect> OfShapeAspect => Database.GetAllEntitiesOfType(IfcClassId.IfcShapeAspect).Select(x => (IfcShapeAspect)x).Where(x => x.ShapeRepresentations.Data == DataEntry.Value && x.ShapeRepresentations.Value != null && x.ShapeRepresentations.Value.Contains(IfcId));
    #endregion
  } // end IfcShapeModel

  /// <summary>IfcShapeRepresentation</summary>
  /// <param name="OfShapeAspect">Inverted IfcShapeAspect::ShapeRepresentations</param>
  public sealed class IfcShapeRepresentation : IfcShapeModel {

    /// <inheritdoc/>
    public override IfcClassId ClassId() { return IfcClassId.IfcShapeRepresentation; }

    /// <summary>
    /// Constructor taking arguments in normal form, including all derived attributes
    /// </summary>
    /// <param name="database">reference to IFC data container</param>
    /// <param name="id">id of data</param>
    public IfcShapeRepresentation(IfcDatabase database, IfcId id, Entry<IfcId> contextOfItems_1, Entry<IfcId> representationIdentifier_2, Entry<IfcId> representationType_3, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> items_4)
        : this(database, id, contextOfItems_1, representationIdentifier_2, representationType_3, items_4, ComputeContentHash(contextOfItems_1, representationIdentifier_2, representationType_3, items_4))
    {
      AddToDatabase();
    }

    /// <summary>
    /// Constructor with the precomputed content hash. Usually this constructor should not be used (use ComputeHash instead).
    /// It is faster though if the contenthash is already known, for example when checking an already known ifc object.
    /// If the constructor is used to create a new ifc object, call the AddToDatabase method to add the object to the database.
    /// </summary>
    /// <param name="database"></param>
    /// <param name="id"></param>
    /// <param name="contextOfItems_1"></param>
    /// <param name="representationIdentifier_2"></param>
    /// <param name="representationType_3"></param>
    /// <param name="items_4"></param>
    /// <param name="contentHash"></param>
    private IfcShapeRepresentation(IfcDatabase database, IfcId id, Entry<IfcId> contextOfItems_1, Entry<IfcId> representationIdentifier_2, Entry<IfcId> representationType_3, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> items_4, uint contentHash)
            : base(database, id, contextOfItems_1, representationIdentifier_2, representationType_3, items_4, contentHash)
    {
    }

    /// <summary>
    /// Spawn a new IfcShapeRepresentation
    /// </summary>
    /// <remarks>The Spawn mechanism will check if there already exists an IfcShapeRepresentation with the same content.
    /// If an object exists in the database a handle to that object is returned instead of a new object being created.
    /// </remarks>
    /// <param name="db">The IFC data to spawn the object in</param>
    /// <param name="contextOfItems_1">see ifc schema for constructor arguments</param>
    /// <param name="representationIdentifier_2">see ifc schema for constructor arguments</param>
    /// <param name="representationType_3">see ifc schema for constructor arguments</param>
    /// <param name="items_4">see ifc schema for constructor arguments</param>
    /// <returns>An existing object or a new object</returns>
    public static IfcShapeRepresentation Spawn(IfcDatabase db, Entry<IfcId> contextOfItems_1, Entry<IfcId> representationIdentifier_2, Entry<IfcId> representationType_3, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> items_4)
    {
      // compute the content hash
      var hash = ComputeContentHash(contextOfItems_1, representationIdentifier_2, representationType_3, items_4);
      // construct a dummy with that content hash
      var dummy = new IfcShapeRepresentation(null, IfcId.Null, contextOfItems_1, representationIdentifier_2, representationType_3, items_4, hash);
      // Get the IfcIds of objects in db which have the same content hash and are the same as the dummy object
      var maybe = db.ExistingIfcId(dummy);
      // A null result means no match; among several matches the smallest id is returned, as in
      // IfcShapeAspect.Spawn.
      if (maybe != null)
        return (IfcShapeRepresentation)db.GetObject(new IfcId(maybe.Select(x => x.Id).Min()));

      // The new id is one above the current maximum; the private constructor leaves registration
      // to the next line.
      var handle = new IfcShapeRepresentation(db, new IfcId(db.MaxIfcId() + 1), contextOfItems_1, representationIdentifier_2, representationType_3, items_4, hash);
      handle.AddToDatabase();
      return handle;
    }

    /// <summary>
    /// Try to create an IfcShapeRepresentation from textual ifc content
    /// </summary>
    /// <param name="database">IFC data</param>
    /// <param name="id">IfcId</param>
    /// <param name="globalid">Global id, not used by this entity</param>
    /// <param name="data">the data to parse</param>
    /// <returns>true if all the data could be parsed correctly, and the object</returns>
    public static (bool, IfcBase) TryShapeRepresentationFromIfcString(IfcDatabase database, IfcId id, QGuid globalid, List<string> data)
    {
      bool success = true;
      string ifcString;
      ifcString = 0 < data.Count ? data[0] : "$";
      if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> contextOfItems_1))
      {
        success = false;
        Messages.Handle(Messages.Type.Warning, $"IfcShapeRepresentation {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {ifcString}");
        contextOfItems_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      ifcString = 1 < data.Count ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> representationIdentifier_2))
      {
        success = false;
        Messages.Handle(Messages.Type.Warning, $"IfcShapeRepresentation {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {ifcString}");
        representationIdentifier_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      ifcString = 2 < data.Count ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> representationType_3))
      {
        success = false;
        Messages.Handle(Messages.Type.Warning, $"IfcShapeRepresentation {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {ifcString}");
        representationType_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      ifcString = 3 < data.Count ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(ifcString, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> items_4))
      {
        success = false;
        Messages.Handle(Messages.Type.Warning, $"IfcShapeRepresentation {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {ifcString}");
        items_4 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }

      return (success, new IfcShapeRepresentation(database, id, contextOfItems_1, representationIdentifier_2, representationType_3, items_4));
    }

    /// <summary>
    /// Convert to valid ifc string
    /// </summary>
    /// <returns>ifc string for this object</returns>
    override public string ToString()
    {
      return $"{ImportIO.ToIfcString(IfcId)}= IFCSHAPEREPRESENTATION({ImportIO.ToIfcString(ContextOfItems)},"
                        + $"{ImportIO.SelectToIfcString(RepresentationIdentifier, Database)},"
                        + $"{ImportIO.SelectToIfcString(RepresentationType, Database)},"
                        + $"{ImportIO.ToIfcString(Items)});";
    }

    /// <inheritdoc/>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      return base.ReferencedIfcIds();

    }

    override public void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var idMapped = SharedExtensions.IfcIdCopy(IfcId, map);
      var maybecontextOfItems_1mapped = ImportExtensions.IfcIdCopy(ContextOfItems, map);
      var mayberepresentationIdentifier_2mapped = ImportExtensions.IfcIdCopy(RepresentationIdentifier, map);
      var mayberepresentationType_3mapped = ImportExtensions.IfcIdCopy(RepresentationType, map);
      var maybeitems_4mapped = ImportExtensions.IfcIdCopy(Items, map);
                        new IfcShapeRepresentation(other, idMapped, maybecontextOfItems_1mapped, mayberepresentationIdentifier_2mapped, mayberepresentationType_3mapped, maybeitems_4mapped);
    }

    override public bool SameData(IIfcBase item)
    {
      return SameContent(item);
    }

    override public bool SameContent(IIfcBase item)
    {
      if (item is IfcShapeRepresentation shapeRepresentation)
      {
        // Items is compared as an unordered set, in step with AddExpressSet in ComputeContentHash,
        // so reordered items count as the same content.
        return ContextOfItems == shapeRepresentation.ContextOfItems
               && RepresentationIdentifier == shapeRepresentation.RepresentationIdentifier
               && RepresentationType == shapeRepresentation.RepresentationType
               && ImportExtensions.ContentEqualsExpressSet(Items, shapeRepresentation.Items);
      }
      return false;
    }
    /// <summary>
    /// Compute the content hash code for this object, mainly used as constructor argument
    /// </summary>
    /// <param name="contextOfItems_1"></param>
    /// <param name="representationIdentifier_2"></param>
    /// <param name="representationType_3"></param>
    /// <param name="items_4"></param>
    /// <returns>the content hash</returns>
    static uint ComputeContentHash(Entry<IfcId> contextOfItems_1, Entry<IfcId> representationIdentifier_2, Entry<IfcId> representationType_3, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> items_4)
    {
      var hashBuilder = new Crc32();
      ImportIO.Add(hashBuilder, contextOfItems_1);
      ImportIO.Add(hashBuilder, representationIdentifier_2);
      ImportIO.Add(hashBuilder, representationType_3);
      // Items are hashed as a set so their order does not affect the hash; this must stay
      // consistent with SameContent.
      ImportExtensions.AddExpressSet(hashBuilder, items_4);
      return hashBuilder.Inverse;
    }

    /// <inheritdoc/>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      Crc32 crc32 = new Crc32();
      ImportDeepComparison.AddDeepHash(crc32, Database, ContextOfItems, addOns);
      ImportDeepComparison.AddDeepHash(crc32, Database, RepresentationIdentifier, addOns);
      ImportDeepComparison.AddDeepHash(crc32, Database, RepresentationType, addOns);
      // Set hashing here keeps the deep hash independent of item order, as DeepEqualsExpressSet
      // requires below.
      ImportDeepComparison.AddDeepHashExpressSet(crc32, Database, Items, addOns);
      var addOnsListForThis = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> _addOnsListForThis)) ? _addOnsListForThis : null;
      crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsListForThis, addOns, true));
      return crc32.Inverse;
    }

    /// <see cref="IIfcBase.DeepEquals(Dictionary{IfcId, List{IfcId}}, IIfcBase, Dictionary{IfcId, List{IfcId}}, bool)"/>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null)
        return false;
      if (!(item is IfcShapeRepresentation other))
        return false;
      // compare content of attributes
      if (!ImportDeepComparison.DeepEquals(Database, ContextOfItems, thisAddOns, other.Database, other.ContextOfItems, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, RepresentationIdentifier, thisAddOns, other.Database, other.RepresentationIdentifier, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, RepresentationType, thisAddOns, other.Database, other.RepresentationType, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEqualsExpressSet(Database, Items, thisAddOns, other.Database, other.Items, itemAddOns))
        return false;
      var addOnsListForThis = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var _addOnsListForThis)) ? _addOnsListForThis : null;
      var addOnsListForOther = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var _addOnsListForOther)) ? _addOnsListForOther : null;
      return SharedDeepComparison.DeepEqualsExpressSet(Database, addOnsListForThis, thisAddOns, other.Database, addOnsListForOther, itemAddOns, true);
    }// end


    /// <inheritdoc/>
    public override IEnumerable<IfcId> AddOnTo()
    {
      // A shape representation is never an add-on to another entity, so it always stands on its
      // own in deep comparisons.
      return Enumerable.Empty<IfcId>();
    }
  } // end IfcShapeRepresentation

  /// <summary>
  /// IfcShellBasedSurfaceModel
  /// </summary>
  /// <param name="SbsmBoundary">Entry`1[ReadOnlyCollection`1[#id]]</param>
  public sealed class IfcShellBasedSurfaceModel : IfcGeometricRepresentationItem {
    #region Members

    public readonly Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> SbsmBoundary;
    #endregion

    /// <inheritdoc/>
    public override IfcClassId ClassId() { return IfcClassId.IfcShellBasedSurfaceModel; }

    /// <summary>
    /// Constructor taking arguments in normal form, including all derived attributes
    /// </summary>
    /// <param name="database">reference to IFC data container</param>
    /// <param name="id">id of data</param>
    public IfcShellBasedSurfaceModel(IfcDatabase database, IfcId id, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> sbsmBoundary_1)
        : this(database, id, sbsmBoundary_1, ComputeContentHash(sbsmBoundary_1))
    {
      AddToDatabase();
    }

    /// <summary>
    /// Constructor with the precomputed content hash. Usually this constructor should not be used (use ComputeHash instead).
    /// It is faster though if the contenthash is already known, for example when checking an already known ifc object.
    /// If the constructor is used to create a new ifc object, call the AddToDatabase method to add the object to the database.
    /// </summary>
    /// <param name="database"></param>
    /// <param name="id"></param>
    /// <param name="sbsmBoundary_1"></param>
    /// <param name="contentHash"></param>
    private IfcShellBasedSurfaceModel(IfcDatabase database, IfcId id, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> sbsmBoundary_1, uint contentHash)
            : base(database, id, contentHash)
    {
      SbsmBoundary = sbsmBoundary_1;
    }

    /// <summary>
    /// Spawn a new IfcShellBasedSurfaceModel
    /// </summary>
    /// <remarks>The Spawn mechanism will check if there already exists an IfcShellBasedSurfaceModel with the same content.
    /// If an object exists in the database a handle to that object is returned instead of a new object being created.
    /// </remarks>
    /// <param name="db">The IFC data to spawn the object in</param>
    /// <param name="sbsmBoundary_1">see ifc schema for constructor arguments</param>
    /// <returns>An existing object or a new object</returns>
    public static IfcShellBasedSurfaceModel Spawn(IfcDatabase db, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> sbsmBoundary_1)
    {
      // compute the content hash
      var hash = ComputeContentHash(sbsmBoundary_1);
      // construct a dummy with that content hash
      var dummy = new IfcShellBasedSurfaceModel(null, IfcId.Null, sbsmBoundary_1, hash);
      // Get the IfcIds of objects in db which have the same content hash and are the same as the dummy object
      var maybe = db.ExistingIfcId(dummy);
      // A null result means no existing model has this boundary; otherwise the lowest matching id
      // is reused.
      if (maybe != null)
        return (IfcShellBasedSurfaceModel)db.GetObject(new IfcId(maybe.Select(x => x.Id).Min()));

      // The private constructor does not register, so AddToDatabase follows explicitly.
      var handle = new IfcShellBasedSurfaceModel(db, new IfcId(db.MaxIfcId() + 1), sbsmBoundary_1, hash);
      handle.AddToDatabase();
      return handle;
    }

    /// <summary>
    /// Try to create an IfcShellBasedSurfaceModel from textual ifc content
    /// </summary>
    /// <param name="database">IFC data</param>
    /// <param name="id">IfcId</param>
    /// <param name="globalid">Global id, not used by this entity</param>
    /// <param name="data">the data to parse</param>
    /// <returns>true if all the data could be parsed correctly, and the object</returns>
    public static (bool, IfcBase) TryShellBasedSurfaceModelFromIfcString(IfcDatabase database, IfcId id, QGuid globalid, List<string> data)
    {
      bool success = true;
      string ifcString;
      ifcString = 0 < data.Count ? data[0] : "$";
      // The boundary is parsed as a select, which needs the database to resolve the wrapped type;
      // this differs from the plain list parsing in the other entities.
      if (!ImportIO.TrySelectFromIfcString(ifcString, database, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> sbsmBoundary_1))
      {
        success = false;
        Messages.Handle(Messages.Type.Warning, $"IfcShellBasedSurfaceModel {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {ifcString}");
        // Falls back to unset with an empty collection so the entity can still be built and
        // registered.
        sbsmBoundary_1 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }

      return (success, new IfcShellBasedSurfaceModel(database, id, sbsmBoundary_1));
    }

    /// <summary>
    /// Convert to valid ifc string
    /// </summary>
    /// <returns>ifc string for this object</returns>
    override public string ToString()
    {
      // The boundary is written through the select path so the type wrapper read on import is
      // written back out.
      return $"{ImportIO.ToIfcString(IfcId)}= IFCSHELLBASEDSURFACEMODEL({ImportIO.SelectToIfcString(SbsmBoundary, Database)});";
    }

    /// <inheritdoc/>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      if (SbsmBoundary.Data == DataEntry.Value && SbsmBoundary.Value != null)
        foreach (var nullable0 in SbsmBoundary.Value.Where(id => !id.IsNull))
          yield return nullable0;
    }

    override public void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var idMapped = SharedExtensions.IfcIdCopy(IfcId, map);
      var maybesbsmBoundary_1mapped = ImportExtensions.IfcIdCopy(SbsmBoundary, map);
                        // The public constructor registers the copy in the other database.
                        new IfcShellBasedSurfaceModel(other, idMapped, maybesbsmBoundary_1mapped);
    }

    override public bool SameData(IIfcBase item)
    {
      return SameContent(item);
    }

    override public bool SameContent(IIfcBase item)
    {
      if (item is IfcShellBasedSurfaceModel shellBasedSurfaceModel)
      {
        // The boundary shells are compared as a set, matching the set hash in ComputeContentHash.
        return ImportExtensions.ContentEqualsExpressSet(SbsmBoundary, shellBasedSurfaceModel.SbsmBoundary);
      }
      return false;
    }
    /// <summary>
    /// Compute the content hash code for this object, mainly used as constructor argument
    /// </summary>
    /// <param name="sbsmBoundary_1"></param>
    /// <returns>the content hash</returns>
    static uint ComputeContentHash(Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> sbsmBoundary_1)
    {
      var hashBuilder = new Crc32();
      // Shell order does not change the hash; reordered boundaries spawn to the same entity.
      ImportExtensions.AddExpressSet(hashBuilder, sbsmBoundary_1);
      return hashBuilder.Inverse;
    }

    /// <inheritdoc/>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      Crc32 crc32 = new Crc32();
      ImportDeepComparison.AddDeepHashExpressSet(crc32, Database, SbsmBoundary, addOns);
      var addOnsListForThis = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> _addOnsListForThis)) ? _addOnsListForThis : null;
      crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsListForThis, addOns, true));
      return crc32.Inverse;
    }

    /// <see cref="IIfcBase.DeepEquals(Dictionary{IfcId, List{IfcId}}, IIfcBase, Dictionary{IfcId, List{IfcId}}, bool)"/>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null)
        return false;
      if (!(item is IfcShellBasedSurfaceModel other))
        return false;
      // compare content of attributes
      if (!ImportDeepComparison.DeepEqualsExpressSet(Database, SbsmBoundary, thisAddOns, other.Database, other.SbsmBoundary, itemAddOns))
        return false;
      var addOnsListForThis = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var _addOnsListForThis)) ? _addOnsListForThis : null;
      var addOnsListForOther = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var _addOnsListForOther)) ? _addOnsListForOther : null;
      return SharedDeepComparison.DeepEqualsExpressSet(Database, addOnsListForThis, thisAddOns, other.Database, addOnsListForOther, itemAddOns, true);
    }// end


    /// <inheritdoc/>
    public override IEnumerable<IfcId> AddOnTo()
    {
      // A shell-based surface model is never an add-on, so it has no owner to report.
      return Enumerable.Empty<IfcId>();
    }
  } // end IfcShellBasedSurfaceModel

  /// <summary>
  /// IfcSimpleProperty
  /// </summary>
  /// <param name="Name">Entry`1[#id]</param>
  /// <param name="Description">Entry`1[#id]</param>
  public abstract class IfcSimpleProperty : IfcProperty {
    /// <summary>
    /// Abstract base that forwards name, description and the precomputed hash; concrete properties
    /// compute the hash and register.
    /// </summary>
    protected IfcSimpleProperty(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, uint contentHash)
      : base(database, id, name_1, description_2, contentHash) { }
    #region Members

    /// <inheritdoc/>
    public override IEnumerable<IfcId> ReferencedIfcIds()
      => base.ReferencedIfcIds();
    #endregion
  } // end IfcSimpleProperty
}
