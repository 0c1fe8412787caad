/*
 * One screen: its area, primary flag, vertical DPI and rotation. ProtocolMetricsCalculator sums
 * Width times Height over each ScreenArea.
 */
using System.Drawing;
using WorkSpacesClient.Common.WindowManager;

namespace WorkSpacesClient.Common.Protocol
{
    public class Topology
    {
        public Rectangle ScreenArea { get; set; }

        public bool IsPrimary { get; set; }

        public double DpiY { get; set; }

        public ScreenRotation Rotation { get; set; }
    }
}
