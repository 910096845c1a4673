using System;
using System.Data.SqlClient;
using System.Runtime.InteropServices;
using adBaza;
using adBazaERP;
using adBazaNXv2.Managery;

namespace adBazaNXv2
{
    /// <summary>
    /// The Subiekt Nexo database (tables of the ModelDanychContainer schema). The managers are created at once and
    /// read BazaSQL on every query, so they work on the database connected by PolaczZBazaSubiekta.
    /// </summary>
    [ComVisible(false)]
    public class BazaSubiektaNX : BazaERP
    {
        public BazaSubiektaNX()
        {
            Adresy = new AdresyNXMgr(this);
            Kontrahenci = new KontrahenciNXMgr(this);
            Uzytkownicy = new UzytkownicyNXMgr(this);
            Towary = new TowaryNXMgr(this);
            Magazyny = new MagazynyNXMgr(this);
            PoziomyCen = new PoziomyCenNXMgr(this);
            Kategorie = new KategorieNXMgr(this);
            GrupyTowarow = new GrupyTowarowNXMgr(this);
            CechyTowaru = new CechyTowaruNXMgr(this);
            TowarParametry = new TowarParametryNXMgr(this);
            Dokumenty = new DokumentyNXMgr(this);
        }

        /// <summary>
        /// Connects to the database named by connectionString. With sprawdzBaze the Nexo tables
        /// (ModelDanychContainer) are required. On error BazaSQL does not change.
        /// </summary>
        public override bool PolaczZBazaSubiekta(string connectionString, out string err, bool sprawdzBaze, bool tylkoOdczyt)
        {
            try
            {
                MSSQL baza = new MSSQL(connectionString);
                using (SqlConnection con = new SqlConnection(baza.MsSQL_con.ConnectionString))
                {
                    con.Open();
                    if (sprawdzBaze)
                        using (SqlCommand cmd = new SqlCommand("SELECT COUNT(*) FROM [ModelDanychContainer].[Podmioty]", con))
                            cmd.ExecuteScalar();
                }
                BazaSQL = baza;
                err = "";
                return true;
            }
            catch (Exception ex)
            {
                err = "PolaczZBazaSubiekta(): " + ex.Message;
                return false;
            }
        }
    }
}
