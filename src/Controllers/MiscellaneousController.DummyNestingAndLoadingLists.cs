/*
 * Exposes read-only lookup endpoints on MiscellaneousController. Each endpoint opens its own
 * SqlConnection from the shared _connectionString, runs one stored procedure with values taken
 * from the request, and returns each result row as a list entry. The dummy nesting endpoints
 * narrow step by step: sizes for a load day, then raw material codes for a day and size, then item
 * codes with final quantities for all three. Two loading endpoints run the same procedure with a
 * PO item code, and a customer filter returns ship-to names. Database nulls become null entries
 * rather than being skipped.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using Industries_WebApi.Models;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Microsoft.Data.SqlClient;
using Microsoft.AspNetCore.Mvc.Filters;

namespace Industries_WebApi.Controllers
{
    public partial class MiscellaneousController : ControllerBase
    {

        /// <summary>
        /// Returns item codes and final quantities for one load day, raw material size and raw
        /// material code.
        /// </summary>
        [Route("api/[Controller]/[action]")]
        public async Task<ActionResult<IEnumerable<NestingItemCodeList>>> GetDummyNestingItemCodeListForUpdate(string Paramday, string RMSize, string RMCode)
        {
            try
            {
                // The using declarations dispose the command and connection when the try block
                // exits, whether it returns a list or throws.
                using var con = new SqlConnection(_connectionString);
                using var cmd = new SqlCommand("dbo.spSelectDummyNestingItemCodeListForUpdate", con);

                cmd.CommandType = CommandType.StoredProcedure;

                // A missing query value binds as null. A SqlParameter whose Value is null, rather
                // than DBNull.Value, is not sent, so the procedure falls back to its default or
                // fails, and a failure lands in the catch.
                cmd.Parameters.AddWithValue("@Loadday", Paramday);
                cmd.Parameters.AddWithValue("@RMSize", RMSize);
                cmd.Parameters.AddWithValue("@RMCode", RMCode);


                List<NestingItemCodeList> NestingItemCodeList = new List<NestingItemCodeList>();

                // The parameters are set first, but the connection must be open before
                // ExecuteReaderAsync is called.
                await con.OpenAsync();

                using SqlDataReader reader = await cmd.ExecuteReaderAsync();
                // Each row yields one entry. A procedure that returns no rows gives an empty list
                // rather than an error.
                while (await reader.ReadAsync())
                {
                    // The (int?) cast unboxes, so FinalQty must come back as a SQL int. Any other
                    // numeric type throws InvalidCastException, which the catch reports as a 500.
                    NestingItemCodeList nestingItemCode = new NestingItemCodeList()
                    {
                        Itemcode = Convert.IsDBNull(reader["Itemcode"]) ? null : reader["Itemcode"].ToString(),
                        FinalQty = Convert.IsDBNull(reader["FinalQty"]) ? null : (int?)reader["FinalQty"]
                    };


                    NestingItemCodeList.Add(nestingItemCode);

                }

                return NestingItemCodeList;
            }
            catch (Exception e)
            {
                // The caught exception is discarded, and the client receives only status 500 with
                // this fixed text.
                return StatusCode(500, "Error creating record");
            }
        }


        /// <summary>
        /// The attribute fixes the route name. The string parameters have no binding attributes, so
        /// they are filled from the query string, for example ?Paramday=X&amp;RMSize=Y.
        /// </summary>
        [HttpGet("GetDummyNestingRMCodeList")]
        public async Task<ActionResult<IEnumerable<string>>> GetDummyNestingRMCodeList(string Paramday, string RMSize)
        {
            try
            {
                using var con = new SqlConnection(_connectionString);
                using var cmd = new SqlCommand("dbo.spSelectDummyNestingRMCodeList", con);

                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@Loadday", Paramday);
                cmd.Parameters.AddWithValue("@RMSize", RMSize);

                List<string> RMCode = new List<string>();

                await con.OpenAsync();

                using SqlDataReader reader = await cmd.ExecuteReaderAsync();
                while (await reader.ReadAsync())
                {
                    // A null code is kept as a null entry, so the list length always equals the
                    // number of rows returned.
                    string rmCode = Convert.IsDBNull(reader["RMCode"]) ? null : reader["RMCode"].ToString();
                    RMCode.Add(rmCode);
                }

                return RMCode;
            }
            catch (Exception e)
            {
                return StatusCode(500, "Error creating record");
            }
        }

        [HttpGet("GetDummyNestingRMSizeList")]
        public async Task<ActionResult<IEnumerable<string>>> GetDummyNestingRMSizeList(string Paramday)
        {
            try
            {
                using var con = new SqlConnection(_connectionString);
                using var cmd = new SqlCommand("dbo.spSelectDummyNestingRMSizeList", con);

                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@Loadday", Paramday);

                List<string> RMSize = new List<string>();

                await con.OpenAsync();

                using SqlDataReader reader = await cmd.ExecuteReaderAsync();
                while (await reader.ReadAsync())
                {
                    // The procedure's column is read as size1, not RMSize.
                    string rmSize = Convert.IsDBNull(reader["size1"]) ? null : reader["size1"].ToString();
                    RMSize.Add(rmSize);
                }

                return RMSize;
            }
            catch (Exception e)
            {
                return StatusCode(500, "Error creating record");
            }
        }

        [HttpGet("GetLoadingPOItemcodeList")]
        public async Task<ActionResult<IEnumerable<string>>> GetLoadingPOItemcodeList(string poitemcode)
        {
            try
            {
                using var con = new SqlConnection(_connectionString);
                using var cmd = new SqlCommand("dbo.spSelectMatchItemcodeList", con);

                cmd.CommandType = CommandType.StoredProcedure;

                // The PO item code is the only filter, and each ItemcodeforLoading value in the
                // result becomes one list entry.
                cmd.Parameters.AddWithValue("@POItemCode", poitemcode);

                List<string> ItemCode = new List<string>();

                await con.OpenAsync();

                using SqlDataReader reader = await cmd.ExecuteReaderAsync();
                while (await reader.ReadAsync())
                {
                    string itemcode = Convert.IsDBNull(reader["ItemcodeforLoading"]) ? null : reader["ItemcodeforLoading"].ToString();
                    ItemCode.Add(itemcode);
                }

                return ItemCode;
            }
            catch (Exception e)
            {
                return StatusCode(500, "Error creating record");
            }
        }


        /// <summary>
        /// This runs the same procedure with the same parameter and mapping as
        /// GetLoadingPOItemcodeList, so both return identical lists for the same poitemcode.
        /// </summary>
        [HttpGet("GetLoadingPOItemcodeListforItemcodeView")]
        public async Task<ActionResult<IEnumerable<string>>> GetLoadingPOItemcodeListforItemcodeView(string poitemcode)
        {
            try
            {
                using var con = new SqlConnection(_connectionString);
                using var cmd = new SqlCommand("dbo.spSelectMatchItemcodeList", con);

                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@POItemCode", poitemcode);

                List<string> ItemCode = new List<string>();

                await con.OpenAsync();

                using SqlDataReader reader = await cmd.ExecuteReaderAsync();
                while (await reader.ReadAsync())
                {
                    string itemcode = Convert.IsDBNull(reader["ItemcodeforLoading"]) ? null : reader["ItemcodeforLoading"].ToString();
                    ItemCode.Add(itemcode);
                }

                return ItemCode;
            }
            catch (Exception e)
            {
                return StatusCode(500, "Error creating record");
            }
        }

        /// <summary>
        /// There is no try/catch here, so a database exception propagates to the ASP.NET Core
        /// pipeline instead of becoming the fixed 500 text used above. The procedure name has no
        /// dbo prefix and resolves through the login's default schema.
        /// </summary>
        [HttpGet("GetFilterCustomerName")]
        public async Task<ActionResult<IEnumerable<string>>> GetFilterCustomerName(string CustName)
        {

            using SqlConnection cs = new SqlConnection(_connectionString);
            using SqlCommand cmd = new SqlCommand("spSelectFilterCustomerName", cs);
            cmd.CommandType = CommandType.StoredProcedure;
            // The SqlDbType enum passed to AddWithValue is only a first value, and the Value
            // assignment that follows replaces it with CustName.
            cmd.Parameters.AddWithValue("@CustName", System.Data.SqlDbType.VarChar).Value = CustName;

            await cs.OpenAsync();
            List<string> shipToNames = new List<string>();

            using SqlDataReader reader = await cmd.ExecuteReaderAsync();
            while (await reader.ReadAsync())
            {
                // ShipToName values are collected in row order, with nulls kept as null entries.
                string shipToName = Convert.IsDBNull(reader["ShipToName"]) ? null : reader["ShipToName"].ToString();
                shipToNames.Add(shipToName);
            }

            return shipToNames;
        }
    }
}
