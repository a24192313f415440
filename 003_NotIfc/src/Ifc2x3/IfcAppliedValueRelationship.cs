/*
 * Relationship entity that ties a total value to a set of component values with an arithmetic
 * operator and an optional name and description. An instance is added to a database in one of
 * three ways. The public constructor computes the content hash and registers the instance. Spawn
 * reuses an existing entity with the same content, or else registers one under a new id. The
 * string importer parses up to five positional fields and puts null entries in place of fields it
 * cannot read. ToString writes the entity back as one line, while ReferencedIfcIds, AddOnTo and
 * AddCopyTo expose or remap the ids it points to. SameContent and ComputeContentHash compare the
 * raw fields, and DeepHash and DeepEquals compare through the referenced entities and their
 * add-ons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Obtevia;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcAppliedValueRelationship : IfcBase
    {
        public readonly Entry<IfcId> ComponentOfTotal;
        /// <summary>
        /// Components is compared and hashed through the ExpressSet helpers rather than position by
        /// position.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> Components;
        public readonly Entry<IfcArithmeticOperatorEnum> ArithmeticOperator;
        public readonly Entry<IfcId> Name;
        public readonly Entry<IfcId> Description;
        
        public override IfcClassId ClassId() => IfcClassId.IfcAppliedValueRelationship;

        /// <summary>
        /// Computes the hash from the arguments and then registers itself; the private constructor
        /// below leaves registration to its caller.
        /// </summary>
        public IfcAppliedValueRelationship(IfcDatabase database, IfcId id, Entry<IfcId> componentOfTotal_1, Entry<ReadOnlyCollection<IfcId>> components_2, Entry<IfcArithmeticOperatorEnum> arithmeticOperator_3, Entry<IfcId> name_4, Entry<IfcId> description_5) : 
            this(database, id, componentOfTotal_1, components_2, arithmeticOperator_3, name_4, description_5, ComputeContentHash(componentOfTotal_1, components_2, arithmeticOperator_3, name_4, description_5))
        {
            this.AddToDatabase();
        }

        private IfcAppliedValueRelationship(IfcDatabase database, IfcId id, Entry<IfcId> componentOfTotal_1, Entry<ReadOnlyCollection<IfcId>> components_2, Entry<IfcArithmeticOperatorEnum> arithmeticOperator_3, Entry<IfcId> name_4, Entry<IfcId> description_5, uint contentHash) : base(database, id, contentHash)
        {
            ComponentOfTotal = componentOfTotal_1;
            Components = components_2;
            ArithmeticOperator = arithmeticOperator_3;
            Name = name_4;
            Description = description_5;
        }
        
        /// <summary>
        /// Returns an existing entity when one has the same content, so repeated calls with equal
        /// arguments give the same object.
        /// </summary>
        public static IfcAppliedValueRelationship Spawn(IfcDatabase db, Entry<IfcId> componentOfTotal_1, Entry<ReadOnlyCollection<IfcId>> components_2, Entry<IfcArithmeticOperatorEnum> arithmeticOperator_3, Entry<IfcId> name_4, Entry<IfcId> description_5)
        {
            var contentHash = ComputeContentHash(componentOfTotal_1, components_2, arithmeticOperator_3, name_4, description_5);
            // The probe is built with a null database and IfcId.Null through the private
            // constructor, so it is never registered; only its content and hash take part in the
            // lookup.
            var same = db.ExistingIfcId(new IfcAppliedValueRelationship(null, IfcId.Null, componentOfTotal_1, components_2, arithmeticOperator_3, name_4, description_5, contentHash));
            
            if (same != null)
            {
                // When several entities match, the lowest id is chosen so the result does not
                // depend on the order of the matches.
                var minId = same.Select(x => x.Id).Min();
                return (IfcAppliedValueRelationship) db.GetObject(new IfcId(minId));
            }
            else
            {
                // A new id is one past the current maximum; with a maximum of 41 the new entity
                // gets 42. AddToDatabase is called explicitly because the private constructor does
                // not do it.
                var result = new IfcAppliedValueRelationship(db, new IfcId(db.MaxIfcId() + 1), componentOfTotal_1, components_2, arithmeticOperator_3, name_4, description_5, contentHash);
                result.AddToDatabase();
                return result;
            }
        }
        /// <summary>
        /// Fields are read by position: 0 ComponentOfTotal, 1 Components, 2 ArithmeticOperator, 3
        /// Name, 4 Description. Each field that fails to parse adds a warning, clears the flag and
        /// is replaced by a Null entry, so an entity is still built and registered when the flag is
        /// false.
        /// </summary>
        public static (bool, IfcBase) TryAppliedValueRelationshipFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            bool flag = true;
            string ifcString;
            // A missing position is read as "$", the unset token; with three items in data, Name
            // and Description both come from "$".
            ifcString = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> componentOfTotal_1))
            {
                flag = false;
                Messages.Handle(Messages.Type.Warning, "IfcAppliedValueRelationship " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString);
                componentOfTotal_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            ifcString = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(ifcString, out Entry<ReadOnlyCollection<IfcId>> components_2))
            {
                flag = false;
                Messages.Handle(Messages.Type.Warning, "IfcAppliedValueRelationship " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + ifcString);
                components_2 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            ifcString = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcArithmeticOperatorEnum> arithmeticOperator_3))
            {
                flag = false;
                Messages.Handle(Messages.Type.Warning, "IfcAppliedValueRelationship " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcArithmeticOperatorEnum> from " + ifcString);
                arithmeticOperator_3 = new Entry<IfcArithmeticOperatorEnum>(DataEntry.Null, IfcArithmeticOperatorEnum.NULL);
            }
            ifcString = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> name_4))
            {
                flag = false;
                Messages.Handle(Messages.Type.Warning, "IfcAppliedValueRelationship " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString);
                name_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            ifcString = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> description_5))
            {
                flag = false;
                Messages.Handle(Messages.Type.Warning, "IfcAppliedValueRelationship " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString);
                description_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            return (flag, new IfcAppliedValueRelationship(database, id, componentOfTotal_1, components_2, arithmeticOperator_3, name_4, description_5));
        }
        
        /// <summary>
        /// Name and Description are written with SelectToIfcString, which also receives the
        /// database; the other fields use ToIfcString.
        /// </summary>
        public override string ToString() => 
            ImportIO.ToIfcString(IfcId) + "= IFCAPPLIEDVALUERELATIONSHIP(" +
                    ImportIO.ToIfcString(this.ComponentOfTotal) + "," +
                    ImportIO.ToIfcString(this.Components) + "," +
                    ImportIO.ToIfcString(this.ArithmeticOperator) + "," +
                    ImportIO.SelectToIfcString(this.Name, Database) + "," +
                    ImportIO.SelectToIfcString(this.Description, Database) +
            ");";

        /// <summary>
        /// Yields ComponentOfTotal, each non-null id in Components (a repeated id is yielded each
        /// time), then Name and Description; ArithmeticOperator is an enum and adds nothing.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            IfcId ifcId;
            
            #region ComponentOfTotal
            if (ComponentOfTotal.Data == DataEntry.Value)
            {
                ifcId = ComponentOfTotal.Value;

                if (!ifcId.IsNull)
                {
                    yield return ComponentOfTotal.Value;
                }
            }

            #endregion
            
            #region Components
            if (Components.Data == DataEntry.Value)
            {
                if (Components.Value != null)
                {
                    foreach (var id in Components.Value.Where(id => !id.IsNull))
                        yield return id;
                }
            }

            #endregion
            
            #region Name
            if (Name.Data == DataEntry.Value)
            {
                ifcId = Name.Value;

                if (!ifcId.IsNull)
                {
                    yield return Name.Value;
                }
            }

            #endregion
            
            #region Description
            if (Description.Data == DataEntry.Value)
            {
                ifcId = Description.Value;

                if (!ifcId.IsNull)
                {
                    yield return Description.Value;
                }
            }
            #endregion
        }
        
        /// <summary>
        /// Every id, including this entity's own, is remapped through map, while the operator is
        /// copied unchanged; the public constructor registers the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var newIfcId = this.IfcId.IfcIdCopy(map);
            var newComponentOfTotal_1 = this.ComponentOfTotal.IfcIdCopy(map);
            var newComponents_2 = this.Components.IfcIdCopy(map);
            var newName_4 = this.Name.IfcIdCopy(map);
            var newDescription_5 = this.Description.IfcIdCopy(map);
            new IfcAppliedValueRelationship(other, newIfcId, newComponentOfTotal_1, newComponents_2, this.ArithmeticOperator, newName_4, newDescription_5);
        }

        public override bool SameData(IIfcBase item) => this.SameContent(item);

        /// <summary>
        /// Compares the five fields only, not the id or the database, so entities in different
        /// databases or under different ids can match.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null &&
                item is IfcAppliedValueRelationship other &&
                this.ComponentOfTotal == other.ComponentOfTotal &&
                this.Components.ContentEqualsExpressSet(other.Components) &&
                this.ArithmeticOperator == other.ArithmeticOperator &&
                this.Name == other.Name &&
                this.Description == other.Description)
                return true;
            return false;
        }

        /// <summary>
        /// Hashes the same fields that SameContent compares, so equal content gives equal hashes.
        /// The operator adds its Data tag byte, and adds its value byte only when Data is Value.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> componentOfTotal_1, Entry<ReadOnlyCollection<IfcId>> components_2, Entry<IfcArithmeticOperatorEnum> arithmeticOperator_3, Entry<IfcId> name_4, Entry<IfcId> description_5)
        {
            var crc32 = new Crc32();
            crc32.Add(componentOfTotal_1);
            crc32.AddExpressSet(components_2);
            crc32.Add((byte)arithmeticOperator_3.Data);
            if (arithmeticOperator_3.Data == DataEntry.Value)
                crc32.Add((byte)arithmeticOperator_3.Value);
            crc32.Add(name_4);
            crc32.Add(description_5);
            return crc32.Inverse;
        }

        /// <summary>
        /// Reports ComponentOfTotal as the single entity this relationship is an add-on to, or
        /// nothing when it is unset or null.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            if (this.ComponentOfTotal.Data == DataEntry.Value)
            {
                var ifcId = this.ComponentOfTotal.Value;

                if (!ifcId.IsNull)
                {
                    return new [] { this.ComponentOfTotal.Value };
                }
            }

            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Uses AddDeepHash with the database for referenced entries instead of the raw ids used by
        /// ComputeContentHash.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc32 = new Crc32();

            // When this entity is hashed as an add-on, ComponentOfTotal (the entity it is attached
            // to, per AddOnTo) is left out of the hash.
            if (!callAsAddOn)
                crc32.AddDeepHash(this.Database, this.ComponentOfTotal, addOns);
            crc32.AddDeepHashExpressSet(this.Database, this.Components, addOns);
            crc32.Add((byte)this.ArithmeticOperator.Data);
            if (this.ArithmeticOperator.Data == DataEntry.Value)
                crc32.Add((byte)this.ArithmeticOperator.Value);
            crc32.AddDeepHash(this.Database, this.Name, addOns);
            crc32.AddDeepHash(this.Database, this.Description, addOns);
            // Adds the deep hash of this entity's own add-on list, which is null when addOns is
            // null or has no entry for this id.
            crc32.Add(this.Database.DeepHashExpressSet(addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> myAddOns) ? myAddOns : null, addOns, true));
            return crc32.Inverse;
        }

        /// <summary>
        /// Checks fields in the same order and with the same add-on skip as DeepHash, and returns
        /// false at the first difference.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;
            if (!(item is IfcAppliedValueRelationship other))
                return false;
            if (!callAsAddOn && !this.Database.DeepEquals(this.ComponentOfTotal, thisAddOns, other.Database, other.ComponentOfTotal, itemAddOns))
                return false;
            if (!this.Database.DeepEqualsExpressSet(this.Components, thisAddOns, other.Database, other.Components, itemAddOns))
                return false;
            // The operator holds no reference, so it is compared directly rather than through the
            // database.
            if (this.ArithmeticOperator != other.ArithmeticOperator)
                return false;
            if (!this.Database.DeepEquals(this.Name, thisAddOns, other.Database, other.Name, itemAddOns))
                return false;
            if (!this.Database.DeepEquals(this.Description, thisAddOns, other.Database, other.Description, itemAddOns))
                return false;
            // Each side looks up its own add-on list in its own dictionary before the two lists
            // are compared as sets.
            var thisMyAddOns = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> tmao) ? tmao : null;
            var itemMyAddOns = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> imao) ? imao : null;
            return this.Database.DeepEqualsExpressSet(thisMyAddOns, thisAddOns, other.Database, itemMyAddOns, itemAddOns, true);
        }
    }
}
