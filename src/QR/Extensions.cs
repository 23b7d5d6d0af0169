/*
 * Encodes a bitmap as JPEG bytes and then those bytes as Base64 text. This is the form in which
 * the QR generator returns its images.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Daldetro.Bsos.Api.Client.QR
{
    public static class Extensions
    {
        public static byte[] ConvertToByteArray(this Bitmap image)
        {
            using var stream = new MemoryStream();

            image.Save(stream, ImageFormat.Jpeg);

            return stream.ToArray();
        }

        public static string ConvertToBase64(this Bitmap image)
        {
            byte[] byteArray = ConvertToByteArray(image);
            return System.Convert.ToBase64String(byteArray);
        }
    }
}
