-- The workgroup file of the OleDb stand-in (stubs/OleDb): the user accounts that an
-- OleDbConnection's User ID and Password are checked against on Open. Made with
--   sqlite3 Zaldevex.mdw < Workgroup.sql
-- Admin, with an empty password, is there by default.
CREATE TABLE Users (Name TEXT PRIMARY KEY COLLATE NOCASE, Password TEXT NOT NULL DEFAULT '');
INSERT INTO Users (Name) VALUES ('Admin');
