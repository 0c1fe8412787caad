/*
 * Converts display layouts in both directions between the app's Topology list and the PCoIP
 * client's sPCOIP_CLIENT_DISPLAY_TOPOLOGY structs. MapTopologiesToPcoip builds a managed array to
 * hand to the protocol. MapPointerToTopologies reads numDisplays structs laid out back to back
 * from a native pointer. Only two rotations cross the boundary: 90 degrees maps to 90, and every
 * other value maps to 0, whichever way the data goes.
 */
using System.Drawing;
using System.Runtime.InteropServices;
using WorkSpacesClient.Binding.macOS.PCoIP;
using WorkSpacesClient.Common.Protocol;
using WorkSpacesClient.Common.WindowManager;

namespace WorkSpacesClient.macOS.InSession.ProtocolAdapter
{
    public static class macTopologyCallbackMapper
    {
        public static sPCOIP_CLIENT_DISPLAY_TOPOLOGY[] MapTopologiesToPcoip(IEnumerable<Topology> topologies)
        {
            return topologies.Select(topology => new sPCOIP_CLIENT_DISPLAY_TOPOLOGY
            {
                x = topology.ScreenArea.X,
                y = topology.ScreenArea.Y,
                width = topology.ScreenArea.Width,
                height = topology.ScreenArea.Height,
                rotation = MapRotationToPcoipRotation(topology.Rotation)
            }).ToArray();
        }

        public static List<Topology> MapPointerToTopologies(uint numDisplays, IntPtr topologyPointer)
        {
            var size = Marshal.SizeOf<sPCOIP_CLIENT_DISPLAY_TOPOLOGY>();
            var topologies = new List<Topology>();
            for (var i = 0; i < numDisplays; i++)
            {
                // Each struct starts size bytes after the previous one, so with a 20-byte struct,
                // display 2 would be read at topologyPointer + 40. The caller must keep the buffer
                // valid for all numDisplays entries.
                var display = Marshal.PtrToStructure<sPCOIP_CLIENT_DISPLAY_TOPOLOGY>(topologyPointer + i * size);
                topologies.Add(new Topology
                {
                    ScreenArea = new Rectangle(display.x, display.y, display.width, display.height),
                    Rotation = display.rotation == PCoIPClientDisplayRotation.PCOIP_CLIENT_DISPLAY_ROTATION_90 ? ScreenRotation.Deg90 : ScreenRotation.Deg0
                });
            }
            return topologies;
        }

        public static PCoIPClientDisplayRotation MapRotationToPcoipRotation(ScreenRotation rotation)
        {
            return rotation == ScreenRotation.Deg90 ? PCoIPClientDisplayRotation.PCOIP_CLIENT_DISPLAY_ROTATION_90 : PCoIPClientDisplayRotation.PCOIP_CLIENT_DISPLAY_ROTATION_0;
        }
    }
}
