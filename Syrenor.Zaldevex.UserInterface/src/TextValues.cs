/// <summary>
/// Holds two separate strings behind get and set methods; each getter returns null until its
/// matching setter is called.
/// </summary>
internal sealed class TextValues
{
	private string firstValue;
	private string secondValue;

	public string GetFirstValue()
	{
		return this.firstValue;
	}

	public void SetFirstValue(string value)
	{
		this.firstValue = value;
	}

	public string GetSecondValue()
	{
		return this.secondValue;
	}

	public void SetSecondValue(string value)
	{
		this.secondValue = value;
	}
}
