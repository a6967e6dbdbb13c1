/*
 * Turns nesting records into QR code images for a web API. The GET action loads the NestingMaster
 * rows matching a load day and nesting number. For each row it copies the fields into a QRData and
 * adds a QR code that encodes a JSON object of load day, item code and nesting number, as a PNG
 * data URI. The POST action encodes a posted QRBody the same way but returns bare base64 text.
 * Both actions share BitmapToBytesCode for the PNG encoding.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Industries_WebApi.Models;
using Microsoft.Data.SqlClient;
using Microsoft.Extensions.Configuration;
using System.Data;
using QRCoder;
using System.Drawing;
using Newtonsoft.Json;
using System.IO;
using System.Drawing.Imaging;

namespace Industries_WebApi.Controllers
{
    /// <summary>
    /// The [Controller] token resolves to "QR", so the routes begin with api/QR.
    /// </summary>
    [Route("api/[Controller]")]
    [ApiController]
    public class QRController : Controller
    {
        private readonly IndustriesDBContext _context;
        private readonly string _connectionString;

        public QRController(IndustriesDBContext context, Microsoft.Extensions.Configuration.IConfiguration configuration)
        {
            _context = context;
            _connectionString = configuration.GetConnectionString("IndustriesDBConnection");
        }

        /// <summary>
        /// Both segments must match exactly, for example GET api/QR/{day}/{nesting}; if no rows
        /// match, an empty list is returned with success.
        /// </summary>
        [HttpGet("{Paramday}/{NestingNo}")]
        public async Task<ActionResult<IEnumerable<QRData>>> getQRData(string Paramday, string NestingNo)
        {
            List<QRData> qRData = new List<QRData>() { };
            try
            {
                   
                List<NestingMaster> nestingMasters = await _context.NestingMasters
                                              .Where(e => (e.PlanningLoadDay == Paramday)
                                              && (e.Nestingno == NestingNo)).ToListAsync();
                    
                foreach (var nesting in nestingMasters)
                {
                    QRData data = new QRData();
                    data.Loadday = nesting.PlanningLoadDay;
                    data.Itemcode = nesting.Itemcode;
                    data.NestingNo = nesting.Nestingno;
                    data.Qty = nesting.Qty;
                    data.nestingQty = nesting.NestingQty;
                    // Only these three fields go into the QR payload, so a scanner reads no
                    // quantities even though QRData carries them.
                    QRBody qRBody = new QRBody
                    {
                        Loadday = nesting.PlanningLoadDay,
                        Itemcode = nesting.Itemcode,
                        NestingNo = nesting.Nestingno
                    };
                    string json = JsonConvert.SerializeObject(qRBody);

                    using QRCodeGenerator qRGenerator = new QRCodeGenerator();
                    using QRCodeData qrData = qRGenerator.CreateQrCode(json, QRCodeGenerator.ECCLevel.Q);
                    using QRCode qrCode = new QRCode(qrData);
                    using Bitmap qrBitmap = qrCode.GetGraphic(20);
                    // Each code uses error correction level Q at 20 pixels per module, so the
                    // image grows with the length of the JSON.
                    byte[] qrByte = BitmapToBytesCode(qrBitmap);
                    // The bytes are PNG (BitmapToBytesCode always saves as PNG), as the prefix
                    // says; the prefix lets a client use the string directly as an image source.
                    data.base64Str = "data:image/png;base64," + Convert.ToBase64String(qrByte);
                    qRData.Add(data);
                }
                return qRData;
            }
            catch (Exception ex)
            {
                // Any failure, including a database error, becomes a 500 with a fixed message, and
                // the exception details are not sent.
                return StatusCode(500, "Error creating record");
            }
        }

        /// <summary>
        /// Returns a one-element list holding raw base64 with no data URI prefix, unlike the GET
        /// action.
        /// </summary>
        [HttpPost]
        public List<string> generate([FromBody] QRBody qRBody)
        {
            List<string> imageList = new List<string>();
            string json = JsonConvert.SerializeObject(qRBody);

            using QRCodeGenerator qRGenerator = new QRCodeGenerator();
            using QRCodeData qrData = qRGenerator.CreateQrCode(json, QRCodeGenerator.ECCLevel.Q);
            using QRCode qrCode = new QRCode(qrData);
            using Bitmap qrBitmap = qrCode.GetGraphic(20);
            byte[] qrByte = BitmapToBytesCode(qrBitmap);
            imageList.Add(Convert.ToBase64String(qrByte));
            return imageList;
        }

        private static byte[] BitmapToBytesCode(Bitmap image)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                // ToArray copies the bytes out before the using block disposes the stream.
                image.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        public IActionResult Index()
        {
            return View();
        }
    }
}
