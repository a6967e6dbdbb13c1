/*
 * Serves item and purchase-order documents as base64 PDF text, building each PDF on first request
 * from the files stored for that code in a configured file-server folder. Both GET actions build a
 * folder path and a "<code>.pdf" path, return nothing for a code whose path leaves the folder,
 * then call GenerateMainFile. GenerateMainFile turns matching PNG and JPEG files into one-page
 * PDFs, merges them with the code's other PDFs into the main file, and deletes the intermediate
 * ones. Once the main file exists it is reused as is, so files added later for the same code are
 * not merged in.
 */
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Industries_WebApi.Controllers
{
    [Route("api/[Controller]")]
    [ApiController]

    public class OperationController : Controller
    {
        /// <summary>
        /// Holds "FileServerPath", which is joined by plain string concatenation, so it must end
        /// with a directory separator for "Itemcode/" and "PO/" to land inside it.
        /// </summary>
        private readonly IConfiguration _config;
        public OperationController(IConfiguration config)
        {
            _config = config;
        }

        public IActionResult Index()
        {
            return View();
        }

        [HttpGet("[action]/{Itemcode}")]
        public List<string> getItemImage(string Loadday, string Itemcode)
        {
            // Holds at most one string, the whole main PDF in base64; it stays empty when the code
            // escapes the folder or no file matches.
            List<string> strImage = new List<string>();

            string filepath = _config.GetValue<string>("FileServerPath");
            string fsPath = filepath + "Itemcode/";
            string mainFileName = fsPath + Itemcode + ".pdf";
            string filePattern = Itemcode;           
            // A code such as "../x" resolves outside fsPath, so the request returns an empty list
            // before any file is read or written.
            if (!IsInFolder(fsPath, mainFileName))
            {
                return strImage;
            }
            GenerateMainFile(mainFileName, filePattern, fsPath);


            // GenerateMainFile writes nothing when no files match the code, so the main file is
            // checked again before reading.
            if (System.IO.File.Exists(mainFileName))
            {
                byte[] pdfBytes = System.IO.File.ReadAllBytes(mainFileName);
                strImage.Add(Convert.ToBase64String(pdfBytes));
            }
            return strImage;
        }

        /// <summary>
        /// Same steps as getItemImage, using the PO folder and the route's Ponumber as the code.
        /// </summary>
        [HttpGet("[action]/{Ponumber}")]
        public List<string> getPoImage(string Ponumber)
        {
            List<string> strImage = new List<string>();

            string filepath = _config.GetValue<string>("FileServerPath");
            string fsPath = filepath + "PO/";
            string mainFileName = fsPath + Ponumber + ".pdf";
            string filePattern = Ponumber;
            if (!IsInFolder(fsPath, mainFileName))
            {
                return strImage;
            }
            GenerateMainFile(mainFileName, filePattern, fsPath);


            if (System.IO.File.Exists(mainFileName))
            {
                byte[] pdfBytes = System.IO.File.ReadAllBytes(mainFileName);
                strImage.Add(Convert.ToBase64String(pdfBytes));
            }
            return strImage;
        }

        private static bool IsInFolder(string folder, string fileName)
        {
            // Trimming and then adding exactly one separator makes "/fs/PO" and "/fs/PO/" behave
            // alike, and stops a sibling such as "/fs/PO2/x.pdf" from passing the prefix check.
            string root = Path.TrimEndingDirectorySeparator(Path.GetFullPath(folder)) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(fileName).StartsWith(root, StringComparison.Ordinal);
        }

        // A file is the code's own when its name goes on after the code with no further letter or
        // digit, so "IT100-a.png" is IT100's and not IT10's.
        private static bool IsOfCode(string file, string code)
        {
            // The search pattern already makes the name begin with the code, so the remainder
            // starts right after it.
            string rest = Path.GetFileName(file).Substring(code.Length);
            return rest.Length == 0 || !char.IsLetterOrDigit(rest[0]);
        }

        private void GenerateMainFile(string mainFileName, string filePattern, string filePath)
        {
            // An existing main file means it was built before, and nothing is regenerated.
            if (!System.IO.File.Exists(mainFileName))
            {
                // Compiling image and pdf files to pdf
                string filesToMerge = filePattern + "*.*";
                // "*.*" lists every file whose name starts with the code, and IsOfCode then drops
                // files that belong to longer codes.
                string[] files = Directory.GetFiles(filePath, filesToMerge).Where(f => IsOfCode(f, filePattern)).ToArray();
                if (files.Count() > 0)
                {
                    iText.Layout.Document imgDocument = null;
                    List<string> generatedPdfList = new List<string>();
                    foreach (var item in files)
                    {
                        FileInfo fi = new FileInfo(item);
                        string fileExt = fi.Extension;
                        string pdfFileName;
                        // Only PNG and JPEG files are converted, each into a same-named PDF beside
                        // it, so "IT100-a.png" becomes "IT100-a.pdf"; other extensions are left
                        // for the merge step.
                        switch (fileExt.ToLowerInvariant())
                        {
                            case ".png":
                            case ".jpg":
                            case ".jpeg":
                                pdfFileName = Path.ChangeExtension(item, ".pdf");
                                imgDocument = ManipulatePdf(pdfFileName, item);
                                generatedPdfList.Add(pdfFileName);
                                break;
                            default:
                                break;
                        }
                    }
                    //Merging all the files to a mainFile
                    filesToMerge = filePattern + "*.pdf*";
                    // This listing runs after conversion, so the new PDFs are included; the main
                    // file does not exist yet, so it is not merged into itself.
                    files = Directory.GetFiles(filePath, filesToMerge).Where(f => IsOfCode(f, filePattern)).ToArray();
                    if (files.Count() > 0)
                    {
                        var writer = new iText.Kernel.Pdf.PdfWriter(mainFileName);
                        // The first listed PDF is the base whose pages come first, later files are
                        // appended in listing order, and the result is written to the main file.
                        var pdfDoc = new iText.Kernel.Pdf.PdfDocument(new iText.Kernel.Pdf.PdfReader(files[0]), writer);
                        var merger = new iText.Kernel.Utils.PdfMerger(pdfDoc);
                        int fileLenth = files.Length;
                        // With a single PDF the loop is skipped, and the main file ends up with
                        // just that file's pages.
                        for (int i = 1; i < fileLenth; i++)
                        {
                            string file = files[i];
                            var toBeMergeDocument = new iText.Kernel.Pdf.PdfDocument(new iText.Kernel.Pdf.PdfReader(file));
                            // The arguments are a page range of the source document, not an
                            // insertion position: every page of each file is appended.
                            merger.Merge(toBeMergeDocument, 1, toBeMergeDocument.GetNumberOfPages());
                            toBeMergeDocument.Close();
                        }
                        pdfDoc.Close();
                        // Deletion waits until pdfDoc.Close, because the base file is read until
                        // then and may be one of the generated PDFs.
                        foreach (var item in generatedPdfList)
                        {
                            if (System.IO.File.Exists(item))
                            {
                                System.IO.File.Delete(item);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes a one-page PDF at dest that holds the image, and returns the document already
        /// closed.
        /// </summary>
        private iText.Layout.Document ManipulatePdf(string dest, string imgPath)
        {
            var outPdf = new iText.Kernel.Pdf.PdfDocument(new iText.Kernel.Pdf.PdfWriter(dest));
            var document = new iText.Layout.Document(outPdf);
            // Two columns in a 1:2 width ratio with the image only in the first, so the image
            // spans about a third of the usable page width.
            iText.Layout.Element.Table table = new iText.Layout.Element.Table(iText.Layout.Properties.UnitValue.CreatePercentArray(new float[] { 1, 2}));

            //Adding images to cell and cell to the table
            table.AddCell(CreateImageCell(imgPath));

            document.Add(table);
            document.Close();
            return document;
        }
        private static iText.Layout.Element.Cell CreateImageCell(String path)
        {
            var img = new iText.Layout.Element.Image(iText.IO.Image.ImageDataFactory.Create(path));
            // The width is 100% of the cell, not of the page.
            img.SetWidth(iText.Layout.Properties.UnitValue.CreatePercentValue(100));
            var cell = new iText.Layout.Element.Cell().Add(img);
            cell.SetBorder(iText.Layout.Borders.Border.NO_BORDER);
            return cell;
        }

        /// <summary>
        /// Builds a borderless cell with right-aligned text sitting at the bottom of the cell.
        /// </summary>
        private static iText.Layout.Element.Cell CreateTextCell(String text)
        {
            var cell = new iText.Layout.Element.Cell();
            var p = new iText.Layout.Element.Paragraph(text).SetTextAlignment(iText.Layout.Properties.TextAlignment.RIGHT);
            cell.Add(p).SetVerticalAlignment(iText.Layout.Properties.VerticalAlignment.BOTTOM);
            cell.SetBorder(iText.Layout.Borders.Border.NO_BORDER);
            return cell;
        }
    }
}
