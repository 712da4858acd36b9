using System.Resources;

namespace DordeRen.Language
{
    /// <summary>
    /// Reads the controls' messages from Lang.resx.
    /// </summary>
    public static class LangGet
    {
        private static readonly ResourceManager Resource = new ResourceManager("DordeRen.Language.Lang", typeof(LangGet).Assembly);

        /// <summary>
        /// The message of that key.
        /// </summary>
        public static string GetMessage(string key)
        {
            return Resource.GetString(key);
        }
    }
}
