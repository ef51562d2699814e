// Example for the SDK library: asks for an input-only pairing code and prints it.
using System;
using GCSDKUnity;

public static class Program
{
    public static void Main()
    {
        int lifeTimeSeconds;
        string code;
        int result = Platform.GetInputOnlyPairingCode(out lifeTimeSeconds, out code);
        Console.WriteLine("result: " + result);
        Console.WriteLine("code: " + code);
        Console.WriteLine("life time: " + lifeTimeSeconds + " s");
    }
}
