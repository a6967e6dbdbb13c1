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
