/*
 * Serves MRP master records over HTTP under api/MRPMaster, reading them through a stored procedure
 * or an Entity Framework query and writing them through stored procedures. Every write path turns
 * the incoming records into JSON, then into a DataTable, and passes that as one table-valued
 * parameter, so inserts and updates of one or many rows share the same table type. Write actions
 * return whatever rows the procedure selects back, mapped onto Mrpmaster. Most actions catch any
 * exception and answer 500 with a fixed message, so the cause is not sent to the client.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Industries_WebApi.Models;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Microsoft.Data.SqlClient;

namespace Industries_WebApi.Controllers
{
    [Route("api/[Controller]")]
    [ApiController]
    public class MRPMasterController : ControllerBase
    {
        /// <summary>
        /// Injected per request and used both for raw procedure calls and for LINQ queries.
        /// </summary>
        private readonly IndustriesDBContext _context;

        public MRPMasterController(IndustriesDBContext context)
        {
            _context = context;

        }


        [HttpGet]
        public async Task<ActionResult<IEnumerable<Mrpmaster>>> GetMRPMaster()
        {
            try
            {
                // FromSqlRaw needs the procedure's result columns to match the Mrpmaster mapping,
                // or materialization throws and the catch turns it into a 500.
                var MRPMasterList = await _context.Mrpmasters.FromSqlRaw("exec dbo.spSelectMRPMaster").ToListAsync();
                return MRPMasterList;
               
            }
            catch (Exception Ex)
            {

                return StatusCode(500, "Error creating record");
            }
        }





        // GET: api/MRPMaster/{itemcode}
        [HttpGet("{itemcode}")]
        public async Task<ActionResult<IEnumerable<Mrpmaster>>> GetMRPMaster(string itemcode)
        {
            // A plain LINQ filter rather than a procedure; an unknown item code yields an empty
            // list, not an error.
            var MRPMasterList = await _context.Mrpmasters
                                                .Where(e => e.ItemcodeforLoading == itemcode)
                                                .ToListAsync();

            if (MRPMasterList == null)
            {
                throw new Exception("Record Not found");
            }

            return MRPMasterList;
        }



        // POST: api/MRPMaster


        [HttpPost]
        public async Task<ActionResult<IEnumerable<Mrpmaster>>> PostMRPMaster([FromBody] List<Mrpmaster> _MRPmasterlist)
        {
            try
            {
                var json = JsonConvert.SerializeObject(_MRPmasterlist);
                // The DataTable's columns come from the JSON property names in serialization
                // order, and the table-valued parameter is matched to dbo.typeMRPMaster by that
                // column order, so Mrpmaster's properties must line up with the table type.
                var dataTable = (DataTable)JsonConvert.DeserializeObject(json, (typeof(DataTable)));


                SqlParameter Param = new SqlParameter("@typMRPMaster", SqlDbType.Structured);
                Param.Direction = ParameterDirection.Input;
                Param.Value = dataTable;

                // A structured parameter must name its server-side table type, or SQL Server
                // cannot bind it.
                Param.TypeName = "dbo.typeMRPMaster";

                List<Mrpmaster> list = await _context.Mrpmasters.FromSqlRaw("exec dbo.spInsertMRPMaster @typMRPMaster", Param).ToListAsync();
                return list;
            }
            catch (Exception Ex)
            {
                 return StatusCode(500, "Error inserting record");
            }
        }



        // PUT: api/MRPMaster/{itemcode}
        [HttpPut("{itemcode}")]
        public async Task<ActionResult<IEnumerable<Mrpmaster>>> PutMRPMaster(string itemcode, [FromBody] Mrpmaster _MRPmaster)
        {
            try
            {
                // The route key must equal the body's key, e.g. PUT api/MRPMaster/A1 with
                // ItemcodeforLoading "B2" returns 400 before touching the database.
                if (itemcode != _MRPmaster.ItemcodeforLoading)
                {
                    return BadRequest();
                }

                // A synchronous existence query; a missing key gives 404 instead of running the
                // update procedure.
                if (!_context.Mrpmasters.Any(e => e.ItemcodeforLoading == itemcode))
                {
                    return NotFound();
                }

                // Wrapping the single record in a one-element list lets it reuse the same table
                // type and update procedure as the bulk PUT.
                List<Mrpmaster> List = new List<Mrpmaster>();
                List.Add(_MRPmaster);

                var json = JsonConvert.SerializeObject(List);
                var dataTable = (DataTable)JsonConvert.DeserializeObject(json, (typeof(DataTable)));


                SqlParameter Param = new SqlParameter("@typMRPMaster", SqlDbType.Structured);
                Param.Direction = ParameterDirection.Input;
                Param.Value = dataTable;

                Param.TypeName = "dbo.typeMRPMaster";

                List<Mrpmaster> list = await _context.Mrpmasters.FromSqlRaw("exec dbo.spUpdateMRPMaster @typMRPMaster", Param).ToListAsync();

                return list;
            }
            catch (Exception Ex)
            {
               
                return StatusCode(500, "Error updating record");

            }
        }




        // PUT: api/MRPMaster
        [HttpPut]
        public async Task<ActionResult<IEnumerable<Mrpmaster>>> PutMRPMaster([FromBody] List<Mrpmaster> _MRPmaster)
        {
            try
            {
                var json = JsonConvert.SerializeObject(_MRPmaster);
                var dataTable = (DataTable)JsonConvert.DeserializeObject(json, (typeof(DataTable)));


                SqlParameter Param = new SqlParameter("@typMRPMaster", SqlDbType.Structured);
                Param.Direction = ParameterDirection.Input;
                Param.Value = dataTable;

                Param.TypeName = "dbo.typeMRPMaster";

                // Unlike the keyed PUT, no key match or existence check runs here; the procedure
                // alone decides what each row updates.
                List<Mrpmaster> list = await _context.Mrpmasters.FromSqlRaw("exec dbo.spUpdateMRPMaster @typMRPMaster", Param).ToListAsync();

                return list;
            }
            catch (Exception Ex)
            {
                return StatusCode(500, "Error updating record");

            }
        }


        // DELETE: api/MRPMaster
        [HttpDelete]
        public async Task<IActionResult> DeleteMRPMaster()
        {
            try
            {

                // Takes no input, so the procedure alone decides what is deleted; its row count is
                // not reported to the caller.
                var rowsAffected = await _context.Database.ExecuteSqlRawAsync("exec dbo.spDeleteMRPMaster");

                return Content("Success");
            }
            catch (Exception Ex)
            {

                return StatusCode(500, "Error deleting record");
            }
        }



    }
}
