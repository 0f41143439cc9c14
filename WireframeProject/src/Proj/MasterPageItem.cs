/*
 * Project item for a master page that other pages use as their layout. It holds the canvas size,
 * copies that size into an open designer, and saves and loads it as "#Width" and "#Height". Pages
 * register as listeners through weak references. When the master page is about to be deleted,
 * OnDeleting tells each live page to unset its layout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Xml.Linq;
using Rennorel.Projects.Designers;
using Rennorel.Projects.Wireframe.CanvasWFDesigner;
using Rennorel.Projects.Wireframe.PropertyGrid;
using Rennorel.Projects.Wireframe.PropertyGrid.Editors;
using Rennorel.Projects.Wireframe.Proj.Export.Html;
using Rennorel.Runtime;
using Rennorel.Runtime.Controls;
using Rennorel.Runtime.IO;
using Rennorel.Runtime.Listening;
using Rennorel.Runtime.Serialization;
using System.Collections.ObjectModel;

namespace Rennorel.Projects.Wireframe.Proj
{
    public class MasterPageItem : WFItem, IListenerSubject<Page>
    {
        #region Fields
        /// <summary>
        /// Defaults of 960 by 1000 apply until a setter or deserialization replaces them.
        /// </summary>
        private int canvasWidth = 960;
        private int canvasHeight = 1000;

        /// <summary>
        /// Weak references keep registration from holding pages in memory. Dead entries are skipped
        /// but never pruned.
        /// </summary>
        private ObservableCollection<WeakReference> listeners = new ObservableCollection<WeakReference>();
        #endregion Fields

        #region Properties
        public override Type DesignerClassType
        {
            get
            {
                return typeof(CanvasWFDesignerLayoutItem);
            }
        }
        #endregion Properties

        #region Methods
        public override string ToString()
        {
            return Filename;
        }

        [PublicProperty]
        [PropertyDecorName("Width")]
        [PropertyCategory("Canvas")]
        public int CanvasWidth
        {
            get { return canvasWidth; }
            // When a designer is open, its area is resized too. Otherwise only the field is
            // stored.
            set { canvasWidth = value; if (this.HasDesignerInstance()) { this.TypedDesigner.FullDesignerArea.Width = value; } }
        }
        [PropertyDecorName("Height")]
        [PropertyCategory("Canvas")]
        [PublicProperty]
        public int CanvasHeight
        {
            get { return canvasHeight; }
            set { canvasHeight = value; if (this.HasDesignerInstance()) { this.TypedDesigner.FullDesignerArea.Height = value; } }
        }
        #endregion Properties

        #region Methods

        protected override void GetAdditionalSerializationInfo(SerializationInfo info)
        {
            // These keys must match the ones read back in
            // SetAdditionalSerializationInfo_Version_1_0.
            info.AddItem("#Width", CanvasWidth);
            info.AddItem("#Height", CanvasHeight);
        }

        protected override void SetAdditionalSerializationInfo_Version_1_0(SerializationInfo info)
        {
            // The values go through the setters, so an open designer is resized on load. The
            // unboxing cast needs the stored objects to be ints.
            this.CanvasWidth = (int)info.Items["#Width"];
            this.CanvasHeight = (int)info.Items["#Height"];
        }

        #endregion Methods

        #region IListenerSubject<Page> Members

        public void AddListener(Page listener)
        {
            // Duplicates are not checked, so a page added twice gets two entries.
            this.listeners.Add(new WeakReference(listener));
        }

        public void RemoveListener(Page listener)
        {
            // Matches by reference and only among live entries. Only the first match is removed,
            // so a duplicated page keeps one entry.
            var listeningPage = this.listeners.Where(i=>i.IsAlive == true && (Page)i.Target == listener);

            if(listeningPage.Any())
            {
                this.listeners.Remove(listeningPage.First());
            }
        }

        #endregion


        #region Marks the MasterPage to be deleted soon
        internal void OnDeleting()
        {
            // A copy: unsetting a page's layout removes that page from the listeners.
            foreach (var listener in this.listeners.ToList())
            {
                // Pages that have already been collected are skipped.
                if (listener.IsAlive == true)
                {
                    (listener.Target as Page).UnsetLayoutPageSafe();
                }
            }
        }
        #endregion

    }
}
