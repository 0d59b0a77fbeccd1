/// <summary>
/// Carries no fields or behaviour beyond a public parameterless constructor.
/// </summary>
public class FieldInfo
{
	public FieldInfo()
	{
	}
}
