using System;
using System.Reflection;

namespace MysticLightLibrary
{
    /// <summary>
    /// Describes an enum member: for the LED number enums the three byte offsets of its R, G and B
    /// values in the LED command; for the OSD functions the function's name, number, shift and digits.
    /// It lies in MysticLightLibrary so that both MysticLightLibrary.Command and .OSDCommand find it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class CommandAttribute : Attribute
    {
        public int Color_R_AttributeValue { get; }
        public int Color_G_AttributeValue { get; }
        public int Color_B_AttributeValue { get; }

        public string Name { get; }
        public byte Function { get; }
        public OSDCommand.FunctionsShiftValue Shift { get; }
        public OSDCommand.FunctionSetValueNumber ValueNumber { get; }
        public int DefaultValue { get; }

        public CommandAttribute(object colorR, object colorG, object colorB)
        {
            Color_R_AttributeValue = Convert.ToInt32(colorR);
            Color_G_AttributeValue = Convert.ToInt32(colorG);
            Color_B_AttributeValue = Convert.ToInt32(colorB);
        }

        public CommandAttribute(string name, byte function, OSDCommand.FunctionsShiftValue shift, OSDCommand.FunctionSetValueNumber valueNumber, int defaultValue = 0)
        {
            Name = name;
            Function = function;
            Shift = shift;
            ValueNumber = valueNumber;
            DefaultValue = defaultValue;
        }

        public static CommandAttribute ExtractAttribute(Enum value)
        {
            FieldInfo field = value.GetType().GetField(value.ToString());
            return field == null ? null : (CommandAttribute)field.GetCustomAttribute(typeof(CommandAttribute));
        }
    }
}
