/*
 * Defines a designer action that points at one project global variable and carries a set mode
 * (set, increment or decrement) and a text value. The variable is held only through a weak
 * reference, so the action loses its target once the variable is collected. GetObjectInfo saves
 * the variable's UniqueId together with the mode and value. SetObjectInfoVersion_1_0 reads them
 * back and finds the variable again by that id among the current project's GlobalVariables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Rennorel.Projects.Wireframe.Proj;
using Rennorel.Runtime.Serialization;
using Rennorel.Runtime;


namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Actions
{
    [ItemTitle("Set Variable Value"), ItemCategory("Variables")]
    public class SetVariableValue : Action
    {
        /// <summary>
        /// Selects how Value is applied; a new action starts with SetValue, the first member and so
        /// the enum's default.
        /// </summary>
        public enum SetType
        {
            SetValue,
            Increment,
            Decrement
        }

        /// <summary>
        /// Being weak, it does not keep the variable alive; read it through Variable, which maps an
        /// unset or collected target to null.
        /// </summary>
        private WeakReference variable;

        internal override ActionCase Clone()
        {
            // The copy refers to the same GlobalVariable instance, which the setter wraps in a new
            // weak reference of its own.
            return new SetVariableValue() { Variable = this.Variable, Type = this.Type, Value = this.Value };
        }

        public override string FormattedName
        {
            get
            {
                // Stays '?' when no variable is set or it was collected; for a variable named
                // Counter the result is Set 'Counter' Variable Value.
                String varName = "?";
                if (Variable != null)
                    varName = Variable.VariableName;

                return String.Format("Set '{0}' Variable Value", varName);
            }
        }

        public override Type ActionSettingsControlType
        {
            get
            {
                return typeof(SetVariableValueSettings);
            }
        }

        public GlobalVariable Variable
        {
            get
            {
                if (variable == null) return null;
                // This can turn null at any later call even after a variable was assigned, so
                // callers must handle null.
                if (variable.IsAlive) return (GlobalVariable)variable.Target;
                else return null;
            }

            set
            {
                if (value != null)
                    variable = new WeakReference(value);
                else variable = null;

                this.OnPropertyChanged("Variable");
                // FormattedName is built from the variable's name, so listeners are told that it
                // changed too.
                this.OnPropertyChanged("FormattedName");
            }
        }

        private SetType type;
        public SetType Type
        {
            get { return type; }
            set
            {
                type = value;
                OnPropertyChanged("Type");
            }
        }

        private String value;
        public String Value
        {
            get { return this.value; }
            set
            {
                this.value = value;
                OnPropertyChanged("Value");
            }
        }

        internal override void GetObjectInfo(Rennorel.Runtime.Serialization.SerializationInfo info)
        {
            base.GetObjectInfo(info);

            SerializationInfo actionInfo = new SerializationInfo();
            // With no variable set, the nested entry is written empty, so Type and Value are not
            // saved either.
            if (Variable != null)
            {
                actionInfo.AddItem("#Variable", Variable.UniqueId);
                actionInfo.AddItem("#SetType", Type);
                actionInfo.AddItem("#Value", Value);
            }

            // ActionInfo is added in every case and is the key the loader reads back.
            info.AddItem("ActionInfo", actionInfo);
        }

        internal override void SetObjectInfoVersion_1_0(SerializationInfo serializedAction, Dictionary<SketchItemBase, SerializationInfo> postLoadingItems)
        {
            base.SetObjectInfoVersion_1_0(serializedAction, postLoadingItems);

            SerializationInfo actionInfo = serializedAction.Items["ActionInfo"] as Rennorel.Runtime.Serialization.SerializationInfo;
            if (actionInfo != null)
            {
                if (actionInfo.Items.ContainsKey("#Variable"))
                {
                    // Assumes the current project is a WebWireframeProject; the variable is
                    // matched by its saved Guid, and if none matches, Variable is left as it was.
                    ObservableCollection<GlobalVariable> variables = (ProjectsFactory.CurrentProject as WebWireframeProject).GlobalVariables;
                    IEnumerable<GlobalVariable> vars = variables.Where(i => i.UniqueId == (Guid)actionInfo.Items["#Variable"]);
                    if (vars.Any())
                        this.Variable = vars.First();
                }
                // Type and Value are restored whether or not the variable was found.
                actionInfo.Items.UseByKeySafe("#SetType", val => this.Type = (SetType)val);
                actionInfo.Items.UseByKeySafe("#Value", val => this.Value = (String)val);
            }
        }
    }// SetVariableValue
} // namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Actions
