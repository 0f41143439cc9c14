/*
 * Implements a navigation action that opens a linked screen in the current window. It holds the
 * target screen only through a weak reference. It listens for screen-manipulation weak events and
 * drops the link when the screen leaves the project tree. Serialization stores the screen's
 * UniqueId, and loading resolves that id against the current project's tree.
 */
using System;
using System.Collections.Generic;
using Rennorel.Projects.Wireframe.Proj;
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Items;
using Rennorel.Runtime.Serialization;
using System.Windows;
using System.Xml;
using Rennorel.Runtime;
using Rennorel.Projects.Wireframe.WeakEvents;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Actions
{
	[ItemTitle("Open Screen")]
	[ItemCategory("Navigating")]
	public class OpenScreen : Action,
		Rennorel.Runtime.IWeakEventListener
	{
		/// <summary>
		/// Weak, so an action does not keep a deleted or unloaded screen alive; LinkTo reports null
		/// once the target is collected.
		/// </summary>
		WeakReference linkTo;

		internal override ActionCase Clone()
		{
			return new OpenScreen() { LinkTo = LinkTo };
		}

		public OpenScreen()
		{
			// Registered at construction, so every instance, clones included, hears screen
			// changes.
			WeakEventService.AddListener<ScreenManipulatingWeakEvent>(this);
		}

		public override string FormattedName
		{
			get
			{
				string str = "?";
				if (LinkTo != null)
				{
					str = LinkTo.Title;
				}
				return string.Format("Open Screen \"{0}\" In Current Window", str);
			}
		}

		public WFItem LinkTo
		{
			get
			{
				if (linkTo == null)
					return null;
				else if (linkTo.IsAlive)
					return (WFItem)linkTo.Target;
				else
					return null;
			}
			set
			{
				if (value != null)
					linkTo = new WeakReference(value);
				else
					linkTo = null;
				// FormattedName is also raised because its text is built from LinkTo.Title; with
				// no link it reads "Open Screen "?" In Current Window".
				OnPropertyChanged("LinkTo");
				OnPropertyChanged("FormattedName");
			}
		}

		public override Type ActionSettingsControlType
		{
			get { return typeof(OpenScreenSettings); }
		}

		#region IWeakEventListener Members

		/// <summary>
		/// A screen manipulation event drops the link only when the linked screen is no longer in
		/// the project tree.
		/// </summary>
		public void ReceiveEvent(Type eventType, object eventInstance)
		{
			// The lookup searches from the project root by UniqueId, so a screen moved within the
			// tree stays linked.
			if (eventType == typeof(ScreenManipulatingWeakEvent) && LinkTo != null
				&& ProjectsFactory.CurrentProject.RootItem.FindProjectItemInTreeByUid(LinkTo.UniqueId) == null)
			{
				LinkTo = null;
			}
		}

		#endregion

		#region Serialization

		internal override void GetObjectInfo(SerializationInfo info)
		{
			base.GetObjectInfo(info);
			SerializationInfo customInfo = new SerializationInfo();
			if (LinkTo != null)
			{
				// Only the id is written; with no link, ActionInfo is stored empty and loading
				// leaves LinkTo unset.
				customInfo.AddItem("#LinkTo", LinkTo.UniqueId);
			}
			info.AddItem("ActionInfo", customInfo);
		}

		internal override void SetObjectInfoVersion_1_0(SerializationInfo serializedAction, Dictionary<SketchItemBase, SerializationInfo> postLoadingItems)
		{
			base.SetObjectInfoVersion_1_0(serializedAction, postLoadingItems);
			SerializationInfo info = serializedAction.Items["ActionInfo"] as SerializationInfo;
			if (info.Items.ContainsKey("#LinkTo"))
			{
				// An id that matches no item, or matches an item that is not a WFItem, leaves
				// LinkTo null.
				ProjectItem item = ProjectsFactory.CurrentProject.RootItem.FindProjectItemInTreeByUid((Guid)info.Items["#LinkTo"]);
				if (item != null)
				{
					LinkTo = item as WFItem;
				}
			}
		}

		#endregion
	}
}
