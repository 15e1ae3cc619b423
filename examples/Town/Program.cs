// The start: plays the town scene (issue 7 writes it).
public static class Program
{
	public static int Main(string[] args)
	{
		throw new System.NotImplementedException("issue 7");
	}
}
