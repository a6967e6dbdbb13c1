/*
 * Exposes HTTP endpoints for component master rows, reading them through EF Core queries or stored
 * procedures and writing them through stored procedures. Every write follows one path: the
 * incoming objects are serialized to JSON with Newtonsoft, read back as a DataTable, and passed as
 * a structured table-valued parameter of type dbo.typeComponentMaster. The procedure's result set
 * is then mapped back to ComponentMaster entities and returned to the caller. Reads, updates,
 * inserts and deletes each call their own procedure, and most endpoints turn any exception into a
 * 500 response with a fixed message.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Industries_WebApi.Models;

namespace Industries_WebApi.Controllers
{
    [Route("api/[Controller]")]
    [ApiController]
    public class ComponentMasterController : ControllerBase
    {
        /// <summary>
        /// The database context is supplied by dependency injection, and every endpoint queries
        /// through it.
        /// </summary>
        private readonly IndustriesDBContext _context;

        public ComponentMasterController(IndustriesDBContext context)
        {
            _context = context;
        }

        [HttpGet]
        public async Task<ActionResult<IEnumerable<ComponentMaster>>> GetComponentMaster()
        {
            try
            {
                // FromSqlRaw maps the procedure's result columns onto ComponentMaster by column
                // name, so the procedure must return every mapped property of the entity.
                var list = await _context.ComponentMasters.FromSqlRaw("exec dbo.spSelectComponentMaster").ToListAsync();
                return list;
            }
            catch (Exception)
            {
                // Any exception, whether from the connection or from mapping, is reported only as
                // this fixed text, and the exception itself is discarded.
                return StatusCode(500, "Error creating record");
            }
        }

      
        [HttpGet("{id}")]
        public async Task<ActionResult<IEnumerable<ComponentMaster>>> GetComponentMaster(string id)
        {
            // Returns every row whose ItemCode equals id. An id with no match yields an empty
            // list.
            var list = await _context.ComponentMasters.Where(e => e.ItemCode == id).ToListAsync();
            if (list == null)
            {
                throw new Exception("Record Not found"); 
            }
            return list;
        }

        [HttpPost("{val}")]
        public async Task<ActionResult<IEnumerable<ComponentMaster>>> PostComponentMaster(bool val, [FromBody] List<string> list)
        {
            // EF Core translates the Contains call into an SQL IN over ItemCode, so one query
            // fetches all requested codes. Codes without a row are simply absent from the result.
            var list1 = await _context.ComponentMasters.Where(e => list.Contains(e.ItemCode)).ToListAsync();
            if (list1  == null)
            {
                throw new Exception("Record Not found");
            }
            return list1;
        }

        [HttpPut("{id}")]
        public async Task<ActionResult<IEnumerable<ComponentMaster>>> PutComponentMaster(string id, [FromBody] ComponentMaster _Componentmaster)
        {
            try
            {
                // The route id must match the body's ItemCode. For example, PUT
                // api/ComponentMaster/A1 with ItemCode "B2" gets a 400 before any database call.
                if (id != _Componentmaster.ItemCode)
                {
                    return BadRequest();
                }

                // A separate existence query runs first, so an unknown code returns 404 instead of
                // reaching the update procedure.
                if (!_context.ComponentMasters.Any(e => e.ItemCode == id))
                {
                    return NotFound();
                }

                // Wrapping the single entity in a list makes the JSON an array, which is the shape
                // Newtonsoft's DataTable converter needs to build one row whose columns are the
                // serialized property names.
                List<ComponentMaster> _Componentmasterlist = new List<ComponentMaster>();

                _Componentmasterlist.Add(_Componentmaster);

                string json = Newtonsoft.Json.JsonConvert.SerializeObject(_Componentmasterlist);

                DataTable dt = (DataTable)Newtonsoft.Json.JsonConvert.DeserializeObject(json, (typeof(DataTable)));

                // TypeName tells SQL Server which user-defined table type the structured value is,
                // so the DataTable's columns must fit dbo.typeComponentMaster.
                var param = new SqlParameter()
                {
                    ParameterName = "@typComponentMaster",
                    SqlDbType = SqlDbType.Structured,
                    Direction = ParameterDirection.Input,
                    Value = dt,
                    TypeName = "dbo.typeComponentMaster"
                };

                // The update procedure's output is read back as entities, so it must return
                // ComponentMaster rows.
                var list = await _context.ComponentMasters.FromSqlRaw("exec dbo.spUpdateComponentMaster @typComponentMaster",
                param).ToListAsync();       


                return list;
            }
            catch (Exception)
            {
                return StatusCode(500, "Error updating record");
            }
        }


        [HttpPut]
        public async Task<ActionResult<IEnumerable<ComponentMaster>>> PutComponentMaster([FromBody] List<ComponentMaster> _Componentmasterlist)
        {
            try
            {
                // The whole list becomes one DataTable, so all items reach the procedure in a
                // single call.
                string json = Newtonsoft.Json.JsonConvert.SerializeObject(_Componentmasterlist);

                DataTable dt = (DataTable)Newtonsoft.Json.JsonConvert.DeserializeObject(json, (typeof(DataTable)));

                var param = new SqlParameter()
               {
                   ParameterName = "@typComponentMaster",
                   SqlDbType = SqlDbType.Structured,
                   Direction = ParameterDirection.Input,
                   Value = dt,
                   TypeName = "dbo.typeComponentMaster"
               };

                var list = await _context.ComponentMasters.FromSqlRaw("exec dbo.spUpdateComponentMaster @typComponentMaster",
                    param).ToListAsync();

                return list;
            }
            catch (Exception)
            {
                return StatusCode(500, "Error updating record");
            }
        }


        [HttpPost]

        public async Task<ActionResult<IEnumerable<ComponentMaster>>> PostComponentMaster(List<ComponentMaster> _Componentmasterlist)
        {
            try
            {
                string json = Newtonsoft.Json.JsonConvert.SerializeObject(_Componentmasterlist);

                DataTable dt = (DataTable)Newtonsoft.Json.JsonConvert.DeserializeObject(json, (typeof(DataTable)));

                var param = new SqlParameter()
                {
                    ParameterName = "@typComponentMaster",
                    SqlDbType = SqlDbType.Structured,
                    Direction = ParameterDirection.Input,
                    Value = dt,
                    TypeName = "dbo.typeComponentMaster"
                };

                // The conversion is the same as for updates, but the insert procedure runs, and
                // its result set is what the caller receives.
                var list = await _context.ComponentMasters.FromSqlRaw("exec dbo.spInsertComponentMaster @typComponentMaster",
                    param).ToListAsync();

                return (list);
            }
            catch (Exception)
            {
                return StatusCode(500, "Error inserting record");
            }
        }

        [HttpDelete]
        public async Task<IActionResult> DeleteComponentMaster()
        {
            try
            {
                // The delete procedure takes no parameters, so which rows it removes is decided
                // entirely inside it. The response is the plain text "Success" whenever the call
                // does not throw.
                var res = await _context.Database.ExecuteSqlRawAsync("exec dbo.spDeleteComponentMaster");
                return Content("Success");
            }
            catch (Exception)
            {
                return StatusCode(500, "Error deleting record");
            }
        }
    }
}
