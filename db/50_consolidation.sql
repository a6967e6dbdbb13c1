-- Consolidation reports: PO (spConsolidateReport), dummy PO (spDummyConsolidateReport) and SAC
-- (spSAConsolidateReport), the load-day lists, and the shared explosion the MRP consolidation
-- reuses.

-- The explosion of items through AssemblyMasters (AssemblyNumber = parent, Itemcode = child,
-- Qty = quantity of the child per one parent).
-- p_roots: a jsonb array of {"itemcode": …, "qty": …, "ref": …}, one per root (a PO line, an MRP
-- line, …); ref is handed through untouched (the PO number for the PO consolidation).
-- One row per item in each root's tree: the root itself at level 0 (qty = finalqty = the root's
-- qty, prevroot NULL), then each child one level below its parent with prevroot = the parent,
-- qty = AssemblyMasters.Qty and finalqty = the parent's finalqty * qty.
-- description: the child's ItemcodeDescription, or for the root its AssemblyDescription (its
-- ComponentMaster description when it is no assembly); lc1/lc2: the item's level codes
-- (Ctqmastergivens.Levelcode1/Levelcode2).
CREATE OR REPLACE FUNCTION dbo.fnExplodeAssembly(p_roots jsonb)
RETURNS TABLE (ref varchar, root varchar, prevroot varchar, itemcode varchar, description varchar,
               level integer, qty integer, finalqty integer, lc1 integer, lc2 varchar)
LANGUAGE sql STABLE AS $$
    WITH RECURSIVE tree AS (
        SELECT r.ref, r.itemcode AS root, NULL::varchar AS prevroot, r.itemcode,
               coalesce((SELECT a.assemblydescription FROM dbo.assemblymasters a
                          WHERE a.assemblynumber = r.itemcode ORDER BY a.assemblyidentity LIMIT 1),
                        (SELECT c.description FROM dbo.componentmasters c
                          WHERE c.itemcode = r.itemcode LIMIT 1)) AS description,
               0 AS level, r.qty, r.qty AS finalqty
        FROM jsonb_to_recordset(coalesce(p_roots, '[]'::jsonb)) AS r(itemcode varchar, qty integer, ref varchar)
        UNION ALL
        SELECT t.ref, t.root, t.itemcode, a.itemcode, a.itemcodedescription,
               t.level + 1, a.qty, t.finalqty * a.qty
        FROM tree t JOIN dbo.assemblymasters a ON a.assemblynumber = t.itemcode
    )
    SELECT t.ref, t.root, t.prevroot, t.itemcode, t.description, t.level, t.qty, t.finalqty,
           g.levelcode1, g.levelcode2
    FROM tree t
    LEFT JOIN LATERAL (SELECT q.levelcode1, q.levelcode2 FROM dbo.ctqmastergivens q
                        WHERE q.itemcode = t.itemcode LIMIT 1) g ON true
$$;

-- A size held as text, as a number (NULL when blank or not a number).
CREATE OR REPLACE FUNCTION dbo.fnSizeNumber(p_size varchar)
RETURNS numeric LANGUAGE sql IMMUTABLE AS $$
    SELECT CASE WHEN p_size ~ '^\s*[0-9]+(\.[0-9]+)?\s*$' THEN trim(p_size)::numeric END
$$;

-- The report sections computed from an exploded set. p_rows: a jsonb array of fnExplodeAssembly's
-- rows (SELECT jsonb_agg(e) FROM dbo.fnExplodeAssembly(…) e); each caller inserts the rows into
-- its own tables with its own load day.

-- Summary: one row per item of the explosion, Qty and FinalQty summed over its occurrences (the
-- item's description is the same in every occurrence unless the masters differ; min() takes one).
CREATE OR REPLACE FUNCTION dbo.fnConsolidatedSummary(p_rows jsonb)
RETURNS TABLE (itemcode varchar, description varchar, lc1 integer, lc2 varchar, qty integer, finalqty integer)
LANGUAGE sql STABLE AS $$
    SELECT e.itemcode, min(e.description), e.lc1, e.lc2, sum(e.qty)::int, sum(e.finalqty)::int
    FROM jsonb_to_recordset(coalesce(p_rows, '[]'::jsonb))
         AS e(itemcode varchar, description varchar, lc1 integer, lc2 varchar, qty integer, finalqty integer)
    GROUP BY e.itemcode, e.lc1, e.lc2
    ORDER BY e.itemcode
$$;

-- Component list: one row per item of the explosion that ComponentMaster holds, with its
-- raw material, sizes and remarks from ComponentMaster, its FinalQty summed, and its process
-- steps from Ctqmastergivens (the finish and coating columns have no master and stay NULL).
-- The process list is the same rows without raw material, sizes and finish.
CREATE OR REPLACE FUNCTION dbo.fnConsolidatedComponents(p_rows jsonb)
RETURNS TABLE (itemcode varchar, description varchar, rmcode varchar, rmdescription varchar,
               lc1 integer, lc2 varchar, size1 varchar, size2 varchar, size3 varchar, finalqty integer,
               process1 varchar, process2 varchar, process3 varchar, process4 varchar, process5 varchar,
               process6 varchar, process7 varchar, process8 varchar, process9 varchar, process10 varchar,
               process11 varchar, process12 varchar, process13 varchar, process14 varchar, process15 varchar,
               remarks varchar)
LANGUAGE sql STABLE AS $$
    SELECT s.itemcode, c.description, c.rmcode, c.rmdescription, s.lc1, s.lc2, c.size1, c.size2, c.size3,
           s.finalqty, g.process1, g.process2, g.process3, g.process4, g.process5, g.process6, g.process7,
           g.process8, g.process9, g.process10, g.process11, g.process12, g.process13, g.process14,
           g.process15, c.remarks
    FROM (SELECT e.itemcode, e.lc1, e.lc2, sum(e.finalqty)::int AS finalqty
          FROM jsonb_to_recordset(coalesce(p_rows, '[]'::jsonb))
               AS e(itemcode varchar, lc1 integer, lc2 varchar, finalqty integer)
          GROUP BY e.itemcode, e.lc1, e.lc2) s
    JOIN LATERAL (SELECT * FROM dbo.componentmasters m WHERE m.itemcode = s.itemcode LIMIT 1) c ON true
    LEFT JOIN LATERAL (SELECT * FROM dbo.ctqmastergivens q WHERE q.itemcode = s.itemcode LIMIT 1) g ON true
    ORDER BY s.itemcode
$$;

-- Bought-out report: the items of the explosion that are neither a component (ComponentMaster)
-- nor an assembly (AssemblyMaster's AssemblyNumber), FinalQty summed.
CREATE OR REPLACE FUNCTION dbo.fnConsolidatedBoughtOut(p_rows jsonb)
RETURNS TABLE (itemcode varchar, description varchar, lc1 integer, lc2 varchar, finalqty integer)
LANGUAGE sql STABLE AS $$
    SELECT e.itemcode, min(e.description), e.lc1, e.lc2, sum(e.finalqty)::int
    FROM jsonb_to_recordset(coalesce(p_rows, '[]'::jsonb))
         AS e(itemcode varchar, description varchar, lc1 integer, lc2 varchar, finalqty integer)
    WHERE NOT EXISTS (SELECT 1 FROM dbo.componentmasters c WHERE c.itemcode = e.itemcode)
      AND NOT EXISTS (SELECT 1 FROM dbo.assemblymasters a WHERE a.assemblynumber = e.itemcode)
    GROUP BY e.itemcode, e.lc1, e.lc2
    ORDER BY e.itemcode
$$;

-- Raw-material report: one row per component row (p_components: a jsonb array of component-list
-- rows: itemcode, rmcode, rmdescription, size1..3, finalqty). A part with three sizes is cut from
-- sheet (table 1: Size2 x Size3 per piece), one with no Size3 from length (table 2: Size2 per
-- piece). ScrapPercent is TableMaster's for that table; AddPercent = Table1OrTable2 * ScrapPercent
-- / 100; Total = Table1OrTable2 + AddPercent; TotalwithQty = Total * Qty (Qty = FinalQty). The raw
-- material's own sizes (RMS2, RMS3) are those of its code in ComponentMaster. Table 1: sheets
-- required = TotalwithQty / (RMS2 x RMS3), SUOM 'SHEETS'; table 2: InMetres = TotalwithQty / 1000
-- = the length required, SUOM 'METRES'.
CREATE OR REPLACE FUNCTION dbo.fnConsolidatedRm(p_components jsonb)
RETURNS TABLE (rmcode varchar, rmdescription varchar, size1 varchar, size2 varchar, size3 varchar,
               tables integer, scrappercent integer, qty integer, suom varchar, table1ortable2 numeric,
               addpercent numeric, total numeric, totalwithqty numeric, rms2 varchar, rms3 varchar,
               inmetres numeric, numberofsheetsorlengthrequired numeric, itemcode varchar)
LANGUAGE sql STABLE AS $$
    WITH c AS (
        SELECT x.*, CASE WHEN dbo.fnSizeNumber(x.size3) IS NOT NULL THEN 1 ELSE 2 END AS tables
        FROM jsonb_to_recordset(coalesce(p_components, '[]'::jsonb))
             AS x(itemcode varchar, rmcode varchar, rmdescription varchar, size1 varchar, size2 varchar,
                  size3 varchar, finalqty integer)
    ), t AS (
        SELECT c.*, tm.scrappercent, rm.size2 AS rms2, rm.size3 AS rms3,
               CASE c.tables WHEN 1 THEN dbo.fnSizeNumber(c.size2) * dbo.fnSizeNumber(c.size3)
                             ELSE dbo.fnSizeNumber(c.size2) END AS table1ortable2
        FROM c
        LEFT JOIN dbo.tablemasters tm ON tm.tabletype = c.tables
        LEFT JOIN LATERAL (SELECT m.size2, m.size3 FROM dbo.componentmasters m
                            WHERE m.itemcode = c.rmcode LIMIT 1) rm ON true
    ), a AS (
        SELECT t.*, t.table1ortable2 * t.scrappercent / 100 AS addpercent FROM t
    ), w AS (
        SELECT a.*, a.table1ortable2 + a.addpercent AS total,
               (a.table1ortable2 + a.addpercent) * a.finalqty AS totalwithqty FROM a
    )
    SELECT w.rmcode, w.rmdescription, w.size1, w.size2, w.size3, w.tables, w.scrappercent, w.finalqty,
           CASE w.tables WHEN 1 THEN 'SHEETS' ELSE 'METRES' END::varchar,
           w.table1ortable2, w.addpercent, w.total, w.totalwithqty, w.rms2, w.rms3,
           CASE w.tables WHEN 2 THEN w.totalwithqty / 1000 END,
           CASE w.tables WHEN 1 THEN w.totalwithqty / nullif(dbo.fnSizeNumber(w.rms2) * dbo.fnSizeNumber(w.rms3), 0)
                         ELSE w.totalwithqty / 1000 END,
           w.itemcode
    FROM w
    ORDER BY w.rmcode, w.itemcode
$$;

-- Store tables: the raw-material rows (p_rm: a jsonb array of fnConsolidatedRm rows) summed per
-- raw material, with the raw material's own sizes (size1, RMS2, RMS3 as in ComponentMaster).
-- Table 1 (sheets): NumberOfSheetsRequiredinNumbers = the sum of sheets required; table 2
-- (lengths): LengthRequiredinMetre = the sum of InMetres. Sheets per nesting, sheets issued and
-- remarks are the store's to enter and start NULL.
CREATE OR REPLACE FUNCTION dbo.fnConsolidatedStore(p_rm jsonb)
RETURNS TABLE (rmcode varchar, rmdescription varchar, size1 varchar, size2 varchar, size3 varchar,
               tables integer, numberofsheetsrequiredinnumbers numeric, lengthrequiredinmetre numeric)
LANGUAGE sql STABLE AS $$
    SELECT r.rmcode, r.rmdescription,
           (SELECT m.size1 FROM dbo.componentmasters m WHERE m.itemcode = r.rmcode LIMIT 1),
           r.rms2, r.rms3, r.tables,
           CASE r.tables WHEN 1 THEN sum(r.numberofsheetsorlengthrequired) END,
           CASE r.tables WHEN 2 THEN sum(r.inmetres) END
    FROM jsonb_to_recordset(coalesce(p_rm, '[]'::jsonb))
         AS r(rmcode varchar, rmdescription varchar, rms2 varchar, rms3 varchar, tables integer,
              inmetres numeric, numberofsheetsorlengthrequired numeric)
    GROUP BY r.rmcode, r.rmdescription, r.rms2, r.rms3, r.tables
    ORDER BY r.rmcode
$$;

-- The component-derived tables of a load day from an exploded set: component list, raw-material
-- report and the two store tables. The PO, dummy and MRP consolidations share the rule; p_prefix
-- names their tables ('consolidated' or 'mrpconsolidated').
CREATE OR REPLACE FUNCTION dbo.fnFillConsolidatedComponents(p_prefix text, p_loadday varchar, p_rows jsonb)
RETURNS void LANGUAGE plpgsql AS $$
BEGIN
    EXECUTE format('INSERT INTO dbo.%I (itemcode, description, rmcode, rmdescription, lc1, lc2,
        size1, size2, size3, finalqty, process1, process2, process3, process4, process5, process6,
        process7, process8, process9, process10, process11, process12, process13, process14, process15,
        remarks, loadday)
    SELECT c.itemcode, c.description, c.rmcode, c.rmdescription, c.lc1, c.lc2, c.size1, c.size2, c.size3,
           c.finalqty, c.process1, c.process2, c.process3, c.process4, c.process5, c.process6, c.process7,
           c.process8, c.process9, c.process10, c.process11, c.process12, c.process13, c.process14,
           c.process15, c.remarks, $1
    FROM dbo.fnConsolidatedComponents($2) c', p_prefix || 'componentlists') USING p_loadday, p_rows;

    EXECUTE format('INSERT INTO dbo.%I (rmcode, rmdescription, size1, size2, size3, tables, scrappercent,
        qty, suom, table1ortable2, addpercent, total, totalwithqty, rms2, rms3, inmetres,
        numberofsheetsorlengthrequired, loadday, itemcode)
    SELECT r.rmcode, r.rmdescription, r.size1, r.size2, r.size3, r.tables, r.scrappercent, r.qty, r.suom,
           r.table1ortable2, r.addpercent, r.total, r.totalwithqty, r.rms2, r.rms3, r.inmetres,
           r.numberofsheetsorlengthrequired, $1, r.itemcode
    FROM dbo.fnConsolidatedRm((SELECT jsonb_agg(c ORDER BY c.componentlistidentity) FROM dbo.%I c
                               WHERE c.loadday = $1)) r', p_prefix || 'rmreports', p_prefix || 'componentlists')
    USING p_loadday;

    PERFORM dbo.fnFillConsolidatedStore(p_prefix, p_loadday);
END $$;

-- The store tables of a load day, (re)built from its raw-material report rows.
CREATE OR REPLACE FUNCTION dbo.fnFillConsolidatedStore(p_prefix text, p_loadday varchar)
RETURNS void LANGUAGE plpgsql AS $$
BEGIN
    EXECUTE format('DELETE FROM dbo.%I WHERE loadday = $1', p_prefix || 'storereporttable1s') USING p_loadday;
    EXECUTE format('DELETE FROM dbo.%I WHERE loadday = $1', p_prefix || 'storereporttable2s') USING p_loadday;
    EXECUTE format('INSERT INTO dbo.%I (rmcode, rmdescription, size1, size2, size3, tables,
        numberofsheetsrequiredinnumbers, loadday)
    SELECT s.rmcode, s.rmdescription, s.size1, s.size2, s.size3, s.tables, s.numberofsheetsrequiredinnumbers, $1
    FROM dbo.fnConsolidatedStore((SELECT jsonb_agg(r) FROM dbo.%I r WHERE r.loadday = $1)) s
    WHERE s.tables = 1', p_prefix || 'storereporttable1s', p_prefix || 'rmreports') USING p_loadday;
    EXECUTE format('INSERT INTO dbo.%I (rmcode, rmdescription, size1, size2, size3, tables,
        lengthrequiredinmetre, loadday)
    SELECT s.rmcode, s.rmdescription, s.size1, s.size2, s.size3, s.tables, s.lengthrequiredinmetre, $1
    FROM dbo.fnConsolidatedStore((SELECT jsonb_agg(r) FROM dbo.%I r WHERE r.loadday = $1)) s
    WHERE s.tables = 2', p_prefix || 'storereporttable2s', p_prefix || 'rmreports') USING p_loadday;
END $$;

-- Load-day lists. A line's load day is its PlanningLoadDay; 'APPROVED' and 'COMPLETED' are the
-- statuses the comments name.
-- PO lines without completed status.
CREATE OR REPLACE FUNCTION dbo.spSelectUnLoaddayList()
RETURNS SETOF dbo.pomasters LANGUAGE sql STABLE AS $$
    SELECT * FROM dbo.pomasters WHERE status IS DISTINCT FROM 'COMPLETED' ORDER BY planningloadday, ponumber, poitemcode
$$;

-- PO lines in a load day without approved status.
CREATE OR REPLACE FUNCTION dbo.spSelectUnApprovedList()
RETURNS SETOF dbo.pomasters LANGUAGE sql STABLE AS $$
    SELECT * FROM dbo.pomasters WHERE coalesce(planningloadday, '') <> '' AND status IS DISTINCT FROM 'APPROVED'
    ORDER BY planningloadday, ponumber, poitemcode
$$;

-- PO lines in a load day with approved status.
CREATE OR REPLACE FUNCTION dbo.spSelectApprovedLoaddayList()
RETURNS SETOF dbo.pomasters LANGUAGE sql STABLE AS $$
    SELECT * FROM dbo.pomasters WHERE coalesce(planningloadday, '') <> '' AND status = 'APPROVED'
    ORDER BY planningloadday, ponumber, poitemcode
$$;

-- The planning load days of the approved lines grouped under a customer-service load day.
CREATE OR REPLACE FUNCTION dbo.spSelectLoaddayGroupList(loadday varchar)
RETURNS TABLE (PlanningLoadDay varchar) LANGUAGE sql STABLE AS $$
    SELECT DISTINCT p.planningloadday FROM dbo.pomasters p
    WHERE p.customerserviceloadday = loadday AND p.status = 'APPROVED' ORDER BY 1
$$;

-- The same four lists for dummy POs.
CREATE OR REPLACE FUNCTION dbo.spSelectDummyUnLoaddayList()
RETURNS SETOF dbo.dummymasters LANGUAGE sql STABLE AS $$
    SELECT * FROM dbo.dummymasters WHERE status IS DISTINCT FROM 'COMPLETED' ORDER BY planningloadday, loaddaywithitemcode
$$;

CREATE OR REPLACE FUNCTION dbo.spSelectDummyUnApprovedList()
RETURNS SETOF dbo.dummymasters LANGUAGE sql STABLE AS $$
    SELECT * FROM dbo.dummymasters WHERE coalesce(planningloadday, '') <> '' AND status IS DISTINCT FROM 'APPROVED'
    ORDER BY planningloadday, loaddaywithitemcode
$$;

CREATE OR REPLACE FUNCTION dbo.spSelectDummyApprovedLoaddayList()
RETURNS SETOF dbo.dummymasters LANGUAGE sql STABLE AS $$
    SELECT * FROM dbo.dummymasters WHERE coalesce(planningloadday, '') <> '' AND status = 'APPROVED'
    ORDER BY planningloadday, loaddaywithitemcode
$$;

CREATE OR REPLACE FUNCTION dbo.spSelectDummyLoaddayGroupList(loadday varchar)
RETURNS TABLE (PlanningLoadDay varchar) LANGUAGE sql STABLE AS $$
    SELECT DISTINCT d.planningloadday FROM dbo.dummymasters d
    WHERE d.customerserviceloadday = loadday AND d.status = 'APPROVED' ORDER BY 1
$$;

-- The dummy lines adjusted into a PO load day, as roots (item, adjusted quantity) for the
-- explosion: one per AdjustedinPoloadday1..5 slot that names the day.
CREATE OR REPLACE FUNCTION dbo.fnDummyAdjustedRoots(p_loadday varchar)
RETURNS jsonb LANGUAGE sql STABLE AS $$
    SELECT jsonb_agg(jsonb_build_object('itemcode', d.itemcodeforloading, 'qty', s.qty, 'ref', d.loaddaywithitemcode))
    FROM dbo.dummymasters d
    CROSS JOIN LATERAL (VALUES (d.adjustedinpoloadday1, d.adjustedqty1), (d.adjustedinpoloadday2, d.adjustedqty2),
                               (d.adjustedinpoloadday3, d.adjustedqty3), (d.adjustedinpoloadday4, d.adjustedqty4),
                               (d.adjustedinpoloadday5, d.adjustedqty5)) AS s(loadday, qty)
    WHERE s.loadday = p_loadday
$$;

-- The PO consolidation of a load day: its approved PO lines (ItemcodeforLoading, PODeliveryQty)
-- exploded into ConsolidatedReports, and the report tables of the day filled from them. A day
-- consolidated again is rebuilt, not doubled.
CREATE OR REPLACE FUNCTION dbo.spConsolidateReport(loadday varchar)
RETURNS void LANGUAGE plpgsql AS $$
DECLARE
    p_loadday varchar := loadday;
    v_rows jsonb;
BEGIN
    DELETE FROM dbo.consolidatedreports c WHERE c.loadday = p_loadday;
    DELETE FROM dbo.ctqchecklists c WHERE c.loadday = p_loadday;
    DELETE FROM dbo.consolidatedloaddaylists c WHERE c.loadday = p_loadday;
    DELETE FROM dbo.consolidatedsummaryreports c WHERE c.loadday = p_loadday;
    DELETE FROM dbo.consolidatedprocesslists c WHERE c.loadday = p_loadday;
    DELETE FROM dbo.consolidatedcomponentlists c WHERE c.loadday = p_loadday;
    DELETE FROM dbo.consolidatedrmreports c WHERE c.loadday = p_loadday;
    DELETE FROM dbo.consolidatedboughtoutreports c WHERE c.loadday = p_loadday;
    DELETE FROM dbo.consolidateddummypoadjusts c WHERE c.loadday = p_loadday;

    SELECT jsonb_agg(e) INTO v_rows
    FROM dbo.fnExplodeAssembly((SELECT jsonb_agg(jsonb_build_object('itemcode', p.itemcodeforloading,
                                                   'qty', p.podeliveryqty, 'ref', p.ponumber))
                                FROM dbo.pomasters p
                                WHERE p.planningloadday = p_loadday AND p.status = 'APPROVED')) e;

    INSERT INTO dbo.consolidatedreports (itemcode, qty, lc1, lc2, level, prevroot, root, finalqty, ponumber, loadday)
    SELECT e.itemcode, e.qty, e.lc1, e.lc2, e.level, e.prevroot, e.root, e.finalqty, e.ref, p_loadday
    FROM jsonb_to_recordset(coalesce(v_rows, '[]'::jsonb))
         AS e(itemcode varchar, qty integer, lc1 integer, lc2 varchar, level integer, prevroot varchar,
              root varchar, finalqty integer, ref varchar);

    -- CTQ check list: each item of the explosion, with the processes CTQMaster holds for it
    -- (Ctqmaster) and whether it has any (Ctqflag).
    INSERT INTO dbo.ctqchecklists (itemcodewithloadday, itemcode, itemdescription, ctqmaster, ctqflag, loadday)
    SELECT s.itemcode || p_loadday, s.itemcode, s.description, q.processes,
           CASE WHEN q.processes IS NULL THEN 'No' ELSE 'Yes' END, p_loadday
    FROM (SELECT DISTINCT e.itemcode, e.description
          FROM jsonb_to_recordset(coalesce(v_rows, '[]'::jsonb)) AS e(itemcode varchar, description varchar)) s
    LEFT JOIN LATERAL (SELECT string_agg(DISTINCT m.process, ',' ORDER BY m.process) AS processes
                       FROM dbo.ctqmasters m WHERE m.itemcode = s.itemcode) q ON true;

    INSERT INTO dbo.consolidatedloaddaylists (podeliverydate, poitemcode, itemdescription, podeliveryqty, ponumber, loadday)
    SELECT p.podeliverydate, p.poitemcode, p.itemdescription, p.podeliveryqty, p.ponumber, p_loadday
    FROM dbo.pomasters p WHERE p.planningloadday = p_loadday AND p.status = 'APPROVED';

    INSERT INTO dbo.consolidatedsummaryreports (itemcode, description, lc1, lc2, qty, finalqty, loadday)
    SELECT s.itemcode, s.description, s.lc1, s.lc2, s.qty, s.finalqty, p_loadday
    FROM dbo.fnConsolidatedSummary(v_rows) s;

    PERFORM dbo.fnFillConsolidatedComponents('consolidated', p_loadday, v_rows);

    INSERT INTO dbo.consolidatedprocesslists (itemcode, description, lc1, lc2, finalqty, process1, process2,
        process3, process4, process5, process6, process7, process8, process9, process10, process11, process12,
        process13, process14, process15, loadday)
    SELECT c.itemcode, c.description, c.lc1, c.lc2, c.finalqty, c.process1, c.process2, c.process3, c.process4,
           c.process5, c.process6, c.process7, c.process8, c.process9, c.process10, c.process11, c.process12,
           c.process13, c.process14, c.process15, p_loadday
    FROM dbo.consolidatedcomponentlists c WHERE c.loadday = p_loadday;

    INSERT INTO dbo.consolidatedboughtoutreports (itemcode, description, lc1, lc2, finalqty, loadday)
    SELECT b.itemcode, b.description, b.lc1, b.lc2, b.finalqty, p_loadday
    FROM dbo.fnConsolidatedBoughtOut(v_rows) b;

    -- Dummy PO adjustment: the day's components that dummy lines adjusted into this load day
    -- already cover: TotalQty = the day's FinalQty, DummyPOQty = the adjusted quantities exploded
    -- the same way, BalanceDummyPOQty = TotalQty - DummyPOQty.
    INSERT INTO dbo.consolidateddummypoadjusts (itemcode, itemdescription, rmcode, rmdescription, lc1, lc2,
        size1, size2, size3, totalqty, dummypoqty, balancedummypoqty, process1, process2, process3, process4,
        process5, process6, process7, process8, process9, process10, process11, process12, process13, process14,
        process15, finishtype, surfacepreparation, primercolour, primerdft, imocolour, imodft, topcoatcolour,
        topcoatdft, remarks, loadday)
    SELECT c.itemcode, c.description, c.rmcode, c.rmdescription, c.lc1, c.lc2, c.size1, c.size2, c.size3,
           c.finalqty, d.finalqty, c.finalqty - d.finalqty, c.process1, c.process2, c.process3, c.process4,
           c.process5, c.process6, c.process7, c.process8, c.process9, c.process10, c.process11, c.process12,
           c.process13, c.process14, c.process15, c.finishtype, c.surfacepreparation, c.primercolour, c.primerdft,
           c.imocolour, c.imodft, c.topcoatcolour, c.topcoatdft, c.remarks, p_loadday
    FROM dbo.consolidatedcomponentlists c
    JOIN (SELECT e.itemcode, sum(e.finalqty)::int AS finalqty
          FROM dbo.fnExplodeAssembly(dbo.fnDummyAdjustedRoots(p_loadday)) e GROUP BY e.itemcode) d
      ON d.itemcode = c.itemcode
    WHERE c.loadday = p_loadday;
END $$;

-- The dummy consolidation of a load day: its approved dummy lines (ItemcodeforLoading,
-- DeliveryQty) exploded the same way into the component list, raw-material report and store
-- tables of the day.
CREATE OR REPLACE FUNCTION dbo.spDummyConsolidateReport(loadday varchar)
RETURNS void LANGUAGE plpgsql AS $$
DECLARE
    p_loadday varchar := loadday;
BEGIN
    DELETE FROM dbo.consolidatedcomponentlists c WHERE c.loadday = p_loadday;
    DELETE FROM dbo.consolidatedrmreports c WHERE c.loadday = p_loadday;
    PERFORM dbo.fnFillConsolidatedComponents('consolidated', p_loadday,
        (SELECT jsonb_agg(e)
         FROM dbo.fnExplodeAssembly((SELECT jsonb_agg(jsonb_build_object('itemcode', d.itemcodeforloading,
                                                         'qty', d.deliveryqty, 'ref', d.loaddaywithitemcode))
                                     FROM dbo.dummymasters d
                                     WHERE d.planningloadday = p_loadday AND d.status = 'APPROVED')) e));
END $$;

-- The report sections of a load day.
CREATE OR REPLACE FUNCTION dbo.spSelectCTQCheckList(loadday varchar)
RETURNS TABLE (Itemcode varchar, Itemdescription varchar, Ctqmaster varchar, Ctqflag varchar)
LANGUAGE sql STABLE AS $$
    SELECT c.itemcode, c.itemdescription, c.ctqmaster, c.ctqflag FROM dbo.ctqchecklists c
    WHERE c.loadday = spSelectCTQCheckList.loadday ORDER BY c.itemcode
$$;

CREATE OR REPLACE FUNCTION dbo.spSelectLoadDayList(loadday varchar)
RETURNS TABLE (Customername varchar, PODeliveryDate timestamp, POItemcode varchar, ITEMDESCRIPTION varchar,
               PODeliveryQty integer, PONumber varchar)
LANGUAGE sql STABLE AS $$
    SELECT (SELECT p.customername FROM dbo.pomasters p
            WHERE p.ponumber = l.ponumber AND p.poitemcode = l.poitemcode AND p.planningloadday = l.loadday LIMIT 1),
           l.podeliverydate, l.poitemcode, l.itemdescription, l.podeliveryqty, l.ponumber
    FROM dbo.consolidatedloaddaylists l
    WHERE l.loadday = spSelectLoadDayList.loadday ORDER BY l.ponumber, l.poitemcode
$$;

CREATE OR REPLACE FUNCTION dbo.spSelectConsolidationSummaryReport(loadday varchar)
RETURNS TABLE (Itemcode varchar, description varchar, lc1 integer, lc2 varchar, Qty integer, FinalQty integer)
LANGUAGE sql STABLE AS $$
    SELECT s.itemcode, s.description, s.lc1, s.lc2, s.qty, s.finalqty FROM dbo.consolidatedsummaryreports s
    WHERE s.loadday = spSelectConsolidationSummaryReport.loadday ORDER BY s.itemcode
$$;

CREATE OR REPLACE FUNCTION dbo.spSelectProcessList(loadday varchar)
RETURNS TABLE (Itemcode varchar, description varchar, lc1 integer, lc2 varchar, FinalQty integer,
               Process1 varchar, Process2 varchar, Process3 varchar, Process4 varchar, Process5 varchar,
               Process6 varchar, Process7 varchar, Process8 varchar, Process9 varchar, Process10 varchar,
               Process11 varchar, Process12 varchar, Process13 varchar, Process14 varchar, Process15 varchar)
LANGUAGE sql STABLE AS $$
    SELECT p.itemcode, p.description, p.lc1, p.lc2, p.finalqty, p.process1, p.process2, p.process3, p.process4,
           p.process5, p.process6, p.process7, p.process8, p.process9, p.process10, p.process11, p.process12,
           p.process13, p.process14, p.process15
    FROM dbo.consolidatedprocesslists p
    WHERE p.loadday = spSelectProcessList.loadday ORDER BY p.itemcode
$$;

-- Customername: the customers of the day's PO lines whose explosion holds the item (none for a
-- dummy load day).
CREATE OR REPLACE FUNCTION dbo.spSelectComponentList(loadday varchar)
RETURNS TABLE (Customername varchar, Itemcode varchar, description varchar, RMCode varchar, RMDescription varchar,
               lc1 integer, lc2 varchar, Size1 varchar, Size2 varchar, Size3 varchar, FinalQty integer,
               Process1 varchar, Process2 varchar, Process3 varchar, Process4 varchar, Process5 varchar,
               Process6 varchar, Process7 varchar, Process8 varchar, Process9 varchar, Process10 varchar,
               Process11 varchar, Process12 varchar, Process13 varchar, Process14 varchar, Process15 varchar,
               Finishtype varchar, Surfacepreparation varchar, Primercolour varchar, PrimerDft varchar,
               Imocolour varchar, Imodft varchar, TopCoatColour varchar, TopCoatDft varchar, Remarks varchar)
LANGUAGE sql STABLE AS $$
    SELECT (SELECT string_agg(DISTINCT p.customername, ',' ORDER BY p.customername)
            FROM dbo.consolidatedreports r
            JOIN dbo.pomasters p ON p.ponumber = r.ponumber AND p.itemcodeforloading = r.root
                                AND p.planningloadday = r.loadday
            WHERE r.loadday = c.loadday AND r.itemcode = c.itemcode),
           c.itemcode, c.description, c.rmcode, c.rmdescription, c.lc1, c.lc2, c.size1, c.size2, c.size3,
           c.finalqty, c.process1, c.process2, c.process3, c.process4, c.process5, c.process6, c.process7,
           c.process8, c.process9, c.process10, c.process11, c.process12, c.process13, c.process14, c.process15,
           c.finishtype, c.surfacepreparation, c.primercolour, c.primerdft, c.imocolour, c.imodft,
           c.topcoatcolour, c.topcoatdft, c.remarks
    FROM dbo.consolidatedcomponentlists c
    WHERE c.loadday = spSelectComponentList.loadday ORDER BY c.itemcode
$$;

CREATE OR REPLACE FUNCTION dbo.spSelectRMConsolidationReport(loadday varchar)
RETURNS TABLE (RMCode varchar, RMDescription varchar, Size1 varchar, Size2 varchar, Size3 varchar, tables integer,
               ScrapPercent integer, Qty integer, SUOM varchar, Table1OrTable2 numeric, AddPercent numeric,
               Total numeric, TotalwithQty numeric, RMS2 varchar, RMS3 varchar, InMetres numeric,
               NumberOfSheetsOrLengthRequired numeric)
LANGUAGE sql STABLE AS $$
    SELECT r.rmcode, r.rmdescription, r.size1, r.size2, r.size3, r.tables, r.scrappercent, r.qty, r.suom,
           r.table1ortable2, r.addpercent, r.total, r.totalwithqty, r.rms2, r.rms3, r.inmetres,
           r.numberofsheetsorlengthrequired
    FROM dbo.consolidatedrmreports r
    WHERE r.loadday = spSelectRMConsolidationReport.loadday ORDER BY r.rmcode, r.itemcode
$$;

CREATE OR REPLACE FUNCTION dbo.spSelectStoreReportTable1(loadday varchar)
RETURNS TABLE (RMCode varchar, RMDescription varchar, size1 varchar, size2 varchar, size3 varchar, tables integer,
               NumberOfSheetsRequiredinNumbers numeric, NumberOfSheetsPerNesting numeric,
               NumberOfSheetsIssued numeric, Remarks varchar)
LANGUAGE sql STABLE AS $$
    SELECT s.rmcode, s.rmdescription, s.size1, s.size2, s.size3, s.tables, s.numberofsheetsrequiredinnumbers,
           s.numberofsheetspernesting, s.numberofsheetsissued, s.remarks
    FROM dbo.consolidatedstorereporttable1s s
    WHERE s.loadday = spSelectStoreReportTable1.loadday ORDER BY s.rmcode
$$;

CREATE OR REPLACE FUNCTION dbo.spSelectStoreReportTable2(loadday varchar)
RETURNS TABLE (RMCode varchar, RMDescription varchar, size1 varchar, size2 varchar, size3 varchar, tables integer,
               LengthRequiredinMetre numeric, NumberOfSheetsIssued numeric, Remarks varchar)
LANGUAGE sql STABLE AS $$
    SELECT s.rmcode, s.rmdescription, s.size1, s.size2, s.size3, s.tables, s.lengthrequiredinmetre,
           s.numberofsheetsissued, s.remarks
    FROM dbo.consolidatedstorereporttable2s s
    WHERE s.loadday = spSelectStoreReportTable2.loadday ORDER BY s.rmcode
$$;

CREATE OR REPLACE FUNCTION dbo.spSelectBoughtOutReport(loadday varchar)
RETURNS TABLE (Itemcode varchar, description varchar, lc1 integer, lc2 varchar, FinalQty integer)
LANGUAGE sql STABLE AS $$
    SELECT b.itemcode, b.description, b.lc1, b.lc2, b.finalqty FROM dbo.consolidatedboughtoutreports b
    WHERE b.loadday = spSelectBoughtOutReport.loadday ORDER BY b.itemcode
$$;

CREATE OR REPLACE FUNCTION dbo.spSelectDummyPOAdjust(loadday varchar)
RETURNS TABLE (Itemcode varchar, Itemdescription varchar, RMCode varchar, RMDescription varchar, lc1 integer,
               lc2 varchar, Size1 varchar, Size2 varchar, Size3 varchar, TotalQty integer, DummyPOQty integer,
               BalanceDummyPOQty integer,
               Process1 varchar, Process2 varchar, Process3 varchar, Process4 varchar, Process5 varchar,
               Process6 varchar, Process7 varchar, Process8 varchar, Process9 varchar, Process10 varchar,
               Process11 varchar, Process12 varchar, Process13 varchar, Process14 varchar, Process15 varchar,
               Finishtype varchar, Surfacepreparation varchar, Primercolour varchar, PrimerDft varchar,
               Imocolour varchar, Imodft varchar, TopCoatColour varchar, TopCoatDft varchar, Remarks varchar)
LANGUAGE sql STABLE AS $$
    SELECT d.itemcode, d.itemdescription, d.rmcode, d.rmdescription, d.lc1, d.lc2, d.size1, d.size2, d.size3,
           d.totalqty, d.dummypoqty, d.balancedummypoqty, d.process1, d.process2, d.process3, d.process4,
           d.process5, d.process6, d.process7, d.process8, d.process9, d.process10, d.process11, d.process12,
           d.process13, d.process14, d.process15, d.finishtype, d.surfacepreparation, d.primercolour, d.primerdft,
           d.imocolour, d.imodft, d.topcoatcolour, d.topcoatdft, d.remarks
    FROM dbo.consolidateddummypoadjusts d
    WHERE d.loadday = spSelectDummyPOAdjust.loadday ORDER BY d.itemcode
$$;

-- The dummy load-day section: the approved dummy lines of the day.
CREATE OR REPLACE FUNCTION dbo.spSelectDummyLoadDayList(loadday varchar)
RETURNS TABLE (ItemcodeforLoading varchar, ITEMDESCRIPTION varchar, DeliveryQty integer)
LANGUAGE sql STABLE AS $$
    SELECT d.itemcodeforloading, d.itemdescription, d.deliveryqty FROM dbo.dummymasters d
    WHERE d.planningloadday = spSelectDummyLoadDayList.loadday AND d.status = 'APPROVED'
    ORDER BY d.itemcodeforloading
$$;

-- Changes an item's raw material in a consolidated load day: its component-list and dummy-adjust
-- rows holding RMCodeOld take RMCode/RMDescription, its raw-material rows are worked out again
-- from them and the day's store tables rebuilt. One result row per component row changed.
CREATE OR REPLACE FUNCTION dbo.spUpdateConsolidatedRMCodeChange(loadday varchar, itemcode varchar,
    rmcodeold varchar, rmcode varchar, rmdescription varchar)
RETURNS TABLE (result varchar) LANGUAGE plpgsql AS $$
DECLARE
    p_loadday varchar := loadday;
    p_itemcode varchar := itemcode;
    p_old varchar := rmcodeold;
    p_new varchar := rmcode;
    p_desc varchar := rmdescription;
    v_count integer;
BEGIN
    UPDATE dbo.consolidatedcomponentlists c SET rmcode = p_new, rmdescription = p_desc
    WHERE c.loadday = p_loadday AND c.itemcode = p_itemcode AND c.rmcode = p_old;
    GET DIAGNOSTICS v_count = ROW_COUNT;
    IF v_count > 0 THEN
        UPDATE dbo.consolidateddummypoadjusts c SET rmcode = p_new, rmdescription = p_desc
        WHERE c.loadday = p_loadday AND c.itemcode = p_itemcode AND c.rmcode = p_old;
        DELETE FROM dbo.consolidatedrmreports r WHERE r.loadday = p_loadday AND r.itemcode = p_itemcode;
        INSERT INTO dbo.consolidatedrmreports (rmcode, rmdescription, size1, size2, size3, tables, scrappercent,
            qty, suom, table1ortable2, addpercent, total, totalwithqty, rms2, rms3, inmetres,
            numberofsheetsorlengthrequired, loadday, itemcode)
        SELECT r.rmcode, r.rmdescription, r.size1, r.size2, r.size3, r.tables, r.scrappercent, r.qty, r.suom,
               r.table1ortable2, r.addpercent, r.total, r.totalwithqty, r.rms2, r.rms3, r.inmetres,
               r.numberofsheetsorlengthrequired, p_loadday, r.itemcode
        FROM dbo.fnConsolidatedRm((SELECT jsonb_agg(c) FROM dbo.consolidatedcomponentlists c
                                   WHERE c.loadday = p_loadday AND c.itemcode = p_itemcode)) r;
        PERFORM dbo.fnFillConsolidatedStore('consolidated', p_loadday);
    END IF;
    RETURN QUERY SELECT ('RM code of ' || p_itemcode || ' changed from ' || p_old || ' to ' || p_new
                         || ' in load day ' || p_loadday)::varchar
                 FROM generate_series(1, v_count);
END $$;

-- One assembly exploded for a quantity: its tree goes to SacconsolidatedReports (the work table,
-- replaced on each run) and comes back as one row per parent and child, Qty being the child's
-- quantity for POqty of the assembly.
CREATE OR REPLACE FUNCTION dbo.spSAConsolidateReport(poitemcode varchar, poqty integer)
RETURNS TABLE (AssemblyNumber varchar, AssemblyDescription varchar, Itemcode varchar,
               ItemcodeDescription varchar, Qty integer, lc1 integer, lc2 varchar)
LANGUAGE plpgsql AS $$
BEGIN
    DELETE FROM dbo.sacconsolidatedreports;
    INSERT INTO dbo.sacconsolidatedreports (itemcode, qty, lc1, lc2, level, prevroot, root, finalqty)
    SELECT e.itemcode, e.qty, e.lc1, e.lc2, e.level, e.prevroot, e.root, e.finalqty
    FROM dbo.fnExplodeAssembly(jsonb_build_array(jsonb_build_object('itemcode', poitemcode, 'qty', poqty))) e;
    RETURN QUERY
    SELECT s.prevroot, a.assemblydescription, s.itemcode, a.itemcodedescription, s.finalqty, s.lc1, s.lc2
    FROM dbo.sacconsolidatedreports s
    LEFT JOIN LATERAL (SELECT m.assemblydescription, m.itemcodedescription FROM dbo.assemblymasters m
                        WHERE m.assemblynumber = s.prevroot AND m.itemcode = s.itemcode LIMIT 1) a ON true
    WHERE s.level > 0
    ORDER BY s.consolidatedreportidentity;
END $$;
