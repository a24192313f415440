/*
 * Models a representation sub-context, which adds a parent context reference, a target scale, a
 * target view and a user-defined view to the six inherited context attributes, and keeps it in a
 * database of numbered IFC objects. Objects enter the database by one of two paths. The public
 * constructor is used by the text parser and by AddCopyTo, and it hashes the attributes and
 * registers the object at once. Spawn first probes for an equal object and reuses it, and only
 * creates a new one with a fresh id when none exists. ToString writes the object back as one IFC
 * text line. Shallow equality and the content hash work on the ten stored attribute values, while
 * DeepHash and DeepEquals follow referenced objects and add-ons through the database.
 */
namespace NotIfc.Ifc4x3Add2
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using Obtevia;
    
    /// <summary>
    /// Sealed, so the type tests in SameContent and DeepEquals match exactly this class and need no
    /// class id check.
    /// </summary>
    public sealed class IfcGeometricRepresentationSubContext : IfcGeometricRepresentationContext
    {
        /// <summary>
        /// ParentContext and UserDefinedTargetView hold ids, so ReferencedIfcIds reports them and
        /// AddCopyTo remaps them. TargetScale and TargetView are plain values and are copied
        /// unchanged.
        /// </summary>
        public readonly Entry<IfcId> ParentContext;
        public readonly Entry<double> TargetScale;
        public readonly Entry<IfcGeometricProjectionEnum> TargetView;
        public readonly Entry<IfcId> UserDefinedTargetView;
        
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcGeometricRepresentationSubContext;
        }
        
        /// <summary>
        /// Registers the object in its database as soon as the fields are set, so every object
        /// built through here becomes part of that database, including parsed objects and copies.
        /// The content hash is computed from the arguments before the base constructor runs.
        /// </summary>
        public IfcGeometricRepresentationSubContext(
            IfcDatabase database, IfcId id, 
            Entry<IfcId> contextIdentifier_1, Entry<IfcId> contextType_2, Entry<int> coordinateSpaceDimension_3, Entry<double> precision_4, Entry<IfcId> worldCoordinateSystem_5, Entry<IfcId> trueNorth_6, Entry<IfcId> parentContext_7, Entry<double> targetScale_8, Entry<IfcGeometricProjectionEnum> targetView_9, Entry<IfcId> userDefinedTargetView_10) : this(database, id, contextIdentifier_1, contextType_2, coordinateSpaceDimension_3, precision_4, worldCoordinateSystem_5, trueNorth_6, parentContext_7, targetScale_8, targetView_9, userDefinedTargetView_10, 
          ComputeContentHash(contextIdentifier_1, contextType_2, coordinateSpaceDimension_3, precision_4, worldCoordinateSystem_5, trueNorth_6, parentContext_7, targetScale_8, targetView_9, userDefinedTargetView_10))
        {
            this.AddToDatabase();
        }
        
        /// <summary>
        /// Sets fields only and never registers. Spawn uses it twice: once for a probe with no
        /// database and a null id, and once for the new object, which it then adds itself.
        /// </summary>
        private IfcGeometricRepresentationSubContext(
            IfcDatabase database, IfcId id, 
            Entry<IfcId> contextIdentifier_1, Entry<IfcId> contextType_2, Entry<int> coordinateSpaceDimension_3, Entry<double> precision_4, Entry<IfcId> worldCoordinateSystem_5, Entry<IfcId> trueNorth_6, Entry<IfcId> parentContext_7, Entry<double> targetScale_8, Entry<IfcGeometricProjectionEnum> targetView_9, Entry<IfcId> userDefinedTargetView_10, 
          uint contentHash) : 
              base(database, id, 
              contextIdentifier_1, contextType_2, coordinateSpaceDimension_3, precision_4, worldCoordinateSystem_5, trueNorth_6, contentHash)
        {
            this.ParentContext = parentContext_7;
            this.TargetScale = targetScale_8;
            this.TargetView = targetView_9;
            this.UserDefinedTargetView = userDefinedTargetView_10;
        }
        
        /// <summary>
        /// Returns an existing object with the same content if the database reports one, and
        /// otherwise creates and registers a new object, so repeated calls with equal arguments
        /// yield the same instance.
        /// </summary>
        public static IfcGeometricRepresentationSubContext Spawn(
          IfcDatabase db, 
          Entry<IfcId> contextIdentifier_1, Entry<IfcId> contextType_2, Entry<int> coordinateSpaceDimension_3, Entry<double> precision_4, Entry<IfcId> worldCoordinateSystem_5, Entry<IfcId> trueNorth_6, Entry<IfcId> parentContext_7, Entry<double> targetScale_8, Entry<IfcGeometricProjectionEnum> targetView_9, Entry<IfcId> userDefinedTargetView_10)
        {
            uint hash = ComputeContentHash(contextIdentifier_1, contextType_2, coordinateSpaceDimension_3, precision_4, worldCoordinateSystem_5, trueNorth_6, parentContext_7, targetScale_8, targetView_9, userDefinedTargetView_10);
            // The probe is never added to any database. It only carries the attributes and the
            // hash into the lookup.
            IEnumerable<IfcId> existingIds = db.ExistingIfcId(new IfcGeometricRepresentationSubContext(null, IfcId.Null, contextIdentifier_1, contextType_2, coordinateSpaceDimension_3, precision_4, worldCoordinateSystem_5, trueNorth_6, parentContext_7, targetScale_8, targetView_9, userDefinedTargetView_10, hash));
            if (!(existingIds is null))
            {
                // When several equal objects exist, the smallest id wins: ids 12 and 40 give back
                // object 12.
                IfcId id = new IfcId(Enumerable.Min(Enumerable.Select(existingIds, x => x.Id)));
                return (IfcGeometricRepresentationSubContext)db.GetObject(id);
            }
            // The new id is one above the current maximum, so a maximum of 57 gives 58.
            // Registration follows construction on the next line.
            IfcGeometricRepresentationSubContext result = new IfcGeometricRepresentationSubContext(db, new IfcId(db.MaxIfcId() + 1), contextIdentifier_1, contextType_2, coordinateSpaceDimension_3, precision_4, worldCoordinateSystem_5, trueNorth_6, parentContext_7, targetScale_8, targetView_9, userDefinedTargetView_10, hash);
            result.AddToDatabase();
            return result;
        }
        
        /// <summary>
        /// Reads the ten attributes by position from data, and any position past the end is read as
        /// "$". For example, a list of eight items leaves TargetView and UserDefinedTargetView to
        /// be parsed from "$". A failed attribute logs a warning, becomes a Null entry and sets
        /// parsed to false, but parsing continues. The object is still built and registered, so the
        /// caller receives a partial object together with false.
        /// </summary>
        public static System.ValueTuple<bool, IfcBase> TryGeometricRepresentationSubContextFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            string ifcString;
            bool parsed = true;
            ifcString = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> contextIdentifier_17)) {
                parsed = false;
                Messages.Handle(Messages.Type.Warning, $"IfcGeometricRepresentationSubContext {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {ifcString}");
                contextIdentifier_17 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            ifcString = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> contextType_18)) {
                parsed = false;
                Messages.Handle(Messages.Type.Warning, $"IfcGeometricRepresentationSubContext {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {ifcString}");
                contextType_18 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            ifcString = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(ifcString, out Entry<int> coordinateSpaceDimension_19)) {
                parsed = false;
                Messages.Handle(Messages.Type.Warning, $"IfcGeometricRepresentationSubContext {ImportIO.ToIfcString(id)} : Cannot parse Entry<int> from {ifcString}");
                coordinateSpaceDimension_19 = new Entry<int>(DataEntry.Null, default);
            }
            ifcString = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(ifcString, out Entry<double> precision_20)) {
                parsed = false;
                Messages.Handle(Messages.Type.Warning, $"IfcGeometricRepresentationSubContext {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {ifcString}");
                precision_20 = new Entry<double>(DataEntry.Null, default);
            }
            ifcString = 4 < data.Count ? data[4] : "$";
            // WorldCoordinateSystem is the only attribute here read with the database-aware select
            // reader.
            if (!ImportIO.TrySelectFromIfcString(ifcString, database, out Entry<IfcId> worldCoordinateSystem_21)) {
                parsed = false;
                Messages.Handle(Messages.Type.Warning, $"IfcGeometricRepresentationSubContext {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {ifcString}");
                worldCoordinateSystem_21 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            ifcString = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> trueNorth_22)) {
                parsed = false;
                Messages.Handle(Messages.Type.Warning, $"IfcGeometricRepresentationSubContext {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {ifcString}");
                trueNorth_22 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            ifcString = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> parentContext_23)) {
                parsed = false;
                Messages.Handle(Messages.Type.Warning, $"IfcGeometricRepresentationSubContext {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {ifcString}");
                parentContext_23 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            ifcString = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(ifcString, out Entry<double> targetScale_24)) {
                parsed = false;
                Messages.Handle(Messages.Type.Warning, $"IfcGeometricRepresentationSubContext {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {ifcString}");
                targetScale_24 = new Entry<double>(DataEntry.Null, default);
            }
            ifcString = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcGeometricProjectionEnum> targetView_25)) {
                parsed = false;
                Messages.Handle(Messages.Type.Warning, $"IfcGeometricRepresentationSubContext {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4x3Add2.IfcGeometricProjectionEnum> from {ifcString}");
                // The enum's failure default is its NULL member, whereas the other value types
                // fall back to default.
                targetView_25 = new Entry<IfcGeometricProjectionEnum>(DataEntry.Null, IfcGeometricProjectionEnum.NULL);
            }
            ifcString = 9 < data.Count ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> userDefinedTargetView_26)) {
                parsed = false;
                Messages.Handle(Messages.Type.Warning, $"IfcGeometricRepresentationSubContext {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {ifcString}");
                userDefinedTargetView_26 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            return (parsed, new IfcGeometricRepresentationSubContext(database, id, contextIdentifier_17, contextType_18, coordinateSpaceDimension_19, precision_20, worldCoordinateSystem_21, trueNorth_22, parentContext_23, targetScale_24, targetView_25, userDefinedTargetView_26));
        }
        
        /// <summary>
        /// Writes the attributes in the order the parser reads them, so output positions 0 to 9 map
        /// back to data[0] to data[9]. Four attributes go through the database-aware select writer.
        /// </summary>
        public override string ToString()
        {
            return $"{ImportIO.ToIfcString(IfcId)}= IFCGEOMETRICREPRESENTATIONSUBCONTEXT({ImportIO.SelectToIfcString(this.ContextIdentifier, this.Database)},{ImportIO.SelectToIfcString(this.ContextType, this.Database)},{ImportIO.ToIfcString(this.CoordinateSpaceDimension)},{ImportIO.ToIfcString(this.Precision)},{ImportIO.SelectToIfcString(this.WorldCoordinateSystem, this.Database)},{ImportIO.ToIfcString(this.TrueNorth)},{ImportIO.ToIfcString(this.ParentContext)},{ImportIO.ToIfcString(this.TargetScale)},{ImportIO.ToIfcString(this.TargetView)},{ImportIO.SelectToIfcString(this.UserDefinedTargetView, this.Database)});";
        }
        
        /// <summary>
        /// Yields the inherited references first, then ParentContext and UserDefinedTargetView.
        /// Each of these two is yielded only when its entry holds a value and the id is not null.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var id in base.ReferencedIfcIds()) {
                yield return id;
            }
            if (this.ParentContext.Data is DataEntry.Value && !this.ParentContext.Value.IsNull) { yield return this.ParentContext.Value; }
            if (this.UserDefinedTargetView.Data is DataEntry.Value && !this.UserDefinedTargetView.Value.IsNull) { yield return this.UserDefinedTargetView.Value; }
        }
        
        /// <summary>
        /// Rebuilds this object in other with its id and every id-valued attribute translated
        /// through map. CoordinateSpaceDimension, Precision, TargetScale and TargetView are passed
        /// unchanged. Because the public constructor is used, the copy is added to other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
          IfcId id = this.IfcId.IfcIdCopy(map);
          Entry<IfcId> contextIdentifier = this.ContextIdentifier.IfcIdCopy(map);
          Entry<IfcId> contextType = this.ContextType.IfcIdCopy(map);
          Entry<IfcId> worldCoordinateSystem = this.WorldCoordinateSystem.IfcIdCopy(map);
          Entry<IfcId> trueNorth = this.TrueNorth.IfcIdCopy(map);
          Entry<IfcId> parentContext = this.ParentContext.IfcIdCopy(map);
          Entry<IfcId> userDefinedTargetView = this.UserDefinedTargetView.IfcIdCopy(map);
          new IfcGeometricRepresentationSubContext(other, id, contextIdentifier, contextType, this.CoordinateSpaceDimension, this.Precision, worldCoordinateSystem, trueNorth, parentContext, this.TargetScale, this.TargetView, userDefinedTargetView);
        }
        
        /// <summary>
        /// For this type, data equality is the same as content equality.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return this.SameContent(item);
        }
        
        /// <summary>
        /// Compares all ten attributes with the entries' equality operator. Ids are compared as
        /// stored, so two objects that point at distinct but equivalent objects are unequal here;
        /// DeepEquals is the method that follows references.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item is null) return false;
            if (!(item is IfcGeometricRepresentationSubContext element)) return false;
            return this.ContextIdentifier == element.ContextIdentifier 
              && this.ContextType == element.ContextType 
              && this.CoordinateSpaceDimension == element.CoordinateSpaceDimension 
              && this.Precision == element.Precision 
              && this.WorldCoordinateSystem == element.WorldCoordinateSystem 
              && this.TrueNorth == element.TrueNorth 
              && this.ParentContext == element.ParentContext 
              && this.TargetScale == element.TargetScale 
              && this.TargetView == element.TargetView 
              && this.UserDefinedTargetView == element.UserDefinedTargetView;
        }
        
        /// <summary>
        /// Computes a CRC-32 over the ten attributes in a fixed order and returns it through
        /// Inverse. The fields hashed match those compared in SameContent, so objects it treats as
        /// equal get the same hash. Reordering the calls changes every hash.
        /// </summary>
        private static uint ComputeContentHash(
            Entry<IfcId> contextIdentifier_1, Entry<IfcId> contextType_2, Entry<int> coordinateSpaceDimension_3, Entry<double> precision_4, Entry<IfcId> worldCoordinateSystem_5, Entry<IfcId> trueNorth_6, Entry<IfcId> parentContext_7, Entry<double> targetScale_8, Entry<IfcGeometricProjectionEnum> targetView_9, Entry<IfcId> userDefinedTargetView_10)
        {
            Crc32 c = new Crc32();
            c.Add(contextIdentifier_1);
            c.Add(contextType_2);
            c.Add(coordinateSpaceDimension_3);
            c.Add(precision_4);
            c.Add(worldCoordinateSystem_5);
            c.Add(trueNorth_6);
            c.Add(parentContext_7);
            c.Add(targetScale_8);
            // The enum is hashed as its state byte, followed by its member byte only when a value
            // is present. A Null entry therefore adds a single byte whatever member it stores.
            c.Add((byte)targetView_9.Data);
            if (targetView_9.Data is DataEntry.Value)
                c.Add((byte)targetView_9.Value);
            c.Add(userDefinedTargetView_10);
            return c.Inverse;
        }
        
        /// <summary>
        /// Returns an empty sequence, because this object is not an add-on to any other.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        
        /// <summary>
        /// Hashes the attributes in the same order as ComputeContentHash. Id-valued attributes go
        /// through AddDeepHash with the database, so the hash reflects the referenced objects
        /// rather than their ids, while plain values are added directly.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 c = new Crc32();
            c.AddDeepHash(this.Database, this.ContextIdentifier, addOns);
            c.AddDeepHash(this.Database, this.ContextType, addOns);
            c.Add(this.CoordinateSpaceDimension);
            c.Add(this.Precision);
            c.AddDeepHash(this.Database, this.WorldCoordinateSystem, addOns);
            c.AddDeepHash(this.Database, this.TrueNorth, addOns);
            c.AddDeepHash(this.Database, this.ParentContext, addOns);
            c.Add(this.TargetScale);
            c.Add((byte)this.TargetView.Data);
            if (this.TargetView.Data is DataEntry.Value)
                c.Add((byte)this.TargetView.Value);
            c.AddDeepHash(this.Database, this.UserDefinedTargetView, addOns);
            List<IfcId> subAddOns;
            // Finds the add-ons registered under this object's id, or null when addOns is null or
            // has no entry for it. The hash of that list is folded in last.
            List<IfcId> addOnsList = addOns != null && addOns.TryGetValue(this.IfcId, out subAddOns) ? subAddOns : null;
            c.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, addOnsList, addOns, true));
            return c.Inverse;
        }
        
        /// <summary>
        /// Checks attributes in the same order as DeepHash and returns false at the first mismatch.
        /// References are compared across the two databases using each side's add-on map, and plain
        /// values are compared with the entry operators.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null)
                return false;
            if (!(item is IfcGeometricRepresentationSubContext obj))
                return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.ContextIdentifier, thisAddOns, obj.Database, obj.ContextIdentifier, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.ContextType, thisAddOns, obj.Database, obj.ContextType, itemAddOns))
                return false;
            if (this.CoordinateSpaceDimension != obj.CoordinateSpaceDimension)
                return false;
            if (this.Precision != obj.Precision)
                return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.WorldCoordinateSystem, thisAddOns, obj.Database, obj.WorldCoordinateSystem, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.TrueNorth, thisAddOns, obj.Database, obj.TrueNorth, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.ParentContext, thisAddOns, obj.Database, obj.ParentContext, itemAddOns))
                return false;
            if (this.TargetScale != obj.TargetScale)
                return false;
            if (this.TargetView != obj.TargetView)
                return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.UserDefinedTargetView, thisAddOns, obj.Database, obj.UserDefinedTargetView, itemAddOns))
                return false;
            // Finally, each object's add-on list, looked up by its own id in its own map, is
            // compared with the other's.
            List<IfcId> subAddOns1;
            List<IfcId> thisAddOnsList = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out subAddOns1) ? subAddOns1 : null;
            List<IfcId> subAddOns2;
            List<IfcId> itemAddOnsList = itemAddOns != null && itemAddOns.TryGetValue(obj.IfcId, out subAddOns2) ? subAddOns2 : null;
            return SharedDeepComparison.DeepEqualsExpressSet(this.Database, thisAddOnsList, thisAddOns, obj.Database, itemAddOnsList, itemAddOns, true);
        }
    }
}
