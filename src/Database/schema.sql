-- VMR client database (SQL Server). Run once in an empty database, e.g.
--   sqlcmd -S <server> -d VMR -i schema.sql
-- stubs/tds_server.py loads this same script into SQLite when it starts.

-- Counters: GetNextBatch / GetBarcode read each value + 1; AddNewBatch writes them back.
CREATE TABLE tbl_settings (BatchNumber int, Barcode int);
INSERT INTO tbl_settings (BatchNumber, Barcode) VALUES (0, 0);

CREATE TABLE tbl_batch (id int IDENTITY(1,1) PRIMARY KEY, Batch nvarchar(50), Submitted bit, DateAdded datetime, Status int);

-- One row per item. Each capture item (tbl_captureItems.FieldName) is also a column here,
-- added with ALTER TABLE tbl_main ADD <FieldName> nvarchar(50).
CREATE TABLE tbl_main (Barcode nvarchar(50), Batch nvarchar(50), AppNo nvarchar(50), Amendment int, PageCount int,
    DateEntered datetime, DateSubmitted datetime, DateProcessed datetime, VMRNumber nvarchar(50));

CREATE TABLE tbl_captureItems (id int IDENTITY(1,1) PRIMARY KEY, FieldName nvarchar(50), Capture bit, DisplayOrder int,
    Lookup bit, MapTo nvarchar(50));

-- Queued batches.
CREATE TABLE tbl_process (BatchNumber nvarchar(50));
