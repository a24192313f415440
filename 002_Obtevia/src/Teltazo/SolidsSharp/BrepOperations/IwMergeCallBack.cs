using Teltazo.SolidsSharp.Brep;
using System.Collections.Generic;

namespace Teltazo.SolidsSharp.BrepOperations
{
    public class IwMergeCallBack
	{
		public IwMergeCallBack()
		{
		}

		/// <summary>
		/// Default does nothing, so the face lists arrive unchanged and the system's keep/delete
		/// choice for this Brep stands; overrides move faces between rKeepFaces and rDelFaces.
		/// </summary>
		public virtual void BrepSelectFaces(IwBooleanOperationType eOperation,
					   IwBrep pBrep,
					   bool bIsInVoidRegion,
					   List<IwFace> rKeepFaces,
					   List<IwFace> rDelFaces,
					   List<IwFace> rCollectedFaces)
		{
		}

		/// <summary>
		/// Same contract as BrepSelectFaces, applied to the other Brep's faces.
		/// </summary>
		public virtual void OtherSelectFaces(IwBooleanOperationType eOperation,
						IwBrep pOtherBrep,
						bool bIsInVoidRegion,
						List<IwFace> rKeepOFaces,
						List<IwFace> rDelOFaces,
						List<IwFace> rCollectedFaces)
		{
		}

		/// Tests whether the Edgeuse pEU lies in a void region of its shell.
		public virtual bool IsInVoidRegion(IwEdgeuse pEU, IwEdgeuse pOtherEU)
		{
			// pOtherEU is ignored here; only the shell of pEU decides.
			return pEU.Shell.Region.IsVoidRegion;
		}

		/// Tests whether the Edgeuse pOtherEU of the other Brep lies in a void
		/// region of its shell.
		public virtual bool IsInOtherVoidRegion(IwEdgeuse pEU, IwEdgeuse pOtherEU)
		{
			return pOtherEU.Shell.Region.IsVoidRegion;
		}
	}
}
