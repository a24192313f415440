/*
 * Shape definition record that groups a product's representation ids under an optional name and
 * description, all held in readonly entries. Instances enter a database through the public
 * constructor, which hashes the attributes and registers itself, or through Spawn, which reuses an
 * equal instance when the database reports one, or through the STEP-string parser, which builds
 * via that constructor. SameContent compares stored ids shallowly, while DeepHash and DeepEquals
 * follow references and add-ons. Two inverse queries find the products and shape aspects that
 * point at this id.
 */
namespace NotIfc.Ifc4x3Add2
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using Obtevia;

    /// <summary>
    /// Defines the shape relevant information of a product. Multiple shape representations of the same product, for different purposes or representation types, may be given.
    /// </summary>
    public sealed class IfcProductDefinitionShape : IfcProductRepresentation, IIfcProductRepresentationSelect
    {
        public override IfcClassId ClassId() => IfcClassId.IfcProductDefinitionShape;

        #region Constructors

        /// <param name="name">IfcLabel [Optional]</param>
        /// <param name="description">IfcText [Optional]</param>
        /// <param name="representations">IfcRepresentation List[1:?]</param>
        public IfcProductDefinitionShape(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> representations_3) : this(database, id, name_1, description_2, representations_3, ComputeContentHash(name_1, description_2, representations_3))
        {
            // Registration happens only here and not in the private constructor, so callers of the
            // private one can build unregistered instances.
            AddToDatabase();
        }




        /// <summary>
        /// Takes a precomputed hash and never registers. Spawn uses it both for its throwaway probe
        /// with a null database and for the final instance, which it then registers explicitly.
        /// </summary>
        private IfcProductDefinitionShape(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> representations_3, uint contentHash) : base(database, id, name_1, description_2, representations_3, contentHash)
        {
        }
        #endregion

        #region Queries
        /// <summary>
        /// Spawns a new instance of this entity. If the parameters are semantically equal to another already existing instance, no new instance is created but a
        /// reference to the existing instance is returned.
        /// 
        /// The definition of semantic equality is entity-specific and may be customized. The default behaviour is to check for equality in any attributes.
        /// </summary>
        public static IfcProductDefinitionShape Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> representations_3)
        {
            var contentHash = ComputeContentHash(name_1, description_2, representations_3);
            // The probe has no database and IfcId.Null, and because the private constructor skips
            // AddToDatabase it is never stored; it only serves as the lookup key.
            var candidates = db.ExistingIfcId(new IfcProductDefinitionShape(null, IfcId.Null, name_1, description_2, representations_3, contentHash));
            // When matches exist, the lowest id wins, so repeated spawns with equal attributes
            // keep returning the same instance; for example, matches with ids 17 and 40 return id
            // 17.
            if (candidates != null)
                return (IfcProductDefinitionShape)db.GetObject(new IfcId(candidates.Select(x => x.Id).Min()));
            // A fresh id is one past the database's maximum; for example, a maximum of 41 gives
            // 42.
            var result = new IfcProductDefinitionShape(db, new IfcId(db.MaxIfcId() + 1), name_1, description_2, representations_3, contentHash);
            result.AddToDatabase();
            return result;
        }

        /// <summary>
        /// Parses the three positional STEP attribute strings and reads any missing position as
        /// "$", the STEP unset marker. A parse failure logs an error, substitutes a Null entry (an
        /// empty id collection for the list) and clears the flag. The entity is still built and
        /// registered, so callers must check the returned bool.
        /// </summary>
        public static (bool, IfcBase) TryProductDefinitionShapeFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            string s;
            var isGood = true;
            s = 0 < data.Count ? data[0] : "$";
            if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> a0))
            {
                isGood = false;
                Messages.Handle(Messages.Type.Error, "IfcProductDefinitionShape " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                a0 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = 1 < data.Count ? data[1] : "$";
            if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> a1))
            {
                isGood = false;
                Messages.Handle(Messages.Type.Error, "IfcProductDefinitionShape " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                a1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = 2 < data.Count ? data[2] : "$";
            if(!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> a2))
            {
                isGood = false;
                Messages.Handle(Messages.Type.Error, "IfcProductDefinitionShape " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
                a2 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            return (isGood, new IfcProductDefinitionShape(database, id, a0, a1, a2));
        }

        public override string ToString()
        {
            // Writes the entity as a STEP instance line. Name and Description go through
            // SelectToIfcString with the database because they are stored as ids rather than
            // inline values.
            return ImportIO.ToIfcString(IfcId) + "= IFCPRODUCTDEFINITIONSHAPE("
                + ImportIO.SelectToIfcString(Name, Database) + ","
                + ImportIO.SelectToIfcString(Description, Database) + ","
                + ImportIO.ToIfcString(Representations) + ");";
        }

        #endregion

        #region IModelInstance
        /// <summary>
        /// Adds nothing of its own; all referenced ids come from the base class walk.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // inherited
            foreach (var i in base.ReferencedIfcIds())
                yield return i;
        }

        /// <summary>
        /// Rebuilds this entity in another database, translating its own id and every referenced id
        /// through map; the public constructor registers the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var a0 = this.IfcId.IfcIdCopy(map);
            var a1 = Name.IfcIdCopy(map);
            var a2 = Description.IfcIdCopy(map);
            var a3 = Representations.IfcIdCopy(map);
            new IfcProductDefinitionShape(other, a0, a1, a2, a3);
        }

        #endregion

        #region Content
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        /// <summary>
        /// Shallow comparison: the ids are compared as stored, without following them, and the
        /// representation list is compared with ContentEquals.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null)
                return false;
            if(!(item is IfcProductDefinitionShape t))
                return false;
            if (Name != t.Name)
                return false;
            if (Description != t.Description)
                return false;
            return Representations.ContentEquals(t.Representations);
        }
        #endregion

        #region Compute ContentHash
        /// <summary>
        /// The hash covers the three attributes in declaration order, so reordering these calls
        /// changes every hash this method produces.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> representations_3)
        {
            var crc = new Obtevia.Crc32();
            crc.Add(name_1);
            crc.Add(description_2);
            crc.Add(representations_3);
            return crc.Inverse;
        }
        #endregion

        #region Add On

        /// <summary>
        /// Returns no ids, because this entity is not an add-on to any other.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        #endregion

        #region Deep Operations
        /// <summary>
        /// Unlike ComputeContentHash, this follows each reference through the database with the
        /// add-on map. It then folds in a hash of the add-on set listed under this id, or of null
        /// when none is listed.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var hs = new Obtevia.Crc32();
            hs.AddDeepHash(Database, Name, addOns);
            hs.AddDeepHash(Database, Description, addOns);
            hs.AddDeepHash(Database, Representations, addOns);
            var thisAddOns = addOns != null && addOns.TryGetValue(IfcId, out var l) ? l : null;
            hs.Add(Database.DeepHashExpressSet(thisAddOns, addOns, true));
            return hs.Inverse;
        }

        /// <summary>
        /// Compares the attributes across two databases by following references, then compares the
        /// add-on sets each side lists under its own id. Any mismatch returns false early.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;
            if (!(item is IfcProductDefinitionShape t))
                return false;
            if (!Database.DeepEquals(Name, thisAddOns, t.Database, t.Name, itemAddOns))
                return false;
            if (!Database.DeepEquals(Description, thisAddOns, t.Database, t.Description, itemAddOns))
                return false;
            if (!Database.DeepEquals(Representations, thisAddOns, t.Database, t.Representations, itemAddOns))
                return false;
            var t1 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var l1) ? l1 : null;
            var t2 = itemAddOns != null && itemAddOns.TryGetValue(t.IfcId, out var l2) ? l2 : null;
            return Database.DeepEqualsExpressSet(t1, thisAddOns, t.Database, t2, itemAddOns, true);
        }
        #endregion

        #region Inverse Queries
        /// <summary>
        /// Reference to IfcProduct
        /// </summary>
        public IEnumerable<IfcProduct> ShapeOfProduct => Database.GetAllEntitiesOfType(IfcClassId.IfcProduct).Select(x => (IfcProduct)x).Where(x => x.Representation.Data == DataEntry.Value && x.Representation.Value == IfcId);

        /// <summary>
        /// Reference to IfcShapeAspect
        /// </summary>
        public IEnumerable<IfcShapeAspect> HasShapeAspects => Database.GetAllEntitiesOfType(IfcClassId.IfcShapeAspect).Select(x => (IfcShapeAspect)x).Where(x => x.PartOfProductDefinitionShape.Data == DataEntry.Value && x.PartOfProductDefinitionShape.Value == IfcId);

        #endregion
    }
}
