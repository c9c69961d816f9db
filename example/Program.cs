// The host: does Unity's part and starts the game (written in full by its own issue).
public static class Program
{
	public static void Main(string[] args)
	{
	}
}
