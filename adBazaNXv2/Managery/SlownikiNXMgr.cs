/*
 * Small read-only managers for the NX dictionaries: warehouses, operators, price levels,
 * categories, product groups, features and custom-field names. Each method sends one fixed SELECT
 * through the inherited Pobierz or PobierzJeden, with a method label for error text and a row
 * mapper. Mappers read unprefixed columns by passing an empty prefix and ignore the database
 * argument. Values such as ids go in as SqlParameter objects and never as SQL text. Lists come
 * sorted by Symbol or Id.
 */
using System.Data.SqlClient;
using System.Runtime.InteropServices;
using adBazaERP;
using adBazaERP.Encje;
using adBazaERP.Managery;
using adBazaNXv2.Encje;

namespace adBazaNXv2.Managery
{
    [ComVisible(false)]
    public class MagazynyNXMgr : MgrBazowy<MagazynERP, IMagazynERP>, IMagazynyMgr
    {
        private const string MAGAZYN = "SELECT Id, Symbol, Nazwa FROM [ModelDanychContainer].[Magazyny]";

        public MagazynyNXMgr(IBazaERP erp) : base(erp) { }

        public bool PobierzMagazyny(out IMagazynERP[] magazyny, out string err)
        {
            // MagazynERP.EncjaZRow gets an empty prefix, matching the bare Id, Symbol and Nazwa
            // columns of MAGAZYN.
            return Pobierz(out magazyny, out err, "PobierzMagazyny()", MAGAZYN + " ORDER BY Symbol", (r, b) => MagazynERP.EncjaZRow(r, ""));
        }

        /// <summary>The warehouses the operator has access to (UzytkownikMagazyn).</summary>
        public bool PobierzMagazynyUzytkownika(out IMagazynERP[] magazyny, out string err, int uzytkownikId)
        {
            // The subquery keeps only warehouses linked to the operator in UzytkownikMagazyn, so
            // an operator without links gets no rows.
            return Pobierz(out magazyny, out err, "PobierzMagazynyUzytkownika()",
                MAGAZYN + " WHERE Id IN (SELECT Magazyny_Id FROM [ModelDanychContainer].[UzytkownikMagazyn] WHERE Uzytkownicy_Id = @uz) ORDER BY Symbol",
                (r, b) => MagazynERP.EncjaZRow(r, ""), new SqlParameter("@uz", uzytkownikId));
        }
    }

    /// <summary>
    /// Nexo operators. Status AKTYWNY means Aktywny, and any other status means inactive.
    /// </summary>
    [ComVisible(false)]
    public class UzytkownicyNXMgr : MgrBazowy<UzytkownikNX, IUzytkownikERP>, IUzytkownicyMgr
    {
        private const string UZYTKOWNIK = "SELECT Id, Guid, Imie, Nazwisko, Haslo FROM [ModelDanychContainer].[Uzytkownicy]";

        public UzytkownicyNXMgr(IBazaERP erp) : base(erp) { }

        public bool PobierzUzytkownikow(out IUzytkownikERP[] uzytkownicy, out string err)
        {
            return Pobierz(out uzytkownicy, out err, "PobierzUzytkownikow()", UZYTKOWNIK + " ORDER BY Id", UzytkownikNX.EncjaZRow);
        }

        /// <summary>
        /// The status only chooses between two fixed SQL texts, so no parameter is needed.
        /// </summary>
        public bool PobierzUzytkownikow(out IUzytkownikERP[] uzytkownicy, out string err, StatusUzytkownikaERP status)
        {
            return Pobierz(out uzytkownicy, out err, "PobierzUzytkownikow()",
                UZYTKOWNIK + (status == StatusUzytkownikaERP.AKTYWNY ? " WHERE Aktywny = 1" : " WHERE Aktywny = 0") + " ORDER BY Id",
                UzytkownikNX.EncjaZRow);
        }

        public bool PobierzUzytkownika(out IUzytkownikERP uzytkownik, out string err, int id)
        {
            // PobierzJeden is used because a single row is expected; the id goes both into @id and
            // into the label for error messages.
            return PobierzJeden(out uzytkownik, out err, "PobierzUzytkownika(" + id + ")", UZYTKOWNIK + " WHERE Id = @id",
                UzytkownikNX.EncjaZRow, new SqlParameter("@id", id));
        }
    }

    [ComVisible(false)]
    public class PoziomyCenNXMgr : MgrBazowy<PoziomCenyERP, IPoziomCenyERP>, IPoziomyCenMgr
    {
        public PoziomyCenNXMgr(IBazaERP erp) : base(erp) { }

        public bool PobierzPoziomyCen(out IPoziomCenyERP[] poziomy, out string err)
        {
            // The shared dictionary mapper with an empty prefix reads the Id and Nazwa columns;
            // the category, group and feature managers below use it the same way.
            return Pobierz(out poziomy, out err, "PobierzPoziomyCen()", "SELECT Id, Nazwa FROM [ModelDanychContainer].[PoziomyCen] ORDER BY Id",
                (r, b) => SlownikERP.EncjaZRow<PoziomCenyERP>(r, ""));
        }
    }

    [ComVisible(false)]
    public class KategorieNXMgr : MgrBazowy<KategoriaERP, IKategoriaERP>, IKategorieMgr
    {
        public KategorieNXMgr(IBazaERP erp) : base(erp) { }

        public bool PobierzKategorie(out IKategoriaERP[] kategorie, out string err)
        {
            return Pobierz(out kategorie, out err, "PobierzKategorie()", "SELECT Id, Nazwa FROM [ModelDanychContainer].[Kategorie] ORDER BY Id",
                (r, b) => SlownikERP.EncjaZRow<KategoriaERP>(r, ""));
        }
    }

    [ComVisible(false)]
    public class GrupyTowarowNXMgr : MgrBazowy<GrupaTowaruERP, IGrupaTowaruERP>, IGrupyTowarowMgr
    {
        public GrupyTowarowNXMgr(IBazaERP erp) : base(erp) { }

        public bool PobierzGrupyTowarow(out IGrupaTowaruERP[] grupy, out string err)
        {
            // GrupyAsortymentu is the same table TowaryNXMgr joins to give each product its group.
            return Pobierz(out grupy, out err, "PobierzGrupyTowarow()", "SELECT Id, Nazwa FROM [ModelDanychContainer].[GrupyAsortymentu] ORDER BY Id",
                (r, b) => SlownikERP.EncjaZRow<GrupaTowaruERP>(r, ""));
        }
    }

    /// <summary>Assortment features: the Cechy dictionary, shared with the features of parties.</summary>
    [ComVisible(false)]
    public class CechyTowaruNXMgr : MgrBazowy<CechaTowaruERP, ICechaTowaruERP>, ICechyTowaruMgr
    {
        public CechyTowaruNXMgr(IBazaERP erp) : base(erp) { }

        public bool PobierzCechyTowarow(out ICechaTowaruERP[] cechy, out string err)
        {
            // Cechy is also the table TowaryNXMgr joins through CechaAsortyment to give products
            // their features.
            return Pobierz(out cechy, out err, "PobierzCechyTowarow()", "SELECT Id, Nazwa FROM [ModelDanychContainer].[Cechy] ORDER BY Id",
                (r, b) => SlownikERP.EncjaZRow<CechaTowaruERP>(r, ""));
        }
    }

    [ComVisible(false)]
    public class TowarParametryNXMgr : MgrBazowy<TowarParametrERP, ITowarParametrERP>, ITowarParametryMgr
    {
        public TowarParametryNXMgr(IBazaERP erp) : base(erp) { }

        public bool PobierzParametr(out ITowarParametrERP parametr, out string err, int id)
        {
            // Fetches one PolaWlasneAsortymentu row by id: the names of the eight custom fields
            // whose values TowarNX reads as tw_Pole1 to tw_Pole8.
            return PobierzJeden(out parametr, out err, "PobierzParametr(" + id + ")", @"
                SELECT NazwaPole1, NazwaPole2, NazwaPole3, NazwaPole4, NazwaPole5, NazwaPole6, NazwaPole7, NazwaPole8
                FROM [ModelDanychContainer].[PolaWlasneAsortymentu] WHERE Id = @id",
                (r, b) => TowarParametrERP.EncjaZRow(r, ""), new SqlParameter("@id", id));
        }
    }
}
