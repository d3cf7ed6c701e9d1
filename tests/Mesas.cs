// Table screens: aMesas, aEditarItem, ainccliente and acheckout.
using System.Linq;
using Android.App;
using Android.Preferences;
using Android.Widget;
using beltaVia;
using Xunit;

public class Mesas : Tela
{
	public Mesas ()
	{
		// Seeds one vendor, number 4, and three table items. Ids 1 and 2 are on table 5: 123
		// Cerveja, 2 at 8.5 = 17, and 7 Picanha, 1 at 80 = 80. Id 3 is on table 6: 9 Suco, 3 at 6
		// = 18.
		Sql ("INSERT INTO vendedores VALUES (4, 'Ana', 'a', 0)");
		Sql ("INSERT INTO mesas VALUES (1, '5', '2026-12-13', '12:30:00', 123, 'Cerveja', 2, 8.5, 17, 'gelada')," +
			" (2, '5', '2026-12-13', '12:40:00', 7, 'Picanha', 1, 80, 80, ''), (3, '6', '2026-12-13', '13:00:00', 9, 'Suco', 3, 6, 18, '')");
	}

	void AbrirMesa (string mesa)
	{
		Dispositivo.Iniciar ();
		// Restarts at the launcher activity, taps btImportar and confirms the dialog, picks the
		// first attendant, then enters and reads the given table.
		Fazer ("tocar btImportar", "sim", "tocar btAtendente", "item lista 0", "tocar btInicio", "escrever eMesa " + mesa, "tocar bLer");
	}

	/// <summary>
	/// All Dados values of print_mesa joined into one string, or "" when it holds no row.
	/// </summary>
	static string Impresso => string.Concat (Ler ("SELECT Dados FROM print_mesa").Rows.Cast<System.Data.DataRow> ().Select (r => r [0]));

	[Fact]
	public void ItensDaMesaSaoListados ()
	{
		AbrirMesa ("5");
		Assert.Equal ("\n  0: 000123 Cerveja 2.000 = 17.00\n  1: 000007 Picanha 1.000 = 80.00", Texto ("lista"));
		Fazer ("escrever eMesa 6", "tocar bLer");
		Assert.Equal ("\n  0: 000009 Suco 3.000 = 18.00", Texto ("lista"));
	}

	[Fact]
	public void ItemTocadoMostraSeusDados ()
	{
		AbrirMesa ("5");
		Fazer ("item lista 0");
		// The total line shows Qtde 2 times the unit price 8.5, giving 17.
		Assert.Equal (new [] { "000123", "Cerveja", "2.000 * 8.50 = 17.00", "13/12/2026 12:30:00", "gelada", "" },
			new [] { "tProd", "tDesc", "tTot", "tHora", "tObs", "tErro4" }.Select (Texto));
	}

	[Fact]
	public void ReimprimirGravaOPedidoNaFila ()
	{
		AbrirMesa ("5");
		Fazer ("item lista 0", "tocar bReimp");
		Assert.StartsWith ("<print><atendente>ANDROID 4</atendente><mesa>5</mesa>", Impresso);
		// Quantities here use a comma, 2,000, while the list shows 2.000.
		Assert.Contains ("<codigo>123</codigo><qtde>2,000</qtde><obs>R E I M P R E S S A O -- gelada</obs>", Impresso);
	}

	[Fact]
	public void ExcluirSoComCdiEImprimeOCancelamento ()
	{
		AbrirMesa ("5");
		// Without publico.xucdi the delete is refused: the screen stays and all 3 rows remain.
		Fazer ("item lista 0", "tocar bExc");
		Assert.Equal ("== Editar Item ==", Titulo);
		Assert.Equal (3, Ler ("SELECT * FROM mesas").Rows.Count);
		publico.xucdi = true;
		Fazer ("tocar bExc");
		Assert.Equal ("\n  0: 000007 Picanha 1.000 = 80.00", Texto ("lista"));
		Assert.Equal (2, Ler ("SELECT * FROM mesas").Rows.Count);
		// Only item 2 is left in the shared id list after item 1 is deleted.
		Assert.Equal (new long [] { 2 }, publico.itensLancados.Select (i => i.id));
		Assert.Contains ("CANCELAR PEDIDO ANTERIOR - PEDIDO AS 13/12/2026 12:30:00", Impresso);
	}

	[Fact]
	public void ExcluirSemICancelaNaoImprime ()
	{
		PreferenceManager.GetDefaultSharedPreferences (null).Edit ().PutBoolean ("icancela", false).Apply ();
		AbrirMesa ("6");
		publico.xucdi = true;
		Fazer ("item lista 0", "tocar bExc");
		// Deleting the only item of table 6 empties the list, and with icancela off nothing is
		// written to print_mesa.
		Assert.Equal ("", Texto ("lista"));
		Assert.Equal ("", Impresso);
	}

	[Fact]
	public void IncluirClienteValidaOsCampos ()
	{
		PreferenceManager.GetDefaultSharedPreferences (null).Edit ().PutBoolean ("forcarcliente", true).Apply ();
		AbrirMesa ("5");
		Fazer ("tocar bCliente", "tocar bGravar");
		Fazer ("escrever eNome Joao", "escrever eCPF 12a", "tocar bGravar");
		Fazer ("escrever eCPF 123", "tocar bGravar");
		// The third attempt has a name and a numeric CPF but is refused for the missing phone, so
		// the screen does not close.
		Assert.Equal (new [] { "Informe o Nome do Cliente.", "Erro: CPF/CNPJ apenas numérico.", "Informe o Telefone do Cliente." },
			Toast.mostrados.Distinct ());
		Assert.Equal ("== Incluir Cliente ==", Titulo);
	}

	[Fact]
	public void IncluirClienteNovoOuConhecido ()
	{
		Sql ("INSERT INTO clientes (Cliente, Nome, CPFCNPJ) VALUES (41, 'Maria', '999')");
		AbrirMesa ("5");
		Fazer ("tocar bCliente", "escrever eNome Joao Silva", "escrever eCPF 123", "tocar bGravar");
		Assert.Equal ("Joao Silva", Texto ("tCliente"));
		// The new client gets code 42, after the seeded 41.
		Assert.Equal ("123 Joao Silva", Ler ("SELECT CONCAT(CPFCNPJ, ' ', Nome) FROM clientes WHERE Cliente = 42").Rows [0] [0]);
		Fazer ("tocar bCliente", "escrever eNome Outro", "escrever eCPF 999", "tocar bGravar");
		// A CPF already on file selects that client, Maria, instead of the typed name, and adds no
		// row.
		Assert.Equal ("Maria", Texto ("tCliente"));
		Assert.Equal (2, Ler ("SELECT * FROM clientes").Rows.Count);
	}

	[Fact]
	public void CheckoutMostraAsLinhasEOTotal ()
	{
		Dispositivo.Iniciar ();
		Fazer ("tocar btCheckOut", "tocar bLer");
		Assert.Equal ("Informe a Mesa.", Toast.mostrados.Single ());
		Fazer ("escrever eMesa 5", "tocar bLer");
		Assert.Equal ("\n  0: 000123 Cerveja 2.000 = 17.00\n  1: 000007 Picanha 1.000 = 80.00", Texto ("lista"));
		// 17 + 80 gives 97.00 across table 5's two items.
		Assert.Equal ("Total: 97.00", Texto ("tTotal"));
	}
}
