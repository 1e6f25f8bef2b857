namespace nfe200
{
	/// <summary>
	/// State codes of the federation; EX stands for abroad.
	/// </summary>
	public enum TUf
	{
		AC,
		AL,
		AM,
		AP,
		BA,
		CE,
		DF,
		ES,
		GO,
		MA,
		MG,
		MS,
		MT,
		PA,
		PB,
		PE,
		PI,
		PR,
		RJ,
		RN,
		RO,
		RR,
		RS,
		SC,
		SE,
		SP,
		TO,
		EX
	}
}
