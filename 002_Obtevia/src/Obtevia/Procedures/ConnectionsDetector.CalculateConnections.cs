using Obtevia.CalculationBasis;
using OblaVio.BrepVariants;
using System.Collections.Generic;
using System.Threading.Tasks;
using Teltazo.SolidsSharp.Core;

namespace Obtevia.Procedures
{
	public partial class ConnectionsDetector
	{
		/// <summary>
		/// The faces of the source product that touch the target's bodies (face to face, or, when
		/// side connections are detected, anywhere along their edges) and run parallel to the
		/// target's reference lead surface, each recorded with its relative position between the
		/// target's lead surfaces.
		/// </summary>
		private async Task<List<Connection>> CalculateConnections(QGuid sourceProduct, TargetInfo targetInfo, QGuid targetProduct,
			ScopeFilter scopeFilter)
		{
			var connectedFaces = new List<Connection>();
			var geomTable = await _model.GetGeometry();
			var relations = await _model.GetRelationTable();
			var targetRefSurface = targetInfo.LeadSurfaces.GetReferenceSurface();
			double tolerance = targetInfo.LeadSurfaces.Tolerance;

			foreach (var path in await sourceProduct.CollectInstancePathsWithAggregates(geomTable, relations, scopeFilter))
			{
				var labeledBrep = await path.GetBrep();
				if (labeledBrep.IsEmpty())
					continue;
				var faceToWorld = labeledBrep.Transformation;
				foreach (var face in labeledBrep.Brep.EnumerateFaces())
				{
					if (!TouchesBaseBrep(face, faceToWorld, targetInfo, checkCoincidentFace: !_detectSideConnections))
						continue;
					var data = new ConnectedFacesFinder.HalfConnectionData(path, face, Edge.Empty(), new IwExtent1d(0.0, 1.0));
					CreateConnection(data, connectedFaces, targetRefSurface, targetInfo, targetProduct, tolerance);
				}
			}
			return connectedFaces;
		}
	}
}
