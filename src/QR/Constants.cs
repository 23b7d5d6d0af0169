/*
 * Rendering settings for QR images: 3 pixels per module, with dark modules black and light ones
 * white.
 */
using System.Drawing;

namespace Daldetro.Bsos.Api.Client.QR
{
    internal static class Constants
    {
        internal static int PixelsPerModule = 3;
        internal static Color DarkColor = Color.Black;
        internal static Color LightColor = Color.White;
    }
}
