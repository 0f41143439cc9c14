using System;
using System.Windows;

namespace Rennorel.Projects.Wireframe.PropertyGrid.Sectioned
{
	/// <summary>
	/// A section is described only by the type of control that shows its content.
	/// </summary>
	public class PropertyGridSection
	{
		/// <summary>
		/// Gets the control wich represent this section content.
		/// </summary>
		public Type ControlType { get; private set; }

		public PropertyGridSection(Type controlType)
		{
			ControlType = controlType;
		}
	}
}
