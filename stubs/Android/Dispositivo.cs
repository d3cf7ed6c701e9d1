// Stand-in for the Android device: the app's executable starts the activity marked MainLauncher and reads typed
// commands, one a line, printing the screen after each: tocar ID, segurar ID, escrever ID texto, item ID N,
// sim, nao, voltar. End of input, or the app's end, ends it.
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Android.App
{
	public static class Dispositivo
	{
		public static void Main ()
		{
			Iniciar ();
			Console.WriteLine (Tela ());
			string linha;
			while (Activity.pilha.Count > 0 && (linha = Console.ReadLine ()) != null) {
				Toast.mostrados.Clear ();
				try {
					Comando (linha);
				} catch (Exception e) {
					Console.WriteLine ("Erro: " + e.Message);
				}
				Console.WriteLine (Tela ());
			}
		}

		public static void Iniciar ()
		{
			Activity.pilha.Clear ();
			Dialog.aberto = null;
			Toast.mostrados.Clear ();
			Type principal = typeof (Dispositivo).Assembly.GetTypes ().First (t => t.GetCustomAttribute<ActivityAttribute> ()?.MainLauncher == true);
			new Activity ().StartActivity (new Intent (null, principal));
		}

		public static void Comando (string linha)
		{
			string [] p = linha.Trim ().Split (new [] { ' ' }, 3);
			var dialogo = Dialog.aberto as AlertDialog;
			switch (p [0]) {
			case "tocar": Vista (p [1]).Tocar (); break;
			case "segurar": Vista (p [1]).Segurar (); break;
			case "escrever": ((TextView) Vista (p [1])).Text = p.Length > 2 ? p [2] : ""; break;
			case "item": ((AdapterView) Vista (p [1])).Escolher (int.Parse (p [2])); break;
			case "sim":
			case "nao":
				Dialog.aberto = null;
				(p [0] == "sim" ? dialogo.sim : dialogo.nao)?.Invoke (dialogo, new DialogClickEventArgs ());
				break;
			// This finishes the top activity even while a dialog is open, and leaves Dialog.aberto
			// set; on Android the back key first cancels a cancelable dialog.
			case "voltar": Activity.pilha.Last ().Finish (); break;
			default: throw new ArgumentException ("comando desconhecido: " + p [0]);
			}
		}

		public static View Vista (string id)
		{
			return Activity.pilha.Last ().vistas.FirstOrDefault (v => v.Nome == id) ?? throw new ArgumentException ("sem a vista " + id);
		}

		public static string Tela ()
		{
			if (Activity.pilha.Count == 0)
				return "(app encerrado)";
			Activity a = Activity.pilha.Last ();
			var tela = new StringBuilder ("== " + a.GetType ().GetCustomAttribute<ActivityAttribute> ()?.Label + " ==\n");
			foreach (View v in a.vistas)
				tela.Append (v.Nome + " (" + v.GetType ().Name + "): " + v.Mostrar () + "\n");
			if (Dialog.aberto is AlertDialog d)
				tela.Append ("Diálogo: " + d.titulo + "\n" + d.mensagem + "\n[sim]" + d.textoSim + " [nao]" + d.textoNao + "\n");
			foreach (string t in Toast.mostrados)
				tela.Append ("Toast: " + t + "\n");
			return tela.ToString ();
		}
	}
}
