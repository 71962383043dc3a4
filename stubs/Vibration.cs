// Stand-in for the phone's vibration device: it says that the phone vibrated, and for how long.
using System;

public static class Vibration
{
    public static void Vibrate(long milliseconds) => Console.WriteLine($"The phone vibrates for {milliseconds} ms.");
}
