// Stand-in for the game's API, written from the modules' calls: the engine-side and
// library types, with only the members that the modules use.
using System;
using System.Collections.Generic;
using System.Globalization;
using TaleWorlds.Library;

namespace TaleWorlds.Core
{
    public class GameType
    {
    }

    public class Game
    {
        internal Game(GameType gameType)
        {
            GameType = gameType;
        }

        public GameType GameType { get; }
    }

    public interface IGameStarter
    {
    }

    public interface IMission
    {
    }

    public class InformationMessage
    {
        public InformationMessage(string information, Color? color = null)
        {
            Information = information;
            Color = color;
        }

        internal string Information { get; }

        internal Color? Color { get; }
    }

    public static class InformationManager
    {
        /// <summary>
        /// Writes the message to standard output, the stand-in's message log.
        /// </summary>
        public static void DisplayMessage(InformationMessage message)
        {
            // Printed to standard output with the colour added as hex text, where the game shows
            // the message on screen.
            Console.WriteLine(message.Color == null ? message.Information : message.Information + " " + message.Color);
        }
    }
}

namespace TaleWorlds.Library
{
    public struct Color
    {
        internal byte Red;
        internal byte Green;
        internal byte Blue;
        internal byte Alpha;

        /// <summary>
        /// Parses "#RRGGBBAA".
        /// </summary>
        public static Color ConvertStringToColor(string color)
        {
            uint value = uint.Parse(color.Substring(1), NumberStyles.HexNumber);
            return new Color { Red = (byte)(value >> 24), Green = (byte)(value >> 16), Blue = (byte)(value >> 8), Alpha = (byte)value };
        }

        public override string ToString()
        {
            return $"#{Red:X2}{Green:X2}{Blue:X2}{Alpha:X2}";
        }
    }
}

namespace TaleWorlds.Localization
{
    public class TextObject
    {
        private readonly string _value;

        public TextObject(string value, Dictionary<string, object> attributes = null)
        {
            // The attributes are ignored, so unlike the game's TextObject no variables are put
            // into the text.
            _value = value;
        }

        public override string ToString()
        {
            return _value;
        }
    }
}

namespace TaleWorlds.Engine
{
    public class GameEntity
    {
    }

    public class Scene
    {
    }
}

namespace TaleWorlds.InputSystem
{
    public enum InputKey
    {
        H
    }

    public class InputContext
    {
        internal InputKey? PressedKey;

        public bool IsKeyPressed(InputKey key)
        {
            return PressedKey == key;
        }
    }
}

namespace TaleWorlds.DotNet
{
    /// <summary>
    /// Only lets the modules' using of this namespace compile.
    /// </summary>
    internal class NamespaceMarker
    {
    }
}
