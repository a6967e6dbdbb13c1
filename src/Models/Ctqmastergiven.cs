/*
 * Holds one Ctqmastergiven row: customer, item code, description, revision, drawing number,
 * Levelcode1 and Levelcode2, fifteen groups of process, dimension, minimum and maximum tolerance,
 * and drawing projection. Unlike Ctqmaster, a single row covers up to fifteen processes with one
 * dimension each, and it carries neither ItemcodeWithProcess, Liveorretired, remarks nor creator
 * and date fields. The customer property is named Customer here but Customername in Ctqmaster, so
 * code copying between them must pair it by hand.
 */
#nullable disable

namespace Industries_WebApi.Models
{
    public partial class Ctqmastergiven
    {
        public string Customer { get; set; }
        public string Itemcode { get; set; }
        public string Description { get; set; }
        public string Revision { get; set; }
        public string DrawingNum { get; set; }
        /// <summary>
        /// Levelcode1 is a nullable int while Levelcode2 is a string, the same split as lc1 and lc2
        /// in the report classes.
        /// </summary>
        public int? Levelcode1 { get; set; }
        public string Levelcode2 { get; set; }
        /// <summary>
        /// Each ProcessN goes with DimensionN, MintoleranceN and MaxtoleranceN of the same number,
        /// whereas Ctqmaster holds one Process with up to ten dimensions.
        /// </summary>
        public string Process1 { get; set; }
        /// <summary>
        /// Dimensions and tolerances are strings, so numeric checks against them need parsing
        /// first; an unset group simply stays null.
        /// </summary>
        public string Dimension1 { get; set; }
        public string Mintolerance1 { get; set; }
        public string Maxtolerance1 { get; set; }
        public string Process2 { get; set; }
        public string Dimension2 { get; set; }
        public string Mintolerance2 { get; set; }
        public string Maxtolerance2 { get; set; }
        public string Process3 { get; set; }
        public string Dimension3 { get; set; }
        public string Mintolerance3 { get; set; }
        public string Maxtolerance3 { get; set; }
        public string Process4 { get; set; }
        public string Dimension4 { get; set; }
        public string Mintolerance4 { get; set; }
        public string Maxtolerance4 { get; set; }
        public string Process5 { get; set; }
        public string Dimension5 { get; set; }
        public string Mintolerance5 { get; set; }
        public string Maxtolerance5 { get; set; }
        public string Process6 { get; set; }
        public string Dimension6 { get; set; }
        public string Mintolerance6 { get; set; }
        public string Maxtolerance6 { get; set; }
        public string Process7 { get; set; }
        public string Dimension7 { get; set; }
        public string Mintolerance7 { get; set; }
        public string Maxtolerance7 { get; set; }
        public string Process8 { get; set; }
        public string Dimension8 { get; set; }
        public string Mintolerance8 { get; set; }
        public string Maxtolerance8 { get; set; }
        public string Process9 { get; set; }
        public string Dimension9 { get; set; }
        public string Mintolerance9 { get; set; }
        public string Maxtolerance9 { get; set; }
        public string Process10 { get; set; }
        public string Dimension10 { get; set; }
        public string Mintolerance10 { get; set; }
        public string Maxtolerance10 { get; set; }
        public string Process11 { get; set; }
        public string Dimension11 { get; set; }
        public string Mintolerance11 { get; set; }
        public string Maxtolerance11 { get; set; }
        public string Process12 { get; set; }
        public string Dimension12 { get; set; }
        public string Mintolerance12 { get; set; }
        public string Maxtolerance12 { get; set; }
        public string Process13 { get; set; }
        public string Dimension13 { get; set; }
        public string Mintolerance13 { get; set; }
        public string Maxtolerance13 { get; set; }
        public string Process14 { get; set; }
        public string Dimension14 { get; set; }
        public string Mintolerance14 { get; set; }
        public string Maxtolerance14 { get; set; }
        public string Process15 { get; set; }
        public string Dimension15 { get; set; }
        public string Mintolerance15 { get; set; }
        public string Maxtolerance15 { get; set; }
        public string Drawingprojection { get; set; }
    }
}
