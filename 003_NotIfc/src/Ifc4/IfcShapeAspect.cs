/*
 * Defines two IFC entity classes and their abstract base: a shape aspect, which groups the shape
 * representations of one product part, and the shape representation itself. Objects come from
 * parsing the positional fields of a STEP-style record, from copying under an id map, or from
 * spawning into another database, and each public constructor registers the new object with its
 * database. Spawn paths first build a detached probe with no database and a null id, and create a
 * new object with the next free id only when the target holds no match. A shape aspect is an
 * add-on of the shape named in PartOfProductDefinitionShape, so deep copies carry it through
 * SpawnAddOnTo, and deep hashing and comparison skip that back link when called for an add-on.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4 {
      /// <summary>
      /// An identifiable part of the shape of a product, grouping the shape representations that describe that part.
      /// </summary>
      public sealed class IfcShapeAspect : IfcBase {
            /// <summary>
            /// Type tag that identifies this class in the database, for example when
            /// GetAllEntitiesOfType selects entities.
            /// </summary>
            public override IfcClassId ClassId() => IfcClassId.IfcShapeAspect;
            /// <summary>
            /// Representations that are used to represent a part of shape of the product.
            /// </summary>
            public readonly Entry<ReadOnlyCollection<IfcId>> ShapeRepresentations;
            /// <summary>
            /// Formal name given to the aspect of the product, in the project language.
            /// </summary>
            public readonly Entry<IfcId> Name;
            /// <summary>
            /// Formal description given to the shape aspect of the product, in the project language.
            /// </summary>
            public readonly Entry<IfcId> Description;
            /// <summary>
            /// Exclusive OR choice of whether the shape aspect is the product definitional shape, or serves to form part of the product shape (if FALSE), in which case the PartOfProductDefinitionShape points to that shape.
            /// </summary>
            public readonly Entry<LOGICAL> ProductDefinitional;
            /// <summary>
            /// The instance of the product definition shape to which the shape aspect belongs to. This attribute is required if the ProductDefinitional attribute is set to FALSE.
            /// </summary>
            public readonly Entry<IfcId> PartOfProductDefinitionShape;
            /// <summary>
            /// Public entry point for parsing and AddCopyTo: it computes the content hash from the
            /// five fields and then calls AddToDatabase, so building an object with this
            /// constructor always registers it under the given id.
            /// </summary>
            public IfcShapeAspect(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> shapeRepresentations_1, Entry<IfcId> name_2, Entry<IfcId> description_3, Entry<LOGICAL> productDefinitional_4, Entry<IfcId> partOfProductDefinitionShape_5) : this(database, id, shapeRepresentations_1, name_2, description_3, productDefinitional_4, partOfProductDefinitionShape_5, ComputeContentHash(shapeRepresentations_1, name_2, description_3, productDefinitional_4, partOfProductDefinitionShape_5)) { AddToDatabase(); }
            /// <summary>
            /// Stores the fields without registering anything. Spawn paths use it in two ways: to
            /// build a detached probe with a null database and IfcId.Null for duplicate lookup, and
            /// to build the real object before an explicit AddToDatabase, which lets them reuse the
            /// probe's hash.
            /// </summary>
            private IfcShapeAspect(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> shapeRepresentations_1, Entry<IfcId> name_2, Entry<IfcId> description_3, Entry<LOGICAL> productDefinitional_4, Entry<IfcId> partOfProductDefinitionShape_5, uint contentHash) : base(database, id, contentHash) {
                  ShapeRepresentations = shapeRepresentations_1;
                  Name = name_2;
                  Description = description_3;
                  ProductDefinitional = productDefinitional_4;
                  PartOfProductDefinitionShape = partOfProductDefinitionShape_5;
            }
            /// <summary>
            /// Returns the object in db whose content matches the given fields, or creates one.
            /// When several ids match, the smallest wins: if the database reports ids 17 and 9, the
            /// object with id 9 is returned. A new object gets MaxIfcId() + 1, so with ids up to
            /// 120 it becomes 121.
            /// </summary>
            public static IfcShapeAspect Spawn(IfcDatabase db, Entry<ReadOnlyCollection<IfcId>> shapeRepresentations_1, Entry<IfcId> name_2, Entry<IfcId> description_3, Entry<LOGICAL> productDefinitional_4, Entry<IfcId> partOfProductDefinitionShape_5) {
                  var dup = new IfcShapeAspect(null, IfcId.Null, shapeRepresentations_1, name_2, description_3, productDefinitional_4, partOfProductDefinitionShape_5, ComputeContentHash(shapeRepresentations_1, name_2, description_3, productDefinitional_4, partOfProductDefinitionShape_5));
                  // The probe carries only the content hash and field values; it is never added to
                  // any database, so it can be thrown away after the lookup.
                  var existingIds = db.ExistingIfcId(dup);
                  if (existingIds != null) {
                        return (IfcShapeAspect)db.GetObject(new IfcId(existingIds.Select(x => x.Id).Min()));
                  }
                  // dup.ContentHash is passed on because it was computed from the same fields, so
                  // the hash is not computed a second time.
                  var result = new IfcShapeAspect(db, new IfcId(db.MaxIfcId() + 1), shapeRepresentations_1, name_2, description_3, productDefinitional_4, partOfProductDefinitionShape_5, dup.ContentHash);
                  result.AddToDatabase();
                  return result;
            }
            /// <summary>
            /// Builds a shape aspect from the comma-split field strings of one record. A parse
            /// failure does not stop the import: it logs an error, sets the result flag to false,
            /// and puts a Null entry into that field. The object is still created and registered
            /// under id either way, so callers get a partial entity together with the false flag.
            /// </summary>
            public static (bool, IfcBase) TryShapeAspectFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data) {
                  bool r_ = true;
                  string s_;
                  // A missing trailing field is read as "$", the STEP null token. With only three
                  // strings in data, fields 3 and 4 are parsed as "$" and never index past the end
                  // of the list.
                  s_ = 0 < data.Count ? data[0] : "$";
                  if (!ImportIO.TryFromIfcString(s_, out Entry<ReadOnlyCollection<IfcId>> shapeRepresentations_1)) {
                        r_ = false;
                        Messages.Handle(Messages.Type.Error, $"IfcShapeAspect {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {s_}");
                        shapeRepresentations_1 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
                  }
                  s_ = 1 < data.Count ? data[1] : "$";
                  if (!ImportIO.TryFromIfcString(s_, out Entry<IfcId> name_2)) {
                        r_ = false;
                        Messages.Handle(Messages.Type.Error, $"IfcShapeAspect {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s_}");
                        name_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                  }
                  s_ = 2 < data.Count ? data[2] : "$";
                  if (!ImportIO.TryFromIfcString(s_, out Entry<IfcId> description_3)) {
                        r_ = false;
                        Messages.Handle(Messages.Type.Error, $"IfcShapeAspect {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s_}");
                        description_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                  }
                  s_ = 3 < data.Count ? data[3] : "$";
                  if (!ImportIO.TryFromIfcString(s_, out Entry<LOGICAL> productDefinitional_4)) {
                        r_ = false;
                        Messages.Handle(Messages.Type.Error, $"IfcShapeAspect {ImportIO.ToIfcString(id)} : Cannot parse Entry<LOGICAL> from {s_}");
                        productDefinitional_4 = new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL);
                  }
                  s_ = 4 < data.Count ? data[4] : "$";
                  // The last field is parsed as a SELECT through the database, unlike the other
                  // fields, so this step needs database and not just the string.
                  if (!ImportIO.TrySelectFromIfcString(s_, database, out Entry<IfcId> partOfProductDefinitionShape_5)) {
                        r_ = false;
                        Messages.Handle(Messages.Type.Error, $"IfcShapeAspect {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {s_}");
                        partOfProductDefinitionShape_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                  }
                  // Goes through the public constructor, so the parsed object is added to database
                  // even when r_ is false.
                  return (r_, new IfcShapeAspect(database, id, shapeRepresentations_1, name_2, description_3, productDefinitional_4, partOfProductDefinitionShape_5));
            }
            /// <summary>
            /// Writes the entity back as one STEP-style line, with fields in the same order that
            /// TryShapeAspectFromIfcString reads them. The three single-reference fields are
            /// written through SelectToIfcString with the owning Database.
            /// </summary>
            public override string ToString() { return ImportIO.ToIfcString(IfcId) + "= IFCSHAPEASPECT(" + ImportIO.ToIfcString(ShapeRepresentations) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.ToIfcString(ProductDefinitional) + "," + ImportIO.SelectToIfcString(PartOfProductDefinitionShape, Database) + ");"; }
            /// <summary>
            /// Lazily yields every non-null id this aspect points to, in field order: first each
            /// shape representation, then Name, Description and PartOfProductDefinitionShape.
            /// ProductDefinitional is a plain value and yields nothing. A field whose Data is not
            /// Value adds no ids, even if its stored value is set.
            /// </summary>
            public override IEnumerable<IfcId> ReferencedIfcIds() {
                  // The list is checked for null as well as for its Data flag, so a Value entry
                  // holding no list yields nothing and does not throw.
                  if (ShapeRepresentations.Data == DataEntry.Value && ShapeRepresentations.Value != null) {
                        foreach (var it in from id in ShapeRepresentations.Value
                                          where !id.IsNull
                                          select id) {
                              yield return it;
                        }
                  }
                  if (Name.Data == DataEntry.Value) {
                        var it_ = Name.Value;
                        if (!it_.IsNull) {
                              yield return Name.Value;
                        }
                  }
                  if (Description.Data == DataEntry.Value) {
                        var it_ = Description.Value;
                        if (!it_.IsNull) {
                              yield return Description.Value;
                        }
                  }
                  if (PartOfProductDefinitionShape.Data == DataEntry.Value) {
                        var it_ = PartOfProductDefinitionShape.Value;
                        if (!it_.IsNull) {
                              yield return PartOfProductDefinitionShape.Value;
                        }
                  }
            }
            /// <summary>
            /// Rebuilds this aspect in other with its own id and every reference mapped through
            /// map. ProductDefinitional holds no id and is passed as is. The map must already hold
            /// entries for these ids, and the public constructor adds the copy to other.
            /// </summary>
            public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
                  var ifcId_ = IfcId.IfcIdCopy(map);
                  var shapeRepresentations_1 = ShapeRepresentations.IfcIdCopy(map);
                  var name_2 = Name.IfcIdCopy(map);
                  var description_3 = Description.IfcIdCopy(map);
                  var partOfProductDefinitionShape_5 = PartOfProductDefinitionShape.IfcIdCopy(map);
                  // The result is discarded because the constructor has already registered the
                  // copy in other.
                  _ = new IfcShapeAspect(other, ifcId_, shapeRepresentations_1, name_2, description_3, ProductDefinitional, partOfProductDefinitionShape_5);
            }
            /// <summary>
            /// Copies this aspect and everything it references into target, reusing a deep-equal
            /// object there when one exists. map records source id to target id and also marks work
            /// already done. thisAddOns and targetAddOns map a host id to the ids of its add-ons in
            /// each database.
            /// </summary>
            public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
                  // An id already in map has been handled on this run, so the method returns at
                  // once and map.Add below never sees the same key twice from this entry.
                  if (!map.ContainsKey(IfcId)) {
                        // Referenced objects are spawned first, so the field values below are
                        // already ids in target and the hash and probe describe the target-side
                        // content.
                        var shapeRepresentations_1 = ShapeRepresentations.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                        var name_2 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                        var description_3 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                        var partOfProductDefinitionShape_5 = PartOfProductDefinitionShape.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                        // The same hash function as Spawn, fed with target-side ids, so a probe
                        // built here matches objects that Spawn or the constructors stored.
                        var contentHash = ComputeContentHash(shapeRepresentations_1, name_2, description_3, ProductDefinitional, partOfProductDefinitionShape_5);
                        var dup = new IfcShapeAspect(null, IfcId.Null, shapeRepresentations_1, name_2, description_3, ProductDefinitional, partOfProductDefinitionShape_5, contentHash);
                        var existingIds = target.ExistingIfcId(dup);
                        if (existingIds != null) {
                              // Candidates sharing the probe's content are checked in ascending id
                              // order, and the first deep-equal one wins. If ids 40 and 12 both
                              // match, 12 is chosen, which keeps the result the same across runs.
                              foreach (var it in from x in existingIds orderby x.Id select x) {
                                    var existingItem = (IfcShapeAspect)target.GetObject(it);
                                    // Hash equality alone is not enough, so a full deep comparison
                                    // against the existing object decides reuse. When an existing
                                    // object is reused, this aspect's own add-ons are not spawned
                                    // onto it.
                                    if (DeepEquals(thisAddOns, existingItem, targetAddOns, false)) {
                                          map.Add(this.IfcId, it);
                                          return;
                                    }
                              }
                        }
                        // No match was found, so a new object gets the next free id, and the
                        // mapping is recorded only after it is in target.
                        var result = new IfcShapeAspect(target, new IfcId(target.MaxIfcId() + 1), shapeRepresentations_1, name_2, description_3, ProductDefinitional, partOfProductDefinitionShape_5, dup.ContentHash);
                        result.AddToDatabase();
                        map.Add(this.IfcId, result.IfcId);

                        // Each add-on of this source object is spawned onto the new target object,
                        // with the new id passed as the hook. An add-on id that no longer resolves
                        // in Database is skipped.
                        if (thisAddOns.TryGetValue(this.IfcId, out var addOns) && addOns != null) {
                              foreach (var db in from x in addOns select Database.GetObject(x) into x where x != null select x) {
                                    db.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, result.IfcId);
                              }
                        }
                  }
            }
            /// <summary>
            /// Spawns this aspect into target as an add-on of the host that was just created there
            /// under hookId. Only the first three references are spawned.
            /// PartOfProductDefinitionShape is replaced by hookId, so the copy points to the new
            /// host and the walk never returns through the back link.
            /// </summary>
            public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) {
                  if (!map.ContainsKey(IfcId)) {
                        var shapeRepresentations_1 = ShapeRepresentations.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                        var name_2 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                        var description_3 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                        // Deduplicates by content only, through Spawn. If target already holds an
                        // aspect with equal fields, the one with the smallest id is returned and
                        // mapped, without a deep comparison.
                        var dup = Spawn(target, shapeRepresentations_1, name_2, description_3, ProductDefinitional, new Entry<IfcId>(DataEntry.Value, hookId));
                        map.Add(this.IfcId, dup.IfcId);
                        // Records the resulting id under hookId in targetAddOns, and creates the
                        // list on the first add-on for that host.
                        if (targetAddOns.TryGetValue(hookId, out var list)) {
                              list.Add(dup.IfcId);
                        } else {
                              targetAddOns.Add(hookId, new List<IfcId> { dup.IfcId });
                        }
                  }
            }
            /// <summary>
            /// For this class, data equality is the same as content equality.
            /// </summary>
            public override bool SameData(IIfcBase item) => SameContent(item);
            /// <summary>
            /// Compares field values of two aspects without following references.
            /// ShapeRepresentations uses ContentEquals and ComputeContentHash uses the matching
            /// list Add, while shape representation Items use the ExpressSet variants of both. Hash
            /// and equality must keep using the same variant, or equal objects could get different
            /// hashes.
            /// </summary>
            public override bool SameContent(IIfcBase item) {
                  if (item is IfcShapeAspect ifcShapeAspect && ShapeRepresentations.ContentEquals(ifcShapeAspect.ShapeRepresentations) && Name == ifcShapeAspect.Name && Description == ifcShapeAspect.Description && ProductDefinitional == ifcShapeAspect.ProductDefinitional && PartOfProductDefinitionShape == ifcShapeAspect.PartOfProductDefinitionShape) return true;
                  return false;
            }
            /// <summary>
            /// CRC32 over the five fields in a fixed order, returned as crc32.Inverse. The order
            /// and the Add variant for each field both affect the value, so every caller that
            /// builds probes must go through this one function.
            /// </summary>
            private static uint ComputeContentHash(Entry<ReadOnlyCollection<IfcId>> shapeRepresentations_1, Entry<IfcId> name_2, Entry<IfcId> description_3, Entry<LOGICAL> productDefinitional_4, Entry<IfcId> partOfProductDefinitionShape_5) {
                  var crc32 = new Crc32();
                  ImportExtensions.Add(crc32, shapeRepresentations_1);
                  ImportIO.Add(crc32, name_2);
                  ImportIO.Add(crc32, description_3);
                  ImportIO.Add(crc32, productDefinitional_4);
                  ImportIO.Add(crc32, partOfProductDefinitionShape_5);
                  return crc32.Inverse;
            }
            /// <summary>
            /// Marks this aspect as an add-on of the shape it is part of. It returns that single id
            /// when PartOfProductDefinitionShape holds a non-null value, and an empty sequence
            /// otherwise, so an aspect with ProductDefinitional set and no link belongs to no host.
            /// </summary>
            public override IEnumerable<IfcId> AddOnTo() {
                  if (PartOfProductDefinitionShape.Data == DataEntry.Value) {
                        var it = PartOfProductDefinitionShape.Value;
                        if (!it.IsNull) {
                              return new[] { PartOfProductDefinitionShape.Value };
                        }
                  }
                  return Enumerable.Empty<IfcId>();
            }
            /// <summary>
            /// Hash over referenced content rather than ids, so equal structures in different
            /// databases can hash alike. When callAsAddOn is true, the host link is left out, since
            /// the host is the object being hashed. The hashes of this object's own add-ons are
            /// folded in last.
            /// </summary>
            public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
                  var crc32 = new Crc32();
                  ImportDeepComparison.AddDeepHash(crc32, Database, ShapeRepresentations, addOns);
                  ImportDeepComparison.AddDeepHash(crc32, Database, Name, addOns);
                  ImportDeepComparison.AddDeepHash(crc32, Database, Description, addOns);
                  ImportIO.Add(crc32, ProductDefinitional);
                  if (!callAsAddOn) {
                        ImportDeepComparison.AddDeepHash(crc32, Database, PartOfProductDefinitionShape, addOns);
                  }
                  // An object with no entry in addOns, or a null addOns map, passes null here,
                  // which counts as having no add-ons.
                  var ownAddOns = addOns != null && addOns.TryGetValue(IfcId, out var list) ? list : null;
                  crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, ownAddOns, addOns, true));
                  return crc32.Inverse;
            }
            /// <summary>
            /// Structural equality that mirrors DeepHash field by field. It returns false on null
            /// or on a different type, compares references across both databases, and leaves out
            /// the host link when called as an add-on. It then compares the add-on lists of both
            /// objects through the ExpressSet comparison.
            /// </summary>
            public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
                  if (item == null) return false;
                  if (item is not IfcShapeAspect other) return false;
                  if (!ImportDeepComparison.DeepEquals(Database, ShapeRepresentations, thisAddOns, other.Database, other.ShapeRepresentations, itemAddOns)) return false;
                  if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
                  if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
                  // ProductDefinitional holds no reference, so a direct value comparison is
                  // enough, just as DeepHash adds it directly.
                  if (ProductDefinitional != other.ProductDefinitional) return false;
                  if (!callAsAddOn && !ImportDeepComparison.DeepEquals(Database, PartOfProductDefinitionShape, thisAddOns, other.Database, other.PartOfProductDefinitionShape, itemAddOns)) return false;
                  var thisList = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisFound) ? thisFound : null;
                  var otherList = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var otherFound) ? otherFound : null;
                  // The add-on lists of both objects are compared through the ExpressSet variant,
                  // matching how DeepHash folds them in. A missing entry on either side is passed
                  // as null.
                  return SharedDeepComparison.DeepEqualsExpressSet(Database, thisList, thisAddOns, other.Database, otherList, itemAddOns, true);
            }
      }
      /// <summary>
      /// An abstract representation used for topologically based and model geometry shape representations.
      /// </summary>
      public abstract class IfcShapeModel : IfcRepresentation {
            /// <summary>
            /// Passes every field and the precomputed hash straight to IfcRepresentation, and adds
            /// no fields of its own.
            /// </summary>
            protected IfcShapeModel(IfcDatabase database, IfcId id, Entry<IfcId> contextOfItems_1, Entry<IfcId> representationIdentifier_2, Entry<IfcId> representationType_3, Entry<ReadOnlyCollection<IfcId>> items_4, uint contentHash) : base(database, id, contextOfItems_1, representationIdentifier_2, representationType_3, items_4, contentHash) { }
            /// <summary>
            /// Adds no references beyond those of the base representation.
            /// </summary>
            public override IEnumerable<IfcId> ReferencedIfcIds() {
                  var it = base.ReferencedIfcIds();
                  return it;
            }
            /// <summary>
            /// Set of all shape aspects referring to this shape representation.
            /// </summary>
            public IEnumerable<IfcShapeAspect> OfShapeAspect => from x in Database.GetAllEntitiesOfType(IfcClassId.IfcShapeAspect) select (IfcShapeAspect)x into x where (x.ShapeRepresentations.Data == DataEntry.Value && x.ShapeRepresentations.Value != null && x.ShapeRepresentations.Value.Contains(IfcId)) select x;
      }
      /// <summary>
      /// A geometric representation of the shape of a product within a representation context.
      /// </summary>
      public sealed class IfcShapeRepresentation : IfcShapeModel {
            /// <summary>
            /// Type tag for shape representations, used by GetAllEntitiesOfType and the database.
            /// </summary>
            public override IfcClassId ClassId() => IfcClassId.IfcShapeRepresentation;
            /// <summary>
            /// Computes the hash from the four inherited fields and registers the object, in the
            /// same way as the shape aspect's public constructor.
            /// </summary>
            public IfcShapeRepresentation(IfcDatabase database, IfcId id, Entry<IfcId> contextOfItems_1, Entry<IfcId> representationIdentifier_2, Entry<IfcId> representationType_3, Entry<ReadOnlyCollection<IfcId>> items_4) : this(database, id, contextOfItems_1, representationIdentifier_2, representationType_3, items_4, ComputeContentHash(contextOfItems_1, representationIdentifier_2, representationType_3, items_4)) { AddToDatabase(); }
            /// <summary>
            /// Leaves the object unregistered. Probes and Spawn results use it, and Spawn results
            /// are added explicitly afterwards.
            /// </summary>
            private IfcShapeRepresentation(IfcDatabase database, IfcId id, Entry<IfcId> contextOfItems_1, Entry<IfcId> representationIdentifier_2, Entry<IfcId> representationType_3, Entry<ReadOnlyCollection<IfcId>> items_4, uint contentHash) : base(database, id, contextOfItems_1, representationIdentifier_2, representationType_3, items_4, contentHash) { }
            /// <summary>
            /// Works like IfcShapeAspect.Spawn: it returns the smallest matching id in db, or
            /// creates the object at MaxIfcId() + 1 and registers it.
            /// </summary>
            public static IfcShapeRepresentation Spawn(IfcDatabase db, Entry<IfcId> contextOfItems_1, Entry<IfcId> representationIdentifier_2, Entry<IfcId> representationType_3, Entry<ReadOnlyCollection<IfcId>> items_4) {
                  var dup = new IfcShapeRepresentation(null, IfcId.Null, contextOfItems_1, representationIdentifier_2, representationType_3, items_4, ComputeContentHash(contextOfItems_1, representationIdentifier_2, representationType_3, items_4));
                  var existingIds = db.ExistingIfcId(dup);
                  if (existingIds != null) {
                        return (IfcShapeRepresentation)db.GetObject(new IfcId(existingIds.Select(x => x.Id).Min()));
                  }
                  var result = new IfcShapeRepresentation(db, new IfcId(db.MaxIfcId() + 1), contextOfItems_1, representationIdentifier_2, representationType_3, items_4, dup.ContentHash);
                  result.AddToDatabase();
                  return result;
            }
            /// <summary>
            /// Parses the four positional fields of one record. A missing field is read as "$". A
            /// failed field is logged, set to a Null entry, and makes the returned flag false, and
            /// the object is registered under id in every case.
            /// </summary>
            public static (bool, IfcBase) TryShapeRepresentationFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data) {
                  bool r_ = true;
                  string s_;
                  s_ = 0 < data.Count ? data[0] : "$";
                  if (!ImportIO.TryFromIfcString(s_, out Entry<IfcId> contextOfItems_1)) {
                        r_ = false;
                        Messages.Handle(Messages.Type.Error, $"IfcShapeRepresentation {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s_}");
                        contextOfItems_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                  }
                  s_ = 1 < data.Count ? data[1] : "$";
                  if (!ImportIO.TryFromIfcString(s_, out Entry<IfcId> representationIdentifier_2)) {
                        r_ = false;
                        Messages.Handle(Messages.Type.Error, $"IfcShapeRepresentation {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s_}");
                        representationIdentifier_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                  }
                  s_ = 2 < data.Count ? data[2] : "$";
                  if (!ImportIO.TryFromIfcString(s_, out Entry<IfcId> representationType_3)) {
                        r_ = false;
                        Messages.Handle(Messages.Type.Error, $"IfcShapeRepresentation {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s_}");
                        representationType_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                  }
                  s_ = 3 < data.Count ? data[3] : "$";
                  if (!ImportIO.TryFromIfcString(s_, out Entry<ReadOnlyCollection<IfcId>> items_4)) {
                        r_ = false;
                        Messages.Handle(Messages.Type.Error, $"IfcShapeRepresentation {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {s_}");
                        items_4 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
                  }
                  return (r_, new IfcShapeRepresentation(database, id, contextOfItems_1, representationIdentifier_2, representationType_3, items_4));
            }
            /// <summary>
            /// Writes the four fields back in parse order. ContextOfItems and Items use plain
            /// formatting, and the two identifier fields use SelectToIfcString with Database.
            /// </summary>
            public override string ToString() { return ImportIO.ToIfcString(IfcId) + "= IFCSHAPEREPRESENTATION(" + ImportIO.ToIfcString(ContextOfItems) + "," + ImportIO.SelectToIfcString(RepresentationIdentifier, Database) + "," + ImportIO.SelectToIfcString(RepresentationType, Database) + "," + ImportIO.ToIfcString(Items) + ");"; }
            /// <summary>
            /// Adds no references beyond those the base representation reports.
            /// </summary>
            public override IEnumerable<IfcId> ReferencedIfcIds() {
                  var it = base.ReferencedIfcIds();
                  return it;
            }
            /// <summary>
            /// Copies the representation into other with its id and all four references mapped
            /// through map. The public constructor registers the copy.
            /// </summary>
            public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
                  var ifcId_ = IfcId.IfcIdCopy(map);
                  var contextOfItems_1 = ContextOfItems.IfcIdCopy(map);
                  var representationIdentifier_2 = RepresentationIdentifier.IfcIdCopy(map);
                  var representationType_3 = RepresentationType.IfcIdCopy(map);
                  var items_4 = Items.IfcIdCopy(map);
                  _ = new IfcShapeRepresentation(other, ifcId_, contextOfItems_1, representationIdentifier_2, representationType_3, items_4);
            }
            /// <summary>
            /// Same flow as the shape aspect's deep copy: spawn references into target, probe by
            /// hash, reuse the lowest-id deep-equal candidate, or else create a new object at the
            /// next free id and spawn this source object's add-ons onto it.
            /// </summary>
            public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
                  if (!map.ContainsKey(IfcId)) {
                        var contextOfItems_1 = ContextOfItems.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                        var representationIdentifier_2 = RepresentationIdentifier.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                        var representationType_3 = RepresentationType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                        // Items are spawned like the other references, so the probe's item set
                        // already holds target ids before hashing.
                        var items_4 = Items.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                        var contentHash = ComputeContentHash(contextOfItems_1, representationIdentifier_2, representationType_3, items_4);
                        var dup = new IfcShapeRepresentation(null, IfcId.Null, contextOfItems_1, representationIdentifier_2, representationType_3, items_4, contentHash);
                        var existingIds = target.ExistingIfcId(dup);
                        if (existingIds != null) {
                              // Ascending id order makes the reused object deterministic when
                              // several target objects match.
                              foreach (var it in from x in existingIds orderby x.Id select x) {
                                    var existingItem = (IfcShapeRepresentation)target.GetObject(it);
                                    if (DeepEquals(thisAddOns, existingItem, targetAddOns, false)) {
                                          map.Add(this.IfcId, it);
                                          return;
                                    }
                              }
                        }
                        var result = new IfcShapeRepresentation(target, new IfcId(target.MaxIfcId() + 1), contextOfItems_1, representationIdentifier_2, representationType_3, items_4, dup.ContentHash);
                        result.AddToDatabase();
                        map.Add(this.IfcId, result.IfcId);

                        // Add-ons are spawned only when a new object was created, with its new id
                        // as the hook.
                        if (thisAddOns.TryGetValue(this.IfcId, out var addOns) && addOns != null) {
                              foreach (var db in from x in addOns select Database.GetObject(x) into x where x != null select x) {
                                    db.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, result.IfcId);
                              }
                        }
                  }
            }
            /// <summary>
            /// Does nothing, because AddOnTo is always empty for this class, so it is never an
            /// add-on of another object.
            /// </summary>
            public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) { }
            /// <summary>
            /// For this class, data equality is the same as content equality.
            /// </summary>
            public override bool SameData(IIfcBase item) => SameContent(item);
            /// <summary>
            /// Items are compared with ContentEqualsExpressSet to match AddExpressSet in
            /// ComputeContentHash, while the single-reference fields use ==.
            /// </summary>
            public override bool SameContent(IIfcBase item) {
                  if (item is IfcShapeRepresentation ifcShapeRepresentation && ContextOfItems == ifcShapeRepresentation.ContextOfItems && RepresentationIdentifier == ifcShapeRepresentation.RepresentationIdentifier && RepresentationType == ifcShapeRepresentation.RepresentationType && Items.ContentEqualsExpressSet(ifcShapeRepresentation.Items)) return true;
                  return false;
            }
            /// <summary>
            /// CRC32 over the four fields in fixed order, with Items added through the set variant.
            /// Parsing, copying and spawning all share this function, so probes match stored
            /// objects.
            /// </summary>
            private static uint ComputeContentHash(Entry<IfcId> contextOfItems_1, Entry<IfcId> representationIdentifier_2, Entry<IfcId> representationType_3, Entry<ReadOnlyCollection<IfcId>> items_4) {
                  var crc32 = new Crc32();
                  ImportIO.Add(crc32, contextOfItems_1);
                  ImportIO.Add(crc32, representationIdentifier_2);
                  ImportIO.Add(crc32, representationType_3);
                  ImportExtensions.AddExpressSet(crc32, items_4);
                  return crc32.Inverse;
            }
            /// <summary>
            /// A shape representation is never an add-on, which is why SpawnAddOnTo here does
            /// nothing.
            /// </summary>
            public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
            /// <summary>
            /// Deep hash over context, identifiers and the item set, followed by this object's own
            /// add-ons. callAsAddOn changes nothing here, since the class has no host link to leave
            /// out.
            /// </summary>
            public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
                  var crc32 = new Crc32();
                  ImportDeepComparison.AddDeepHash(crc32, Database, ContextOfItems, addOns);
                  ImportDeepComparison.AddDeepHash(crc32, Database, RepresentationIdentifier, addOns);
                  ImportDeepComparison.AddDeepHash(crc32, Database, RepresentationType, addOns);
                  ImportDeepComparison.AddDeepHashExpressSet(crc32, Database, Items, addOns);
                  var ownAddOns = addOns != null && addOns.TryGetValue(IfcId, out var list) ? list : null;
                  crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, ownAddOns, addOns, true));
                  return crc32.Inverse;
            }
            /// <summary>
            /// Structural equality that mirrors DeepHash: it returns false on null or on another
            /// type, compares all four fields across both databases with Items treated as a set,
            /// and then compares the add-on lists.
            /// </summary>
            public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
                  if (item == null) return false;
                  if (item is not IfcShapeRepresentation other) return false;
                  if (!ImportDeepComparison.DeepEquals(Database, ContextOfItems, thisAddOns, other.Database, other.ContextOfItems, itemAddOns)) return false;
                  if (!ImportDeepComparison.DeepEquals(Database, RepresentationIdentifier, thisAddOns, other.Database, other.RepresentationIdentifier, itemAddOns)) return false;
                  if (!ImportDeepComparison.DeepEquals(Database, RepresentationType, thisAddOns, other.Database, other.RepresentationType, itemAddOns)) return false;
                  // Items go through the set comparison, which matches AddDeepHashExpressSet in
                  // DeepHash, so objects that compare deep-equal also get equal deep hashes.
                  if (!ImportDeepComparison.DeepEqualsExpressSet(Database, Items, thisAddOns, other.Database, other.Items, itemAddOns)) return false;
                  var thisList = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisFound) ? thisFound : null;
                  var otherList = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var otherFound) ? otherFound : null;
                  return SharedDeepComparison.DeepEqualsExpressSet(Database, thisList, thisAddOns, other.Database, otherList, itemAddOns, true);
            }
      }
}
