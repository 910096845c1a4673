/*
 * Runs a cascade assembly of a kit, building every short sub-kit before the kit that needs it. The
 * button handler validates the form, prepares the log panel and opens the ERP connection chosen in
 * settings: Subiekt GT, Navireo or Nexo. It then calls the recursive Kompletuj once for the
 * top-level kit. Kompletuj checks stock, recurses for missing sub-kits and then posts the RW/PW
 * assembly for its own kit. The two methods share the montaze list: the handler empties it before
 * the run, and Kompletuj appends each finished assembly to it. Afterwards the handler uses that
 * list to print the documents or, on failure, to withdraw the assemblies.
 */
using adBazaERP.Encje;
using adWspolne;
using InsERT;
using KompletacjaPLUS.Encje;
using MontazystaGTv2.Baza;
using MontazystaGTv2.Baza.Encje;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace KompletacjaPLUS.Interfejs
{
	public partial class F_Kaskadowy : Form
	{
		/// <summary>
		/// Runs the whole cascade in one pass on the UI thread, calling Application.DoEvents after
		/// each log line so the list box repaints. Any failure to start the ERP connection shows an
		/// error box and returns before Kompletuj is called.
		/// </summary>
		private void f_wykonaj_Click(object sender, EventArgs e)
		{
			if (Waliduj())
			{
				// The settings are saved before the tab control is disabled, so the stored values
				// are the ones the run actually uses.
				ZapiszUstawienia();
				this.adXtraTabControl1.Enabled = false;
				this.listBox1.Items.Clear();
				this.adSliderPanel1.SlideTo(1);
				this.adGrupa3.Enabled = true;
				this.button1.Visible = false;
				// Sleeps 100 times for 10 ms while pumping messages, keeping the window responsive
				// for about a second before the blocking ERP startup begins.
				for (int i = 0; i < 100; i++)
				{
					System.Threading.Thread.Sleep(10);
					Application.DoEvents();
				}
				// Filled by whichever startup or assembly call fails, and appended to the error
				// message box.
				string blad = "";
				// Only the handle matching the configured ERP is assigned; the others stay null.
				// Kompletuj picks its GT or Navireo branch from whichever handle is non-null.
				Navireo navireo = null;
				GT gt = null;
				Subiekt subiekt = null;
				if (Ustawienia.Handler.RodzajERP == RodzajERP.SubiektGT)
				{
					this.listBox1.Items.Add("Uruchamianie Subiekta GT");
					Application.DoEvents();
					// Scrolls so the newest line is visible: with 30 items, a 200 px client height
					// and 13 px rows, 200/13 = 15 rows fit, so TopIndex = 30 - 15 + 1 = 16. With
					// only 5 items the result is -9, and Math.Max clamps it to 0.
					listBox1.TopIndex = Math.Max(listBox1.Items.Count - listBox1.ClientSize.Height / listBox1.ItemHeight + 1, 0);
					// Wait-form errors are swallowed so that a splash-screen problem cannot stop
					// the assembly. Any wait form that is already open is closed first, so only
					// one is shown.
					try
					{
						if (DevExpress.XtraSplashScreen.SplashScreenManager.Default != null &&
							DevExpress.XtraSplashScreen.SplashScreenManager.Default.IsSplashFormVisible)
						{
							DevExpress.XtraSplashScreen.SplashScreenManager.Default.CloseWaitForm();
						}
						DevExpress.XtraSplashScreen.SplashScreenManager.ShowForm(this, typeof(DevExpress.XtraWaitForm.DemoWaitForm), false, false);
						DevExpress.XtraSplashScreen.SplashScreenManager.Default.SetWaitFormDescription("Proszę czekać...");
						DevExpress.XtraSplashScreen.SplashScreenManager.Default.SetWaitFormCaption("Uruchamianie Subiekta GT");
						Application.DoEvents();
					}
					catch
					{
					}
					// On failure the wait form is closed before the message box, and the method
					// returns without touching montaze.
					if (!MontazystaGTv2.SferaCore.UruchomSfere(out blad, out gt, out subiekt, -1, this.bazaMGT.OryginalnyCS, this.user, false))
					{
						try
						{
							try
							{
								if (DevExpress.XtraSplashScreen.SplashScreenManager.Default != null &&
									DevExpress.XtraSplashScreen.SplashScreenManager.Default.IsSplashFormVisible)
								{
									DevExpress.XtraSplashScreen.SplashScreenManager.CloseForm();
								}
							}
							catch
							{
							}
						}
						catch
						{
						}
						MessageBox.Show("Wystąpił błąd podczas montażu. " + blad, "Błąd montażu", MessageBoxButtons.OK, MessageBoxIcon.Hand);
						return;
					}
				}
				if (Ustawienia.Handler.RodzajERP == RodzajERP.Navireo)
				{
					this.listBox1.Items.Add("Uruchamianie Navireo");
					Application.DoEvents();
					listBox1.TopIndex = Math.Max(listBox1.Items.Count - listBox1.ClientSize.Height / listBox1.ItemHeight + 1, 0);
					try
					{
						if (DevExpress.XtraSplashScreen.SplashScreenManager.Default != null &&
							DevExpress.XtraSplashScreen.SplashScreenManager.Default.IsSplashFormVisible)
						{
							DevExpress.XtraSplashScreen.SplashScreenManager.Default.CloseWaitForm();
						}
						DevExpress.XtraSplashScreen.SplashScreenManager.ShowForm(this, typeof(DevExpress.XtraWaitForm.DemoWaitForm), false, false);
						DevExpress.XtraSplashScreen.SplashScreenManager.Default.SetWaitFormDescription("Proszę czekać...");
						DevExpress.XtraSplashScreen.SplashScreenManager.Default.SetWaitFormCaption("Uruchamianie Navireo");
						Application.DoEvents();
					}
					catch
					{
					}
					if (!MontazystaGTv2.SferaCore.UruchomNavireo(out blad, out navireo, -1, this.bazaMGT.OryginalnyCS, this.user))
					{
						try
						{
							try
							{
								if (DevExpress.XtraSplashScreen.SplashScreenManager.Default != null &&
									DevExpress.XtraSplashScreen.SplashScreenManager.Default.IsSplashFormVisible)
								{
									DevExpress.XtraSplashScreen.SplashScreenManager.CloseForm();
								}
							}
							catch
							{
							}
						}
						catch
						{
						}
						MessageBox.Show("Wystąpił błąd podczas montażu. " + blad, "Błąd montażu", MessageBoxButtons.OK, MessageBoxIcon.Hand);
						return;
					}
				}
				if (Ustawienia.Handler.RodzajERP == RodzajERP.Nexo)
				{
					this.listBox1.Items.Add("Uruchamianie Sfery Nexo");
					Application.DoEvents();
					listBox1.TopIndex = Math.Max(listBox1.Items.Count - listBox1.ClientSize.Height / listBox1.ItemHeight + 1, 0);
					try
					{
						if (DevExpress.XtraSplashScreen.SplashScreenManager.Default != null &&
							DevExpress.XtraSplashScreen.SplashScreenManager.Default.IsSplashFormVisible)
						{
							DevExpress.XtraSplashScreen.SplashScreenManager.Default.CloseWaitForm();
						}
						DevExpress.XtraSplashScreen.SplashScreenManager.ShowForm(this, typeof(DevExpress.XtraWaitForm.DemoWaitForm), false, false);
						DevExpress.XtraSplashScreen.SplashScreenManager.Default.SetWaitFormDescription("Proszę czekać...");
						DevExpress.XtraSplashScreen.SplashScreenManager.Default.SetWaitFormCaption("Uruchamianie Sfery Nexo");
						Application.DoEvents();
					}
					catch
					{
					}
					// Nexo is opened with the SQL credentials of Program.BazaGT and the selected
					// user's GUID and plain password. Guid.Parse throws if that GUID string is not
					// a valid GUID. The resulting handle is read later from SferaNX.proxy rather
					// than from an out parameter.
					if (!SferaSubiekt.SferaNX.UchwytNX(out blad, Program.BazaGT.BazaSQL.serwer, Program.BazaGT.BazaSQL.baza, Program.BazaGT.BazaSQL.autentykcja,
						Program.BazaGT.BazaSQL.user, Program.BazaGT.BazaSQL.haslo, Guid.Parse(Ustawienia.Handler.WybranyUzytkownik.GUID),
						Ustawienia.Handler.WybranyUzytkownik_HasloJawne, false, false))
					{
						try
						{
							try
							{
								if (DevExpress.XtraSplashScreen.SplashScreenManager.Default != null &&
									DevExpress.XtraSplashScreen.SplashScreenManager.Default.IsSplashFormVisible)
								{
									DevExpress.XtraSplashScreen.SplashScreenManager.CloseForm();
								}
							}
							catch
							{
							}
						}
						catch
						{
						}
						MessageBox.Show("Wystąpił błąd podczas montażu. " + blad, "Błąd montażu", MessageBoxButtons.OK, MessageBoxIcon.Hand);
						return;
					}
				}
				// Closes the wait form whichever ERP was started, so it is gone before the
				// assembly starts showing its own log lines and message boxes.
				try
				{
					try
					{
						if (DevExpress.XtraSplashScreen.SplashScreenManager.Default != null &&
							DevExpress.XtraSplashScreen.SplashScreenManager.Default.IsSplashFormVisible)
						{
							DevExpress.XtraSplashScreen.SplashScreenManager.CloseForm();
						}
					}
					catch
					{
					}
				}
				catch
				{
				}
				// Must be reset before Kompletuj, which only appends; the lists from earlier runs
				// would otherwise be printed or withdrawn again.
				this.montaze = new List<MontazGT>();
				// The top-level call passes glowny = true. The delivery code is passed only when
				// the delivery-code checkbox is set; otherwise it is null.
				if (this.Kompletuj(subiekt, navireo, SferaSubiekt.SferaNX.proxy, true, this.tenKomplet, this.f_ilosc.Value, (!this.f_zKodemDostaw.Value) ? null : this.f_kodDostawy.Value))
				{
					this.listBox1.Items.Add("Montaż kaskadowy zakończony");
					Application.DoEvents();
					listBox1.TopIndex = Math.Max(listBox1.Items.Count - listBox1.ClientSize.Height / listBox1.ItemHeight + 1, 0);
					// A flag recording the user and time is saved against the document position
					// only when pozycjaId is positive.
					if (this.pozycjaId > 0)
					{
						new Flaga(Program.BazaGT)
						{
							Id = 0,
							IdObiektu = pozycjaId,
							Komentarz = "Montaż: " + Ustawienia.Handler.WybranyUzytkownik.ToString() + " - " + DateTime.Now.DataTimePL(),
							Rodzaj = RodzajFlagi.PozycjaDokumentuGT_Montaz
						}.Zapisz(null, false);
					}
					// Printing is offered only for Subiekt GT and Navireo. Each assembly
					// contributes its RW document and then its PW document, in the order the
					// assemblies were added.
					if ((Ustawienia.Handler.RodzajERP == RodzajERP.SubiektGT || Ustawienia.Handler.RodzajERP == RodzajERP.Navireo) &&
						MessageBox.Show("Wydrukować dokumenty PW/RW montażów?", "Wydruk dokumentów PW/RW montażów", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
					{
						SferaSubiekt.Sfera.DrukujDokumenty(this.montaze.SelectMany(x => new IDokumentERP[]
						{
							x.DokumentRW,
							x.DokumentPW
						}).ToArray(), true);
					}
				}
				else
				{
					this.listBox1.Items.Add("Montaż kaskadowy przerwany");
					Application.DoEvents();
					listBox1.TopIndex = Math.Max(listBox1.Items.Count - listBox1.ClientSize.Height / listBox1.ItemHeight + 1, 0);
					// button1, hidden at start, is shown again only when the run fails.
					this.button1.Visible = true;
					if (montaze.Count > 0 &&
						MessageBox.Show("Wycofać już powstałe montaże?", "Wycofywanie montaży", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
					{
						// Withdraws assemblies in descending Id order. If Ids grow with creation,
						// the parent kit, which is built last, is undone before the sub-kits whose
						// output it consumed.
						foreach (MontazGT montaz in this.montaze.OrderByDescending((MontazGT x) => x.Id))
						{
							// Nexo withdraws by the assembly object through the Nexo proxy; the
							// other ERPs withdraw by Id with the GT and Navireo handles. A failed
							// withdrawal is only logged, and the loop continues with the next
							// assembly.
							if (((Ustawienia.Handler.RodzajERP != RodzajERP.Nexo && MontazystaGTv2.Montazysta.UsunWrazZDokumentami(montaz.Id, Program.BazaGT, navireo, subiekt, true)) ||
								(Ustawienia.Handler.RodzajERP == RodzajERP.Nexo && MontazystaGTv2.Montazysta.UsunWrazZDokumentami(montaz, Program.BazaGT, SferaSubiekt.SferaNX.proxy, true))))
							{
								this.listBox1.Items.Add(string.Concat(new string[]
								{
									"Wycofano montaż ",
									montaz.Komplet.Symbol,
									"-",
									montaz.Komplet.Nazwa,
									" - ",
									montaz.DokumentRW_NrPelny,
									"-",
									montaz.DokumentPW_NrPelny
								}));
								Application.DoEvents();
								listBox1.TopIndex = Math.Max(listBox1.Items.Count - listBox1.ClientSize.Height / listBox1.ItemHeight + 1, 0);
							}
							else
							{
								this.listBox1.Items.Add(string.Concat(new string[]
								{
									"Nie udało się wycofać montażu ",
									montaz.Komplet.Symbol,
									"-",
									montaz.Komplet.Nazwa,
									" - ",
									montaz.DokumentRW_NrPelny,
									"-",
									montaz.DokumentPW_NrPelny
								}));
								Application.DoEvents();
								listBox1.TopIndex = Math.Max(listBox1.Items.Count - listBox1.ClientSize.Height / listBox1.ItemHeight + 1, 0);
							}
						}
					}
				}
				// Closes only the GT and Navireo connections opened above; the Nexo proxy is not
				// closed here.
				if (Ustawienia.Handler.RodzajERP == RodzajERP.SubiektGT)
				{
					MontazystaGTv2.SferaCore.ZamknijSfere(gt, subiekt);
				}
				if (Ustawienia.Handler.RodzajERP == RodzajERP.Navireo)
				{
					MontazystaGTv2.SferaCore.ZamknijNavireo(navireo);
				}
			}
		}
		/// <summary>
		/// Builds ilosc units of komplet and returns true on success. It first recursively builds
		/// any sub-kits that stock checks report as short, then posts its own assembly. The first
		/// false result ends the whole chain, but the assemblies already added to montaze are kept
		/// for the caller to print or withdraw. glowny marks the top-level call, which alone may be
		/// split into parts and delivered to the PW warehouse.
		/// </summary>
		private bool Kompletuj(Subiekt subiekt, Navireo navireo, NexoSfera.SferaProxy nexo, bool glowny, ITowarERP komplet, decimal ilosc, string kodDostawy)
		{
			MontazGT montaz;
			// The first warehouse selector is the target (PW) warehouse. The second is the
			// warehouse that components are drawn from (RW) and in which stock is checked.
			int magazynPWId = ((IMagazynERP)this.f_magazyn1.ValueControl.SelectedItem).Id;
			int magazynRWId = ((IMagazynERP)this.f_magazyn2.ValueControl.SelectedItem).Id;
			// Index 0 of the category lists, or no selection, gives 0, meaning no category is
			// passed.
			int klasyfikacjaRWId = (this.f_kategoriaRW.ValueControl.SelectedIndex <= 0) ? 0 : ((IKategoriaERP)this.f_kategoriaRW.ValueControl.SelectedItem).Id;
			int klasyfikacjaPWId = (this.f_kategoriaPW.ValueControl.SelectedIndex <= 0) ? 0 : ((IKategoriaERP)this.f_kategoriaPW.ValueControl.SelectedItem).Id;
			List<Tuple2<ITowarERP, decimal>> doKompletacjiEtap1;
			bool ignorujStanyEtap1;
			bool wynik;
			// First stock check. The list it returns holds the sub-kits that are short, each with
			// the quantity to build. The check is made in the second warehouse selection (magazynRWId),
			// where the components are taken from.
			if (this.StanMagazynowy(out doKompletacjiEtap1, out ignorujStanyEtap1, false, komplet, ilosc, kodDostawy, magazynRWId, false))
			{
				// Each pair holds a short sub-kit and the quantity to build. Building it first
				// puts that quantity into the RW warehouse for this kit.
				using (List<Tuple2<ITowarERP, decimal>>.Enumerator enumerator = doKompletacjiEtap1.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						Tuple2<ITowarERP, decimal> skladnik = enumerator.Current;
						this.listBox1.Items.Add("Potrzeba zmontować " + skladnik.Item1.Symbol + "-" + skladnik.Item1.Nazwa);
						Application.DoEvents();
						listBox1.TopIndex = Math.Max(listBox1.Items.Count - listBox1.ClientSize.Height / listBox1.ItemHeight + 1, 0);
						// Recursive calls pass glowny = false, so a sub-kit's PW lands in the RW
						// warehouse where the parent will consume it.
						if (!this.Kompletuj(subiekt, navireo, nexo, false, skladnik.Item1, skladnik.Item2, kodDostawy))
						{
							wynik = false;
							return wynik;
						}
					}
				}
				List<Tuple2<ITowarERP, decimal>> doKompletacjiEtap2;
				bool ignorujStanyEtap2;
				// Re-checks stock after the first round of sub-kit assemblies and is given the
				// first check's ignore flag. Any sub-kits this second check still finds short are
				// built before the kit itself.
				if (this.StanMagazynowy(out doKompletacjiEtap2, out ignorujStanyEtap2, ignorujStanyEtap1, komplet, ilosc, kodDostawy, magazynRWId, true))
				{
					using (List<Tuple2<ITowarERP, decimal>>.Enumerator enumerator2 = doKompletacjiEtap2.GetEnumerator())
					{
						while (enumerator2.MoveNext())
						{
							Tuple2<ITowarERP, decimal> skladnik2 = enumerator2.Current;
							this.listBox1.Items.Add("Potrzeba zmontować " + skladnik2.Item1.Symbol + "-" + skladnik2.Item1.Nazwa);
							Application.DoEvents();
							listBox1.TopIndex = Math.Max(listBox1.Items.Count - listBox1.ClientSize.Height / listBox1.ItemHeight + 1, 0);
							if (!this.Kompletuj(subiekt, navireo, nexo, false, skladnik2.Item1, skladnik2.Item2, kodDostawy))
							{
								wynik = false;
								return wynik;
							}
						}
					}
					// Each part holds the kit, a quantity, the delivery code or null, and a fixed
					// 1.
					List<Tuple2<ITowarERP, decimal, string, decimal>> partie = new List<Tuple2<ITowarERP, decimal, string, decimal>>();
					// Splitting applies only to the top-level kit. It divides f_ilosc, which for
					// the top-level call equals ilosc, into chunks of f_rozbijIlosc.
					if (glowny && this.f_rozbij.Value)
					{
						// Example: f_ilosc 25 with a chunk size of 10 gives parts 10, 10 and 5.
						// f_ilosc 20 gives 10 and 10, because the remainder equal to the chunk
						// size is added as the last part.
						decimal pozostalo = this.f_ilosc.Value;
						while (true)
						{
							if (pozostalo <= this.f_rozbijIlosc.Value)
							{
								partie.Add(new Tuple2<ITowarERP, decimal, string, decimal>(komplet, pozostalo, (!this.f_zKodemDostaw.Value) ? null : this.f_kodDostawy.Value, decimal.One));
								break;
							}
							partie.Add(new Tuple2<ITowarERP, decimal, string, decimal>(komplet, this.f_rozbijIlosc.Value, (!this.f_zKodemDostaw.Value) ? null : this.f_kodDostawy.Value, decimal.One));
							pozostalo -= this.f_rozbijIlosc.Value;
						}
					}
					// Subiekt GT is tried first. Only when its handle is null does the code go on
					// to the Navireo and Nexo handles.
					if (subiekt != null)
					{
						string blad = "";
						// With no parts, the proportional call builds the whole quantity. With
						// parts, the whole-quantity variant receives an explicit component list
						// built from components with a positive quantity, each scaled by ilosc: 2
						// per kit times 5 kits gives 10. It also receives the parts array and the
						// second ignore flag.
						if ((partie.Count == 0 && MontazystaGTv2.Montazysta.GT_MontujProporcjonalnie(
							out blad, out montaz, subiekt, Program.BazaGT, this.user, 
							PochodzenieMontazu.Kaskada, this.f_uwagi2.Value, 
							komplet, ilosc, this.f_uslugi.Value, 
							((IPoziomCenyERP)this.f_poziomyCen2.ValueControl.SelectedItem).Id, 
							1u, magazynRWId, "", (!this.f_zKodemDostaw.Value) ? null : this.f_kodDostawy.Value, "", (glowny ? magazynPWId : magazynRWId), "", 
							(!this.f_zKodemDostaw.Value) ? null : this.f_kodDostawy.Value, 
							!this.f_pokazDokumenty.Value, true, ignorujStanyEtap2, false, false, 
							klasyfikacjaRWId, klasyfikacjaPWId, 0, 0, null, null, null)) || (
							partie.Count > 0 && MontazystaGTv2.Montazysta.GT_MontujProporcjonalnieCalosciowo(
							out blad, out montaz, subiekt, Program.BazaGT, this.user, 
							PochodzenieMontazu.Kaskada, 
							this.f_uwagi2.Value, komplet, komplet.Skladniki
							.Where((ISkladnikERP s) => s.Ilosc > 0m)
							.Select((ISkladnikERP s) => new Tuple2<ITowarERP, decimal>(s.SkladnikKompletu, s.Ilosc * ilosc)).ToArray(), 
							ilosc, this.f_uslugi.Value, 
							((IPoziomCenyERP)this.f_poziomyCen2.ValueControl.SelectedItem).Id, 
							1u, magazynRWId, "", (!this.f_zKodemDostaw.Value) ? null : this.f_kodDostawy.Value, "", (glowny ? magazynPWId : magazynRWId), "", 
							(!this.f_zKodemDostaw.Value) ? null : this.f_kodDostawy.Value, 
							!this.f_pokazDokumenty.Value, true, false, false, 
							klasyfikacjaRWId, klasyfikacjaPWId, 0, 0, null, partie.ToArray(), ignorujStanyEtap2, null, null)))
						{
							// Recorded so the caller can print or withdraw this assembly; the RW
							// and PW numbers are read from the returned documents.
							this.montaze.Add(montaz);
							this.listBox1.Items.Add(string.Concat(new object[]
							{
								"Zmontowano ",
								komplet.Symbol,
								"-",
								komplet.Nazwa,
								" - ",
								montaz.DokumentRW.NrPelny,
								" -> ",
								montaz.DokumentPW.NrPelny
							}));
							Application.DoEvents();
							listBox1.TopIndex = Math.Max(listBox1.Items.Count - listBox1.ClientSize.Height / listBox1.ItemHeight + 1, 0);
							wynik = true;
						}
						else
						{
							this.listBox1.Items.Add("Montaż " + komplet.Symbol + "-" + komplet.Nazwa + " został przerwany");
							Application.DoEvents();
							listBox1.TopIndex = Math.Max(listBox1.Items.Count - listBox1.ClientSize.Height / listBox1.ItemHeight + 1, 0);
							// Error text containing this phrase is reported as a plain
							// interruption without the details; any other error text is shown in
							// full.
							if (blad.Contains("Określone rzutowanie"))
							{
								MessageBox.Show("Montaż został przerwany", "Montaż przerwany", MessageBoxButtons.OK, MessageBoxIcon.Hand);
							}
							else
							{
								MessageBox.Show("Wystąpił błąd podczas montażu. " + blad, "Błąd montażu", MessageBoxButtons.OK, MessageBoxIcon.Hand);
							}
							wynik = false;
						}
					}
					else
					{
						// A successful Navireo assembly returns at once. A failure logs the error
						// and falls through to the Nexo check below.
						if (navireo != null)
						{
							string blad = "";
							if ((partie.Count == 0 && MontazystaGTv2.Montazysta.NV_MontujProporcjonalnie(
								out blad, out montaz, navireo, Program.BazaGT, this.user, 
								PochodzenieMontazu.Kaskada, 
								this.f_uwagi2.Value, komplet, ilosc, this.f_uslugi.Value, 
								((IPoziomCenyERP)this.f_poziomyCen2.ValueControl.SelectedItem).Id, 1u, magazynRWId, "", 
								(!this.f_zKodemDostaw.Value) ? null : this.f_kodDostawy.Value, "", 
								(glowny ? magazynPWId : magazynRWId), "", 
								(!this.f_zKodemDostaw.Value) ? null : this.f_kodDostawy.Value, 
								!this.f_pokazDokumenty.Value, true, ignorujStanyEtap2, false, false, klasyfikacjaRWId, klasyfikacjaPWId, 0, 0, 
								null, null, null)) || (
								partie.Count > 0 && MontazystaGTv2.Montazysta.NV_MontujProporcjonalnieCalosciowo(
								out blad, out montaz, navireo, Program.BazaGT, this.user, 
								PochodzenieMontazu.Kaskada, 
								this.f_uwagi2.Value, komplet, komplet.Skladniki.Where((ISkladnikERP s) => s.Ilosc > 0m)
								.Select((ISkladnikERP s) => new Tuple2<ITowarERP, decimal>(s.SkladnikKompletu, s.Ilosc * ilosc)).ToArray(), 
								ilosc, this.f_uslugi.Value, 
								((IPoziomCenyERP)this.f_poziomyCen2.ValueControl.SelectedItem).Id, 1u, magazynRWId, "", (!this.f_zKodemDostaw.Value) ? null : this.f_kodDostawy.Value, "", (glowny ? magazynPWId : magazynRWId), "", 
								(!this.f_zKodemDostaw.Value) ? null : this.f_kodDostawy.Value, 
								!this.f_pokazDokumenty.Value, true, false, false, klasyfikacjaRWId, klasyfikacjaPWId, 0, 0, null, 
								partie.ToArray(), ignorujStanyEtap2, null, null)))
							{
								this.montaze.Add(montaz);
								this.listBox1.Items.Add(string.Concat(new object[]
								{
									"Zmontowano ",
									komplet.Symbol,
									"-",
									komplet.Nazwa,
									" - ",
									montaz.DokumentRW.NrPelny,
									" -> ",
									montaz.DokumentPW.NrPelny
								}));
								Application.DoEvents();
								listBox1.TopIndex = Math.Max(listBox1.Items.Count - listBox1.ClientSize.Height / listBox1.ItemHeight + 1, 0);
								wynik = true;
								return wynik;
							}
							this.listBox1.Items.Add("Montaż " + komplet.Symbol + "-" + komplet.Nazwa + " został przerwany");
							Application.DoEvents();
							listBox1.TopIndex = Math.Max(listBox1.Items.Count - listBox1.ClientSize.Height / listBox1.ItemHeight + 1, 0);
							if (blad.Contains("Określone rzutowanie"))
							{
								MessageBox.Show("Montaż został przerwany", "Montaż przerwany", MessageBoxButtons.OK, MessageBoxIcon.Hand);
							}
							else
							{
								MessageBox.Show("Wystąpił błąd podczas montażu. " + blad, "Błąd montażu", MessageBoxButtons.OK, MessageBoxIcon.Hand);
							}
						}
						// The proportional Nexo call passes 0 where the GT and Navireo calls pass
						// the selected price level.
						if (nexo != null)
						{
							string blad = "";
							if ((partie.Count == 0 && MontazystaGTv2.Montazysta.NX_MontujProporcjonalnie(
								out blad, out montaz, nexo, Program.BazaGT, this.user, 
								PochodzenieMontazu.Kaskada, 
								this.f_uwagi2.Value, komplet, ilosc, this.f_uslugi.Value, 
								0, 1u, magazynRWId, "", (!this.f_zKodemDostaw.Value) ? null : this.f_kodDostawy.Value, "", (glowny ? magazynPWId : magazynRWId), "", 
								(!this.f_zKodemDostaw.Value) ? null : this.f_kodDostawy.Value, 
								this.f_pokazDokumenty.Value, true, ignorujStanyEtap2, false, false, 
								klasyfikacjaRWId, klasyfikacjaPWId, 0, 0, null, null, null)) || (
								partie.Count > 0 && MontazystaGTv2.Montazysta.NX_MontujProporcjonalnieCalosciowo(
								out blad, out montaz, nexo, Program.BazaGT, this.user, 
								PochodzenieMontazu.Kaskada, 
								this.f_uwagi2.Value, komplet, komplet.Skladniki.Where((ISkladnikERP s) => s.Ilosc > 0m)
								.Select((ISkladnikERP s) => new Tuple2<ITowarERP, decimal>(s.SkladnikKompletu, s.Ilosc * ilosc)).ToArray(), 
								ilosc, this.f_uslugi.Value, 
								((IPoziomCenyERP)this.f_poziomyCen2.ValueControl.SelectedItem).Id, 1u, magazynRWId, "", (!this.f_zKodemDostaw.Value) ? null : this.f_kodDostawy.Value, "", (glowny ? magazynPWId : magazynRWId), "", 
								(!this.f_zKodemDostaw.Value) ? null : this.f_kodDostawy.Value, 
								!this.f_pokazDokumenty.Value, true, false, false, 
								klasyfikacjaRWId, klasyfikacjaPWId, 0, 0, null, partie.ToArray(), ignorujStanyEtap2, null, null)))
							{
								this.montaze.Add(montaz);
								this.listBox1.Items.Add(string.Concat(new object[]
								{
									"Zmontowano ",
									komplet.Symbol,
									"-",
									komplet.Nazwa,
									" - ",
									montaz.DokumentRW.NrPelny,
									" -> ",
									montaz.DokumentPW.NrPelny
								}));
								Application.DoEvents();
								listBox1.TopIndex = Math.Max(listBox1.Items.Count - listBox1.ClientSize.Height / listBox1.ItemHeight + 1, 0);
								wynik = true;
								return wynik;
							}
							this.listBox1.Items.Add("Montaż " + komplet.Symbol + "-" + komplet.Nazwa + " został przerwany");
							Application.DoEvents();
							listBox1.TopIndex = Math.Max(listBox1.Items.Count - listBox1.ClientSize.Height / listBox1.ItemHeight + 1, 0);
							if (blad.Contains("Określone rzutowanie"))
							{
								MessageBox.Show("Montaż został przerwany", "Montaż przerwany", MessageBoxButtons.OK, MessageBoxIcon.Hand);
							}
							else
							{
								MessageBox.Show("Wystąpił błąd podczas montażu. " + blad, "Błąd montażu", MessageBoxButtons.OK, MessageBoxIcon.Hand);
							}
						}
						// Reached when neither the Navireo nor the Nexo branch returned success,
						// including when both handles are null.
						wynik = false;
					}
				}
				else
				{
					// The second stock check failed even after the sub-kits were built. The
					// shortage window is always shown for the RW warehouse and the requested
					// quantity.
					this.listBox1.Items.Add("Montaż " + komplet.Symbol + "-" + komplet.Nazwa + " przerwany z powodu braków magazynowych");
					Application.DoEvents();
					listBox1.TopIndex = Math.Max(listBox1.Items.Count - listBox1.ClientSize.Height / listBox1.ItemHeight + 1, 0);
					MontazystaGTv2.UI.F_Braki2.PopUp(komplet, magazynRWId, ilosc, kodDostawy, this.f_zKodemDostaw.Value, true, false);
					wynik = false;
				}
			}
			else
			{
				// The first stock check failed, so nothing was built for this kit. The shortage
				// window is shown only when the show-documents option is set.
				this.listBox1.Items.Add("Montaż " + komplet.Symbol + "-" + komplet.Nazwa + " przerwany z powodu braków magazynowych");
				Application.DoEvents();
				listBox1.TopIndex = Math.Max(listBox1.Items.Count - listBox1.ClientSize.Height / listBox1.ItemHeight + 1, 0);
				if (this.f_pokazDokumenty.Value)
				{
					MontazystaGTv2.UI.F_Braki2.PopUp(komplet, magazynRWId, ilosc, kodDostawy, this.f_zKodemDostaw.Value, true, false);
				}
				wynik = false;
			}
			// Only the Subiekt GT branch and the two stock-failure branches reach this line; the
			// Navireo and Nexo successes return earlier.
			return wynik;
		}
	}
}
