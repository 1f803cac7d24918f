/*
 * Tells Furion which class libraries to include in a single-file publish: four are listed by
 * assembly name, and none are passed as loaded Assembly objects.
 */
using System.Reflection;
using Furion;

namespace FenroRix.BrideTro.Web.Entry
{
    /// <summary>
    /// 指定单文件发布时包含的类库
    /// </summary>
    public class SingleFilePublish : ISingleFilePublish
    {
        /// <summary>
        /// 需包含的类库路径或名称
        /// </summary>
        /// <returns></returns>
        public string[] IncludeAssemblyNames()
        {
            // Entries are plain assembly names, without paths or file extensions.
            return new[] 
            {
                "FenroRix.BrideTro.Application",
                "FenroRix.BrideTro.Core",
                "FenroRix.BrideTro.EntityFramework.Core",
                "FenroRix.BrideTro.Web.Core",
            };
        }

        /// <summary>
        /// 需包含的类库
        /// </summary>
        /// <returns></returns>
        public Assembly[] IncludeAssemblies()
        {
            // An empty array rather than null, so every included library comes from the name list
            // above.
            return Array.Empty<Assembly>();
        }
    }
}
