/// <summary>
/// Holds one AI's name and picture, and formats both into a single debug line.
/// </summary>
public class AIInfo
{
	public string m_Name;
	public string m_Picture;

	public AIInfo()
	{
	}

	public string GetInfo()
	{
		return "m_name = " + m_Name + "  :  m_picture= " + m_Picture;
	}
}
