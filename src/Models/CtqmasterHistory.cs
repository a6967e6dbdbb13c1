/*
 * Repeats every Ctqmaster property with the same names, order and types, and adds
 * CtqmasterIdentity in front, so a Ctqmaster record's values can be copied into it name by name.
 * Nothing in the class fills, copies or timestamps a row.
 */
using System;

#nullable disable

namespace Industries_WebApi.Models
{
    public partial class CtqmasterHistory
    {
        /// <summary>
        /// Unlike the other properties, CtqmasterIdentity is a non-nullable int, so an unset row
        /// reads 0 rather than null.
        /// </summary>
        public int CtqmasterIdentity { get; set; }
        public string ItemcodeWithProcess { get; set; }
        public string Customername { get; set; }
        public string Itemcode { get; set; }
        public string Description { get; set; }
        public string Revision { get; set; }
        public string DrawingNum { get; set; }
        public string Liveorretired { get; set; }
        public string Process { get; set; }
        /// <summary>
        /// Each DimN pairs only with MinN and MaxN of the same number; all thirty are strings and
        /// unset triples stay null.
        /// </summary>
        public string Dim1 { get; set; }
        public string Min1 { get; set; }
        public string Max1 { get; set; }
        public string Dim2 { get; set; }
        public string Min2 { get; set; }
        public string Max2 { get; set; }
        public string Dim3 { get; set; }
        public string Min3 { get; set; }
        public string Max3 { get; set; }
        public string Dim4 { get; set; }
        public string Min4 { get; set; }
        public string Max4 { get; set; }
        public string Dim5 { get; set; }
        public string Min5 { get; set; }
        public string Max5 { get; set; }
        public string Dim6 { get; set; }
        public string Min6 { get; set; }
        public string Max6 { get; set; }
        public string Dim7 { get; set; }
        public string Min7 { get; set; }
        public string Max7 { get; set; }
        public string Dim8 { get; set; }
        public string Min8 { get; set; }
        public string Max8 { get; set; }
        public string Dim9 { get; set; }
        public string Min9 { get; set; }
        public string Max9 { get; set; }
        public string Dim10 { get; set; }
        public string Min10 { get; set; }
        public string Max10 { get; set; }
        public string Drawingprojection { get; set; }
        public string Remarks { get; set; }
        public string Createdby { get; set; }
        public string Modifiedby { get; set; }
        /// <summary>
        /// Both dates are nullable, so a row can carry null for either one.
        /// </summary>
        public DateTime? Createddate { get; set; }
        public DateTime? Updateddate { get; set; }
    }
}
