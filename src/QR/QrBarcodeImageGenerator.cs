/*
 * Turns text into a QR code image and returns it as Base64 JPEG text. Each public method validates
 * the text, builds QR data at error-correction level Q and renders 3 pixels per module.
 * GenerateWithDaldetroLogo loads an icon from the assembly's embedded resources and passes it to
 * GenerateWithLogo, which draws it on the code.
 */
using QRCoder;
using System;
using System.Drawing;
using System.Reflection;

namespace Daldetro.Bsos.Api.Client.QR
{
    public struct QRBarcodeImageGenerator
    {
        public string Generate(string data)
        {
            ValidateArguments(data);

            using var qrCode = GenerateQRCode(data);
            using var image = qrCode.GetGraphic(Constants.PixelsPerModule);

            return image.ConvertToBase64();
        }

        public string GenerateWithDaldetroLogo(string data)
        {
            var assembly = typeof(QRBarcodeImageGenerator).GetTypeInfo().Assembly;
            // The logo comes from an embedded resource; if the resource name does not match the
            // assembly name plus ".Resources.daldetro.ico", the stream is null and Bitmap throws.
            using var stream = assembly.GetManifestResourceStream(assembly.GetName().Name + ".Resources.daldetro.ico");
            using var logo = new Bitmap(stream);
            return GenerateWithLogo(data, logo);
        }

        public string GenerateWithLogo(string data, Bitmap logo)
        {
            ValidateArguments(data);

            using var qrCode = GenerateQRCode(data);
            // The final argument sets the logo's size to 15 percent of the image. The modules the
            // logo covers have to be recovered by the level-Q error correction.
            using var image = qrCode.GetGraphic(Constants.PixelsPerModule, Constants.DarkColor, Constants.LightColor, logo, 15);

            return image.ConvertToBase64();
        }

        private void ValidateArguments(string data)
        {
            // Null, empty and whitespace-only text all raise ArgumentNullException.
            if (string.IsNullOrWhiteSpace(data))
            {
                throw new ArgumentNullException(nameof(data));
            }
        }

        private QRCoder.QRCode GenerateQRCode(string data)
        {
            QRCodeGenerator qrGenerator = new QRCodeGenerator();
            QRCodeData qrCodeData = qrGenerator.CreateQrCode(data, QRCodeGenerator.ECCLevel.Q);
            return new QRCoder.QRCode(qrCodeData);
        }
    }
}
