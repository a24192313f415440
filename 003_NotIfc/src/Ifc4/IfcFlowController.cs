/*
 * Represents a generic flow controller product that has a global id and seven further attributes,
 * held in an IfcDatabase. Objects come from parsing a STEP record, from Spawn (which refuses a
 * global id the database already maps), from UpdateWithGeometry, or from copying into another
 * database. The content hash, SameContent, DeepHash and DeepEquals leave out the global id and
 * owner history and require the exact IfcFlowController class id. SameData adds the global id and
 * owner history on top of content equality. Because the class is not sealed, subclasses chain
 * through the protected constructor but never compare equal to a plain instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QGuid = Obtevia.QGuid;
using Obtevia;

namespace NotIfc.Ifc4
{
    /// <summary>
    /// <b>IfcFlowController</b> (ENTITY)
    /// <para>general type for an active and passive flow controlling devices for directing, mixing, switching, and regulating, see IfcSwitchingDevice, IfcValve, IfcDamper.</para>
    /// <para>List [SELECT] of IfcAttributes. Access with .AttributeAt(int index)</para>
    /// <para>0: GlobalId (1x, mandatory), IfcGloballyUniqueId, <br />1: OwnerHistory (0..1x, optional), IfcOwnerHistory, <br />2: Name (0..1x, optional), IfcLabel, <br />3: Description (0..1x, optional), IfcText, <br />4: ObjectType (0..1x, optional), IfcLabel, <br />5: ObjectPlacement (0..1x, optional), IfcObjectPlacement, <br />6: Representation (0..1x, optional), IfcProductRepresentation, <br />7: Tag (0..1x, optional), IfcLabel <br /></para>
    /// <para>List [SELECT] of supertypes. Access with .Select&lt;T&gt;(Func&lt;IfcFlowController, T&gt; function)</para>
    /// <para>1: SubTypeOf: IfcDistributionFlowElement (IfcDistributionElement, IfcElement, IfcProduct + IfcObjectDefinition, IfcProductRepresentation, IfcObjectPlacement, IfcRoot + IfcPositioningElement, IfcSpatialElement, IfcProduct + IfcProductRepresentation, IfcObjectPlacement)</para>
    /// </summary>
    public class IfcFlowController : IfcDistributionFlowElement
    {
        /// <summary>
        /// Subclasses override this id, so SameContent and DeepEquals compare it to reject derived
        /// instances that pass the type test.
        /// </summary>
        public override IfcClassId ClassId() => IfcClassId.IfcFlowController;
        /// <summary>
        /// Hashes only name through tag, leaving out the global id and owner history, then
        /// registers the object. Parsing, UpdateWithGeometry and AddCopyTo all create objects
        /// through here.
        /// </summary>
        public IfcFlowController(IfcDatabase database, IfcId id,
            Obtevia.QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> objectType_5,
            Entry<IfcId> objectPlacement_6,
            Entry<IfcId> representation_7,
            Entry<IfcId> tag_8)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8))
        {
            AddToDatabase();
        }
        /// <summary>
        /// Does not register, which lets SpawnDeepCopyTo build a probe with a null database and
        /// IfcId.Null.
        /// </summary>
        protected IfcFlowController(IfcDatabase database, IfcId id,
            Obtevia.QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> objectType_5,
            Entry<IfcId> objectPlacement_6,
            Entry<IfcId> representation_7,
            Entry<IfcId> tag_8,
            uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
        {
        }
        /// <summary>
        /// Throws when the database already maps this global id to an object, which keeps global
        /// ids unique for objects made here. Unlike the swept solid, there is no search for an
        /// existing object with equal content. The new id is the current maximum plus one, and the
        /// public constructor registers it.
        /// </summary>
        public static IfcFlowController Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
        {
            if (db.GetIfcIdForGuid(globalId_1) is IfcId)
                throw new Exception($"{nameof(IfcFlowController)}.Spawn : database already contains guid " + globalId_1.IfcGuid);
            var s = new IfcFlowController(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8);
            return s;
        }
        /// <summary>
        /// data[0] is the global id, which arrives already parsed as globalId_1, so reading starts
        /// at index 1. Indexes past the end read as "$"; for example, a list of six items leaves
        /// representation and tag to be parsed from "$". Each failure logs an error, clears success
        /// and substitutes a Null entry, and the object is constructed and registered in every
        /// case.
        /// </summary>
        public static (bool, IfcBase) TryFlowControllerFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            string s = "$";
            bool success = true;
            s = data.Count > 1 ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcFlowController)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from " + s);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = data.Count > 2 ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcFlowController)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from " + s);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = data.Count > 3 ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcFlowController)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from " + s);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = data.Count > 4 ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcFlowController)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from " + s);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = data.Count > 5 ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectPlacement_6))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcFlowController)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from " + s);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = data.Count > 6 ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> representation_7))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcFlowController)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from " + s);
                representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = data.Count > 7 ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcFlowController)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from " + s);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            return (success, new IfcFlowController(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8));
        }
        /// <summary>
        /// Name, description, object type and tag are written through SelectToIfcString with the
        /// database, while the other attributes use ToIfcString. All attributes keep the positions
        /// the parser reads.
        /// </summary>
        public override string ToString() =>
            $"{IfcId.ToIfcString()}= IFCFLOWCONTROLLER(" +
            $"{GlobalId.ToIfcString()}," +
            $"{OwnerHistory.ToIfcString()}," +
            $"{Name.SelectToIfcString(Database)}," +
            $"{Description.SelectToIfcString(Database)}," +
            $"{ObjectType.SelectToIfcString(Database)}," +
            $"{ObjectPlacement.ToIfcString()}," +
            $"{Representation.ToIfcString()}," +
            $"{Tag.SelectToIfcString(Database)});";

        /// <summary>
        /// Builds and registers a new instance under the same IfcId and GlobalId, keeping every
        /// other attribute and replacing placement and representation. A null id becomes an unset
        /// entry rather than a value holding a null id, so ReferencedIfcIds and hashing see it as
        /// absent.
        /// </summary>
        public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
        {
            return new IfcFlowController(Database, IfcId,
                GlobalId,
                OwnerHistory,
                Name,
                Description,
                ObjectType,
                new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId),
                new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId),
                Tag);
        }

        /// <summary>
        /// Contributes no references of its own, since every attribute is inherited.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// The global id is copied unchanged, while the id and each reference are translated
        /// through map. The public constructor registers the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId local_id = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> local_ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> local_name_3 = Name.IfcIdCopy(map);
            Entry<IfcId> local_description_4 = Description.IfcIdCopy(map);
            Entry<IfcId> local_objectType_5 = ObjectType.IfcIdCopy(map);
            Entry<IfcId> local_objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
            Entry<IfcId> local_representation_7 = Representation.IfcIdCopy(map);
            Entry<IfcId> local_tag_8 = Tag.IfcIdCopy(map);
            new IfcFlowController(other, local_id, GlobalId, local_ownerHistory_2, local_name_3, local_description_4, local_objectType_5, local_objectPlacement_6, local_representation_7, local_tag_8);
        }
        /// <summary>
        /// Returns at once when this id is already mapped. Otherwise every reference, owner history
        /// included, is spawned into target before the lookup, even if an existing object is reused
        /// afterwards.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (!map.ContainsKey(IfcId))
            {
                Entry<IfcId> spawn_ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> spawn_name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> spawn_description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> spawn_objectType_5 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> spawn_objectPlacement_6 = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> spawn_representation_7 = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> spawn_tag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                // Keeps the global id when target does not map it; otherwise draws a fresh one
                // from target, so the copy does not reuse a global id target already holds.
                var guid = (target.GetIfcIdForGuid(this.GlobalId) is IfcId) ? target.SpawnGuid() : this.GlobalId;
                var contentHash = ComputeContentHash(spawn_name_3, spawn_description_4, spawn_objectType_5, spawn_objectPlacement_6, spawn_representation_7, spawn_tag_8);
                // The probe's hash ignores the global id, so candidates may carry other global ids
                // and are still reused when deep-equal.
                IEnumerable < IfcId > ids = target.ExistingIfcId(new IfcFlowController(null, IfcId.Null, guid, spawn_ownerHistory_2, spawn_name_3, spawn_description_4, spawn_objectType_5, spawn_objectPlacement_6, spawn_representation_7, spawn_tag_8, contentHash));
                if (ids != null)
                {
                    // Tries candidates from the lowest id up and reuses the first one DeepEquals
                    // accepts, recording it in map. No add-ons are spawned in that case.
                    foreach (IfcId id2 in ids.OrderBy(x => x.Id))
                    {
                        IfcFlowController deepTest = (IfcFlowController)target.GetObject(id2);
                        if (this.DeepEquals(thisAddOns, deepTest, targetAddOns, false))
                        {
                            map.Add(this.IfcId, id2);
                            return;
                        }
                    }
                }
                // With no match, a new object takes the next free id and is registered and mapped.
                // Only afterwards are this object's add-ons spawned with the new id as their hook.
                IfcFlowController spawn = new IfcFlowController(target, new IfcId(target.MaxIfcId() + 1), guid, spawn_ownerHistory_2, spawn_name_3, spawn_description_4, spawn_objectType_5, spawn_objectPlacement_6, spawn_representation_7, spawn_tag_8, contentHash);
                spawn.AddToDatabase();
                map.Add(this.IfcId, spawn.IfcId);
                if (thisAddOns.TryGetValue(this.IfcId, out List<IfcId> addOn) && addOn != null)
                    foreach (var add in addOn.Select((id) => this.Database.GetObject(id)).Where(x => x != null)) add.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, spawn.IfcId);
            }
        }
        /// <summary>
        /// Left empty: AddOnTo reports nothing, so being copied as another object's add-on has no
        /// effect.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }
        /// <summary>
        /// Identity needs the same global id and owner history in addition to equal content.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item != null)
                if (item is IfcFlowController o)
                    if (GlobalId == o.GlobalId && OwnerHistory == o.OwnerHistory)
                        return SameContent(o);
            return false;
        }
        public override bool SameContent(IIfcBase item)
        {
            // Requires the exact class id, so a subclass instance with equal attributes is
            // rejected. References compare by id, not by the objects they point at.
            if (item != null)
                if (item is IfcFlowController o)
                    if (IfcClassId.IfcFlowController == o.ClassId() && Name == o.Name && Description == o.Description && ObjectType == o.ObjectType && ObjectPlacement == o.ObjectPlacement && Representation == o.Representation && Tag == o.Tag)
                        return true;
            return false;
        }
        /// <summary>
        /// Runs a CRC32 over name through tag in attribute order and returns Inverse. The global id
        /// and owner history stay out, so equal content under different global ids hashes alike;
        /// the lookup in SpawnDeepCopyTo depends on this when the copy receives a fresh global id.
        /// </summary>
        static private uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
        {
            Crc32 contentHasher = new Obtevia.Crc32();
            ImportIO.Add(contentHasher, name_3);
            ImportIO.Add(contentHasher, description_4);
            ImportIO.Add(contentHasher, objectType_5);
            ImportIO.Add(contentHasher, objectPlacement_6);
            ImportIO.Add(contentHasher, representation_7);
            ImportIO.Add(contentHasher, tag_8);
            return contentHasher.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// References contribute the deep hash of the objects they point at, followed by the
        /// add-ons listed for this id. As in the content hash, the global id and owner history are
        /// left out, so equal products in different databases can hash alike.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 contentHasher = new Obtevia.Crc32();
            contentHasher.AddDeepHash(Database, Name, addOns);
            contentHasher.AddDeepHash(Database, Description, addOns);
            contentHasher.AddDeepHash(Database, ObjectType, addOns);
            contentHasher.AddDeepHash(Database, ObjectPlacement, addOns);
            contentHasher.AddDeepHash(Database, Representation, addOns);
            contentHasher.AddDeepHash(Database, Tag, addOns);
            List<IfcId> adreses = (addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> adres)) ? adres : null;
            contentHasher.Add(SharedDeepComparison.DeepHashExpressSet(Database, adreses, addOns, true));
            return contentHasher.Inverse;
        }

        /// <summary>
        /// Mirrors DeepHash in the same order: exact class id, then each referenced attribute
        /// compared deeply across the two databases, then the add-on lists of both ids. The global
        /// id and owner history are not compared.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcFlowController o)) return false;
            if (IfcClassId.IfcFlowController != o.ClassId()) return false;
            if (!ImportDeepComparison.DeepEquals(Database, this.Name, thisAddOns, o.Database, o.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, this.Description, thisAddOns, o.Database, o.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, this.ObjectType, thisAddOns, o.Database, o.ObjectType, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, this.ObjectPlacement, thisAddOns, o.Database, o.ObjectPlacement, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, this.Representation, thisAddOns, o.Database, o.Representation, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, this.Tag, thisAddOns, o.Database, o.Tag, itemAddOns)) return false;
            List<IfcId> adres1 = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> _adres1)) ? _adres1 : null;
            List<IfcId> adres2 = (itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out List<IfcId> _adres2)) ? _adres2 : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, adres1, thisAddOns, o.Database, adres2, itemAddOns, true);
        }
    }
}
