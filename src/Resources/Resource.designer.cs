namespace beltaVia
{
	public partial class Resource
	{
		public partial class Id
		{
			public const int textView73 = 2131361792;
			public const int tatende = 2131361793;
			public const int terro = 2131361794;
			public const int btAtendente = 2131361795;
			public const int btInicio = 2131361796;
			public const int btCheckOut = 2131361797;
			public const int btImportar = 2131361798;
			public const int Button3 = 2131361799;
			public const int Button2 = 2131361800;
			public const int eServidor = 2131361801;
			public const int ePorta = 2131361802;
			public const int eUser = 2131361803;
			public const int eSenha = 2131361804;
			public const int eEsquema = 2131361805;
			public const int eId = 2131361806;
			public const int eCodigo = 2131361807;
			public const int eHHInicio = 2131361808;
			public const int eHHFim = 2131361809;
			public const int eHHUsar = 2131361810;
			public const int eImpProd = 2131361811;
			public const int eImpFim = 2131361812;
			public const int eVinculo = 2131361813;
			public const int eNaoMesa = 2131361814;
			public const int eLimite = 2131361815;
			public const int eDivisao = 2131361816;
			public const int eICancela = 2131361817;
			public const int eASenha = 2131361818;
			public const int vincularmesa = 2131361819;
			public const int forcarcliente = 2131361820;
			public const int eIgnorar = 2131361821;
			public const int eCalculo = 2131361822;
			public const int tCDI = 2131361823;
			public const int bGravar = 2131361824;
			public const int tProd = 2131361825;
			public const int tDesc = 2131361826;
			public const int tTot = 2131361827;
			public const int tHora = 2131361828;
			public const int tObs = 2131361829;
			public const int tErro4 = 2131361830;
			public const int bReimp = 2131361831;
			public const int bExc = 2131361832;
			public const int bSair = 2131361833;
			public const int eNome = 2131361834;
			public const int eCPF = 2131361835;
			public const int eFone = 2131361836;
			public const int lista = 2131361837;
			public const int bOk = 2131361838;
			public const int eMesa = 2131361839;
			public const int bLer = 2131361840;
			public const int bCliente = 2131361841;
			public const int tCliente = 2131361842;
			public const int tTotal = 2131361843;
		}

		public partial class Layout
		{
			public const int main = 2130903040;
			public const int configapp = 2130903041;
			public const int lEditarItem = 2130903042;
			public const int caddcli = 2130903043;
			public const int latende = 2130903044;
			public const int lsenha = 2130903045;
			public const int lmesas = 2130903046;
			public const int lcheckout = 2130903047;
		}
	}
}
