/*
 * Checks that the start page and the QR view render and that the QR endpoint returns a base64 PNG
 * drawn on a 20-pixel module grid. It also covers the Operation controller's document lookup: it
 * merges an item's images and PDFs into one PDF, gives an empty list when nothing matches, and
 * returns nothing for a code that climbs out of its folder. Each test writes its files under the
 * fixture's Files folder before making the request that reads them.
 */
using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Linq;
using System.Threading.Tasks;
using Industries_WebApi.Controllers;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using Xunit;

namespace Industries_WebApi.Tests
{
    [Collection("db")]
    public class StartTests
    {
        private readonly AppFactory _app;

        public StartTests(AppFactory app) => _app = app;

        [Theory]
        [InlineData("/", "Industries WebApi")]
        [InlineData("/api/QR", "QR")]
        public async Task PagesAndViewsRender(string url, string text)
        {
            var response = await _app.CreateClient().GetAsync(url);
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Contains(text, await response.Content.ReadAsStringAsync());
        }

        [Fact]
        public async Task GenerateGivesThePngOfTheQrCode()
        {
            // Send answers with a JSON array whose first element is the PNG as base64.
            var images = await _app.Send(HttpMethod.Post, "/api/QR", new { Loadday = "12", Itemcode = "IC-1", NestingNo = "N7" });
            byte[] png = Convert.FromBase64String((string)images[0]);
            using var bitmap = new Bitmap(new MemoryStream(png));
            // 20 pixels a module, with a quiet zone of 4 modules on each side.
            Assert.Equal(0, bitmap.Width % 20);
            // The smallest QR symbol is 21 modules wide, so with 8 quiet-zone modules the image is
            // at least 580 pixels wide.
            Assert.True(bitmap.Width >= 20 * (21 + 8));
            // The pixel just inside the quiet zone falls in the top-left finder pattern, which is
            // dark, while the corner pixel lies in the white quiet zone.
            Assert.Equal(Color.Black.ToArgb(), bitmap.GetPixel(4 * 20 + 1, 4 * 20 + 1).ToArgb());
            Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(1, 1).ToArgb());
        }

        [Fact]
        public async Task ItemImageMergesImagesAndPdfsIntoOnePdf()
        {
            string folder = _app.Files + "Itemcode";
            foreach (var name in new[] { "IT100-a.png", "IT100-b.jpg" })
            {
                using var bitmap = new Bitmap(40, 30);
                bitmap.Save(Path.Combine(folder, name), name.EndsWith(".png") ? System.Drawing.Imaging.ImageFormat.Png : System.Drawing.Imaging.ImageFormat.Jpeg);
            }
            using (var document = new PdfDocument())
            {
                document.AddPage();
                document.Save(Path.Combine(folder, "IT100-c.pdf"));
            }
            // OTHER.png does not share the code, and IT1000.pdf only shares its prefix; three
            // pages in the result show that neither was taken.
            File.WriteAllText(Path.Combine(folder, "OTHER.png"), "not of this code");
            File.Copy(Path.Combine(folder, "IT100-c.pdf"), Path.Combine(folder, "IT1000.pdf"));

            var result = await _app.Get("/api/Operation/getItemImage/IT100");

            using var merged = PdfReader.Open(new MemoryStream(Convert.FromBase64String((string)result.Single())), PdfDocumentOpenMode.Import);
            Assert.Equal(3, merged.PageCount);
            // The image-to-PDF conversion leaves no converted file beside its source image.
            Assert.False(File.Exists(Path.Combine(folder, "IT100-a.pdf")));
        }

        [Fact]
        public async Task NoDocumentGivesAnEmptyList()
        {
            Assert.Empty(await _app.Get("/api/Operation/getItemImage/NOFILES"));
        }

        [Fact]
        public void CodeLeavingTheFolderGivesAnEmptyList()
        {
            // A route value cannot carry a '/', so the action is called as the route would call it.
            File.WriteAllText(_app.Files + "escape.pdf", "outside the PO folder");
            // The controller is built from the app's own configuration, so it reads the same
            // folders as the running app.
            var controller = new OperationController(_app.Services.GetRequiredService<IConfiguration>());
            // escape.pdf lies one level above the document folder, and a code beginning with "../"
            // must not reach it.
            Assert.Empty(controller.getPoImage("../escape"));
        }
    }
}
