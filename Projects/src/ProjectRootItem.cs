/*
 * Root node of the project tree, with an icon that can be replaced and a lookup of any descendant
 * by UniqueId. It also holds a helper that builds pack URIs for resources in the Projects
 * assembly.
 */
using System;
using System.Resources;
namespace Rennorel.Projects
{
    [ItemTitle("Root")]
    public class ProjectRootItem : ProjectItem
    {
        /// <summary>
        /// Default icon; SetIcon overwrites it with any path, and the getter returns it unchanged.
        /// </summary>
        string icon = UriHelper.GetCurrentUriAnd("project.png");
        public override bool ChildrenAllowed
        {
            get
            {
                return true;
            }
        }

        public override string IconInExplorer
        {
            get
            {
                return icon;
            }
        }
        public void SetIcon(string path)
        {
            this.icon = path;
        }
        public override Type DesignerClassType
        {
            get
            {
                return null;
            }
        }
        public ProjectItem FindProjectItemInTreeByUid(Guid guid)
        {
            return FindProjectItemRecur(this, ref guid);
        }
        /// <summary>
        /// Depth-first search: each child is checked before its subtree, so the first match in tree
        /// order wins. The starting item is never compared itself, and null means no match.
        /// </summary>
        private ProjectItem FindProjectItemRecur(ProjectItem pi, ref Guid g)
        {
            ProjectItem pItem;
            foreach (ProjectItem item in pi.Items)
            {
                if (item.UniqueId == g)
                {
                    return item;
                }
                pItem = FindProjectItemRecur(item, ref g);
                if (pItem != null) return pItem;
            }
            return null;
        }
    }
    public static class UriHelper
    {
        public static string GetCurrentUriAnd(string relativePath)
        {
            string projectName = "Projects";
            return string.Format("pack://application:,,,/{0};component/{1}", projectName, relativePath);
        }
    }
}
