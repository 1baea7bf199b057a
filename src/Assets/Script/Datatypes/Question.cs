/// <summary>
/// Holds one question's text together with its array of answer strings.
/// </summary>
public struct Question
{
	public string	 question;
	public string[]	 answers;
}
