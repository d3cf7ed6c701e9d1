// Main screen and settings screen.
using System.Linq;
using Android.App;
using Android.Preferences;
using Android.Widget;
using beltaVia;
using Xunit;

/// <summary>
/// Each test starts from the state the Tela constructor resets, so rows inserted here are the only
/// server data, then Dispositivo.Iniciar opens the app and Fazer drives it one command at a time.
/// </summary>
public class Principal : Tela
{
	[Fact]
	public void InicioCriaBaseCarregaConfigsEMostraVersao ()
	{
		// Blanking the server field checks that start-up restores it from the saved "servidor"
		// preference, which the base constructor set to api.
		publico.servidor = "";
		Dispositivo.Iniciar ();
		Assert.Equal ("Versão 68.0", Texto ("textView73"));
		Assert.Equal (api, publico.servidor);
		Assert.Empty (bdados.LerVendedores ());
	}

	[Fact]
	public void EncerrarTerminaOApp ()
	{
		Dispositivo.Iniciar ();
		Fazer ("tocar Button2");
		Assert.Equal ("(app encerrado)", Dispositivo.Tela ());
	}

	[Fact]
	public void ImportarGravaSoOsVendedoresConfirmados ()
	{
		// Ana has 0 in the last column and Bruno 999; only Ana is expected after import, and
		// answering "nao" to the prompt must leave the local list empty.
		Sql ("INSERT INTO vendedores VALUES (1, 'Ana', 'a', 0), (2, 'Bruno', 'b', 999)");
		Dispositivo.Iniciar ();
		Fazer ("tocar btImportar", "nao");
		Assert.Empty (bdados.LerVendedores ());
		Fazer ("tocar btImportar", "sim");
		Assert.Equal (new [] { "Ana" }, bdados.LerVendedores ().Select (v => v.nome));
	}

	[Fact]
	public void ImportarComServidorForaDoArMostraOErro ()
	{
		// Nothing listens on port 1 of localhost, so the connection error text is expected in
		// terro.
		PreferenceManager.GetDefaultSharedPreferences (null).Edit ().PutString ("servidor", "127.0.0.1:1").Apply ();
		Dispositivo.Iniciar ();
		Fazer ("tocar btImportar", "sim");
		Assert.Contains ("refused", Texto ("terro"));
	}

	[Fact]
	public void AtendenteEscolhidoApareceNaTela ()
	{
		Sql ("INSERT INTO vendedores VALUES (1, 'Ana', 'a', 0), (3, 'Carla', 'c', 0)");
		Dispositivo.Iniciar ();
		// "item lista 1" is the second list row; Carla is expected and atendid holds her id 3, not
		// the row position.
		Fazer ("tocar btImportar", "sim", "tocar btAtendente", "item lista 1");
		Assert.Equal ("Carla", Texto ("tatende"));
		Assert.Equal (3, publico.atendid);
	}

	[Fact]
	public void ConfiguracoesMostramEGravamTudo ()
	{
		Dispositivo.Iniciar ();
		Fazer ("tocar Button3");
		Assert.Equal (api, Texto ("eServidor"));
		Assert.Equal ("janusdb", Texto ("eEsquema"));
		// Reopening the settings after saving must show the typed id and the checked box, so both
		// are stored and read back.
		Fazer ("escrever eId 7", "tocar forcarcliente", "tocar bGravar");
		Assert.Equal ("== Janus Menu ==", Titulo);
		Assert.Equal ("", Texto ("terro"));
		Fazer ("tocar Button3");
		Assert.Equal ("7", Texto ("eId"));
		Assert.True (((CheckBox) Dispositivo.Vista ("forcarcliente")).Checked);
	}

	[Fact]
	public void ConfiguracoesComNumeroInvalidoFicamNaTela ()
	{
		Dispositivo.Iniciar ();
		// A non-numeric value gives exactly one toast starting with "Erro: " and keeps the
		// settings screen open.
		Fazer ("tocar Button3", "escrever eIgnorar x", "tocar bGravar");
		Assert.Equal ("== Configurar App ==", Titulo);
		Assert.StartsWith ("Erro: ", Toast.mostrados.Single ());
	}

	[Fact]
	public void ConfiguracoesComServidorInalcancavelMostramOErro ()
	{
		Dispositivo.Iniciar ();
		Fazer ("tocar Button3", "escrever eServidor 127.0.0.1:1", "tocar bGravar");
		Assert.Contains ("refused", Texto ("terro"));
		// With the server reachable again, an unknown schema yields an error quoting its name.
		Fazer ("tocar Button3", "escrever eServidor " + api, "escrever eEsquema nenhum", "tocar bGravar");
		Assert.Contains ("'nenhum'", Texto ("terro"));
	}

	[Fact]
	public void SenhaDasConfiguracoesPedeUsuarioDeAcessoSete ()
	{
		// Gerente has access level 9 and Garcom level 3; only the first password opens the
		// settings below.
		Sql ("INSERT INTO usuarios VALUES (1, 'Gerente', MD5('chefe'), 9), (2, 'Garcom', MD5('fraco'), 3)");
		Dispositivo.Iniciar ();
		// Checking eASenha and saving makes the next Button3 open the Senha screen; an empty
		// password returns to the menu.
		Fazer ("tocar Button3", "tocar eASenha", "tocar bGravar", "tocar Button3");
		Assert.Equal ("== Senha ==", Titulo);
		Fazer ("tocar bOk");
		Assert.Equal ("== Janus Menu ==", Titulo);
		foreach (string errada in new [] { "fraco", "nada" }) {
			Fazer ("tocar Button3", "escrever eSenha " + errada, "tocar bOk");
			Assert.Equal ("== Janus Menu ==", Titulo);
		}
		// With the schema set to a missing one, even the right password leaves the user on the
		// menu.
		publico.nomebd = "nenhum";
		Fazer ("tocar Button3", "escrever eSenha chefe", "tocar bOk");
		Assert.Equal ("== Janus Menu ==", Titulo);
		// Clearing the flag in memory and restarting still shows the password prompt, so start-up
		// reloads the saved setting.
		publico.pedesenha = false;
		Dispositivo.Iniciar ();
		Fazer ("tocar Button3", "escrever eSenha chefe", "tocar bOk");
		Assert.Equal ("== Configurar App ==", Titulo);
	}

	[Fact]
	public void LocalizarServidorCompletaIpComAPorta ()
	{
		Dispositivo.Iniciar ();
		// Holding the field keeps a host name as typed but turns a bare IP into api by adding port
		// 5080.
		Fazer ("tocar Button3", "escrever eServidor servidor.local", "segurar eServidor");
		Assert.Equal ("servidor.local", Texto ("eServidor"));
		Fazer ("escrever eServidor 127.0.0.1", "segurar eServidor");
		Assert.Equal (api, Texto ("eServidor"));
	}

	[Fact]
	public void InicioAbreAsMesasSoComAtendente ()
	{
		Sql ("INSERT INTO vendedores VALUES (1, 'Ana', 'a', 0)");
		Dispositivo.Iniciar ();
		// Without a chosen attendant btInicio stays on the menu; after one is picked it opens
		// Mesas.
		Fazer ("tocar btInicio");
		Assert.Equal ("== Janus Menu ==", Titulo);
		Fazer ("tocar btImportar", "sim", "tocar btAtendente", "item lista 0", "tocar btInicio");
		Assert.Equal ("== Mesas ==", Titulo);
	}

	[Fact]
	public void CompararIPsVeSeEstaoNaMesmaRede ()
	{
		// Addresses sharing the first three octets match, a different third octet does not, and a
		// host name against an IP counts as a match.
		var main = new MainActivity ();
		Assert.True (main.CompararIPs ("192.168.0.10", "192.168.0.20"));
		Assert.False (main.CompararIPs ("192.168.0.10", "192.168.1.10"));
		Assert.True (main.CompararIPs ("servidor.local", "192.168.1.10"));
	}
}
