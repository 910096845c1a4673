-- Stand-in: the tables of the ERP automation stand-in (stubs/InsERT) beside the ERP tables of gt.sql, for
-- what a document written through the automation keeps and gt.sql has no column for.
-- dok__Dokument.dok_Typ of the documents the automation writes: 10 MM, 11 PW, 12 RW, 13 ZD.
CREATE TABLE ins_Dokument (
    idk_DokId int NOT NULL PRIMARY KEY,
    idk_MagOdbId int NULL,
    idk_DataMag datetime NULL
)
GO
CREATE TABLE ins_Pozycja (
    ipz_ObId int NOT NULL PRIMARY KEY,
    ipz_KodDostawy nvarchar(50) NULL
)
GO
