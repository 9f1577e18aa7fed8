using System;

public static class Program
{
    /// <summary>Builds the scene, then runs the commands of standard input, one a line, until `quit` or the end of input.</summary>
    public static void Main()
    {
        GameHost.Build();
        string strLine;
        while ((strLine = Console.In.ReadLine()) != null)
        {
            strLine = strLine.Trim();
            if (strLine.Length == 0 || strLine.StartsWith("#")) continue;
            if (strLine == "quit") break;
            string strOut = GameHost.Run(strLine);
            if (strOut.Length > 0) Console.WriteLine(strOut);
        }
    }
}
