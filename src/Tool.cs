/// <summary>
/// The editing tools, in the order of the Tools menu.
/// </summary>
static class Tool {
	public const int SELECT = 0;
	public const int EDITNODE = 1;
	public const int MOVESELECTION = 2;
	public const int MAKEROOM = 3;
	public const int MAKEFEATURE = 4;
	public const int PLACEELEMENT = 5;
	public const int PLACEINITPOS = 6;
}
