using System;

namespace Rennorel.Projects
{
    /// <summary>
    /// Provede definici ProjectItm, který je v rámci project item povolen, jako jeho podrzízená položka.
    /// </summary>
    public class AllowedSubitemsAttribute : Attribute
    {
        Type[] types;
        public Type[] Types { get { return types; } private set { types = value; } }
        public AllowedSubitemsAttribute(params Type[] types)
        {
            this.Types = types;
        }
    }
}
