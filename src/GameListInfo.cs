/// <summary>
/// Holds one string per game kind, from blood bingo to blackjack; the constructor calls Reset, so
/// every field starts as an empty string, not null, and Reset can clear them all again later.
/// </summary>
public class GameListInfo
{
	public string m_sBloodBingo;
	public string m_sBaccarat;
	public string m_sBingo;
	public string m_sBadugi;
	public string m_sSlotFirst;
	public string m_sSlotSecond;
	public string m_sVideoPoker;
	public string m_s4HandVideoPoker;
	public string m_sRoulette;
	public string m_sBlackjack;

	public GameListInfo()
	{
		Reset();
	}

	public void Reset()
	{
		m_sBloodBingo	= string.Empty;
		m_sBaccarat		= string.Empty;
		m_sBingo		= string.Empty;
		m_sBadugi		= string.Empty;
		m_sSlotFirst	= string.Empty;
		m_sSlotSecond	= string.Empty;
		m_sVideoPoker	= string.Empty;
		m_s4HandVideoPoker	= string.Empty;
		m_sRoulette		= string.Empty;
		m_sBlackjack	= string.Empty;
	}
}
