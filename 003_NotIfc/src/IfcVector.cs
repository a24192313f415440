/*
 * Represents a vector as a reference to an orientation object plus a magnitude, and handles
 * parsing, writing, copying, hashing and comparing it. Spawn deduplicates by content: it hashes
 * the two fields, hands the database an unregistered probe object, and reuses the lowest matching
 * id before it creates anything new. The public constructor registers at once, while the private
 * one only initialises, which is what lets Spawn build a probe with no database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc
{
    namespace Ifc2x3
    {
        public sealed class IfcVector : IfcGeometricRepresentationItem, IIfcVectorOrDirection, IIfcBase, IEquatable<IIfcBase>
        {
            /// <summary>
            /// The only attribute that references another object, and the only one ReferencedIfcIds
            /// or AddCopyTo translate.
            /// </summary>
            public readonly Entry<IfcId> Orientation;
            /// <summary>
            /// Becomes a Null entry holding 0.0 when parsing fails.
            /// </summary>
            public readonly Entry<double> Magnitude;

            public override IfcClassId ClassId()
            {
                return IfcClassId.IfcVector;
            }

            public IfcVector(
                IfcDatabase database,
                IfcId id,
                // IfcVector
                Entry<IfcId> orientation_1,
                Entry<double> magnitude_2) : this(
                    database,
                    id,
                    orientation_1,
                    magnitude_2,
                    ComputeContentHash(
                        orientation_1,
                        magnitude_2)
                        )
            {
                // The private constructor never registers, so only this path and Spawn's explicit
                // call add a vector to a database.
                AddToDatabase();
            }

            IfcVector(
                IfcDatabase database,
                IfcId id,
                // IfcVector
                Entry<IfcId> orientation_1,
                Entry<double> magnitude_2,
                uint contentHash) : base(
                    database,
                    id,
                    contentHash)
            {
                Orientation = orientation_1;
                Magnitude = magnitude_2;
            }

            public static IfcVector Spawn(
                IfcDatabase db,
                // IfcVector
                Entry<IfcId> orientation_1,
                Entry<double> magnitude_2
                // end of fields
                )
            {
                // Computed once and reused for both the probe and any new object.
                uint contentHash =
                    ComputeContentHash(
                        orientation_1,
                        magnitude_2
                        );
                // Return object if already exists
                IEnumerable<IfcId> existingIfc =
                    db.ExistingIfcId(
                        new IfcVector(
                            null,
                            NotIfc.IfcId.Null,
                            orientation_1,
                            magnitude_2,
                            contentHash));
                // The probe is built with the private constructor, a null database and a Null id,
                // so it is never registered. A null result means no stored vector matched.
                if (!(existingIfc is null))
                {
                    // When several ids match, the smallest wins; for example, matches 12 and 30
                    // return 12, so repeated spawns keep returning the same object.
                    return (IfcVector)db.GetObject(new IfcId(existingIfc.Select(x => x.Id).Min()));
                }
                var ret = new IfcVector(
                    db,
                    new IfcId(db.MaxIfcId() + 1),
                    orientation_1,
                    magnitude_2,
                    contentHash);
                // This explicit call is needed because the private constructor used above does not
                // register.
                ret.AddToDatabase();
                return ret;
            }

            /// <summary>
            /// A vector has no global id, so its attributes start at index 0 of data, and
            /// globalId_1 is not read. Missing fields count as "$". A failed field is logged and
            /// set to Null, and the object is still built and registered.
            /// </summary>
            public static (bool, IfcBase) TryVectorFromIfcString(
                IfcDatabase database,
                IfcId id,
                QGuid globalId_1,
                List<string> data)
            {
                bool successful = true;
                // orientation_1
                string field = 0 < data.Count ? data[0] : "$";
                if (!ImportIO.TryFromIfcString(field, out Entry<IfcId> orientation_1))
                {
                    successful = false;
                    Messages.Handle(Messages.Type.ERROR, "IfcVector " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + field);
                    orientation_1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
                }
                // magnitude_2
                field = 1 < data.Count ? data[1] : "$";
                if (!ImportIO.TryFromIfcString(field, out Entry<double> magnitude_2))
                {
                    successful = false;
                    Messages.Handle(Messages.Type.ERROR, "IfcVector " + id.ToIfcString() + " : Cannot parse Entry<double> from " + field);
                    magnitude_2 = new Entry<double>(DataEntry.Null, 0.0);
                }
                // end of fields                
                return (successful,
                                    new IfcVector(
                                        database,
                                        id,
                                        orientation_1,
                                        magnitude_2
                                        )
                                   );
            }

            public override string ToString()
            {
                // Writes Orientation and Magnitude in the order they are parsed.
                return this.IfcId.ToIfcString() + "= IFCVECTOR(" + Orientation.ToIfcString() + "," +
                       Magnitude.ToIfcString() + ");";
            }

            public override IEnumerable<IfcId> ReferencedIfcIds()
            {
                // Yields an id only when Orientation holds a value that is not a null id.
                if (Orientation.Data == DataEntry.Value && !Orientation.Value.IsNull)
                    yield return Orientation.Value;
            }

            public override void AddCopyTo(
                Dictionary<IfcId, IfcId> map,
                IfcDatabase other
                // end of fields
                )
            {
                // Setting up the to be copied parameters
                IfcId id_new = this.IfcId.IfcIdCopy(map);
                // IfcVector
                Entry<IfcId> orientation_1_new = Orientation.IfcIdCopy(map);

                // Only Orientation is remapped. Magnitude is copied as is, and the public
                // constructor registers the copy in other.
                new IfcVector(
                    other,
                    id_new,
                    // IfcVector
                    orientation_1_new,
                    Magnitude);
            }

            public override bool SameData(IIfcBase item)
            {
                // A vector has no GlobalId or OwnerHistory, so same data means same content.
                return SameContent(item);
            }

            public override bool SameContent(IIfcBase item)
            {
                if (!(item is null) && item is IfcVector item_2)
                {
                    return this.Orientation == item_2.Orientation && this.Magnitude == item_2.Magnitude;
                }
                return false;
            }

            static uint ComputeContentHash(
                // IfcVector
                Entry<IfcId> orientation_1,
                Entry<double> magnitude_2
                // end of fields
                )
            {
                // Compute content hash
                Crc32 c = new Crc32();
                // Hashes both fields in declaration order, the same fields SameContent compares.
                c.Add(orientation_1);
                c.Add(magnitude_2);

                return c.Inverse;
            }

            public override IEnumerable<IfcId> AddOnTo()
            {
                return Enumerable.Empty<IfcId>();
            }

            public override uint DeepHash(
                Dictionary<IfcId, List<IfcId>> addOns,
                bool callAsAddOn)
            {
                // Set up CRC
                Crc32 crc = new Crc32();

                // Orientation is deep-hashed through the database, while Magnitude, which
                // references nothing, is added directly.
                crc.AddDeepHash(Database, Orientation, addOns);

                crc.Add(Magnitude);

                // AddOn
                List<IfcId> addOnIds = addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> value) ? value : null;
                crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnIds, addOns, true));

                // Return CRC
                return crc.Inverse;
            }

            public override bool DeepEquals(
                Dictionary<IfcId, List<IfcId>> thisAddOns,
                IIfcBase item,
                Dictionary<IfcId, List<IfcId>> itemAddOns,
                bool callAsAddOn)
            {
                // Handle null
                if (item is null)
                {
                    return false;
                }
                if (!(item is IfcVector item_2))
                {
                    return false;
                }

                // Check IfcVector
                if (!Database.DeepEquals(Orientation, thisAddOns, item_2.Database, item_2.Orientation, itemAddOns))
                {
                    // Orientation is compared through the database's deep comparison, and
                    // Magnitude directly below.
                    return false;
                }

                // Check own fields
                if (Magnitude != item_2.Magnitude)
                {
                    return false;
                }

                // AddOns
                List<IfcId> thisAddOnIds = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> thisValue) ? thisValue : null;
                List<IfcId> itemAddOnIds = itemAddOns != null && itemAddOns.TryGetValue(item_2.IfcId, out List<IfcId> itemValue) ? itemValue : null;
                // Add-on lists are looked up by each object's own id in its own dictionary before
                // they are compared.
                return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnIds, thisAddOns, item_2.Database, itemAddOnIds, itemAddOns, true);
            }
        }
    }
}
