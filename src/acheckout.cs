/*
 * Shows a table's items and their total for checkout, reusing aMesas.LerItens and aMesas.Linhas
 * without touching trabalho.lctos or saved preferences.
 */
using System;
using System.Data;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Widget;

namespace beltaVia
{
	[Activity(Label = "Checkout", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
	public class acheckout : Activity
	{
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);

			SetContentView (Resource.Layout.lcheckout);

			EditText eMesa = FindViewById<EditText> (Resource.Id.eMesa);
			ListView lista = FindViewById<ListView> (Resource.Id.lista);
			TextView tTotal = FindViewById<TextView> (Resource.Id.tTotal);
			FindViewById<Button> (Resource.Id.bLer).Click += delegate {
				// A blank or spaces-only table number is refused before any request.
				if (eMesa.Text.Trim () == "") {
					Toast.MakeText (this, "Informe a Mesa.", ToastLength.Long).Show ();
					return;
				}
				DataTable t = aMesas.LerItens (eMesa.Text);
				if (t == null) {
					Toast.MakeText (this, "Checkout: " + publico.erro, ToastLength.Long).Show ();
					return;
				}
				lista.Adapter = new ArrayAdapter<string> (this, Android.Resource.Layout.SimpleListItem1, aMesas.Linhas (t));
				// Sums the Total column as decimals: 17 and 80 give "Total: 97.00".
				tTotal.Text = string.Format ("Total: {0:N2}", t.Rows.Cast<DataRow> ().Sum (r => Convert.ToDecimal (r ["Total"])));
			};
		}
	}
}
