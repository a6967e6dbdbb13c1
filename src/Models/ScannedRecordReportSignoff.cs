/*
 * Sign-off report row with nullable total and received quantities, and the signed date kept as
 * text beside the acceptor name.
 */
#nullable disable

namespace Industries_WebApi.Models
{
    public class ScannedRecordReportSignoff
    {
        public int? Totalqty { get; set; }
        public int? Receivedqty { get; set; }
        public string Signeddate { get; set; }
        public string Acceptorname { get; set; }
    }
}
