/*
 * Lets the user view and edit the app's connection and behavior settings kept in the default
 * shared preferences. OnCreate binds each field to its layout view, fills it from its preference
 * key or a default, and wires the server long-press lookup and the save button. GravarAlteracoes
 * writes the fields back through one editor. It then copies a subset into static fields on
 * publico, so the running app sees those values without rereading preferences, and closes the
 * screen.
 */
using System;
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Content;
using Android.Preferences;
using Android.Views;
using System.Threading.Tasks;

namespace beltaVia
{
    [Activity(Label = "Configurar App", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class aConfigurar : Activity
    {
        /// <summary>
        /// Each view field is bound once in OnCreate and read back by GravarAlteracoes, so both
        /// methods must map each view to the same preference key.
        /// </summary>
        EditText eServidor;
        EditText eUser;
        EditText eSenha;
        EditText eEsquema;
        EditText eId;
        Button bGravar;
        EditText eHHInicio;
        EditText eHHFim;
        CheckBox eHHUsar;
        CheckBox eImpProd;
        CheckBox eImpFim;
        CheckBox eVinculo;
        CheckBox eDivisao;
        CheckBox eICancela;
        CheckBox eASenha;
        CheckBox eVincularM;
        CheckBox eForcarVinculo;
        EditText ePorta;
        CheckBox eNaoMesa;
        EditText eLimite;
        EditText eCodigo;
        EditText eIgnorar;
        /// <summary>
        /// tCDI only shows the cdi flag through its text color; nothing on this screen changes that
        /// flag.
        /// </summary>
        TextView tCDI;
        EditText eCalculo;


        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.configapp);
            // If any lookup or read below throws, for example because a view id is missing from
            // the layout, the error is shown in a toast and the statements after it never run,
            // including the save button wiring.
            try
            {
                eServidor = FindViewById<EditText>(Resource.Id.eServidor);
                eUser = FindViewById<EditText>(Resource.Id.eUser);
                eSenha = FindViewById<EditText>(Resource.Id.eSenha);
                eEsquema = FindViewById<EditText>(Resource.Id.eEsquema);
                eId = FindViewById<EditText>(Resource.Id.eId);
                eHHInicio = FindViewById<EditText>(Resource.Id.eHHInicio);
                eHHFim = FindViewById<EditText>(Resource.Id.eHHFim);
                eHHUsar = FindViewById<CheckBox>(Resource.Id.eHHUsar);
                eImpProd = FindViewById<CheckBox>(Resource.Id.eImpProd);
                eImpFim = FindViewById<CheckBox>(Resource.Id.eImpFim);
                eVinculo = FindViewById<CheckBox>(Resource.Id.eVinculo);
                ePorta = FindViewById<EditText>(Resource.Id.ePorta);
                eNaoMesa = FindViewById<CheckBox>(Resource.Id.eNaoMesa);
                eLimite = FindViewById<EditText>(Resource.Id.eLimite);
                eDivisao = FindViewById<CheckBox>(Resource.Id.eDivisao);
                eICancela = FindViewById<CheckBox>(Resource.Id.eICancela);
                eASenha = FindViewById<CheckBox>(Resource.Id.eASenha);
                eVincularM = FindViewById<CheckBox>(Resource.Id.vincularmesa);
                eForcarVinculo = FindViewById<CheckBox>(Resource.Id.forcarcliente);
                eCodigo = FindViewById<EditText>(Resource.Id.eCodigo);
                eIgnorar = FindViewById<EditText>(Resource.Id.eIgnorar);
                tCDI = FindViewById<TextView>(Resource.Id.tCDI);
                eCalculo = FindViewById<EditText>(Resource.Id.eCalculo);

                // The defaults below apply only to keys that have never been stored; a successful
                // save writes every key read here, so after that these fallbacks no longer matter.
                ISharedPreferences prefs = PreferenceManager.GetDefaultSharedPreferences(this);
                eServidor.Text = prefs.GetString("servidor", "");
                eUser.Text = prefs.GetString("user", "root");
                eSenha.Text = prefs.GetString("senha", "SENHA_PADRAO");
                eEsquema.Text = prefs.GetString("esquema", "janusdb");
                eId.Text = prefs.GetString("id", "0");
                eHHInicio.Text = prefs.GetString("HHInicio", "00:00");
                eHHFim.Text = prefs.GetString("HHFim", "00:00");
                eHHUsar.Checked = prefs.GetBoolean("HHUsar", false);
                eImpProd.Checked = prefs.GetBoolean("ImpDireto", false);
                eImpFim.Checked = prefs.GetBoolean("ImpFim", false);
                eVinculo.Checked = prefs.GetBoolean("Vinculo", false);
                ePorta.Text = prefs.GetString("Porta", "3306");
                eNaoMesa.Checked = prefs.GetBoolean("NaoMesa", false);
                // LimiteCartao is stored as a float and shown with two decimals in the current
                // culture, e.g. 150 shows as 150.00 or 150,00; GravarAlteracoes parses it back
                // with the same culture.
                eLimite.Text = prefs.GetFloat("LimiteCartao", 0F).ToString("0.00");
                eDivisao.Checked = prefs.GetBoolean("divisao", false);
                eICancela.Checked = prefs.GetBoolean("icancela", true);
                eASenha.Checked = prefs.GetBoolean("asenha", false);
                eVincularM.Checked = prefs.GetBoolean("vincularmesa", false);
                eForcarVinculo.Checked = prefs.GetBoolean("forcarcliente", false);
                eCodigo.Text = prefs.GetString("codigoinstalacao", "");
                eIgnorar.Text = prefs.GetLong("ignorargrupo", 0).ToString();
                // Calculation mode is uppercased both when shown and when saved, so a stored "m"
                // displays as "M".
                eCalculo.Text = prefs.GetString("calculo", "M").ToUpper();

                // The cdi flag is loaded into publico.xucdi, which gates item deletion in
                // aEditarItem, and is written back unchanged on save.
                publico.xucdi = prefs.GetBoolean("cdi", false);

                if (publico.xucdi)
                {
                    tCDI.SetTextColor(Android.Graphics.Color.ParseColor("green"));
                }
                else
                {
                    tCDI.SetTextColor(Android.Graphics.Color.ParseColor("black"));
                }

                // Long-pressing the server field asks publico.Blip for a replacement only when the
                // text is not blank and passes funcoes.IsNumeric once its dots are removed;
                // otherwise the press does nothing.
                eServidor.LongClick += delegate (object s, View.LongClickEventArgs e)
                {
                    string d = eServidor.Text;

                    if (d.Trim() == "")
                    {
                        return;
                    }

                    if (funcoes.IsNumeric(d.Replace(".", "")) == false)
                    {
                        return;
                    }

                    // The call runs on a worker task, but the handler blocks the UI thread and
                    // waits up to 13000 ms for it; a blank result leaves the field as typed.
                    Task.Run(() => d = publico.Blip(d).Result).Wait(13000);

                    if (d.Trim() != "")
                    {
                        eServidor.Text = d;
                    }
                };

                bGravar = FindViewById<Button>(Resource.Id.bGravar);
                // The save handler is wired last, so if anything above throws, the button does
                // nothing.
                bGravar.Click += GravarAlteracoes;
            }
            catch (Exception err)
            {
                Toast.MakeText(this, "Erro: " + err.Message + ".", ToastLength.Long).Show();
            }
        }

        private void GravarAlteracoes(object sender, EventArgs e)
        {
            try
            {
                ISharedPreferences prefs = PreferenceManager.GetDefaultSharedPreferences(this);
                // Every value goes into one editor and is committed together by Apply, so either
                // all keys change or, if an exception occurs first, none do.
                ISharedPreferencesEditor edit = prefs.Edit();
                edit.PutString("servidor", eServidor.Text);
                edit.PutString("user", eUser.Text);
                edit.PutString("senha", eSenha.Text);
                edit.PutString("esquema", eEsquema.Text);
                edit.PutString("id", eId.Text);
                // Saving resets atendente, produto and mesa. aEditarItem therefore reads atendente
                // as 0 until another screen stores a new value.
                edit.PutLong("atendente", 0);
                edit.PutLong("produto", 0);
                edit.PutString("mesa", "");
                edit.PutString("HHInicio", eHHInicio.Text);
                edit.PutString("HHFim", eHHFim.Text);
                edit.PutBoolean("HHUsar", eHHUsar.Checked);
                edit.PutBoolean("ImpDireto", eImpProd.Checked);
                edit.PutBoolean("ImpFim", eImpFim.Checked);
                edit.PutBoolean("Vinculo", eVinculo.Checked);
                edit.PutString("Porta", ePorta.Text.Trim());
                edit.PutBoolean("NaoMesa", eNaoMesa.Checked);
                // float.Parse and long.Parse run before Apply. A value they reject, such as an
                // empty field or "abc", throws and commits nothing. publico is not updated, and
                // the screen stays open showing the error toast.
                edit.PutFloat("LimiteCartao", float.Parse(eLimite.Text));
                edit.PutBoolean("divisao", eDivisao.Checked);
                edit.PutBoolean("icancela", eICancela.Checked);
                edit.PutBoolean("asenha", eASenha.Checked);
                edit.PutBoolean("vincularmesa", eVincularM.Checked);
                edit.PutString("codigoinstalacao", eCodigo.Text.ToUpper().Trim());
                edit.PutLong("ignorargrupo", long.Parse(eIgnorar.Text));
                edit.PutString("calculo", eCalculo.Text.Trim().ToUpper());
                edit.PutBoolean("forcarcliente", eForcarVinculo.Checked);
                // cdi is saved from the in-memory publico.xucdi, which this screen loaded and
                // never alters.
                edit.PutBoolean("cdi", publico.xucdi);
                edit.Apply();

                // Only these settings are pushed into publico statics; the others take effect only
                // where code reads them from preferences.
                publico.servidor = eServidor.Text;
                publico.pedesenha = eASenha.Checked;
                publico.ignorargrupo = long.Parse(eIgnorar.Text);
                publico.nomebd = eEsquema.Text;
                publico.modoc = eCalculo.Text.Trim().ToUpper();
                publico.vincularmesa = eVincularM.Checked;
                publico.pHHUsar = eHHUsar.Checked;
                publico.pHHInicio = eHHInicio.Text;
                publico.pHHFim = eHHFim.Text;

                Finish();
            }
            catch (Exception err)
            {
                Toast.MakeText(this, "Erro: " + err.Message + ".", ToastLength.Long).Show();
            }
        }
    }
}
