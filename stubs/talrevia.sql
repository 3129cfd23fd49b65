-- Stand-in for the Talrevia estimating server's database (another product, not available): the tables and
-- functions drameNex reads and calls (talreviaEditWBSAction.AddItems, ProjectsHostServices.UpdateWPsTable),
-- written from those callers for PostgreSQL 15.

CREATE TABLE IF NOT EXISTS PRICELIST_PRODUCT (PP_ID serial PRIMARY KEY, PP_INFOID int, PP_DESCR varchar(255),
    PP_UNIT varchar(20), PP_PRICE numeric(18,2));

CREATE TABLE IF NOT EXISTS MASTERSTRUCTURE (MS_ID serial PRIMARY KEY, MS_DESCR varchar(255), MS_UNIT varchar(20));

CREATE TABLE IF NOT EXISTS MASTERSTRUCTURE_ITEM (MSI_ID serial PRIMARY KEY, MSI_MSID int, MSI_POS int,
    MSI_DESCR varchar(255), MSI_UNIT varchar(20), MSI_PRICE numeric(18,2));

CREATE TABLE IF NOT EXISTS ESTIMATE_ITEM (RECORDLINK serial PRIMARY KEY, ESTIMATEID int, COSTCENTERID int, POS int,
    HEADERLINK int, DESCR varchar(255), UNIT varchar(20), PRICE numeric(18,2), TAXRATE numeric(9,4),
    PRICINGPOLICY int, ESTIMATEFILTER int);

-- product links draw their ids from the records' sequence: drameNex keys both in alcPMWPsInterfaceToTalrevia.talreviaId
CREATE TABLE IF NOT EXISTS PRODUCT_LINK (PLK_ID int PRIMARY KEY DEFAULT nextval('estimate_item_recordlink_seq'),
    PLK_QLINKCODE int, PLK_RECORDLINK int, PLK_INFOID int);

CREATE TABLE IF NOT EXISTS ALCPMWPSINTERFACETOBZPRC (WPGID varchar(36), BZPRCID int);

CREATE TABLE IF NOT EXISTS alcPMWPsInterfaceToTalrevia (WPGID varchar(36), talreviaId int, talreviaEstimateId int);

-- Copies a price-list product into the estimate (top level, under the cost centre) and links it to its product info.
CREATE OR REPLACE FUNCTION COPY_PRODUCT_FROM_PRICELIST(estimateId int, costCenterId int, productId int, pos int,
    reserved int, infoId int, pricingPolicy int, estimateFilter int)
RETURNS TABLE (RECORDLINK int) LANGUAGE sql AS $$
    WITH item AS (
        INSERT INTO ESTIMATE_ITEM (ESTIMATEID, COSTCENTERID, POS, DESCR, UNIT, PRICE, PRICINGPOLICY, ESTIMATEFILTER)
        SELECT estimateId, costCenterId, pos, PP_DESCR, PP_UNIT, PP_PRICE, pricingPolicy, estimateFilter
        FROM PRICELIST_PRODUCT WHERE PP_ID = productId
        RETURNING RECORDLINK)
    INSERT INTO PRODUCT_LINK (PLK_QLINKCODE, PLK_RECORDLINK, PLK_INFOID)
    SELECT estimateId, RECORDLINK, infoId FROM item
    RETURNING PLK_RECORDLINK;
$$;

-- Copies a master structure into the estimate: a top-level header priced at the sum of its items, the items below it.
CREATE OR REPLACE FUNCTION COPY_MASTERSTRUCTURETOESTIMATE(structureId int, costCenterId int, estimateId int,
    reserved1 int, reserved2 int, pos int, reserved3 int, taxRate numeric, pricingPolicy int, estimateFilter int)
RETURNS TABLE (HEADERRECORDLINK int) LANGUAGE sql AS $$
    WITH header AS (
        INSERT INTO ESTIMATE_ITEM (ESTIMATEID, COSTCENTERID, POS, DESCR, UNIT, PRICE, TAXRATE, PRICINGPOLICY,
            ESTIMATEFILTER)
        SELECT estimateId, costCenterId, pos, MS_DESCR, MS_UNIT,
            (SELECT coalesce(sum(MSI_PRICE), 0) FROM MASTERSTRUCTURE_ITEM WHERE MSI_MSID = structureId),
            taxRate, pricingPolicy, estimateFilter
        FROM MASTERSTRUCTURE WHERE MS_ID = structureId
        RETURNING RECORDLINK),
    children AS (
        INSERT INTO ESTIMATE_ITEM (ESTIMATEID, COSTCENTERID, POS, HEADERLINK, DESCR, UNIT, PRICE, TAXRATE,
            PRICINGPOLICY, ESTIMATEFILTER)
        SELECT estimateId, costCenterId, row_number() OVER (ORDER BY MSI_POS, MSI_ID), header.RECORDLINK, MSI_DESCR,
            MSI_UNIT, MSI_PRICE, taxRate, pricingPolicy, estimateFilter
        FROM header, MASTERSTRUCTURE_ITEM WHERE MSI_MSID = structureId)
    SELECT RECORDLINK FROM header;
$$;
