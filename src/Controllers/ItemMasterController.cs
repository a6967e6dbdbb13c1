/*
 * Exposes item master records over HTTP, reading them through Entity Framework and writing them
 * through SQL Server stored procedures. Inserts and updates serialize the incoming items to JSON,
 * turn that JSON into a DataTable, and pass it as one table-valued parameter to a procedure.
 * Whatever rows the procedure returns are mapped back to ItemMaster and sent to the caller. Both
 * reads filter the ItemMasters set by Itemcode. The context is injected per request and is the
 * only state the actions share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Industries_WebApi.Models;
using Microsoft.Data.SqlClient;
using System.Data;
using Newtonsoft.Json;

namespace Industries_WebApi.Controllers
{
    /// <summary>
    /// The [Controller] token takes the class name without its Controller suffix, so every action
    /// sits under api/ItemMaster.
    /// </summary>
    [Route("api/[Controller]")]
    [ApiController]
    public class ItemMasterController : ControllerBase
    {
        /// <summary>
        /// The database context supplies both the ItemMasters set for LINQ queries and raw
        /// procedure execution.
        /// </summary>
        private readonly IndustriesDBContext _context;
        public ItemMasterController(IndustriesDBContext context)
        {
            _context = context;
        }

        // GET: api/<ItemMasterController>
        [HttpGet]
        public async Task<ActionResult<IEnumerable<ItemMaster>>> GetItemMaster()
        {
            try
            {
                List<ItemMaster> itemmaster;
                  // The procedure's result columns must map onto ItemMaster, because FromSqlRaw
                  // materializes them as that entity.
                  itemmaster = await _context.ItemMasters.FromSqlRaw("exec dbo.spSelectItemMaster").ToListAsync();
                return itemmaster;
            }
            catch (Exception ex)
            {
                // Any failure while loading becomes a 500 with a fixed message, and the exception
                // text is not returned.
                return StatusCode(500, "Error creating record");
            }
        }
        // GET api/<ItemMasterController>/5
        [HttpGet("{id}")]
        public async Task<ActionResult<IEnumerable<ItemMaster>>> GetItemMaster(string id)
        {
            // Matches on exact code equality and returns a list, so the response is a JSON array
            // even when one code is asked for.
            var _itemmaster = await _context.ItemMasters.Where(e => e.Itemcode == id).ToListAsync();
            if(_itemmaster == null)
            {
                throw new Exception("Record Not found");
            }
            return _itemmaster;
        }

        // POST api/<ItemMasterController>
        [HttpPost("{val}")]
        public async Task<ActionResult<IEnumerable<ItemMaster>>> PostItemMaster(bool val, [FromBody] List<string> list)
        {
            // Contains over the posted list is translated to an IN filter, so one query fetches
            // every requested code, and codes that do not exist are left out. The val route
            // segment is bound but not read.
            var _item = await _context.ItemMasters.Where(e => list.Contains(e.Itemcode)).ToListAsync();
            if(_item == null)
            {
                throw new Exception("Record Not found");
            }
            return _item;
        }

        [HttpPost]
        public async Task<ActionResult<IEnumerable<ItemMaster>>> PostItemMaster([FromBody] List<ItemMaster> _itemmasterlist)
        {
            try
            {
                // The JSON round trip builds the DataTable's columns from the serialized property
                // names, in their serialized order, and these must line up with the columns of
                // dbo.typeItemMaster.
                string json = JsonConvert.SerializeObject(_itemmasterlist);
                var table = (DataTable)JsonConvert.DeserializeObject(json, (typeof(DataTable)));

                // A Structured parameter whose TypeName names the server table type sends all rows
                // to the procedure in one call.
                SqlParameter param = new SqlParameter("@typItemMaster", SqlDbType.Structured);
                param.Direction = ParameterDirection.Input;
                param.Value = table;
                param.TypeName = "dbo.typeItemMaster";

                var _itemmaster = await _context.ItemMasters.FromSqlRaw("exec dbo.spInsertItemMaster @typItemMaster", param).ToListAsync();

                return _itemmaster;
            }
            catch (Exception ex)
            {
                return StatusCode(500, "Error inserting record");
            }
        }

        // PUT api/<ItemMasterController>/5
        [HttpPut("{id}")]
        public async Task<ActionResult<IEnumerable<ItemMaster>>> PutItemMaster(string id, [FromBody] ItemMaster _Itemmaster)
        {
            try
            {
                // The route code must equal the body's Itemcode, so a request cannot update a
                // different record from the one in its URL.
                if(id != _Itemmaster.Itemcode)
                {
                    return BadRequest();
                }
                // Checks that the record exists before the procedure runs, so an unknown code
                // gives 404 and not a procedure call.
                if(!_context.ItemMasters.Any(e => e.Itemcode == id))
                {
                    return NotFound();
                }
                // Wrapping the single item in a list lets it reuse the same table type and update
                // procedure as the bulk PUT.
                var list = new List<ItemMaster>();
                list.Add(_Itemmaster);

                string json = JsonConvert.SerializeObject(list);
                var table = (DataTable)JsonConvert.DeserializeObject(json, (typeof(DataTable)));

                SqlParameter param = new SqlParameter("@typItemMaster", SqlDbType.Structured);
                param.Direction = ParameterDirection.Input;
                param.Value = table;
                param.TypeName = "dbo.typeItemMaster";

                var _itemmaster = await _context.ItemMasters.FromSqlRaw("exec dbo.spUpdateItemMaster @typItemMaster", param).ToListAsync();

                return _itemmaster;
            }
            catch (Exception ex)
            {
                return StatusCode(500, "Error updating record");
            }
        }

        /// <summary>
        /// Bulk update sends the whole list to the procedure without checking first whether each
        /// code exists.
        /// </summary>
        [HttpPut]
        public async Task<ActionResult<IEnumerable<ItemMaster>>> PutItemMaster([FromBody] List<ItemMaster> _Itemmasterlist)
        {
            try
            {
                string json = JsonConvert.SerializeObject(_Itemmasterlist);
                var table = (DataTable)JsonConvert.DeserializeObject(json, (typeof(DataTable)));

                SqlParameter param = new SqlParameter("@typItemMaster", SqlDbType.Structured);
                param.Direction = ParameterDirection.Input;
                param.Value = table;
                param.TypeName = "dbo.typeItemMaster";

                var _itemmaster = await _context.ItemMasters.FromSqlRaw("exec dbo.spUpdateItemMaster @typItemMaster", param).ToListAsync();

                return _itemmaster;
            }
            catch (Exception ex)
            {
                return StatusCode(500, "Error updating record");
            }
        }

        // DELETE api/<ItemMasterController>
        [HttpDelete]
        public async Task<IActionResult> DeleteItemMaster()
        {
            try
            {
                 // The procedure is called with no parameters, so its SQL alone decides which rows
                 // it deletes.
                 await _context.Database.ExecuteSqlRawAsync("exec dbo.spDeleteItemMaster");
                return Content("Success");
            }
            catch (Exception ex)
            {
                return StatusCode(500, "Error deleting record");
            }
        }

    }
}
