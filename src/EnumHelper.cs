using System;

public class EnumHelper
{
    /// <summary>
    /// 枚举成员的数值
    /// </summary>
    public static int GetNumberByEnum<T>(T value)
    {
        return Convert.ToInt32(value);
    }

    /// <summary>
    /// 数值 (或其文本) 对应的枚举成员
    /// </summary>
    public static T GetEnumbyNumber<T>(object number)
    {
        return (T)Enum.ToObject(typeof(T), Convert.ToInt32(number));
    }
}
