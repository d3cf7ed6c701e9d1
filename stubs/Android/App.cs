// Stand-in for Android's Android.App types that the app calls: activities on a stack, dialogs, the application's
// context. SetContentView reads Resources/layout/NAME.axml beside the binary and creates its views by id.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;

namespace Android.App
{
	[AttributeUsage (AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		public string Label, Icon;
		public bool MainLauncher;
		public ScreenOrientation ScreenOrientation;
	}

	public enum Result { Canceled = 0 }

	public static class Application
	{
		public static Context Context { get; } = new Context ();
	}

	public class Activity : Context
	{
		internal static readonly List<Activity> pilha = new List<Activity> ();
		internal readonly List<View> vistas = new List<View> ();
		Activity chamador;
		int pedido = -1;

		protected virtual void OnCreate (Bundle savedInstanceState) { }

		protected virtual void OnActivityResult (int requestCode, Result resultCode, Intent data) { }

		public void SetContentView (int layoutResID)
		{
			Type r = GetType ().Assembly.GetType (GetType ().Namespace + ".Resource");
			string nome = r.GetNestedType ("Layout").GetFields ().First (f => (int) f.GetValue (null) == layoutResID).Name;
			XNamespace android = "http://schemas.android.com/apk/res/android";
			vistas.Clear ();
			foreach (XElement e in XDocument.Load (Path.Combine (AppContext.BaseDirectory, "Resources", "layout", nome + ".axml")).Descendants ()) {
				string id = (string) e.Attribute (android + "id");
				if (id == null)
					continue;
				View v = (View) Activator.CreateInstance (typeof (View).Assembly.GetType ("Android.Widget." + e.Name.LocalName));
				v.Nome = id.Substring (id.IndexOf ('/') + 1);
				v.Id = (int) r.GetNestedType ("Id").GetField (v.Nome).GetValue (null);
				if (v is Widget.TextView t)
					t.Text = (string) e.Attribute (android + "text") ?? "";
				vistas.Add (v);
			}
		}

		public T FindViewById<T> (int id) where T : View
		{
			return (T) vistas.FirstOrDefault (v => v.Id == id);
		}

		public void StartActivity (Intent intent)
		{
			StartActivityForResult (intent, -1);
		}

		public void StartActivityForResult (Intent intent, int requestCode)
		{
			Activity a = (Activity) Activator.CreateInstance (intent.classe);
			a.chamador = this;
			a.pedido = requestCode;
			pilha.Add (a);
			// OnCreate of the new activity runs at once inside this call; on Android it runs
			// later, after the caller's handler has returned.
			a.OnCreate (null);
		}

		public void Finish ()
		{
			// There is no SetResult, so the caller always gets Result.Canceled with no data, right
			// away; Android passes the result set by the finishing activity.
			if (pilha.Remove (this) && pedido >= 0)
				chamador.OnActivityResult (pedido, Result.Canceled, null);
		}

		public void FinishAffinity ()
		{
			pilha.Clear ();
		}
	}

	public class Dialog : IDisposable
	{
		internal static Dialog aberto;

		public void Show ()
		{
			aberto = this;
		}

		public void Dispose ()
		{
			if (aberto == this)
				aberto = null;
		}
	}

	public class AlertDialog : Dialog
	{
		internal string titulo, mensagem, textoSim, textoNao;
		internal EventHandler<DialogClickEventArgs> sim, nao;

		public class Builder : IDisposable
		{
			readonly AlertDialog d = new AlertDialog ();

			public Builder (Context context) { }

			public Builder SetTitle (string title) { d.titulo = title; return this; }

			public Builder SetMessage (string message) { d.mensagem = message; return this; }

			public Builder SetPositiveButton (string text, EventHandler<DialogClickEventArgs> handler)
			{
				d.textoSim = text;
				d.sim = handler;
				return this;
			}

			public Builder SetNegativeButton (string text, EventHandler<DialogClickEventArgs> handler)
			{
				d.textoNao = text;
				d.nao = handler;
				return this;
			}

			public AlertDialog Create () { return d; }

			public void Dispose () { }
		}
	}
}
