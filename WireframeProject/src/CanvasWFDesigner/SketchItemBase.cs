/*
 * Base control for every item drawn on the wireframe designer canvas. It combines size, lock,
 * cursor, rotation and style properties with adorners, z-order, grouping and save/load. The
 * selector and moving adorners live on the designer canvas's adorner layer and are created lazily.
 * The annotation mark sits on the item's own layer and follows the designer's editing mode each
 * time the item loads. Saving writes the attribute-marked properties by reflection, plus fixed
 * "#"-prefixed keys for position, identity, z-order, style, actions, annotations and container;
 * loading matches saved keys to property names and restores the "#" keys directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows;
using Rennorel.Projects.Wireframe.Proj;
using Rennorel.Projects.Wireframe.PropertyGrid;
using System.Collections.ObjectModel;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Documents;
using System.Collections;
using Rennorel.Runtime.Serialization;
using System.Reflection;
using System.Windows.Media.Animation;
using Rennorel.Projects.Wireframe.Proj.Annotations;
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Adorners.QuickPanel;
using Rennorel.Projects.Wireframe.Proj.SaveFormators;
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Actions;
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Adorners;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner
{
    /// <summary>
    /// Virtual members such as OnItemIsDisabledChanged, ExplodeToBitmapParts,
    /// QuickPanelConfiguration, OnAdding, OnRemoving and the two serialization methods are the
    /// extension points for derived item types.
    /// </summary>
    public class SketchItemBase : UserControl, INotifyPropertyChanged, IStylable, IEventsHolder, Rennorel.Runtime.IUnique, ILoadSave
    {
        //флаг режима редактирования
        private bool isInEditingMode = false;
        public bool IsInEditingMode
        {
            get
            {
                return isInEditingMode;
            }
            set
            {
                isInEditingMode = value;
            }
        }
        //родительский дизайнер
        public CanvasWFDesigner Designer { get; private set; }
        //можно ли объект выделить в рабочей области дизайнера
        private AdornerLayer selectorLayer;
        /// <summary>
        /// Created on the first ShowSelectorAdorner call and cleared, after Uninit, by
        /// HideSelectorAdorner; null means no selector is currently shown.
        /// </summary>
        private SelectorAdorner selectorAdorner;
        /// <summary>
        /// The adorner is attached to the designer canvas's layer rather than the item's own, so
        /// Designer must already be set. A second call while the adorner exists creates nothing
        /// new; it only switches an adorner whose mode is EditMode.None into editing mode. When the
        /// item belongs to a live group, the group's selection adorner is shown too.
        /// </summary>
        internal void ShowSelectorAdorner()
        {
            if (selectorAdorner == null)
            {
                selectorLayer = AdornerLayer.GetAdornerLayer(this.Designer.DesignerCanvas);
                selectorAdorner = new SelectorAdorner(this, this.Designer.DesignerCanvas, Designer);
                selectorLayer.Add(selectorAdorner);
            }
            else if (selectorAdorner.CurrentMode == EditMode.None)
            {
                selectorAdorner.SetEditingMode();
            }

            if (IsInGroup)
            {
                Group.ShowSelectionAdorner();
            }
        }

        /// <summary>
        /// Write-only switch passed on to the selector adorner. When no selector is shown, the
        /// value is dropped and is not kept for the next adorner.
        /// </summary>
        internal bool IsSelectorHittestable
        {
            set
            {
                if (selectorAdorner != null)
                {
                    selectorAdorner.IsHitTestVisible = value;
                }
            }
        }

        /// <summary>
        /// Uses the item's own adorner layer. If none is found, for example while the item has no
        /// AdornerDecorator above it in the visual tree, nothing is created and annotationAdorner
        /// stays null, so a later call tries again. Repeated calls while the mark exists do
        /// nothing.
        /// </summary>
        internal void ShowAnnotationMark()
        {
            if (annotationAdorner == null)
            {
                annotationLayer = AdornerLayer.GetAdornerLayer(this);
                if (annotationLayer != null)
                {
                    annotationAdorner = new AnnotationAdorner(this);
                    annotationLayer.Add(annotationAdorner);
                }
            }
        }

        /// <summary>
        /// Redraws the mark, when one is shown, after the item's annotations were edited.
        /// </summary>
        internal void RefreshAnnotationMark()
        {
            if (annotationAdorner != null)
            {
                annotationAdorner.InvalidateVisual();
            }
        }

        /// <summary>
        /// Removes the mark from the layer it was added to. When no mark is shown, it only clears
        /// the field.
        /// </summary>
        internal void HideAnnotationMark()
        {
            if (annotationLayer != null && annotationAdorner != null)
            {
                annotationLayer.Remove(annotationAdorner);
                annotationAdorner = null;
            }
            annotationAdorner = null;
        }

        /// <summary>
        /// Reverses ShowSelectorAdorner: detaches the adorner from the canvas layer, calls its
        /// Uninit and clears the field, so the next show builds a fresh adorner. The group's
        /// selection adorner is hidden too, even when this item had no selector of its own.
        /// </summary>
        internal void HideSelectorAdorner()
        {
            if (selectorLayer != null && selectorAdorner != null)
            {
                selectorLayer.Remove(selectorAdorner);
                selectorAdorner.Uninit();
                selectorAdorner = null;
            }
            if (IsInGroup)
            {
                Group.HideSelectionAdorner();
            }
        }

        private AdornerLayer annotationLayer;
        private AnnotationAdorner annotationAdorner;

        private AdornerLayer moverLayer;
        private MovingAdorner moverAdorner;

        /// <summary>
        /// Lazily creates the moving adorner on the designer canvas's layer and returns the same
        /// instance until HideMovingAdorner clears it. The PreviewMouseUp handler wired in Init
        /// clears it on each mouse release, so the next request after a release creates a new one.
        /// </summary>
        internal MovingAdorner GetMovingAdorner()
        {
            if (moverAdorner == null)
            {
                moverLayer = AdornerLayer.GetAdornerLayer(Designer.DesignerCanvas);
                moverAdorner = new MovingAdorner(Designer.DesignerCanvas, this);
                moverLayer.Add(moverAdorner);
            }
            return moverAdorner;
        }

        internal void HideMovingAdorner()
        {
            if (moverLayer != null && moverAdorner != null)
            {
                moverLayer.Remove(moverAdorner);
                moverAdorner = null;
            }
        }

        /// <summary>
        /// Built from the Canvas.Left/Top attached properties and the truncated integer size, with
        /// no rotation applied. Canvas.Left and Canvas.Top are NaN until set, and that NaN carries
        /// into the rectangle.
        /// </summary>
        internal Rect Bounds
        {
            get
            {
                return new Rect(Canvas.GetLeft(this), Canvas.GetTop(this), ItemWidth, ItemHeight);
            }
        }

        internal Point ComputedClickedPoint { get; set; }

        //панель быстрых установок
        private QuickPanelConfiguration quickPanelConf;
        /// <summary>
        /// Virtual with a protected setter, so a derived item either assigns a configuration or
        /// overrides the getter; the base class leaves it null.
        /// </summary>
        public virtual QuickPanelConfiguration QuickPanelConfiguration
        {
            get
            {
                return quickPanelConf;
            }
            protected set
            {
                quickPanelConf = value;
            }
        }

        //место хранения группы
        private WeakReference group = null;

        #region Свойства

        //имя элемента
        [PropertyDecorName("(Name)")]
        [PropertyNonTemplating]
        [PublicProperty]
        [PropertyCategory("Common")]
        public string ItemName { get; set; }

        //ширина элемента
        [PropertyCategory("Layout")]
        [PublicProperty]
        [PropertyOtherComponent(PropertyGridComponent.SizeElement)]
        [PropertyDecorName("Width")]
        public int ItemWidth
        {
            // Width truncated toward zero, so a Width of 120.7 reports 120. The setter writes the
            // integer straight back to Width.
            get
            {
                return (int)this.Width;
            }
            set
            {
                this.Width = value;
            }
        }

        //высота элемента
        [PublicProperty]
        [PropertyCategory("Layout")]
        [PropertyOtherComponent(PropertyGridComponent.SizeElement)]
        [PropertyDecorName("Height")]
        public int ItemHeight
        {
            // Same truncation as ItemWidth, applied to Height.
            get
            {
                return (int)this.Height;
            }
            set
            {
                this.Height = value;
            }
        }

        private bool itemIsLocked = false;
        //заблокирован ли элемент
        [PublicProperty]
        [PropertyDecorName("Locked")]
        [PropertyCategory("Layout")]
        [PropertyNonTemplating]
        public bool ItemIsLocked
        {
            get
            {
                return itemIsLocked;
            }
            // The field is stored before the designer re-selects its current selection, so the
            // reselection already sees the new lock state. Without a designer, only the field and
            // the notification change.
            set
            {
                itemIsLocked = value;

                if (Designer != null)
                {
                    Designer.ReselectSelectedElement();
                }

                OnPropertyChanged("ItemIsLocked");
            }
        }

        private bool itemIsDisabled = false;
        //выключен ли элемент
        [PublicProperty]
        [PropertyDecorName("Disabled")]
        [PropertyCategory("Common")]
        [PropertyNonTemplating()]
        public bool ItemIsDisabled
        {
            get
            {
                return itemIsDisabled;
            }
            // The field is stored before the derived hook runs, so an override of
            // OnItemIsDisabledChanged reads the new ItemIsDisabled; listeners are notified last.
            set
            {
                itemIsDisabled = value;
                OnItemIsDisabledChanged();
                OnPropertyChanged("ItemIsDisabled");
            }
        }

        /// <summary>
        /// Empty in the base class; derived items override it to change their look or behaviour
        /// when disabled.
        /// </summary>
        protected virtual void OnItemIsDisabledChanged()
        {
        }

        private ItemCursor itemCursor = ItemCursor.Default;
        //курсор указателя мыши на элементе
        [PropertyCategory("Appearance")]
        [PropertyOtherComponent(PropertyGridComponent.Enum)]
        [PublicProperty]
        [PropertyDecorName("Cursor")]
        public ItemCursor ItemCursor
        {
            get
            {
                return itemCursor;
            }
            set
            {
                itemCursor = value;
                OnPropertyChanged("ItemCursor");
            }
        }

        private double itemRotation = 0.0;
        //поворот элемента
        [PropertyRange(0, 360)]
        [PropertyCategory("Layout")]
        [PropertySliderComponent]
        [PublicProperty]
        [PropertyDecorName("Rotation")]
        public double ItemRotation
        {
            get
            {
                return itemRotation;
            }
            // Any non-zero angle becomes a RotateTransform about the item's centre, through
            // RenderTransformOrigin (0.5, 0.5); 90 turns the item a quarter turn around its
            // middle. Zero restores the identity transform instead of a zero-degree rotation. The
            // setter does not clamp to the 0–360 range declared on the property, and it replaces
            // any RenderTransform set elsewhere.
            set
            {
                itemRotation = value;

                if (value != 0)
                {
                    this.RenderTransformOrigin = new Point(0.5, 0.5);
                    this.RenderTransform = new System.Windows.Media.RotateTransform(value);
                }
                else
                {
                    this.RenderTransform = System.Windows.Media.Transform.Identity;
                }

                OnPropertyChanged("ItemRotation");
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged only when a handler is attached. The setters in this class call
        /// it after their own state is updated.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        //стиль закрепленный за элементом
        private Rennorel.Projects.Wireframe.Proj.Style style;
        [PropertyToClone]
        public Rennorel.Projects.Wireframe.Proj.Style ObjectStyle
        {
            get
            {
                return style;
            }
            // Keeps the style's listener list in step with the reference: the old style is
            // detached before the new one is attached, so this setter leaves the item registered
            // with at most one style. Assigning null when there is no style returns early.
            // Assigning the same style again removes and then re-adds the listener.
            set
            {
                if (value == null)
                {
                    if (style != null)
                    {
                        style.RemoveListener(this);
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    if (style != null)
                    {
                        style.RemoveListener(this);
                    }
                    value.AddListener(this);
                }
                style = value;
            }
        }

        //события элемента
        private ObservableCollection<ItemEvent> itemEvents = new ObservableCollection<ItemEvent>();

        /// <summary>
        /// Получение данных об объекте
        /// </summary>
        /// <param name="info">Данные</param>
        public virtual void GetObjectInfo(SerializationInfo info)
        {
            // #Type records the runtime type name, so a derived item is saved under its own class.
            // Each attribute-marked property passes through Converter.ConvertToOrdinary and is
            // stored under its C# name, which is the name loading matches against.
            info.AddItem("#Type", this.GetType().ToString());

            object value;

            foreach (PropertyInfo pi in GetPublicProperties())
            {
                value = pi.GetValue(this, null);
                value = Rennorel.Runtime.Serialization.Converter.ConvertToOrdinary(value);
                info.AddItem(pi.Name, value);
            }

            // Keys starting with '#' cannot collide with property names, because C# identifiers
            // cannot begin with '#'. These values are restored directly on load instead of through
            // the reflection loop.
            info.AddItem("#Left", Canvas.GetLeft(this));
            info.AddItem("#Top", Canvas.GetTop(this));
            info.AddItem("#Uid", UniqueId);
            info.AddItem("#ZIndex", Panel.GetZIndex(this));

            // The style is stored only by its UniqueId; an item without a style has no #Style key.
            if (ObjectStyle != null)
            {
                info.AddItem("#Style", ObjectStyle.UniqueId);
            }

            SerializeActions(info);

            // #Annots is always written, as an empty SerializationInfo when the item has no
            // annotation row, because loading reads this key without checking for it.
            info.AddItem("#Annots", SerializeAnnotations());

            // Written only when the parent walk in Container finds a SketchContainer; the value is
            // the container's id, not the item's.
            if (IsInContainer)
            {
                info.AddItem("#ContainerUid", Container.UniqueId);
            }
        }

        /// <summary>
        /// ActionCase serializes the item's actions through its IEventsHolder side, under the plain
        /// key "Actions".
        /// </summary>
        private void SerializeActions(SerializationInfo info)
        {
            info.AddItem("Actions", ActionCase.SerializeEventHolder(this));
        }

        /// <summary>
        /// Получение данных об объекте для версии 1.0
        /// </summary>
        /// <param name="info">Данные</param>
        public virtual void SetObjectInfo_Version_1_0(SerializationInfo info)
        {
            // Unlike saving, matching here uses every public property of the runtime type, not
            // only the attribute-marked ones. Any saved key equal to a property name is converted
            // with Converter.ConvertToWpf and written back. Each entry scans the whole property
            // array, so n entries against m properties cost n×m name comparisons.
            PropertyInfo[] pis = this.GetType().GetProperties();
            object value;

            foreach (KeyValuePair<string, object> kvp in info.Items)
            {
                foreach (PropertyInfo pi in pis)
                {
                    if (pi.Name == kvp.Key)
                    {
                        value = kvp.Value;
                        value = Rennorel.Runtime.Serialization.Converter.ConvertToWpf(value);
                        pi.SetValue(this, value, null);
                    }
                }
            }

            //эту информацию мы берем сами из записей top left
            Canvas.SetLeft(this, (double)info.Items["#Left"]);
            // #Left, #Top, #Uid and #Annots must be present and unbox exactly as double, double,
            // Guid and SerializationInfo; only #ZIndex and #ContainerUid are checked for first.
            Canvas.SetTop(this, (double)info.Items["#Top"]);

            // Replaces the id generated at construction, so ids recorded in the saved data refer
            // to this instance again.
            uniqueId = (Guid)info.Items["#Uid"];

            //загружаем информацию о ZIndex если она предусмотрена в версии xml файла
            if (info.Items.ContainsKey("#ZIndex"))
            {
                Panel.SetZIndex(this, (int)info.Items["#ZIndex"]);
            }

            //аннотации элемента
            SerializationInfo annotInfo = (SerializationInfo)info.Items["#Annots"];
            //добавляем аннотации объекту
            AnnotationsDB.AddNewObject(this);
            // The item is registered in AnnotationsDB even when nothing was saved. Annotation
            // values are applied only when the nested info holds the Annots list written by
            // SerializeAnnotations.
            List<object> annots;
            if (annotInfo.Items.ContainsKey("Annots"))
            {
                annots = (List<object>)annotInfo.Items["Annots"];
                //установка аннотаций для текущего объекта
                AnnotationsDB.SetObjectAnnotations(this, annots.ToArray());
            }

            //если в элемент должен быть помещен в контейнер, то это записывается в мета информацию
            //которая будет обработана после вызова метода заливки объекта. Там проверится наличие свойства
            //#_PostLoad_AddToContainer
            if (info.Items.ContainsKey("#ContainerUid"))
            {
                // The marker's value is the item itself, added to the same info being read, so the
                // later step receives the object it has to place.
                info.AddItem("#_PostLoad_AddToContainer", this);
            }
        }

        /// <summary>
        /// Collects properties that carry PublicProperty, PropertyOnlyTemplating or
        /// SaveLoadProperty, inherited attributes included. The continue after each match keeps a
        /// property with several of these attributes from being added twice. The result follows
        /// GetProperties order, which .NET does not guarantee, so the order of saved keys can vary.
        /// </summary>
        protected IEnumerable<PropertyInfo> GetPublicProperties()
        {
            PropertyInfo[] pis = this.GetType().GetProperties();
            List<PropertyInfo> rslt = new List<PropertyInfo>();

            foreach (PropertyInfo pi in pis)
            {
                object[] attrs = pi.GetCustomAttributes(typeof(PublicPropertyAttribute), true);
                if (attrs.Any())
                {
                    rslt.Add(pi);
                    continue;
                }

                object[] templatingAttrs = pi.GetCustomAttributes(typeof(PropertyOnlyTemplating), true);
                if (templatingAttrs.Any())
                {
                    rslt.Add(pi);
                    continue;
                }

                object[] saveLoadAttrs = pi.GetCustomAttributes(typeof(SaveLoadProperty), true);
                if (saveLoadAttrs.Any())
                {
                    rslt.Add(pi);
                    continue;
                }
            }
            return rslt;
        }

        /// <summary>
        /// Walks the item's annotation row: WeakReference cells are skipped, each AnnotationItem
        /// adds its Value in column order, and any other cell is ignored. An item absent from
        /// AnnotationsDB yields an info without the Annots key, which loading treats as having no
        /// annotations.
        /// </summary>
        internal SerializationInfo SerializeAnnotations()
        {
            SerializationInfo annotationsSerialize = new SerializationInfo();
            if (AnnotationsDB.ContainsObject(this))
            {
                //работа с аннотациями
                System.Data.DataRow dr = AnnotationsDB.GetObjectAnnotations(this);

                List<object> annots = new List<object>();
                foreach (object objVal in dr.ItemArray)
                {
                    if (objVal is WeakReference == false)
                    {
                        if (objVal is AnnotationItem)
                        {
                            annots.Add((objVal as AnnotationItem).Value);
                        }
                    }
                }
                annotationsSerialize.AddItem("Annots", annots);
            }

            return annotationsSerialize;
        }
        #endregion

        #region Позиция элемента

        /// <summary>
        /// The item itself is one of the panel's SketchItemBase children, so the maximum always
        /// exists. With z-indices 0, 2 and 5 the item becomes 6, and an item already at 5 still
        /// moves to 6. Children that are not items are ignored.
        /// </summary>
        public void BringToFront()
        {
            Panel pn = this.Parent as Panel;
            if (pn == null)
                return;

            int maxZIndex = pn.Children.OfType<SketchItemBase>().Select(x => Panel.GetZIndex(x)).Max();
            Panel.SetZIndex(this, maxZIndex + 1);
        }

        /// <summary>
        /// Swaps z-indices with the nearest item strictly above. With this item at 2 and others at
        /// 0, 4 and 7, the item at 4 drops to 2 and this one takes 4. When nothing is higher, First
        /// throws, the catch absorbs it, and the finally sets this item alone to curIndex + 1.
        /// Items with an equal z-index do not count as above.
        /// </summary>
        public void BringForward()
        {
            Panel pn = this.Parent as Panel;
            if (pn == null)
                return;

            int curIndex = Panel.GetZIndex(this);

            int nindex = curIndex + 1;
            try
            {
                SketchItemBase nearest =
                    pn.Children.OfType<SketchItemBase>()
                    .Where(n1 => Panel.GetZIndex(n1) > curIndex).OrderBy(n1 => Panel.GetZIndex(n1)).First();
                nindex = Panel.GetZIndex(nearest);
                Panel.SetZIndex(nearest, curIndex);
            }
            catch
            {
            }
            finally
            {
                Panel.SetZIndex(this, nindex);
            }
        }

        /// <summary>
        /// Mirror of BringForward. With this item at 3 and others at 1 and 5, the item at 1 moves
        /// to 3 and this one to 1. When nothing is lower, this item drops to curIndex - 1.
        /// </summary>
        public void SendBackward()
        {
            Panel pn = this.Parent as Panel;
            if (pn == null)
                return;

            int curIndex = Panel.GetZIndex(this);

            int nindex = curIndex - 1;
            try
            {

                SketchItemBase nearest =
                    pn.Children.OfType<SketchItemBase>()
                    .Where(n1 => Panel.GetZIndex(n1) < curIndex).OrderByDescending(n1 => Panel.GetZIndex(n1)).First();
                nindex = Panel.GetZIndex(nearest);
                Panel.SetZIndex(nearest, curIndex);
            }
            catch
            {
            }
            finally
            {
                Panel.SetZIndex(this, nindex);
            }
        }

        /// <summary>
        /// Goes one below the lowest z-index among the panel's items, so the value can become
        /// negative: a lowest value of 0 gives -1.
        /// </summary>
        public void SendToBack()
        {
            Panel pn = this.Parent as Panel;
            if (pn == null)
                return;

            int minZIndex = pn.Children.OfType<SketchItemBase>().Select(x => Panel.GetZIndex(x)).Min();
            Panel.SetZIndex(this, minZIndex - 1);
        }

        public int ItemZIndex
        {
            get
            {
                return Panel.GetZIndex(this);
            }
        }

        #endregion

        #region Аннотации
        /// <summary>
        /// Возвращает: помечен ли элемент аннотацией
        /// </summary>
        public bool HasAnnotations
        {
            // True only when some AnnotationsDB field holds an AnnotationItem whose value is
            // neither null nor an empty string. An item with no row, or with only null or
            // empty-string values, reports false.
            get
            {
                System.Data.DataRow dr = AnnotationsDB.GetObjectAnnotations(this);
                bool isEmpty = true;

                if (dr == null)
                    return false;

                AnnotationItem ai;
                foreach (AnnotationDataColumn adc in AnnotationsDB.Fields)
                {
                    ai = dr[adc] as AnnotationItem;
                    if (ai != null)
                    {
                        if (ai.Value is string)
                        {
                            if ((string)ai.Value == string.Empty)
                                continue;

                            isEmpty = false;
                            break;
                        }
                        else if (ai.Value != null)
                        {
                            isEmpty = false;
                            break;
                        }
                    }
                }

                if (isEmpty)
                    return false;
                return true;
            }
        }

        #endregion

        /// <summary>
        /// The same collection instance for the item's whole lifetime; there is no setter, so
        /// callers edit it in place.
        /// </summary>
        public ObservableCollection<ItemEvent> ObjectEvents
        {
            get
            {
                return itemEvents;
            }
        }

        /// <summary>
        /// A new Guid for each instance, read-only from outside. SetObjectInfo_Version_1_0 is where
        /// it is replaced with the saved #Uid.
        /// </summary>
        Guid uniqueId = Guid.NewGuid();
        public Guid UniqueId
        {
            get { return uniqueId; }
        }

        #region Размеры и положения

        /// <summary>
        /// Truncated Canvas.Left: a left of 10.9 reports 10.
        /// </summary>
        public int ItemLeft
        {
            get
            {
                return (int)Canvas.GetLeft(this);
            }
        }

        public int ItemTop
        {
            get
            {
                return (int)Canvas.GetTop(this);
            }
        }

        #endregion

        #region Свойства установки родительского дизайнера

        /// <summary>
        /// Attaches the designer for items built with the parameterless constructor.
        /// ShowSelectorAdorner and GetMovingAdorner dereference Designer without a null check, so
        /// it must be set before they run.
        /// </summary>
        internal void SetDesigner(CanvasWFDesigner designer)
        {
            Designer = designer;
        }

        #endregion

        /// <summary>
        /// The base class returns an empty dictionary; derived items override it to supply named
        /// bitmap parts.
        /// </summary>
        internal virtual Dictionary<string, System.Windows.Media.Imaging.BitmapSource> ExplodeToBitmapParts()
        {
            return new Dictionary<string, System.Windows.Media.Imaging.BitmapSource>();
        }

        #region Свойства и методы для взаимодействия с группами

        /// <summary>
        /// True when any logical ancestor is a SketchContainer. Each call repeats the parent walk
        /// done in Container.
        /// </summary>
        internal bool IsInContainer
        {
            get
            {
                return this.Container != null;
            }
        }

        /// <summary>
        /// The owner is held through a WeakReference, so membership does not keep the group alive.
        /// A collected group counts as no group, both here and in Group.
        /// </summary>
        internal bool IsInGroup
        {
            get
            {
                if (group != null && group.IsAlive)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Returns null both when no group was assigned and when the weakly referenced group has
        /// been collected.
        /// </summary>
        internal ItemsGroup Group
        {
            get
            {
                if (group != null && group.IsAlive)
                {
                    return group.Target as ItemsGroup;
                }
                return null;
            }
        }

        /// <summary>
        /// Keeps both sides in step: the previous live group loses the entry whose Target is this
        /// item, then the new group receives a fresh weak reference to it. Reassigning the same
        /// group therefore still leaves one entry. Passing null only detaches the item from its
        /// previous group. If duplicates exist, only the first matching entry is removed.
        /// </summary>
        internal void AssignGroup(ItemsGroup group)
        {
            if (group != null)
            {
                if (this.group != null)
                {
                    if (this.group.IsAlive)
                    {
                        ItemsGroup parentGroup = this.group.Target as ItemsGroup;
                        var previousReference = from r1 in parentGroup where r1.Target == this select r1;
                        if (previousReference.Any())
                        {
                            parentGroup.Remove(previousReference.First());
                        }
                    }
                }
                this.group = new WeakReference(group);
                group.Add(new WeakReference(this));
            }
            else
            {
                if (this.group != null)
                {
                    if (this.group.IsAlive)
                    {
                        ItemsGroup parentGroup = this.group.Target as ItemsGroup;
                        var previousReference = from r1 in parentGroup where r1.Target == this select r1;
                        if (previousReference.Any())
                        {
                            parentGroup.Remove(previousReference.First());
                        }
                    }
                }
                this.group = null;
            }
        }
        #endregion

        /// <summary>
        /// Walks the logical Parent chain and accepts SketchContainer or any subclass. The walk
        /// stops with null at the first ancestor that is not a FrameworkElement, so a container
        /// several panels above the item is still found through FrameworkElement parents.
        /// </summary>
        internal SketchContainer Container
        {
            get
            {
                DependencyObject dobj = this.Parent;

                while (dobj != null)
                {
                    Type objectType = dobj.GetType();
                    if (objectType == typeof(SketchContainer) || objectType.IsSubclassOf(typeof(SketchContainer)))
                    {
                        return dobj as SketchContainer;
                    }
                    else
                    {
                        if (dobj is FrameworkElement)
                        {
                            dobj = (dobj as FrameworkElement).Parent;
                        }
                        else
                        {
                            dobj = null;
                        }
                    }
                }

                return null;
            }
        }

        #region события возникающие когда объект убирается из какого либо контейнера

        /// <summary>
        /// Empty hooks in the base class for derived items to override.
        /// </summary>
        internal virtual void OnRemoving()
        {
        }

        internal virtual void OnAdding()
        {
        }

        #endregion

        /// <summary>
        /// Matches the annotation mark to the designer's current editing mode each time the item is
        /// loaded: shown in AnnotationMode, removed otherwise. Nothing happens without a designer
        /// or when its Metadata is not CWFDMetadata. Handled is left false, so other Loaded
        /// handlers still see the event as unhandled.
        /// </summary>
        private void SketchItemBase_Loaded(object sender, RoutedEventArgs e)
        {
            if (Designer != null)
            {
                if (Designer.Metadata is CWFDMetadata)
                {
                    if ((Designer.Metadata as CWFDMetadata).EditingMode == EditMode.AnnotationMode)
                    {
                        ShowAnnotationMark();
                    }
                    else
                    {
                        HideAnnotationMark();
                    }
                }
            }
            e.Handled = false;
        }

        /// <summary>
        /// Shared by both constructors: sets the default font and wires the mouse-up and Loaded
        /// handlers that manage the moving adorner and the annotation mark.
        /// </summary>
        private void Init()
        {
            try
            {
                FontFamily = new System.Windows.Media.FontFamily("Comic Sans MS");

                this.PreviewMouseUp += new MouseButtonEventHandler(SketchItemBase_PreviewMouseUp);
                this.Loaded += new RoutedEventHandler(SketchItemBase_Loaded);
            }
            catch
            {
            }
        }

        /// <summary>
        /// As a preview (tunnelling) handler, this runs for any mouse release on the item or its
        /// children. It removes the moving adorner, so the next GetMovingAdorner call builds a new
        /// one.
        /// </summary>
        private void SketchItemBase_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            HideMovingAdorner();
        }

        internal void InvalidateRotationCenterPoint()
        {
        }

        /// <summary>
        /// Returns Bounds unchanged, so an ItemRotation other than zero is not reflected in this
        /// rectangle.
        /// </summary>
        internal Rect TransformedBounds
        {
            get
            {
                return Bounds;
            }
        }

        /// <summary>
        /// Leaves Designer null; SetDesigner must supply it before any member that needs the
        /// designer runs.
        /// </summary>
        public SketchItemBase()
        {
            Init();
        }

        public SketchItemBase(CanvasWFDesigner area)
        {
            Designer = area;
            Init();
        }
    }
}
