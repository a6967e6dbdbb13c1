-- The scan reports of ReportsMasterController: the cascade customer -> item code -> load day ->
-- process (or hand-over pair) -> nesting number, and the report rows, read from the scan tables
-- (scannedrecords, scannedctqrecordsproductions/qualities, scannedphysicalqtyacceptanceproductions/
-- qualities) and the other systems' customer tables. Parameters are referred to as $1, $2, ...
-- because in an SQL function a column of the same name would take precedence over them.

-- Customers, as MiscellaneousController's CustomerList reads them.
CREATE OR REPLACE FUNCTION dbo.spSelectCustomerList()
RETURNS TABLE (customername varchar) LANGUAGE sql STABLE AS $$
    SELECT DISTINCT cust_name FROM customer ORDER BY cust_name
$$;

-- Item codes of a customer. Unlike the list for new orders (spSelectMatchItemcodeListForCustomer),
-- items that already have an assembly order stay: they are the ones being made and scanned.
CREATE OR REPLACE FUNCTION dbo.spSelectMatchItemcodeListForCustomerForReports(customername varchar)
RETURNS TABLE (itemcode varchar) LANGUAGE sql STABLE AS $$
    SELECT DISTINCT r.itemcode FROM repeatassmbattfacility r WHERE r.custname = $1 ORDER BY r.itemcode
$$;

-- Scan records: load days of an item, processes of an item and load day, nesting numbers of a
-- process, and the scans (position, who, when).
CREATE OR REPLACE FUNCTION dbo.spSelectMatchLoaddayListForItemcodeForReports(itemcode varchar)
RETURNS TABLE (loadday varchar) LANGUAGE sql STABLE AS $$
    SELECT DISTINCT s.loadday FROM scannedrecords s WHERE s.itemcode = $1 ORDER BY s.loadday
$$;

CREATE OR REPLACE FUNCTION dbo.spSelectMatchProcessListForItemcodeLoaddayForReports(itemcode varchar, loadday varchar)
RETURNS TABLE (process varchar) LANGUAGE sql STABLE AS $$
    SELECT DISTINCT s.process FROM scannedrecords s WHERE s.itemcode = $1 AND s.loadday = $2 ORDER BY s.process
$$;

CREATE OR REPLACE FUNCTION dbo.spSelectMatchNestingNoListForItemcodeLoaddayProcessForReports(itemcode varchar, loadday varchar, process varchar)
RETURNS TABLE (nestingno varchar) LANGUAGE sql STABLE AS $$
    SELECT DISTINCT s.nestingno FROM scannedrecords s
    WHERE s.itemcode = $1 AND s.loadday = $2 AND s.process = $3
    ORDER BY s.nestingno
$$;

CREATE OR REPLACE FUNCTION dbo.spSelectScannedRecordsReportForLaser(itemcode varchar, loadday varchar, process varchar, nestingno varchar)
RETURNS TABLE ("position" integer, createdby varchar, createddate timestamp) LANGUAGE sql STABLE AS $$
    SELECT s.position, s.createdby, s.createddate FROM scannedrecords s
    WHERE s.itemcode = $1 AND s.loadday = $2 AND s.process = $3 AND s.nestingno = $4
    ORDER BY s.position, s.createddate
$$;

CREATE OR REPLACE FUNCTION dbo.spSelectScannedRecordsReportForOtherThanLaser(itemcode varchar, loadday varchar, process varchar)
RETURNS TABLE ("position" integer, createdby varchar, createddate timestamp) LANGUAGE sql STABLE AS $$
    SELECT s.position, s.createdby, s.createddate FROM scannedrecords s
    WHERE s.itemcode = $1 AND s.loadday = $2 AND s.process = $3
    ORDER BY s.position, s.createddate
$$;

-- CTQ production scans.
CREATE OR REPLACE FUNCTION dbo.spSelectMatchLoaddayListForItemcodeForReportsCTQProduction(itemcode varchar)
RETURNS TABLE (loadday varchar) LANGUAGE sql STABLE AS $$
    SELECT DISTINCT s.loadday FROM scannedctqrecordsproductions s WHERE s.itemcode = $1 ORDER BY s.loadday
$$;

CREATE OR REPLACE FUNCTION dbo.spSelectMatchProcessListForItemcodeLoaddayForReportsCTQProduction(itemcode varchar, loadday varchar)
RETURNS TABLE (process varchar) LANGUAGE sql STABLE AS $$
    SELECT DISTINCT s.process FROM scannedctqrecordsproductions s WHERE s.itemcode = $1 AND s.loadday = $2 ORDER BY s.process
$$;

CREATE OR REPLACE FUNCTION dbo.spSelectScannedRecordsReportForCTQProduction(itemcode varchar, loadday varchar, process varchar)
RETURNS TABLE ("position" integer, createdby varchar, createddate timestamp, inspectorname varchar) LANGUAGE sql STABLE AS $$
    SELECT s.position, s.createdby, s.createddate, s.inspectorname FROM scannedctqrecordsproductions s
    WHERE s.itemcode = $1 AND s.loadday = $2 AND s.process = $3
    ORDER BY s.position, s.createddate
$$;

-- CTQ quality scans.
CREATE OR REPLACE FUNCTION dbo.spSelectMatchLoaddayListForItemcodeForReportsCTQQuality(itemcode varchar)
RETURNS TABLE (loadday varchar) LANGUAGE sql STABLE AS $$
    SELECT DISTINCT s.loadday FROM scannedctqrecordsqualities s WHERE s.itemcode = $1 ORDER BY s.loadday
$$;

CREATE OR REPLACE FUNCTION dbo.spSelectMatchProcessListForItemcodeLoaddayForReportsCTQQuality(itemcode varchar, loadday varchar)
RETURNS TABLE (process varchar) LANGUAGE sql STABLE AS $$
    SELECT DISTINCT s.process FROM scannedctqrecordsqualities s WHERE s.itemcode = $1 AND s.loadday = $2 ORDER BY s.process
$$;

CREATE OR REPLACE FUNCTION dbo.spSelectScannedRecordsReportForCTQQuality(itemcode varchar, loadday varchar, process varchar)
RETURNS TABLE ("position" integer, createdby varchar, createddate timestamp, inspectorname varchar) LANGUAGE sql STABLE AS $$
    SELECT s.position, s.createdby, s.createddate, s.inspectorname FROM scannedctqrecordsqualities s
    WHERE s.itemcode = $1 AND s.loadday = $2 AND s.process = $3
    ORDER BY s.position, s.createddate
$$;

-- Production sign-offs (physical quantity accepted at a hand-over): load days, hand-over pairs,
-- and the sign-offs of a pair.
CREATE OR REPLACE FUNCTION dbo.spSelectMatchLoaddayListForItemcodeForReportsSignoffProduction(itemcode varchar)
RETURNS TABLE (loadday varchar) LANGUAGE sql STABLE AS $$
    SELECT DISTINCT s.loadday FROM scannedphysicalqtyacceptanceproductions s WHERE s.itemcode = $1 ORDER BY s.loadday
$$;

CREATE OR REPLACE FUNCTION dbo.spSelectMatchProcessListForItemcodeLoaddayForReportsSignoffProduction(itemcode varchar, loadday varchar)
RETURNS TABLE (handoverprocessfrom varchar, handoverprocessto varchar) LANGUAGE sql STABLE AS $$
    SELECT DISTINCT s.handoverprocessfrom, s.handoverprocessto FROM scannedphysicalqtyacceptanceproductions s
    WHERE s.itemcode = $1 AND s.loadday = $2
    ORDER BY s.handoverprocessfrom, s.handoverprocessto
$$;

CREATE OR REPLACE FUNCTION dbo.spSelectScannedRecordsReportForSignoffProduction(itemcode varchar, loadday varchar, handoverprocessfrom varchar, handoverprocessto varchar)
RETURNS TABLE (totalqty integer, receivedqty integer, signeddate timestamp, acceptorname varchar) LANGUAGE sql STABLE AS $$
    SELECT s.totalqty, s.receivedqty, s.signeddate, s.acceptorname FROM scannedphysicalqtyacceptanceproductions s
    WHERE s.itemcode = $1 AND s.loadday = $2 AND s.handoverprocessfrom = $3 AND s.handoverprocessto = $4
    ORDER BY s.signeddate, s.scannedphysicalqtyacceptanceidentity
$$;

-- Quality sign-offs.
CREATE OR REPLACE FUNCTION dbo.spSelectMatchLoaddayListForItemcodeForReportsSignoffQuality(itemcode varchar)
RETURNS TABLE (loadday varchar) LANGUAGE sql STABLE AS $$
    SELECT DISTINCT s.loadday FROM scannedphysicalqtyacceptancequalities s WHERE s.itemcode = $1 ORDER BY s.loadday
$$;

CREATE OR REPLACE FUNCTION dbo.spSelectMatchProcessListForItemcodeLoaddayForReportsSignoffQuality(itemcode varchar, loadday varchar)
RETURNS TABLE (handoverprocessfrom varchar, handoverprocessto varchar) LANGUAGE sql STABLE AS $$
    SELECT DISTINCT s.handoverprocessfrom, s.handoverprocessto FROM scannedphysicalqtyacceptancequalities s
    WHERE s.itemcode = $1 AND s.loadday = $2
    ORDER BY s.handoverprocessfrom, s.handoverprocessto
$$;

CREATE OR REPLACE FUNCTION dbo.spSelectScannedRecordsReportForSignoffQuality(itemcode varchar, loadday varchar, handoverprocessfrom varchar, handoverprocessto varchar)
RETURNS TABLE (totalqty integer, receivedqty integer, signeddate timestamp, acceptorname varchar) LANGUAGE sql STABLE AS $$
    SELECT s.totalqty, s.receivedqty, s.signeddate, s.acceptorname FROM scannedphysicalqtyacceptancequalities s
    WHERE s.itemcode = $1 AND s.loadday = $2 AND s.handoverprocessfrom = $3 AND s.handoverprocessto = $4
    ORDER BY s.signeddate, s.scannedphysicalqtyacceptanceidentity
$$;
