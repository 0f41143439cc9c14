/*
 * Defines two project-tree item types for web wireframe projects. Folder is a container with a
 * fixed icon and no designer. ChangelogPage can also hold children and opens in the
 * ChangelogDesigner. It keeps an observable list of ChangelogItem entries, which are saved and
 * loaded through the additional-serialization overrides.
 */
using System;
using System.Collections.Generic;
using Rennorel.Projects.Wireframe.CanvasWFDesigner;

namespace Rennorel.Projects.Wireframe.Proj
{
	[ProjectAllowed(typeof(WebWireframeProject))]
	[ItemIcon("pack://application:,,,/WireframeProject;component/Resources/Icons/folder.png")]
	[ItemTitle("Folder")]
	public class Folder : WFItem
	{
		public override string IconInExplorer
		{
			get
			{
				// The getter always returns this path, so values passed to the setter are stored
				// in the base but never shown.
				return "pack://application:,,,/WireframeProject;component/Resources/Icons/folder.png";
			}
			set
			{
				base.IconInExplorer = value;
			}
		}

		public override bool ChildrenAllowed
		{
			get { return true; }
		}
		public override Type DesignerClassType
		{
			// Null designer type: a folder has no editor of its own.
			get { return null; }
		}
	}

	[ProjectAllowed(typeof(Wireframe.Proj.WebWireframeProject))]
	[ItemTitle("Changelog")]
	[ItemIcon("pack://application:,,,/WireframeProject;component/Resources/Icons/changelog.png")]
	public class ChangelogPage : WFItem
	{
		public override bool ChildrenAllowed
		{
			get { return true; }
		}

		public override string IconInExplorer
		{
			get
			{
				return "pack://application:,,,/WireframeProject;component/Resources/Icons/changelog.png";
			}
			set
			{
				base.IconInExplorer = value;
			}
		}
		public override Type DesignerClassType
		{
			get
			{
				return typeof(Wireframe.ChangelogDesigner.ChangelogDesigner);
			}
		}

		#region Logs

		/// <summary>
		/// Created once and exposed read-only, so bindings to Logs keep one collection for the
		/// page's lifetime.
		/// </summary>
		System.Collections.ObjectModel.ObservableCollection<ChangelogItem> logs = new System.Collections.ObjectModel.ObservableCollection<ChangelogItem>();

		public System.Collections.ObjectModel.ObservableCollection<ChangelogItem> Logs
		{
			get { return logs; }
		}

		#endregion

		#region Serialization

		protected override void GetAdditionalSerializationInfo(Runtime.Serialization.SerializationInfo info)
		{
			base.GetAdditionalSerializationInfo(info);
			List<Runtime.Serialization.SerializationInfo> infos = new List<Runtime.Serialization.SerializationInfo>();
			foreach (ChangelogItem item in Logs)
			{
				infos.Add(item.GetObjectInfo());
			}
			// Each entry becomes its own SerializationInfo, kept in Logs order under
			// "changelogitems".
			info.AddItem("changelogitems", infos);
		}

		protected override void SetAdditionalSerializationInfo_Version_1_0(Runtime.Serialization.SerializationInfo info)
		{
			base.SetAdditionalSerializationInfo_Version_1_0(info);
			Rennorel.DictionaryHelpers.UseByKeySafe(info.Items, "changelogitems", val =>
				{
					// A value of any other type loads no entries.
					var rawInfos = val as List<Runtime.Serialization.SerializationInfo>;
					if (rawInfos != null)
					{
						ChangelogItem item;
						foreach (var rawInfo in rawInfos)
						{
							item = new ChangelogItem();
							item.SetObjectInfo_Version_1_0(rawInfo);
							// Entries are appended, so entries already in Logs are kept ahead of
							// the loaded ones.
							Logs.Add(item);
						}
					}
				});
		}

		#endregion
	}
}
