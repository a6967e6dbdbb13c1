/*
 * Carries an inspection header (item description, load day, batch number, revision, customer,
 * drawing projection and process) and ten numbered dimension groups, each made of Dim, Min, Max,
 * Specifiedmin and Specifiedmax as text. Unlike the scanned CTQ record classes, it has no
 * Itemcode, no Observed values and no dates, and it adds Loadcheckbatchno and Apay. Every property
 * is plain and unvalidated.
 */
#nullable disable

namespace Industries_WebApi.Models
{
    public class ScannedCTQDetails
    {
        public string Itemdescription { get; set; }
        public string Loadday { get; set; }
        public string Loadcheckbatchno { get; set; }
        public string Revisionlevel { get; set; }
        public string Customername { get; set; }
        public string Drawingprojection { get; set; }
        public string Process { get; set; }
        /// <summary>
        /// Each group N follows the same five-name pattern, numbered 1 to 10 with no collection
        /// behind them, so code that reads the groups has to address each property by name.
        /// </summary>
        public string Dim1 { get; set; }
        /// <summary>
        /// The limits are strings, not numbers, so comparing a measurement against Min/Max or
        /// Specifiedmin/Specifiedmax means parsing them first, and that code has to cope with empty
        /// or null text.
        /// </summary>
        public string Min1 { get; set; }
        public string Max1 { get; set; }
        public string Specifiedmin1 { get; set; }
        public string Specifiedmax1 { get; set; }
        public string Dim2 { get; set; }
        public string Min2 { get; set; }
        public string Max2 { get; set; }
        public string Specifiedmin2 { get; set; }
        public string Specifiedmax2 { get; set; }
        public string Dim3 { get; set; }
        public string Min3 { get; set; }
        public string Max3 { get; set; }
        public string Specifiedmin3 { get; set; }
        public string Specifiedmax3 { get; set; }
        public string Dim4 { get; set; }
        public string Min4 { get; set; }
        public string Max4 { get; set; }
        public string Specifiedmin4 { get; set; }
        public string Specifiedmax4 { get; set; }
        public string Dim5 { get; set; }
        public string Min5 { get; set; }
        public string Max5 { get; set; }
        public string Specifiedmin5 { get; set; }
        public string Specifiedmax5 { get; set; }
        public string Dim6 { get; set; }
        public string Min6 { get; set; }
        public string Max6 { get; set; }
        public string Specifiedmin6 { get; set; }
        public string Specifiedmax6 { get; set; }
        public string Dim7 { get; set; }
        public string Min7 { get; set; }
        public string Max7 { get; set; }
        public string Specifiedmin7 { get; set; }
        public string Specifiedmax7 { get; set; }
        public string Dim8 { get; set; }
        public string Min8 { get; set; }
        public string Max8 { get; set; }
        public string Specifiedmin8 { get; set; }
        public string Specifiedmax8 { get; set; }
        public string Dim9 { get; set; }
        public string Min9 { get; set; }
        public string Max9 { get; set; }
        public string Specifiedmin9 { get; set; }
        public string Specifiedmax9 { get; set; }
        public string Dim10 { get; set; }
        public string Min10 { get; set; }
        public string Max10 { get; set; }
        public string Specifiedmin10 { get; set; }
        public string Specifiedmax10 { get; set; }
        /// <summary>
        /// Apay is the only numeric field, and as an int? it may be null.
        /// </summary>
        public int? Apay { get; set; }
    }
}
