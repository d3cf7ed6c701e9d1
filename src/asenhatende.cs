/*
 * Asks for a password and puts the typed text in publico.asenha on OK; the field is emptied first,
 * so leaving without OK leaves it empty.
 */
using Android.App;
using Android.OS;
using Android.Widget;

namespace beltaVia
{
	[Activity(Label = "Senha", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
	public class asenhatende : Activity
	{
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);

			SetContentView (Resource.Layout.lsenha);

			publico.asenha = "";
			EditText eSenha = FindViewById<EditText> (Resource.Id.eSenha);
			FindViewById<Button> (Resource.Id.bOk).Click += delegate {
				publico.asenha = eSenha.Text;
				Finish ();
			};
		}
	}
}
