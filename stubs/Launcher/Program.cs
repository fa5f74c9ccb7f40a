// The launcher (stand-in for Android starting the app): starts the app's MainLauncher activity
// and runs the main loop in real time until Ctrl+C or the end of its input.
using System;
using System.Reflection;
using System.Threading;
using Stubs;

var stop = new CancellationTokenSource();
Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Cancel(); };
new Thread(() => { while (Console.In.ReadLine() != null) { } stop.Cancel(); }) { IsBackground = true }.Start();
Host.Start(Assembly.Load("HexWar_N2.Droid"));
Host.RunRealTime(stop.Token);
