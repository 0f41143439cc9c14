/*
 * Defines four named top-level application menu entries.
 */
namespace Rennorel.Runtime
{
    public enum AppMenuItem
    {
        /// <summary>
        /// File is the zero value, so an unset field defaults here.
        /// </summary>
        File,
        Edit,
        Project,
        Help
    }
}
