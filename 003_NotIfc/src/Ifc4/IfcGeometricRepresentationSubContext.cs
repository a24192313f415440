/*
 * Models a geometric representation sub-context: a base context extended with a parent context,
 * target scale, projection view and user-defined view reference. Objects are created in three
 * ways: the public constructor and the text parser register themselves at once, Spawn reuses an
 * object the database already holds for the same content, and the copy methods rebuild the entity
 * in another database by translating references through an id map. A CRC-32 content hash over all
 * ten attributes, taken in a fixed order, is passed to the base at construction and used to find
 * reuse candidates. DeepHash and DeepEquals follow references and add-ons so that structure can be
 * compared across databases.
 */
using Obtevia;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
    /// <summary>
    /// Sealed, so a successful `is` test in SameContent and DeepEquals already means the exact
    /// type, and no class-id check like the one in IfcGeometricSet is needed.
    /// </summary>
    public sealed class IfcGeometricRepresentationSubContext : IfcGeometricRepresentationContext
    {

        /// <summary>
        /// IFC Class ID.
        /// Indicates that the type of this object is IfcGeometricRepresentationSubContext.
        /// </summary>
        public override IfcClassId ClassId() => IfcClassId.IfcGeometricRepresentationSubContext;

        /// <summary>
        /// Links the sub-context to a particular sub-type of IfcGeometricRepresentationContext, which shall be used in the option parent context
        /// </summary>
        public readonly Entry<IfcId> ParentContext;

        /// <summary>
        /// Plain numeric attribute, the eighth value of the text record. Both copy paths pass it
        /// through unchanged and it is compared by value, never remapped as a reference.
        /// </summary>
        public readonly Entry<double> TargetScale;

        /// <summary>
        /// Hashed as its Data tag byte plus, only when the tag is Value, the enum byte; see
        /// ComputeContentHash.
        /// </summary>
        public readonly Entry<IfcGeometricProjectionEnum> TargetView;

        /// <summary>
        /// Handled as a reference like ParentContext: remapped on copy, reported by
        /// ReferencedIfcIds when set, and written with the select-aware serializer in ToString.
        /// </summary>
        public readonly Entry<IfcId> UserDefinedTargetView;
        /// <summary>
        /// Computes the content hash, lets the private constructor store the fields, then registers
        /// the object in database. Parsing and AddCopyTo both go through here, so whatever they
        /// build is registered in their database.
        /// </summary>
        public IfcGeometricRepresentationSubContext(IfcDatabase database, IfcId id, Entry<IfcId> contextIdentifier_1, Entry<IfcId> contextType_2, Entry<int> coordinateSpaceDimension_3, Entry<double> precision_4, Entry<IfcId> worldCoordinateSystem_5, Entry<IfcId> trueNorth_6, Entry<IfcId> parentContext_7, Entry<double> targetScale_8, Entry<IfcGeometricProjectionEnum> targetView_9, Entry<IfcId> userDefinedTargetView_10)
            : this(database, id, contextIdentifier_1, contextType_2, coordinateSpaceDimension_3, precision_4, worldCoordinateSystem_5, trueNorth_6, parentContext_7, targetScale_8, targetView_9, userDefinedTargetView_10, ComputeContentHash(contextIdentifier_1, contextType_2, coordinateSpaceDimension_3, precision_4, worldCoordinateSystem_5, trueNorth_6, parentContext_7, targetScale_8, targetView_9, userDefinedTargetView_10))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Stores the fields without registering the object. Spawn and SpawnDeepCopyTo use it to
        /// build a detached probe (null database, IfcId.Null) for lookups, or a real object that
        /// they register themselves. The caller must pass the hash that belongs to these same
        /// arguments.
        /// </summary>
        private IfcGeometricRepresentationSubContext(IfcDatabase database, IfcId id, Entry<IfcId> contextIdentifier_1, Entry<IfcId> contextType_2, Entry<int> coordinateSpaceDimension_3, Entry<double> precision_4, Entry<IfcId> worldCoordinateSystem_5, Entry<IfcId> trueNorth_6, Entry<IfcId> parentContext_7, Entry<double> targetScale_8, Entry<IfcGeometricProjectionEnum> targetView_9, Entry<IfcId> userDefinedTargetView_10, uint contentHash)
            : base(database, id, contextIdentifier_1, contextType_2, coordinateSpaceDimension_3, precision_4, worldCoordinateSystem_5, trueNorth_6, contentHash)
        {
            ParentContext = parentContext_7;
            TargetScale = targetScale_8;
            TargetView = targetView_9;
            UserDefinedTargetView = userDefinedTargetView_10;
        }

        /// <summary>
        /// Returns an existing object in db when the lookup reports candidates for this content,
        /// and otherwise creates and registers a new one. Unlike SpawnDeepCopyTo it does not
        /// deep-compare candidates; it trusts the lookup result.
        /// </summary>
        public static IfcGeometricRepresentationSubContext Spawn(IfcDatabase db, Entry<IfcId> contextIdentifier_1, Entry<IfcId> contextType_2, Entry<int> coordinateSpaceDimension_3, Entry<double> precision_4, Entry<IfcId> worldCoordinateSystem_5, Entry<IfcId> trueNorth_6, Entry<IfcId> parentContext_7, Entry<double> targetScale_8, Entry<IfcGeometricProjectionEnum> targetView_9, Entry<IfcId> userDefinedTargetView_10)
        {
            uint contentHash = ComputeContentHash(contextIdentifier_1, contextType_2, coordinateSpaceDimension_3, precision_4, worldCoordinateSystem_5, trueNorth_6, parentContext_7, targetScale_8, targetView_9, userDefinedTargetView_10);
            // The probe is never registered; it only carries the values and the precomputed hash
            // for ExistingIfcId.
            IEnumerable<IfcId> options = db.ExistingIfcId(new IfcGeometricRepresentationSubContext(null, IfcId.Null, contextIdentifier_1, contextType_2, coordinateSpaceDimension_3, precision_4, worldCoordinateSystem_5, trueNorth_6, parentContext_7, targetScale_8, targetView_9, userDefinedTargetView_10, contentHash));
            if (options != null)
            {
                // When several ids are reported, the lowest numeric Id is taken, so repeated calls
                // return the same object.
                return (IfcGeometricRepresentationSubContext) db.GetObject(new IfcId(options.Select(x => x.Id).Min()));
            }
            // The new id is one past the current maximum; with a largest id of 41 the object gets
            // 42.
            var unit = new IfcGeometricRepresentationSubContext(db, new IfcId(db.MaxIfcId() + 1), contextIdentifier_1, contextType_2, coordinateSpaceDimension_3, precision_4, worldCoordinateSystem_5, trueNorth_6, parentContext_7, targetScale_8, targetView_9, userDefinedTargetView_10, contentHash);
            unit.AddToDatabase();
            return unit;
        }

        /// <summary>
        /// This function converts an IFC formatted string of text to an instance of the object.
        /// If parsing fails, the returned success flag is false, and the remainder of the tuple is
        /// undefined and should not be relied on.
        /// </summary>
        public static (bool, IfcBase) TryGeometricRepresentationSubContextFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            string strData;
            var success = true;
            // A record shorter than ten values reads the missing ones as "$", the unset marker of
            // the IFC text format, rather than indexing past the end.
            strData = 0 < data.Count ? data[0] : "$";
            // On a parse failure the error is logged, success is cleared, and a Null entry
            // replaces the value. Parsing then continues, so every bad attribute of the record is
            // reported in one pass.
            if (!ImportIO.TryFromIfcString(strData, out Entry<IfcId> aContextIdentifier)) { success = false; Messages.Handle(Messages.Type.Error, $"IfcGeometricRepresentationSubContext {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {strData}"); aContextIdentifier = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            strData = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(strData, out Entry<IfcId> aContextType)) { success = false; Messages.Handle(Messages.Type.Error, $"IfcGeometricRepresentationSubContext {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {strData}"); aContextType = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            strData = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(strData, out Entry<int> aCoordinateSpaceDimension)) { success = false; Messages.Handle(Messages.Type.Error, $"IfcGeometricRepresentationSubContext {ImportIO.ToIfcString(id)} : Cannot parse Entry<int> from {strData}"); aCoordinateSpaceDimension = new Entry<int>(DataEntry.Null, 0); }
            strData = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(strData, out Entry<double> aPrecision)) { success = false; Messages.Handle(Messages.Type.Error, $"IfcGeometricRepresentationSubContext {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {strData}"); aPrecision = new Entry<double>(DataEntry.Null, 0d); }
            strData = 4 < data.Count ? data[4] : "$";
            // WorldCoordinateSystem is the only attribute read with the select-aware parser, which
            // also needs the database.
            if (!ImportIO.TrySelectFromIfcString(strData, database, out Entry<IfcId> aWorldCoordinateSystem)) { success = false; Messages.Handle(Messages.Type.Error, $"IfcGeometricRepresentationSubContext {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {strData}"); aWorldCoordinateSystem = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            strData = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(strData, out Entry<IfcId> aTrueNorth)) { success = false; Messages.Handle(Messages.Type.Error, $"IfcGeometricRepresentationSubContext {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {strData}"); aTrueNorth = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            strData = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(strData, out Entry<IfcId> aParentContext)) { success = false; Messages.Handle(Messages.Type.Error, $"IfcGeometricRepresentationSubContext {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {strData}"); aParentContext = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            strData = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(strData, out Entry<double> aTargetScale)) { success = false; Messages.Handle(Messages.Type.Error, $"IfcGeometricRepresentationSubContext {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {strData}"); aTargetScale = new Entry<double>(DataEntry.Null, 0d); }
            strData = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(strData, out Entry<IfcGeometricProjectionEnum> aTargetView)) { success = false; Messages.Handle(Messages.Type.Error, $"IfcGeometricRepresentationSubContext {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4.IfcGeometricProjectionEnum> from {strData}"); aTargetView = new Entry<IfcGeometricProjectionEnum>(DataEntry.Null, IfcGeometricProjectionEnum.NULL); }
            strData = 9 < data.Count ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(strData, out Entry<IfcId> aUserDefinedTargetView)) { success = false; Messages.Handle(Messages.Type.Error, $"IfcGeometricRepresentationSubContext {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {strData}"); aUserDefinedTargetView = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            // The public constructor registers the object even when success is false; callers
            // decide what to do with the flag.
            return (success, new IfcGeometricRepresentationSubContext(database, id, aContextIdentifier, aContextType, aCoordinateSpaceDimension, aPrecision, aWorldCoordinateSystem, aTrueNorth, aParentContext, aTargetScale, aTargetView, aUserDefinedTargetView));
        }

        /// <summary>
        /// Returns a IFC-formatted string that represents this IfcGeometricRepresentationSubContext instance.
        /// </summary>
        public override string ToString()
        {
            // Attributes are written in the same order the parser reads them. ContextIdentifier,
            // ContextType, WorldCoordinateSystem and UserDefinedTargetView use the select-aware
            // writer with Database; the rest use the plain writer.
            return ImportIO.ToIfcString(IfcId) + $"= IFCGEOMETRICREPRESENTATIONSUBCONTEXT({ImportIO.SelectToIfcString(ContextIdentifier, Database)},{ImportIO.SelectToIfcString(ContextType, Database)},{ImportIO.ToIfcString(CoordinateSpaceDimension)},{ImportIO.ToIfcString(Precision)},{ImportIO.SelectToIfcString(WorldCoordinateSystem, Database)},{ImportIO.ToIfcString(TrueNorth)},{ImportIO.ToIfcString(ParentContext)},{ImportIO.ToIfcString(TargetScale)},{ImportIO.ToIfcString(TargetView)},{ImportIO.SelectToIfcString(UserDefinedTargetView, Database)});";
        }

        /// <summary>
        /// Returns an enumation of all non-null IfcIds referenced by this IfcGeometricRepresentationSubContext instance.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Ids from the base context attributes come first, then ParentContext, then
            // UserDefinedTargetView.
            foreach (var rt in base.ReferencedIfcIds())
            {
                yield return rt;
            }
            {
                var entryValue = ParentContext;
                // An id is yielded only when the entry actually holds a value and that value is
                // not the null id; any other Data state contributes nothing.
                if (entryValue.Data == DataEntry.Value)
                {
                    var elementValue = entryValue.Value;
                    if (!elementValue.IsNull)
                    {
                        yield return ParentContext.Value;
                    }
                }
            }
            {
                var entryValue = UserDefinedTargetView;
                if (entryValue.Data == DataEntry.Value)
                {
                    var elementValue = entryValue.Value;
                    if (!elementValue.IsNull)
                    {
                        yield return UserDefinedTargetView.Value;
                    }
                }
            }
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId newId = IfcId.Null;
            // The object's own id and every reference are translated through map. The scalar
            // entries (dimension, precision, scale, view) are reused as they are. The public
            // constructor then registers the copy in other, with no check for an existing equal
            // object.
            newId = SharedExtensions.IfcIdCopy(IfcId, map);
            Entry<IfcId> newContextIdentifier = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            newContextIdentifier = ImportExtensions.IfcIdCopy(ContextIdentifier, map);
            Entry<IfcId> newContextType = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            newContextType = ImportExtensions.IfcIdCopy(ContextType, map);
            Entry<IfcId> newWorldCoordinateSystem = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            newWorldCoordinateSystem = ImportExtensions.IfcIdCopy(WorldCoordinateSystem, map);
            Entry<IfcId> newTrueNorth = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            newTrueNorth = ImportExtensions.IfcIdCopy(TrueNorth, map);
            Entry<IfcId> newParentContext = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            newParentContext = ImportExtensions.IfcIdCopy(ParentContext, map);
            Entry<IfcId> newUserDefinedTargetView = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            newUserDefinedTargetView = ImportExtensions.IfcIdCopy(UserDefinedTargetView, map);

            new IfcGeometricRepresentationSubContext(other, newId, newContextIdentifier, newContextType, CoordinateSpaceDimension, Precision, newWorldCoordinateSystem, newTrueNorth, newParentContext, TargetScale, TargetView, newUserDefinedTargetView);
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // An object already present in map has been copied or matched before, so calling this
            // again does nothing.
            if (!map.ContainsKey(IfcId))
            {
                // Referenced objects are spawned into target first so that their target-side ids
                // exist before this object is hashed and matched.
                Entry<IfcId> newContextIdentifier = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                newContextIdentifier = ImportExtensions.IfcIdSpawn(ContextIdentifier, Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> newContextType = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                newContextType = ImportExtensions.IfcIdSpawn(ContextType, Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> newWorldCoordinateSystem = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                newWorldCoordinateSystem = ImportExtensions.IfcIdSpawn(WorldCoordinateSystem, Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> newTrueNorth = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                newTrueNorth = ImportExtensions.IfcIdSpawn(TrueNorth, Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> newParentContext = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                newParentContext = ImportExtensions.IfcIdSpawn(ParentContext, Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> newUserDefinedTargetView = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                newUserDefinedTargetView = ImportExtensions.IfcIdSpawn(UserDefinedTargetView, Database, thisAddOns, target, targetAddOns, map);
                // The hash uses the translated references, so it can equal the hash of an object
                // that already lives in target.
                uint contentHash = ComputeContentHash(newContextIdentifier, newContextType, CoordinateSpaceDimension, Precision, newWorldCoordinateSystem, newTrueNorth, newParentContext, TargetScale, TargetView, newUserDefinedTargetView);
                {
                    IEnumerable<IfcId> options = target.ExistingIfcId(new IfcGeometricRepresentationSubContext(null, IfcId.Null, newContextIdentifier, newContextType, CoordinateSpaceDimension, Precision, newWorldCoordinateSystem, newTrueNorth, newParentContext, TargetScale, TargetView, newUserDefinedTargetView, contentHash));
                    if (options != null)
                    {
                        // Candidates are tried in ascending id order and the first deep-equal one
                        // is reused. DeepEquals also compares add-on sets, so a match already
                        // carries equal add-ons, and returning early skips spawning them.
                        foreach (var opt in options.OrderBy(x => x.Id))
                        {
                            var option = (IfcGeometricRepresentationSubContext) target.GetObject(opt);
                            if (DeepEquals(thisAddOns, option, targetAddOns, false))
                            {
                                map.Add(IfcId, opt);
                                return;
                            }
                        }
                    }
                    // No match was found: a new object gets id MaxIfcId()+1 in target and is
                    // registered explicitly, because the private constructor does not register it.
                    var unit = new IfcGeometricRepresentationSubContext(target, new IfcId(target.MaxIfcId() + 1), newContextIdentifier, newContextType, CoordinateSpaceDimension, Precision, newWorldCoordinateSystem, newTrueNorth, newParentContext, TargetScale, TargetView, newUserDefinedTargetView, contentHash);
                    unit.AddToDatabase();
                    // The mapping is recorded before the add-ons run, and each add-on receives
                    // unit.IfcId as its hook.
                    map.Add(IfcId, unit.IfcId);
                    if (thisAddOns.TryGetValue(this.IfcId, out List<IfcId> addOns))
                    {
                        if (addOns != null)
                        {
                            // Add-on ids that do not resolve to an object in Database are skipped.
                            foreach (var address in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
                            {
                                address.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, unit.IfcId);
                            }
                        }
                    }
                }
            }
        }
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
            // This type hooks onto nothing as an add-on, which matches AddOnTo returning an empty
            // sequence, so there is nothing to spawn here.
            return;
        }

        public override bool SameData(IIfcBase item)
        {
            // For this type, data equality is the same as content equality.
            return SameContent(item);
        }

        /// <summary>
        /// Returns true if the given <paramref name="item"/> has the same values as 'this'. Note: Reference values like IfcId and IfcClassId are ignored.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            // Shallow comparison: all ten attributes must match with ==, so references match only
            // when they hold the same ids. Objects in different databases that point to equal but
            // distinct items compare unequal here; DeepEquals handles that case.
            if (item != null)
            {
                if (item is IfcGeometricRepresentationSubContext other)
                {
                    if (ContextIdentifier == other.ContextIdentifier)
                    {
                        if (ContextType == other.ContextType)
                        {
                            if (CoordinateSpaceDimension == other.CoordinateSpaceDimension)
                            {
                                if (Precision == other.Precision)
                                {
                                    if (WorldCoordinateSystem == other.WorldCoordinateSystem)
                                    {
                                        if (TrueNorth == other.TrueNorth)
                                        {
                                            if (ParentContext == other.ParentContext)
                                            {
                                                if (TargetScale == other.TargetScale)
                                                {
                                                    if (TargetView == other.TargetView)
                                                    {
                                                        if (UserDefinedTargetView == other.UserDefinedTargetView)
                                                        {
                                                            return true;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Computes the content hash of the given arguments, without instantiating an IfcGeometricRepresentationSubContext.
        /// To compute the content hash from an IfcGeometricRepresentationSubContext instance, use its ContentHash property.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> contextIdentifier_1, Entry<IfcId> contextType_2, Entry<int> coordinateSpaceDimension_3, Entry<double> precision_4, Entry<IfcId> worldCoordinateSystem_5, Entry<IfcId> trueNorth_6, Entry<IfcId> parentContext_7, Entry<double> targetScale_8, Entry<IfcGeometricProjectionEnum> targetView_9, Entry<IfcId> userDefinedTargetView_10)
        {
            // Values are added in declaration order, and changing the order changes every hash.
            // The hash must also match the one ExistingIfcId lookups were built with.
            Crc32 crc32 = new Crc32();
            crc32.Add(contextIdentifier_1);
            crc32.Add(contextType_2);
            crc32.Add(coordinateSpaceDimension_3);
            crc32.Add(precision_4);
            crc32.Add(worldCoordinateSystem_5);
            crc32.Add(trueNorth_6);
            crc32.Add(parentContext_7);
            crc32.Add(targetScale_8);
            // The enum is hashed by hand: the Data tag byte always, and the value byte only when
            // the tag is Value. Two entries with a Null tag therefore hash the same whatever enum
            // value they hold.
            crc32.Add((byte) targetView_9.Data);
            if (targetView_9.Data == DataEntry.Value)
            {
                crc32.Add((byte) targetView_9.Value);
            }
            crc32.Add(userDefinedTargetView_10);
            // The finished hash is read from Inverse, the same property DeepHash uses.
            return crc32.Inverse;
        }
        /// <summary>
        /// This type is never an add-on of another object.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return System.Linq.Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc32 = new Crc32();
            // References are hashed through their referenced content (using Database and addOns)
            // rather than their raw ids, so equal structures in different databases hash alike.
            // Scalars are hashed directly, and the enum uses the same tag-then-value scheme as
            // ComputeContentHash.
            crc32.AddDeepHash(Database, ContextIdentifier, addOns);
            crc32.AddDeepHash(Database, ContextType, addOns);
            crc32.Add(CoordinateSpaceDimension);
            crc32.Add(Precision);
            crc32.AddDeepHash(Database, WorldCoordinateSystem, addOns);
            crc32.AddDeepHash(Database, TrueNorth, addOns);
            crc32.AddDeepHash(Database, ParentContext, addOns);
            crc32.Add(TargetScale);
            crc32.Add((byte) TargetView.Data);
            if (TargetView.Data == DataEntry.Value)
            {
                crc32.Add((byte) TargetView.Value);
            }
            crc32.AddDeepHash(Database, UserDefinedTargetView, addOns);

            // The object's own add-on list is looked up by its IfcId. When addOns is null or has
            // no entry, null is passed on, and the set hash covers the add-ons too.
            List<IfcId> myAddOns = null;
            if (addOns != null)
            {
                if (addOns.TryGetValue(IfcId, out List<IfcId> list))
                {
                    myAddOns = list;
                }
            }
            crc32.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, myAddOns, addOns, true));
            return crc32.Inverse;
        }
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // Checks run in field order and stop at the first difference. References are compared
            // deeply across the two databases, each side using its own add-on map.
            if (item == null)
            {
                return false;
            }

            if (!(item is IfcGeometricRepresentationSubContext itemCasted))
            {
                return false;
            }
            
            if (!ImportDeepComparison.DeepEquals(Database, ContextIdentifier, thisAddOns, itemCasted.Database, itemCasted.ContextIdentifier, itemAddOns))
            {
                return false;
            }
            
            if (!ImportDeepComparison.DeepEquals(Database, ContextType, thisAddOns, itemCasted.Database, itemCasted.ContextType, itemAddOns))
            {
                return false;
            }
            
            // Scalar entries are compared with != directly, with no database lookup.
            if (CoordinateSpaceDimension != itemCasted.CoordinateSpaceDimension)
            {
                return false;
            }
            
            if (Precision != itemCasted.Precision)
            {
                return false;
            }
            
            if (!ImportDeepComparison.DeepEquals(Database, WorldCoordinateSystem, thisAddOns, itemCasted.Database, itemCasted.WorldCoordinateSystem, itemAddOns))
            {
                return false;
            }
            
            if (!ImportDeepComparison.DeepEquals(Database, TrueNorth, thisAddOns, itemCasted.Database, itemCasted.TrueNorth, itemAddOns))
            {
                return false;
            }
            
            if (!ImportDeepComparison.DeepEquals(Database, ParentContext, thisAddOns, itemCasted.Database, itemCasted.ParentContext, itemAddOns))
            {
                return false;
            }
            
            if (TargetScale != itemCasted.TargetScale)
            {
                return false;
            }
            
            if (TargetView != itemCasted.TargetView)
            {
                return false;
            }
            
            if (!ImportDeepComparison.DeepEquals(Database, UserDefinedTargetView, thisAddOns, itemCasted.Database, itemCasted.UserDefinedTargetView, itemAddOns))
            {
                return false;
            }

            // Each side's add-on list is looked up under its own IfcId in its own map; a missing
            // map or key becomes null.
            List<IfcId> myAddOns = null;
            if (thisAddOns != null)
            {
                if (thisAddOns.TryGetValue(IfcId, out List<IfcId> list))
                {
                    myAddOns = list;
                }
            }
            
            List<IfcId> otherAddOns = null;
            if (itemAddOns != null)
            {
                if (itemAddOns.TryGetValue(itemCasted.IfcId, out List<IfcId> list))
                {
                    otherAddOns = list;
                }
            }
            // The add-on sets are compared last, as sets, so two objects with equal fields but
            // different add-ons are not equal.
            return SharedDeepComparison.DeepEqualsExpressSet(this.Database, myAddOns, thisAddOns, itemCasted.Database, otherAddOns, itemAddOns, true);
        }

    }
}
