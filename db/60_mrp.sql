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
