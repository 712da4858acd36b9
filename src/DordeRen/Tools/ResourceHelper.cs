using System.Windows;

namespace DordeRen.Tools
{
    /// <summary>
    /// Reads the application's resources.
    /// </summary>
    public static class ResourceHelper
    {
        /// <summary>
        /// The application's resource of that key as T, or default when there is none.
        /// </summary>
        public static T GetResource<T>(string key)
        {
            if (Application.Current?.TryFindResource(key) is T resource)
            {
                return resource;
            }
            return default(T);
        }
    }
}
