-- MRP master (api/MRPMaster) and the MRP consolidation report (api/MRPConsolidation).

-- ---------------------------------------------------------------------------------------------
-- MRP master
-- ---------------------------------------------------------------------------------------------

-- The rows of @typMRPMaster: the properties of Mrpmaster in declaration order.
DROP TYPE IF EXISTS dbo.typeMRPMaster CASCADE;
CREATE TYPE dbo.typeMRPMaster AS (
    itemcodewithloadday varchar,
    customername varchar,
    customercode varchar,
    poitemcode varchar,
    itemcodeforloading varchar,
    itemdescription varchar,
    revisionlevel integer,
    podeliveryqty integer,
    mrpgenerateddate timestamp,
    loadday varchar,
    createdby varchar,
    modifiedby varchar,
    createddate timestamp,
    updateddate timestamp
);

-- Every MRP master line.
CREATE OR REPLACE FUNCTION dbo.spSelectMRPMaster()
RETURNS SETOF dbo.mrpmasters LANGUAGE sql AS $$
    SELECT * FROM dbo.mrpmasters ORDER BY loadday, itemcodewithloadday;
$$;

-- Inserts the given lines (the creation date defaults to now) and returns them as stored.
CREATE OR REPLACE FUNCTION dbo.spInsertMRPMaster(typmrpmaster jsonb)
RETURNS SETOF dbo.mrpmasters LANGUAGE sql AS $$
    INSERT INTO dbo.mrpmasters (itemcodewithloadday, customername, customercode, poitemcode, itemcodeforloading,
                                itemdescription, revisionlevel, podeliveryqty, mrpgenerateddate, loadday,
                                createdby, modifiedby, createddate, updateddate)
    SELECT t.itemcodewithloadday, t.customername, t.customercode, t.poitemcode, t.itemcodeforloading,
           t.itemdescription, t.revisionlevel, t.podeliveryqty, t.mrpgenerateddate, t.loadday,
           t.createdby, t.modifiedby, coalesce(t.createddate, now()), t.updateddate
    FROM jsonb_populate_recordset(null::dbo.typeMRPMaster, typmrpmaster) t
    RETURNING *;
$$;

-- Updates the lines matched by ItemcodeWithLoadday (the row's key: item code with its load day);
-- the creation fields stay, the update date defaults to now. Returns the updated lines.
CREATE OR REPLACE FUNCTION dbo.spUpdateMRPMaster(typmrpmaster jsonb)
RETURNS SETOF dbo.mrpmasters LANGUAGE sql AS $$
    UPDATE dbo.mrpmasters m
    SET customername = t.customername, customercode = t.customercode, poitemcode = t.poitemcode,
        itemcodeforloading = t.itemcodeforloading, itemdescription = t.itemdescription,
        revisionlevel = t.revisionlevel, podeliveryqty = t.podeliveryqty, mrpgenerateddate = t.mrpgenerateddate,
        loadday = t.loadday, modifiedby = t.modifiedby, updateddate = coalesce(t.updateddate, now())
    FROM jsonb_populate_recordset(null::dbo.typeMRPMaster, typmrpmaster) t
    WHERE m.itemcodewithloadday = t.itemcodewithloadday
    RETURNING m.*;
$$;

-- Clears the MRP master (the call passes no key).
CREATE OR REPLACE FUNCTION dbo.spDeleteMRPMaster()
RETURNS void LANGUAGE sql AS $$
    DELETE FROM dbo.mrpmasters;
$$;

-- ---------------------------------------------------------------------------------------------
-- MRP consolidation
-- ---------------------------------------------------------------------------------------------

-- The load days of the MRP runs generated in a month of a year, each once.
CREATE OR REPLACE FUNCTION dbo.spSelectMRPLoaddayList(month integer, year integer)
RETURNS TABLE (loadday varchar) LANGUAGE sql AS $$
    SELECT DISTINCT m.loadday
    FROM dbo.mrpmasters m
    WHERE extract(month FROM m.mrpgenerateddate) = spSelectMRPLoaddayList.month
      AND extract(year FROM m.mrpgenerateddate) = spSelectMRPLoaddayList.year
    ORDER BY m.loadday;
$$;

-- Consolidates the MRP lines of a load day as spConsolidateReport consolidates a day's approved PO
-- lines, with the same shared functions (db/50_consolidation.sql): each line's ItemcodeforLoading
-- is exploded through AssemblyMasters with its PODeliveryQty (fnExplodeAssembly) into
-- MrpconsolidatedReports, and the section tables of the day are filled from that explosion:
-- load-day list (the MRP lines), summary, component list, raw materials, store tables 1 and 2,
-- process list and bought-out report. The controller runs it only while no MrpconsolidatedReports
-- row exists for the day; rows left in the section tables for the day are replaced.
CREATE OR REPLACE FUNCTION dbo.spMRPConsolidateReport(loadday varchar)
RETURNS void LANGUAGE plpgsql AS $$
DECLARE
    p_loadday varchar := spMRPConsolidateReport.loadday;
    v_rows jsonb;
BEGIN
    DELETE FROM dbo.mrpconsolidatedreports c WHERE c.loadday = p_loadday;
    DELETE FROM dbo.mrpconsolidatedloaddaylists c WHERE c.loadday = p_loadday;
    DELETE FROM dbo.mrpconsolidatedsummaryreports c WHERE c.loadday = p_loadday;
    DELETE FROM dbo.mrpconsolidatedprocesslists c WHERE c.loadday = p_loadday;
    DELETE FROM dbo.mrpconsolidatedcomponentlists c WHERE c.loadday = p_loadday;
    DELETE FROM dbo.mrpconsolidatedrmreports c WHERE c.loadday = p_loadday;
    DELETE FROM dbo.mrpconsolidatedstorereporttable1s c WHERE c.loadday = p_loadday;
    DELETE FROM dbo.mrpconsolidatedstorereporttable2s c WHERE c.loadday = p_loadday;
    DELETE FROM dbo.mrpconsolidatedboughtoutreports c WHERE c.loadday = p_loadday;

    SELECT jsonb_agg(e) INTO v_rows
    FROM dbo.fnExplodeAssembly((SELECT jsonb_agg(jsonb_build_object('itemcode', m.itemcodeforloading,
                                                                     'qty', m.podeliveryqty)
                                                  ORDER BY m.itemcodewithloadday)
                                FROM dbo.mrpmasters m WHERE m.loadday = p_loadday)) e;

    INSERT INTO dbo.mrpconsolidatedreports (itemcode, qty, lc1, lc2, level, prevroot, root, finalqty, loadday)
    SELECT e.itemcode, e.qty, e.lc1, e.lc2, e.level, e.prevroot, e.root, e.finalqty, p_loadday
    FROM jsonb_to_recordset(coalesce(v_rows, '[]'::jsonb))
         AS e(itemcode varchar, qty integer, lc1 integer, lc2 varchar, level integer, prevroot varchar,
              root varchar, finalqty integer);

    INSERT INTO dbo.mrpconsolidatedloaddaylists (poitemcode, itemdescription, podeliveryqty, loadday)
    SELECT m.poitemcode, m.itemdescription, m.podeliveryqty, p_loadday
    FROM dbo.mrpmasters m WHERE m.loadday = p_loadday
    ORDER BY m.itemcodewithloadday;

    INSERT INTO dbo.mrpconsolidatedsummaryreports (itemcode, description, lc1, lc2, qty, finalqty, loadday)
    SELECT s.itemcode, s.description, s.lc1, s.lc2, s.qty, s.finalqty, p_loadday
    FROM dbo.fnConsolidatedSummary(v_rows) s;

    PERFORM dbo.fnFillConsolidatedComponents('mrpconsolidated', p_loadday, v_rows);

    INSERT INTO dbo.mrpconsolidatedprocesslists (itemcode, description, lc1, lc2, finalqty, process1, process2,
        process3, process4, process5, process6, process7, process8, process9, process10, process11, process12,
        process13, process14, process15, loadday)
    SELECT c.itemcode, c.description, c.lc1, c.lc2, c.finalqty, c.process1, c.process2, c.process3, c.process4,
           c.process5, c.process6, c.process7, c.process8, c.process9, c.process10, c.process11, c.process12,
           c.process13, c.process14, c.process15, p_loadday
    FROM dbo.mrpconsolidatedcomponentlists c WHERE c.loadday = p_loadday
    ORDER BY c.componentlistidentity;

    INSERT INTO dbo.mrpconsolidatedboughtoutreports (itemcode, description, lc1, lc2, finalqty, loadday)
    SELECT b.itemcode, b.description, b.lc1, b.lc2, b.finalqty, p_loadday
    FROM dbo.fnConsolidatedBoughtOut(v_rows) b;
END;
$$;

-- The eight sections of GET api/MRPConsolidation/MRPConsolidateReport/{Paramday}: the rows that
-- spMRPConsolidateReport stored for the load day, in the order it stored them (the code reads the
-- columns by name, whatever their case).

-- The PO item lines of the MRP load day (POItemcode, ITEMDESCRIPTION, PODeliveryQty).
CREATE OR REPLACE FUNCTION dbo.spSelectMRPConsolidatedLoadDayList(loadday varchar)
RETURNS SETOF dbo.mrpconsolidatedloaddaylists LANGUAGE sql AS $$
    SELECT * FROM dbo.mrpconsolidatedloaddaylists r WHERE r.loadday = spSelectMRPConsolidatedLoadDayList.loadday ORDER BY r.loaddaylistidentity;
$$;

-- Section summary: each item of the day's explosion with its quantities.
CREATE OR REPLACE FUNCTION dbo.spSelectMRPConsolidationSummaryReport(loadday varchar)
RETURNS SETOF dbo.mrpconsolidatedsummaryreports LANGUAGE sql AS $$
    SELECT * FROM dbo.mrpconsolidatedsummaryreports r WHERE r.loadday = spSelectMRPConsolidationSummaryReport.loadday ORDER BY r.summaryreportidentity;
$$;

-- Section process-list.
CREATE OR REPLACE FUNCTION dbo.spSelectMRPProcessList(loadday varchar)
RETURNS SETOF dbo.mrpconsolidatedprocesslists LANGUAGE sql AS $$
    SELECT * FROM dbo.mrpconsolidatedprocesslists r WHERE r.loadday = spSelectMRPProcessList.loadday ORDER BY r.processlistidentity;
$$;

-- Section component-list.
CREATE OR REPLACE FUNCTION dbo.spSelectMRPComponentList(loadday varchar)
RETURNS SETOF dbo.mrpconsolidatedcomponentlists LANGUAGE sql AS $$
    SELECT * FROM dbo.mrpconsolidatedcomponentlists r WHERE r.loadday = spSelectMRPComponentList.loadday ORDER BY r.componentlistidentity;
$$;

-- Section raw-materials.
CREATE OR REPLACE FUNCTION dbo.spSelectMRPRMConsolidationReport(loadday varchar)
RETURNS SETOF dbo.mrpconsolidatedrmreports LANGUAGE sql AS $$
    SELECT * FROM dbo.mrpconsolidatedrmreports r WHERE r.loadday = spSelectMRPRMConsolidationReport.loadday ORDER BY r.rmreportidentity;
$$;

-- Section store-table-1 (sheets).
CREATE OR REPLACE FUNCTION dbo.spSelectMRPStoreReportTable1(loadday varchar)
RETURNS SETOF dbo.mrpconsolidatedstorereporttable1s LANGUAGE sql AS $$
    SELECT * FROM dbo.mrpconsolidatedstorereporttable1s r WHERE r.loadday = spSelectMRPStoreReportTable1.loadday ORDER BY r.storereporttable1identity;
$$;

-- Section store-table-2 (lengths).
CREATE OR REPLACE FUNCTION dbo.spSelectMRPStoreReportTable2(loadday varchar)
RETURNS SETOF dbo.mrpconsolidatedstorereporttable2s LANGUAGE sql AS $$
    SELECT * FROM dbo.mrpconsolidatedstorereporttable2s r WHERE r.loadday = spSelectMRPStoreReportTable2.loadday ORDER BY r.storereporttable2identity;
$$;

-- Section bought-out-report.
CREATE OR REPLACE FUNCTION dbo.spSelectMRPBoughtOutReport(loadday varchar)
RETURNS SETOF dbo.mrpconsolidatedboughtoutreports LANGUAGE sql AS $$
    SELECT * FROM dbo.mrpconsolidatedboughtoutreports r WHERE r.loadday = spSelectMRPBoughtOutReport.loadday ORDER BY r.boughtoutreportidentity;
$$;
