/*
 * Turns posted work-order rows into printable QR labels. Each row becomes a NestingPrintDetails,
 * and generateQRData expands it into one or more label records, choosing the batch or individual
 * path from BatchOrIndividual. Both paths copy the row through getNetingItem and set a quantity
 * caption. They encode the text from getQRString as a QR code at error-correction level Q and
 * store it as a PNG data URI. Labels are appended to one shared list, in input order, which the
 * endpoint returns.
 */
using Industries_WebApi.Models;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Data.SqlClient;
using Newtonsoft.Json;
using QRCoder;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading.Tasks;

namespace Industries_WebApi.Controllers
{
    public partial class MiscellaneousController : ControllerBase
    {
        [Route("api/[Controller]/[action]")]
        [HttpPost]
        public async Task<ActionResult<IEnumerable<NestingPrintDetails>>> printNonLaserList(List<OtherthanLaserList> otherthanLaserList)
        {

            // Rows are converted one by one into the shape the label generators expect; an empty
            // post gives an empty list and a 200 response.
            List< NestingPrintDetails> nestingDataList = new List<NestingPrintDetails>();

            foreach (var item in otherthanLaserList)
            {
                // Each posted row is one nesting of its whole Qty, processed once and numbered from 1.
                nestingDataList.Add(new NestingPrintDetails() { PlanningLoadDay = item.LoadDay, Itemcode = item.Itemcode, Itemdescription = item.Itemdescription, Qty = item.Qty, NestingQty = item.Qty, ProcessQty = 1, StartPosition = 1, BatchOrIndividual = item.BatchOrIndividual, customername = item.customername, ShortForm = item.ShortForm,
                    Process1 = item.Process1, Process2 = item.Process2, Process3 = item.Process3, Process4 = item.Process4, Process5 = item.Process5, Process6 = item.Process6, Process7 = item.Process7, Process8 = item.Process8,
                    Process9 = item.Process9, Process10 = item.Process10, Process11 = item.Process11, Process12 = item.Process12, Process13 = item.Process13, Process14 = item.Process14, Process15 = item.Process15 });
            }

            // Ok wraps the finished label list, so every QR image is rendered before the response
            // is sent.
            return Ok(generateQRData(nestingDataList));
        }

        private List<NestingPrintDetails> generateQRData(List<NestingPrintDetails> nestingDataList)
        {
            // One list collects the labels of all rows, so a row's labels stay grouped and follow
            // the order of the posted rows.
            var resultList = new List<NestingPrintDetails>();
            foreach (var item in nestingDataList)
            {
                // The string comparison is case-sensitive, so only exactly "I" takes the
                // individual path; any other value, including "i", is labelled as a batch.
                if (item.BatchOrIndividual.Equals("I"))
                {
                    // The optional isNonLaser argument is left at true here, so pieces are
                    // numbered from StartPosition rather than 1 to Qty.
                    generateQRIndividual(item, resultList);
                }
                else
                {
                    generateQRBatch(item, resultList);
                }
            }
            return resultList;
        }

        private void generateQRBatch(NestingPrintDetails nestingPrintDetails, List<NestingPrintDetails> resultList)
        {

            var batchSize = 1;

            // A lifted comparison on a null ProcessQty is false, so a null, zero or one ProcessQty
            // gives a single label; ProcessQty 3 gives three labels with ProcessNum 1, 2 and 3.
            if(nestingPrintDetails.ProcessQty > 1)
            {
                batchSize = nestingPrintDetails.ProcessQty.Value;
            }

            for (int i = 0; i < batchSize; i++)
            {
                var readyToPrintdetails = getNetingItem(nestingPrintDetails, i + 1 );
                // The caption must be set before getQRString, which encodes it. NestingQty 5 and
                // Qty 20 give "5B-20"; rows from printNonLaserList read like "20B-20" because
                // NestingQty is set equal to Qty.
                readyToPrintdetails.QtyStr = nestingPrintDetails.NestingQty + "B-" + nestingPrintDetails.Qty;
                var data = getQRString(readyToPrintdetails);


                using QRCodeGenerator qrGenerator = new QRCodeGenerator();
                using QRCodeData qrCodeData = qrGenerator.CreateQrCode(data, QRCodeGenerator.ECCLevel.Q);
                using QRCode qrCode = new QRCode(qrCodeData);

                using Bitmap qrBitmap = qrCode.GetGraphic(20);
                // GetGraphic(20) draws each QR module as 20 pixels, and the bitmap is then encoded
                // as PNG bytes.
                byte[] bitmapArray = BitmapToBytesCode(qrBitmap);

                // The data URI prefix lets a client use the string directly as an image source.
                readyToPrintdetails.base64Str = "data:image/png;base64," + Convert.ToBase64String(bitmapArray);
                resultList.Add(readyToPrintdetails);
            }


        }

        /// <summary>
        /// Makes one label per piece. Each label's QtyStr reads "piece/Qty", and its ProcessNum is
        /// always 1.
        /// </summary>
        private void generateQRIndividual(NestingPrintDetails nestingPrintDetails, List<NestingPrintDetails> resultList, bool isNonLaser = true)
        {

            var noofminus = nestingPrintDetails.StartPosition;

            // The label count is ProcessQty times NestingQty. If ProcessQty is null, the product
            // is null, so neither the zero branch nor the loop below runs and the row adds no
            // label.
            var noof = nestingPrintDetails.ProcessQty * nestingPrintDetails.NestingQty;

            if (!isNonLaser )
            {
                // With isNonLaser false, StartPosition and the computed count are ignored: Qty 3
                // gives "1/3", "2/3" and "3/3".
                for (var i = 1; i <= nestingPrintDetails.Qty; i++)
                {
                    var readyToPrintdetails = getNetingItem(nestingPrintDetails, 1);
                    readyToPrintdetails.QtyStr = i+"/"+ nestingPrintDetails.Qty;
                    var data = getQRString(readyToPrintdetails);


                    using QRCodeGenerator qrGenerator = new QRCodeGenerator();
                    using QRCodeData qrCodeData = qrGenerator.CreateQrCode(data, QRCodeGenerator.ECCLevel.Q);
                    using QRCode qrCode = new QRCode(qrCodeData);

                    using Bitmap qrBitmap = qrCode.GetGraphic(20);
                    byte[] bitmapArray = BitmapToBytesCode(qrBitmap);

                    readyToPrintdetails.base64Str = "data:image/png;base64," + Convert.ToBase64String(bitmapArray);
                    resultList.Add(readyToPrintdetails);

                }

                return;
            }



            // A zero count still gives one label, and that label is the input object itself, not a
            // copy. Its QtyStr and base64Str are written onto the caller's item, and its
            // ProcessNum is not set here.
            if (noof == 0)
            {

                nestingPrintDetails.QtyStr = nestingPrintDetails.NestingQty + "/" + nestingPrintDetails.Qty;
                var data = getQRString(nestingPrintDetails);


                using QRCodeGenerator qrGenerator = new QRCodeGenerator();
                using QRCodeData qrCodeData = qrGenerator.CreateQrCode(data, QRCodeGenerator.ECCLevel.Q);
                using QRCode qrCode = new QRCode(qrCodeData);

                using Bitmap qrBitmap = qrCode.GetGraphic(20);
                byte[] bitmapArray = BitmapToBytesCode(qrBitmap);

                nestingPrintDetails.base64Str = "data:image/png;base64," + Convert.ToBase64String(bitmapArray);
                resultList.Add(nestingPrintDetails);
                return;
            }

            // Piece numbers run from StartPosition: StartPosition 4, ProcessQty 2 and NestingQty 3
            // give six labels, "4/Qty" through "9/Qty".
            for (var i = 0; i < noof; i++)
            {
                noofminus = nestingPrintDetails.StartPosition + i;
                // A fresh copy per label is needed because the result list holds references;
                // reusing one object would leave every entry with the last caption and image.
                var readyToPrintdetails = getNetingItem(nestingPrintDetails, 1);
                readyToPrintdetails.QtyStr = noofminus + "/" + nestingPrintDetails.Qty;
                var data = getQRString(readyToPrintdetails);


                using QRCodeGenerator qrGenerator = new QRCodeGenerator();
                using QRCodeData qrCodeData = qrGenerator.CreateQrCode(data, QRCodeGenerator.ECCLevel.Q);
                using QRCode qrCode = new QRCode(qrCodeData);

                using Bitmap qrBitmap = qrCode.GetGraphic(20);
                byte[] bitmapArray = BitmapToBytesCode(qrBitmap);

                readyToPrintdetails.base64Str = "data:image/png;base64," + Convert.ToBase64String(bitmapArray);
                resultList.Add(readyToPrintdetails);

            }

        }

        /// <summary>
        /// The PNG is written to a memory stream, and ToArray returns its bytes as a new array, so
        /// the stream can be disposed safely on return.
        /// </summary>
        private static byte[] BitmapToBytesCode(Bitmap image)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                image.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Copies the row's identifying, quantity and process fields and stamps the given
        /// ProcessNum. QtyStr and base64Str are not copied, so each label must set its own.
        /// </summary>
        private NestingPrintDetails getNetingItem(NestingPrintDetails L, int processNum)
        {

            NestingPrintDetails printItem = new NestingPrintDetails();
            printItem.PlanningLoadDay = L.PlanningLoadDay;
            printItem.Itemcode = L.Itemcode;
            printItem.Itemdescription = L.Itemdescription;
            printItem.Qty = L.Qty;

            printItem.BatchOrIndividual = L.BatchOrIndividual;
            printItem.NestingQty = L.NestingQty;
            printItem.ProcessQty = L.ProcessQty;
            printItem.Printflag = L.Printflag;
            printItem.StartPosition = L.StartPosition;
            printItem.EndPosition = L.EndPosition;
            printItem.Nestingno = L.Nestingno;
            printItem.customername = L.customername;
            printItem.Process1 = L.Process1;
            printItem.Process2 = L.Process2;
            printItem.Process3 = L.Process3;
            printItem.Process4 = L.Process4;
            printItem.Process5 = L.Process5;
            printItem.Process6 = L.Process6;
            printItem.Process7 = L.Process7;
            printItem.Process8 = L.Process8;
            printItem.Process9 = L.Process9;
            printItem.Process10 = L.Process10;
            printItem.Process11 = L.Process11;
            printItem.Process12 = L.Process12;
            printItem.Process13 = L.Process13;
            printItem.Process14 = L.Process14;
            printItem.Process15 = L.Process15;
            printItem.ShortForm = L.ShortForm;
            printItem.ProcessNum = processNum;


            return printItem;
        }

        /// <summary>
        /// Builds the QR payload as fixed-order key/value pairs: each key is joined to its value by
        /// SPL_CHAR_PIPE, and pairs are divided by SPL_CHAR_FOR_QR. Null fields concatenate as
        /// empty text.
        /// </summary>
        private string getQRString(NestingPrintDetails printDetails)
        {
            string OrderString = "";

            OrderString = OrderString + "CUST" + SPL_CHAR_PIPE + printDetails.customername + SPL_CHAR_FOR_QR;
            OrderString = OrderString + "LOADDAY" + SPL_CHAR_PIPE + printDetails.PlanningLoadDay + SPL_CHAR_FOR_QR;
            OrderString = OrderString + "ITEMCODE" + SPL_CHAR_PIPE + printDetails.Itemcode + SPL_CHAR_FOR_QR;
            OrderString = OrderString + "DESCRIPTION" + SPL_CHAR_PIPE + printDetails.Itemdescription + SPL_CHAR_FOR_QR;
            OrderString = OrderString + "NESTING" + SPL_CHAR_PIPE + printDetails.Nestingno + SPL_CHAR_FOR_QR;
            OrderString = OrderString + "QTY" + SPL_CHAR_PIPE + printDetails.QtyStr + SPL_CHAR_FOR_QR;
            // PROCESSNUM has no trailing separator. Each process pair below adds its own leading
            // separator, so the payload never ends with a separator.
            OrderString = OrderString + "PROCESSNUM" + SPL_CHAR_PIPE + printDetails.ProcessNum;
            // Blank process slots are skipped but the others keep their own numbers. With only
            // Process2 set, the payload ends with the PROCESSNUM pair followed by a "P2" pair, and
            // there is no "P1".
            if (checkProcess(printDetails.Process1)) { OrderString = OrderString + SPL_CHAR_FOR_QR + "P1" + SPL_CHAR_PIPE + printDetails.Process1; };
            if (checkProcess(printDetails.Process2)) { OrderString = OrderString + SPL_CHAR_FOR_QR + "P2" + SPL_CHAR_PIPE + printDetails.Process2; };
            if (checkProcess(printDetails.Process3)) { OrderString = OrderString + SPL_CHAR_FOR_QR + "P3" + SPL_CHAR_PIPE + printDetails.Process3; };
            if (checkProcess(printDetails.Process4)) { OrderString = OrderString + SPL_CHAR_FOR_QR + "P4" + SPL_CHAR_PIPE + printDetails.Process4; };
            if (checkProcess(printDetails.Process5)) { OrderString = OrderString + SPL_CHAR_FOR_QR + "P5" + SPL_CHAR_PIPE + printDetails.Process5; };
            if (checkProcess(printDetails.Process6)) { OrderString = OrderString + SPL_CHAR_FOR_QR + "P6" + SPL_CHAR_PIPE + printDetails.Process6; };
            if (checkProcess(printDetails.Process7)) { OrderString = OrderString + SPL_CHAR_FOR_QR + "P7" + SPL_CHAR_PIPE + printDetails.Process7; };
            if (checkProcess(printDetails.Process8)) { OrderString = OrderString + SPL_CHAR_FOR_QR +"P8" + SPL_CHAR_PIPE + printDetails.Process8; };
            if (checkProcess(printDetails.Process9)) { OrderString = OrderString + SPL_CHAR_FOR_QR + "P9" + SPL_CHAR_PIPE + printDetails.Process9; };
            if (checkProcess(printDetails.Process10)) { OrderString = OrderString + SPL_CHAR_FOR_QR + "P10" + SPL_CHAR_PIPE + printDetails.Process10; };
            if (checkProcess(printDetails.Process11)) { OrderString = OrderString + SPL_CHAR_FOR_QR + "P11" + SPL_CHAR_PIPE + printDetails.Process11; };
            if (checkProcess(printDetails.Process12)) { OrderString = OrderString + SPL_CHAR_FOR_QR + "P12" + SPL_CHAR_PIPE + printDetails.Process12; };
            if (checkProcess(printDetails.Process13)) { OrderString = OrderString + SPL_CHAR_FOR_QR + "P13" + SPL_CHAR_PIPE + printDetails.Process13; };
            if (checkProcess(printDetails.Process14)) { OrderString = OrderString + SPL_CHAR_FOR_QR + "P14" + SPL_CHAR_PIPE + printDetails.Process14; };
            if (checkProcess(printDetails.Process15)) { OrderString = OrderString + SPL_CHAR_FOR_QR + "P15" + SPL_CHAR_PIPE + printDetails.Process15; };

            return OrderString;
        }
        /// <summary>
        /// Whitespace-only names count as empty because Trim removes whitespace before the
        /// comparison, so " " returns false.
        /// </summary>
        private bool checkProcess(string process)
        {
            if (process != null && process.Trim() != "")
                return true;

            return false;
        }
    }
}
