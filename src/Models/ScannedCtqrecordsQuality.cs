/*
 * Stores one scanned inspection record: a composite text key, load day, item details, scan and
 * creation timestamps, the inspector, ten dimension groups that each pair an Observed reading with
 * its limits, then Status, Remarks, Position and Process. It has exactly the same property names
 * and types as ScannedCtqrecordsProduction, so the two shapes stay aligned only if both are edited
 * together.
 */
using System;

#nullable disable

namespace Industries_WebApi.Models
{
    public class ScannedCtqrecordsQuality
    {
        /// <summary>
        /// The composite text key is set on its own; nothing here derives it from, or checks it
        /// against, LoadDay, Itemcode, Process or Position.
        /// </summary>
        public string LdayIcodeProcPos { get; set; }
        public string LoadDay { get; set; }
        public string Itemcode { get; set; }
        public string Itemdescription { get; set; }
        public string Revisionlevel { get; set; }
        public string Customername { get; set; }
        public string Drawingprojection { get; set; }
        /// <summary>
        /// The scan and creation times are independent nullable DateTime values with no zone
        /// applied here.
        /// </summary>
        public DateTime? Scanneddate { get; set; }
        public string Inspectorname { get; set; }
        public string Dim1 { get; set; }
        public string Min1 { get; set; }
        public string Max1 { get; set; }
        public string Specifiedmin1 { get; set; }
        public string Specifiedmax1 { get; set; }
        /// <summary>
        /// Each Observed value is stored as text next to its limits, so any pass or fail decision
        /// requires parsing outside this class.
        /// </summary>
        public string Observed1 { get; set; }
        public string Dim2 { get; set; }
        public string Min2 { get; set; }
        public string Max2 { get; set; }
        public string Specifiedmin2 { get; set; }
        public string Specifiedmax2 { get; set; }
        public string Observed2 { get; set; }
        public string Dim3 { get; set; }
        public string Min3 { get; set; }
        public string Max3 { get; set; }
        public string Specifiedmin3 { get; set; }
        public string Specifiedmax3 { get; set; }
        public string Observed3 { get; set; }
        public string Dim4 { get; set; }
        public string Min4 { get; set; }
        public string Max4 { get; set; }
        public string Specifiedmin4 { get; set; }
        public string Specifiedmax4 { get; set; }
        public string Observed4 { get; set; }
        public string Dim5 { get; set; }
        public string Min5 { get; set; }
        public string Max5 { get; set; }
        public string Specifiedmin5 { get; set; }
        public string Specifiedmax5 { get; set; }
        public string Observed5 { get; set; }
        public string Dim6 { get; set; }
        public string Min6 { get; set; }
        public string Max6 { get; set; }
        public string Specifiedmin6 { get; set; }
        public string Specifiedmax6 { get; set; }
        public string Observed6 { get; set; }
        public string Dim7 { get; set; }
        public string Min7 { get; set; }
        public string Max7 { get; set; }
        public string Specifiedmin7 { get; set; }
        public string Specifiedmax7 { get; set; }
        public string Observed7 { get; set; }
        public string Dim8 { get; set; }
        public string Min8 { get; set; }
        public string Max8 { get; set; }
        public string Specifiedmin8 { get; set; }
        public string Specifiedmax8 { get; set; }
        public string Observed8 { get; set; }
        public string Dim9 { get; set; }
        public string Min9 { get; set; }
        public string Max9 { get; set; }
        public string Specifiedmin9 { get; set; }
        public string Specifiedmax9 { get; set; }
        public string Observed9 { get; set; }
        public string Dim10 { get; set; }
        public string Min10 { get; set; }
        public string Max10 { get; set; }
        public string Specifiedmin10 { get; set; }
        public string Specifiedmax10 { get; set; }
        public string Observed10 { get; set; }
        /// <summary>
        /// Status and Remarks accept any text or null, and nothing here restricts them to a set of
        /// values.
        /// </summary>
        public string Status { get; set; }
        public string Remarks { get; set; }
        /// <summary>
        /// Position is numeric here while the key is text, so the two can drift apart unless the
        /// code that sets them keeps them matched.
        /// </summary>
        public int? Position { get; set; }
        public string Process { get; set; }
        public string Createdby { get; set; }
        public DateTime? Createddate { get; set; }
    }
}
