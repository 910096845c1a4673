-- Stand-in: the tables of the Nexo automation stand-in (stubs/NexoSfera) beside the ModelDanychContainer
-- tables of nexo.sql, for what a document written through the Sfera keeps and nexo.sql has no column for.
-- ModelDanychContainer.Dokumenty.Typ of the documents the Sfera stand-in writes: 11 PW, 12 RW.
CREATE TABLE nxs_Dokument (
    Dokument_Id int NOT NULL PRIMARY KEY,
    Nr int NOT NULL
)
GO
CREATE TABLE nxs_Pozycja (
    Pozycja_Id int NOT NULL PRIMARY KEY,
    KodDostawy nvarchar(50) NULL
)
GO
