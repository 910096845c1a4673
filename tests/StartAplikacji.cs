using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using adKontrolkiADVv2;
using KompletacjaPLUS;
using MontazystaGTv2.Baza;
using Xunit;

/// <summary>
/// Tests of the program's start and main window share the program's static state (Ustawienia.Handler,
/// Program.BazaGT), so they run one after another.
/// </summary>
[CollectionDefinition("Program", DisableParallelization = true)]
public class ProgramKolekcja { }

/// <summary>
/// What a new start of the program has: fresh settings and no ERP handle, with startup.xml kept in a
/// folder of the test's own (Mono takes ApplicationData from XDG_CONFIG_HOME).
/// </summary>
static class StartAplikacji
{
    public static readonly string Katalog = Path.Combine(Path.GetTempPath(), "produkcja_testy_" + Guid.NewGuid().ToString("N"));

    public static void NowyStart()
    {
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Katalog);
        typeof(Ustawienia).GetField("handler", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        typeof(Program).GetField("bazaGT", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    /// <summary>
    /// Main up to the licence check, on a saved connection: connect, set the controls library up, start
    /// the module and its flag table.
    /// </summary>
    public static void Polacz(string cs, bool sprawdzBaze = true)
    {
        NowyStart();
        Ustawienia.Handler.UstawieniaBazyGT.UstawDane(cs);
        Assert.True(Program.BazaGT.PolaczZBazaSubiekta(cs, out string err, sprawdzBaze, false), err);

        KontrolkiADVv2.BazaProgramu = Program.BazaGT.BazaSQL;
        KontrolkiADVv2.NazwaAplikacji = "Produkcja Smart";
        KontrolkiADVv2.PrefixTabelBazy = "_montazystaGT";
        KontrolkiADVv2.BazaSubiekt = Program.BazaGT;

        Assert.True(BazaMGT.Uruchom(out BazaMGT baza, out err, cs), err);
        if (baza.Baza.TabelaIstnieje(out bool czyIstnieje, out err, "_montazystaGT_Flaga") && !czyIstnieje)
            KompletacjaPLUS.Encje.Flaga.Kreacja(baza.Baza);
    }

    /// <summary>
    /// Program.Main as a new start, on an STA thread of its own; odpowiedz answers each window it shows.
    /// Only for paths that end without Application.Exit (under Mono that ends other threads' message loops).
    /// Returns the titles of the windows shown.
    /// </summary>
    public static List<string> Main(Action<Form> odpowiedz)
    {
        NowyStart();
        List<string> tytuly = null;
        Exception blad = null;
        Thread watek = new Thread(() =>
        {
            try
            {
                tytuly = KitOkna.Wykonaj(() => typeof(Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null), odpowiedz);
            }
            catch (Exception e)
            {
                blad = e;
            }
        });
        watek.SetApartmentState(ApartmentState.STA);
        watek.Start();
        watek.Join();
        Assert.Null(blad);
        return tytuly;
    }

    /// <summary>every control inside c, at any depth</summary>
    public static IEnumerable<Control> Wszystkie(Control c) => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(Wszystkie(x)));

    public static void Sql(string cs, string sql)
    {
        using (var con = new SqlConnection(cs))
        using (var cmd = new SqlCommand(sql, con))
        {
            con.Open();
            cmd.ExecuteNonQuery();
        }
    }
}
