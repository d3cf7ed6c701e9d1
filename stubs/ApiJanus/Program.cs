// Stand-in for the restaurant's API server: runs the app's SQL on MariaDB (database = the request's esquema).
// POST /api/ler answers the rows as JSON, /api/executar the count of rows touched, /api/login "ok" once the schema opens.
// The body is {esquema, sql, parametros}; an SQL error answers 400 with MariaDB's message.
using System.Data;
using MySqlConnector;
using Newtonsoft.Json;

var app = WebApplication.Create (args);
string conexao = app.Configuration["MariaDB"];

app.MapPost ("/api/ler", (HttpRequest r) => Executar (r, c => {
	var t = new DataTable ();
	using (var leitor = c.ExecuteReader ())
		t.Load (leitor);
	return JsonConvert.SerializeObject (t);
}));
app.MapPost ("/api/executar", (HttpRequest r) => Executar (r, c => c.ExecuteNonQuery ().ToString ()));
app.MapPost ("/api/login", (HttpRequest r) => Executar (r, c => "ok"));
app.Run ();

async Task<IResult> Executar (HttpRequest r, Func<MySqlCommand, string> fazer)
{
	try {
		var p = JsonConvert.DeserializeObject<Pedido> (await new StreamReader (r.Body).ReadToEndAsync ()) ?? new Pedido ();
		using var con = new MySqlConnection (conexao + ";Database=" + p.esquema);
		await con.OpenAsync ();
		using var cmd = new MySqlCommand (p.sql, con);
		foreach (var par in p.parametros ?? new ())
			cmd.Parameters.AddWithValue ("@" + par.Key, par.Value);
		return Results.Text (p.sql == null ? "ok" : fazer (cmd));
	} catch (Exception e) {
		return Results.Text (e.Message, statusCode: 400);
	}
}

class Pedido
{
	public string esquema = "", sql;
	public Dictionary<string, object> parametros;
}
