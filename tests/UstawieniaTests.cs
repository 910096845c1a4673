/*
 * Checks that AbsUstawienia saves a connection string to startup.xml and reads it back unchanged,
 * and that loading without the file fails. Each test points XDG_CONFIG_HOME at its own temporary
 * folder, and Dispose restores the variable and removes the folder. UstawieniaTestowe registers a
 * single UstawieniaBazyGT in Konfiguracje, so only that section is saved and loaded.
 */
using System;
using System.IO;
using adUstawienia;
using KompletacjaPLUS.UstawieniaKP;
using Xunit;

public class UstawieniaTests : IDisposable
{
    class UstawieniaTestowe : AbsUstawienia
    {
        public UstawieniaBazyGT UstawieniaBazyGT { get; } = new UstawieniaBazyGT();

        public UstawieniaTestowe() : base("Produkcja Smart Test", "startup.xml", true, "1.0", null)
        {
            Konfiguracje.Add(UstawieniaBazyGT);
        }
    }

    /// <summary>
    /// xUnit builds a new instance for every test, so each test gets its own folder.
    /// </summary>
    readonly string katalog = Path.Combine(Path.GetTempPath(), "ustawienia_" + Guid.NewGuid().ToString("N"));
    readonly string poprzedni = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

    public UstawieniaTests()
    {
        // Mono takes the application data folder (ApplicationData) from XDG_CONFIG_HOME
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", katalog);
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", poprzedni);
        if (Directory.Exists(katalog))
            Directory.Delete(katalog, true);
    }

    [Fact]
    public void ConnectionString_zapisany_w_startup_xml_wczytuje_sie_taki_sam()
    {
        // The password holds Polish letters, XML special characters and a CDATA terminator, so an
        // exact round trip shows they survive saving. The file must not contain "Password=" in
        // plain text.
        const string cs = "Data Source=127.0.0.1,1433;Initial Catalog=DEMO_GT;User ID=sa;Password=Zażółć<&>]]>";
        var zapis = new UstawieniaTestowe();
        zapis.UstawieniaBazyGT.UstawDane(cs);
        zapis.ZapiszUstawienia();

        // The file lies under the application name given to the base constructor.
        string plik = Path.Combine(katalog, "Produkcja Smart Test", "startup.xml");
        Assert.True(File.Exists(plik));
        Assert.DoesNotContain("Password=", File.ReadAllText(plik));

        var odczyt = new UstawieniaTestowe();
        Assert.True(odczyt.WczytajUstawienia());
        Assert.Equal(cs, odczyt.UstawieniaBazyGT.ConnectionString);
    }

    [Fact]
    public void Bez_pliku_ustawien_WczytajUstawienia_zwraca_false()
    {
        var ustawienia = new UstawieniaTestowe();
        Assert.False(ustawienia.WczytajUstawienia());
        // With no file, ConnectionString stays null.
        Assert.Null(ustawienia.UstawieniaBazyGT.ConnectionString);
    }
}
