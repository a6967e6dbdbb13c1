/*
 * Configures the API host: ConfigureServices registers a CORS policy, MVC with Newtonsoft JSON and
 * a SQL Server IndustriesDBContext, and Configure builds the request pipeline from error handling
 * through HTTPS, CORS, static files and MVC.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.HttpsPolicy;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Newtonsoft.Json;
using Industries_WebApi.Models;

namespace Industries_WebApi
{
    public class Startup
    {
        public Startup(IConfiguration configuration)
        {
            Configuration = configuration;
        }

        public IConfiguration Configuration { get; }

        // This method gets called by the runtime. Use this method to add services to the container.
        public void ConfigureServices(IServiceCollection services)
        {

            services.AddCors(option =>
            {
                // MyWebApiPolicy admits any origin, header and method; the same name is passed to
                // UseCors below, so renaming one means renaming both.
                option.AddPolicy("MyWebApiPolicy", builder =>{
                    builder.AllowAnyOrigin().AllowAnyHeader().AllowAnyMethod();
                } );
            });



            services.AddMvc(options => 
            {
                // UseMvc in Configure requires endpoint routing to be off; left on, UseMvc throws
                // at startup.
                options.EnableEndpointRouting=false;
            }).AddNewtonsoftJson(options=>
            {
                // With Ignore, Newtonsoft skips a property that refers back to an object already
                // being written instead of throwing, so graphs with back-references still
                // serialize.
                options.SerializerSettings.ReferenceLoopHandling=Newtonsoft.Json.ReferenceLoopHandling.Ignore;
            });


            // Both the context and its options are scoped, so each request gets its own
            // IndustriesDBContext, built from the IndustriesDBConnection connection string.
            services.AddDbContext<Models.IndustriesDBContext>(options=>options.UseSqlServer(Configuration.GetConnectionString("IndustriesDBConnection")),ServiceLifetime.Scoped,ServiceLifetime.Scoped);
        }

        // This method gets called by the runtime. Use this method to configure the HTTP request pipeline.
        public void Configure(IApplicationBuilder app, IWebHostEnvironment env)
        {
            if (env.IsDevelopment())
            {
                app.UseDeveloperExceptionPage();
            }
            else
            {
                app.UseExceptionHandler("/Error");
                app.UseHsts();
            }

            app.UseHttpsRedirection();
            
            app.UseCors("MyWebApiPolicy");
            app.UseStaticFiles();
            app.UseRouting();
            app.UseMvc();
            app.UseCors();
            app.UseEndpoints(endpoints=>
            {
                endpoints.MapControllers();
            });
        }
    }
}
