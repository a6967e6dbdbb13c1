/*
 * Serves the raw-material item master over HTTP, reading rows through Entity Framework and writing
 * them through stored procedures. Reads either run a select procedure or filter the ItemMasterRms
 * set by Itemcode. Each write turns the posted entities into a DataTable by a JSON round trip and
 * passes it as a table-valued parameter of type dbo.typeItemMasterRM. The injected context is the
 * only state the actions share.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Industries_WebApi.Models;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;

namespace Industries_WebApi.Controllers
{
    /// <summary>
    /// The [Controller] token resolves to the class name without its suffix, so every action sits
    /// under api/ItemMasterRM.
    /// </summary>
    [Route("api/[Controller]")]
    [ApiController]
    public class ItemMasterRMController : ControllerBase
    {
        private readonly IndustriesDBContext _context;

        public ItemMasterRMController(IndustriesDBContext context)
        {
            _context = context;
        }

        // GET: api/ItemMasterRM
        [HttpGet]
        public async Task<ActionResult<IEnumerable<ItemMasterRm>>> GetItemMasterRM()
        {
            try
            {
                // FromSqlRaw maps the procedure's result set onto ItemMasterRm, so the procedure
                // must return columns that match the entity's mapped columns.
                var itemMasterRMList= await _context.ItemMasterRms.FromSqlRaw("exec dbo.spSelectItemMasterRM").ToListAsync();
                return itemMasterRMList;
            }
            catch(Exception ex) 
            {
                // Any exception from the procedure call or the mapping ends here as a 500 response
                // with a fixed message.
                return StatusCode(StatusCodes.Status500InternalServerError, "Error creating record");
            }
        }

        // GET: api/ItemMasterRM/5
        [HttpGet("{id}")]
        public async Task<ActionResult<IEnumerable<ItemMasterRm>>> GetItemMasterRM(string id)
        {
            // ToListAsync yields an empty list when no Itemcode matches, so the caller then
            // receives an empty JSON array.
            var itemmasterrm = await _context.ItemMasterRms.Where(e => e.Itemcode == id).ToListAsync();

            if (itemmasterrm == null)
            {
                throw new Exception("Record Not found");
            }

            return itemmasterrm;
        }


        // POST: api/ItemMasterRM/{val}
        [HttpPost("{val}")]
        public async Task<ActionResult<IEnumerable<ItemMasterRm>>> PostItemMasterRM(bool val,[FromBody] List<string> list)
        {
            // Contains over the posted codes is translated into an SQL IN filter. An empty body
            // list matches no rows, and a repeated code still returns each matching row only once.
            var itemmasterrm= await _context.ItemMasterRms.Where(e=> list.Contains(e.Itemcode)).ToListAsync();

            if (itemmasterrm == null)
            {
                throw new Exception("Record Not found");
            }

            return itemmasterrm ;
        }
        // PUT: api/ItemMasterRM/5
        [HttpPut("{id}")]
        public async Task<ActionResult<IEnumerable<ItemMasterRm>>> PutItemMasterRM(string id, [FromBody] ItemMasterRm _itemmasterRM)
        {
            try
            {
                // The route id must equal the body's Itemcode. For example, PUT
                // api/ItemMasterRM/A1 with Itemcode "A2" returns 400 before the database is
                // queried.
                if (id !=_itemmasterRM.Itemcode)
                {
                    return BadRequest();
                }

                if (!_context.ItemMasterRms.Any(e => e.Itemcode == id))
                {
                    return NotFound();
                }

                // The single entity is wrapped in a list so that the JSON becomes an array, which
                // the DataTable converter needs to build one row.
                var ls = new List<ItemMasterRm>();
                ls.Add(_itemmasterRM);

                var ls_json = JsonConvert.SerializeObject(ls);

                // Newtonsoft builds the columns from the JSON property names in property order.
                // The table-valued parameter is matched to dbo.typeItemMasterRM by column
                // position, so that order must line up with the type's columns.
                var dt = (DataTable)JsonConvert.DeserializeObject(ls_json, typeof(DataTable));

                // A Structured parameter needs a TypeName that names the SQL table type.
                SqlParameter sp = new SqlParameter("@typItemMasterRM", SqlDbType.Structured);
                sp.Direction = ParameterDirection.Input;
                sp.Value = dt;
                sp.TypeName = "dbo.typeItemMasterRM";

                var itemmasterrm = await _context.ItemMasterRms.FromSqlRaw("exec dbo.spUpdateItemMasterRM @typItemMasterRM", sp).ToListAsync();

                return itemmasterrm;
            }
            catch (Exception ex) { return StatusCode(StatusCodes.Status500InternalServerError, "Error updating record"); }
        }
        [HttpPut]
        public async Task<ActionResult<IEnumerable<ItemMasterRm>>> PutItemMasterRM([FromBody] List<ItemMasterRm> _itemmasterRMlist)
        {
            try
            {
                // The same conversion is used here for the whole list, so a body of three entities
                // becomes a three-row DataTable.
                var ls_json = JsonConvert.SerializeObject(_itemmasterRMlist);

                var dt = (DataTable)JsonConvert.DeserializeObject(ls_json, typeof(DataTable));

                SqlParameter sp = new SqlParameter("@typItemMasterRM", SqlDbType.Structured);
                sp.Direction = ParameterDirection.Input;
                sp.Value = dt;
                sp.TypeName = "dbo.typeItemMasterRM";

                var itemmasterrm = await _context.ItemMasterRms.FromSqlRaw("exec dbo.spUpdateItemMasterRM @typItemMasterRM", sp).ToListAsync();
                return itemmasterrm;
            }
            catch(Exception ex)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Error updating record");
            }
        }

        [HttpPost()]
        public async Task<ActionResult<IEnumerable<ItemMasterRm>>> PostItemMasterRM(List<ItemMasterRm> _itemmasterRMlist)
        {
            try
            {
                var ls_json = JsonConvert.SerializeObject(_itemmasterRMlist);

                var dt = (DataTable)JsonConvert.DeserializeObject(ls_json, typeof(DataTable));

                SqlParameter sp = new SqlParameter("@typItemMasterRM", SqlDbType.Structured);
                sp.Direction = ParameterDirection.Input;
                sp.Value = dt;
                sp.TypeName = "dbo.typeItemMasterRM";

                // ExecuteSqlRawAsync reads no result set, so on success the response is an empty
                // array whatever was inserted.
                int i = await _context.Database.ExecuteSqlRawAsync("exec dbo.spInsertItemMasterRM @typItemMasterRM", sp);
                return new List<ItemMasterRm>();
            }
            catch (Exception ex)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Error inserting record");
            }
        }

        // DELETE: api/ItemMasterRM
        [HttpDelete]
        public async Task<IActionResult> DeleteItemMasterRM()
        {
           try
            {
                // The delete procedure is called without parameters, and on success the response
                // is the plain text "Success".
                int q = await _context.Database.ExecuteSqlRawAsync("exec dbo.spDeleteItemMasterRM");
                return Content("Success");
            }catch(Exception ex)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Error deleting record");
            }
             
        }
    }
}
