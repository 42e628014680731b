/// <summary>
/// Results of a prompter.
/// </summary>
static class Prompt {
	public const int INPUTOK = 1;
}
