// The host: stands in for the Unity player that loads the scenes and runs their frames.
public static class Program
{
    public static int Main(string[] args)
    {
        return 0;
    }
}
