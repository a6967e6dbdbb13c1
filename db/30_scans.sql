-- Scan records (ScannedRecords, ScannedCTQRecordsProduction/Quality, ScannedPhysicalQtyAcceptance-
-- Production/Quality controllers) and the scan counts that MiscellaneousController's Trackreport, ScannedCTQDetails, ScanInspectionCounts and CalculatedScanCounts read.

-- The scans' key strings are their only identity: a repeat scan with the same key clashes.
CREATE UNIQUE INDEX IF NOT EXISTS scannedrecords_key ON scannedrecords (ldayicodeprocposnestnumprocessnum);
CREATE UNIQUE INDEX IF NOT EXISTS scannedctqrecordsproductions_key ON scannedctqrecordsproductions (ldayicodeprocpos);
CREATE UNIQUE INDEX IF NOT EXISTS scannedctqrecordsqualities_key ON scannedctqrecordsqualities (ldayicodeprocpos);

-- Table types: the models' properties in declaration order.
DROP TYPE IF EXISTS dbo.typeScannedRecords CASCADE;
CREATE TYPE dbo.typeScannedRecords AS (
    ldayicodeprocposnestnumprocessnum varchar, loadday varchar, itemcode varchar, itemdescription varchar,
    position integer, qty integer, batchorindividual varchar, nestingno varchar, customername varchar,
    process1 varchar, process2 varchar, process3 varchar, process4 varchar, process5 varchar,
    process6 varchar, process7 varchar, process8 varchar, process9 varchar, process10 varchar,
    process11 varchar, process12 varchar, process13 varchar, process14 varchar, process15 varchar,
    process varchar, processnum integer, createdby varchar, createddate timestamp
);

DROP TYPE IF EXISTS dbo.typeScannedCTQRecordsProduction CASCADE;
CREATE TYPE dbo.typeScannedCTQRecordsProduction AS (
    ldayicodeprocpos varchar, loadday varchar, itemcode varchar, itemdescription varchar, revisionlevel varchar,
    customername varchar, drawingprojection varchar, scanneddate timestamp, inspectorname varchar,
    dim1 varchar, min1 varchar, max1 varchar, specifiedmin1 varchar, specifiedmax1 varchar, observed1 varchar,
    dim2 varchar, min2 varchar, max2 varchar, specifiedmin2 varchar, specifiedmax2 varchar, observed2 varchar,
    dim3 varchar, min3 varchar, max3 varchar, specifiedmin3 varchar, specifiedmax3 varchar, observed3 varchar,
    dim4 varchar, min4 varchar, max4 varchar, specifiedmin4 varchar, specifiedmax4 varchar, observed4 varchar,
    dim5 varchar, min5 varchar, max5 varchar, specifiedmin5 varchar, specifiedmax5 varchar, observed5 varchar,
    dim6 varchar, min6 varchar, max6 varchar, specifiedmin6 varchar, specifiedmax6 varchar, observed6 varchar,
    dim7 varchar, min7 varchar, max7 varchar, specifiedmin7 varchar, specifiedmax7 varchar, observed7 varchar,
    dim8 varchar, min8 varchar, max8 varchar, specifiedmin8 varchar, specifiedmax8 varchar, observed8 varchar,
    dim9 varchar, min9 varchar, max9 varchar, specifiedmin9 varchar, specifiedmax9 varchar, observed9 varchar,
    dim10 varchar, min10 varchar, max10 varchar, specifiedmin10 varchar, specifiedmax10 varchar, observed10 varchar,
    status varchar, remarks varchar, position integer, process varchar, createdby varchar, createddate timestamp
);

DROP TYPE IF EXISTS dbo.typeScannedCTQRecordsQuality CASCADE;
CREATE TYPE dbo.typeScannedCTQRecordsQuality AS (
    ldayicodeprocpos varchar, loadday varchar, itemcode varchar, itemdescription varchar, revisionlevel varchar,
    customername varchar, drawingprojection varchar, scanneddate timestamp, inspectorname varchar,
    dim1 varchar, min1 varchar, max1 varchar, specifiedmin1 varchar, specifiedmax1 varchar, observed1 varchar,
    dim2 varchar, min2 varchar, max2 varchar, specifiedmin2 varchar, specifiedmax2 varchar, observed2 varchar,
    dim3 varchar, min3 varchar, max3 varchar, specifiedmin3 varchar, specifiedmax3 varchar, observed3 varchar,
    dim4 varchar, min4 varchar, max4 varchar, specifiedmin4 varchar, specifiedmax4 varchar, observed4 varchar,
    dim5 varchar, min5 varchar, max5 varchar, specifiedmin5 varchar, specifiedmax5 varchar, observed5 varchar,
    dim6 varchar, min6 varchar, max6 varchar, specifiedmin6 varchar, specifiedmax6 varchar, observed6 varchar,
    dim7 varchar, min7 varchar, max7 varchar, specifiedmin7 varchar, specifiedmax7 varchar, observed7 varchar,
    dim8 varchar, min8 varchar, max8 varchar, specifiedmin8 varchar, specifiedmax8 varchar, observed8 varchar,
    dim9 varchar, min9 varchar, max9 varchar, specifiedmin9 varchar, specifiedmax9 varchar, observed9 varchar,
    dim10 varchar, min10 varchar, max10 varchar, specifiedmin10 varchar, specifiedmax10 varchar, observed10 varchar,
    status varchar, remarks varchar, position integer, process varchar, createdby varchar, createddate timestamp
);

DROP TYPE IF EXISTS dbo.typeScannedPhysicalQtyAcceptance CASCADE;
CREATE TYPE dbo.typeScannedPhysicalQtyAcceptance AS (
    scannedphysicalqtyacceptanceidentity integer, loadday varchar, itemcode varchar, totalqty integer,
    receivedqty integer, handoverprocessfrom varchar, handoverprocessto varchar, acceptorname varchar,
    signeddate timestamp
);

-- ScannedRecords -------------------------------------------------------------------------------

CREATE OR REPLACE FUNCTION dbo.spSelectScannedRecords()
RETURNS SETOF scannedrecords LANGUAGE sql AS $$
    SELECT * FROM scannedrecords ORDER BY loadday, itemcode, process, position, processnum;
$$;

-- Stores the batch in one statement; a scan whose key is already stored (or repeats in the
-- batch) clashes and is left out. One Result row per stored scan: its key string.
CREATE OR REPLACE FUNCTION dbo.spInsertScannedRecords(typScannedRecords jsonb)
RETURNS TABLE (Result varchar) LANGUAGE sql AS $$
    INSERT INTO scannedrecords
    SELECT * FROM jsonb_populate_recordset(null::dbo.typeScannedRecords, typScannedRecords)
    ON CONFLICT (ldayicodeprocposnestnumprocessnum) DO NOTHING
    RETURNING ldayicodeprocposnestnumprocessnum;
$$;

-- ScannedCTQRecordsProduction / Quality -------------------------------------------------------

CREATE OR REPLACE FUNCTION dbo.spSelectScannedCTQRecordsProduction()
RETURNS SETOF scannedctqrecordsproductions LANGUAGE sql AS $$
    SELECT * FROM scannedctqrecordsproductions ORDER BY loadday, itemcode, process, position;
$$;

-- All rows go in together: a clashing key fails the whole batch.
CREATE OR REPLACE FUNCTION dbo.spInsertScannedCTQRecordsProduction(typScannedCTQRecordsProduction jsonb)
RETURNS void LANGUAGE sql AS $$
    INSERT INTO scannedctqrecordsproductions
    SELECT * FROM jsonb_populate_recordset(null::dbo.typeScannedCTQRecordsProduction, typScannedCTQRecordsProduction);
$$;

CREATE OR REPLACE FUNCTION dbo.spSelectScannedCTQRecordsQuality()
RETURNS SETOF scannedctqrecordsqualities LANGUAGE sql AS $$
    SELECT * FROM scannedctqrecordsqualities ORDER BY loadday, itemcode, process, position;
$$;

CREATE OR REPLACE FUNCTION dbo.spInsertScannedCTQRecordsQuality(typScannedCTQRecordsQuality jsonb)
RETURNS void LANGUAGE sql AS $$
    INSERT INTO scannedctqrecordsqualities
    SELECT * FROM jsonb_populate_recordset(null::dbo.typeScannedCTQRecordsQuality, typScannedCTQRecordsQuality);
$$;

-- ScannedPhysicalQtyAcceptanceProduction / Quality (one table type for both) -------------------

CREATE OR REPLACE FUNCTION dbo.spSelectScannedPhysicalQtyAcceptanceProduction()
RETURNS SETOF scannedphysicalqtyacceptanceproductions LANGUAGE sql AS $$
    SELECT * FROM scannedphysicalqtyacceptanceproductions ORDER BY scannedphysicalqtyacceptanceidentity;
$$;

-- The identity column of the rows sent (0 when the client leaves it out) is not stored: the
-- table numbers the rows.
CREATE OR REPLACE FUNCTION dbo.spInsertScannedPhysicalQtyAcceptanceProduction(typScannedPhysicalQtyAcceptance jsonb)
RETURNS void LANGUAGE sql AS $$
    INSERT INTO scannedphysicalqtyacceptanceproductions (loadday, itemcode, totalqty, receivedqty, handoverprocessfrom, handoverprocessto, acceptorname, signeddate)
    SELECT loadday, itemcode, totalqty, receivedqty, handoverprocessfrom, handoverprocessto, acceptorname, signeddate
    FROM jsonb_populate_recordset(null::dbo.typeScannedPhysicalQtyAcceptance, typScannedPhysicalQtyAcceptance);
$$;

CREATE OR REPLACE FUNCTION dbo.spSelectScannedPhysicalQtyAcceptanceQuality()
RETURNS SETOF scannedphysicalqtyacceptancequalities LANGUAGE sql AS $$
    SELECT * FROM scannedphysicalqtyacceptancequalities ORDER BY scannedphysicalqtyacceptanceidentity;
$$;

CREATE OR REPLACE FUNCTION dbo.spInsertScannedPhysicalQtyAcceptanceQuality(typScannedPhysicalQtyAcceptance jsonb)
RETURNS void LANGUAGE sql AS $$
    INSERT INTO scannedphysicalqtyacceptancequalities (loadday, itemcode, totalqty, receivedqty, handoverprocessfrom, handoverprocessto, acceptorname, signeddate)
    SELECT loadday, itemcode, totalqty, receivedqty, handoverprocessfrom, handoverprocessto, acceptorname, signeddate
    FROM jsonb_populate_recordset(null::dbo.typeScannedPhysicalQtyAcceptance, typScannedPhysicalQtyAcceptance);
$$;

-- Counts from the scan tables ------------------------------------------------------------------

-- How many labels were scanned for the load day, item and process (always one row).
CREATE OR REPLACE FUNCTION dbo.spSelectScannedRecordsCount(Loadday varchar, Itemcode varchar, Process varchar)
RETURNS TABLE (TotalCount integer) LANGUAGE sql AS $$
    SELECT count(*)::integer FROM scannedrecords s
    WHERE s.loadday = $1 AND s.itemcode = $2 AND s.process = $3;
$$;

-- The key strings of the labels already scanned for the load day, item and process.
CREATE OR REPLACE FUNCTION dbo.spGetItem(Loadday varchar, Itemcode varchar, Process varchar)
RETURNS TABLE (Itemstring varchar) LANGUAGE sql AS $$
    SELECT s.ldayicodeprocposnestnumprocessnum FROM scannedrecords s
    WHERE s.loadday = $1 AND s.itemcode = $2 AND s.process = $3
    ORDER BY s.position, s.processnum, s.ldayicodeprocposnestnumprocessnum;
$$;

CREATE OR REPLACE FUNCTION dbo.spSelectScannedCTQProductionRecordsCount(Loadday varchar, Itemcode varchar, Process varchar)
RETURNS TABLE (TotalCount integer) LANGUAGE sql AS $$
    SELECT count(*)::integer FROM scannedctqrecordsproductions s
    WHERE s.loadday = $1 AND s.itemcode = $2 AND s.process = $3;
$$;

CREATE OR REPLACE FUNCTION dbo.spSelectScannedCTQQualityRecordsCount(Loadday varchar, Itemcode varchar, Process varchar)
RETURNS TABLE (TotalCount integer) LANGUAGE sql AS $$
    SELECT count(*)::integer FROM scannedctqrecordsqualities s
    WHERE s.loadday = $1 AND s.itemcode = $2 AND s.process = $3;
$$;

-- The CTQ details (description, revision, customer, projection and the ten dimension groups) of
-- an item and process as its CTQ scans carry them, production and quality, each set once.
CREATE OR REPLACE VIEW dbo.vw_ScannedCTQDetails AS
    SELECT itemcode, itemdescription, revisionlevel, customername, drawingprojection, process,
        dim1, min1, max1, specifiedmin1, specifiedmax1, dim2, min2, max2, specifiedmin2, specifiedmax2,
        dim3, min3, max3, specifiedmin3, specifiedmax3, dim4, min4, max4, specifiedmin4, specifiedmax4,
        dim5, min5, max5, specifiedmin5, specifiedmax5, dim6, min6, max6, specifiedmin6, specifiedmax6,
        dim7, min7, max7, specifiedmin7, specifiedmax7, dim8, min8, max8, specifiedmin8, specifiedmax8,
        dim9, min9, max9, specifiedmin9, specifiedmax9, dim10, min10, max10, specifiedmin10, specifiedmax10
    FROM scannedctqrecordsproductions
    UNION
    SELECT itemcode, itemdescription, revisionlevel, customername, drawingprojection, process,
        dim1, min1, max1, specifiedmin1, specifiedmax1, dim2, min2, max2, specifiedmin2, specifiedmax2,
        dim3, min3, max3, specifiedmin3, specifiedmax3, dim4, min4, max4, specifiedmin4, specifiedmax4,
        dim5, min5, max5, specifiedmin5, specifiedmax5, dim6, min6, max6, specifiedmin6, specifiedmax6,
        dim7, min7, max7, specifiedmin7, specifiedmax7, dim8, min8, max8, specifiedmin8, specifiedmax8,
        dim9, min9, max9, specifiedmin9, specifiedmax9, dim10, min10, max10, specifiedmin10, specifiedmax10
    FROM scannedctqrecordsqualities;

CREATE OR REPLACE FUNCTION dbo.spSelectScannedCTQDetails(Itemcode varchar, Process varchar)
RETURNS SETOF dbo.vw_ScannedCTQDetails LANGUAGE sql AS $$
    SELECT * FROM dbo.vw_ScannedCTQDetails d WHERE d.itemcode = $1 AND d.process = $2;
$$;

-- The quantity received from the process (hand-overs whose HandoverProcessFrom is the process)
-- for the load day and item, 0 when none (always one row).
CREATE OR REPLACE FUNCTION dbo.spSelectScannedPhysicalQtyAcceptanceCountFromCTQProduction(Loadday varchar, Itemcode varchar, Process varchar)
RETURNS TABLE (Receivedqty integer) LANGUAGE sql AS $$
    SELECT coalesce(sum(s.receivedqty), 0)::integer FROM scannedphysicalqtyacceptanceproductions s
    WHERE s.loadday = $1 AND s.itemcode = $2 AND s.handoverprocessfrom = $3;
$$;

CREATE OR REPLACE FUNCTION dbo.spSelectScannedPhysicalQtyAcceptanceCountFromCTQQuality(Loadday varchar, Itemcode varchar, Process varchar)
RETURNS TABLE (Receivedqty integer) LANGUAGE sql AS $$
    SELECT coalesce(sum(s.receivedqty), 0)::integer FROM scannedphysicalqtyacceptancequalities s
    WHERE s.loadday = $1 AND s.itemcode = $2 AND s.handoverprocessfrom = $3;
$$;

-- Counts from the other systems' tables (as their raw-SQL twins in MiscellaneousController.cs) --

-- The CTQ sample target of each nesting indent row of the load day, item and process:
-- ApprovedPercentage % of ActualPqty, with its fraction.
CREATE OR REPLACE FUNCTION dbo.fnCTQPercentageTarget(Loadday varchar, Itemcode varchar, Process varchar)
RETURNS SETOF numeric LANGUAGE sql AS $$
    SELECT (n.approvedpercentage::numeric / 100) * n.actualpqty::numeric FROM tcpn_rmlcsheet_nestingindent n
    WHERE n.loadingdday = $1 AND n.itemcode = $2 AND n.process = $3;
$$;

-- The CTQ_Quality sample target, its fraction dropped (ScannedRequiredCTQPercentageCount): one row
-- per indent row; NULL when the percentage or quantity is missing. Process is not used, as there.
CREATE OR REPLACE FUNCTION dbo.spSelectScannedRequiredCTQPercentageCount(Loadday varchar, Itemcode varchar, Process varchar)
RETURNS TABLE (RequiredCount integer) LANGUAGE sql AS $$
    SELECT trunc(t)::integer FROM dbo.fnCTQPercentageTarget($1, $2, 'CTQ_Quality') t;
$$;

-- The smaller of the process's sample target and the FinalKit production total, as numeric(18,5)
-- text; '0' when neither exists (ScannedCTQProductionResult).
CREATE OR REPLACE FUNCTION dbo.spSelectScannedCTQProductionResult(Loadday varchar, Itemcode varchar, Process varchar)
RETURNS TABLE (Display varchar) LANGUAGE sql AS $$
    SELECT coalesce(min(r)::numeric(18,5)::varchar, '0') FROM (
        SELECT t AS r FROM dbo.fnCTQPercentageTarget($1, $2, $3) t
        UNION
        SELECT sum(a.readfrom)::numeric FROM tbl_assemblyproductiondetails a
        WHERE a.loadingday = $1 AND a.itemcode = $2 AND a.process = $3 AND a.finalkit = 'FinalKit'
    ) result;
$$;

-- The programwise CTQ counts approved by quality: those whose Actuallocation is neither
-- 'Not Accepted' nor 'Missing' (a NULL location is not approved either).
CREATE OR REPLACE FUNCTION dbo.fnApprovedCTQQuality(Itemcode varchar, Process varchar)
RETURNS SETOF tblprogramwisectqcount LANGUAGE sql AS $$
    SELECT * FROM tblprogramwisectqcount c
    WHERE c.itemcode = $1 AND c.process = $2 AND c.actuallocation <> 'Not Accepted' AND c.actuallocation <> 'Missing';
$$;

-- Their sum for the load day (ScannedApprovedCTQQualityRecordsCount), 0 when none (one row).
CREATE OR REPLACE FUNCTION dbo.spSelectScannedApprovedCTQQualityRecordsCount(Loadday varchar, Itemcode varchar, Process varchar)
RETURNS TABLE (TotalCount integer) LANGUAGE sql AS $$
    SELECT coalesce(sum(c.actualcount), 0)::integer FROM dbo.fnApprovedCTQQuality($2, $3) c WHERE c.loadday = $1;
$$;

-- Their load days and load check batch numbers, each pair once, across all load days.
CREATE OR REPLACE FUNCTION dbo.spSelectScannedApprovedCTQQualityDistinctLoadcheckNo(Itemcode varchar, Process varchar)
RETURNS TABLE (Loadday varchar, Loadcheckbatchno varchar) LANGUAGE sql AS $$
    SELECT DISTINCT c.loadday::varchar, c.loadcheckbatchno::varchar FROM dbo.fnApprovedCTQQuality($1, $2) c
    ORDER BY 1, 2;
$$;

-- Track report ---------------------------------------------------------------------------------

-- The load day's track report rows (item, level codes, final quantity and the fifteen
-- process/colour pairs), with the item's Size1 from the load day's component list.
CREATE OR REPLACE FUNCTION dbo.spSelectTrackreport(Loadday varchar)
RETURNS TABLE (Itemcode varchar, description varchar, Size1 varchar, lc1 integer, lc2 varchar, FinalQty integer,
    Process1 varchar, color1 varchar, Process2 varchar, color2 varchar, Process3 varchar, color3 varchar,
    Process4 varchar, color4 varchar, Process5 varchar, color5 varchar, Process6 varchar, color6 varchar,
    Process7 varchar, color7 varchar, Process8 varchar, color8 varchar, Process9 varchar, color9 varchar,
    Process10 varchar, color10 varchar, Process11 varchar, color11 varchar, Process12 varchar, color12 varchar,
    Process13 varchar, color13 varchar, Process14 varchar, color14 varchar, Process15 varchar, color15 varchar)
LANGUAGE sql AS $$
    SELECT t.itemcode, t.description,
        (SELECT c.size1 FROM consolidatedcomponentlists c WHERE c.loadday = t.loadday AND c.itemcode = t.itemcode
         ORDER BY c.componentlistidentity LIMIT 1),
        t.lc1, t.lc2, t.finalqty,
        t.process1, t.color1, t.process2, t.color2, t.process3, t.color3, t.process4, t.color4,
        t.process5, t.color5, t.process6, t.color6, t.process7, t.color7, t.process8, t.color8,
        t.process9, t.color9, t.process10, t.color10, t.process11, t.color11, t.process12, t.color12,
        t.process13, t.color13, t.process14, t.color14, t.process15, t.color15
    FROM trackreportlists t WHERE t.loadday = $1
    ORDER BY t.processlistidentity;
$$;
