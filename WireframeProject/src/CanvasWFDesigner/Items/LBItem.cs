/*
 * Models one ListBox entry with text, selection and edit state, raising PropertyChanged on each
 * change and saving or restoring Text and IsSelected through SerializationInfo. Outside
 * multiselect mode, selection goes through the owner's item list so that setting one item clears
 * the others.
 */
using System;
using System.ComponentModel;
using Rennorel.Projects.Wireframe.Proj.SaveFormators;
using Rennorel.Runtime;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Items
{
	public class LBItem
		: INotifyPropertyChanged, ILoadSave2, IUnique
	{
		private ListBox parent = null;
		public ListBox Owner { get { return parent; } }

		public LBItem(ListBox parent)
		{
			this.parent = parent;
		}

		private string text = null;
		public string Text
		{
			get { return text; }
			set 
			{ 
				text = value;
				OnPropertyChanged("Text");				
			}
		}

		private bool isSelected=false;
		public bool IsSelected
		{
			get { return isSelected; }
			set
			{
                // Clears every owner item, this one included, before storing the value, so
                // afterwards only this item can be selected.
                if (parent.IsMultiselectMode == false)
                    foreach (LBItem lbi in parent.LBItems) lbi.IsSelectedInternal = false;

                isSelected = value;
				OnPropertyChanged("IsSelected");
			}
		}
		/// <summary>
		/// Write-only setter that skips the owner-wide clearing; the clear loop and loading use it.
		/// </summary>
		internal bool IsSelectedInternal
		{			
			set
			{
				isSelected = value;
				OnPropertyChanged("IsSelected");
			}
		}

		private bool isInEditMode = false;
		public bool IsInEditMode
		{
			get { return isInEditMode; }
			set
			{
				isInEditMode = value;
				OnPropertyChanged("IsInEditMode");
			}
		}

		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;

		private void OnPropertyChanged(string name)
		{
			if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(name));
		}

		#endregion

		#region ILoadSave Members

		public Rennorel.Runtime.Serialization.SerializationInfo GetObjectInfo()
		{
			var si = new Rennorel.Runtime.Serialization.SerializationInfo();
			si.AddItem("Text", this.Text);
			si.AddItem("IsSelected", this.IsSelected);
			return si;
		}

		public void SetObjectInfo_Version_1_0(Rennorel.Runtime.Serialization.SerializationInfo info)
		{
			this.Text = (string)info.Items["Text"];
			// Uses IsSelectedInternal so loading one item does not deselect siblings already
			// restored.
			this.IsSelectedInternal = (bool)info.Items["IsSelected"];
		}

		#endregion

		/// <summary>
		/// A new Guid is made per instance and never saved, so a loaded item gets a fresh id.
		/// </summary>
		private Guid guid = Guid.NewGuid();
		public Guid UniqueId
		{
			get { return guid; }
		}
	}
}
