-- The procedures of the LoginForms, LoginMaster, NestingMaster, OpenPOMaster, POItemCodeMatch,
-- POMaster and PriceMaster controllers, with their table types (a type's columns are its model's
-- properties in declaration order: the rows of a table-valued parameter meet them by position).
-- Inserts stamp Createddate; an update replaces the rows with the posted keys, keeping Createddate and
-- stamping Updateddate; updates and deletes first copy the rows they overwrite or clear into the
-- master's History table.

-- Old rows go to the History tables through dbo.fnMasterToHistory (db/10_masters.sql).

-- LoginForms: one row of form access per LoginId; no History table.
DROP TYPE IF EXISTS dbo.typeLoginForms CASCADE;
CREATE TYPE dbo.typeLoginForms AS (
    loginid varchar, formaccess varchar, createddate timestamp, updateddate timestamp
);

CREATE OR REPLACE FUNCTION dbo.spSelectLoginForms() RETURNS SETOF loginforms
LANGUAGE sql AS $$
    SELECT * FROM loginforms ORDER BY loginid
$$;

CREATE OR REPLACE FUNCTION dbo.spInsertLoginForms(typLoginForms jsonb) RETURNS SETOF loginforms
LANGUAGE sql AS $$
    INSERT INTO loginforms
    SELECT t.loginid, t.formaccess, localtimestamp, NULL
    FROM jsonb_populate_recordset(NULL::dbo.typeLoginForms, typLoginForms) t
    RETURNING *
$$;

CREATE OR REPLACE FUNCTION dbo.spUpdateLoginForms(typLoginForms jsonb) RETURNS SETOF loginforms
LANGUAGE sql AS $$
    UPDATE loginforms m
    SET (loginid, formaccess, updateddate)
      = (t.loginid, t.formaccess, localtimestamp)
    FROM jsonb_populate_recordset(NULL::dbo.typeLoginForms, typLoginForms) t
    WHERE m.loginid = t.loginid
    RETURNING m.*
$$;

CREATE OR REPLACE FUNCTION dbo.spDeleteLoginForms() RETURNS void
LANGUAGE sql AS $$
    DELETE FROM loginforms
$$;

-- LoginMaster: one user per LoginId; no History table. The controller hashes the passwords and reads
-- none back, so an update without a password keeps the stored one.
DROP TYPE IF EXISTS dbo.typeLoginMaster CASCADE;
CREATE TYPE dbo.typeLoginMaster AS (
    username varchar, loginid varchar, department varchar, password varchar, liveorretired varchar,
    createddate timestamp, updateddate timestamp
);

CREATE OR REPLACE FUNCTION dbo.spSelectLoginMaster() RETURNS SETOF loginmasters
LANGUAGE sql AS $$
    SELECT * FROM loginmasters ORDER BY loginid
$$;

CREATE OR REPLACE FUNCTION dbo.spInsertLoginMaster(typLoginMaster jsonb) RETURNS SETOF loginmasters
LANGUAGE sql AS $$
    INSERT INTO loginmasters
    SELECT t.username, t.loginid, t.department, t.password, t.liveorretired, localtimestamp, NULL
    FROM jsonb_populate_recordset(NULL::dbo.typeLoginMaster, typLoginMaster) t
    RETURNING *
$$;

CREATE OR REPLACE FUNCTION dbo.spUpdateLoginMaster(typLoginMaster jsonb) RETURNS SETOF loginmasters
LANGUAGE sql AS $$
    UPDATE loginmasters m
    SET (username, loginid, department, password, liveorretired, updateddate)
      = (t.username, t.loginid, t.department, coalesce(t.password, m.password), t.liveorretired, localtimestamp)
    FROM jsonb_populate_recordset(NULL::dbo.typeLoginMaster, typLoginMaster) t
    WHERE m.loginid = t.loginid
    RETURNING m.*
$$;

CREATE OR REPLACE FUNCTION dbo.spDeleteLoginMaster() RETURNS void
LANGUAGE sql AS $$
    DELETE FROM loginmasters
$$;

-- NestingMaster: keyed by ItemcodewithNestingnum. The code reads no result from its writes.
DROP TYPE IF EXISTS dbo.typeNestingMaster CASCADE;
CREATE TYPE dbo.typeNestingMaster AS (
    itemcodewithnestingnum varchar, planningloadday varchar, potype varchar, process1 varchar,
    process2 varchar, itemcode varchar, itemdescription varchar, rmcode varchar,
    rmdescription varchar, qty integer, batchorindividual varchar, nestingnumber varchar,
    fy integer, loadday integer, s1ofrm varchar, material varchar, nestingno varchar,
    nestingqty integer, processqty integer, startposition integer, endposition integer,
    printflag integer, createdby varchar, modifiedby varchar, createddate timestamp,
    updateddate timestamp
);

CREATE OR REPLACE FUNCTION dbo.spSelectNestingMaster() RETURNS SETOF nestingmasters
LANGUAGE sql AS $$
    SELECT * FROM nestingmasters ORDER BY itemcodewithnestingnum
$$;

CREATE OR REPLACE FUNCTION dbo.spInsertNestingMaster(typNestingMaster jsonb) RETURNS void
LANGUAGE sql AS $$
    INSERT INTO nestingmasters
    SELECT t.itemcodewithnestingnum, t.planningloadday, t.potype, t.process1, t.process2,
           t.itemcode, t.itemdescription, t.rmcode, t.rmdescription, t.qty, t.batchorindividual,
           t.nestingnumber, t.fy, t.loadday, t.s1ofrm, t.material, t.nestingno, t.nestingqty,
           t.processqty, t.startposition, t.endposition, t.printflag, t.createdby, t.modifiedby,
           localtimestamp, NULL
    FROM jsonb_populate_recordset(NULL::dbo.typeNestingMaster, typNestingMaster) t
$$;

CREATE OR REPLACE FUNCTION dbo.spUpdateNestingMaster(typNestingMaster jsonb) RETURNS void
LANGUAGE sql AS $$
    SELECT dbo.fnMasterToHistory('nestingmasters', 'nestingmasterhistories', 'itemcodewithnestingnum',
        ARRAY(SELECT t.itemcodewithnestingnum FROM jsonb_populate_recordset(NULL::dbo.typeNestingMaster, typNestingMaster) t));
    UPDATE nestingmasters m
    SET (itemcodewithnestingnum, planningloadday, potype, process1, process2, itemcode,
         itemdescription, rmcode, rmdescription, qty, batchorindividual, nestingnumber, fy, loadday,
         s1ofrm, material, nestingno, nestingqty, processqty, startposition, endposition, printflag,
         createdby, modifiedby, updateddate)
      = (t.itemcodewithnestingnum, t.planningloadday, t.potype, t.process1, t.process2, t.itemcode,
         t.itemdescription, t.rmcode, t.rmdescription, t.qty, t.batchorindividual, t.nestingnumber,
         t.fy, t.loadday, t.s1ofrm, t.material, t.nestingno, t.nestingqty, t.processqty,
         t.startposition, t.endposition, t.printflag, t.createdby, t.modifiedby, localtimestamp)
    FROM jsonb_populate_recordset(NULL::dbo.typeNestingMaster, typNestingMaster) t
    WHERE m.itemcodewithnestingnum = t.itemcodewithnestingnum
$$;

CREATE OR REPLACE FUNCTION dbo.spDeleteNestingMaster() RETURNS void
LANGUAGE sql AS $$
    SELECT dbo.fnMasterToHistory('nestingmasters', 'nestingmasterhistories', 'itemcodewithnestingnum', NULL);
    DELETE FROM nestingmasters
$$;

-- The dummy load days' nesting lines (DummyNestingMaster) go into NestingMasters by column name;
-- CustomerName has no column there.
DROP TYPE IF EXISTS dbo.typeDummyNestingMaster CASCADE;
CREATE TYPE dbo.typeDummyNestingMaster AS (
    itemcodewithnestingnum varchar, planningloadday varchar, potype varchar, process1 varchar,
    process2 varchar, itemcode varchar, itemdescription varchar, rmcode varchar,
    rmdescription varchar, qty integer, batchorindividual varchar, nestingnumber varchar,
    fy integer, loadday integer, s1ofrm varchar, material varchar, nestingno varchar,
    nestingqty integer, processqty integer, printflag integer, startposition integer,
    endposition integer, customername varchar, createdby varchar, modifiedby varchar,
    createddate timestamp, updateddate timestamp
);

CREATE OR REPLACE FUNCTION dbo.spDummyInsertNestingMaster(typDummyNestingMaster jsonb) RETURNS void
LANGUAGE sql AS $$
    INSERT INTO nestingmasters (itemcodewithnestingnum, planningloadday, potype, process1, process2,
                                itemcode, itemdescription, rmcode, rmdescription, qty,
                                batchorindividual, nestingnumber, fy, loadday, s1ofrm, material,
                                nestingno, nestingqty, processqty, startposition, endposition,
                                printflag, createdby, modifiedby, createddate, updateddate)
    SELECT t.itemcodewithnestingnum, t.planningloadday, t.potype, t.process1, t.process2,
           t.itemcode, t.itemdescription, t.rmcode, t.rmdescription, t.qty, t.batchorindividual,
           t.nestingnumber, t.fy, t.loadday, t.s1ofrm, t.material, t.nestingno, t.nestingqty,
           t.processqty, t.startposition, t.endposition, t.printflag, t.createdby, t.modifiedby,
           localtimestamp, NULL
    FROM jsonb_populate_recordset(NULL::dbo.typeDummyNestingMaster, typDummyNestingMaster) t
$$;

-- OpenPOMaster: keyed by PowithItemCode.
DROP TYPE IF EXISTS dbo.typeOpenPOMaster CASCADE;
CREATE TYPE dbo.typeOpenPOMaster AS (
    powithitemcode varchar, customername varchar, customercode varchar, ponumber varchar,
    podate timestamp, hsncode varchar, poitemcode varchar, itemcodeforloading varchar,
    itemdescription varchar, revisionlevel varchar, unitcostorbasicprice numeric,
    podeliveryqty integer, totalsaleprice numeric, uom integer, suom integer, taxset varchar,
    taxclass varchar, fulladdress varchar, liveorretired varchar, remarks varchar,
    qtyloaded integer, qtynotloaded integer, createdby varchar, modifiedby varchar,
    createddate timestamp, updateddate timestamp
);

CREATE OR REPLACE FUNCTION dbo.spSelectOpenPOMaster() RETURNS SETOF openpomasters
LANGUAGE sql AS $$
    SELECT * FROM openpomasters ORDER BY powithitemcode
$$;

CREATE OR REPLACE FUNCTION dbo.spInsertOpenPOMaster(typOpenPOMaster jsonb) RETURNS SETOF openpomasters
LANGUAGE sql AS $$
    INSERT INTO openpomasters
    SELECT t.powithitemcode, t.customername, t.customercode, t.ponumber, t.podate, t.hsncode,
           t.poitemcode, t.itemcodeforloading, t.itemdescription, t.revisionlevel,
           t.unitcostorbasicprice, t.podeliveryqty, t.totalsaleprice, t.uom, t.suom, t.taxset,
           t.taxclass, t.fulladdress, t.liveorretired, t.remarks, t.qtyloaded, t.qtynotloaded,
           t.createdby, t.modifiedby, localtimestamp, NULL
    FROM jsonb_populate_recordset(NULL::dbo.typeOpenPOMaster, typOpenPOMaster) t
    RETURNING *
$$;

CREATE OR REPLACE FUNCTION dbo.spUpdateOpenPOMaster(typOpenPOMaster jsonb) RETURNS SETOF openpomasters
LANGUAGE sql AS $$
    SELECT dbo.fnMasterToHistory('openpomasters', 'openpomasterhistories', 'powithitemcode',
        ARRAY(SELECT t.powithitemcode FROM jsonb_populate_recordset(NULL::dbo.typeOpenPOMaster, typOpenPOMaster) t));
    UPDATE openpomasters m
    SET (powithitemcode, customername, customercode, ponumber, podate, hsncode, poitemcode,
         itemcodeforloading, itemdescription, revisionlevel, unitcostorbasicprice, podeliveryqty,
         totalsaleprice, uom, suom, taxset, taxclass, fulladdress, liveorretired, remarks,
         qtyloaded, qtynotloaded, createdby, modifiedby, updateddate)
      = (t.powithitemcode, t.customername, t.customercode, t.ponumber, t.podate, t.hsncode,
         t.poitemcode, t.itemcodeforloading, t.itemdescription, t.revisionlevel,
         t.unitcostorbasicprice, t.podeliveryqty, t.totalsaleprice, t.uom, t.suom, t.taxset,
         t.taxclass, t.fulladdress, t.liveorretired, t.remarks, t.qtyloaded, t.qtynotloaded,
         t.createdby, t.modifiedby, localtimestamp)
    FROM jsonb_populate_recordset(NULL::dbo.typeOpenPOMaster, typOpenPOMaster) t
    WHERE m.powithitemcode = t.powithitemcode
    RETURNING m.*
$$;

CREATE OR REPLACE FUNCTION dbo.spDeleteOpenPOMaster() RETURNS void
LANGUAGE sql AS $$
    SELECT dbo.fnMasterToHistory('openpomasters', 'openpomasterhistories', 'powithitemcode', NULL);
    DELETE FROM openpomasters
$$;

-- POItemCodeMatch: one loading item code per purchase order item code (Poitemcode).
DROP TYPE IF EXISTS dbo.typePOItemCodeMatch CASCADE;
CREATE TYPE dbo.typePOItemCodeMatch AS (
    poitemcode varchar, itemcodeforloading varchar, createdby varchar, modifiedby varchar,
    createddate timestamp, updateddate timestamp
);

CREATE OR REPLACE FUNCTION dbo.spSelectPOItemCodeMatch() RETURNS SETOF poitemcodematches
LANGUAGE sql AS $$
    SELECT * FROM poitemcodematches ORDER BY poitemcode
$$;

CREATE OR REPLACE FUNCTION dbo.spInsertPOItemCodeMatch(typPOItemCodeMatch jsonb) RETURNS SETOF poitemcodematches
LANGUAGE sql AS $$
    INSERT INTO poitemcodematches
    SELECT t.poitemcode, t.itemcodeforloading, t.createdby, t.modifiedby, localtimestamp, NULL
    FROM jsonb_populate_recordset(NULL::dbo.typePOItemCodeMatch, typPOItemCodeMatch) t
    RETURNING *
$$;

CREATE OR REPLACE FUNCTION dbo.spUpdatePOItemCodeMatch(typPOItemCodeMatch jsonb) RETURNS SETOF poitemcodematches
LANGUAGE sql AS $$
    SELECT dbo.fnMasterToHistory('poitemcodematches', 'poitemcodematchhistories', 'poitemcode',
        ARRAY(SELECT t.poitemcode FROM jsonb_populate_recordset(NULL::dbo.typePOItemCodeMatch, typPOItemCodeMatch) t));
    UPDATE poitemcodematches m
    SET (poitemcode, itemcodeforloading, createdby, modifiedby, updateddate)
      = (t.poitemcode, t.itemcodeforloading, t.createdby, t.modifiedby, localtimestamp)
    FROM jsonb_populate_recordset(NULL::dbo.typePOItemCodeMatch, typPOItemCodeMatch) t
    WHERE m.poitemcode = t.poitemcode
    RETURNING m.*
$$;

CREATE OR REPLACE FUNCTION dbo.spDeletePOItemCodeMatch() RETURNS void
LANGUAGE sql AS $$
    SELECT dbo.fnMasterToHistory('poitemcodematches', 'poitemcodematchhistories', 'poitemcode', NULL);
    DELETE FROM poitemcodematches
$$;

-- POMaster: keyed by PowithItemCode.
DROP TYPE IF EXISTS dbo.typePOMaster CASCADE;
CREATE TYPE dbo.typePOMaster AS (
    powithitemcode varchar, customername varchar, customercode varchar, ponumber varchar,
    podate timestamp, pomodifieddate timestamp, potype varchar, poscanedimage varchar,
    hsncode varchar, salesordernumber varchar, poitemcode varchar, itemcodeforloading varchar,
    itemdescription varchar, revisionlevel varchar, unitcostorbasicprice numeric,
    podeliverydate timestamp, podeliveryqty integer, totalsaleprice numeric, uom integer,
    suom integer, taxset varchar, taxclass varchar, fulladdress varchar,
    realisticdeliverydate timestamp, comments varchar, customerserviceloadday varchar,
    planningloadday varchar, ageing varchar, tornereninvoicedate timestamp, dispatchedqty integer,
    dispatch100percentorpartial varchar, cot varchar, liveorretired varchar, remarks varchar,
    createdby varchar, modifiedby varchar, createddate timestamp, updateddate timestamp,
    status varchar
);

CREATE OR REPLACE FUNCTION dbo.spSelectPOMaster() RETURNS SETOF pomasters
LANGUAGE sql AS $$
    SELECT * FROM pomasters ORDER BY powithitemcode
$$;

CREATE OR REPLACE FUNCTION dbo.spInsertPOMaster(typPOMaster jsonb) RETURNS SETOF pomasters
LANGUAGE sql AS $$
    INSERT INTO pomasters
    SELECT t.powithitemcode, t.customername, t.customercode, t.ponumber, t.podate, t.pomodifieddate,
           t.potype, t.poscanedimage, t.hsncode, t.salesordernumber, t.poitemcode,
           t.itemcodeforloading, t.itemdescription, t.revisionlevel, t.unitcostorbasicprice,
           t.podeliverydate, t.podeliveryqty, t.totalsaleprice, t.uom, t.suom, t.taxset, t.taxclass,
           t.fulladdress, t.realisticdeliverydate, t.comments, t.customerserviceloadday,
           t.planningloadday, t.ageing, t.tornereninvoicedate, t.dispatchedqty,
           t.dispatch100percentorpartial, t.cot, t.liveorretired, t.remarks, t.createdby,
           t.modifiedby, localtimestamp, NULL, t.status
    FROM jsonb_populate_recordset(NULL::dbo.typePOMaster, typPOMaster) t
    RETURNING *
$$;

CREATE OR REPLACE FUNCTION dbo.spUpdatePOMaster(typPOMaster jsonb) RETURNS SETOF pomasters
LANGUAGE sql AS $$
    SELECT dbo.fnMasterToHistory('pomasters', 'pomasterhistories', 'powithitemcode',
        ARRAY(SELECT t.powithitemcode FROM jsonb_populate_recordset(NULL::dbo.typePOMaster, typPOMaster) t));
    UPDATE pomasters m
    SET (powithitemcode, customername, customercode, ponumber, podate, pomodifieddate, potype,
         poscanedimage, hsncode, salesordernumber, poitemcode, itemcodeforloading, itemdescription,
         revisionlevel, unitcostorbasicprice, podeliverydate, podeliveryqty, totalsaleprice, uom,
         suom, taxset, taxclass, fulladdress, realisticdeliverydate, comments,
         customerserviceloadday, planningloadday, ageing, tornereninvoicedate, dispatchedqty,
         dispatch100percentorpartial, cot, liveorretired, remarks, createdby, modifiedby,
         updateddate, status)
      = (t.powithitemcode, t.customername, t.customercode, t.ponumber, t.podate, t.pomodifieddate,
         t.potype, t.poscanedimage, t.hsncode, t.salesordernumber, t.poitemcode,
         t.itemcodeforloading, t.itemdescription, t.revisionlevel, t.unitcostorbasicprice,
         t.podeliverydate, t.podeliveryqty, t.totalsaleprice, t.uom, t.suom, t.taxset, t.taxclass,
         t.fulladdress, t.realisticdeliverydate, t.comments, t.customerserviceloadday,
         t.planningloadday, t.ageing, t.tornereninvoicedate, t.dispatchedqty,
         t.dispatch100percentorpartial, t.cot, t.liveorretired, t.remarks, t.createdby,
         t.modifiedby, localtimestamp, t.status)
    FROM jsonb_populate_recordset(NULL::dbo.typePOMaster, typPOMaster) t
    WHERE m.powithitemcode = t.powithitemcode
    RETURNING m.*
$$;

CREATE OR REPLACE FUNCTION dbo.spDeletePOMaster() RETURNS void
LANGUAGE sql AS $$
    SELECT dbo.fnMasterToHistory('pomasters', 'pomasterhistories', 'powithitemcode', NULL);
    DELETE FROM pomasters
$$;

-- Sets the posted PO lines' load day (PlanningLoadDay, the day the load-day lists read).
CREATE OR REPLACE FUNCTION dbo.spUpdatePOLoadday(typPOMaster jsonb, Loadday varchar) RETURNS SETOF pomasters
LANGUAGE sql AS $$
    SELECT dbo.fnMasterToHistory('pomasters', 'pomasterhistories', 'powithitemcode',
        ARRAY(SELECT t.powithitemcode FROM jsonb_populate_recordset(NULL::dbo.typePOMaster, typPOMaster) t));
    UPDATE pomasters m
    SET planningloadday = Loadday, updateddate = localtimestamp
    WHERE m.powithitemcode IN (SELECT t.powithitemcode
                               FROM jsonb_populate_recordset(NULL::dbo.typePOMaster, typPOMaster) t)
    RETURNING m.*
$$;

-- PriceMaster: keyed by Itemcode.
DROP TYPE IF EXISTS dbo.typePriceMaster CASCADE;
CREATE TYPE dbo.typePriceMaster AS (
    itemcode varchar, description varchar, referencestandard varchar,
    equivalenttornerenitemcode varchar, customer varchar, customercode varchar, hsncode varchar,
    revisionlevel varchar, uom integer, suom integer, basicprice numeric, taxset varchar,
    taxclass varchar, fulladdress varchar, createdby varchar, modifiedby varchar,
    createddate timestamp, updateddate timestamp
);

CREATE OR REPLACE FUNCTION dbo.spSelectPriceMaster() RETURNS SETOF pricemasters
LANGUAGE sql AS $$
    SELECT * FROM pricemasters ORDER BY itemcode
$$;

CREATE OR REPLACE FUNCTION dbo.spInsertPriceMaster(typPriceMaster jsonb) RETURNS SETOF pricemasters
LANGUAGE sql AS $$
    INSERT INTO pricemasters
    SELECT t.itemcode, t.description, t.referencestandard, t.equivalenttornerenitemcode, t.customer,
           t.customercode, t.hsncode, t.revisionlevel, t.uom, t.suom, t.basicprice, t.taxset,
           t.taxclass, t.fulladdress, t.createdby, t.modifiedby, localtimestamp, NULL
    FROM jsonb_populate_recordset(NULL::dbo.typePriceMaster, typPriceMaster) t
    RETURNING *
$$;

CREATE OR REPLACE FUNCTION dbo.spUpdatePriceMaster(typPriceMaster jsonb) RETURNS SETOF pricemasters
LANGUAGE sql AS $$
    SELECT dbo.fnMasterToHistory('pricemasters', 'pricemasterhistories', 'itemcode',
        ARRAY(SELECT t.itemcode FROM jsonb_populate_recordset(NULL::dbo.typePriceMaster, typPriceMaster) t));
    UPDATE pricemasters m
    SET (itemcode, description, referencestandard, equivalenttornerenitemcode, customer,
         customercode, hsncode, revisionlevel, uom, suom, basicprice, taxset, taxclass, fulladdress,
         createdby, modifiedby, updateddate)
      = (t.itemcode, t.description, t.referencestandard, t.equivalenttornerenitemcode, t.customer,
         t.customercode, t.hsncode, t.revisionlevel, t.uom, t.suom, t.basicprice, t.taxset,
         t.taxclass, t.fulladdress, t.createdby, t.modifiedby, localtimestamp)
    FROM jsonb_populate_recordset(NULL::dbo.typePriceMaster, typPriceMaster) t
    WHERE m.itemcode = t.itemcode
    RETURNING m.*
$$;

CREATE OR REPLACE FUNCTION dbo.spDeletePriceMaster() RETURNS void
LANGUAGE sql AS $$
    SELECT dbo.fnMasterToHistory('pricemasters', 'pricemasterhistories', 'itemcode', NULL);
    DELETE FROM pricemasters
$$;
