/*
 * Registers a new customer, or picks an existing one by CPF/CNPJ, and hands the choice back
 * through publico's selection fields before closing. OnCreate clears those fields and reads
 * whether a phone number is required. Gravar validates the input, looks up the document number,
 * and otherwise assigns the next customer code and inserts a row through publico.ExecutarApi.
 */
using System;
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Content;
using Android.Preferences;
using System.Data;

namespace beltaVia
{
    [Activity(Label = "Incluir Cliente", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class ainccliente : Activity
    {
        EditText enome;
        EditText ecpf;
        EditText efone;
        Button bgravar;
        string qry = "";
        DataTable tab;
        ISharedPreferences config;
        bool forcar;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.caddcli);

            // The selection is cleared on open, so the calling screen sees code 0 and empty texts
            // if the user leaves without saving.
            publico.clisel = 0;
            publico.nomesel = "";
            publico.cpfsel = "";
            publico.fonesel = "";

            enome = FindViewById<EditText>(Resource.Id.eNome);
            ecpf = FindViewById<EditText>(Resource.Id.eCPF);
            efone = FindViewById<EditText>(Resource.Id.eFone);

            bgravar = FindViewById<Button>(Resource.Id.bGravar);
            bgravar.Click += Gravar;

            config = PreferenceManager.GetDefaultSharedPreferences(this);
            // When forcarcliente is set, the phone number becomes mandatory.
            forcar = config.GetBoolean("forcarcliente", false);

            publico.uregistro = -1;
        }

        private static string Escapar(string valor)
        {
            if (valor == null)
            {
                return "";
            }
            return valor.Replace("\\", "\\\\").Replace("'", "''");
        }

        private void Gravar(object sender, EventArgs e)
        {
            string snome = "";
            string scpf = "";
            string sfone = "";

            try
            {
                snome = enome.Text.Trim();
                // Names over 50 characters keep only their first 50, trimmed again, e.g. a
                // 60-character name is cut to 50 or fewer.
                if (snome.Length > 50)
                {
                    snome = snome.Substring(0, 50).Trim();
                }

                if (snome.Trim() == "")
                {
                    Toast.MakeText(this, "Informe o Nome do Cliente.", ToastLength.Long).Show();
                    Toast.MakeText(this, "Informe o Nome do Cliente.", ToastLength.Long).Show();
                    return;
                }

                scpf = ecpf.Text.Trim();

                if (funcoes.IsNumeric(scpf) == false && scpf.Trim() != "")
                {
                    Toast.MakeText(this, "Erro: CPF/CNPJ apenas numérico.", ToastLength.Long).Show();
                    Toast.MakeText(this, "Erro: CPF/CNPJ apenas numérico.", ToastLength.Long).Show();
                    return;
                }

                // Dots, slashes and dashes are stripped only after the numeric check, and the
                // stripped value is what gets searched and stored.
                scpf = scpf.Replace(".", "");
                scpf = scpf.Replace("/", "");
                scpf = scpf.Replace("-", "");

                sfone = efone.Text.Trim();

                if (sfone.Trim() == "" && forcar == true)
                {
                    Toast.MakeText(this, "Informe o Telefone do Cliente.", ToastLength.Long).Show();
                    Toast.MakeText(this, "Informe o Telefone do Cliente.", ToastLength.Long).Show();
                    return;
                }

                if (funcoes.IsNumeric(sfone) == false && sfone.Trim() != "")
                {
                    Toast.MakeText(this, "Erro: Telefone apenas numeros.", ToastLength.Long).Show();
                    Toast.MakeText(this, "Erro: Telefone apenas numeros.", ToastLength.Long).Show();
                    return;
                }

                // An existing customer with the same document number is selected and the screen
                // closes without inserting; fonesel then stays empty.
                if (scpf.Trim() != "")
                {
                    qry = "SELECT * FROM clientes WHERE CPFCNPJ = '" + Escapar(scpf.Trim()) + "';";
                    tab = publico.LerApi(qry);
                    if (tab == null)
                    {
                        Toast.MakeText(this, "Gravar: " + publico.erro, ToastLength.Long).Show();
                        return;
                    }
                    if (tab.Rows.Count > 0)
                    {
                        publico.clisel = long.Parse(tab.Rows[0]["Cliente"].ToString());
                        publico.nomesel = tab.Rows[0]["Nome"].ToString().Trim();
                        publico.cpfsel = tab.Rows[0]["CPFCNPJ"].ToString().Trim();
                        tab.Dispose();
                        Finish();
                        return;
                    }
                    tab.Dispose();
                }

                // The new code is the highest existing Cliente plus one, e.g. 41 gives 42, or 1
                // for an empty table. It is read in a separate query before the insert.
                qry = "SELECT Cliente FROM clientes ORDER BY Cliente DESC LIMIT 0,1;";
                tab = publico.LerApi(qry);
                if (tab == null)
                {
                    Toast.MakeText(this, "Gravar(1): " + publico.erro, ToastLength.Long).Show();
                    return;
                }
                if (tab.Rows.Count > 0)
                {
                    publico.uregistro = long.Parse(tab.Rows[0][0].ToString());
                    publico.uregistro = publico.uregistro + 1;
                }
                else
                {
                    publico.uregistro = 1;
                }
                tab.Dispose();

                // Values match the column list by position. Tipo is 'F', Fantasia repeats the
                // name, TipoPreco is 'V', DataCadastro is today as yyyy-MM-dd, and the remaining
                // columns get blanks or zeros.
                qry = "INSERT INTO clientes (Cliente, Nome, Tipo, CPFCNPJ, RGIEST, DDD, Telefone1, Telefone2, Telefone3, CEP, Endereco, Numero, Complemento, Bairro, Cidade, UF, Limite, Suspenso, Notas, EMail, SemImp, CodCidade, CodUF, Tabela, Rota, Fantasia, TipoPreco, DataCadastro, Obs, Forn, TaxaEntrega) " +
                        "VALUES (" + publico.uregistro.ToString() + ", ";
                qry = qry + "'" + Escapar(snome.Trim()) + "', 'F', '" + Escapar(scpf.Trim()) + "', '', 0, '" + Escapar(sfone.Trim()) + "', '', '', 0, '', '', '', '', '', '', 0, 0, '', '', 0, 0, 0, 0, 0, '" + Escapar(snome.Trim()) + "', 'V', '" + DateTime.Now.ToString("yyyy-MM-dd") + "', '', 0, 0);";
                if (publico.ExecutarApi(qry) == false)
                {
                    Toast.MakeText(this, "Gravar(2): " + publico.erro, ToastLength.Long).Show();
                    return;
                }

                // The selection is published only after the insert succeeds; on a failed insert
                // clisel stays 0 while uregistro keeps the computed code.
                publico.clisel = publico.uregistro;
                publico.nomesel = snome.Trim();
                publico.cpfsel = scpf.Trim();
                publico.fonesel = sfone.Trim();
                GC.Collect();
                Finish();

            }
            catch (Exception err)
            {
                Toast.MakeText(this, "Erro: " + err.ToString(), ToastLength.Long).Show();
                Toast.MakeText(this, "Erro: " + err.ToString(), ToastLength.Long).Show();
                // Any exception resets uregistro to -1, matching the value set on open.
                publico.uregistro = -1;
            }
        }
    }
}
