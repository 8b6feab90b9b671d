// The Unity player's part: starts the game at its first scene and reads typed commands, one a line.
public static class Program
{
    public static int Main(string[] args)
    {
        string data = "./data";
        bool low = false;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
            else if (args[i] == "--low") low = true;
        }
        GameHost.Start(data, low);
        string line;
        while (!UnityEngine.Player.QuitRequested && (line = System.Console.ReadLine()) != null)
        {
            string output = GameHost.Run(line);
            if (output.Length > 0) System.Console.WriteLine(output);
        }
        return 0;
    }
}
