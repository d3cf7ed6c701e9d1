/*
 * Keeps the vendors in a SQLite file on the device, opening and closing a new connection for every
 * call, and holds in trabalho.lctos the rows of the table last read from the server.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using SQLite;

namespace beltaVia
{
	// Vendedor (atendente) na base local
	public class vendedores
	{
		/// <summary>
		/// InsertOrReplace in GravarVendedor matches on this key, so saving a vendor with an
		/// existing number replaces that row.
		/// </summary>
		[PrimaryKey]
		public long 	vendedor { get; set; }
		public string 	nome { get; set; }
		public string 	senha { get; set; }
		public long 	filial { get; set; }
		public double 	comissao { get; set; }
		public long 	fornecedor { get; set; }
	}

	// Base de dados local do aparelho
	public static class bdados
	{
		internal static string arquivo => Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.Personal), "janus.db3");

		public static void CriarDB () {
			using (var db = new SQLiteConnection (arquivo))
				db.CreateTable<vendedores> ();
		}

		public static void GravarVendedor (vendedores v) {
			using (var db = new SQLiteConnection (arquivo))
				db.InsertOrReplace (v);
		}

		public static List<vendedores> LerVendedores () {
			using (var db = new SQLiteConnection (arquivo))
				return db.Table<vendedores> ().OrderBy (v => v.nome).ToList ();
		}
	}

	// Lançamentos da mesa aberta
	public static class trabalho
	{
		public static DataTable lctos = new DataTable ();
	}
}
