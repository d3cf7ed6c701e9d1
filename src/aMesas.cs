/*
 * Shows the items of one table read from the server API, and opens the item and client screens for
 * a result. LerMesa keeps the rows in trabalho.lctos and their ids in publico.itensLancados. The
 * list, the item tap and MostrarItens all index that same table, and checkout reuses LerItens and
 * Linhas.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Android.Preferences;

namespace beltaVia
{
	[Activity(Label = "Mesas", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
	public class aMesas : Activity
	{
		EditText 				eMesa;
		ListView 				lista;
		TextView 				tCliente;
		ISharedPreferences 		config;

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);

			SetContentView (Resource.Layout.lmesas);

			config = PreferenceManager.GetDefaultSharedPreferences (this);
			eMesa = FindViewById<EditText> (Resource.Id.eMesa);
			// Starts with the table number saved by the last read, or empty.
			eMesa.Text = config.GetString ("mesa", "");
			lista = FindViewById<ListView> (Resource.Id.lista);
			tCliente = FindViewById<TextView> (Resource.Id.tCliente);

			FindViewById<Button> (Resource.Id.bLer).Click += delegate {
				LerMesa ();
			};
			FindViewById<Button> (Resource.Id.bCliente).Click += delegate {
				StartActivityForResult (new Intent (this, typeof(ainccliente)), 2);
			};
			lista.ItemClick += (s, e) => {
				// The tapped row's Id and position are saved for the item screen; the position is
				// valid because the list is drawn from trabalho.lctos in row order.
				config.Edit ().PutLong ("item", Int64.Parse (trabalho.lctos.Rows [e.Position]["Id"].ToString ())).PutInt ("posicao", e.Position).Apply ();
				StartActivityForResult (new Intent (this, typeof(aEditarItem)), 1);
			};
		}

		//--------------------------------------------------------------------------------
		// Lê os itens lançados na mesa
		public static DataTable LerItens (string mesa) {
			// Gives null when the server answers with an error, and the message is left in
			// publico.erro.
			return publico.LerApi ("SELECT * FROM mesas WHERE Mesa = @mesa ORDER BY Id;", new { mesa = mesa.Trim () });
		}

		public static List<string> Linhas (DataTable t) {
			// For example, Produto 123, Descricao Cerveja, Qtde 2 and Total 17 give "000123
			// Cerveja 2.000 = 17.00"; the separators follow the current culture.
			return t.Rows.Cast<DataRow> ().Select (r => string.Format ("{0:000000} {1} {2:N3} = {3:N2}", r ["Produto"], r ["Descricao"], r ["Qtde"], r ["Total"])).ToList ();
		}

		void LerMesa () {
			config.Edit ().PutString ("mesa", eMesa.Text.Trim ()).Apply ();
			DataTable t = LerItens (eMesa.Text);
			if (t == null) {
				Toast.MakeText (this, "Mesa: " + publico.erro, ToastLength.Long).Show ();
				return;
			}
			trabalho.lctos = t;
			publico.itensLancados = t.Rows.Cast<DataRow> ().Select (r => new itemlancado { id = Int64.Parse (r ["Id"].ToString ()) }).ToList ();
			MostrarItens ();
		}

		void MostrarItens () {
			// Redraws from trabalho.lctos, not from the server.
			lista.Adapter = new ArrayAdapter<string> (this, Android.Resource.Layout.SimpleListItem1, Linhas (trabalho.lctos));
		}

		//--------------------------------------------------------------------------------
		// 1: item visto ou excluído; 2: cliente escolhido
		protected override void OnActivityResult (int requestCode, Result resultCode, Intent data) {
			if (requestCode == 1)
				MostrarItens ();
			if (requestCode == 2)
				tCliente.Text = publico.nomesel;
		}
	}
}
