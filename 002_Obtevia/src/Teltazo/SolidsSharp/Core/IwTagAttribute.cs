using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Core
{
    /// <summary>
    /// Tag attached to modelled entities so generated geometry can be matched back to the inputs
    /// that made it. It has three tiers (primary, secondary, third) of id and ordinal fields, which
    /// MatchCheck and RangeCheck compare.
    /// </summary>
    public class IwTagAttribute : IwAttribute
    {
        public const int IW_TI_UNDEFINED = 0;
        public const int IW_TI_GENERATOR_CURVE = 1;
        /// <summary>
        /// IW_TI_SWEEP_STEP_DELTA and IW_TI_COMBO_OPERATION are both 100000, so a type field
        /// holding 100000 cannot tell them apart by value alone.
        /// </summary>
        public const int IW_TI_SWEEP_STEP_DELTA = 100000;
        public const int IW_TI_ORDINAL = 2;
        /// <summary>
        /// The sweep markers are negative, which keeps them apart from the positive type codes 1 to
        /// 3 and the 100000 codes.
        /// </summary>
        public const int IW_TI_START_OF_SWEEP = -100000;
        public const int IW_TI_END_OF_SWEEP = -200000;
        public const int IW_TI_COMBO_OPERATION = 100000;
        public const int IW_TI_INTERSECTION_EDGES = 3;

        /// <summary>
        /// Empty, or 'unspecified' for matching purposes when the TagInfo attribute is associated with an IwShell or an IwFace <br />
        /// For other primitives, such as Lines, Points, and the amalgamated shells found in IwBrepModels, the attribute denotes
        /// the 'type' of node associated with it.<br />
        /// If m_IDType == <see cref="IW_TI_GENERATOR_CURVE"/> (1) then m_lID is the ID of the GeneratorCurve. <br />
        /// If m_IDType == <see cref="IW_TI_START_OF_SWEEP" /> (-100000) or <see cref="IW_TI_END_OF_SWEEP" /> (-200000) the the ID is the ID of the Generator<br />
        /// Otherwise, the ID is the ID of the parent. (i.e. for a line on a face it would be the ID of the parent surface) <br />
        /// NOTE: The value 0x1 (1) is reserved for entities associated with generator curves, or for entities from the 
        /// end of a profile sweep. 
        /// The value 0x2 (2) is reserved for Surface-Surface Intersection <br />
        /// IW_TI_SWEEP_STEP_DELTA (100000) is the delta added to the id for an intersection edge created by sweeping the IW_TI_UNDEFINED (0) generator id.
        /// </summary>
        public int m_lPrimaryID;
        /// <summary>
        /// If m_lPrimaryIDType == IW_TI_GENERATOR_CURVE (1) then 0 implies that this is a branch of a split generator curve or its product,
        /// otherwise use the ordinal, so you can find similar entities.
        /// Otherwise, the ordinal of the parent (i.e. for a line on a face it would be the ordinal of the parent surface). <br />
        /// NOTE: The value 0x1 (1) is reserved for entities associated with generator curves, or for entities from the 
        /// end of a profile sweep. 
        /// The value 0x2 (2) is reserved for Surface-Surface Intersection <br />
        /// </summary>
        public int m_lPrimaryOrdinal;
        /// <summary>
        /// What kind of ID to use for the m_lSecondaryID field. <br />
        /// Empty IwTagAttribute (m_lPrimaryID == m_lSecondaryIDType == m_lThirdIDType == 0) <br />
        /// Used by solid shells (IwShell.IsSolidTopologyObject() == true) that have no useful tag info. The face tags can be used for face matching.). <br />
        /// Used by Intersection shells with less than three faces <br />
        /// If m_lPrimaryID == IW_TI_GENERATOR_CURVE (1) then if m_lSecondaryIDType == IW_TI_ORDINAL (2), the m_lSecondaryID is the generator's ordinal. <br />
        /// Otherwise, what kind of ID to use for the m_lThirdID field: <br />
        /// If m_lSecondaryIDType == IW_TI_END_OF_SWEEP (-200000) <br />
        /// If m_lSecondaryIDType == IW_TI_START_OF_SWEEP (-100000) <br />
        /// If m_lSecondaryIDType == IW_TI_COMBO_OPERATION (100000) <br />
        /// m_lSecondaryIDType == IW_TI_ORDINAL (2) if m_lSecondaryID is the ordinal of the parent. <br />
        ///  The ids are surfaces or edges (Curves from IwShell.Edges that represent edges shared by two faces in the shell) <br />
        /// IW_TI_UNDEFINED (0) indicates an empty tag info
        /// </summary>
        public int m_lSecondaryIDType;
        /// <summary>
        /// The ID. If primaryIDType == IW_TI_GENERATOR_CURVE (1) and m_lSecondaryIDType == IW_TI_ORDINAL (2), the m_lSecondaryID is the generator's ordinal. <br />
        /// Otherwise, 0 implies that this is a branch of a split solid/faceted geometry or its product, otherwise use the ordinal
        /// so you can find similar entities.
        /// </summary>
        public int m_lSecondaryID;
        /// <summary>
        /// if m_lSecondaryIDType == IW_TI_ORDINAL (2) then the m_lSecondaryID is the ordinal of the parent. <br />
        ///  If m_lSecondaryIDType == IW_TI_INTERSECTION_EDGES (3) 
        /// then the m_lSecondaryID, m_lSecondaryOrdinal, m_lThirdIDType, m_lThirdID, and m_lThirdOrdinal, are the arguments of all edges in a surface-surface intersection
        /// in order of two edges per connection  <br />
        ///  
        /// If m_lSecondaryIDType == IW_TI_SWEEP_STEP_DELTA (100000) 
        /// then it was part of a generator sweep, and remains unchanged for operations other than CSG.  <br />
        ///  
        /// If m_lSecondaryIDType == IW_TI_END_OF_SWEEP (-200000) then the lSecondaryID is the id of the corresponding start of sweep that generated this "probe".  <br />
        ///  If m_lSecondaryIDType == IW_TI_START_OF_SWEEP (-100000) then the lSecondaryID is 0.  <br />
        ///  
        /// If m_lSecondaryIDType == IW_TI_COMBO_OPERATION (100000) then the lSecondaryID is an id, and remains unchanged for operations other than CSG.  
        /// </summary>
        public int m_lSecondaryOrdinal;
        /// <summary>
        /// What kind of ID to use for the m_lThirdID field: <br />
        /// If m_lSecondaryIDType == IW_TI_END_OF_SWEEP (-200000) 
        /// <br />
        /// m_lThirdIDType is generator id sweeping end, m_lSecondaryID is 0. If m_lSecondaryIDType == IW_TI_START_OF_SWEEP (-100000)  <br />
        ///  
        ///  
        /// If m_lSecondaryIDType == IW_TI_COMBO_OPERATION (100000) it means a face in a combined solid was split by 
        /// surface/surface intersection of member blocks, m_lThirdIDType is face id in member block,
        /// within member block face identify does not need child id <br />
        ///  In all three cases, do not override third args.  <br />
        ///  
        /// If m_lSecondaryIDType == IW_TI_INTERSECTION_EDGES (3) The face ids are surfaces or edges 
        /// (Curves from IwShell.Edges that represent edges shared by two faces in the shell) 
        /// that the operation work with. The face ids are affixed with the proper type, indicating what kind of faces they are. 
        /// </summary>
        public int m_lThirdIDType;
        /// <summary>
        /// <inheritdoc cref="m_lThirdIDType" path="/summary"/>
        /// </summary>
        public int m_lThirdID;
        /// <summary>
        /// <inheritdoc cref="m_lThirdIDType" path="/summary"/>
        /// </summary>
        public int m_lThirdOrdinal;
        //-------------------------------------------------------------------------
        // Method:: IwTagAttribute
        /// <summary>
        /// Copy constructor.
        /// </summary>
        //-------------------------------------------------------------------------
        public IwTagAttribute(IwTagAttribute original) : base(original)
        {
            // The base part is copied by base(original), so only the eight tag fields are copied
            // here.
            m_lPrimaryID = original.m_lPrimaryID;
            m_lPrimaryOrdinal = original.m_lPrimaryOrdinal;
            m_lSecondaryIDType = original.m_lSecondaryIDType;
            m_lSecondaryID = original.m_lSecondaryID;
            m_lSecondaryOrdinal = original.m_lSecondaryOrdinal;
            m_lThirdIDType = original.m_lThirdIDType;
            m_lThirdID = original.m_lThirdID;
            m_lThirdOrdinal = original.m_lThirdOrdinal;
        }

        //-------------------------------------------------------------------------
        // Method:: IwTagAttribute
        /// <summary>
        /// Constructor.
        /// </summary>
        //-------------------------------------------------------------------------
        public IwTagAttribute(int lPrimaryID, int lPrimaryOrdinal, int lSecondaryIDType, int lSecondaryID,
        int lSecondaryOrdinal, int lThirdIDType, int lThirdID, int lThirdOrdinal)
        {
            m_lPrimaryID = lPrimaryID;
            m_lPrimaryOrdinal = lPrimaryOrdinal;
            m_lSecondaryIDType = lSecondaryIDType;
            m_lSecondaryID = lSecondaryID;
            m_lSecondaryOrdinal = lSecondaryOrdinal;
            m_lThirdIDType = lThirdIDType;
            m_lThirdID = lThirdID;
            m_lThirdOrdinal = lThirdOrdinal;
        }

        //-------------------------------------------------------------------------
        // Method:: IwTagAttribute
        /// <summary>
        /// Constructor with primary ID and primary ordinal only.
        /// </summary>
        //-------------------------------------------------------------------------
        public IwTagAttribute(int lPrimaryID, int lPrimaryOrdinal)
        {
            // The secondary and third fields stay 0 (IW_TI_UNDEFINED). Used as a query, such a tag
            // makes MatchCheck and RangeCheck look at the primary fields only.
            m_lPrimaryID = lPrimaryID;
            m_lPrimaryOrdinal = lPrimaryOrdinal;
        }

        #region Cloning methods

      protected override IwObject CloneImpl(CloneUtils.CloneOpts? opts = null)
        {
            // Cloning goes through the copy constructor, so a clone carries all eight tag fields.
            return new IwTagAttribute(this);
        }

        #endregion

        #region Query methods

        /// <summary>
        /// Self matching. <br />
        /// </summary>
        public void MatchCheck(IwTagAttribute rTag, out bool rbIsMatch, out int rlSelectionStatus)
        {
            //  Basic logic, to get thru this just take your input tag, and your premade geometry tag
            //  and see if they match. The input tag usually has less specification, since thats 
            //  what made it an input
            rbIsMatch = false;

            // Here "this" is the stored geometry tag and rTag is the query. A zero field in rTag
            // is a wildcard, and rlSelectionStatus is always left at 0.
            rlSelectionStatus = 0;

            //  the primary ID is obviously a must-have
            if (m_lPrimaryID != rTag.m_lPrimaryID)
            {
                // The primary ID must be equal even when it is 0, because it has no wildcard.
                return;
            }

            //  The primary ordinal seems like a must-n-like 
            //  It would determine same or different branches, and knows about them.
            if (rTag.m_lPrimaryOrdinal != IW_TI_UNDEFINED &&
                                             m_lPrimaryOrdinal != rTag.m_lPrimaryOrdinal)
            {
                // A query ordinal of 0 accepts any ordinal on this tag.
                return;
            }

            //  Quick check to see if anything beyond the primary info is given
            if (rTag.m_lSecondaryIDType != IW_TI_UNDEFINED)
            {
                //  check the second id of the edge
                if (rTag.m_lSecondaryID != IW_TI_UNDEFINED &&
                                                 m_lSecondaryID != rTag.m_lSecondaryID)
                {
                    // Secondary ID and ordinal are only compared when the query's secondary type
                    // is nonzero. The type values themselves are never compared.
                    return;
                }
                //  check the type of surface
                if (rTag.m_lSecondaryOrdinal != IW_TI_UNDEFINED && m_lSecondaryOrdinal != rTag.m_lSecondaryOrdinal)
                {
                    return;
                }
            }

            //  Now check the third info
            if (rTag.m_lThirdIDType != IW_TI_UNDEFINED)
            {
                //  check second edge
                if (rTag.m_lThirdID != IW_TI_UNDEFINED && m_lThirdID != rTag.m_lThirdID)
                {
                    // The same rule applies to the third tier: it is compared only when the
                    // query's third type is nonzero, and zero fields are wildcards.
                    return;
                }
                //  check it's type of surface
                if (rTag.m_lThirdOrdinal != IW_TI_UNDEFINED && m_lThirdOrdinal != rTag.m_lThirdOrdinal)
                {
                    return;
                }
            }

            //  I guess its a match
            rbIsMatch = true;
        }

        /// <summary>
        /// Checks the range. <br />
        /// </summary>
        public void RangeCheck(IwTagAttribute rStart, IwTagAttribute rEnd, out bool rbIsInRange, out int rlSelectionStatus)
        {
            //  Basic logic, to get thru this just take your input tag, and your premade geometry tag
            //  and see if they match. The input tag usually has less specification, since thats 
            //  what made it an input
            rbIsInRange = false;

            // Bounds are inclusive. Whether a field is a wildcard is decided from rStart only,
            // while rEnd still supplies the upper bound even if it is 0. For example, start
            // ordinal 2 with end ordinal 0 lets nothing through.
            rlSelectionStatus = 0;

            //  the primary ID is obviously a must-have
            if (m_lPrimaryID < rStart.m_lPrimaryID || m_lPrimaryID > rEnd.m_lPrimaryID)
            {
                // The primary ID is always range checked. For example, start 5 and end 9 accept
                // IDs 5 to 9, including 0 when the range covers it.
                return;
            }

            //  The primary ordinal seems like a must-n-like 
            //  It would determine same or different branches, and knows about them.
            if (rStart.m_lPrimaryOrdinal != IW_TI_UNDEFINED)
            {
                // This check is skipped only when rStart's primary ordinal is 0.
                if (m_lPrimaryOrdinal < rStart.m_lPrimaryOrdinal || m_lPrimaryOrdinal > rEnd.m_lPrimaryOrdinal)
                {
                    return;
                }
            }

            //  Quick check to see if anything beyond the primary info is given
            if (rStart.m_lSecondaryIDType != IW_TI_UNDEFINED)
            {
                //  check the second id of the edge
                if (rStart.m_lSecondaryID != IW_TI_UNDEFINED)
                {
                    // The secondary checks only run when rStart's secondary type is nonzero.
                    if (m_lSecondaryID < rStart.m_lSecondaryID || m_lSecondaryID > rEnd.m_lSecondaryID)
                    {
                        return;
                    }
                }
                //  check the type of surface
                if (rStart.m_lSecondaryOrdinal != IW_TI_UNDEFINED)
                {
                    if (m_lSecondaryOrdinal < rStart.m_lSecondaryOrdinal || m_lSecondaryOrdinal > rEnd.m_lSecondaryOrdinal)
                    {
                        return;
                    }
                }
            }

            //  Now check the third info
            if (rStart.m_lThirdIDType != IW_TI_UNDEFINED)
            {
                //  check second edge
                if (rStart.m_lThirdID != IW_TI_UNDEFINED)
                {
                    // The third tier follows the same gating as the secondary tier, using rStart's
                    // third type.
                    if (m_lThirdID < rStart.m_lThirdID || m_lThirdID > rEnd.m_lThirdID)
                    {
                        return;
                    }
                }
                //  check it's type of surface
                if (rStart.m_lThirdOrdinal != IW_TI_UNDEFINED)
                {
                    if (m_lThirdOrdinal < rStart.m_lThirdOrdinal || m_lThirdOrdinal > rEnd.m_lThirdOrdinal)
                    {
                        return;
                    }
                }
            }

            //  I guess its a match
            rbIsInRange = true;
        }

        #endregion
    }
}
