-- The other systems' tables, views and function that the given SQL of MiscellaneousController.cs
-- reads (the plant's ERP and scanning programs write their data; the tests insert it directly).
-- Only the columns that SQL uses, in their plainest form. Names are lower case: SQL Server's
-- names are case-insensitive, so ItemCode and Itemcode are one column.

-- Item codes of the ERP: sno is the item code shown, s_no the number the masters key on.
CREATE TABLE IF NOT EXISTS dbo.titemcodedetails (
    sno varchar,
    s_no varchar
);

-- The ERP's assembly accessory details and component equipment details (views over their tables).
CREATE TABLE IF NOT EXISTS dbo.rcv_assembly_item_acc_dtls (
    iaccno varchar
);
CREATE OR REPLACE VIEW dbo.vw_rcv_assembly_item_acc_dtls AS
    SELECT iaccno FROM dbo.rcv_assembly_item_acc_dtls;

CREATE TABLE IF NOT EXISTS dbo.rcv_component_mst_eqpt_dtls (
    icmpeqptno varchar
);
CREATE OR REPLACE VIEW dbo.vw_rcv_component_mst_eqpt_dtls AS
    SELECT icmpeqptno FROM dbo.rcv_component_mst_eqpt_dtls;

-- One row per item code; the two counts say whether the item is missing (1) or present (0) in the
-- assembly and the component master, so their sums count the missing items. NOT IN keeps its
-- SQL meaning: a NULL key in a master leaves the count NULL.
CREATE OR REPLACE FUNCTION dbo.fngetitemcodedetails()
RETURNS TABLE (sno varchar, s_no varchar, missingitemcodeinassemblymaster integer, missingitemcodeincomponentmaster integer)
LANGUAGE sql STABLE AS $$
    SELECT d.sno, d.s_no,
           (d.s_no NOT IN (SELECT a.iaccno FROM dbo.vw_rcv_assembly_item_acc_dtls a))::int,
           (d.s_no NOT IN (SELECT c.icmpeqptno FROM dbo.vw_rcv_component_mst_eqpt_dtls c))::int
    FROM dbo.titemcodedetails d
$$;

CREATE TABLE IF NOT EXISTS dbo.customer (
    cust_name varchar
);

CREATE TABLE IF NOT EXISTS dbo.assemblyorder (
    itemcode varchar
);

CREATE TABLE IF NOT EXISTS dbo.repeatassmbattfacility (
    itemcode varchar,
    custname varchar
);

-- SAP's raw-material loading sheet: RecptItemCode is the RM size, RecptUOMCode the RM code.
CREATE TABLE IF NOT EXISTS dbo.tcpn_rmlcsheet_sap_details (
    itemcode varchar,
    recptitemcode varchar,
    recptuomcode varchar,
    loadingdate varchar,
    loadingdday varchar
);

CREATE TABLE IF NOT EXISTS dbo.tcpn_rmlcsheet_sap_details_dummy (
    itemcode varchar,
    recptitemcode varchar,
    recptuomcode varchar,
    loadingdate varchar
);

-- The loading sheet also names each line's customer, location and brand.
CREATE TABLE IF NOT EXISTS dbo.tcpn_rmlcsheet_sap_details_loading (
    itemcode varchar,
    loadingdday varchar,
    customercode varchar,
    location varchar,
    brandname varchar
);

-- Nesting indents: one row per item, nesting and print of a loading day, with the nesting
-- program's drawing data that the nesting print list shows (category, area, cutting pattern, stamp
-- image, DOU, tag code).
CREATE TABLE IF NOT EXISTS dbo.tcpn_rmlcsheet_nestingindent (
    customercode varchar,
    loadingday varchar,
    loadingdday varchar,
    nestingnumber varchar,
    nestnum varchar,
    itemcode varchar,
    pattern varchar,
    rmsize varchar,
    rmcode varchar,
    nesting varchar,
    heat_batch varchar,
    printnum integer,
    startdt timestamp,
    process varchar,
    approvedpercentage numeric,
    actualpqty numeric,
    allowedlocations varchar,
    itemcategory varchar,
    areaper varchar,
    cuttingpatternwidth numeric,
    cuttingpatternlegth numeric,
    category varchar,
    stampimage varchar,
    dou varchar,
    tagtagcode varchar
);

CREATE TABLE IF NOT EXISTS dbo.tcpn_rmlcsheet_nestingindent_ignore_item (
    ignore_item_code varchar,
    loadingdday varchar,
    nestnum varchar
);

-- Scanning: the CTQs scanned per item and process.
CREATE TABLE IF NOT EXISTS dbo.assemblyctq (
    ctqid varchar,
    itemcode varchar,
    process varchar
);

CREATE TABLE IF NOT EXISTS dbo.tbl_assemblyproductiondetails (
    loadingday varchar,
    itemcode varchar,
    process varchar,
    readfrom integer,
    finalkit varchar
);

CREATE TABLE IF NOT EXISTS dbo.tblprogramwisectqcount (
    loadday varchar,
    itemcode varchar,
    process varchar,
    actualcount integer,
    actuallocation varchar,
    loadcheckbatchno varchar
);

CREATE TABLE IF NOT EXISTS dbo.s_tmyctqproductionassemblyissue (
    groupidmain varchar,
    itemcode varchar,
    nestingindent integer
);

CREATE TABLE IF NOT EXISTS dbo.tmyctqproductionlog_physicalqtyaccepted (
    loadday varchar,
    itemcode varchar,
    process varchar,
    readfrom integer
);

CREATE TABLE IF NOT EXISTS dbo.rejected_itemcode_details (
    loadday varchar,
    itemcode varchar,
    process varchar,
    read integer,
    actuallocation varchar
);
