// Plays the game from the commands on standard input, one a line (see README.md).
using System;

Game.Start(args);
string line;
while ((line = Console.ReadLine()) != null)
    if (line.Trim().Length > 0) Game.Run(line);
Game.server.Stop();
