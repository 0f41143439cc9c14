/*
 * Holds one editable entry of a property grid: its current and previous value, an optional range,
 * category, display component, check state and a link to the object and property it edits. Setting
 * Value records the prior value in OldValue and raises PropertyChanged for "Value".
 * GetSerializationInfo writes these fields under "#"-prefixed keys, and
 * SetSerializationInfoVersion_1_0 reads the same keys back, so the two must keep their key names
 * in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.ComponentModel;
using System.Reflection
  ;
using Rennorel.Runtime.Serialization;
using Rennorel.Runtime;
using System.CodeDom;
using Rennorel.Projects.Wireframe.Proj;

namespace Rennorel.Projects.Wireframe.PropertyGrid
{
  public class PropertyGridItem : INotifyPropertyChanged
  {
    List<object> itemLinkColl = new List<object>();
    public object ItemLink { get; set; }
    public List<object> ItemLinkColl
    {
      get
      {
        return itemLinkColl;
      }
    }
    public string ItemLinkPropertyName { get; set; }
    public string Name { get; set; }
    public bool IsUndoOrRedoing { get; set; }
    dynamic value;
    object oldValue;
    public dynamic Value
    {
      set
      {
        // The != is resolved at runtime on the stored types; a value that compares equal leaves
        // OldValue untouched and raises no event.
        if (this.value != value)
        {
          this.OldValue = this.value;
          this.value = value;
          if (PropertyChanged != null)
          {
            PropertyChanged(this, new PropertyChangedEventArgs("Value"));
          }
        }
      }
      get
      {
        return value;
      }
    }
    public object OldValue
    {
      get
      {
        return oldValue;
      }
      private set
      {
        oldValue = value;
      }
    }
    string category;
    dynamic rangeFrom;
    dynamic rangeTo;
    public dynamic Category
    {
      get
      {
        return category;
      }
      set
      {
        if (category != value)
        {
          category = value;
        }
      }
    }

    public dynamic RangeFrom
    {
      get
      {
        return rangeFrom;
      }
      set
      {
        if (rangeFrom != value)
        {
          rangeFrom = value;
        }
      }
    }

    public dynamic RangeTo
    {
      get
      {
        return rangeTo;
      }
      set
      {
        if (rangeTo != value)
        {
          rangeTo = value;
        }
      }
    }
 
    public PropertyGridComponent Component
    {
      get;
      set;
    }
    public CollectionLoader CollectionLoader
    {
      set;
      get;
    }
    public bool Checked
    {
      get
      {
        return isChecked;
      }
      set
      {
        isChecked = value;
      }
    }
    public Object ItemsSource { get; set; }
    public Type ValueType { get; set; }
    /// <summary>
    /// Items start out checked until Checked is set or restored.
    /// </summary>
    bool isChecked = true;
    public event PropertyChangedEventHandler PropertyChanged;

    internal void GetSerializationInfo(SerializationInfo info)
    {

      // The loader is stored as a method name plus the declaring type's assembly-qualified name,
      // so the load side can rebind it by reflection.
      if (this.CollectionLoader != null)
      {
        info.AddItem("#CollectionLoaderMethod", CollectionLoader.Method.Name);
        info.AddItem("#CollectionLoaderType", CollectionLoader.Method.DeclaringType.AssemblyQualifiedName);
      }
      // ValueType and Component are read unconditionally, so ValueType must be set before
      // serializing.
      info.AddItem("#ValueType", ValueType.AssemblyQualifiedName);
      // If the converted value implements IUnique, only its UniqueId is written; a null result
      // writes no "#Value" key at all.
      var obj = Runtime.Serialization.Converter.ConvertToOrdinary(this.Value);
      if (obj != null)
      {
        if (obj is IUnique)
        {
          info.AddItem("#Value", (obj as IUnique).UniqueId);
        }
        else
          info.AddItem("#Value", obj);
      }
      info.AddItem("#RangeFrom", RangeFrom);
      info.AddItem("#RangeTo", RangeTo);
      info.AddItem("#Category", Category);
      info.AddItem("#Name", Name);
      info.AddItem("#Checked", Checked);
      info.AddItem("#Component", Component.ToString());
      info.AddItem("#ItemLinkPropertyName", ItemLinkPropertyName);
    }
    internal void SetSerializationInfoVersion_1_0(SerializationInfo info)
    {
      RangeTo = info.Items["#RangeTo"];
      RangeFrom = info.Items["#RangeFrom"];
      Category = info.Items["#Category"];
      Name = info.Items["#Name"] as string;
      // "#Checked" is unboxed straight to bool.
      Checked = (bool)info.Items["#Checked"];
      Component = (PropertyGridComponent)Enum.Parse(typeof(PropertyGridComponent), info.Items["#Component"] as string);
      ValueType = Type.GetType(info.Items["#ValueType"] as string);
      // A missing "#Value" key means a null was saved; the backing field is cleared directly, so
      // no event fires and OldValue is kept.
      if (info.Items.ContainsKey("#Value"))
      {
        var val = info.Items["#Value"];
        // Non-Guid values are converted back by ConvertToWpf and assigned through Value, which can
        // raise PropertyChanged.
        if (!(val is Guid))
        {
          val = Rennorel.Runtime.Serialization.Converter.ConvertToWpf(val);
          Value = val;
        }
        else if (val is Guid && ValueType == typeof(MasterPageItem))
        {

          Guid uid = (Guid)val;

          // A Guid is resolved only for MasterPageItem values, by matching it against the current
          // project's master pages, which requires that project to be a WebWireframeProject; with
          // no match, Value keeps its previous content.
          var matchingMasterPages = (ProjectsFactory.CurrentProject as WebWireframeProject).MasterPages.Where((i) =>
          {
            return i.UniqueId == uid;
          });
          if (matchingMasterPages.Any())
            Value = matchingMasterPages.First();
        }
      }
      else
        value = null;
      if (info.Items.ContainsKey("#CollectionLoaderMethod"))
      {
        var loaderType = Type.GetType(info.Items["#CollectionLoaderType"] as string);
        var loaderMethodName = info.Items["#CollectionLoaderMethod"] as string;
        if (loaderType != null)
        {
          // The method is looked up as static and non-public; if the type name does not resolve,
          // CollectionLoader is left unchanged.
          var mi = loaderType.GetMethod(loaderMethodName, BindingFlags.Static | BindingFlags.NonPublic);
          CollectionLoader = Delegate.CreateDelegate(typeof(CollectionLoader), mi) as CollectionLoader;
        }
      }
      ItemLinkPropertyName = info.Items["#ItemLinkPropertyName"] as string;
    }
  }
}
