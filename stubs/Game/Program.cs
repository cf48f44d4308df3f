// Console launcher that plays the game's part: it loads the module that a folder's SubModule.xml
// names, starts a campaign with it and runs battle commands read from standard input.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using TaleWorlds.InputSystem;
using TaleWorlds.MountAndBlade;

XElement subModule = XDocument.Load(Path.Combine(args[0], "SubModule.xml")).Descendants("SubModule").First();
string dllName = subModule.Element("DLLName").Attribute("value").Value;
string className = subModule.Element("SubModuleClassType").Attribute("value").Value;
// The DLL named in SubModule.xml is looked up next to this launcher, where the game looks in the
// module folder's bin directory.
Assembly assembly = Assembly.LoadFrom(Path.Combine(AppContext.BaseDirectory, dllName));
StandInGame.StartGame((MBSubModuleBase)Activator.CreateInstance(assembly.GetType(className, true)));

const float TickSeconds = 0.25f;
string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    string command = words.Length > 0 ? words[0] : "";
    string argument = words.Length == 2 ? words[1] : null;
    if (command == "mission" && words.Length == 1)
    {
        StandInGame.StartMission();
    }
    else if (Mission.Current != null && command == "key" && Enum.TryParse(argument, out InputKey key))
    {
        StandInGame.Tick(TickSeconds, key);
    }
    else if (Mission.Current != null && command == "wait" && float.TryParse(argument, out float seconds))
    {
        for (float waited = 0; waited < seconds; waited += TickSeconds)
        {
            StandInGame.Tick(TickSeconds);
        }
    }
    else if (Mission.Current != null && command == "hit" && int.TryParse(argument, out int damage))
    {
        StandInGame.Hit(Mission.Current.MainAgent, damage);
    }
    else
    {
        Console.WriteLine("Usage: mission | key H | wait S | hit N (key, wait and hit need a mission)");
        continue;
    }
    Agent player = Mission.Current.MainAgent;
    Console.WriteLine($"Health {player.Health}/{player.HealthLimit}");
}
