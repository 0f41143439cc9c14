/*
 * Abstract folder node for the project tree, which shows the folder.png resource as its icon,
 * accepts children and has no designer type.
 */
using System;

namespace Rennorel.Projects
{
    public abstract class FolderProjectItem : ProjectItem
    {
        public override string IconInExplorer
        {
            get
            {
                return UriHelper.GetCurrentUriAnd("folder.png");
            }
            set
            {
                base.IconInExplorer = value;
            }
        }
        public override bool ChildrenAllowed
        {
            get
            {
                return true;
            }
        }

        

        public override Type DesignerClassType
        {
            get
            {
                return null;
            }
        }

    }
}
