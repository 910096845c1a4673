/*
 * Managers for small dictionary tables: warehouses, users, categories, product groups, product
 * features, the product parameter row and price levels. Each builds a fixed SELECT and passes it
 * to the shared Pobierz or PobierzJeden with a mapping function. It returns the success flag, with
 * the result in an out parameter and the error text in err.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using adBazaERP;
using adBazaERP.Encje;
using adBazaERP.Managery;
using adBazaGTv2.Encje;
using adWspolne;

namespace adBazaGTv2.Managery
{
    public class MagazynyGTMgr : MgrGT, IMagazynyMgr
    {
        /// <summary>
        /// Shared column list; callers add their own WHERE and ORDER BY.
        /// </summary>
        private const string MAGAZYN = "SELECT mag_Id, mag_Symbol, mag_Nazwa FROM sl_Magazyn";

        public MagazynyGTMgr(IBazaERP baza) : base(baza) { }

        public bool PobierzMagazyny(out IMagazynERP[] magazyny, out string err)
        {
            return Pobierz(out magazyny, out err, MAGAZYN + " ORDER BY mag_Symbol", r => MagazynERP.EncjaZRow(r, "mag_"));
        }

        /// <summary>The warehouses the user has access to (pd_UzytkownikMagazyn).</summary>
        public bool PobierzMagazynyUzytkownika(out IMagazynERP[] magazyny, out string err, int uzytkownikId)
        {
            // Warehouses are filtered through the pd_UzytkownikMagazyn link table, so a user with
            // no links gets no warehouses.
            return Pobierz(out magazyny, out err,
                MAGAZYN + " WHERE mag_Id IN (SELECT um_IdMagazynu FROM pd_UzytkownikMagazyn WHERE um_IdUzytkownika = @uz) ORDER BY mag_Symbol",
                r => MagazynERP.EncjaZRow(r, "mag_"), new SqlParameter("@uz", uzytkownikId));
        }
    }

    public class UzytkownicyGTMgr : MgrGT, IUzytkownicyMgr
    {
        /// <summary>
        /// uz_Status is not selected; it is used only as a filter in the second overload.
        /// </summary>
        private const string UZYTKOWNIK = "SELECT uz_Id, uz_Imie, uz_Nazwisko, uz_Haslo, uz_Guid FROM pd_Uzytkownik";

        public UzytkownicyGTMgr(IBazaERP baza) : base(baza) { }

        public bool PobierzUzytkownikow(out IUzytkownikERP[] uzytkownicy, out string err)
        {
            return Pobierz(out uzytkownicy, out err, UZYTKOWNIK + " ORDER BY uz_Id", r => UzytkownikGT.EncjaZRow(r, BazaERP));
        }

        public bool PobierzUzytkownikow(out IUzytkownikERP[] uzytkownicy, out string err, StatusUzytkownikaERP status)
        {
            return Pobierz(out uzytkownicy, out err, UZYTKOWNIK + " WHERE uz_Status = @status ORDER BY uz_Id",
                r => UzytkownikGT.EncjaZRow(r, BazaERP), new SqlParameter("@status", (int)status));
        }

        public bool PobierzUzytkownika(out IUzytkownikERP uzytkownik, out string err, int id)
        {
            // PobierzJeden is used where one row is wanted by id.
            return PobierzJeden(out uzytkownik, out err, UZYTKOWNIK + " WHERE uz_Id = @id",
                r => UzytkownikGT.EncjaZRow(r, BazaERP), new SqlParameter("@id", id));
        }
    }

    public class KategorieGTMgr : MgrGT, IKategorieMgr
    {
        public KategorieGTMgr(IBazaERP baza) : base(baza) { }

        public bool PobierzKategorie(out IKategoriaERP[] kategorie, out string err)
        {
            // Dictionary rows are mapped generically by SlownikERP.EncjaZRow with the table's
            // column prefix.
            return Pobierz(out kategorie, out err, "SELECT kat_Id, kat_Nazwa FROM sl_Kategoria ORDER BY kat_Id",
                r => SlownikERP.EncjaZRow<KategoriaERP>(r, "kat_"));
        }
    }

    public class GrupyTowarowGTMgr : MgrGT, IGrupyTowarowMgr
    {
        public GrupyTowarowGTMgr(IBazaERP baza) : base(baza) { }

        public bool PobierzGrupyTowarow(out IGrupaTowaruERP[] grupy, out string err)
        {
            // The same mapping with the grt_ prefix builds the group that TowarGT reads from
            // joined product rows.
            return Pobierz(out grupy, out err, "SELECT grt_Id, grt_Nazwa FROM sl_GrupaTw ORDER BY grt_Id",
                r => SlownikERP.EncjaZRow<GrupaTowaruERP>(r, "grt_"));
        }
    }

    public class CechyTowaruGTMgr : MgrGT, ICechyTowaruMgr
    {
        public CechyTowaruGTMgr(IBazaERP baza) : base(baza) { }

        public bool PobierzCechyTowarow(out ICechaTowaruERP[] cechy, out string err)
        {
            return Pobierz(out cechy, out err, "SELECT ctw_Id, ctw_Nazwa FROM sl_CechaTw ORDER BY ctw_Id",
                r => SlownikERP.EncjaZRow<CechaTowaruERP>(r, "ctw_"));
        }
    }

    public class TowarParametryGTMgr : MgrGT, ITowarParametryMgr
    {
        public TowarParametryGTMgr(IBazaERP baza) : base(baza) { }

        public bool PobierzParametr(out ITowarParametrERP parametr, out string err, int id)
        {
            // Reads every column of the tw_Parametr row and maps it with the twp_ prefix.
            return PobierzJeden(out parametr, out err, "SELECT * FROM tw_Parametr WHERE twp_Id = @id",
                r => TowarParametrERP.EncjaZRow(r, "twp_"), new SqlParameter("@id", id));
        }
    }

    /// <summary>
    /// Price levels 1..10, named in tw_Parametr (twp_NazwaCeny1..10). A level without a name is not used.
    /// </summary>
    public class PoziomyCenGTMgr : MgrGT, IPoziomyCenMgr
    {
        public PoziomyCenGTMgr(IBazaERP baza) : base(baza) { }

        public bool PobierzPoziomyCen(out IPoziomCenyERP[] poziomy, out string err)
        {
            poziomy = null;
            // The identity mapper r => r makes PobierzJeden return the raw row of the parameter
            // record with twp_Id 1. The loop below reads its twp_NazwaCeny1..10 columns.
            if (!PobierzJeden(out DataRow dr, out err, "SELECT * FROM tw_Parametr WHERE twp_Id = 1", r => r))
                return false;
            var lista = new List<IPoziomCenyERP>();
            // A level's Id is its column number, so gaps are kept: names in columns 1, 2 and 5
            // give levels with Id 1, 2 and 5.
            for (int i = 1; i <= 10; i++)
                if (dr["twp_NazwaCeny" + i].NaString() != "")
                    lista.Add(new PoziomCenyERP { Id = i, Nazwa = dr["twp_NazwaCeny" + i].NaString() });
            // If no level has a name, the result is an empty array and the method still returns
            // true.
            poziomy = lista.ToArray();
            return true;
        }
    }
}
