// A small working replacement of the Sixx framework, which can't be had: only what SpaceSomething calls.
namespace Sixx.Common.Adapters
{
    public static class StringAdapter
    {
        /// <summary>
        /// Null or an unknown name gives the enum's default value.
        /// </summary>
        public static T ToEnum<T>(string value) where T : struct, Enum
        {
            return Enum.TryParse(value, true, out T result) ? result : default;
        }

        /// <summary>
        /// Null or text that is no number gives 0.
        /// </summary>
        public static int ToInt(string value)
        {
            return int.TryParse(value, out var result) ? result : 0;
        }
    }
}
