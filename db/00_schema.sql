-- The database's own objects live in schema dbo, SQL Server's default schema.
CREATE SCHEMA IF NOT EXISTS dbo;
