// The iText 7 stand-in: iText.IO.Image, only the members that OperationController calls,
// handing the image decoding on to PDFsharp 6 (PNG and JPEG).
using System;
using System.IO;
using PdfSharp.Drawing;

namespace iText.IO.Image
{
    /// <summary>The bytes of an image file, read when created, and its natural size.</summary>
    public class ImageData
    {
        private readonly byte[] bytes;

        internal int PixelWidth { get; }
        internal int PixelHeight { get; }
        internal double PointWidth { get; }

        internal ImageData(byte[] bytes)
        {
            this.bytes = bytes;
            using (XImage image = Open())
            {
                PixelWidth = image.PixelWidth;
                PixelHeight = image.PixelHeight;
                PointWidth = image.PointWidth;
            }
            if (PixelWidth <= 0 || PixelHeight <= 0)
                throw new ArgumentException("The image has no pixels.");
        }

        /// <summary>A fresh PDFsharp image over the bytes; the caller disposes it.</summary>
        internal XImage Open()
        {
            return XImage.FromStream(new MemoryStream(bytes, writable: false));
        }
    }

    public static class ImageDataFactory
    {
        /// <summary>Reads a PNG or JPEG file; throws if it is missing or cannot be decoded.</summary>
        public static ImageData Create(string filename)
        {
            if (filename == null) throw new ArgumentNullException(nameof(filename));
            return new ImageData(File.ReadAllBytes(filename));
        }
    }
}
