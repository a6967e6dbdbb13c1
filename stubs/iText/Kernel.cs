// The iText 7 stand-in: iText.Kernel.Pdf and iText.Kernel.Utils, only the members that
// OperationController calls, handing the real work on to PDFsharp 6.
using System;
using SharpDocument = PdfSharp.Pdf.PdfDocument;
using SharpReader = PdfSharp.Pdf.IO.PdfReader;
using SharpOpenMode = PdfSharp.Pdf.IO.PdfDocumentOpenMode;

namespace iText.Kernel.Pdf
{
    /// <summary>Names the file a PdfDocument is written to; the file is written when that document is closed.</summary>
    public class PdfWriter
    {
        internal string Path { get; }

        public PdfWriter(string path)
        {
            Path = path ?? throw new ArgumentNullException(nameof(path));
        }
    }

    /// <summary>Names an existing PDF file to read.</summary>
    public class PdfReader
    {
        internal string Path { get; }

        public PdfReader(string path)
        {
            Path = path ?? throw new ArgumentNullException(nameof(path));
        }
    }

    /// <summary>
    /// A PDF being read, written, or both. With a reader and a writer the reader's pages start the
    /// output; Close() saves the output to the writer's path (if there is a writer).
    /// </summary>
    public class PdfDocument
    {
        private readonly PdfWriter writer;
        private bool closed;

        /// <summary>The PDFsharp document that holds the pages.</summary>
        internal SharpDocument Inner { get; }

        public PdfDocument(PdfWriter writer)
        {
            this.writer = writer ?? throw new ArgumentNullException(nameof(writer));
            Inner = new SharpDocument();
        }

        public PdfDocument(PdfReader reader)
        {
            if (reader == null) throw new ArgumentNullException(nameof(reader));
            Inner = SharpReader.Open(reader.Path, SharpOpenMode.Import);
        }

        public PdfDocument(PdfReader reader, PdfWriter writer)
        {
            if (reader == null) throw new ArgumentNullException(nameof(reader));
            this.writer = writer ?? throw new ArgumentNullException(nameof(writer));
            Inner = new SharpDocument();
            using (SharpDocument source = SharpReader.Open(reader.Path, SharpOpenMode.Import))
            {
                AppendPages(source, 1, source.PageCount);
            }
        }

        public int GetNumberOfPages()
        {
            return Inner.PageCount;
        }

        public void Close()
        {
            if (closed) return;
            closed = true;
            if (writer != null)
            {
                Inner.Save(writer.Path);
            }
            Inner.Dispose();
        }

        /// <summary>Copies pages fromPage..toPage (1-based, inclusive) of source to the end of this document.</summary>
        internal void AppendPages(SharpDocument source, int fromPage, int toPage)
        {
            if (fromPage > toPage) return;
            if (fromPage < 1 || toPage > source.PageCount)
            {
                throw new ArgumentOutOfRangeException(nameof(fromPage),
                    $"Page range {fromPage}..{toPage} is outside 1..{source.PageCount}.");
            }
            for (int n = fromPage; n <= toPage; n++)
            {
                Inner.AddPage(source.Pages[n - 1]);
            }
        }
    }
}

namespace iText.Kernel.Utils
{
    using iText.Kernel.Pdf;

    /// <summary>Appends page ranges of other documents to a destination document.</summary>
    public class PdfMerger
    {
        private readonly PdfDocument destination;

        public PdfMerger(PdfDocument destination)
        {
            this.destination = destination ?? throw new ArgumentNullException(nameof(destination));
        }

        /// <summary>Appends pages fromPage..toPage (1-based, inclusive) of from; nothing when fromPage &gt; toPage.</summary>
        public PdfMerger Merge(PdfDocument from, int fromPage, int toPage)
        {
            if (from == null) throw new ArgumentNullException(nameof(from));
            destination.AppendPages(from.Inner, fromPage, toPage);
            return this;
        }
    }
}
