/*
 * Main menu screen that opens the app's other screens and keeps shared settings in the static
 * publico class. OnCreate sets the pt-BR locale, creates the local database, connects the buttons
 * and loads the saved preferences into publico. Each child screen is started with a request code
 * (1 attendant, 2 settings, 3 tables, 5 settings password) and OnActivityResult reacts by code.
 * The Importar button asks for confirmation, then copies the server's vendedores rows into local
 * storage through publico.LerApi and bdados.GravarVendedor.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Net.Http;
using System.Net.Http.Headers;

using Android.App;
using Android.Content;
using Android.Views;
using Android.OS;
using Android.Widget;
using Android.Preferences;
using Android.Content.PM;

namespace beltaVia
{
	/// <summary>
	/// Launcher entry point, locked to portrait orientation.
	/// </summary>
	[Activity(Label = "Janus Menu", MainLauncher = true, Icon = "@drawable/icon", ScreenOrientation = ScreenOrientation.Portrait)]
	public class MainActivity : Activity
	{
		Button						bConf, bEnc, bAte, bInicio, bCheckOut, bImportar;
		string 						localip = "";
		/// <summary>
		/// Built anew for each import confirmation; both dialog buttons dispose it and set it to
		/// null.
		/// </summary>
		public AlertDialog.Builder 	confirma;
		public static Dialog 		dconfirma;
		TextView 					v, tatende, terro;
		/// <summary>
		/// Intent for the most recently started child screen; OnActivityResult disposes it for
		/// request codes 1, 2 and 3.
		/// </summary>
		Intent 						iresult;
		bool 						forcar;

		//-------------------------------------------------------------------------------
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);

			SetContentView (Resource.Layout.main);

			// Muda para acento BR
			Java.Util.Locale locale = new Java.Util.Locale("pt", "BR");
			// Changes the process-wide default locale and the application resources, so later
			// formatting and resources follow pt-BR and not just this screen.
			Java.Util.Locale.Default = locale;
			Context context = Android.App.Application.Context;
			context.Resources.Configuration.Locale = locale;
			context.Resources.UpdateConfiguration(context.Resources.Configuration, context.Resources.DisplayMetrics);

			// Cria base de dados
			bdados.CriarDB ();

			tatende = FindViewById<TextView> (Resource.Id.tatende);
			terro   = FindViewById<TextView> (Resource.Id.terro);

			bConf = FindViewById<Button>(Resource.Id.Button3);
			bConf.Click += AbrirConfigs;

			// Botão Encerrar
			bEnc = FindViewById<Button>(Resource.Id.Button2);
			bEnc.Click += delegate {
				FinishAffinity ();
			};

			// Botão Atendente
			bAte = FindViewById<Button>(Resource.Id.btAtendente);
			bAte.Click += SelecionarAtendente;

			// Botão Início
			bInicio = FindViewById<Button>(Resource.Id.btInicio);
			bInicio.Click += AbrirAtendimento;

			// Botão Checkout
			bCheckOut = FindViewById<Button>(Resource.Id.btCheckOut);
			bCheckOut.Click += delegate {
				Intent activity2 = new Intent (this, typeof(acheckout));
				StartActivity (activity2);
			};

			// Botão import
			bImportar = FindViewById<Button>(Resource.Id.btImportar);
			bImportar.Click += delegate {
				ConfirmaImportarDados ();
			};

			// Versão
			v = FindViewById<TextView>(Resource.Id.textView73);
			v.Text = "Versão 68.0";

			// Descobre o IP do dispositivo
			localip = publico.pegaip ();

			// Carrega Configurações
			ISharedPreferences prefs = Android.Preferences.PreferenceManager.GetDefaultSharedPreferences (this);
			// Defaults apply when nothing has been saved yet: empty server, schema "janusdb",
			// calculation mode "M", happy hour 00:00 to 00:00 and all flags off.
			publico.pHHUsar 		= prefs.GetBoolean("HHUsar",false);
			publico.pHHInicio		= prefs.GetString("HHInicio", "00:00");
			publico.pHHFim			= prefs.GetString("HHFim", "00:00");
			publico.servidor		= prefs.GetString("servidor","");
			publico.ignorargrupo 	= prefs.GetLong ("ignorargrupo", 0);
			publico.modoc       	= prefs.GetString("calculo","M");
			publico.nomebd 			= prefs.GetString("esquema","janusdb");
			forcar 					= prefs.GetBoolean("forcarcliente",false);
			publico.vincularmesa 	= prefs.GetBoolean("vincularmesa",false);
			publico.codigoinst 		= prefs.GetString("codigoinstalacao", "");
			publico.xucdi 			= prefs.GetBoolean("cdi",false);
			publico.pedesenha 		= prefs.GetBoolean("asenha",false);

			// Clears the attendant selection each time the menu is created, so Início does nothing
			// until publico.atendid is set to a non-zero value.
			publico.atendid = 0;
			publico.atendsel = "";

			// Set without contacting the service; it is only re-checked with VerificarServico
			// after the settings or tables screen returns.
			publico.apiready = true;
		}

		//--------------------------------------------------------------------------------
		// Click em configurações
		private void AbrirConfigs (object sender, EventArgs e) {
				// Verifica se pede senha
				if (publico.pedesenha) {
					// With pedesenha on, the password screen comes first (code 5), and its result
					// handler opens settings (code 2) only after ChecarSenha passes.
					iresult = new Intent (this, typeof(asenhatende));
					StartActivityForResult (iresult, 5);
				} else {
					iresult = new Intent (this, typeof(aConfigurar));
					StartActivityForResult (iresult, 2);
				}
				return;
		}

		//--------------------------------------------------------------------------------
		// Click em Atendente
		void SelecionarAtendente (object sender, EventArgs e) {
			iresult = new Intent (this, typeof(aAtendente));
			StartActivityForResult(iresult, 1);
		}

		//--------------------------------------------------------------------------------
		// Click em Início
		void AbrirAtendimento (object sender, EventArgs e) {
			if (publico.atendid == 0)
				return;
			
			iresult = new Intent (this, typeof(aMesas));
			StartActivityForResult (iresult, 3);
		}

		//--------------------------------------------------------------------------------
		// Processa resultados das atividades 
		protected override void OnActivityResult (int requestCode, Result resultCode, Intent data) {
				// resultCode and data are not read, so a screen that was cancelled takes the same
				// path as one that finished normally.
				if (requestCode == 1) {
					// Atendente
					iresult.Dispose ();
					System.GC.Collect ();
					try {
						// The chosen attendant comes back through publico.atendsel, not through
						// the result intent; it is shown and copied into nomeatendente.
						tatende.Text = publico.atendsel;
						publico.nomeatendente = publico.atendsel;
					} catch (Exception e){
						Toast.MakeText (this, "Atendente: " + e.Message, ToastLength.Long).Show ();
						terro.Text = "Atendente: " + e.Message;
					}
					return;
				}
				// Configurações
				if (requestCode == 2) {
					iresult.Dispose ();
					System.GC.Collect ();
					tatende.Text = publico.atendsel;

					// Executa novamente o login
					publico.apiready=publico.VerificarServico();
					if (!publico.apiready)
						terro.Text = publico.erro;
					return;
				}
				// Tela de atendimentos
				if (requestCode == 3) {
					iresult.Dispose ();

					tatende.Text = publico.atendsel;
					System.GC.Collect ();

					// Executa novamente o login
					publico.apiready=publico.VerificarServico();
					if (!publico.apiready)
						terro.Text = publico.erro;
					return;
				}
				// Senha para acessar as configurações
				if (requestCode == 5) {
					tatende.Text = publico.atendsel;
					// A blank password, a failed lookup or too low an access level all return
					// without a message and without opening settings.
					if (publico.asenha.Trim () == "")
						return;
					if (!ChecarSenha ())
						return;
					iresult = new Intent (this, typeof(aConfigurar));
					StartActivityForResult(iresult, 2);  
					return;
				}
		}

		//--------------------------------------------------------------------------------
		// Confirma importacao completa dos dados
		private void ConfirmaImportarDados () {
			try {
				confirma = new AlertDialog.Builder (this);
				confirma.SetTitle("AVISO!!");
				confirma.SetMessage ("!!! ESTA OPERAÇÃO VAI APAGAR OS DADOS DO APP !!!\n"+
									 "*** DEVE DEMORAR UM POUCO. CONFIRMA A EXECUÇÃO? ***");
				// Disposes the dialog and the builder and clears both references before the import
				// starts.
				confirma.SetPositiveButton(" SIM ", (senderAlert, args) => {
					dconfirma.Dispose ();
					dconfirma = null;
					confirma.Dispose ();
					confirma = null;
					// Importa dados do servidor para a local
					ImportarDados ();
					System.GC.Collect ();
				});
				confirma.SetNegativeButton(" NÃO ", (senderAlert, args) => {
					dconfirma.Dispose ();
					dconfirma = null;
					confirma.Dispose ();
					confirma = null;
					System.GC.Collect ();
				});
				dconfirma = confirma.Create ();
				dconfirma.Show ();
			} catch (Exception e) {
				terro.Text = e.Message;
			}
		}

		//--------------------------------------------------------------------------------
		// Importar dados do servidor
		private void ImportarDados () {
			int 			i = 0;
			string          sselect = "";
			vendedores		vend;
			DataTable		t=null;


			// Le usuários
			try {
				// Rows with Fornecedor 999 are left out; only code, name and password are copied,
				// and filial, commission and supplier are stored as zero.
				sselect = "SELECT * FROM vendedores WHERE Fornecedor <> 999 ORDER BY Nome;";
				t = publico.LerApi (sselect);
				if (t != null) {
					for (i = 0; i < t.Rows.Count; i++) {
						vend 			= new vendedores ();
						// A non-numeric Vendedor makes Int64.Parse throw; the catch shows the
						// message, rows already saved stay saved, the remaining rows are skipped
						// and t is not disposed.
						vend.vendedor 	= Int64.Parse (t.Rows [i]["Vendedor"].ToString ());
						vend.nome 		= t.Rows [i]["Nome"].ToString ().Trim ();
						vend.senha 		= t.Rows [i]["Senha"].ToString ().Trim ();
						vend.filial 	= 0;
						vend.comissao 	= 0;
						vend.fornecedor = 0;

						bdados.GravarVendedor (vend);
						vend = null;
					}
					t.Dispose ();
				}
			} catch (Exception e) {
				terro.Text = e.Message;
			}
		}

		//--------------------------------------------------------------------------------
		public bool CompararIPs (string ip1, string ip2) {
			// Returns true without comparing when publico.ENumerico rejects either string, so only
			// values it accepts reach the octet check.
			try {
				if (!publico.ENumerico (ip1))
					return true;

				if (!publico.ENumerico (ip2))
					return true;

				string[] ips1 = ip1.Split ('.');
				string[] ips2 = ip2.Split ('.');

				if (ips1 [0].Trim () == ips2 [0].Trim () &&
				    ips1 [1].Trim () == ips2 [1].Trim () &&
				    ips1 [2].Trim () == ips2 [2].Trim ())
					return true;

				return false;
			} catch (Exception) {
				// Inputs with fewer than three parts throw on indexing and end up here as false.
				return false;
			}
		}

		//--------------------------------------------------------------------------------
		// Verifica se a senha esta certa para acessar configurações
		public bool ChecarSenha () {
			string			sselect = "";
			DataTable		t = null;
			try {
				// Doubles backslashes and single quotes before the value goes into the SQL
				// literal, e.g. O'Ne\il becomes O''Ne\\il.
				string senha = publico.asenha.Trim().Replace("\\", "\\\\").Replace("'", "''");
				// The query applies MD5 to the typed password in SQL and compares it with the
				// stored Senha column.
				sselect = "SELECT * FROM usuarios WHERE Senha = MD5('"+senha+"');";
				t = publico.LerApi(sselect);
				if (t==null)
					return false;

				if (t.Rows.Count < 1) {
					t.Dispose ();
					return false;
				}

				// Only the first matching row counts; an Acesso below 7 is refused, and a
				// non-numeric value throws and is reported through the catch as false.
				if (Int32.Parse (t.Rows [0]["Acesso"].ToString ()) < 7) {
					t.Dispose ();
					return false;
				}

				t.Dispose ();
				return true;
			} catch (Exception e) {
				terro.Text = e.Message;
				return false;
			}
		}
	}
}
