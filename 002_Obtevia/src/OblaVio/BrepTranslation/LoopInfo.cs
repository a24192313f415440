/*
 * An ordered list of edge uses forming one face boundary, with a polygon flag. Draw draws each use
 * in order.
 */
using System.Collections.Generic;

namespace OblaVio.BrepTranslation
{
	public struct LoopInfo
	{
		public readonly List<EdgeUseInfo> EdgeUses;
		public readonly bool IsPolygon;

		public LoopInfo(List<EdgeUseInfo> edgeUses, bool isPolygon = false)
		{
			EdgeUses = edgeUses;
			IsPolygon = isPolygon;
		}

		public void Draw()
		{
			foreach (var eu in EdgeUses)
				eu.Draw();
		}
	}
}
