/*
 * Reads item-code data from SQL Server stored procedures and returns it as JSON lists from five
 * GET endpoints. Three of them open a new connection from the class's _connectionString, run a
 * procedure through a SqlCommand, and copy each reader row into a list, turning database NULL into
 * a C# null. The other two go through _context with FromSqlRaw, so Entity Framework maps the rows
 * onto entity types. Requests share no state beyond those two members, and any exception inside a
 * try block becomes a 500 response with one fixed message.
 */
using Industries_WebApi.Models;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace Industries_WebApi.Controllers
{
    public partial class MiscellaneousController : ControllerBase
    {

        /// <summary>
        /// Returns one string for each row of the itemcode column from
        /// dbo.spSelectMatchItemcodeListForCustomer, in the order the procedure yields them, with
        /// CustName taken from the query string.
        /// </summary>
        [HttpGet]
        [Route("api/miscellaneous/AllCustomerFromFileMaster")]
        public async Task<ActionResult<IEnumerable<string>>> GetAllCustomerList(string CustName)
        {
            try
            {
                // Connection  
                using SqlConnection sqlConnection = new SqlConnection(_connectionString);

                // Command
                using SqlCommand cmdSelectCommand = new SqlCommand("dbo.spSelectMatchItemcodeListForCustomer", sqlConnection);
                cmdSelectCommand.CommandType = CommandType.StoredProcedure;
                // When the procedure yields no rows, the caller gets 200 with an empty JSON array,
                // not 404.
                cmdSelectCommand.Parameters.AddWithValue("@CustomerName", CustName);
                List<string> itemcodeList = new List<string>();
                // Open the connection
                await sqlConnection.OpenAsync();
                // Execute the reader (it returns the selected data)
                using (var sqlDataReader = await cmdSelectCommand.ExecuteReaderAsync())
                {
                    // While - go to the next row
                    while (await sqlDataReader.ReadAsync())
                    {
                        // Add the values on the list
                        string itemcode = Convert.IsDBNull(sqlDataReader["itemcode"]) ? null : sqlDataReader["itemcode"].ToString();
                        // A NULL itemcode is kept as a null entry, so the list length equals the
                        // number of rows read.
                        itemcodeList.Add(itemcode);
                    }

                    // Returning from inside the using blocks disposes the reader, command and
                    // connection as the method exits.
                    return itemcodeList;
                }
            }
            catch (Exception ex)
            {
                // Every failure, reads included, returns 500 with this same text.
                return StatusCode(500, "Error creating record");
            }
        }

        /// <summary>
        /// The list holds every row dbo.spMissingItemcode returns, each with two nullable counts,
        /// and the procedure takes no parameters.
        /// </summary>
        [HttpGet]
        [Route("api/miscellaneous/GetMissingItemcodeinAssemblyMaster")]
        public async Task<ActionResult<IEnumerable<MissingItemcode>>> GetMissingItemcodeinAssemblyMasterCount()
        {
            try
            {
                // Connection  
                using SqlConnection sqlConnection = new SqlConnection(_connectionString);

                // Command
                using SqlCommand cmdSelectCommand = new SqlCommand("dbo.spMissingItemcode", sqlConnection);
                cmdSelectCommand.CommandType = CommandType.StoredProcedure;
                List<MissingItemcode> missingcountList = new List<MissingItemcode>();
                // Open the connection
                await sqlConnection.OpenAsync();
                // Execute the reader (it returns the selected data)
                using (var sqlDataReader = await cmdSelectCommand.ExecuteReaderAsync())
                {
                    // While - go to the next row
                    while (await sqlDataReader.ReadAsync())
                    {
                        // Add the values on the list
                        MissingItemcode missingcount = new MissingItemcode()
                        {
                            MissingItemcodeinAssemblyMaster = Convert.IsDBNull(sqlDataReader["MissingItemcodeinAssemblyMaster"]) ? null : (int?)sqlDataReader["MissingItemcodeinAssemblyMaster"],
                            MissingItemcodeinComponentMaster = Convert.IsDBNull(sqlDataReader["MissingItemcodeinComponentMaster"]) ? null : (int?)sqlDataReader["MissingItemcodeinComponentMaster"]
                        };
                        // The (int?) casts above unbox the column value, so they only succeed when
                        // the column is a SQL int. A bigint or decimal column would throw
                        // InvalidCastException and end in the 500 below.
                        missingcountList.Add(missingcount);
                    }

                    return missingcountList;
                }
            }
            catch (Exception ex)
            {
                return StatusCode(500, "Error creating record");
            }
        }

        [HttpGet]
        [Route("api/miscellaneous/GetMissingItemcodeinAssemblyMasterList")]
        public async Task<ActionResult<IEnumerable<MissingItemcodeinAssemblyMaster>>> GetMissingItemcodeinAssemblyMasterList()
        {
            try
            {
                // FromSqlRaw runs the text as written, and Entity Framework maps each result
                // column by name onto MissingItemcodeinAssemblyMaster. The procedure's column
                // names must therefore match the entity's mapped properties.
                List<MissingItemcodeinAssemblyMaster> momissingList = await _context.MissingItemcodeinAssemblyMasters.FromSqlRaw(@"exec dbo.spSelectMissingItemcodeinAssemblyMaster").ToListAsync();

                return momissingList;
            }
            catch (Exception ex)
            {
                return StatusCode(500, "Error creating record");
            }
        }

        [HttpGet]
        [Route("api/miscellaneous/GetMissingItemcodeinComponentMasterList")]
        public async Task<ActionResult<IEnumerable<MissingItemcodeinComponentMaster>>> GetMissingItemcodeinComponentMasterList()
        {
            try
            {
                // Works the same way as the assembly list, but against the component-master
                // procedure and entity set.
                var mocomissingList = await _context.MissingItemcodeinComponentMasters.FromSqlRaw(@"exec dbo.spSelectMissingItemcodeinComponentMaster").ToListAsync();

                return mocomissingList;
            }
            catch (Exception ex)
            {
                return StatusCode(500, "Error creating record");
            }
        }

        [HttpGet]
        [Route("api/miscellaneous/GetAllNestingItemCodes")]
        public async Task<ActionResult<IEnumerable<NestingItemCodeList>>> GetAllNestingItemCodeList(string Paramday, string RMSize, string RMCode)
        {
            try
            {
                // Connection  
                using SqlConnection sqlConnection = new SqlConnection(_connectionString);

                using SqlCommand cmdSelectDetail = new SqlCommand("dbo.spSelectNestingItemCodeListForInsert", sqlConnection);
                cmdSelectDetail.CommandType = CommandType.StoredProcedure;
                cmdSelectDetail.Parameters.AddWithValue("@Loadday", Paramday);
                cmdSelectDetail.Parameters.AddWithValue("@RMSize", RMSize);
                cmdSelectDetail.Parameters.AddWithValue("@RMCode", RMCode);
                List<NestingItemCodeList> nestingItemCodeLists = new List<NestingItemCodeList>();
                // Open the connection
                await sqlConnection.OpenAsync();
                // Execute the reader (it returns the selected data)
                using (var sqlDataReader = await cmdSelectDetail.ExecuteReaderAsync())
                {
                    // While - go to the next row
                    while (await sqlDataReader.ReadAsync())
                    {
                        // Itemcode is read with ToString, so a non-text column still converts,
                        // while FinalQty must be a SQL int for the unboxing cast. For example, a
                        // row ("A1", NULL) yields Itemcode "A1" and FinalQty null.
                        NestingItemCodeList nestingItemCodeList = new NestingItemCodeList()
                        {
                            Itemcode = Convert.IsDBNull(sqlDataReader["Itemcode"]) ? null : sqlDataReader["Itemcode"].ToString(),
                            FinalQty = Convert.IsDBNull(sqlDataReader["FinalQty"]) ? null : (int?)sqlDataReader["FinalQty"]
                        };
                        nestingItemCodeLists.Add(nestingItemCodeList);
                    }

                    return nestingItemCodeLists;
                }
            }
            catch (Exception ex)
            {
                // Covers failures when opening the connection, running the procedure, or reading
                // and casting any row, so a partly filled list is never returned.
                return StatusCode(500, "Error creating record");
            }

        }
    }
}
