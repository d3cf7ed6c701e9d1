/*
 * Lets the user pick the attendant from the vendors kept in the local database; the choice goes
 * into publico and shared preferences, and then the screen closes.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Preferences;

namespace beltaVia
{
	[Activity(Label = "Atendente", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
	public class aAtendente : Activity
	{
		ListView 				lista;
		List<vendedores> 		vends;

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);

			SetContentView (Resource.Layout.latende);

			vends = bdados.LerVendedores ();
			lista = FindViewById<ListView> (Resource.Id.lista);
			// Rows follow the order of vends, so a tapped position indexes vends directly.
			lista.Adapter = new ArrayAdapter<string> (this, Android.Resource.Layout.SimpleListItem1, vends.Select (v => v.nome).ToList ());
			lista.ItemClick += (s, e) => {
				publico.atendid = vends [e.Position].vendedor;
				publico.atendsel = vends [e.Position].nome;
				PreferenceManager.GetDefaultSharedPreferences (this).Edit ().PutLong ("atendente", publico.atendid).Apply ();
				Finish ();
			};
		}
	}
}
