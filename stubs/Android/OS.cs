// A stand-in for the Android framework: the main thread and its message queue (Android.OS).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Java.Lang;

namespace Android.OS
{
    public class Bundle
    {
    }

    /// <summary>
    /// The main thread: one message loop in real time, and the SynchronizationContext that brings
    /// awaits in activities and view models back to it.
    /// </summary>
    public sealed class Looper : SynchronizationContext
    {
        public static Looper Main { get; internal set; }

        private readonly object Gate = new object();
        private readonly List<(long Due, long Order, Action Action, object Token)> Queue = new List<(long, long, Action, object)>();
        private readonly Stopwatch Clock = Stopwatch.StartNew();
        private readonly Thread Thread;
        private readonly Action<System.Exception> Crash;
        private long Order;
        private long LastWork;
        private bool Working;
        private bool Quit;

        internal Looper(Action<System.Exception> crash)
        {
            Crash = crash;
            Thread = new Thread(Loop) { IsBackground = true, Name = "main" };
            Thread.Start();
        }

        internal long Now => Clock.ElapsedMilliseconds;

        internal bool IsMainThread => Thread.CurrentThread == Thread;

        internal void Post(Action action, long delayMillis, object token)
        {
            lock (Gate)
            {
                Queue.Add((Now + System.Math.Max(0, delayMillis), Order++, action, token));
                Monitor.PulseAll(Gate);
            }
        }

        internal void Remove(object token)
        {
            lock (Gate)
            {
                Queue.RemoveAll(item => item.Token == token);
            }
        }

        internal void Stop()
        {
            lock (Gate)
            {
                Quit = true;
                Monitor.PulseAll(Gate);
            }
        }

        /// <summary>
        /// Idle: nothing ran for quietMillis and nothing is due within them.
        /// </summary>
        internal bool IsIdle(long quietMillis)
        {
            lock (Gate)
            {
                return Quit || (!Working && Now - LastWork >= quietMillis
                    && !Queue.Exists(item => item.Due <= Now + quietMillis));
            }
        }

        private void Loop()
        {
            SetSynchronizationContext(this);
            while (true)
            {
                Action action;
                lock (Gate)
                {
                    while (true)
                    {
                        if (Quit) return;
                        var next = -1;
                        for (var i = 0; i < Queue.Count; i++)
                        {
                            if (next < 0 || Queue[i].Due < Queue[next].Due || (Queue[i].Due == Queue[next].Due && Queue[i].Order < Queue[next].Order))
                                next = i;
                        }
                        if (next >= 0 && Queue[next].Due <= Now)
                        {
                            action = Queue[next].Action;
                            Queue.RemoveAt(next);
                            Working = true;
                            break;
                        }
                        Monitor.Wait(Gate, next < 0 ? 100 : (int)System.Math.Max(1, Queue[next].Due - Now));
                    }
                }
                try
                {
                    action();
                }
                catch (System.Exception exception)
                {
                    Crash(exception);
                }
                lock (Gate)
                {
                    Working = false;
                    LastWork = Now;
                }
            }
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            Post(() => d(state), 0, null);
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsMainThread)
            {
                d(state);
                return;
            }
            using (var done = new ManualResetEventSlim())
            {
                Post(() => { try { d(state); } finally { done.Set(); } }, 0, null);
                done.Wait();
            }
        }

        public override SynchronizationContext CreateCopy()
        {
            return this;
        }
    }

    public class Handler
    {
        public bool PostDelayed(IRunnable r, long delayMillis)
        {
            // The message always goes to Looper.Main, whatever thread made the handler, while a
            // parameterless Android Handler uses the looper of the thread that created it; the
            // runnable is also the token that RemoveCallbacks matches.
            Looper.Main.Post(r.Run, delayMillis, r);
            return true;
        }

        public void RemoveCallbacks(IRunnable r)
        {
            Looper.Main.Remove(r);
        }
    }

    public static class Process
    {
        public static int MyPid()
        {
            return Environment.ProcessId;
        }

        /// <summary>
        /// Ends the device, and with it the app.
        /// </summary>
        public static void KillProcess(int pid)
        {
            // The pid is ignored here, so any value ends the device, while Android kills only the
            // process with that pid.
            Device.Current.End("process killed");
        }
    }
}
