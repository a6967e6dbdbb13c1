-- The nesting procedures (the MiscellaneousController pieces from DummyNestingAndLoadingLists to Stages): the nesting and dummy nesting
-- lists, the nesting print lists and labels, the other-than-laser list, the customer and item-code
-- matches and the missing item codes. Each stands as a function named as the code calls it; the
-- raw-SQL twins in MiscellaneousController.cs show the rules most of them follow.

-- The final quantity of a component for a load day, as the day's (or dummy day's) consolidation
-- left it in the component list (NULL when the item was not consolidated for that day).
CREATE OR REPLACE FUNCTION dbo.fnNestingFinalQty(loadday varchar, itemcode varchar)
RETURNS integer LANGUAGE sql STABLE AS $$
    SELECT sum(p.finalqty)::int FROM consolidatedcomponentlists p WHERE p.loadday = $1 AND p.itemcode = $2
$$;

-- Load days of the SAP RM loading sheet.
CREATE OR REPLACE FUNCTION dbo.spSelectNestingLoadday()
RETURNS TABLE (PlanningLoadDay varchar) LANGUAGE sql STABLE AS $$
    SELECT DISTINCT s.loadingdday FROM tcpn_rmlcsheet_sap_details s ORDER BY 1
$$;

-- RM sizes (receipt item codes) of a loading date.
CREATE OR REPLACE FUNCTION dbo.spSelectNestingRMSizeList(loadday varchar)
RETURNS TABLE (size1 varchar) LANGUAGE sql STABLE AS $$
    SELECT DISTINCT s.recptitemcode FROM tcpn_rmlcsheet_sap_details s WHERE s.loadingdate = $1 ORDER BY 1
$$;

-- RM codes (receipt UOM codes) of a loading date and RM size.
CREATE OR REPLACE FUNCTION dbo.spSelectNestingRMCodeList(loadday varchar, rmsize varchar)
RETURNS TABLE (RMCode varchar) LANGUAGE sql STABLE AS $$
    SELECT DISTINCT s.recptuomcode FROM tcpn_rmlcsheet_sap_details s
    WHERE s.loadingdate = $1 AND s.recptitemcode = $2 ORDER BY 1
$$;

-- Item codes cut from one RM size and code on a loading date, with their final quantity.
CREATE OR REPLACE FUNCTION dbo.spSelectNestingItemCodeListForInsert(loadday varchar, rmsize varchar, rmcode varchar)
RETURNS TABLE (Itemcode varchar, FinalQty integer) LANGUAGE sql STABLE AS $$
    SELECT i.itemcode, dbo.fnNestingFinalQty($1, i.itemcode)
    FROM (SELECT DISTINCT s.itemcode FROM tcpn_rmlcsheet_sap_details s
          WHERE s.loadingdate = $1 AND s.recptitemcode = $2 AND s.recptuomcode = $3) i
    ORDER BY i.itemcode
$$;

-- The same items, leaving out those that already have a nesting indent for the load day.
CREATE OR REPLACE FUNCTION dbo.spSelectNestingItemCodeListForUpdate(loadday varchar, rmsize varchar, rmcode varchar)
RETURNS TABLE (Itemcode varchar, FinalQty integer) LANGUAGE sql STABLE AS $$
    SELECT i.itemcode, dbo.fnNestingFinalQty($1, i.itemcode)
    FROM (SELECT DISTINCT s.itemcode FROM tcpn_rmlcsheet_sap_details s
          WHERE s.loadingdate = $1 AND s.recptitemcode = $2 AND s.recptuomcode = $3
            AND s.itemcode NOT IN (SELECT n.itemcode FROM tcpn_rmlcsheet_nestingindent n WHERE n.loadingday = $1)) i
    ORDER BY i.itemcode
$$;

-- The dummy load days' lists: the same rules on the DUMMY detail table.
CREATE OR REPLACE FUNCTION dbo.spSelectDummyNestingRMSizeList(loadday varchar)
RETURNS TABLE (size1 varchar) LANGUAGE sql STABLE AS $$
    SELECT DISTINCT s.recptitemcode FROM tcpn_rmlcsheet_sap_details_dummy s WHERE s.loadingdate = $1 ORDER BY 1
$$;

CREATE OR REPLACE FUNCTION dbo.spSelectDummyNestingRMCodeList(loadday varchar, rmsize varchar)
RETURNS TABLE (RMCode varchar) LANGUAGE sql STABLE AS $$
    SELECT DISTINCT s.recptuomcode FROM tcpn_rmlcsheet_sap_details_dummy s
    WHERE s.loadingdate = $1 AND s.recptitemcode = $2 ORDER BY 1
$$;

CREATE OR REPLACE FUNCTION dbo.spSelectDummyNestingItemCodeListForUpdate(loadday varchar, rmsize varchar, rmcode varchar)
RETURNS TABLE (Itemcode varchar, FinalQty integer) LANGUAGE sql STABLE AS $$
    SELECT i.itemcode, dbo.fnNestingFinalQty($1, i.itemcode)
    FROM (SELECT DISTINCT s.itemcode FROM tcpn_rmlcsheet_sap_details_dummy s
          WHERE s.loadingdate = $1 AND s.recptitemcode = $2 AND s.recptuomcode = $3
            AND s.itemcode NOT IN (SELECT n.itemcode FROM tcpn_rmlcsheet_nestingindent n WHERE n.loadingday = $1)) i
    ORDER BY i.itemcode
$$;

-- Nesting numbers of a load day's nesting indent.
CREATE OR REPLACE FUNCTION dbo.spSelectNestingNumberList(loadday varchar)
RETURNS TABLE (Nestingnumber varchar) LANGUAGE sql STABLE AS $$
    SELECT DISTINCT n.nestingnumber FROM tcpn_rmlcsheet_nestingindent n WHERE n.loadingday = $1 ORDER BY 1
$$;

-- Items of a load day's nesting indent (every nesting number) that are not on the day's ignore
-- list, with their final quantity.
CREATE OR REPLACE FUNCTION dbo.spSelectNestingItemcodeList(loadday varchar)
RETURNS TABLE (Itemcode varchar, Qty integer) LANGUAGE sql STABLE AS $$
    SELECT i.itemcode, dbo.fnNestingFinalQty($1, i.itemcode)
    FROM (SELECT DISTINCT n.itemcode FROM tcpn_rmlcsheet_nestingindent n
          WHERE n.loadingday = $1
            AND n.itemcode NOT IN (SELECT g.ignore_item_code FROM tcpn_rmlcsheet_nestingindent_ignore_item g WHERE g.loadingdday = $1)) i
    ORDER BY i.itemcode
$$;

-- One row per print of a load day's nesting indent: the indent row (customer, print number,
-- pattern and nesting images) with the nesting master row of the same item and nesting number
-- (quantities, batch or individual, positions), the customer's name and short form, and the
-- item's process steps from the consolidation's component list. ignored tells whether the item is on the ignore
-- list of that day and nesting number.
CREATE OR REPLACE FUNCTION dbo.fnNestingLabelRows(loadday varchar)
RETURNS TABLE (PrintNum integer, Nestingnumber varchar, ignored boolean, PlanningLoadDay varchar, Itemcode varchar,
    Itemdescription varchar, Qty integer, BatchOrIndividual varchar, NestingQty integer, ProcessQty integer,
    Printflag integer, StartPosition integer, EndPosition integer, Nestingno varchar, customername varchar, ShortForm varchar,
    Process1 varchar, Process2 varchar, Process3 varchar, Process4 varchar, Process5 varchar, Process6 varchar,
    Process7 varchar, Process8 varchar, Process9 varchar, Process10 varchar, Process11 varchar, Process12 varchar,
    Process13 varchar, Process14 varchar, Process15 varchar,
    ItemCategory varchar, RMSize varchar, AreaPer varchar, MtrialCode varchar, CuttingPatternWidth numeric,
    CuttingPatternLegth numeric, Category varchar, StampImage varchar, PatternImage varchar, NestingImage varchar,
    DOU varchar, Tagtagcode varchar)
LANGUAGE sql STABLE AS $$
    SELECT DISTINCT a.printnum, a.nestingnumber,
        a.itemcode IN (SELECT g.ignore_item_code FROM tcpn_rmlcsheet_nestingindent_ignore_item g
                       WHERE g.loadingdday = $1 AND g.nestnum = a.nestingnumber),
        m.planningloadday, m.itemcode, m.itemdescription, m.qty, m.batchorindividual, m.nestingqty, m.processqty,
        m.printflag, m.startposition, m.endposition, m.nestingno, c.customername, c.shortform,
        p.process1, p.process2, p.process3, p.process4, p.process5, p.process6, p.process7, p.process8,
        p.process9, p.process10, p.process11, p.process12, p.process13, p.process14, p.process15,
        a.itemcategory, a.rmsize, a.areaper, a.rmcode, a.cuttingpatternwidth, a.cuttingpatternlegth, a.category,
        a.stampimage, a.pattern, a.nesting, a.dou, a.tagtagcode
    FROM tcpn_rmlcsheet_nestingindent a
    JOIN nestingmasters m ON m.planningloadday = $1 AND m.itemcode = a.itemcode AND m.nestingnumber = a.nestingnumber
    LEFT JOIN customermasters c ON c.customercode = a.customercode
    LEFT JOIN consolidatedcomponentlists p ON p.loadday = $1 AND p.itemcode = a.itemcode
    WHERE a.loadingday = $1
$$;

-- The labels of one nesting of a load day, in print order, leaving out the ignored items.
CREATE OR REPLACE FUNCTION dbo.spSelectNestingPrintDetails(loadday varchar, nestingnum varchar)
RETURNS TABLE (PlanningLoadDay varchar, Itemcode varchar, Itemdescription varchar, Qty integer, BatchOrIndividual varchar,
    NestingQty integer, ProcessQty integer, Printflag integer, StartPosition integer, EndPosition integer,
    Nestingno varchar, customername varchar,
    Process1 varchar, Process2 varchar, Process3 varchar, Process4 varchar, Process5 varchar, Process6 varchar,
    Process7 varchar, Process8 varchar, Process9 varchar, Process10 varchar, Process11 varchar, Process12 varchar,
    Process13 varchar, Process14 varchar, Process15 varchar, ShortForm varchar)
LANGUAGE sql STABLE AS $$
    SELECT r.planningloadday, r.itemcode, r.itemdescription, r.qty, r.batchorindividual, r.nestingqty, r.processqty,
        r.printflag, r.startposition, r.endposition, r.nestingno, r.customername,
        r.process1, r.process2, r.process3, r.process4, r.process5, r.process6, r.process7, r.process8,
        r.process9, r.process10, r.process11, r.process12, r.process13, r.process14, r.process15, r.shortform
    FROM dbo.fnNestingLabelRows($1) r
    WHERE r.nestingnumber = $2 AND NOT r.ignored
    ORDER BY r.printnum
$$;

-- The label of one print (item and print number) of a load day, for a reprint.
CREATE OR REPLACE FUNCTION dbo.spSelectNestingRePrintDetails(loadday varchar, itemcode varchar, printnum integer)
RETURNS TABLE (PlanningLoadDay varchar, Itemcode varchar, Itemdescription varchar, Qty integer, BatchOrIndividual varchar,
    Printflag integer, StartPosition integer, EndPosition integer, Nestingno varchar, customername varchar,
    Process1 varchar, Process2 varchar, Process3 varchar, Process4 varchar, Process5 varchar, Process6 varchar,
    Process7 varchar, Process8 varchar, Process9 varchar, Process10 varchar, Process11 varchar, Process12 varchar,
    Process13 varchar, Process14 varchar, Process15 varchar, ShortForm varchar)
LANGUAGE sql STABLE AS $$
    SELECT r.planningloadday, r.itemcode, r.itemdescription, r.qty, r.batchorindividual,
        r.printflag, r.startposition, r.endposition, r.nestingno, r.customername,
        r.process1, r.process2, r.process3, r.process4, r.process5, r.process6, r.process7, r.process8,
        r.process9, r.process10, r.process11, r.process12, r.process13, r.process14, r.process15, r.shortform
    FROM dbo.fnNestingLabelRows($1) r
    WHERE r.itemcode = $2 AND r.printnum = $3
$$;

-- The print list of one nesting of a load day (the nesting's drawing data), in print order,
-- leaving out the ignored items. The image columns are paths on the tag host.
CREATE OR REPLACE FUNCTION dbo.spSelectNestingPrintList(loadday varchar, nestingnum varchar)
RETURNS TABLE (Itemcode varchar, ItemCategory varchar, Qty integer, RMSize varchar, "Area(Per)" varchar, MtrialCode varchar,
    "CuttingPatternWidth(mm)" numeric, "CuttingPatternLegth(mm)" numeric, Category varchar, StampImage varchar,
    PatternImage varchar, NestingImage varchar, Nestingnumber varchar, DOU varchar, Tagtagcode varchar, PlanningLoadDay varchar)
LANGUAGE sql STABLE AS $$
    SELECT r.itemcode, r.itemcategory, r.qty, r.rmsize, r.areaper, r.mtrialcode, r.cuttingpatternwidth, r.cuttingpatternlegth,
        r.category, r.stampimage, r.patternimage, r.nestingimage, r.nestingnumber, r.dou, r.tagtagcode, r.planningloadday
    FROM dbo.fnNestingLabelRows($1) r
    WHERE r.nestingnumber = $2 AND NOT r.ignored
    ORDER BY r.printnum
$$;

-- The items loaded on a day that have no nesting indent for it (made other than by laser), with
-- the loading sheet's customer, location and brand, the item's batch-or-individual choice and its
-- final quantity, description and process steps from the consolidation's component list. LoadDay and
-- PlanningLoadDay both carry the day, for the two readers of this list.
CREATE OR REPLACE FUNCTION dbo.spSelectOtherthanLaserList(loadday varchar)
RETURNS TABLE (LoadDay varchar, PlanningLoadDay varchar, Itemcode varchar, Itemdescription varchar, Qty integer,
    BatchOrIndividual varchar, customername varchar, ShortForm varchar, Location varchar, BrandName varchar,
    Process1 varchar, Process2 varchar, Process3 varchar, Process4 varchar, Process5 varchar, Process6 varchar,
    Process7 varchar, Process8 varchar, Process9 varchar, Process10 varchar, Process11 varchar, Process12 varchar,
    Process13 varchar, Process14 varchar, Process15 varchar)
LANGUAGE sql STABLE AS $$
    SELECT DISTINCT a.loadingdday, a.loadingdday, a.itemcode, p.description, dbo.fnNestingFinalQty($1, a.itemcode),
        b.iorb, c.customername, c.shortform, a.location, a.brandname,
        p.process1, p.process2, p.process3, p.process4, p.process5, p.process6, p.process7, p.process8,
        p.process9, p.process10, p.process11, p.process12, p.process13, p.process14, p.process15
    FROM tcpn_rmlcsheet_sap_details_loading a
    LEFT JOIN individualbatches b ON b.partnumber = a.itemcode
    LEFT JOIN customermasters c ON c.customercode = a.customercode
    LEFT JOIN consolidatedcomponentlists p ON p.loadday = $1 AND p.itemcode = a.itemcode
    WHERE a.loadingdday = $1
      AND NOT EXISTS (SELECT 1 FROM tcpn_rmlcsheet_nestingindent n WHERE n.itemcode = a.itemcode AND n.loadingdday = a.loadingdday)
    ORDER BY 3
$$;

-- Item codes of assembly orders that start with the given PO item code.
CREATE OR REPLACE FUNCTION dbo.spSelectMatchItemcodeList(poitemcode varchar)
RETURNS TABLE (ItemcodeforLoading varchar) LANGUAGE sql STABLE AS $$
    SELECT DISTINCT o.itemcode FROM assemblyorder o WHERE o.itemcode LIKE $1 || '%' ORDER BY 1
$$;

-- A customer's repeat items that have no assembly order yet.
CREATE OR REPLACE FUNCTION dbo.spSelectMatchItemcodeListForCustomer(customername varchar)
RETURNS TABLE (itemcode varchar) LANGUAGE sql STABLE AS $$
    SELECT DISTINCT r.itemcode FROM repeatassmbattfacility r
    WHERE r.itemcode NOT IN (SELECT o.itemcode FROM assemblyorder o) AND r.custname = $1
    ORDER BY 1
$$;

-- Customer names that start with the typed text.
CREATE OR REPLACE FUNCTION dbo.spSelectFilterCustomerName(custname varchar)
RETURNS TABLE (ShipToName varchar) LANGUAGE sql STABLE AS $$
    SELECT DISTINCT c.cust_name FROM customer c WHERE c.cust_name LIKE $1 || '%' ORDER BY 1
$$;

-- Item codes that the assembly master (the receiving assembly item details) lacks.
CREATE OR REPLACE FUNCTION dbo.spSelectMissingItemcodeinAssemblyMaster()
RETURNS TABLE (Itemcode varchar) LANGUAGE sql STABLE AS $$
    SELECT d.sno FROM fnGetItemCodeDetails() d
    WHERE d.s_no NOT IN (SELECT v.iaccno FROM vw_RCV_ASSEMBLY_ITEM_ACC_DTLS v GROUP BY v.iaccno)
$$;

-- Item codes that the component master (the receiving component equipment details) lacks.
CREATE OR REPLACE FUNCTION dbo.spSelectMissingItemcodeinComponentMaster()
RETURNS TABLE (Itemcode varchar) LANGUAGE sql STABLE AS $$
    SELECT d.sno FROM fnGetItemCodeDetails() d
    WHERE d.s_no NOT IN (SELECT v.icmpeqptno FROM vw_RCV_COMPONENT_MST_EQPT_DTLS v GROUP BY v.icmpeqptno)
$$;

-- How many item codes each of the two masters lacks.
CREATE OR REPLACE FUNCTION dbo.spMissingItemcode()
RETURNS TABLE (MissingItemcodeinAssemblyMaster integer, MissingItemcodeinComponentMaster integer) LANGUAGE sql STABLE AS $$
    SELECT (SELECT count(*) FROM dbo.spSelectMissingItemcodeinAssemblyMaster())::int,
           (SELECT count(*) FROM dbo.spSelectMissingItemcodeinComponentMaster())::int
$$;
