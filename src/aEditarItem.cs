/*
 * Shows one order item and lets the user reprint or delete it. The item is identified by the id
 * and list position that other screens leave in shared preferences. OnCreate reads those keys,
 * wires the buttons and calls AtualizarItem, which loads the row from the mesas table and caches
 * table, quantity and product for the handlers. Reprint and delete build the same tagged print
 * document and queue it as a print_mesa row through publico.ExecutarApi. Delete also removes the
 * item on the server, from publico.itensLancados and from trabalho.lctos.
 */
using System;

using Android.App;
using Android.OS;
using Android.Widget;
using Android.Content;

using Android.Preferences;

using System.Data;
using Android.Views;

namespace beltaVia
{
    [Activity(Label = "Editar Item", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class aEditarItem : Activity
    {
        TextView tProd;
        TextView tDesc;
        TextView tTot;
        TextView tHora;
        TextView tErro4;
        TextView tObs;
        Button bExc;
        Button bSair;
        Button bReimp;
        /// <summary>
        /// item is the Id of the mesas row; posicao is that item's row index in trabalho.lctos, or
        /// -1 when none was stored.
        /// </summary>
        long item;
        int posicao;
        string qry;
        ISharedPreferences config;
        /// <summary>
        /// qt, prod and mesa are filled only by AtualizarItem; if loading fails they keep 0 and "",
        /// and any print document built later carries those values.
        /// </summary>
        double qt;
        long prod;
        String dados = "";
        String mesa = "";
        long atendente;


        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.lEditarItem);

            tProd = FindViewById<TextView>(Resource.Id.tProd);
            tDesc = FindViewById<TextView>(Resource.Id.tDesc);
            tTot = FindViewById<TextView>(Resource.Id.tTot);
            tHora = FindViewById<TextView>(Resource.Id.tHora);
            tErro4 = FindViewById<TextView>(Resource.Id.tErro4);
            tObs = FindViewById<TextView>(Resource.Id.tObs);
            bExc = FindViewById<Button>(Resource.Id.bExc);
            bSair = FindViewById<Button>(Resource.Id.bSair);
            bSair.Click += SairClick;
            bExc.Click += ExcluirClick;

            config = PreferenceManager.GetDefaultSharedPreferences(this);

            item = config.GetLong("item", 0);
            posicao = config.GetInt("posicao", -1);
            atendente = config.GetLong("atendente", 0);
            bReimp = FindViewById<Button>(Resource.Id.bReimp);

            // A reprint reuses the item's original date and time from tHora and prefixes its
            // observation with a reprint marker; the table number is sent both as mesa and as
            // lugar.
            bReimp.Click += (s, e) => {
                try
                {
                    dados = "<print>" +
                            "<atendente>ANDROID " + atendente.ToString() + "</atendente>" +
                            "<mesa>" + mesa + "</mesa>" +
                            "<hora>" + tHora.Text.Trim() + "</hora>" +
                            "<produtos>";
                    dados = dados + "<produto>" +
                            "<codigo>" + prod.ToString() + "</codigo>";
                    // The quantity always uses three decimals with a comma, e.g. 1.5 becomes
                    // "1.500" and then "1,500".
                    dados = dados + "<qtde>" + qt.ToString("0.000").Replace(".", ",") + "</qtde>";
                    dados = dados + "<obs>R E I M P R E S S A O -- " + tObs.Text + "</obs>" +
                            "<lugar>" + mesa + "</lugar>" +
                            "</produto>";
                    dados = dados + "</produtos></print>";
                    qry = "INSERT INTO print_mesa (Id, UID, Dados) " +
                        "VALUES (0, '" + System.Guid.NewGuid().ToString().Trim() + "', '" + Escapar(dados) + "');";

                    if (publico.ExecutarApi(qry) == false)
                    {
                        tErro4.Text = "Reimp.: " + publico.erro;
                        return;
                    }
                    GC.Collect();
                }
                catch (Exception err)
                {
                    tErro4.Text = "Reimprimir Item: " + err.Message;
                }
            };
            AtualizarItem();
        }
        /// <summary>
        /// Doubles backslashes and single quotes, e.g. O'Neil becomes O''Neil; null gives an empty
        /// string.
        /// </summary>
        private static string Escapar(string valor)
        {
            if (valor == null)
            {
                return "";
            }
            return valor.Replace("\\", "\\\\").Replace("'", "''");
        }
        public void SairClick(object sender, EventArgs e)
        {
            Finish();
        }
        /// <summary>
        /// Deletes on the server first, then updates local state, then optionally queues a cancel
        /// ticket, and removes the local table row last.
        /// </summary>
        public void ExcluirClick(object sender, EventArgs e)
        {
            bool icancela = true;
            int indice = 0;
            int indice2 = -1;

            try
            {
                // Nothing happens unless publico.xucdi is set; aConfigurar loads it from the cdi
                // preference.
                if (publico.xucdi == false)
                {
                    return;
                }


                // The cancel ticket is printed unless the icancela preference was explicitly
                // turned off.
                icancela = config.GetBoolean("icancela", true);

                qry = "DELETE FROM mesas WHERE (Id = " + item.ToString() + ");";
                // If the server delete fails, the error is shown and no local list or table is
                // touched.
                if (publico.ExecutarApi(qry) == false)
                {
                    tErro4.Text = "Excluir: " + publico.erro;
                    return;
                }

                indice2 = -1;
                // Only the first entry with a matching id is removed; a null list or no match
                // leaves things as they are.
                if (publico.itensLancados != null)
                {
                    for (indice = 0; indice < publico.itensLancados.Count; indice++)
                    {
                        if (publico.itensLancados[indice].id == item)
                        {
                            indice2 = indice;
                            break;
                        }
                    }
                    if (indice2 != -1)
                    {
                        publico.itensLancados.RemoveAt(indice2);
                    }
                }

                if (icancela == true)
                {
                    // Unlike a reprint, the cancel ticket stamps the current time as hora and
                    // places the original order time in the observation.
                    dados = "<print>" +
                    "<atendente>ANDROID " + atendente.ToString() + "</atendente>" +
                    "<mesa>" + mesa + "</mesa>" +
                    "<hora>" + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss") + "</hora>" +
                    "<produtos>";
                    dados = dados + "<produto>" +
                            "<codigo>" + prod.ToString() + "</codigo>";
                    dados = dados + "<qtde>" + qt.ToString("0.000").Replace(".", ",") + "</qtde>";
                    dados = dados + "<obs>CANCELAR PEDIDO ANTERIOR - PEDIDO AS " + tHora.Text.Trim() + "</obs>" +
                            "<lugar>" + mesa + "</lugar>" +
                            "</produto>";
                    dados = dados + "</produtos></print>";
                    qry = "INSERT INTO print_mesa (Id, UID, Dados) " +
                        "VALUES (0, '" + System.Guid.NewGuid().ToString().Trim() + "', '" + Escapar(dados) + "');";
                    // If queuing the ticket fails, the server row and list entry are already gone,
                    // but the table row stays and the screen remains open showing the error.
                    if (publico.ExecutarApi(qry) == false)
                    {
                        tErro4.Text = "Excluir(I): " + publico.erro;
                        return;
                    }
                }

                // posicao -1 skips this step, and a bad index is swallowed by the empty catch.
                // AcceptChanges drops the row, so later positions move down by one.
                if (posicao > -1)
                {
                    try
                    {
                        trabalho.lctos.Rows[posicao].Delete();
                        trabalho.lctos.AcceptChanges();
                    }
                    catch (Exception)
                    {
                    }
                }

                GC.Collect();
                Finish();
            }
            catch (Exception err)
            {
                tErro4.Text = "Excluir Item: " + err.Message;
            }
        }
        /// <summary>
        /// Loads the mesas row for item and fills the labels plus the cached mesa, qt and prod
        /// values that the reprint and delete handlers use.
        /// </summary>
        public void AtualizarItem()
        {
            try
            {
                qry = "SELECT * FROM mesas WHERE (Id = " + item.ToString() + ");";
                DataTable tab = publico.LerApi(qry);
                if (tab == null)
                {
                    tErro4.Text = "Atualizar: " + publico.erro;
                    return;
                }

                // Rows[0] throws when no row matches, so a missing item ends in the catch as "Ler
                // Item".
                mesa = tab.Rows[0]["Mesa"].ToString().Trim();
                qt = double.Parse(tab.Rows[0]["Qtde"].ToString());
                prod = long.Parse(tab.Rows[0]["Produto"].ToString());
                // The ItemArray positions 3 to 8 depend on the column order of mesas; the product
                // is padded to six digits, e.g. 42 shows as 000042.
                tProd.Text = string.Format("{0:000000}", tab.Rows[0].ItemArray[4]);
                tDesc.Text = tab.Rows[0].ItemArray[5].ToString();
                // Quantity, unit price and total are formatted with the current culture, e.g. 2,
                // 3.5 and 7 give "2.000 * 3.50 = 7.00".
                tTot.Text = string.Format("{0:N3} * {1:N2} = {2:N2}", tab.Rows[0].ItemArray[6], tab.Rows[0].ItemArray[7], tab.Rows[0].ItemArray[8]);
                tHora.Text = DateTime.Parse(tab.Rows[0]["Data"].ToString()).ToString("dd/MM/yyyy") + " " + tab.Rows[0].ItemArray[3].ToString();
                tObs.Text = tab.Rows[0]["Obs"].ToString().Trim();
                tErro4.Text = "";
                GC.Collect();
            }
            catch (Exception err)
            {
                tErro4.Text = "Ler Item: " + err.Message;
            }
        }
    }
}
