// Base of the tests: each starts the app on the console device (stubs/Android) against the API stand-in on
// 127.0.0.1:5080 (stubs/servidor.sh), with empty settings, an empty local database and empty server tables.
using System.Data;
using System.IO;
using Android.App;
using Android.Preferences;
using beltaVia;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public abstract class Tela
{
	protected const string api = "127.0.0.1:5080";

	protected Tela ()
	{
		File.Delete ("preferencias.json");
		File.Delete (bdados.arquivo);
		PreferenceManager.GetDefaultSharedPreferences (null).Edit ().PutString ("servidor", api).Apply ();
		publico.servidor = api;
		publico.nomebd = "janusdb";
		foreach (string t in new [] { "vendedores", "usuarios", "clientes", "mesas", "print_mesa" })
			Sql ("DELETE FROM " + t);
	}

	protected static void Sql (string sql)
	{
		Assert.True (publico.ExecutarApi (sql), publico.erro);
	}

	protected static DataTable Ler (string sql)
	{
		return publico.LerApi (sql);
	}

	protected static void Fazer (params string [] comandos)
	{
		foreach (string c in comandos)
			Dispositivo.Comando (c);
	}

	protected static string Texto (string id)
	{
		return Dispositivo.Vista (id).Mostrar ();
	}

	protected static string Titulo => Dispositivo.Tela ().Split ('\n') [0];
}
