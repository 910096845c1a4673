using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using adBazaERP.Encje;
using KompletacjaPLUS;
using Xunit;

/// <summary>
/// Plumbing of the kit-job tests: the program set up as Main leaves it after the licence check, and
/// the windows a job opens answered without a person. A WinForms timer runs inside every modal loop
/// of the test's thread; each newly shown form of that thread is handed to the test's answer once, on
/// the form's own message loop (BeginInvoke), so the answer may itself open and answer further windows.
/// </summary>
static class KitOkna
{
    /// <summary>Runs akcja; odpowiedz gets every window shown meanwhile. Returns the titles seen, in order.</summary>
    public static List<string> Wykonaj(Action akcja, Action<Form> odpowiedz)
    {
        var widziane = new HashSet<Form>();
        var tytuly = new List<string>();
        using (var zegar = new Timer { Interval = 50 })
        {
            zegar.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                {
                    // windows of other tests' threads are theirs to answer
                    if (!f.Visible || f.InvokeRequired || !widziane.Add(f))
                        continue;
                    tytuly.Add(f.Text);
                    Form okno = f;
                    okno.BeginInvoke((Action)(() => odpowiedz(okno)));
                }
            };
            zegar.Start();
            akcja();
        }
        return tytuly;
    }

    /// <summary>A control of the form by its designer name.</summary>
    public static T Pole<T>(Form f, string nazwa) where T : Control => (T)f.Controls.Find(nazwa, true).Single();

    /// <summary>Clicks an item of a drop-down menu as the menu does.</summary>
    public static void Kliknij(DevExpress.Utils.Menu.DXMenuItem pozycja) =>
        typeof(DevExpress.Utils.Menu.DXMenuItem).GetMethod("Kliknij", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(pozycja, null);

    /// <summary>Closes a window with the given answer (message boxes, the shortage window, documents).</summary>
    public static void Zamknij(Form f, DialogResult odpowiedz) => f.DialogResult = odpowiedz;

    /// <summary>
    /// A fresh stand-in ERP database (GT unless told) with data, the program started on it as Main starts it up to the
    /// licence check, and user 1 logged in.
    /// </summary>
    public static string Start(string dane, string rodzaj = "gt", string haslo = "demo")
    {
        string cs = StandIn.NowaBaza(rodzaj);
        StartAplikacji.Sql(cs, dane);
        StartAplikacji.Polacz(cs);
        Assert.True(Program.BazaGT.Uzytkownicy.PobierzUzytkownika(out IUzytkownikERP user, out string err, 1), err);
        Ustawienia.Handler.UstawUzytkownika(user, haslo);
        return cs;
    }

    public static object Wartosc(string cs, string sql)
    {
        using (var con = new SqlConnection(cs))
        using (var cmd = new SqlCommand(sql, con))
        {
            con.Open();
            return cmd.ExecuteScalar();
        }
    }

    /// <summary>Stock of goods towarId in warehouse 1.</summary>
    public static decimal Stan(string cs, int towarId) =>
        Convert.ToDecimal(Wartosc(cs, "SELECT COALESCE(SUM(st_Stan), 0) FROM tw_Stan WHERE st_MagId = 1 AND st_TowId = " + towarId));

    /// <summary>The first position of document dokId as the program reads it.</summary>
    public static IPozycjaDokumentuERP Pozycja(int dokId)
    {
        Assert.True(Program.BazaGT.Dokumenty.PobierzDokument(out IDokumentERP dok, out string err, dokId), err);
        return dok.PozycjeDokumentu.First();
    }
}
