// The host: starts the first scene and plays the commands read from standard input.
using System;

UnityEngine.ConsoleDevice.Run("S0_InitScene", typeof(S0_InitScene).Assembly, Console.In, Console.Out);
