using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace beltaVia
{
	// Item lançado na mesa aberta
	public class itemlancado
	{
		public long id;
	}

	public static class publico
	{
		public const int 			portaapi = 5080;
		/// <summary>
		/// One client serves all requests; a call that takes longer than 10 seconds throws.
		/// </summary>
		static readonly HttpClient 	http = new HttpClient { Timeout = TimeSpan.FromSeconds (10) };

		public static string 		servidor = "", nomebd = "janusdb", erro = "";
		public static bool 			apiready, pedesenha, pHHUsar, vincularmesa, xucdi;
		public static string 		pHHInicio = "", pHHFim = "", modoc = "", codigoinst = "";
		public static long 			ignorargrupo;
		public static long 			atendid;
		public static string 		atendsel = "", nomeatendente = "", asenha = "";
		public static long 			clisel, uregistro;
		public static string 		nomesel = "", cpfsel = "", fonesel = "";
		public static List<itemlancado> itensLancados = new List<itemlancado> ();

		//-------------------------------------------------------------------------------
		// Envia o pedido à API do servidor; devolve a resposta, ou null com o erro que o servidor respondeu.
		// Servidor fora do ar: a exceção segue para quem chamou.
		static string Pedir (string servico, string sql, object parametros) {
			string corpo = JsonConvert.SerializeObject (new { esquema = nomebd, sql, parametros });
			var resposta = http.PostAsync ("http://" + servidor + "/api/" + servico,
				new StringContent (corpo, Encoding.UTF8, "application/json")).GetAwaiter ().GetResult ();
			string texto = resposta.Content.ReadAsStringAsync ().GetAwaiter ().GetResult ();
			// Any non-success status counts as a server error, and its body becomes erro.
			if (resposta.IsSuccessStatusCode)
				return texto;
			erro = texto;
			return null;
		}

		public static DataTable LerApi (string sql, object parametros = null) {
			string r = Pedir ("ler", sql, parametros);
			// A JSON null body gives an empty table, so null means only a server error.
			return r == null ? null : JsonConvert.DeserializeObject<DataTable> (r) ?? new DataTable ();
		}

		public static bool ExecutarApi (string sql, object parametros = null) {
			return Pedir ("executar", sql, parametros) != null;
		}

		public static bool VerificarServico () {
			try {
				// No SQL is sent; exceptions such as a timeout are caught here, unlike in LerApi
				// and ExecutarApi.
				return Pedir ("login", null, null) != null;
			} catch (Exception e) {
				erro = e.Message;
				return false;
			}
		}

		// Procura a API no IP informado
		public static async Task<string> Blip (string ip) {
			string endereco = ip.Trim () + ":" + portaapi;
			try {
				// Any answer counts as found, even an error status; only an exception, such as no
				// connection or the timeout, gives "".
				await http.PostAsync ("http://" + endereco + "/api/login", new StringContent ("{}"));
				return endereco;
			} catch (Exception) {
				return "";
			}
		}

		public static string pegaip () {
			// Takes the first IPv4, non-loopback address over all interfaces, or "" when there is
			// none.
			return NetworkInterface.GetAllNetworkInterfaces ().SelectMany (n => n.GetIPProperties ().UnicastAddresses)
				.Select (u => u.Address).FirstOrDefault (a => a.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback (a))?.ToString () ?? "";
		}

		public static bool ENumerico (string s) {
			// Allows digits and dots after trimming, so "12.5" passes and "12,5" fails; a blank
			// string fails.
			return !string.IsNullOrWhiteSpace (s) && s.Trim ().All (c => char.IsDigit (c) || c == '.');
		}
	}
}
