using Microsoft.EntityFrameworkCore;

#nullable disable

namespace Industries_WebApi.Models
{
    public partial class IndustriesDBContext : DbContext
    {
        /// <summary>
        /// Parameterless constructor leaves the options unset, so OnConfiguring supplies the local
        /// SQL Server Express connection; a context built this way never uses the host's configured
        /// connection.
        /// </summary>
        public IndustriesDBContext()
        {
        }

        /// <summary>
        /// Constructor used when options are supplied, typically through dependency injection; with
        /// a provider already set here, OnConfiguring skips its fallback.
        /// </summary>
        public IndustriesDBContext(DbContextOptions<IndustriesDBContext> options)
            : base(options)
        {
        }

        /// <summary>
        /// Each DbSet maps one table; the sets are virtual so a derived context or test double can
        /// override them.
        /// </summary>
        public virtual DbSet<AssemblyMaster> AssemblyMasters { get; set; }
        /// <summary>
        /// Master tables are paired with a matching History table, and both sets must be kept when
        /// a master entity is added or renamed.
        /// </summary>
        public virtual DbSet<AssemblyMasterHistory> AssemblyMasterHistories { get; set; }
        public virtual DbSet<ComponentMaster> ComponentMasters { get; set; }
        public virtual DbSet<ComponentMasterHistory> ComponentMasterHistories { get; set; }
        public virtual DbSet<ConsolidatedBoughtOutReport> ConsolidatedBoughtOutReports { get; set; }
        public virtual DbSet<ConsolidatedComponentList> ConsolidatedComponentLists { get; set; }
        public virtual DbSet<ConsolidatedDummyPoadjust> ConsolidatedDummyPoadjusts { get; set; }
        public virtual DbSet<ConsolidatedLoadDayList> ConsolidatedLoadDayLists { get; set; }
        public virtual DbSet<ConsolidatedProcessList> ConsolidatedProcessLists { get; set; }
        public virtual DbSet<ConsolidatedReport> ConsolidatedReports { get; set; }
        public virtual DbSet<ConsolidatedRmreport> ConsolidatedRmreports { get; set; }
        public virtual DbSet<ConsolidatedStoreReportTable1> ConsolidatedStoreReportTable1s { get; set; }
        public virtual DbSet<ConsolidatedStoreReportTable2> ConsolidatedStoreReportTable2s { get; set; }
        public virtual DbSet<ConsolidatedSummaryReport> ConsolidatedSummaryReports { get; set; }
        public virtual DbSet<CtqcheckList> CtqcheckLists { get; set; }
        public virtual DbSet<Ctqmaster> Ctqmasters { get; set; }
        public virtual DbSet<CtqmasterHistory> CtqmasterHistories { get; set; }
        public virtual DbSet<Ctqmastergiven> Ctqmastergivens { get; set; }
        public virtual DbSet<CustomerMaster> CustomerMasters { get; set; }
        public virtual DbSet<CustomerMasterHistory> CustomerMasterHistories { get; set; }
        public virtual DbSet<DummyMaster> DummyMasters { get; set; }
        public virtual DbSet<DummyMasterHistory> DummyMasterHistories { get; set; }
        public virtual DbSet<IndividualBatch> IndividualBatches { get; set; }
        public virtual DbSet<IndividualBatchHistory> IndividualBatchHistories { get; set; }
        public virtual DbSet<ItemMaster> ItemMasters { get; set; }
        public virtual DbSet<ItemMasterHistory> ItemMasterHistories { get; set; }
        public virtual DbSet<ItemMasterRm> ItemMasterRms { get; set; }
        public virtual DbSet<ItemMasterRmhistory> ItemMasterRmhistories { get; set; }
        public virtual DbSet<LoginForm> LoginForms { get; set; }
        public virtual DbSet<LoginMaster> LoginMasters { get; set; }
        public virtual DbSet<MissingItemcodeinAssemblyMaster> MissingItemcodeinAssemblyMasters { get; set; }
        public virtual DbSet<MissingItemcodeinComponentMaster> MissingItemcodeinComponentMasters { get; set; }
        /// <summary>
        /// The Mrp-prefixed report sets parallel the Consolidated report sets one for one, so a
        /// change to one report shape usually needs the matching change on its counterpart.
        /// </summary>
        public virtual DbSet<MrpconsolidatedBoughtOutReport> MrpconsolidatedBoughtOutReports { get; set; }
        public virtual DbSet<MrpconsolidatedComponentList> MrpconsolidatedComponentLists { get; set; }
        public virtual DbSet<MrpconsolidatedLoadDayList> MrpconsolidatedLoadDayLists { get; set; }
        public virtual DbSet<MrpconsolidatedProcessList> MrpconsolidatedProcessLists { get; set; }
        public virtual DbSet<MrpconsolidatedReport> MrpconsolidatedReports { get; set; }
        public virtual DbSet<MrpconsolidatedRmreport> MrpconsolidatedRmreports { get; set; }
        public virtual DbSet<MrpconsolidatedStoreReportTable1> MrpconsolidatedStoreReportTable1s { get; set; }
        public virtual DbSet<MrpconsolidatedStoreReportTable2> MrpconsolidatedStoreReportTable2s { get; set; }
        public virtual DbSet<MrpconsolidatedSummaryReport> MrpconsolidatedSummaryReports { get; set; }
        public virtual DbSet<Mrpmaster> Mrpmasters { get; set; }
        public virtual DbSet<NestingMaster> NestingMasters { get; set; }
        public virtual DbSet<NestingMasterHistory> NestingMasterHistories { get; set; }
        public virtual DbSet<OpenPomaster> OpenPomasters { get; set; }
        public virtual DbSet<OpenPomasterHistory> OpenPomasterHistories { get; set; }
        public virtual DbSet<PoitemCodeMatch> PoitemCodeMatches { get; set; }
        public virtual DbSet<PoitemCodeMatchHistory> PoitemCodeMatchHistories { get; set; }
        public virtual DbSet<Pomaster> Pomasters { get; set; }
        public virtual DbSet<PomasterHistory> PomasterHistories { get; set; }
        public virtual DbSet<PriceMaster> PriceMasters { get; set; }
        public virtual DbSet<PriceMasterHistory> PriceMasterHistories { get; set; }
        public virtual DbSet<SacconsolidatedReport> SacconsolidatedReports { get; set; }
        public virtual DbSet<ScannedCtqrecordsProduction> ScannedCtqrecordsProductions { get; set; }
        public virtual DbSet<ScannedCtqrecordsQuality> ScannedCtqrecordsQualities { get; set; }
        public virtual DbSet<ScannedPhysicalQtyAcceptanceProduction> ScannedPhysicalQtyAcceptanceProductions { get; set; }
        public virtual DbSet<ScannedPhysicalQtyAcceptanceQuality> ScannedPhysicalQtyAcceptanceQualities { get; set; }
        public virtual DbSet<ScannedRecord> ScannedRecords { get; set; }
        public virtual DbSet<TableMaster> TableMasters { get; set; }
        public virtual DbSet<TableMasterHistory> TableMasterHistories { get; set; }
        public virtual DbSet<TrackreportList> TrackreportLists { get; set; }

        /// <summary>
        /// Runs on every context instance, after any options passed to the constructor have been
        /// applied.
        /// </summary>
        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // The fallback applies only when no provider was configured earlier, so injected
            // options always take precedence over the hard-coded connection.
            if (!optionsBuilder.IsConfigured)
            {
                // Fallback to the local SQL Server Express instance using Windows authentication,
                // so the process account needs access to the IndustriesDB database. The doubled
                // backslash in the C# string yields a single one in the server name.
                optionsBuilder.UseSqlServer("Server=.\\sqlexpress;Database=IndustriesDB;Trusted_Connection=True;");
            }
        }
    }
}
