/*
 * Entity Framework Core context for a SQL Server database, exposing sets for master tables, their
 * history tables, consolidated report tables and several result-only shapes. A host can pass
 * options through the constructor; otherwise OnConfiguring supplies a fallback connection.
 * OnModelCreating gives a primary key to a handful of masters so EF can track and save them, and
 * marks every other entity keyless, so it can be read through EF but not saved. Result-only shapes
 * are unmapped from any table, have some columns renamed, and are trimmed through IgnoreAllBut so
 * that their mapped properties match the columns their SQL returns.
 */
using Microsoft.EntityFrameworkCore;

#nullable disable

namespace Industries_WebApi.Models
{
    public partial class IndustriesDBContext : DbContext
    {
        /// <summary>
        /// Used when no options are given; IsConfigured is then false, so OnConfiguring supplies
        /// the provider and connection.
        /// </summary>
        public IndustriesDBContext()
        {
        }

        /// <summary>
        /// Used when a host builds the options. If those options already set a provider,
        /// OnConfiguring leaves them untouched.
        /// </summary>
        public IndustriesDBContext(DbContextOptions<IndustriesDBContext> options)
            : base(options)
        {
        }

        /// <summary>
        /// Each DbSet maps one table, except the keyless result sets set up with ToView(null), which
        /// only FromSqlRaw fills; the sets are virtual so a derived context or test double can
        /// override them.
        /// </summary>
        public virtual DbSet<AssemblyMaster> AssemblyMasters { get; set; }
        /// <summary>
        /// Most master tables are paired with a matching History table, and both sets must be kept when
        /// a master entity is added or renamed.
        /// </summary>
        public virtual DbSet<AssemblyMasterHistory> AssemblyMasterHistories { get; set; }
        public virtual DbSet<ComponentMaster> ComponentMasters { get; set; }
        public virtual DbSet<ComponentMasterHistory> ComponentMasterHistories { get; set; }
        /// <summary>
        /// The Consolidated report sets are all keyless in OnModelCreating, so EF never tracks
        /// their rows and SaveChanges cannot insert, update or delete them.
        /// </summary>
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
        /// <summary>
        /// Both login sets are keyless, so they can be queried but not changed through SaveChanges.
        /// </summary>
        public virtual DbSet<LoginForm> LoginForms { get; set; }
        public virtual DbSet<LoginMaster> LoginMasters { get; set; }
        public virtual DbSet<MissingItemcodeinAssemblyMaster> MissingItemcodeinAssemblyMasters { get; set; }
        public virtual DbSet<MissingItemcodeinComponentMaster> MissingItemcodeinComponentMasters { get; set; }
        /// <summary>
        /// The Mrp-prefixed report sets mostly parallel the Consolidated report sets, so a change to
        /// one report shape usually needs the matching change on its counterpart.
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
        /// <summary>
        /// Unlike the masters declared earlier in this list, Mrpmaster and every master after it
        /// get no key in OnModelCreating, so they too are read-only through EF.
        /// </summary>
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
        /// MissingItemcode is a result-only shape with no table, separate from the two table-mapped
        /// MissingItemcodein sets above.
        /// </summary>
        public virtual DbSet<MissingItemcode> MissingItemcode { get; set; }
        /// <summary>
        /// Both NestingItemCodeList sets share one entity type and therefore one mapping. Whichever
        /// set a FromSqlRaw call goes through, its SQL must return the same columns, and that list
        /// excludes FinalQty.
        /// </summary>
        public virtual DbSet<NestingItemCodeList> NestingItemCodeListForInsert { get; set; }
        public virtual DbSet<NestingItemCodeList> NestingItemCodeListForUpdate { get; set; }
        public virtual DbSet<NestingPrintDetails> NestingPrintDetails { get; set; }
        public virtual DbSet<OtherthanLaserList> OtherthanLaserList { get; set; }
        /// <summary>
        /// The set's name and its type differ, since the type is NestingItemcodeDetails and not
        /// NestingItemCodeList, so check the generic argument before changing either mapping.
        /// </summary>
        public virtual DbSet<NestingItemcodeDetails> NestingItemcodeList { get; set; }
        public virtual DbSet<ScannedCTQDetails> ScannedCTQDetails { get; set; }
        /// <summary>
        /// Trackreport is result-only and maps one property, while TrackreportList above is a
        /// keyless table-mapped set.
        /// </summary>
        public virtual DbSet<Trackreport> Trackreport { get; set; }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // IsConfigured is true when constructor options already chose a provider, so the
            // hard-coded connection below is only a fallback.
            if (!optionsBuilder.IsConfigured)
            {
                // Trusted_Connection makes SQL Server authenticate with the Windows identity of
                // the running process, so no user name or password is sent.
                optionsBuilder.UseSqlServer("Server=.\\sqlexpress;Database=IndustriesDB;Trusted_Connection=True;");
            }
        }

        /// <summary>
        /// The model's shape: the rows are written by the stored procedures, so most entities are
        /// read-only and keyless.
        /// </summary>
        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            // A key lets EF track an AssemblyMaster row and save changes to it. Attaching two
            // instances with the same AssemblyIdentity in one context throws.
            modelBuilder.Entity<AssemblyMaster>().HasKey(e => e.AssemblyIdentity);
            modelBuilder.Entity<AssemblyMasterHistory>().HasNoKey();
            // Each keyed master has its own key. A code can therefore appear once in
            // ComponentMaster and once again in ItemMaster or ItemMasterRm without any clash.
            modelBuilder.Entity<ComponentMaster>().HasKey(e => e.ItemCode);
            modelBuilder.Entity<ComponentMasterHistory>().HasNoKey();
            modelBuilder.Entity<ConsolidatedBoughtOutReport>().HasNoKey();
            modelBuilder.Entity<ConsolidatedComponentList>().HasNoKey();
            modelBuilder.Entity<ConsolidatedDummyPoadjust>().HasNoKey();
            modelBuilder.Entity<ConsolidatedLoadDayList>().HasNoKey();
            modelBuilder.Entity<ConsolidatedProcessList>().HasNoKey();
            modelBuilder.Entity<ConsolidatedReport>().HasNoKey();
            modelBuilder.Entity<ConsolidatedRmreport>().HasNoKey();
            modelBuilder.Entity<ConsolidatedStoreReportTable1>().HasNoKey();
            modelBuilder.Entity<ConsolidatedStoreReportTable2>().HasNoKey();
            modelBuilder.Entity<ConsolidatedSummaryReport>().HasNoKey();
            modelBuilder.Entity<CtqcheckList>().HasNoKey();
            // Ctqmaster and DummyMaster are keyed on single combined columns, so those values
            // alone must be unique per row.
            modelBuilder.Entity<Ctqmaster>().HasKey(e => e.ItemcodeWithProcess);
            modelBuilder.Entity<CtqmasterHistory>().HasNoKey();
            modelBuilder.Entity<Ctqmastergiven>().HasNoKey();
            modelBuilder.Entity<CustomerMaster>().HasKey(e => e.NewCustomerCode);
            modelBuilder.Entity<CustomerMasterHistory>().HasNoKey();
            modelBuilder.Entity<DummyMaster>().HasKey(e => e.LoaddaywithItemcode);
            modelBuilder.Entity<DummyMasterHistory>().HasNoKey();
            modelBuilder.Entity<IndividualBatch>().HasKey(e => e.Partnumber);
            modelBuilder.Entity<IndividualBatchHistory>().HasNoKey();
            modelBuilder.Entity<ItemMaster>().HasKey(e => e.Itemcode);
            modelBuilder.Entity<ItemMasterHistory>().HasNoKey();
            modelBuilder.Entity<ItemMasterRm>().HasKey(e => e.Itemcode);
            modelBuilder.Entity<ItemMasterRmhistory>().HasNoKey();
            modelBuilder.Entity<LoginForm>().HasNoKey();
            modelBuilder.Entity<LoginMaster>().HasNoKey();
            // The entity's Itemcode property reads the database column named sno, so queries and
            // SQL against this table must use that column name.
            modelBuilder.Entity<MissingItemcodeinAssemblyMaster>(entity =>
            {
                entity.HasNoKey();
                entity.Property(e => e.Itemcode).HasColumnName("sno");
            });
            // This entity applies the same remapping of Itemcode onto the sno column as the
            // assembly variant above.
            modelBuilder.Entity<MissingItemcodeinComponentMaster>(entity =>
            {
                entity.HasNoKey();
                entity.Property(e => e.Itemcode).HasColumnName("sno");
            });
            modelBuilder.Entity<MrpconsolidatedBoughtOutReport>().HasNoKey();
            modelBuilder.Entity<MrpconsolidatedComponentList>().HasNoKey();
            modelBuilder.Entity<MrpconsolidatedLoadDayList>().HasNoKey();
            modelBuilder.Entity<MrpconsolidatedProcessList>().HasNoKey();
            modelBuilder.Entity<MrpconsolidatedReport>().HasNoKey();
            modelBuilder.Entity<MrpconsolidatedRmreport>().HasNoKey();
            modelBuilder.Entity<MrpconsolidatedStoreReportTable1>().HasNoKey();
            modelBuilder.Entity<MrpconsolidatedStoreReportTable2>().HasNoKey();
            modelBuilder.Entity<MrpconsolidatedSummaryReport>().HasNoKey();
            // From here to the end of the plain HasNoKey calls, every entity stays mapped to its
            // table but is untracked. Changes to these rows cannot go through SaveChanges.
            modelBuilder.Entity<Mrpmaster>().HasNoKey();
            modelBuilder.Entity<NestingMaster>().HasNoKey();
            modelBuilder.Entity<NestingMasterHistory>().HasNoKey();
            modelBuilder.Entity<OpenPomaster>().HasNoKey();
            modelBuilder.Entity<OpenPomasterHistory>().HasNoKey();
            modelBuilder.Entity<PoitemCodeMatch>().HasNoKey();
            modelBuilder.Entity<PoitemCodeMatchHistory>().HasNoKey();
            modelBuilder.Entity<Pomaster>().HasNoKey();
            modelBuilder.Entity<PomasterHistory>().HasNoKey();
            modelBuilder.Entity<PriceMaster>().HasNoKey();
            modelBuilder.Entity<PriceMasterHistory>().HasNoKey();
            modelBuilder.Entity<SacconsolidatedReport>().HasNoKey();
            modelBuilder.Entity<ScannedCtqrecordsProduction>().HasNoKey();
            modelBuilder.Entity<ScannedCtqrecordsQuality>().HasNoKey();
            modelBuilder.Entity<ScannedPhysicalQtyAcceptanceProduction>().HasNoKey();
            modelBuilder.Entity<ScannedPhysicalQtyAcceptanceQuality>().HasNoKey();
            modelBuilder.Entity<ScannedRecord>().HasNoKey();
            modelBuilder.Entity<TableMaster>().HasNoKey();
            modelBuilder.Entity<TableMasterHistory>().HasNoKey();
            modelBuilder.Entity<TrackreportList>().HasNoKey();
            // ToView(null) leaves the entity with no table or view, so migrations create nothing
            // for it and rows arrive only through FromSqlRaw.
            modelBuilder.Entity<MissingItemcode>().HasNoKey().ToView(null);
            modelBuilder.Entity<NestingItemCodeList>(entity =>
            {
                entity.HasNoKey().ToView(null);
                // FromSqlRaw throws when a mapped property has no matching column in the result.
                // Ignoring FinalQty lets the SQL omit that column.
                entity.Ignore(e => e.FinalQty);
            });
            modelBuilder.Entity<NestingPrintDetails>(entity =>
            {
                entity.HasNoKey().ToView(null);
                // FromSqlRaw matches columns by name, so the SQL must return nestnum and rmcode
                // rather than the property names.
                entity.Property(e => e.Nestingno).HasColumnName("nestnum");
                entity.Property(e => e.MtrialCode).HasColumnName("rmcode");
                // IgnoreAllBut takes CLR property names, not column names, which is why Nestingno
                // and MtrialCode appear here instead of nestnum and rmcode. A misspelt or wrongly
                // cased name is matched by nothing, so that property is silently ignored and its
                // column is dropped from the mapping.
                IgnoreAllBut(entity, "CustomerCode", "LoadingDDay", "Nestingno", "Itemcode", "Pattern", "RMSize", "MtrialCode", "Nesting", "Heat_batch", "PrintNum", "StartDt");
            });
            modelBuilder.Entity<OtherthanLaserList>(entity =>
            {
                entity.HasNoKey().ToView(null);
                // Only Itemcode stays mapped, so the query behind this set only has to return that
                // one column.
                IgnoreAllBut(entity, "Itemcode");
            });
            modelBuilder.Entity<NestingItemcodeDetails>(entity =>
            {
                entity.HasNoKey().ToView(null);
                // Qty is excluded, so the SQL feeding this shape does not need to return a Qty
                // column.
                entity.Ignore(e => e.Qty);
            });
            modelBuilder.Entity<ScannedCTQDetails>(entity =>
            {
                entity.HasNoKey().ToView(null);
                // Only Apay stays mapped, so the SQL feeding ScannedCTQDetails has to return that
                // single column.
                IgnoreAllBut(entity, "Apay");
            });
            modelBuilder.Entity<Trackreport>(entity =>
            {
                entity.HasNoKey().ToView(null);
                // TotalAllowedLocations is the only mapped property, so the SQL behind Trackreport
                // only has to return that column.
                IgnoreAllBut(entity, "TotalAllowedLocations");
            });
        }

        /// <summary>
        /// For an entity that only FromSqlRaw fills: the properties no query of it returns are not
        /// mapped.
        /// </summary>
        private static void IgnoreAllBut<T>(Microsoft.EntityFrameworkCore.Metadata.Builders.EntityTypeBuilder<T> entity, params string[] returned) where T : class
        {
            // GetProperties with no arguments returns the public properties of T, including
            // inherited ones, and only those are candidates for Ignore.
            foreach (var property in typeof(T).GetProperties())
            {
                // Array.IndexOf uses ordinal, case-sensitive string equality and returns -1 when
                // the name is absent. For OtherthanLaserList, "Itemcode" sits at index 0 and is
                // kept, while any other property gets -1 and is ignored. An empty list ignores
                // every property.
                if (System.Array.IndexOf(returned, property.Name) < 0)
                {
                    // Ignoring by name removes the property from the model, so EF neither expects
                    // its column in FromSqlRaw results nor fills it.
                    entity.Ignore(property.Name);
                }
            }
        }
    }
}
