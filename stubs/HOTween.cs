// Stand-in for the HOTween tweening package: the game only pauses and resumes all tweens (the
// civilian traffic) at once; this keeps that state and prints a line when it changes.
using System;

namespace Holoville.HOTween
{
    public static class HOTween
    {
        static bool paused;

        public static void Pause() { Set(true); }
        public static void Play() { Set(false); }

        static void Set(bool pause)
        {
            if (paused != pause) Console.WriteLine(pause ? "traffic paused" : "traffic resumed");
            paused = pause;
        }
    }
}
