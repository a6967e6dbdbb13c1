-- The procedures of the master controllers AssemblyMaster, ComponentMaster, CTQMaster, CustomerMaster,
-- DummyMaster, IndividualBatch, ItemMaster and ItemMasterRM, with their table types.
-- Each master has the same four procedures on its table (the DbSet's):
--   spSelectX: every row; spInsertX: adds the rows of the table-valued parameter (jsonb), stamping
--   Createddate, and returns them; spUpdateX: gives the rows with the posted rows' key the posted
--   values, stamping Updateddate (Createddate stays), and returns them; spDeleteX: clears the table.
-- Update and delete first copy the rows they overwrite or clear into the master's History table.

-- Copies the rows of a master table whose key column is one of keys (every row when keys is NULL)
-- into its History table. The History table mirrors the master column for column, so the columns are
-- matched by name; a History table's own identity column, which the master lacks, is generated.
CREATE OR REPLACE FUNCTION dbo.fnMasterToHistory(master text, history text, keycolumn text, keys text[])
RETURNS void
LANGUAGE plpgsql AS $$
DECLARE
    columns text;
BEGIN
    SELECT string_agg(quote_ident(column_name), ', ' ORDER BY ordinal_position) INTO columns
    FROM information_schema.columns
    WHERE table_schema = 'dbo' AND table_name = master;
    EXECUTE format('INSERT INTO dbo.%I (%s) SELECT %s FROM dbo.%I WHERE $1 IS NULL OR %I::text = ANY($1)',
        history, columns, columns, master, keycolumn)
    USING keys;
END
$$;

-- AssemblyMaster (AssemblyMasterController): table assemblymasters, history assemblymasterhistories, key assemblyidentity.
DROP TYPE IF EXISTS dbo.typeAssemblyMaster CASCADE;
CREATE TYPE dbo.typeAssemblyMaster AS (
    assemblyidentity integer, assemblynumber varchar, assemblydescription varchar, itemcode varchar,
    itemcodedescription varchar, qty integer, remarks varchar, createdby varchar, modifiedby varchar,
    createddate timestamp, updateddate timestamp
);

CREATE OR REPLACE FUNCTION dbo.spSelectAssemplyMaster() RETURNS SETOF dbo.assemblymasters
LANGUAGE sql AS $$
    SELECT * FROM dbo.assemblymasters
$$;

CREATE OR REPLACE FUNCTION dbo.spInsertAssemplyMaster(typAssemply jsonb) RETURNS SETOF dbo.assemblymasters
LANGUAGE sql AS $$
    INSERT INTO dbo.assemblymasters (
        assemblynumber, assemblydescription, itemcode, itemcodedescription, qty, remarks, createdby,
        modifiedby, createddate, updateddate)
    SELECT
        assemblynumber, assemblydescription, itemcode, itemcodedescription, qty, remarks, createdby,
        modifiedby, localtimestamp, updateddate
    FROM jsonb_populate_recordset(null::dbo.typeAssemblyMaster, typAssemply)
    RETURNING *
$$;

CREATE OR REPLACE FUNCTION dbo.spUpdateAssemplyMaster(typAssemply jsonb) RETURNS SETOF dbo.assemblymasters
LANGUAGE sql AS $$
    SELECT dbo.fnMasterToHistory('assemblymasters', 'assemblymasterhistories', 'assemblyidentity',
        ARRAY(SELECT assemblyidentity::text FROM jsonb_populate_recordset(null::dbo.typeAssemblyMaster, typAssemply)));
    UPDATE dbo.assemblymasters m SET
        assemblynumber = p.assemblynumber, assemblydescription = p.assemblydescription, itemcode = p.itemcode,
        itemcodedescription = p.itemcodedescription, qty = p.qty, remarks = p.remarks, createdby = p.createdby,
        modifiedby = p.modifiedby, updateddate = localtimestamp
    FROM jsonb_populate_recordset(null::dbo.typeAssemblyMaster, typAssemply) p
    WHERE m.assemblyidentity = p.assemblyidentity
    RETURNING m.*
$$;

CREATE OR REPLACE FUNCTION dbo.spDeleteAssemplyMaster() RETURNS void
LANGUAGE sql AS $$
    SELECT dbo.fnMasterToHistory('assemblymasters', 'assemblymasterhistories', 'assemblyidentity', NULL);
    DELETE FROM dbo.assemblymasters
$$;

-- ComponentMaster (ComponentMasterController): table componentmasters, history componentmasterhistories, key itemcode.
DROP TYPE IF EXISTS dbo.typeComponentMaster CASCADE;
CREATE TYPE dbo.typeComponentMaster AS (
    itemcode varchar, description varchar, rmcode varchar, rmdescription varchar, size1 varchar, size2 varchar,
    size3 varchar, remarks varchar, createdby varchar, modifiedby varchar, createddate timestamp,
    updateddate timestamp
);

CREATE OR REPLACE FUNCTION dbo.spSelectComponentMaster() RETURNS SETOF dbo.componentmasters
LANGUAGE sql AS $$
    SELECT * FROM dbo.componentmasters
$$;

CREATE OR REPLACE FUNCTION dbo.spInsertComponentMaster(typComponentMaster jsonb) RETURNS SETOF dbo.componentmasters
LANGUAGE sql AS $$
    INSERT INTO dbo.componentmasters (
        itemcode, description, rmcode, rmdescription, size1, size2, size3, remarks, createdby, modifiedby,
        createddate, updateddate)
    SELECT
        itemcode, description, rmcode, rmdescription, size1, size2, size3, remarks, createdby, modifiedby,
        localtimestamp, updateddate
    FROM jsonb_populate_recordset(null::dbo.typeComponentMaster, typComponentMaster)
    RETURNING *
$$;

CREATE OR REPLACE FUNCTION dbo.spUpdateComponentMaster(typComponentMaster jsonb) RETURNS SETOF dbo.componentmasters
LANGUAGE sql AS $$
    SELECT dbo.fnMasterToHistory('componentmasters', 'componentmasterhistories', 'itemcode',
        ARRAY(SELECT itemcode FROM jsonb_populate_recordset(null::dbo.typeComponentMaster, typComponentMaster)));
    UPDATE dbo.componentmasters m SET
        description = p.description, rmcode = p.rmcode, rmdescription = p.rmdescription, size1 = p.size1,
        size2 = p.size2, size3 = p.size3, remarks = p.remarks, createdby = p.createdby,
        modifiedby = p.modifiedby, updateddate = localtimestamp
    FROM jsonb_populate_recordset(null::dbo.typeComponentMaster, typComponentMaster) p
    WHERE m.itemcode = p.itemcode
    RETURNING m.*
$$;

CREATE OR REPLACE FUNCTION dbo.spDeleteComponentMaster() RETURNS void
LANGUAGE sql AS $$
    SELECT dbo.fnMasterToHistory('componentmasters', 'componentmasterhistories', 'itemcode', NULL);
    DELETE FROM dbo.componentmasters
$$;

-- CTQMaster (CTQMasterController): table ctqmasters, history ctqmasterhistories, key itemcodewithprocess.
DROP TYPE IF EXISTS dbo.typeCTQMaster CASCADE;
CREATE TYPE dbo.typeCTQMaster AS (
    itemcodewithprocess varchar, customername varchar, itemcode varchar, description varchar, revision varchar,
    drawingnum varchar, liveorretired varchar, process varchar, dim1 varchar, min1 varchar, max1 varchar,
    dim2 varchar, min2 varchar, max2 varchar, dim3 varchar, min3 varchar, max3 varchar, dim4 varchar,
    min4 varchar, max4 varchar, dim5 varchar, min5 varchar, max5 varchar, dim6 varchar, min6 varchar,
    max6 varchar, dim7 varchar, min7 varchar, max7 varchar, dim8 varchar, min8 varchar, max8 varchar,
    dim9 varchar, min9 varchar, max9 varchar, dim10 varchar, min10 varchar, max10 varchar,
    drawingprojection varchar, remarks varchar, createdby varchar, modifiedby varchar, createddate timestamp,
    updateddate timestamp
);

CREATE OR REPLACE FUNCTION dbo.spSelectCTQMaster() RETURNS SETOF dbo.ctqmasters
LANGUAGE sql AS $$
    SELECT * FROM dbo.ctqmasters
$$;

CREATE OR REPLACE FUNCTION dbo.spInsertCTQMaster(typCTQMaster jsonb) RETURNS SETOF dbo.ctqmasters
LANGUAGE sql AS $$
    INSERT INTO dbo.ctqmasters (
        itemcodewithprocess, customername, itemcode, description, revision, drawingnum, liveorretired, process,
        dim1, min1, max1, dim2, min2, max2, dim3, min3, max3, dim4, min4, max4, dim5, min5, max5, dim6, min6,
        max6, dim7, min7, max7, dim8, min8, max8, dim9, min9, max9, dim10, min10, max10, drawingprojection,
        remarks, createdby, modifiedby, createddate, updateddate)
    SELECT
        itemcodewithprocess, customername, itemcode, description, revision, drawingnum, liveorretired, process,
        dim1, min1, max1, dim2, min2, max2, dim3, min3, max3, dim4, min4, max4, dim5, min5, max5, dim6, min6,
        max6, dim7, min7, max7, dim8, min8, max8, dim9, min9, max9, dim10, min10, max10, drawingprojection,
        remarks, createdby, modifiedby, localtimestamp, updateddate
    FROM jsonb_populate_recordset(null::dbo.typeCTQMaster, typCTQMaster)
    RETURNING *
$$;

CREATE OR REPLACE FUNCTION dbo.spUpdateCTQMaster(typCTQMaster jsonb) RETURNS SETOF dbo.ctqmasters
LANGUAGE sql AS $$
    SELECT dbo.fnMasterToHistory('ctqmasters', 'ctqmasterhistories', 'itemcodewithprocess',
        ARRAY(SELECT itemcodewithprocess FROM jsonb_populate_recordset(null::dbo.typeCTQMaster, typCTQMaster)));
    UPDATE dbo.ctqmasters m SET
        customername = p.customername, itemcode = p.itemcode, description = p.description,
        revision = p.revision, drawingnum = p.drawingnum, liveorretired = p.liveorretired, process = p.process,
        dim1 = p.dim1, min1 = p.min1, max1 = p.max1, dim2 = p.dim2, min2 = p.min2, max2 = p.max2,
        dim3 = p.dim3, min3 = p.min3, max3 = p.max3, dim4 = p.dim4, min4 = p.min4, max4 = p.max4,
        dim5 = p.dim5, min5 = p.min5, max5 = p.max5, dim6 = p.dim6, min6 = p.min6, max6 = p.max6,
        dim7 = p.dim7, min7 = p.min7, max7 = p.max7, dim8 = p.dim8, min8 = p.min8, max8 = p.max8,
        dim9 = p.dim9, min9 = p.min9, max9 = p.max9, dim10 = p.dim10, min10 = p.min10, max10 = p.max10,
        drawingprojection = p.drawingprojection, remarks = p.remarks, createdby = p.createdby,
        modifiedby = p.modifiedby, updateddate = localtimestamp
    FROM jsonb_populate_recordset(null::dbo.typeCTQMaster, typCTQMaster) p
    WHERE m.itemcodewithprocess = p.itemcodewithprocess
    RETURNING m.*
$$;

CREATE OR REPLACE FUNCTION dbo.spDeleteCTQMaster() RETURNS void
LANGUAGE sql AS $$
    SELECT dbo.fnMasterToHistory('ctqmasters', 'ctqmasterhistories', 'itemcodewithprocess', NULL);
    DELETE FROM dbo.ctqmasters
$$;

-- CustomerMaster (CustomerMasterController): table customermasters, history customermasterhistories, key newcustomercode.
DROP TYPE IF EXISTS dbo.typeCustomerMaster CASCADE;
CREATE TYPE dbo.typeCustomerMaster AS (
    newcustomercode varchar, customercode varchar, customername varchar, hsncode varchar, gstinnumber varchar,
    address varchar, paymentterms varchar, remarks varchar, createdby varchar, modifiedby varchar,
    createddate timestamp, updateddate timestamp, shortform varchar
);

CREATE OR REPLACE FUNCTION dbo.spSelectCustomerMaster() RETURNS SETOF dbo.customermasters
LANGUAGE sql AS $$
    SELECT * FROM dbo.customermasters
$$;

CREATE OR REPLACE FUNCTION dbo.spInsertCustomerMaster(typCustomerMaster jsonb) RETURNS void
LANGUAGE sql AS $$
    INSERT INTO dbo.customermasters (
        newcustomercode, customercode, customername, hsncode, gstinnumber, address, paymentterms, remarks,
        createdby, modifiedby, createddate, updateddate, shortform)
    SELECT
        newcustomercode, customercode, customername, hsncode, gstinnumber, address, paymentterms, remarks,
        createdby, modifiedby, localtimestamp, updateddate, shortform
    FROM jsonb_populate_recordset(null::dbo.typeCustomerMaster, typCustomerMaster)
$$;

CREATE OR REPLACE FUNCTION dbo.spUpdateCustomerMaster(typCustomerMaster jsonb) RETURNS SETOF dbo.customermasters
LANGUAGE sql AS $$
    SELECT dbo.fnMasterToHistory('customermasters', 'customermasterhistories', 'newcustomercode',
        ARRAY(SELECT newcustomercode FROM jsonb_populate_recordset(null::dbo.typeCustomerMaster, typCustomerMaster)));
    UPDATE dbo.customermasters m SET
        customercode = p.customercode, customername = p.customername, hsncode = p.hsncode,
        gstinnumber = p.gstinnumber, address = p.address, paymentterms = p.paymentterms, remarks = p.remarks,
        createdby = p.createdby, modifiedby = p.modifiedby, shortform = p.shortform,
        updateddate = localtimestamp
    FROM jsonb_populate_recordset(null::dbo.typeCustomerMaster, typCustomerMaster) p
    WHERE m.newcustomercode = p.newcustomercode
    RETURNING m.*
$$;

CREATE OR REPLACE FUNCTION dbo.spDeleteCustomerMaster() RETURNS void
LANGUAGE sql AS $$
    SELECT dbo.fnMasterToHistory('customermasters', 'customermasterhistories', 'newcustomercode', NULL);
    DELETE FROM dbo.customermasters
$$;

-- DummyMaster (DummyMasterController): table dummymasters, history dummymasterhistories, key loaddaywithitemcode.
DROP TYPE IF EXISTS dbo.typeDummyMaster CASCADE;
CREATE TYPE dbo.typeDummyMaster AS (
    loaddaywithitemcode varchar, customername varchar, customercode varchar, itemcodeforloading varchar,
    itemdescription varchar, revisionlevel varchar, deliveryqty integer, uom integer, suom integer,
    customerserviceloadday varchar, planningloadday varchar, ageing varchar, liveorretired varchar,
    reasonforloading varchar, status varchar, currentqty integer, adjustedinpoloadday1 varchar,
    adjustedqty1 integer, adjustedinpoloadday2 varchar, adjustedqty2 integer, adjustedinpoloadday3 varchar,
    adjustedqty3 integer, adjustedinpoloadday4 varchar, adjustedqty4 integer, adjustedinpoloadday5 varchar,
    adjustedqty5 integer, createdby varchar, modifiedby varchar, createddate timestamp, updateddate timestamp
);

CREATE OR REPLACE FUNCTION dbo.spSelectDummyMaster() RETURNS SETOF dbo.dummymasters
LANGUAGE sql AS $$
    SELECT * FROM dbo.dummymasters
$$;

CREATE OR REPLACE FUNCTION dbo.spInsertDummyMaster(typDummyMaster jsonb) RETURNS SETOF dbo.dummymasters
LANGUAGE sql AS $$
    INSERT INTO dbo.dummymasters (
        loaddaywithitemcode, customername, customercode, itemcodeforloading, itemdescription, revisionlevel,
        deliveryqty, uom, suom, customerserviceloadday, planningloadday, ageing, liveorretired,
        reasonforloading, status, currentqty, adjustedinpoloadday1, adjustedqty1, adjustedinpoloadday2,
        adjustedqty2, adjustedinpoloadday3, adjustedqty3, adjustedinpoloadday4, adjustedqty4,
        adjustedinpoloadday5, adjustedqty5, createdby, modifiedby, createddate, updateddate)
    SELECT
        loaddaywithitemcode, customername, customercode, itemcodeforloading, itemdescription, revisionlevel,
        deliveryqty, uom, suom, customerserviceloadday, planningloadday, ageing, liveorretired,
        reasonforloading, status, currentqty, adjustedinpoloadday1, adjustedqty1, adjustedinpoloadday2,
        adjustedqty2, adjustedinpoloadday3, adjustedqty3, adjustedinpoloadday4, adjustedqty4,
        adjustedinpoloadday5, adjustedqty5, createdby, modifiedby, localtimestamp, updateddate
    FROM jsonb_populate_recordset(null::dbo.typeDummyMaster, typDummyMaster)
    RETURNING *
$$;

CREATE OR REPLACE FUNCTION dbo.spUpdateDummyMaster(typDummyMaster jsonb) RETURNS SETOF dbo.dummymasters
LANGUAGE sql AS $$
    SELECT dbo.fnMasterToHistory('dummymasters', 'dummymasterhistories', 'loaddaywithitemcode',
        ARRAY(SELECT loaddaywithitemcode FROM jsonb_populate_recordset(null::dbo.typeDummyMaster, typDummyMaster)));
    UPDATE dbo.dummymasters m SET
        customername = p.customername, customercode = p.customercode,
        itemcodeforloading = p.itemcodeforloading, itemdescription = p.itemdescription,
        revisionlevel = p.revisionlevel, deliveryqty = p.deliveryqty, uom = p.uom, suom = p.suom,
        customerserviceloadday = p.customerserviceloadday, planningloadday = p.planningloadday,
        ageing = p.ageing, liveorretired = p.liveorretired, reasonforloading = p.reasonforloading,
        status = p.status, currentqty = p.currentqty, adjustedinpoloadday1 = p.adjustedinpoloadday1,
        adjustedqty1 = p.adjustedqty1, adjustedinpoloadday2 = p.adjustedinpoloadday2,
        adjustedqty2 = p.adjustedqty2, adjustedinpoloadday3 = p.adjustedinpoloadday3,
        adjustedqty3 = p.adjustedqty3, adjustedinpoloadday4 = p.adjustedinpoloadday4,
        adjustedqty4 = p.adjustedqty4, adjustedinpoloadday5 = p.adjustedinpoloadday5,
        adjustedqty5 = p.adjustedqty5, createdby = p.createdby, modifiedby = p.modifiedby,
        updateddate = localtimestamp
    FROM jsonb_populate_recordset(null::dbo.typeDummyMaster, typDummyMaster) p
    WHERE m.loaddaywithitemcode = p.loaddaywithitemcode
    RETURNING m.*
$$;

-- Sets the planning load day of the posted rows (by LoaddaywithItemcode) to @Loadday, the day
-- GET api/DummyMaster/{Loadday} lists them under; the rows as they were go to the history.
CREATE OR REPLACE FUNCTION dbo.spUpdateDummyPOLoadday(typDummyMaster jsonb, Loadday varchar) RETURNS SETOF dbo.dummymasters
LANGUAGE sql AS $$
    SELECT dbo.fnMasterToHistory('dummymasters', 'dummymasterhistories', 'loaddaywithitemcode',
        ARRAY(SELECT loaddaywithitemcode FROM jsonb_populate_recordset(null::dbo.typeDummyMaster, typDummyMaster)));
    UPDATE dbo.dummymasters m SET planningloadday = Loadday, updateddate = localtimestamp
    WHERE m.loaddaywithitemcode IN (SELECT loaddaywithitemcode FROM jsonb_populate_recordset(null::dbo.typeDummyMaster, typDummyMaster))
    RETURNING m.*
$$;

CREATE OR REPLACE FUNCTION dbo.spDeleteDummyMaster() RETURNS void
LANGUAGE sql AS $$
    SELECT dbo.fnMasterToHistory('dummymasters', 'dummymasterhistories', 'loaddaywithitemcode', NULL);
    DELETE FROM dbo.dummymasters
$$;

-- IndividualBatch (IndividualBatchController): table individualbatches, history individualbatchhistories, key partnumber.
DROP TYPE IF EXISTS dbo.typeIndividualBatch CASCADE;
CREATE TYPE dbo.typeIndividualBatch AS (
    partnumber varchar, iorb varchar, createdby varchar, modifiedby varchar, createddate timestamp,
    updateddate timestamp
);

CREATE OR REPLACE FUNCTION dbo.spSelectIndividualBatch() RETURNS SETOF dbo.individualbatches
LANGUAGE sql AS $$
    SELECT * FROM dbo.individualbatches
$$;

CREATE OR REPLACE FUNCTION dbo.spInsertIndividualBatch(typIndividualBatch jsonb) RETURNS SETOF dbo.individualbatches
LANGUAGE sql AS $$
    INSERT INTO dbo.individualbatches (
        partnumber, iorb, createdby, modifiedby, createddate, updateddate)
    SELECT
        partnumber, iorb, createdby, modifiedby, localtimestamp, updateddate
    FROM jsonb_populate_recordset(null::dbo.typeIndividualBatch, typIndividualBatch)
    RETURNING *
$$;

CREATE OR REPLACE FUNCTION dbo.spUpdateIndividualBatch(typIndividualBatch jsonb) RETURNS SETOF dbo.individualbatches
LANGUAGE sql AS $$
    SELECT dbo.fnMasterToHistory('individualbatches', 'individualbatchhistories', 'partnumber',
        ARRAY(SELECT partnumber FROM jsonb_populate_recordset(null::dbo.typeIndividualBatch, typIndividualBatch)));
    UPDATE dbo.individualbatches m SET
        iorb = p.iorb, createdby = p.createdby, modifiedby = p.modifiedby, updateddate = localtimestamp
    FROM jsonb_populate_recordset(null::dbo.typeIndividualBatch, typIndividualBatch) p
    WHERE m.partnumber = p.partnumber
    RETURNING m.*
$$;

CREATE OR REPLACE FUNCTION dbo.spDeleteIndividualBatch() RETURNS void
LANGUAGE sql AS $$
    SELECT dbo.fnMasterToHistory('individualbatches', 'individualbatchhistories', 'partnumber', NULL);
    DELETE FROM dbo.individualbatches
$$;

-- ItemMaster (ItemMasterController): table itemmasters, history itemmasterhistories, key itemcode.
DROP TYPE IF EXISTS dbo.typeItemMaster CASCADE;
CREATE TYPE dbo.typeItemMaster AS (
    itemcode varchar
);

CREATE OR REPLACE FUNCTION dbo.spSelectItemMaster() RETURNS SETOF dbo.itemmasters
LANGUAGE sql AS $$
    SELECT * FROM dbo.itemmasters
$$;

CREATE OR REPLACE FUNCTION dbo.spInsertItemMaster(typItemMaster jsonb) RETURNS SETOF dbo.itemmasters
LANGUAGE sql AS $$
    INSERT INTO dbo.itemmasters (
        itemcode)
    SELECT
        itemcode
    FROM jsonb_populate_recordset(null::dbo.typeItemMaster, typItemMaster)
    RETURNING *
$$;

CREATE OR REPLACE FUNCTION dbo.spUpdateItemMaster(typItemMaster jsonb) RETURNS SETOF dbo.itemmasters
LANGUAGE sql AS $$
    SELECT dbo.fnMasterToHistory('itemmasters', 'itemmasterhistories', 'itemcode',
        ARRAY(SELECT itemcode FROM jsonb_populate_recordset(null::dbo.typeItemMaster, typItemMaster)));
    UPDATE dbo.itemmasters m SET
        itemcode = p.itemcode
    FROM jsonb_populate_recordset(null::dbo.typeItemMaster, typItemMaster) p
    WHERE m.itemcode = p.itemcode
    RETURNING m.*
$$;

CREATE OR REPLACE FUNCTION dbo.spDeleteItemMaster() RETURNS void
LANGUAGE sql AS $$
    SELECT dbo.fnMasterToHistory('itemmasters', 'itemmasterhistories', 'itemcode', NULL);
    DELETE FROM dbo.itemmasters
$$;

-- ItemMasterRM (ItemMasterRMController): table itemmasterrms, history itemmasterrmhistories, key itemcode.
DROP TYPE IF EXISTS dbo.typeItemMasterRM CASCADE;
CREATE TYPE dbo.typeItemMasterRM AS (
    itemcode varchar
);

CREATE OR REPLACE FUNCTION dbo.spSelectItemMasterRM() RETURNS SETOF dbo.itemmasterrms
LANGUAGE sql AS $$
    SELECT * FROM dbo.itemmasterrms
$$;

CREATE OR REPLACE FUNCTION dbo.spInsertItemMasterRM(typItemMasterRM jsonb) RETURNS void
LANGUAGE sql AS $$
    INSERT INTO dbo.itemmasterrms (
        itemcode)
    SELECT
        itemcode
    FROM jsonb_populate_recordset(null::dbo.typeItemMasterRM, typItemMasterRM)
$$;

CREATE OR REPLACE FUNCTION dbo.spUpdateItemMasterRM(typItemMasterRM jsonb) RETURNS SETOF dbo.itemmasterrms
LANGUAGE sql AS $$
    SELECT dbo.fnMasterToHistory('itemmasterrms', 'itemmasterrmhistories', 'itemcode',
        ARRAY(SELECT itemcode FROM jsonb_populate_recordset(null::dbo.typeItemMasterRM, typItemMasterRM)));
    UPDATE dbo.itemmasterrms m SET
        itemcode = p.itemcode
    FROM jsonb_populate_recordset(null::dbo.typeItemMasterRM, typItemMasterRM) p
    WHERE m.itemcode = p.itemcode
    RETURNING m.*
$$;

CREATE OR REPLACE FUNCTION dbo.spDeleteItemMasterRM() RETURNS void
LANGUAGE sql AS $$
    SELECT dbo.fnMasterToHistory('itemmasterrms', 'itemmasterrmhistories', 'itemcode', NULL);
    DELETE FROM dbo.itemmasterrms
$$;

