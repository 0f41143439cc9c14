/*
 * Raised by CreateLeftPanel when no checked screen exists, and reported by ExportProject.
 */
using System;

namespace Rennorel.Projects.Wireframe.Proj.Export.Html
{
    public class NoDefaultScreenException : Exception
    {
    }
}
