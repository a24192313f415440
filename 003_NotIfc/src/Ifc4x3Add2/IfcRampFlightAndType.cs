using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using Obtevia;
using NotIfc;

//   IfcRampFlight
//   IfcRampFlightType
namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcRampFlight : IfcBuiltElement // ### ass-head ###
    {
        // parameters
        public readonly Entry<IfcRampFlightTypeEnum> PredefinedType;
 
        public override IfcClassId ClassId () => IfcClassId.IfcRampFlight;
        
        public IfcRampFlight(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcRampFlightTypeEnum> predefinedType_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9)) {
            AddToDatabase();
        }
        IfcRampFlight(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcRampFlightTypeEnum> predefinedType_9, UInt32 contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash) {
            this.PredefinedType = predefinedType_9;
        }

        public static IfcRampFlight Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcRampFlightTypeEnum> predefinedType_9) {
            if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcRampFlight.Spawn : database already contains guid " + globalId_1.IfcGuid);
            return new IfcRampFlight(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
        }

        public static (bool,IfcBase) TryRampFlightFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
            string parameterString;
            bool success = true;
            parameterString = (1 < data.Count) ? data[1] : "$";
            Entry<IfcId> ownerHistory_2_temp;
            if (!ImportIO.TryFromIfcString(parameterString, out ownerHistory_2_temp)) { success = false; Messages.Handle(Messages.Type.Error,"IfcRampFlight " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + parameterString); ownerHistory_2_temp = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            Entry<IfcId> ownerHistory_2 = ownerHistory_2_temp;
            parameterString = (2 < data.Count) ? data[2] : "$";
            Entry<IfcId> name_3_temp;
            if (!ImportIO.TryFromIfcString(parameterString, out name_3_temp)) { success = false; Messages.Handle(Messages.Type.Error,"IfcRampFlight " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + parameterString); name_3_temp = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            Entry<IfcId> name_3 = name_3_temp;
            parameterString = (3 < data.Count) ? data[3] : "$";
            Entry<IfcId> description_4_temp;
            if (!ImportIO.TryFromIfcString(parameterString, out description_4_temp)) { success = false; Messages.Handle(Messages.Type.Error,"IfcRampFlight " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + parameterString); description_4_temp = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            Entry<IfcId> description_4 = description_4_temp;
            parameterString = (4 < data.Count) ? data[4] : "$";
            Entry<IfcId> objectType_5_temp;
            if (!ImportIO.TryFromIfcString(parameterString, out objectType_5_temp)) { success = false; Messages.Handle(Messages.Type.Error,"IfcRampFlight " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + parameterString); objectType_5_temp = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            Entry<IfcId> objectType_5 = objectType_5_temp;
            parameterString = (5 < data.Count) ? data[5] : "$";
            Entry<IfcId> objectPlacement_6_temp;
            if (!ImportIO.TryFromIfcString(parameterString, out objectPlacement_6_temp)) { success = false; Messages.Handle(Messages.Type.Error,"IfcRampFlight " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + parameterString); objectPlacement_6_temp = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            Entry<IfcId> objectPlacement_6 = objectPlacement_6_temp;
            parameterString = (6 < data.Count) ? data[6] : "$";
            Entry<IfcId> representation_7_temp;
            if (!ImportIO.TryFromIfcString(parameterString, out representation_7_temp)) { success = false; Messages.Handle(Messages.Type.Error,"IfcRampFlight " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + parameterString); representation_7_temp = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            Entry<IfcId> representation_7 = representation_7_temp;
            parameterString = (7 < data.Count) ? data[7] : "$";
            Entry<IfcId> tag_8_temp;
            if (!ImportIO.TryFromIfcString(parameterString, out tag_8_temp)) { success = false; Messages.Handle(Messages.Type.Error,"IfcRampFlight " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + parameterString); tag_8_temp = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            Entry<IfcId> tag_8 = tag_8_temp;
            parameterString = (8 < data.Count) ? data[8] : "$";
            Entry<IfcRampFlightTypeEnum> predefinedType_9_temp;
            if (!ImportIO.TryFromIfcString(parameterString, out predefinedType_9_temp)) { success = false; Messages.Handle(Messages.Type.Error,"IfcRampFlight " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcRampFlightTypeEnum> from " + parameterString); predefinedType_9_temp = new Entry<IfcRampFlightTypeEnum>(DataEntry.Null, IfcRampFlightTypeEnum.NULL); }
            Entry<IfcRampFlightTypeEnum> predefinedType_9 = predefinedType_9_temp;
            return (success, new IfcRampFlight(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
        } // TryRampFlightFromIfcString

        public override string ToString () => this.IfcId.ToIfcString() + "= IFCRAMPFLIGHT(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + ObjectType.SelectToIfcString(Database) + "," + ObjectPlacement.ToIfcString() + "," + Representation.ToIfcString() + "," + Tag.SelectToIfcString(Database) + "," + this.PredefinedType.ToIfcString() + ");";

        override public IEnumerable<IfcId> ReferencedIfcIds() {
            return base.ReferencedIfcIds(); // ### ref ###
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
            IfcId ifcId = SharedExtensions.IfcIdCopy(this.IfcId, map);
            Entry<IfcId> ownerHistory_2 = ImportExtensions.IfcIdCopy(this.OwnerHistory, map); // ### param ###
            Entry<IfcId> name_3 = ImportExtensions.IfcIdCopy(this.Name, map); // ### param ###
            Entry<IfcId> description_4 = ImportExtensions.IfcIdCopy(this.Description, map); // ### param ###
            Entry<IfcId> objectType_5 = ImportExtensions.IfcIdCopy(this.ObjectType, map); // ### param ###
            Entry<IfcId> objectPlacement_6 = ImportExtensions.IfcIdCopy(this.ObjectPlacement, map); // ### param ###
            Entry<IfcId> representation_7 = ImportExtensions.IfcIdCopy(this.Representation, map); // ### param ###
            Entry<IfcId> tag_8 = ImportExtensions.IfcIdCopy(this.Tag, map); // ### param ###
            new IfcRampFlight(other, ifcId, this.GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, this.PredefinedType);
        } // AddCopyTo

        public override bool SameData(IIfcBase item) {
            if (item == null) return false;
            if (item is IfcRampFlight asRampFlight) {
                if (!(GlobalId == asRampFlight.GlobalId)) return false;
                if (!(OwnerHistory == asRampFlight.OwnerHistory)) return false;
                return SameContent(asRampFlight);
            }
            return false;
        } // SameData

        public override bool SameContent(IIfcBase item) {
            if (item == null) return false;
            if (item is IfcRampFlight asRampFlight) {
                if (!(Name == asRampFlight.Name)) return false; // ### same ###
                if (!(Description == asRampFlight.Description)) return false; // ### same ###
                if (!(ObjectType == asRampFlight.ObjectType)) return false; // ### same ###
                if (!(ObjectPlacement == asRampFlight.ObjectPlacement)) return false; // ### same ###
                if (!(Representation == asRampFlight.Representation)) return false; // ### same ###
                if (!(Tag == asRampFlight.Tag)) return false; // ### same ###
                if (!(PredefinedType == asRampFlight.PredefinedType)) return false; // ### same ###
                return true;
            }
            return false;
        } // SameContent

        static UInt32 ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcRampFlightTypeEnum> predefinedType_9) {
            Crc32 crc32 = new Crc32();
            ImportIO.Add(crc32, name_3);
            ImportIO.Add(crc32, description_4);
            ImportIO.Add(crc32, objectType_5);
            ImportIO.Add(crc32, objectPlacement_6);
            ImportIO.Add(crc32, representation_7);
            ImportIO.Add(crc32, tag_8);
            {
                var item = predefinedType_9;
                crc32.Add((byte)item.Data);
                if (item.Data == DataEntry.Value) {
                    crc32.Add((Byte)item.Value);
                }
            }
            return crc32.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo() {
            return Enumerable.Empty<IfcId>(); // ### override ###
        } // AddOnTo

        public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
            Crc32 crc32 = new Crc32();
            crc32.AddDeepHash(this.Database, this.Name, addOns);
            crc32.AddDeepHash(this.Database, this.Description, addOns);
            crc32.AddDeepHash(this.Database, this.ObjectType, addOns);
            crc32.AddDeepHash(this.Database, this.ObjectPlacement, addOns);
            crc32.AddDeepHash(this.Database, this.Representation, addOns);
            crc32.AddDeepHash(this.Database, this.Tag, addOns);
            {
                var item = this.PredefinedType;
                crc32.Add((byte)item.Data);
                if (item.Data == DataEntry.Value) {
                    crc32.Add((Byte)item.Value);
                }
            }
            List<IfcId> hostAddOns = (addOns is not null && addOns.TryGetValue(this.IfcId, out var value)) ? value : null;
            crc32.Add(this.Database.DeepHashExpressSet(hostAddOns, addOns, true));
            return crc32.Inverse;
        } // DeepHash

        public override bool DeepEquals(
            Dictionary<IfcId, List<IfcId>> thisAddOns,
            IIfcBase item,
            Dictionary<IfcId, List<IfcId>> itemAddOns, 
            bool callAsAddOn) {
            if (item is null) return false;
            if (item is not IfcRampFlight asRampFlight) return false;
            if (!this.Database.DeepEquals(this.Name, thisAddOns, asRampFlight.Database, asRampFlight.Name, itemAddOns)) return false;
            if (!this.Database.DeepEquals(this.Description, thisAddOns, asRampFlight.Database, asRampFlight.Description, itemAddOns)) return false;
            if (!this.Database.DeepEquals(this.ObjectType, thisAddOns, asRampFlight.Database, asRampFlight.ObjectType, itemAddOns)) return false;
            if (!this.Database.DeepEquals(this.ObjectPlacement, thisAddOns, asRampFlight.Database, asRampFlight.ObjectPlacement, itemAddOns)) return false;
            if (!this.Database.DeepEquals(this.Representation, thisAddOns, asRampFlight.Database, asRampFlight.Representation, itemAddOns)) return false;
            if (!this.Database.DeepEquals(this.Tag, thisAddOns, asRampFlight.Database, asRampFlight.Tag, itemAddOns)) return false;
            if (PredefinedType != asRampFlight.PredefinedType) return false;
            List<IfcId> hostAddOns = (thisAddOns is not null && thisAddOns.TryGetValue(this.IfcId, out var value)) ? value : null;
            List<IfcId> itemAddOnsEntry = (itemAddOns is not null && itemAddOns.TryGetValue(asRampFlight.IfcId, out var asEntry)) ? asEntry : null;
            return this.Database.DeepEqualsExpressSet(hostAddOns, thisAddOns, asRampFlight.Database, itemAddOnsEntry, itemAddOns, true);
        } // DeepEquals
    } // IfcRampFlight


    public sealed class IfcRampFlightType : IfcBuiltElementType // ### assin-head ###
    {
        // parameters
        public readonly Entry<IfcRampFlightTypeEnum> PredefinedType;
 
        public override IfcClassId ClassId () => IfcClassId.IfcRampFlightType;
        
        public IfcRampFlightType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcRampFlightTypeEnum> predefinedType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10)) {
            AddToDatabase();
        }
        IfcRampFlightType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcRampFlightTypeEnum> predefinedType_10, UInt32 contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash) {
            this.PredefinedType = predefinedType_10;
        }

        public static IfcRampFlightType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcRampFlightTypeEnum> predefinedType_10) {
            if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcRampFlightType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            return new IfcRampFlightType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }

        public static (bool,IfcBase) TryRampFlightTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
            string parameterString;
            bool success = true;
            parameterString = (1 < data.Count) ? data[1] : "$";
            Entry<IfcId> ownerHistory_2_temp;
            if (!ImportIO.TryFromIfcString(parameterString, out ownerHistory_2_temp)) { success = false; Messages.Handle(Messages.Type.Error,"IfcRampFlightType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + parameterString); ownerHistory_2_temp = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            Entry<IfcId> ownerHistory_2 = ownerHistory_2_temp;
            parameterString = (2 < data.Count) ? data[2] : "$";
            Entry<IfcId> name_3_temp;
            if (!ImportIO.TryFromIfcString(parameterString, out name_3_temp)) { success = false; Messages.Handle(Messages.Type.Error,"IfcRampFlightType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + parameterString); name_3_temp = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            Entry<IfcId> name_3 = name_3_temp;
            parameterString = (3 < data.Count) ? data[3] : "$";
            Entry<IfcId> description_4_temp;
            if (!ImportIO.TryFromIfcString(parameterString, out description_4_temp)) { success = false; Messages.Handle(Messages.Type.Error,"IfcRampFlightType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + parameterString); description_4_temp = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            Entry<IfcId> description_4 = description_4_temp;
            parameterString = (4 < data.Count) ? data[4] : "$";
            Entry<IfcId> applicableOccurrence_5_temp;
            if (!ImportIO.TryFromIfcString(parameterString, out applicableOccurrence_5_temp)) { success = false; Messages.Handle(Messages.Type.Error,"IfcRampFlightType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + parameterString); applicableOccurrence_5_temp = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            Entry<IfcId> applicableOccurrence_5 = applicableOccurrence_5_temp;
            parameterString = (5 < data.Count) ? data[5] : "$";
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6_temp;
            if (!ImportIO.TryFromIfcString(parameterString, out hasPropertySets_6_temp)) { success = false; Messages.Handle(Messages.Type.Error,"IfcRampFlightType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + parameterString); hasPropertySets_6_temp = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = hasPropertySets_6_temp;
            parameterString = (6 < data.Count) ? data[6] : "$";
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7_temp;
            if (!ImportIO.TryFromIfcString(parameterString, out representationMaps_7_temp)) { success = false; Messages.Handle(Messages.Type.Error,"IfcRampFlightType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + parameterString); representationMaps_7_temp = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = representationMaps_7_temp;
            parameterString = (7 < data.Count) ? data[7] : "$";
            Entry<IfcId> tag_8_temp;
            if (!ImportIO.TryFromIfcString(parameterString, out tag_8_temp)) { success = false; Messages.Handle(Messages.Type.Error,"IfcRampFlightType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + parameterString); tag_8_temp = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            Entry<IfcId> tag_8 = tag_8_temp;
            parameterString = (8 < data.Count) ? data[8] : "$";
            Entry<IfcId> elementType_9_temp;
            if (!ImportIO.TryFromIfcString(parameterString, out elementType_9_temp)) { success = false; Messages.Handle(Messages.Type.Error,"IfcRampFlightType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + parameterString); elementType_9_temp = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            Entry<IfcId> elementType_9 = elementType_9_temp;
            parameterString = (9 < data.Count) ? data[9] : "$";
            Entry<IfcRampFlightTypeEnum> predefinedType_10_temp;
            if (!ImportIO.TryFromIfcString(parameterString, out predefinedType_10_temp)) { success = false; Messages.Handle(Messages.Type.Error,"IfcRampFlightType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcRampFlightTypeEnum> from " + parameterString); predefinedType_10_temp = new Entry<IfcRampFlightTypeEnum>(DataEntry.Null, IfcRampFlightTypeEnum.NULL); }
            Entry<IfcRampFlightTypeEnum> predefinedType_10 = predefinedType_10_temp;
            return (success, new IfcRampFlightType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
        } // TryRampFlightTypeFromIfcString

        public override string ToString () => this.IfcId.ToIfcString() + "= IFCRAMPFLIGHTTYPE(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + ApplicableOccurrence.SelectToIfcString(Database) + "," + HasPropertySets.ToIfcString() + "," + RepresentationMaps.ToIfcString() + "," + Tag.SelectToIfcString(Database) + "," + ElementType.SelectToIfcString(Database) + "," + this.PredefinedType.ToIfcString() + ");";

        override public IEnumerable<IfcId> ReferencedIfcIds() {
            return base.ReferencedIfcIds(); // ### ref ###
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
            IfcId ifcId = SharedExtensions.IfcIdCopy(this.IfcId, map);
            Entry<IfcId> ownerHistory_2 = ImportExtensions.IfcIdCopy(this.OwnerHistory, map); // ### param ###
            Entry<IfcId> name_3 = ImportExtensions.IfcIdCopy(this.Name, map); // ### param ###
            Entry<IfcId> description_4 = ImportExtensions.IfcIdCopy(this.Description, map); // ### param ###
            Entry<IfcId> applicableOccurrence_5 = ImportExtensions.IfcIdCopy(this.ApplicableOccurrence, map); // ### param ###
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = ImportExtensions.IfcIdCopy(this.HasPropertySets, map); // ### param ###
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = ImportExtensions.IfcIdCopy(this.RepresentationMaps, map); // ### param ###
            Entry<IfcId> tag_8 = ImportExtensions.IfcIdCopy(this.Tag, map); // ### param ###
            Entry<IfcId> elementType_9 = ImportExtensions.IfcIdCopy(this.ElementType, map); // ### param ###
            new IfcRampFlightType(other, ifcId, this.GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, this.PredefinedType);
        } // AddCopyTo

        public override bool SameData(IIfcBase item) {
            if (item == null) return false;
            if (item is IfcRampFlightType asRampFlightType) {
                if (!(GlobalId == asRampFlightType.GlobalId)) return false;
                if (!(OwnerHistory == asRampFlightType.OwnerHistory)) return false;
                return SameContent(asRampFlightType);
            }
            return false;
        } // SameData

        public override bool SameContent(IIfcBase item) {
            if (item == null) return false;
            if (item is IfcRampFlightType asRampFlightType) {
                if (!(Name == asRampFlightType.Name)) return false; // ### same ###
                if (!(Description == asRampFlightType.Description)) return false; // ### same ###
                if (!(ApplicableOccurrence == asRampFlightType.ApplicableOccurrence)) return false; // ### same ###
                if (!ImportExtensions.ContentEqualsExpressSet(HasPropertySets, asRampFlightType.HasPropertySets)) return false;
                if (!ImportExtensions.ContentEquals(RepresentationMaps, asRampFlightType.RepresentationMaps)) return false;
                if (!(Tag == asRampFlightType.Tag)) return false; // ### same ###
                if (!(ElementType == asRampFlightType.ElementType)) return false; // ### same ###
                if (!(PredefinedType == asRampFlightType.PredefinedType)) return false; // ### same ###
                return true;
            }
            return false;
        } // SameContent

        static UInt32 ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcRampFlightTypeEnum> predefinedType_10) {
            Crc32 crc32 = new Crc32();
            ImportIO.Add(crc32, name_3);
            ImportIO.Add(crc32, description_4);
            ImportIO.Add(crc32, applicableOccurrence_5);
            crc32.AddExpressSet(hasPropertySets_6);
            crc32.Add(representationMaps_7);
            ImportIO.Add(crc32, tag_8);
            ImportIO.Add(crc32, elementType_9);
            {
                var item = predefinedType_10;
                crc32.Add((byte)item.Data);
                if (item.Data == DataEntry.Value) {
                    crc32.Add((Byte)item.Value);
                }
            }
            return crc32.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo() {
            return Enumerable.Empty<IfcId>(); // ### override ###
        } // AddOnTo

        // needs override as type is virtual for inherited class IfcTypeProduct+IfcBuiltElementType
        public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
            Crc32 crc32 = new Crc32();
            crc32.AddDeepHash(this.Database, this.Name, addOns);
            crc32.AddDeepHash(this.Database, this.Description, addOns);
            crc32.AddDeepHash(this.Database, this.ApplicableOccurrence, addOns);
            crc32.AddDeepHashExpressSet(this.Database, this.HasPropertySets, addOns);
            crc32.AddDeepHash(this.Database, this.RepresentationMaps, addOns);
            crc32.AddDeepHash(this.Database, this.Tag, addOns);
            crc32.AddDeepHash(this.Database, this.ElementType, addOns);
            {
                var item = this.PredefinedType;
                crc32.Add((byte)item.Data);
                if (item.Data == DataEntry.Value) {
                    crc32.Add((Byte)item.Value);
                }
            }
            List<IfcId> hostAddOns = (addOns is not null && addOns.TryGetValue(this.IfcId, out var value)) ? value : null;
            crc32.Add(this.Database.DeepHashExpressSet(hostAddOns, addOns, true));
            return crc32.Inverse;
        } // DeepHash

        // needs override as type is virtual for inherited class IfcTypeProduct+IfcBuiltElementType
        public override bool DeepEquals(
            Dictionary<IfcId, List<IfcId>> thisAddOns,
            IIfcBase item,
            Dictionary<IfcId, List<IfcId>> itemAddOns, 
            bool callAsAddOn) {
            if (item is null) return false;
            if (item is not IfcRampFlightType asRampFlightType) return false;
            if (!this.Database.DeepEquals(this.Name, thisAddOns, asRampFlightType.Database, asRampFlightType.Name, itemAddOns)) return false;
            if (!this.Database.DeepEquals(this.Description, thisAddOns, asRampFlightType.Database, asRampFlightType.Description, itemAddOns)) return false;
            if (!this.Database.DeepEquals(this.ApplicableOccurrence, thisAddOns, asRampFlightType.Database, asRampFlightType.ApplicableOccurrence, itemAddOns)) return false;
            if (!this.Database.DeepEqualsExpressSet(this.HasPropertySets, thisAddOns, asRampFlightType.Database, asRampFlightType.HasPropertySets, itemAddOns)) return false;
            if (!this.Database.DeepEquals(this.RepresentationMaps, thisAddOns, asRampFlightType.Database, asRampFlightType.RepresentationMaps, itemAddOns)) return false;
            if (!this.Database.DeepEquals(this.Tag, thisAddOns, asRampFlightType.Database, asRampFlightType.Tag, itemAddOns)) return false;
            if (!this.Database.DeepEquals(this.ElementType, thisAddOns, asRampFlightType.Database, asRampFlightType.ElementType, itemAddOns)) return false;
            if (PredefinedType != asRampFlightType.PredefinedType) return false;
            List<IfcId> hostAddOns = (thisAddOns is not null && thisAddOns.TryGetValue(this.IfcId, out var value)) ? value : null;
            List<IfcId> itemAddOnsEntry = (itemAddOns is not null && itemAddOns.TryGetValue(asRampFlightType.IfcId, out var asEntry)) ? asEntry : null;
            return this.Database.DeepEqualsExpressSet(hostAddOns, thisAddOns, asRampFlightType.Database, itemAddOnsEntry, itemAddOns, true);
        } // DeepEquals
    } // IfcRampFlightType
} // NotIfc.Ifc4x3Add2
