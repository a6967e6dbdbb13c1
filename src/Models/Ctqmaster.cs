/*
 * Holds one Ctqmaster record for an item and a single Process: customer, item code, description,
 * revision, drawing number, Liveorretired, up to ten Dim, Min and Max triples, drawing projection,
 * remarks and creator, modifier and dates. Ctqmastergiven, by contrast, spreads up to fifteen
 * processes with one dimension each across a single row, so the two shapes do not map field for
 * field.
 */
using System;

#nullable disable

namespace Industries_WebApi.Models
{
    public partial class Ctqmaster
    {
        /// <summary>
        /// ItemcodeWithProcess is a separate string from Itemcode and Process; the class does not
        /// build it from them, so it holds only what the caller stores.
        /// </summary>
        public string ItemcodeWithProcess { get; set; }
        public string Customername { get; set; }
        public string Itemcode { get; set; }
        public string Description { get; set; }
        public string Revision { get; set; }
        public string DrawingNum { get; set; }
        public string Liveorretired { get; set; }
        public string Process { get; set; }
        /// <summary>
        /// Each DimN pairs with MinN and MaxN of the same number; all are strings, so comparing a
        /// measurement against Min and Max needs parsing first, and an unset triple stays null.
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
        public DateTime? Createddate { get; set; }
        public DateTime? Updateddate { get; set; }
    }
}
