using System;
using System.Reflection;

// The host's part: starts the app on the stand-in device, which reads its commands from standard input.
new Android.Device(Assembly.Load("SchnittkraftmeisterAndroid"), Console.Out).Run(Console.In);
