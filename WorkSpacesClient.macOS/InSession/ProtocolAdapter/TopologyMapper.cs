/*
 * Converts DCV display heads into a monitor topology list, one entry per head in array order, each
 * holding that head's screen rectangle.
 */
namespace WorkSpacesClient.macOS.InSession.ProtocolAdapter
{
    using System.Collections.Generic;
    using System.Drawing;

    using DCVcocoabindings;

    using WorkSpacesClient.Common.Protocol;

    public class TopologyMapper : ITopologyMapper
    {
        public List<Topology> DisplayHeadToTopology(DcvCocoaDisplayHead[] heads)
        {
            // A null array yields an empty list rather than null.
            if (heads == null)
            {
                return new List<Topology>();
            }

            var monitors = new List<Topology>();

            for (var i = 0; i < heads.Length; i++)
            {
                monitors.Add(
                    new Topology
                    {
                        ScreenArea = new Rectangle
                        {
                            X = (int)heads[i].X,
                            Y = (int)heads[i].Y,
                            Width = (int)heads[i].Width,
                            Height = (int)heads[i].Height
                        }
                    });
            }

            return monitors;
        }
    }
}
